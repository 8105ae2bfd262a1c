using Autodesk.Revit.DB;
using RevitApiDLL.SectionAnalysis.Interfaces;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Parameters;
using RevitApiDLL.SectionAnalysis.Models.Profiles;
using RevitApiDLL.SectionAnalysis.Models.SectionDataBase;
using System;
using System.IO;


namespace RevitApiDLL.SectionAnalysis.Analyzers;

/// <summary>
/// Represents the logic to extract data from custom section family instances,
/// where section dimension values are stored in a parameter file next to the family file.
/// </summary>
public class GeneralRevitSectionAnalyzer : ISectionAnalyzer
{
    /// <summary>
    /// Cache of parsed parameter files keyed by family file path, so each file is read once for all
    /// instances of its family.
    /// </summary>
    private readonly SectionDataBase _sectionDatabase;
    private readonly Logger _logger;
    private readonly IParameterOverrideService _overrideService;

    /// <summary>
    /// C'tor.
    /// </summary>
    /// <param name="sectionDatabase"></param>
    /// <param name="logger"></param>
    /// <param name="overrideService"></param>
    /// <exception cref="ArgumentNullException"></exception>
    public GeneralRevitSectionAnalyzer(SectionDataBase sectionDatabase, Logger logger, IParameterOverrideService overrideService)
    {
        _sectionDatabase = sectionDatabase ?? throw new ArgumentNullException(nameof(sectionDatabase));
        _logger = logger;
        _overrideService = overrideService;
    }

    /// <summary>
    /// Extracts data from custom section family instance and returns a strongly typed result.
    /// </summary>
    /// <param name="familyInstance">
    ///  required custom section family instance
    /// </param>
    /// <returns></returns>
    public ISectionAnalysisResult? Analyze(FamilyInstance familyInstance)
    {
        // Built before the try block so the catch handler can still name the instance.
        var instanceDetails = $"{familyInstance.Name} [ID: {familyInstance.Id}]";
        _logger.Debug($"Starting Standard File-based analysis for: {instanceDetails}");

        try
        {
            // First, we need an editable family of this instance
            if (familyInstance.Symbol?.Family is not { IsEditable: true } family)
            {
                _logger.Warning($"Family not editable for {instanceDetails}");
                return null;
            }

            // We need a family document to access the path name of the custom family
            var familyDocument = family.Document.EditFamily(family);

            // Extract the path of the family file, next to which the section parameter file resides
            var pathName = familyDocument.PathName;
            // Closed without saving right after reading the path, so the family document is not
            // left open on any of the early returns below.
            familyDocument.Close(false);

            // Extract the name of the relevant section referenced by this family instance
            var sectionName = familyInstance.Name;

            // Does the family file exist? Can we access it?
            if (string.IsNullOrEmpty(pathName) || IsNetworkPath(pathName))
            {
                _logger.Warning($"Invalid or network path for {instanceDetails}: {pathName}");
                return null;
            }

            // The family file must exist locally, because the parameter file is looked up next to
            // it.
            if (!File.Exists(pathName))
            {
                _logger.Warning($"Family file not found: {pathName}");
                return null;
            }

            // After ensuring the family file exists and we can access it,
            // try to find it in the section database, otherwise load it
            if (!_sectionDatabase.HasItem(pathName, out var sectionDataFile))
            {
                // A failed load is not cached, so the next instance of the same family tries the
                // file again.
                sectionDataFile = LoadSectionDataFile(pathName);
                if (sectionDataFile is null) return null;
                _sectionDatabase.Add(sectionDataFile);
            }

            // Find the parameters related to the section
            var sectionParameters = sectionDataFile[sectionName];
            if (sectionParameters is null)
            {
                _logger.Debug($"Section '{sectionName}' not found in parameter file for {instanceDetails}");
                return null;
            }

            // Overrides go on a copy: the cached parameters of the type stay as read from the file
            sectionParameters = new SectionParameters { Parameters = [.. sectionParameters.Parameters] };
            _overrideService.ApplyInstanceOverrides(sectionParameters, familyInstance);
            
            _logger.Info($"Standard File-based analysis success for: {instanceDetails}");
            
            var sectionData = new SectionData(sectionParameters);
            var sectionProfile = new UniformProfile<SectionData>(sectionData);
            return new GeneralAnalysisResult(sectionName, sectionProfile);
        }
        catch (Exception e)
        {
            // Every failure, including Revit API errors, ends as a null result, so callers see
            // only "no data".
            _logger.Exception($"Standard File-based analysis failed for {instanceDetails}", e);
            return null;
        }
    }

    /// <summary>
    /// Loads an external section dimension value database and stores it as a structured file.
    /// </summary>
    /// <param name="pathName"></param>
    /// <returns></returns>
    private SectionDataFile? LoadSectionDataFile(string pathName)
    {
        // The parameter file shares the family file's name and folder, e.g. "C:\Fam\Beam.rfa"
        // becomes "C:\Fam\Beam.txt".
        var paramFilePath = Path.ChangeExtension(pathName, ".txt");
        if (!File.Exists(paramFilePath))
        {
            _logger.Debug($"Parameter file not found: {paramFilePath}");
            return null;
        }

        try
        {
            using var reader = new StreamReader(paramFilePath);

            // Read and validate header line
            var headerLine = reader.ReadLine();
            // Without a header the data lines cannot be mapped to parameter names, so the whole
            // file is rejected.
            if (string.IsNullOrEmpty(headerLine))
            {
                _logger.Warning($"Empty header in parameter file: {paramFilePath}");
                return null;
            }

            var fileHeader = ProcessFileHeader(headerLine);
            var sectionDataFile = new SectionDataFile(pathName, fileHeader);

            // Process data lines
            while (reader.Peek() >= 0)
            {
                var line = reader.ReadLine();
                // Blank lines are skipped rather than parsed as a section row.
                if (string.IsNullOrEmpty(line)) continue;

                var parameters = new SectionParameters(
                    fileHeader.NeededParams,
                    fileHeader.ParamNames,
                    line
                );

                sectionDataFile.AddSection(parameters);
            }

            _logger.Debug($"Loaded {sectionDataFile.RecCount} sections from {paramFilePath}"); return sectionDataFile;
        }
        catch (Exception ex)
        {
            _logger.Exception($"Failed to load parameter file: {paramFilePath}", ex);
            return null;
        }
    }

    /// <summary>
    /// Determines whether a file resides on the network (or seemingly on the network).
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    private static bool IsNetworkPath(string path)
    {
        // UNC paths begin with a backslash and are treated as network paths without querying a
        // drive.
        if (path.StartsWith("\\")) return true;

        var pathRoot = Path.GetPathRoot(path);
        // A relative path has an empty root, so the DriveInfo constructor throws, and Analyze
        // turns that into a null result.
        var driveInfo = new DriveInfo(pathRoot!);

        return driveInfo.DriveType is DriveType.Network;
    }

    /// <summary>
    /// Transforms a string, containing the header of a section parameter file, into a <see cref="FileHeader"/> object.
    /// </summary>
    /// <param name="header"></param>
    /// <returns></returns>
    private static FileHeader ProcessFileHeader(string header)
    {
        // Tokens are split on commas only, so any spaces around the names are kept.
        var headerTokens = header.Split(',');
        return new FileHeader(headerTokens);
    }
}
