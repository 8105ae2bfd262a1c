/*
 * Wraps a section table for display, choosing its name in the view language and falling back to
 * English.
 */
using System.IO;
using AXISVM_SectionLibraryExporter.Models;
using AXISVM_SectionLibraryExporter.Models.Enums;
using RevitApiDLL.Resources;
using RevitApiDLL.SectionMapping.Infrastructure.Attributes;

namespace RevitApiDLL.SectionMapping.Presentation.ViewModels
{
    public class SectionTableViewModel
    {
        private readonly SectionTable _table;
        private readonly SupportedLanguage _viewLanguage;

        public SectionTableViewModel(SectionTable table, SupportedLanguage viewLanguage)
        {
            _table = table;
            _viewLanguage = viewLanguage;
        }

        [LocalizedDisplayName(nameof(strings.SecMap_SecTableVM_TableName))]
        public string LocalizedTableName
        {
            get
            {
                // Name lookup order is the view language first, then English. If neither exists,
                // an InvalidDataException is thrown rather than showing a blank name, because the
                // library data is then incomplete.
                if(!_table.LocalizedTableNames.TryGetValue(_viewLanguage, out var displayName))
                {
                    if(!_table.LocalizedTableNames.TryGetValue(SupportedLanguage.EN, out var defaultDisplayName))
                        throw new InvalidDataException($"Table '{_table}' dose not have a valid display name in repository. " +
                            "This indicates the library file is missing data. Please regenerate AxisvmSectionLibrary.json using AXISVM_SectionLibraryExporter.");
                    return defaultDisplayName;
                }
                return displayName;
            }
        }

        /// <summary>
        /// Returns the wrapped table so a selection in the view can be mapped back to the model.
        /// </summary>
        public SectionTable GetTable() => _table;
    }
}
