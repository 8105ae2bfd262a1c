/*
 * Builds a uniform section profile from a plain Revit family type. It reads the type's
 * double-valued Length and SectionProperty parameters, converts each to millimetres and lists them
 * after a section-name entry. Instance overrides are applied to that list, which then becomes
 * SectionData inside a GeneralAnalysisResult. It returns null when the instance has no type or the
 * type yields no dimension.
 */
using Autodesk.Revit.DB;
using RevitApiDLL.SectionAnalysis.Interfaces;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Parameters;
using RevitApiDLL.SectionAnalysis.Models.Profiles;
using System;
using System.Linq;

namespace RevitApiDLL.SectionAnalysis.Analyzers;

/// <summary>
/// Represents the logic to extract data from plain Revit family instances.
/// </summary>
public class FamilyParameterSectionAnalyzer : ISectionAnalyzer
{
    /// <summary>
    /// Only these specs count as dimensions, so a double parameter of any other data type, such as
    /// area or angle, is skipped.
    /// </summary>
    private static readonly ForgeTypeId[] DimensionSpecs =
    {
        SpecTypeId.Length,
        SpecTypeId.SectionProperty
    };

    private readonly Logger _logger;
    private readonly IParameterOverrideService _overrideService;

    /// <summary>
    /// C'tor.
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="overrideService"></param>
    public FamilyParameterSectionAnalyzer(Logger logger, IParameterOverrideService overrideService)
    {
        _logger = logger;
        _overrideService = overrideService;
    }


    /// <summary>
    /// Extracts data from plain Revit family instance and returns a strongly typed result.
    /// </summary>
    /// <param name="familyInstance">
    /// required plain Revit family instance
    /// </param>
    /// <returns></returns>
    public ISectionAnalysisResult? Analyze(FamilyInstance familyInstance)
    {
        var instanceDetails = $"{familyInstance.Name} [ID: {familyInstance.Id}]";
        _logger.Debug($"Starting Family parameter analysis for: {instanceDetails}");

        // The loop below reads the type's parameters, not the instance's, so instance values can
        // enter only through the override service.
        if (familyInstance.Symbol is not { } familySymbol)
        {
            _logger.Debug($"FamilySymbol is null for {instanceDetails}. Cannot proceed with Family parameter analysis.");
            return null;
        }

        // The name entry goes in first with Value 0, before any dimension, matching the layout the
        // other analyzers build.
        var sectionParameters = new SectionParameters();
        
        // add section name
        sectionParameters.Parameters.Add(new SectionParameter
        {
            IsSectionName = true,
            Name = familyInstance.Name,
            Value = 0,
            Valid = true
        });

        // add all dimension parameters
        foreach (var parameter in familySymbol.GetOrderedParameters())
        {
            if (!IsDimension(parameter)) continue;
            var value = parameter.AsDouble();
            // Length values are held in internal feet, so a stored 0.5 becomes 152.4 mm.
            var valueMm = UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.Millimeters);

            sectionParameters.Parameters.Add(new SectionParameter
            {
                IsSectionName = false,
                Name = parameter.Definition.Name,
                Value = valueMm,
                Valid = true
            });
        }

        // The check runs before overrides, so overrides never run for a type with no dimensions.
        if (sectionParameters.DimensionCount == 0)
        {
            _logger.Debug($"No dimension parameters on the family type of {instanceDetails}. Cannot proceed with Family parameter analysis.");
            return null;
        }

        _overrideService.ApplyInstanceOverrides(sectionParameters, familyInstance);

        _logger.Info($"Family parameter analysis successfully completed for {instanceDetails} " +
                    $"({sectionParameters.DimensionCount} dimensions).");

        var sectionData = new SectionData(sectionParameters);
        var sectionProfile = new UniformProfile<SectionData>(sectionData);

        return new GeneralAnalysisResult(familyInstance.Name, sectionProfile);
    }

    /// <summary>
    /// Determines whether a parameter contains a dimension.
    /// </summary>
    /// <param name="parameter"></param>
    /// <returns></returns>
    private static bool IsDimension(Parameter parameter)
    {
        // Double storage lets AsDouble return a real number, and HasValue drops unset parameters
        // that would otherwise add meaningless entries.
        if (parameter.StorageType != StorageType.Double) return false;
        if (!parameter.HasValue) return false;

        var spec = parameter.Definition.GetDataType();
        return DimensionSpecs.Any(dimensionSpec => dimensionSpec == spec);
    }
}
