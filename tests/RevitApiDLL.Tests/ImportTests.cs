/*
 * Imports a small AxisVM model into an open Revit project through ImportFromAxis, with a main
 * window as host whose import tree the preview fills. The constructor builds and saves a project
 * with one level and one wall, opens it through a UIApplication and creates the window over it;
 * each test then writes its own AxisVM file with AxisFile. PreRead runs before Read and
 * PushToRevit, as Import does, and AssertImportedModel checks the levels, families, floor and
 * materials the file describes. Dispose disposes the window before deleting the temporary folder
 * that holds both the project and the written files.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Xunit;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace RevitApiDLL.Tests
{
    /// <summary>
    /// Preview and import of an AxisVM file through ImportFromAxis, with the main window as the host. The file is written
    /// here in the layout the readers read: two levels, a column, a beam, a floor region and two materials.
    /// </summary>
    public class ImportTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder and tests
        /// running at once never share files.
        /// </summary>
        private readonly string FFolder = Path.Combine(Path.GetTempPath(), "ImportTests_" + Guid.NewGuid().ToString("N"));
        private readonly Application FApp = new Application();
        private readonly ExternalCommandData FCommandData = new ExternalCommandData();
        private readonly MyMainForm FForm;

        public ImportTests()
        {
            // Pins TEMP to the folder Path.GetTempPath resolves at this moment, so code that reads
            // the variable later sees the same folder.
            Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
            Directory.CreateDirectory(FFolder);

            // The open project: a level and a wall on it
            Document doc = FApp.NewProjectDocument(FApp.DefaultProjectTemplate);
            // Revit allows model changes only inside a started transaction; Commit makes the level
            // and wall part of the saved project.
            using (var t = new Transaction(doc, "Existing model"))
            {
                t.Start();
                Level level = Level.Create(doc, 0.0);
                level.Name = "Level 1";
                // This wall tests the import mode: overwriting must remove it from the document,
                // while creating a new document must leave it in the old one.
                Wall.Create(doc, Line.CreateBound(new XYZ(0, -10, 0), new XYZ(10, -10, 0)), level.Id, true);
                t.Commit();
            }
            string path = Path.Combine(FFolder, "model.rvt");
            // OpenAndActivateDocument takes a path, so the project is saved into the test's folder
            // first.
            doc.SaveAs(path, new SaveAsOptions { OverwriteExistingFile = true });
            FCommandData.Application = new UIApplication(FApp);
            FCommandData.Application.OpenAndActivateDocument(path);

            // English is the only language offered and the preferred one, so the tree captions the
            // preview test compares are the English ones.
            var command = new Command
            {
                PrefLanguage = "en-GB",
                Languages = new BindingList<LanguageData> { new LanguageData("English", "en-GB") }
            };
            var exportState = ExportResult.erOK;
            var importState = ImportResult.erOK;
            // The form takes both states by reference; NewerFileIsRefused reads the import outcome
            // back through FForm.ImportState.
            FForm = new MyMainForm(null, FCommandData, command, ref exportState, ref importState, false);
        }

        public void Dispose()
        {
            // The window goes first, and the folder with the saved project and AxisVM files is
            // removed after it.
            FForm.Dispose();
            Directory.Delete(FFolder, true);
        }

        /// <summary>
        /// Read anew on each use, because an import that creates a new document changes the active
        /// one.
        /// </summary>
        private Document ActiveDocument => FCommandData.Application.ActiveUIDocument.Document;

        /// <summary>
        /// Each import works on the currently active UI document and reports into FForm, which is
        /// how PreRead fills FForm.ImportTreeView.
        /// </summary>
        private ImportFromAxis CreateImport(string file)
            => new ImportFromAxis(FCommandData, null, FCommandData.Application.ActiveUIDocument, file, 1e-5, FForm, false,
                new DefaultSupportParameters());

        #region The AxisVM file

        /// <summary>
        /// A column (0,0,0)-(0,0,3), a beam (0,0,3)-(5,0,3), a 5 m × 4 m floor at 3 m, levels at 0 m and 3 m.
        /// </summary>
        private string WriteAxisFile(int version)
        {
            string file = Path.Combine(FFolder, $"model_v{version}.axs");
            using (var w = AxisFile.Create(file))
            {
                // The project, engineer and comment strings written here are what the preview test
                // reads back from the import after PreRead.
                AxisFile.WriteHeader(w, version, "Test project", "Test engineer", "Test comment", false, new[] { 1, 1, 0, 1, 0, 0 }, 0);

                w.WriteInt32(3, "XYZs", "Count");
                AxisFile.WriteXYZ(w, 0, 0, 0);
                AxisFile.WriteXYZ(w, 0, 0, 3);
                AxisFile.WriteXYZ(w, 5, 0, 3);

                w.WriteInt32(0, "vonal", "Count");
                AxisFile.WriteLevels(w);

                // The section names come back as family names in the imported model with a role
                // suffix: 30x30_col for the column and 20x40_beam for the beam.
                w.WriteInt32(2, "Sections", "Count");
                AxisFile.WriteSection(w, "30x30", 0.3, 0.3);
                AxisFile.WriteSection(w, "20x40", 0.2, 0.4);

                // No material of these names exists in the Revit project, so the material window
                // offers a new one for each, and both names must be present afterwards.
                w.WriteInt32(2, "AxMaterials", "Count");
                AxisFile.WriteMaterial(w, "C25/30", AxisMaterialType.amtConcrete, 30e6);
                AxisFile.WriteMaterial(w, "S235", AxisMaterialType.amtSteel, 30e6);

                w.WriteInt32(2, "Linears", "Count");
                AxisFile.WriteLinear(w, 1, "", true, 1, 1, 2, 1, 1, new double[] { 0, 0, 1, 1, 0, 0, 0, 1, 0 });
                AxisFile.WriteLinear(w, 2, "", false, 2, 2, 3, 2, 2, new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 });

                w.WriteInt32(1, "Regios", "Count");
                AxisFile.WriteRegion(w, 1, 2, new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, 3.0, 0.2, c => AxisFile.WriteRectangle(c, 0, 0, 5, 4));

                // Lists the model does not use are still written, each with a count of zero, so
                // the file keeps the layout the readers read in order.
                foreach (string list in new[] { "Supports", "Reinforcements", "Hinge", "AxRebarMaterials" })
                    w.WriteInt32(0, list, "Count");
            }
            return file;
        }

        #endregion

        /// <summary>
        /// Flattens the tree below its first root and picks the node tagged with the category;
        /// Single fails the test when the category is missing or appears twice.
        /// </summary>
        private static TreeNode NodeOf(TreeView tree, BuiltInCategory category)
        {
            var nodes = new System.Collections.Generic.List<TreeNode>();
            MyMainForm.GetAllNodes(tree.Nodes[0], nodes);
            return nodes.Single(n => n.Tag is BuiltInCategory c && c == category);
        }

        [Fact]
        public void PreviewShowsProjectDataAndCounts()
        {
            var import = CreateImport(WriteAxisFile(8));

            Assert.True(import.PreRead());

            Assert.Equal("Test project", import.Project);
            Assert.Equal("Test engineer", import.Designer);
            Assert.Equal("Test comment", import.Comment);
            Assert.Equal(4, import.PreviewImage.Width);
            TreeView tree = FForm.ImportTreeView;
            Assert.Equal("Columns (1)", NodeOf(tree, BuiltInCategory.OST_StructuralColumns).Text);
            Assert.True(NodeOf(tree, BuiltInCategory.OST_StructuralColumns).Checked);
            Assert.Equal("Beams (1)", NodeOf(tree, BuiltInCategory.OST_StructuralFraming).Text);
            Assert.Equal("Floors (1)", NodeOf(tree, BuiltInCategory.OST_Floors).Text);
            // The file holds no walls or foundations, and their nodes are expected unchecked even
            // though the open project has a wall.
            Assert.False(NodeOf(tree, BuiltInCategory.OST_Walls).Checked);
            Assert.False(NodeOf(tree, BuiltInCategory.OST_StructuralFoundation).Checked);
        }

        [Fact]
        public void NewerFileIsRefused()
        {
            var import = CreateImport(WriteAxisFile(9));

            // The same model written as version 9 is refused, and the form's import state records
            // a version error.
            Assert.False(import.PreRead());

            Assert.Equal(ImportResult.erVersionError, FForm.ImportState);
        }

        /// <summary>
        /// Reads the file and pushes it into Revit, answering the material window with what it offers (a new material for
        /// each AxisVM material, there being no Revit material of the same name).
        /// </summary>
        private static void Import(ImportFromAxis import, eImportType importType)
        {
            Assert.True(import.PreRead());
            // Read follows PreRead, which must have accepted the file first.
            Assert.True(import.Read());
            ImportMaterialSetting materialWindow = null;
            bool pushed;
            // PushToRevit shows the material window while this scope is open; the answer clicks
            // its accept button, taking the new materials it offers.
            using (Windows.Answer<ImportMaterialSetting>(window =>
                   {
                       materialWindow = window;
                       ((Button)window.AcceptButton).PerformClick();
                   }))
                pushed = import.PushToRevit(importType);
            Assert.True(pushed);
            // Proves the material window really showed, not only that the push succeeded.
            Assert.NotNull(materialWindow);
        }

        private static void AssertImportedModel(Document doc)
        {
            // Levels are sorted by elevation and rounded to six places, since Revit stores
            // elevations in feet: 3 m becomes 3 / 0.3048 = 9.842520 ft.
            var levels = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>()
                .OrderBy(l => l.Elevation).Select(l => (l.Name, Math.Round(l.Elevation, 6))).ToArray();
            Assert.Equal(new[] { ("Level 1", 0.0), ("Level 2", Math.Round(3.0 / 0.3048, 6)) }, levels);
            var instances = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();
            Assert.Equal(new[] { "30x30_col" }, instances.Where(fi => fi.StructuralType == StructuralType.Column).Select(fi => fi.Symbol.Family.Name));
            Assert.Equal(new[] { "20x40_beam" }, instances.Where(fi => fi.StructuralType == StructuralType.Beam).Select(fi => fi.Symbol.Family.Name));
            Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(Floor)));
            var materials = new FilteredElementCollector(doc).OfClass(typeof(Material)).Select(m => m.Name).ToList();
            Assert.True(materials.Contains("C25/30") && materials.Contains("S235"));
        }

        [Fact]
        public void ImportOverwritesTheModel()
        {
            Document doc = ActiveDocument;

            // Overwrite works inside the document that was open: it stays the active one, and the
            // wall made in the constructor is gone.
            Import(CreateImport(WriteAxisFile(8)), eImportType.EimpOverWrite);

            Assert.Same(doc, ActiveDocument);
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(Wall)));
            AssertImportedModel(doc);
        }

        [Fact]
        public void ImportCreatesNewDocument()
        {
            Document doc = ActiveDocument;

            // Create-new puts the import into another document, which becomes active; the original
            // keeps its wall and gets no floor.
            Import(CreateImport(WriteAxisFile(8)), eImportType.EimpCreateNew);

            Assert.NotSame(doc, ActiveDocument);
            AssertImportedModel(ActiveDocument);
            Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(Wall)));
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(Floor)));
        }
    }
}
