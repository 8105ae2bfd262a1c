using Autodesk.Revit.DB;
using AXISVM_SectionLibraryExporter.Models;
using RevitApiDLL.AxisvmSectionLibrary.Interfaces;
using RevitApiDLL.SectionAnalysis.Interfaces;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Parameters;
using RevitApiDLL.SectionAnalysis.Models.Profiles;
using System;
using System.Linq;

namespace RevitApiDLL.SectionAnalysis.Analyzers;

/// <summary>
/// Represents the logic to extract data from AXISVM imported sections.
/// </summary>
public class AxisImportedSectionAnalyzer : ISectionAnalyzer
{
    private readonly Logger _logger;
    private readonly IParameterOverrideService _overrideService;
    private readonly ISectionLibraryRepository _sectionLibrary;


    /// <summary>
    /// C'tor.
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="overrideService"></param>
    /// <param name="sectionLibrary"></param>
    public AxisImportedSectionAnalyzer(Logger logger, IParameterOverrideService overrideService, ISectionLibraryRepository sectionLibrary)
    {
        _logger = logger;
        _overrideService = overrideService;
        _sectionLibrary = sectionLibrary;
    }

    /// <summary>
    /// Extracts data from AXISVM imported family instance and returns a strongly typed result.
    /// </summary>
    /// <param name="familyInstance">
    /// required imported AXISVM family instance<br/>
    /// (i.e. the instance must include all of the following custom parameters:<br/>
    /// <strong>ImportedFromAxis, AxisSectionName, AxisParamsList, Ax, Ix, Iy, Iz</strong>). 
    /// </param>
    /// <returns></returns>
    public ISectionAnalysisResult? Analyze(FamilyInstance familyInstance)
    {
        var instanceDetails = $"{familyInstance.Name} [ID: {familyInstance.Id}]";
        _logger.Debug($"Starting AXISVM Import analysis for: {instanceDetails}");

        // First, we need to verify that the family instance was imported from AXISVM
        if (familyInstance.LookupParameter("ImportedFromAxis") is null)
        {
            _logger.Debug($"Element is not AXISVM Imported. Exiting AXISVM Import analysis for: {instanceDetails}");
            return null;
        }

        // Any required parameter that is absent makes the helpers below throw. It is logged here
        // and the whole instance yields null, so one bad instance never aborts the caller.
        try
        {
            ISectionProfile<AxisvmSectionData> sectionProfile;

            // A tapered instance is recognised only by the presence of a TaperingElement
            // parameter. It reads two full parameter sets, suffixed _1 for the start and _2 for
            // the end, instead of the unsuffixed set.
            var isTapered = IsTapered(familyInstance);
            if (isTapered)
            {
                var dataStart = GetSectionData(familyInstance, AxisParameterMapping.TaperedStart);
                var dataEnd = GetSectionData(familyInstance, AxisParameterMapping.TaperedEnd);
                sectionProfile = new TaperedProfile<AxisvmSectionData>(dataStart, dataEnd);
            }
            else
            {
                var sectionData = GetSectionData(familyInstance, AxisParameterMapping.Uniform);
                sectionProfile = new UniformProfile<AxisvmSectionData>(sectionData);
            }

            return new AxisvmAnalysisResult(familyInstance.Name, sectionProfile);
        }
        catch (Exception e)
        {
            _logger.Exception($"AxisVM Import analysis failed for {instanceDetails}", e);
            return null;
        }
    }


    /// <summary>
    /// Extracts the axis data of a family instance using the given parameter mapping.
    /// </summary>
    /// <param name="familyInstance"></param>
    /// <param name="mapping"></param>
    /// <returns></returns>
    /// <exception cref="InvalidOperationException"></exception>
    private AxisvmSectionData GetSectionData(FamilyInstance familyInstance, AxisParameterMapping mapping)
    {
        // Extract all of the parameters from the familyInstance
        var dimensionData = ExtractDimensionParameters(familyInstance, mapping.ParamListParam);

        // Extract the axis-specific data
        var axisSectionName = GetRequiredStringParameter(familyInstance, mapping.NameParam);
        // These section properties are kept in the units Revit stores them in; only the dimension
        // list is converted to millimetres. The library comparison relies on the same units on
        // both sides.
        var ax = GetRequiredDoubleParameter(familyInstance, mapping.AxParam);
        var ix = GetRequiredDoubleParameter(familyInstance, mapping.IxParam);
        var iy = GetRequiredDoubleParameter(familyInstance, mapping.IyParam);
        var iz = GetRequiredDoubleParameter(familyInstance, mapping.IzParam);

        // Use the axis-specific data to determine whether the AXISVM imported instance represents
        // a built-in library section or a parametric section
        var sectionProperties = ResolveSectionProperties(axisSectionName, ax, ix, iy, iz);

        // Create the final data entity
        return new AxisvmSectionData(dimensionData, sectionProperties);
    }

    /// <summary>
    /// Given the axis-specific data, this function will try to determine whether the AXISVM imported instance represents
    /// a built-in section (i.e. the section library holds a section with the same name and section properties),
    /// or a parametric section.
    /// The name alone is not unique, so the section properties are compared as well when determining a built-in section.
    /// </summary>
    /// <param name="axisName"></param>
    /// <param name="ax"></param>
    /// <param name="ix"></param>
    /// <param name="iy"></param>
    /// <param name="iz"></param>
    /// <returns></returns>
    private AxisvmSectionProperties ResolveSectionProperties(string axisName, double ax, double ix, double iy, double iz)
    {
        // Several library sections can share a name, so all four properties must also agree within
        // tolerance, and the first such match wins. No match makes the section parametric.
        var builtInSection = _sectionLibrary.GetCrossSectionsByName(axisName)
            .FirstOrDefault(s => 
                IsApproxEqual(s.Ax, ax) && 
                IsApproxEqual(s.Ix, ix) && 
                IsApproxEqual(s.Iy, iy) && 
                IsApproxEqual(s.Iz, iz));

        // A matched section whose table name is null or empty is still treated as parametric.
        var builtInSectionTableName = builtInSection?.ParentTableFileName;

        // If the table name is not NULL or empty, uses AxisVM built-in libraries
        if (!string.IsNullOrEmpty(builtInSectionTableName))
        {
            return new AxisvmLibrarySectionProperties(builtInSectionTableName, axisName, ax, ix, iy, iz);
        }

        // Otherwise a parametric section
        return new AxisvmParametricSectionProperties(axisName, ax, ix, iy, iz);
    }

    /// <summary>
    /// Extracts all of the relevant (i.e. readable) parameters from a family instance.
    /// </summary>
    /// <param name="familyInstance"></param>
    /// <param name="paramListParamName"></param>
    /// <returns></returns>
    /// <exception cref="InvalidOperationException"></exception>
    private SectionParameters ExtractDimensionParameters(FamilyInstance familyInstance, string paramListParamName)
    {
        var sectionParameters = new SectionParameters();

        // Add section name
        sectionParameters.Parameters.Add(new SectionParameter
        {
            IsSectionName = true,
            Name = familyInstance.Name,
            Valid = true,
            Value = 0
        });

        // The parameter list contains the names of the dimension parameters of the family instance
        var paramListString = GetRequiredStringParameter(familyInstance, paramListParamName);
        // Names are trimmed and lowercased before lookup. A blank entry from a doubled or trailing
        // comma is looked up like any other name, and a name that is not found throws. Duplicate
        // names add duplicate entries.
        var paramList = paramListString.Split(',')
            .Select(p => p.Trim().ToLower()).ToArray();

        // Add the values (in millimeters)
        foreach (var p in paramList)
        {
            var value = GetRequiredDoubleParameter(familyInstance, p);
            // Revit stores lengths internally in feet, so for example 0.5 ft becomes 152.4 mm.
            var valueMm = MathUtils.ConvFeetToMm(value);

            sectionParameters.Parameters.Add(new SectionParameter
            {
                IsSectionName = false,
                Name = p,
                Value = valueMm,
                Valid = true,
            });
        }

        // Overrides run only after the full list is built, and before the count is logged.
        _overrideService.ApplyInstanceOverrides(sectionParameters, familyInstance);

        // The minus one leaves out the section name entry added first. The count is taken after
        // overrides.
        _logger.Debug($"Extracted {sectionParameters.Parameters.Count - 1} parameters from axisParamList");

        return sectionParameters;

    }


    private bool IsTapered(FamilyInstance familyInstance) =>
        familyInstance.LookupParameter("TaperingElement") is not null;

    /// <summary>
    /// This throws both when the parameter is missing and when AsString gives null.
    /// </summary>
    private string GetRequiredStringParameter(FamilyInstance instance, string paramName) =>
        instance.LookupParameter(paramName)?.AsString()
        ?? throw new InvalidOperationException($"Missing AXISVM custom parameter for an AXISVM imported section: {paramName}");


    /// <summary>
    /// Only a missing parameter throws. Storage type and HasValue are not checked here.
    /// </summary>
    private double GetRequiredDoubleParameter(FamilyInstance instance, string paramName) =>
        (instance.LookupParameter(paramName)
        ?? throw new InvalidOperationException($"Missing AXISVM custom parameter for an AXISVM imported section: {paramName}"))
        .AsDouble();

    /// <summary>
    /// The tolerance is absolute and the comparison strict. A difference of 0.00005 matches, while
    /// exactly 0.0001 does not.
    /// </summary>
    private bool IsApproxEqual(double a, double b, double tolerance = 0.0001) =>
        Math.Abs(a - b) < tolerance;

    /// <summary>
    /// Names of the AXISVM custom parameters describing one section of a family instance.
    /// </summary>
    private class AxisParameterMapping
    {
        public string NameParam { get; init; }
        public string AxParam { get; init; }
        public string IxParam { get; init; }
        public string IyParam { get; init; }
        public string IzParam { get; init; }
        public string ParamListParam { get; init; }

        /// <summary>
        /// The unsuffixed names serve a non-tapered section. TaperedStart and TaperedEnd use the
        /// same names with _1 and _2.
        /// </summary>
        public static readonly AxisParameterMapping Uniform = new AxisParameterMapping
        {
            NameParam = "AxisSectionName",
            AxParam = "Ax",
            IxParam = "Ix",
            IyParam = "Iy",
            IzParam = "Iz",
            ParamListParam = "AxisParamsList"
        };

        public static readonly AxisParameterMapping TaperedStart = new AxisParameterMapping
        {
            NameParam = "AxisSectionName_1",
            AxParam = "Ax_1",
            IxParam = "Ix_1",
            IyParam = "Iy_1",
            IzParam = "Iz_1",
            ParamListParam = "AxisParamsList_1"
        };

        public static readonly AxisParameterMapping TaperedEnd = new AxisParameterMapping
        {
            NameParam = "AxisSectionName_2",
            AxParam = "Ax_2",
            IxParam = "Ix_2",
            IyParam = "Iy_2",
            IzParam = "Iz_2",
            ParamListParam = "AxisParamsList_2"
        };
    }

}
