/*
 * Abstract holder for an AXIS-VM section's name and four numeric properties, set once in the
 * constructor and read-only afterwards.
 */
namespace RevitApiDLL.SectionAnalysis.Models.CrossSectionData;

using System;
using System.Text.Json.Serialization;

/// <summary>
/// Base class for axisvm section properties.
/// </summary>
public abstract class AxisvmSectionProperties
{
	[JsonConstructor]
	public AxisvmSectionProperties(string axisSectionName, double ax, double ix, double iy, double iz)
	{
		// A null section name throws ArgumentNullException; the numeric values are stored without
		// checks.
		AxisSectionName = axisSectionName ?? throw new ArgumentNullException(nameof(axisSectionName));
		Ax = ax;
		Ix = ix;
		Iy = iy;
		Iz = iz;
	}

	public string AxisSectionName { get; }
	public double Ax { get; }
	public double Ix { get; }
	public double Iy { get; }
	public double Iz { get; }
}
