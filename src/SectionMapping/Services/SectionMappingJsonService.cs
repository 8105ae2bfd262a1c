/*
 * Stores a list of section mapping items as an indented JSON file in the roaming application-data
 * folder, wrapped together with a schema version number. Saving always writes the current version.
 * Loading reads the file and finds its version through a case-insensitive lookup of a "version"
 * property, and it deserializes only version 3. Files at version 1 or 2, or with no readable
 * integer version, are deleted and read as empty, while any other version throws to the caller.
 * Save and load share the file path computed once in the constructor and the same serializer
 * settings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RevitApiDLL.SectionMapping.Services;

public class SectionMappingJsonService : ISectionMappingJsonService
{
    /// <summary>
    /// If this changes, LoadFromJson's switch needs a matching case: a file saved at a new number
    /// would hit the default arm and throw, and the case 3 arm would fail the mismatch check in
    /// LoadCurrentVersion.
    /// </summary>
    private const int CURRENT_SCHEMA_VERSION = 3;
    private const string DIRECTORY_NAME = "AxisVmRevitPluginData";
    private const string FILE_NAME = "SectionMappingPreferences.json";
    private readonly Logger _logger;
    /// <summary>
    /// Save and load share one settings object, so type names written under TypeNameHandling.Auto
    /// are read back through the same binder.
    /// </summary>
    private readonly JsonSerializerSettings _settings;
    private readonly string _preferencesFilePath;

    public SectionMappingJsonService(RevitVersionAgnosticBinder revitVersionAgnosticBinder)
    {
        _logger = Logger.GetChannel("SectionMappingPreferencesJsonService", eLogLevel.Debug);
        _settings = new JsonSerializerSettings
        {
            Formatting = Formatting.Indented,
            NullValueHandling = NullValueHandling.Ignore,
            TypeNameHandling = TypeNameHandling.Auto,
            SerializationBinder = revitVersionAgnosticBinder
        };
        // The path is fixed for the life of the service, as
        // ApplicationData\AxisVmRevitPluginData\SectionMappingPreferences.json.
        _preferencesFilePath = BuildPreferencesFilePath();
    }

    public void SaveToJson(List<SectionMappingItem> items)
    {
        // The count is logged before the null check, so a null list is logged as 0.
        _logger.Debug($"Starting save operation, item count: {items?.Count ?? 0}, " +
                      $"path: {_preferencesFilePath}");
        try
        {
            // A null list still writes a file, with the version and an empty Items, and that file
            // replaces any earlier preferences.
            if (items == null)
            {
                _logger.Warning("Received null items list, treating as empty");
                items = new List<SectionMappingItem>();
            }

            // WriteAllText does not create folders, so the directory has to exist first.
            EnsureDirectory();

            var preferences = new SectionMappingPreferences
            {
                Version = CURRENT_SCHEMA_VERSION,
                Items = items
            };

            var json = JsonConvert.SerializeObject(preferences, _settings);
            File.WriteAllText(_preferencesFilePath, json);

            _logger.Info($"Successfully saved {items.Count} items to version {CURRENT_SCHEMA_VERSION}");
        }
        catch (JsonException jsonException)
        {
            _logger.Exception("JSON serialization failed:", jsonException);
            // JsonException is caught before the general handler because it is more specific, and
            // both are wrapped in InvalidOperationException, so callers see one exception type on
            // a failed save.
            throw new InvalidOperationException(
                $"Failed to serialize preferences to JSON: {jsonException.Message}", jsonException);
        }
        catch (Exception exception)
        {
            _logger.Exception("Unexpected error during save:", exception);
            throw new InvalidOperationException(
                $"Failed to save preferences to JSON: {exception.Message}", exception);
        }
    }

    public List<SectionMappingItem> LoadFromJson()
    {
        _logger.Debug($"Starting load operation, path: {_preferencesFilePath}");

        try
        {
            // A missing file, as on first use, is a normal case and gives an empty list rather
            // than an error.
            if (!File.Exists(_preferencesFilePath))
            {
                _logger.Warning("Preferences file not found, no preferences used.");
                return new List<SectionMappingItem>();
            }

            var json = File.ReadAllText(_preferencesFilePath);
            // Returns -1 when the text can't be parsed or has no integer version.
            var detectedVersion = GetVersionFromJson(json);

            _logger.Debug($"Detected file version: {detectedVersion}, current schema version: {CURRENT_SCHEMA_VERSION}");

            // For example, {"Version": 2, ...} deletes the file and returns an empty list, and
            // {"Version": 4} or {"Version": 0} reaches the default arm and throws.
            List<SectionMappingItem> result = detectedVersion switch
            {
                -1 => HandleIncompatibleVersion(detectedVersion, "corrupted or unversioned"),
                1 => HandleIncompatibleVersion(detectedVersion, "v1 schema incompatible with v2"),
                2 => HandleIncompatibleVersion(detectedVersion, "v2 schema incompatible with v3"),
                3 => LoadCurrentVersion(json),
                _ => throw new InvalidOperationException(
                    $"Unsupported {nameof(SectionMappingPreferences)} version: {detectedVersion}. "
                    + $"This {nameof(SectionMappingPreferences)} file may have been created by a newer version of the application. "
                    + $"Current supported version: {CURRENT_SCHEMA_VERSION}")
            };

            _logger.Debug($"Successfully loaded {result.Count} items from version {detectedVersion}");
            return result;
        }
        catch (InvalidOperationException exception)
        {
            // Unsupported versions and the version mismatch in LoadCurrentVersion both raise
            // InvalidOperationException, and this handler rethrows it to the caller instead of
            // swallowing it.
            _logger.Exception("Unsupported preferences file version:", exception);
            throw;
        }
        catch (Exception exception)
        {
            // Read and deserialization failures are logged and give an empty list, and unlike
            // incompatible versions the file is left in place.
            _logger.Exception("Could not read the saved preferences, continuing without them:", exception);
            return new List<SectionMappingItem>();
        }
    }

    private List<SectionMappingItem> LoadCurrentVersion(string json)
    {
        // The version is parsed a second time, so this method refuses any JSON that is not at the
        // current version whoever calls it.
        var fileVersion = GetVersionFromJson(json);
        if (fileVersion != CURRENT_SCHEMA_VERSION)
            throw new InvalidOperationException($"Version mismatch: "
                                                + $"Attempting to load version {fileVersion} as current version {CURRENT_SCHEMA_VERSION}");

        var preferences = JsonConvert.DeserializeObject<SectionMappingPreferences>(json, _settings);
        // A null result becomes an empty list, so a null is never returned from here.
        if (preferences == null)
        {
            _logger.Warning("Deserialized preferences object is null, returning empty list");
            return new List<SectionMappingItem>();
        }

        return preferences.Items;
    }

    private int GetVersionFromJson(string json)
    {
        try
        {
            // JObject.Parse throws for text that isn't a JSON object, such as an array or empty
            // text, and the catch below turns that into -1.
            var jsonObject = JObject.Parse(json);
            // The match ignores case, so "Version", "version" or "VERSION" are all accepted.
            var versionProperty = jsonObject.Properties()
                .FirstOrDefault(p => string.Equals(p.Name, "version", StringComparison.OrdinalIgnoreCase));

            // Only an integer token counts: "3" written as a string, or 3.0, gives -1 and the file
            // is treated as corrupted.
            if (versionProperty != null && versionProperty.Value.Type == JTokenType.Integer)
            {
                return versionProperty.Value.Value<int>();
            }

            return -1;
        }
        catch
        {
            return -1;
        }
    }

    /// <summary>
    /// Always returns an empty list, and a failure to delete is only logged, so loading goes on
    /// either way.
    /// </summary>
    private List<SectionMappingItem> HandleIncompatibleVersion(int oldVersion, string reason)
    {
        _logger.Warning(
            $"Incompatible version detected: {oldVersion} ({reason}), deleting preferences file: {_preferencesFilePath}");

        try
        {
            DeletePreferencesFile();
            _logger.Info("Successfully deleted incompatible preferences file");
        }
        catch (Exception exception)
        {
            _logger.Warning(
                $"Failed to delete incompatible file: {exception.Message}");
        }

        return new List<SectionMappingItem>();
    }

    private void DeletePreferencesFile()
    {
        if (File.Exists(_preferencesFilePath))
        {
            File.Delete(_preferencesFilePath);
        }
    }

    private string BuildPreferencesFilePath()
    {
        string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        return Path.Combine(appDataPath, DIRECTORY_NAME, FILE_NAME);
    }

    private void EnsureDirectory()
    {
        // This has to build the same folder as BuildPreferencesFilePath, or the save would write
        // into a directory that was never created.
        string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        var directoryPath = Path.Combine(appDataPath, DIRECTORY_NAME);
        // Does nothing if the directory already exists.
        Directory.CreateDirectory(directoryPath);
    }
}
