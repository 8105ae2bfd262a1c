namespace RevitApiDLL.SectionAnalysis.Models.CrossSectionData;

using System;

using Newtonsoft.Json;

/// <summary>
/// Section properties sourced from a referenced AXIS-VM section library table.
/// </summary>
public class AxisvmLibrarySectionProperties : AxisvmSectionProperties
{
	/// <summary>
	/// Newtonsoft builds the object through this constructor, matching JSON keys to parameter
	/// names.
	/// </summary>
	[JsonConstructor]
	public AxisvmLibrarySectionProperties(
		string axisTableFileName,
		string axisSectionName,
		double ax,
		double ix,
		double iy,
		double iz)
		: base(axisSectionName, ax, ix, iy, iz)
	{
		// The base constructor runs first, so a null section name is reported before a null table
		// file name.
		AxisTableFileName = axisTableFileName ?? throw new ArgumentNullException(nameof(axisTableFileName));
	}

	public string AxisTableFileName { get; }
}
