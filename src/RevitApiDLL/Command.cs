/*
 * Entry point of the add-in. Execute sets the UI culture from the stored language preference,
 * builds the service container, loads sections and materials, and shows the main window modally.
 * It then turns what the window leaves behind into Revit's Result.
 */
#region

using System.ComponentModel;
using System.Globalization;
using System.Threading;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using RevitApiDLL.AxisvmSectionLibrary.Infrastructure.DependencyInjection;
using RevitApiDLL.SectionMapping.Infrastructure.DependencyInjection;
using RevitApiDLL.SectionMapping.Interfaces;

#endregion

namespace RevitApiDLL
{
    /// <summary>
    /// The add-in's start: Revit calls Execute, which opens the main window over the active document.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class Command : IExternalCommand
    {
        #region Public Fields

        /// <summary>
        /// Filled by Execute with the languages on offer; each item pairs a display name with the
        /// short code used as a culture name.
        /// </summary>
        public BindingList<LanguageData> Languages;
        public string PrefLanguage;
        public MyMainForm MainForm;
        /// <summary>
        /// Starts as erOK and is passed to the form as part of this instance. After the dialog,
        /// erCOMserver here makes Execute fail, with Comservererror in the message.
        /// </summary>
        public ExportResult ResExp = ExportResult.erOK;
        public int Comservererror;

        #endregion

        #region Public Methods

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            PrefLanguage = ReadPrefLanguage();
            // Set before the window is created, so resources the window looks up use the preferred
            // language; an unknown code makes the CultureInfo constructor throw.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(PrefLanguage);

            Languages = new BindingList<LanguageData>
            {
                new LanguageData(StringConst.englishLang, StringConst.englishShort),
                new LanguageData(StringConst.germanLang, StringConst.germanShort),
                new LanguageData(StringConst.italianLang, StringConst.italianShort),
                new LanguageData(StringConst.hungarianLang, StringConst.hungarianShort),
                new LanguageData(StringConst.frenchLang, StringConst.frenchShort),
                new LanguageData(StringConst.polishLang, StringConst.polishShort),
                new LanguageData(StringConst.brazilianLang, StringConst.brazilianShort),
                new LanguageData(StringConst.rumanianLang, StringConst.rumanianShort),
                new LanguageData(StringConst.dutchLang, StringConst.dutchShort)
            };

            var serviceProvider = new ServiceCollection()
                .AddSectionMappingServices()
                .AddAxisvmSectionLibraryServices()
                .BuildServiceProvider();

            var exportState = ExportResult.erOK;
            var importState = ImportResult.erOK;
            // With no active document the window opens in import-only mode.
            var onlyImport = commandData.Application.ActiveUIDocument == null;

            using (MainForm = new MyMainForm(serviceProvider.GetRequiredService<ISectionMappingService>(), commandData, this,
                       ref exportState, ref importState, onlyImport))
            {
                // Wait blocks until loading finishes, so the window is shown with its lists
                // filled.
                MainForm.LoadSectionsAndMaterials().Wait();
                MainForm.ShowDialog();

                // Order of precedence: a COM server error first, then the import outcome, then a
                // missing export object as Cancelled, then the export status.
                if (ResExp == ExportResult.erCOMserver)
                {
                    message = StringConst.comError1.F(Comservererror);
                    return Result.Failed;
                }

                if (MainForm.ImportHappened)
                    return MainForm.ImportState == ImportResult.erOK ? Result.Succeeded : Result.Failed;

                if (MainForm.FExportObj == null)
                    return Result.Cancelled;

                // A user stop at materials or at sections counts as Cancelled; any status other
                // than OK or these two stops is Failed.
                switch (MainForm.FExportObj.ExportStatus)
                {
                    case ExportResult.erOK:
                        return Result.Succeeded;
                    case ExportResult.erUserStopAtMaterials:
                    case ExportResult.erUserStopAtSections:
                        return Result.Cancelled;
                    default:
                        return Result.Failed;
                }
            }
        }

        public static void WritePrefLanguage(string prefLanguage)
        {
            // CreateSubKey opens the key, or creates it if it is missing, so the first write also
            // works.
            using (var key = Registry.CurrentUser.CreateSubKey(StringConst.revitAddInRegKey))
                key.SetValue(StringConst.prefLang, prefLanguage);
        }

        #endregion

        #region Private Methods

        private static string ReadPrefLanguage()
        {
            // A missing key, or a value that is not a string, falls back to English.
            using (var key = Registry.CurrentUser.OpenSubKey(StringConst.revitAddInRegKey))
                return key?.GetValue(StringConst.prefLang) as string ?? StringConst.englishShort;
        }

        #endregion
    }
}
