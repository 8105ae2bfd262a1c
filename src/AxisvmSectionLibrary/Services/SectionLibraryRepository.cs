using AXISVM_SectionLibraryExporter.Models;
using AXISVM_SectionLibraryExporter.Models.Enums;
using RevitApiDLL.AxisvmSectionLibrary.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace RevitApiDLL.AxisvmSectionLibrary.Services
{
    /// <summary>
    /// Reads the library file once, in the constructor, and answers every query from that in-memory
    /// copy. Construction throws if the file is missing, unreadable, of another version or
    /// incomplete, so an existing instance always holds a validated library.
    /// </summary>
    public class SectionLibraryRepository : ISectionLibraryRepository
    {
        private readonly IFileReader _fileReader;
        private readonly IJsonDeserializer _deserializer;
        private readonly string _sectionLibraryFilePath;
        private readonly SectionLibrary _library;
        private const int EXPECTED_VERSION = 2;

        /// <summary>
        /// Creates a new instance of the SectionLibraryRepository class and loads the library from disk.
        /// The library can then be used via the public methods of this class.
        /// </summary>
        /// <param name="fileReader">Provides file system access to read the library file.</param>
        /// <param name="deserializer">Converts the library file from a JSON to a C# object.</param>
        public SectionLibraryRepository(IFileReader fileReader, IJsonDeserializer deserializer)
        {
            _sectionLibraryFilePath = BuildSectionLibraryFilePath();
            _fileReader = fileReader;
            _deserializer = deserializer;
            // LoadFromFile uses _fileReader and _deserializer, so both must be assigned above.
            // Both validations read _library, so they must run after it is loaded.
            _library = LoadFromFile(_sectionLibraryFilePath);
            // The version is checked before completeness, so a file with another layout fails with
            // a version message instead of a long list of missing data.
            ValidateVersion(_library);
            ValidateLibraryCompleteness();
        }

        /// <summary>
        /// Which cross-section shapes are contained in the files?
        /// </summary>
        /// <returns>Collection of CrossSectionShape enum values</returns>
        public IEnumerable<CrossSectionShape> GetAvailableShapes()
        {
            // Yields one entry per group in file order. Duplicate groups are not merged, so a
            // shape can appear twice.
            return _library.SectionShapeGroups.Select(g => g.Shape);
        }

        /// <summary>
        /// Gets the localized name of a specified cross-section shape.
        /// </summary>
        /// <param name="shape">Cross-section shape</param>
        /// <param name="currentLanguage">Language to use</param>
        /// <returns>Localized string</returns>
        /// <exception cref="KeyNotFoundException"></exception>
        public string GetLocalizedShapeName(CrossSectionShape shape, SupportedLanguage currentLanguage)
        {
            // If the file holds several groups with the same shape, the first one wins.
            SectionShapeGroup? matchedShapeGroup = _library.SectionShapeGroups
                .FirstOrDefault(g => g.Shape == shape);

            // The constructor already rejects files that lack any defined shape or language. These
            // throws are therefore reached only for values outside the enum, and a missing shape
            // throws InvalidOperationException, not KeyNotFoundException.
            if (matchedShapeGroup == null)
            {
                throw new InvalidOperationException(
                    $"Shape '{shape}' not found in repository. " +
                    $"This indicates the library file is missing data. " +
                    $"Please regenerate AxisvmSectionLibrary.json using AXISVM_SectionLibraryExporter.");
            }

            if (!matchedShapeGroup.LocalizedNames.TryGetValue(currentLanguage, out string? name))
            {
                throw new KeyNotFoundException(
                    $"Localized name for '{shape}' in language '{currentLanguage}' not found. " +
                    $"This indicates the library file is incomplete or corrupted." +
                    $"Please regenerate AxisvmSectionLibrary.json using AXISVM_SectionLibraryExporter.");
            }

            return name;
        }

        /// <summary>
        /// Finds all of the tables of cross-sections for a given shape.
        /// </summary>
        /// <param name="shape">Cross-section shape enum value</param>
        /// <returns>Collection of SectionTables grouped by shape</returns>
        public IEnumerable<SectionTable> GetTablesForShape(CrossSectionShape shape)
        {
            var shapeGroup = _library.SectionShapeGroups.FirstOrDefault(g => g.Shape == shape);
            // An unknown shape gives an empty sequence, not an exception as in
            // GetLocalizedShapeName.
            return shapeGroup?.SectionTables ?? Enumerable.Empty<SectionTable>();
        }

        /// <summary>
        /// Gets a list of cross-sections in a Table using the table file name
        /// </summary>
        /// <param name="tableFileName">File name of the active table.</param>
        /// <returns>A list of the cross-sections in the table.</returns>
        public IEnumerable<CrossSection> GetCrossSectionsForTableFileName(string tableFileName)
        {
            // Sections from every table with this file name are concatenated, so tables that share
            // a name in different groups are merged. An unknown name gives an empty list.
            var parentTable = _library.SectionShapeGroups
                .SelectMany(g => g.SectionTables)
                .Where(t => t.TableFileName == tableFileName)
                .SelectMany(t => t.CrossSections)
                .ToList();

            return parentTable;

        }

        /// <summary>
        /// Finds all ShapeGroups/SectionTables/CrossSections with the given name.
        /// </summary>
        /// <param name="sectionName">Name of the section to search for.</param>
        /// <param name="parentTableFileName">File name of the section's parent table.</param>
        /// <param name="shape">Shape group where the desired section is contained.</param>
        /// <param name="table">Table where the desired section is contained.</param>
        /// <param name="section">The desired section.</param>
        /// <returns>True if the shape group and the section were found.</returns>
        public bool TryGetDataFromCrossSectionName(
            string sectionName, string parentTableFileName,
            out SectionShapeGroup? shape, out SectionTable? table, out CrossSection? section)
        {
            // Only the first table with this file name is searched, and section names are compared
            // case-sensitively.
            var parentTable = _library.SectionShapeGroups
                .SelectMany(g => g.SectionTables)
                .FirstOrDefault(t => t.TableFileName == parentTableFileName);

            // The group is looked up by the table's Shape value, not by the group that holds the
            // table. When no table was found, the lifted comparison with null is false for every
            // group, so parentShape stays null.
            var parentShapes = _library.SectionShapeGroups
                .Where(s => s.Shape == parentTable?.Shape);
            var parentShape = parentShapes.FirstOrDefault();

            var subsection = parentTable?.CrossSections
                .FirstOrDefault(s => s.Name == sectionName);

            if (parentShape != null && subsection != null)
            {
                shape = parentShape;
                table = parentTable;
                section = subsection;
                return true;
            }
            else
            {
                // On failure all three outputs are null, even when the table itself was found.
                shape = null;
                table = null;
                section = null;
                return false;
            }
        }

        /// <summary>
        /// Finds the table that contains the given filename.
        /// </summary>
        /// <param name="tableFileName">File name of the table.</param>
        /// <returns>The matching table.</returns>
        /// <exception cref="InvalidOperationException"></exception>
        public SectionTable GetTableByTableFileName(string tableFileName)
        {
            var matchedTable = _library.SectionShapeGroups
                .SelectMany(g => g.SectionTables)
                .Where(t => t.TableFileName == tableFileName)
                .FirstOrDefault();

            if (matchedTable == null)
            {
                throw new InvalidOperationException(
                    "Table with FileName '" + tableFileName + "' not found in repository. " +
                    $"This indicates the library file is missing data. " +
                    $"Please regenerate AxisvmSectionLibrary.json using AXISVM_SectionLibraryExporter.");
            }

            return matchedTable;
        }

        /// <summary>
        /// Checks if the version number in the file matches the version number expected to be found in the file.
        /// </summary>
        /// <param name="library">The loaded library object &amp; the version number it contains.</param>
        /// <exception cref="InvalidOperationException"></exception>
        private void ValidateVersion(SectionLibrary library)
        {
            // This is an exact match, so both older and newer files are rejected.
            if (library.Version.VersionNumber != EXPECTED_VERSION)
            {
                throw new InvalidOperationException(
                    $"Version Mismatch: The library file (v{library.Version.VersionNumber}) is incompatible " +
                    $"with this version of the Revit Addin (v{EXPECTED_VERSION}). " +
                    $"Please regenerate the library file using the latest AXISVM_SectionLibraryExporter.");
            }
        }

        /// <summary>
        /// Checks the file for completeness using expected enum values and throws an exception if any data is missing.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        private void ValidateLibraryCompleteness()
        {
            var missingData = new List<string>();

            // 1. Check if all enum shapes are present as groups.
            var expectedShapes = Enum.GetValues(typeof(CrossSectionShape))
                .Cast<CrossSectionShape>()
                .ToHashSet();

            var availableShapes = GetAvailableShapes().ToHashSet();
            // Every enum member needs a group. Adding a member to CrossSectionShape makes existing
            // files fail here until they are regenerated.
            var missingShapes = expectedShapes.Except(availableShapes).ToList();

            if (missingShapes.Any())
            {
                missingData.Add($"Missing shape groups: {string.Join(", ", missingShapes)}");
            }

            // 2. Check if all languages are present in the shape groups.
            var expectedLanguages = Enum.GetValues(typeof(SupportedLanguage))
                .Cast<SupportedLanguage>()
                .ToList();

            // Only groups present in the file are checked for languages; missing groups were
            // reported above. A whitespace-only name counts as missing.
            foreach (var shapeGroup in _library.SectionShapeGroups)
            {
                foreach (var lang in expectedLanguages)
                {
                    if (!shapeGroup.LocalizedNames.ContainsKey(lang) ||
                        string.IsNullOrWhiteSpace(shapeGroup.LocalizedNames[lang]))
                    {
                        missingData.Add($"Shape '{shapeGroup.Shape}' is missing localization for language '{lang}'");
                    }
                }
            }

            // All problems are collected and reported in one exception instead of stopping at the
            // first.
            if (missingData.Any())
            {
                var errorMessage =
                    "Section library validation failed. The AxisvmSectionLibrary.json file is incomplete or invalid.\n" +
                    "Please regenerate the file using the AXISVM_SectionLibraryExporter project.\n\n" +
                    "Validation errors:\n" +
                    string.Join("\n", missingData.Select(e => "  • " + e));

                throw new InvalidOperationException(errorMessage);
            }
        }

        /// <summary>
        /// Reads the file and converts its contents from JSON to a C# object
        /// </summary>
        /// <param name="filePath">Path of file to read.</param>
        /// <returns>Returns a C# object made from the JSON object read from the file.</returns>
        /// <exception cref="ArgumentException"></exception>
        /// <exception cref="FileNotFoundException"></exception>
        /// <exception cref="InvalidOperationException"></exception>
        private SectionLibrary LoadFromFile(string filePath)
        {
            // These two checks run before the try, so ArgumentException and FileNotFoundException
            // reach the caller unwrapped.
            if (string.IsNullOrWhiteSpace(filePath))
                throw new ArgumentException("File path cannot be null or empty", nameof(filePath));

            if (!File.Exists(filePath))
                throw new FileNotFoundException($"File not found: {filePath}");

            // Any failure while reading or deserializing is rethrown as InvalidOperationException
            // with the path, keeping the cause as the inner exception.
            try
            {
                string json = _fileReader.ReadAllText(filePath);
                var library = _deserializer.Deserialize<SectionLibrary>(json);

                // A null result is routed into the same wrapped exception as a read or parse
                // failure.
                if (library == null)
                    throw new Exception();
                return library;
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException($"Failed to load section library from file: {filePath}", ex);
            }
        }

        /// <summary>
        /// Constructs the filepath from the execution path of this file.
        /// </summary>
        /// <returns>The concated string of the filepath.</returns>
        /// <exception cref="InvalidOperationException"></exception>
        private string BuildSectionLibraryFilePath()
        {
            // The library is expected beside this assembly: a DLL in <dir> gives
            // <dir>/AxisvmSectionLibrary/AxisvmSectionLibrary.json.
            var assemblyLocation = Assembly.GetExecutingAssembly().Location;
            var assemblyDirectory = Path.GetDirectoryName(assemblyLocation);

            // GetDirectoryName returns null for a root path, and Location is empty for an assembly
            // loaded from bytes.
            if (assemblyDirectory == null)
            {
                throw new InvalidOperationException(
                    $"Could not determine directory for assembly at '{assemblyLocation}'.");
            }

            return Path.Combine(assemblyDirectory, "AxisvmSectionLibrary", "AxisvmSectionLibrary.json");
        }

        /// <summary>
        /// Returns a collection of cross-sections matching the specified name.
        /// </summary>
        /// <remarks>This method searches for cross-sections within all tables in the repository and
        /// returns every match, or an empty collection if no match is found.</remarks>
        /// <param name="sectionName">The name of the cross-section to search for. The search is case-insensitive.</param>
        /// <returns>An IEnumerable of CrossSection objects that match the specified name across all tables in the repository.</returns>
        public IEnumerable<CrossSection> GetCrossSectionsByName(string sectionName)
        {
            // The match is ordinal and ignores case across every table, so a name used in several
            // tables returns several sections.
            var result = _library.SectionShapeGroups
                .SelectMany(g => g.SectionTables)
                .SelectMany(t => t.CrossSections)
                .Where(s => s.Name.Equals(sectionName, StringComparison.OrdinalIgnoreCase))
                .ToList();

            return result;
        }
    }
}
