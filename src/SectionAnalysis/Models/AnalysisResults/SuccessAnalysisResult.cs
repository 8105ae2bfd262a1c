/*
 * Shared base for successful results: it stores the Revit section name and a profile of section
 * data, leaves the display name to subclasses, and exposes the start dimensions for either profile
 * shape.
 */
namespace RevitApiDLL.SectionAnalysis.Models.AnalysisResults;

using System;

using Newtonsoft.Json;

using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Parameters;
using RevitApiDLL.SectionAnalysis.Models.Profiles;

public abstract class SuccessAnalysisResult<TData>(string revitSectionName, ISectionProfile<TData> profile) : ISuccessAnalysisResult<TData> where TData : SectionData
{
	[JsonIgnore]
	public abstract string DisplayTypeName { get; }

	public string RevitSectionName { get; } = revitSectionName;
	public virtual ISectionProfile<TData> Profile { get; } = profile;

	/// <summary>
	/// Gets the starting section parameters.
	/// </summary>
	public SectionParameters StartDimensions
	{
		get
		{
			// Uniform profiles give their single section's dimensions and tapered profiles their
			// start section's; any other profile implementation throws InvalidOperationException.
			return Profile switch
			{
				IUniformProfile<SectionData> uniform => uniform.Section.Dimensions,
				ITaperedProfile<SectionData> tapered => tapered.StartSection.Dimensions,
				_ => throw new InvalidOperationException($"Unsupported profile type: {Profile.GetType().FullName}")
			};
		}
	}
}
