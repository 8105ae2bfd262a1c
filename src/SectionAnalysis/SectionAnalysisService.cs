/*
 * Runs a fixed chain of section analyzers on a family instance and returns the first result any of
 * them produces. The constructor wires them with a shared logger, a parameter override service and
 * an AXIS-VM section library repository. AnalyzeElement tries them in list order, logging each
 * outcome, and otherwise falls back to a failure result that carries only the element name.
 */
namespace RevitApiDLL.SectionAnalysis;

using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using AxisvmSectionLibrary.Services;

using RevitApiDLL.SectionAnalysis.Analyzers;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionAnalysis.Models.SectionDataBase;
using RevitApiDLL.SectionAnalysis.Utilities;

public class SectionAnalysisService
{
	private readonly List<ISectionAnalyzer> _sectionAnalyzers;
	private readonly Logger _logger;

	public SectionAnalysisService(SectionDataBase sectionDB, ExternalCommandData commandData)
	{
		_logger = Logger.GetChannel("SectionAnalysis", eLogLevel.Debug);
		ParameterOverrideService overrideService = new ParameterOverrideService();
		var fileReader = new FileReader();
		var deserializer = new NewtonsoftJsonDeserializer();
		var repo = new SectionLibraryRepository(fileReader, deserializer);
		// List order is priority order: AXIS-VM imported sections first, then Revit structural
		// sections, family parameters and finally the general section database.
		List<ISectionAnalyzer> analyzers = new(
		[
			new AxisImportedSectionAnalyzer(_logger, overrideService, repo),
			new StructuralRevitSectionAnalyzer(_logger, overrideService),
			new FamilyParameterSectionAnalyzer(_logger, overrideService),
			new GeneralRevitSectionAnalyzer(sectionDB, _logger, overrideService),
		]);
		_sectionAnalyzers = analyzers;
	}

	/// <summary>
	/// Starts an analysis on the given element and returns the result.
	/// </summary>
	/// <param name="familyInstance"> An element that has been determined to be a linear element.</param>
	public ISectionAnalysisResult AnalyzeElement(FamilyInstance familyInstance)
	{
		string elementName = $"{familyInstance.Name} [ID: {familyInstance.Id}]";

		_logger.Debug("Analysis started for: " + elementName);

		// Try each analyzer in order.
		foreach (var analyzer in _sectionAnalyzers)
		{
			try
			{
				// A null result or an exception counts as a failure of this analyzer only, and the
				// loop moves on to the next one.
				var analysisResult = analyzer.Analyze(familyInstance);
				if (analysisResult is not null)
				{
					// Successful analysis. We are done. Return.
					_logger.Debug($"{analyzer.GetType().Name} succeeded for: " + elementName);

					return analysisResult;
				}
				else
				{
					_logger.Debug($"{analyzer.GetType().Name} failed for: " + elementName + ".");
				}
			}
			catch (Exception ex)
			{
				_logger.Exception($"{analyzer.GetType().Name} threw exception for " + elementName + ".", ex);
			}
		}
		_logger.Warning("Section analysis completely failed for: " + elementName + ". Returning only name of element.");

		// The failure result uses the bare instance name, not the ID-tagged string used in log
		// messages.
		return new FailureAnalysisResult(familyInstance.Name);
	}
}
