using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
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
        private readonly string FFolder = Path.Combine(Path.GetTempPath(), "ImportTests_" + Guid.NewGuid().ToString("N"));
        private readonly Application FApp = new Application();
        private readonly ExternalCommandData FCommandData = new ExternalCommandData();
        private readonly MyMainForm FForm;

        public ImportTests()
        {
            Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
            Directory.CreateDirectory(FFolder);

            // The open project: a level and a wall on it
            Document doc = FApp.NewProjectDocument(FApp.DefaultProjectTemplate);
            using (var t = new Transaction(doc, "Existing model"))
            {
                t.Start();
                Level level = Level.Create(doc, 0.0);
                level.Name = "Level 1";
                Wall.Create(doc, Line.CreateBound(new XYZ(0, -10, 0), new XYZ(10, -10, 0)), level.Id, true);
                t.Commit();
            }
            string path = Path.Combine(FFolder, "model.rvt");
            doc.SaveAs(path, new SaveAsOptions { OverwriteExistingFile = true });
            FCommandData.Application = new UIApplication(FApp);
            FCommandData.Application.OpenAndActivateDocument(path);

            var command = new Command
            {
                PrefLanguage = "en-GB",
                Languages = new BindingList<LanguageData> { new LanguageData("English", "en-GB") }
            };
            var exportState = ExportResult.erOK;
            var importState = ImportResult.erOK;
            FForm = new MyMainForm(null, FCommandData, command, ref exportState, ref importState, false);
        }

        public void Dispose()
        {
            FForm.Dispose();
            Directory.Delete(FFolder, true);
        }

        private Document ActiveDocument => FCommandData.Application.ActiveUIDocument.Document;

        private ImportFromAxis CreateImport(string file)
            => new ImportFromAxis(FCommandData, null, FCommandData.Application.ActiveUIDocument, file, 1e-5, FForm, false,
                new DefaultSupportParameters());

        #region The AxisVM file

        private static void WriteXYZ(BinaryWriter w, double x, double y, double z)
        {
            w.WriteDouble(x, "XYZ", "x");
            w.WriteDouble(y, "XYZ", "y");
            w.WriteDouble(z, "XYZ", "z");
        }

        private static void WriteMatrix(BinaryWriter w, params double[] rows)
        {
            foreach (double v in rows)
                w.WriteDouble(v, "Matrix", "");
        }

        private static void WriteRectangle(BinaryWriter w, double x1, double y1, double x2, double y2)
        {
            double[][] corners = { new[] { x1, y1 }, new[] { x2, y1 }, new[] { x2, y2 }, new[] { x1, y2 } };
            w.WriteInt32(1, "Polygons", "Count");
            w.WriteInt32(4, "Edges", "Count");
            for (int i = 0; i < 4; i++)
            {
                w.WriteDouble(corners[i][0], "Edge", "X1");
                w.WriteDouble(corners[i][1], "Edge", "Y1");
                w.WriteDouble(corners[(i + 1) % 4][0], "Edge", "X2");
                w.WriteDouble(corners[(i + 1) % 4][1], "Edge", "Y2");
                w.WriteByte((byte)eEdgeType.EtLine, "Edge", "EdgeType");
            }
        }

        private static void WriteSection(BinaryWriter w, string name, double b, double h)
        {
            w.WriteString(name, "Section", "Name");
            w.WriteInt32((int)eSzelvenyAlak.SzAlak_Teglalap, "Section", "RTipus");
            foreach (double v in new[] { b, h, 0, 0, 0, 0, 0, 0, b * h, 0, b * h * h * h / 12, h * b * b * b / 12 })
                w.WriteDouble(v, "Section", "Szelvenyrec");
            w.WriteInt32(2, "Section", "ParamCount");
            w.WriteString("b", "Section", "Param");
            w.WriteDouble(b, "Section", "Param");
            w.WriteString("h", "Section", "Param");
            w.WriteDouble(h, "Section", "Param");
            WriteRectangle(w, -b / 2, -h / 2, b / 2, h / 2);
        }

        private static void WriteMaterial(BinaryWriter w, string name, AxisMaterialType type)
        {
            w.WriteInt32(0, "Material", "_rNemzSzabvKod");
            w.WriteString(name, "Material", "RNev");
            w.WriteString("EC", "Material", "_rNemzSzabvNev");
            w.WriteString("EN", "Material", "_rMerSzabvNev");
            w.WriteInt32((int)type, "Material", "RTipKod");
            for (int i = 0; i < 94; i++)
                w.WriteDouble(i == 0 ? 30e6 : 0.0, "Material", "");
            w.WriteByte(0, "Material", "_rFaTipus");
            for (int i = 0; i < 11; i++)
                w.WriteDouble(0.0, "Material", "");
        }

        private static void WriteLinear(BinaryWriter w, int id, bool column, int level, int p1, int p2, int section, int material, double[] matrix)
        {
            w.WriteInt32(id, "Linear", "FSzerkelemId");
            w.WriteBoolean(column, "Linear", "FIsColumn");
            w.WriteInt32(level, "Linear", "FSzintIndex");
            WriteMatrix(w, matrix);
            w.WriteString("", "Linear", "guid");
            w.WriteInt32(p1, "Line", "R1");
            w.WriteInt32(p2, "Line", "R2");
            w.WriteByte((byte)eVonalGeomTip.VgtEgyenes, "Line", "RVonalGeomTip");
            w.WriteInt32(section, "Linear", "FSzelv1");
            w.WriteInt32(section, "Linear", "FSzelv2");
            w.WriteInt32(material, "Linear", "FAnyagSz");
            w.WriteByte(1, "Linear", "FLokX");
            w.WriteInt32(0, "Linear", "FKapcsRegio1");
            w.WriteInt32(0, "Linear", "FKapcsRegio2");
            w.WriteBoolean(false, "Linear", "FBorda");
            w.WriteBoolean(false, "Linear", "FVanBordaExc");
            w.WriteBoolean(false, "Linear", "FVanRudExc");
            w.WriteByte((byte)eBordaExcTip.EtKozepso, "Linear", "FExcType");
            WriteXYZ(w, 0, 0, 0);
            WriteXYZ(w, 0, 0, 0);
            w.WriteByte((byte)eReferenciaTipus.RefNincs, "Referencia", "Tipus");
            for (int i = 0; i < 10; i++)
                w.WriteDouble(0.0, "Referencia", "");
            for (int i = 0; i < 14; i++)
            {
                w.WriteInt32((int)CsukloTip.Fix, "Csuklo", "Tipus");
                w.WriteDouble(1e8, "Csuklo", "Merevseg");
            }
        }

        /// <summary>
        /// A column (0,0,0)-(0,0,3), a beam (0,0,3)-(5,0,3), a 5 m × 4 m floor at 3 m, levels at 0 m and 3 m.
        /// </summary>
        private string WriteAxisFile(int version)
        {
            string file = Path.Combine(FFolder, $"model_v{version}.axs");
            using (var w = new BinaryWriter(File.Create(file), Encoding.Unicode))
            {
                w.WriteInt32(version, "", "Version");

                // ProjectInfoImport
                w.WriteString("Test project", "ProjectInfo", "Project");
                w.WriteString("Test engineer", "ProjectInfo", "Engineer");
                w.WriteString("Test comment", "ProjectInfo", "Annotation");
                w.WriteDouble(1.0, "ProjectInfo", "LengthScale");
                using (var png = new MemoryStream())
                {
                    new Bitmap(4, 3).Save(png, ImageFormat.Png);
                    w.WriteInt32((int)png.Length, "ProjectInfo", "Preview.Size");
                    w.Write(png.ToArray());
                }
                w.WriteBoolean(false, "ProjectInfo", "WorkFlowCompatible");

                // Quantities: columns, beams, walls, floors, foundations, reinforcements
                foreach (int count in new[] { 1, 1, 0, 1, 0, 0 })
                    w.WriteInt32(count, "Quantities", "");

                w.Write(0u); // workflow GUIDs

                w.WriteInt32(3, "XYZs", "Count");
                WriteXYZ(w, 0, 0, 0);
                WriteXYZ(w, 0, 0, 3);
                WriteXYZ(w, 5, 0, 3);

                w.WriteInt32(0, "vonal", "Count");

                w.WriteInt32(2, "Levels", "Count");
                w.WriteString("Level 1", "Level", "Name");
                w.WriteDouble(0.0, "Level", "z");
                w.WriteInt32(1, "Level", "ID");
                w.WriteString("Level 2", "Level", "Name");
                w.WriteDouble(3.0, "Level", "z");
                w.WriteInt32(2, "Level", "ID");

                w.WriteInt32(2, "Sections", "Count");
                WriteSection(w, "30x30", 0.3, 0.3);
                WriteSection(w, "20x40", 0.2, 0.4);

                w.WriteInt32(2, "AxMaterials", "Count");
                WriteMaterial(w, "C25/30", AxisMaterialType.amtConcrete);
                WriteMaterial(w, "S235", AxisMaterialType.amtSteel);

                w.WriteInt32(2, "Linears", "Count");
                WriteLinear(w, 1, true, 1, 1, 2, 1, 1, new double[] { 0, 0, 1, 1, 0, 0, 0, 1, 0 });
                WriteLinear(w, 2, false, 2, 2, 3, 2, 2, new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 });

                w.WriteInt32(1, "Regios", "Count");
                w.WriteBoolean(false, "Regio", "FIsWall");
                WriteMatrix(w, 1, 0, 0, 0, 1, 0, 0, 0, 1);
                w.WriteDouble(3.0, "Regio", "FzKoord");
                WriteXYZ(w, 0, 0, 3);
                w.WriteDouble(0.2, "Regio", "FVastagsag");
                w.WriteInt32(1, "Regio", "FAnyagIndex");
                w.WriteInt32(2, "Regio", "FSzintIndex");
                w.WriteInt32(1, "Regio", "FRegioId");
                w.WriteString("", "Regio", "guid");
                WriteRectangle(w, 0, 0, 5, 4);
                for (int i = 0; i < 6; i++)
                    w.WriteBoolean(false, "Regio", "FKulpontos..FAgyazott");

                w.WriteInt32(0, "Supports", "Count");
                w.WriteInt32(0, "Reinforcements", "Count");
                w.WriteInt32(0, "Hinge", "Count");
                w.WriteInt32(0, "AxRebarMaterials", "Count");
            }
            return file;
        }

        #endregion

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
            Assert.False(NodeOf(tree, BuiltInCategory.OST_Walls).Checked);
            Assert.False(NodeOf(tree, BuiltInCategory.OST_StructuralFoundation).Checked);
        }

        [Fact]
        public void NewerFileIsRefused()
        {
            var import = CreateImport(WriteAxisFile(9));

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
            Assert.True(import.Read());
            ImportMaterialSetting materialWindow = null;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var open = System.Windows.Forms.Application.OpenForms.OfType<ImportMaterialSetting>().FirstOrDefault();
                if (open != null)
                {
                    materialWindow = open;
                    ((Button)open.AcceptButton).PerformClick();
                }
            };
            timer.Start();
            bool pushed = import.PushToRevit(importType);
            timer.Dispose();
            Assert.True(pushed);
            Assert.NotNull(materialWindow);
        }

        private static void AssertImportedModel(Document doc)
        {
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

            Import(CreateImport(WriteAxisFile(8)), eImportType.EimpOverWrite);

            Assert.Same(doc, ActiveDocument);
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(Wall)));
            AssertImportedModel(doc);
        }

        [Fact]
        public void ImportCreatesNewDocument()
        {
            Document doc = ActiveDocument;

            Import(CreateImport(WriteAxisFile(8)), eImportType.EimpCreateNew);

            Assert.NotSame(doc, ActiveDocument);
            AssertImportedModel(ActiveDocument);
            Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(Wall)));
            Assert.Empty(new FilteredElementCollector(doc).OfClass(typeof(Floor)));
        }
    }
}
