/*
 * Tests the export of a Revit model to an AxisVM exchange file. ExportModel builds a saved project
 * with two levels, a wall, a floor, a column and a beam, plus the add-in's main window. It runs
 * ExportToAxis for chosen categories while the windows that open are answered, and ExportFile
 * parses the written binary back, so tests can check the header, levels, point list and
 * per-element records. xUnit creates a new test-class instance for each test, so each test gets a
 * fresh ExportModel in its own temporary folder, which Dispose deletes.
 */
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using Microsoft.Extensions.DependencyInjection;
using RevitApiDLL.AxisvmSectionLibrary.Infrastructure.DependencyInjection;
using RevitApiDLL.SectionMapping.Infrastructure.DependencyInjection;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Views;
using Xunit;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Form = System.Windows.Forms.Form;
using static RevitApiDLL.Tests.Windows;

namespace RevitApiDLL.Tests;

/// <summary>
/// Export of the open Revit model to an AxisVM exchange file, as MyMainForm.OkButton_Click runs it: ExportToAxis with
/// the window as its form, the ticked categories, the section-mapping and material windows answered from a timer.
/// </summary>
[Collection("Export and workflow")]
public class ExportTests : IDisposable
{
    /// <summary>
    /// Metres per foot; metre values are divided by it, so 3 m becomes about 9.843 ft.
    /// </summary>
    internal const double Ft = 0.3048;

    private readonly ExportModel FModel = new ExportModel();

    public void Dispose() => FModel.Dispose();

    [Fact]
    public void Export_WritesHeaderLevelsPointsAndStructuralModels()
    {
        var file = FModel.Export(ExportModel.AllCategories);

        // Comparing tuples checks five header fields in one assertion and shows them all when one
        // differs.
        Assert.Equal((15, 17, 3, 0, 2025), (file.FileVersion, file.Major, file.Minor, file.Source, file.RevitVersion));
        Assert.False(file.OnlySelection);
        // The ninth project-information string must equal the number ExportModel sets on
        // ProjectInformation.
        Assert.Equal("Stand-in project", file.ProjectInfo[8]);
        Assert.True(file.PreviewSize > 0);

        // Level elevations are written in metres, so Level 2, created at 3 m, reads back as 3.0
        // after rounding.
        Assert.Equal(new[] { ("Level 1", 0.0), ("Level 2", 3.0) }, file.Levels.Select(l => (l.Name, Math.Round(l.Elevation, 6))));

        // Foundations, ramps and roofs are ticked but have no elements, so they add no record. The
        // records follow the order of the ticked categories, with columns before framing.
        Assert.Equal(new List<BuiltInCategory> { BuiltInCategory.OST_Walls, BuiltInCategory.OST_Floors, BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_StructuralFraming },
            file.Models.Select(m => m.Category).ToList());
        Assert.Equal(new[] { FModel.Wall.UniqueId, FModel.Floor.UniqueId, FModel.Column.UniqueId, FModel.Beam.UniqueId }, file.Models.Select(m => m.UniqueId));
        Assert.All(file.Models, m => Assert.True(m.HasMaterial));

        // the wall: 200 mm thick, its contour from the ground to 3 m
        var wall = file.Models[0];
        Assert.Equal(0.2, wall.Thickness, 6);
        // The maximum is rounded because the 3 m top passes through a conversion to feet and back.
        Assert.Equal((0.0, 3.0), (wall.LoopPoints.Min(p => p.Z), Math.Round(wall.LoopPoints.Max(p => p.Z), 6)));
        // the floor at 3 m, 300 mm thick
        Assert.Equal(0.3, file.Models[1].Thickness, 6);
        Assert.All(file.Models[1].LoopPoints, p => Assert.Equal(3.0, p.Z, 6));

        // the beam: its location line in metres, its section mapped from the Revit type
        var beam = file.Models[3];
        Assert.Equal(new[] { (0.0, 0.0, 3.0), (6.0, 0.0, 3.0) }, beam.Curve.Select(p => (Math.Round(p.X, 6), Math.Round(p.Y, 6), Math.Round(p.Z, 6))));
        Assert.Equal((int)StructuralSectionShape.IWideFlange, beam.SectionShape);
        Assert.Equal("HEA 200", beam.SectionName);
        // Symbol gives the column and beam equal dimensions, so the differing section names follow
        // the names passed to Symbol.
        Assert.Equal("HEB 200", file.Models[2].SectionName);

        // every point of the elements is in the point list, each once
        var points = file.Points.Select(p => (Math.Round(p.X, 6), Math.Round(p.Y, 6), Math.Round(p.Z, 6))).ToList();
        // After rounding, no point may repeat; corners shared by elements are written once.
        Assert.Equal(points.Count, points.Distinct().Count());
        Assert.True(points.Contains((6.0, 0.0, 3.0)));
        // Every point id of every model must be a valid index into the point list.
        Assert.All(file.Models, m => Assert.All(m.PointIds, id => Assert.InRange(id, 0, points.Count - 1)));
        Assert.Equal(new[] { (0.0, 0.0, 3.0), (6.0, 0.0, 3.0) }, beam.PointIds.Select(id => points[id]));
    }

    [Fact]
    public void ExportFromTheMainWindow_WritesTheVersionChosenByName_AndReportsSuccess()
    {
        string caption = null;
        AxisStandard[] standards = null;
        var result = MainWindowTests.Start(FModel.CommandData, main =>
        {
            Find<TextBox>(main, "tbExportFile").Text = FModel.FileName;
            var versions = Find<ComboBox>(main, "cbAxisVersion");
            // The version is chosen by its visible text. The file's version fields below (17.1)
            // differ from the 17.3 written when Run sets the version directly.
            versions.SelectedIndex = versions.FindStringExact("X7 - X7R2");
            standards = AxisMaterials.supportedStandards;
            // Both scopes are open while OK is clicked. The section-mapping window gets its OK,
            // and any other window apart from the main one has its caption kept and is then
            // closed.
            using (Answer<SectionMappingFrom>(window => Find<Button>(window, "btnOK").PerformClick()))
            using (Answer(f => f != main && !(f is SectionMappingFrom), box => { caption = box.Text; box.Close(); }))
                Find<Button>(main, "OkButton").PerformClick();
        });

        // Success needs both a Succeeded result and an "Info" caption on the closing message.
        Assert.Equal((Result.Succeeded, "Info"), (result, caption));
        Assert.False(standards.Contains(AxisStandard.easEC_NP));
        var file = ExportFile.Read(FModel.FileName);
        Assert.Equal((17, 1), (file.Major, file.Minor));
        Assert.Equal(4, file.Models.Count);
    }

    [Fact]
    public void OnlySelection_ExportsTheSelectedElementsOnly()
    {
        FModel.UIDocument.Selection.SetElementIds(new List<ElementId> { FModel.Beam.Id, FModel.Wall.Id });
        FModel.Form.OnlySelected = true;

        var file = FModel.Export(ExportModel.AllCategories);

        Assert.True(file.OnlySelection);
        // The wall comes first although the beam was selected first, because records follow the
        // category order.
        Assert.Equal(new[] { FModel.Wall.UniqueId, FModel.Beam.UniqueId }, file.Models.Select(m => m.UniqueId));
    }

    [Fact]
    public void CategoryNotTicked_IsNotExported()
    {
        // Only floors and framing are ticked, so the wall and column are skipped even though they
        // exist.
        var file = FModel.Export(new[] { BuiltInCategory.OST_Floors, BuiltInCategory.OST_StructuralFraming });

        Assert.Equal(new List<BuiltInCategory> { BuiltInCategory.OST_Floors, BuiltInCategory.OST_StructuralFraming }, file.Models.Select(m => m.Category).ToList());
    }

    [Fact]
    public void ElementWithoutMaterial_GetsTheAxisvmMaterialChosenInTheMaterialWindow()
    {
        // Clearing the beam's structural material makes the export open the material window for
        // it.
        FModel.Beam.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM).Set(ElementId.InvalidElementId);
        string offered = null;

        var file = FModel.Export(ExportModel.AllCategories, materialWindow: window =>
        {
            var list = Find<ListView>(window, "listView1");
            // Collects the second column of items shown with image index 2; the assertion below
            // expects only the beam's type name there.
            offered = string.Join(",", list.Items.Cast<ListViewItem>().Where(i => i.ImageIndex == 2).Select(i => i.SubItems[1].Text));
            foreach (ListViewItem item in list.Items)
                item.Selected = item.ImageIndex == 2;
            var materials = Find<ComboBox>(window, "cbMaterial");
            Find<ComboBox>(window, "cbMaterialStandardFilter").SelectedIndex = 0;
            // The type filter's entries are offset by one from AxisMaterialType, so the steel
            // entry is at 1 + its enum value.
            Find<ComboBox>(window, "cbMaterialTypeFilter").SelectedIndex = 1 + (int)AxisMaterialType.amtSteel;
            materials.SelectedIndex = materials.Items.IndexOf("S235");
            Find<Button>(window, "buttonApply").PerformClick();
            Find<Button>(window, "button1").PerformClick();
        });

        Assert.Equal("HEA 200", offered);
        var beam = file.Models.Single(m => m.UniqueId == FModel.Beam.UniqueId);
        // S235 chosen in the window is written as an AxisVM material, not a Revit one.
        Assert.Equal(("S235", true), (beam.MaterialName, beam.IsAxisMaterial));
        // The column kept its Revit S235 material, so its record is not flagged as an AxisVM
        // material.
        Assert.False(file.Models.Single(m => m.UniqueId == FModel.Column.UniqueId).IsAxisMaterial);
    }

    [Fact]
    public void ElementWithoutMaterial_CancelInTheMaterialWindow_StopsTheExport()
    {
        FModel.Beam.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM).Set(ElementId.InvalidElementId);

        // Clicking button2 must end the export before anything is written.
        var export = FModel.Run(ExportModel.AllCategories, window => Find<Button>(window, "button2").PerformClick(), out bool exported);

        Assert.False(exported);
        Assert.Equal(ExportResult.erUserStopAtMaterials, export.ExportStatus);
        // No file exists because the export stopped at the material step.
        Assert.False(File.Exists(FModel.FileName));
    }
}

/// <summary>
/// A stand-in Revit session with an open project: two levels, a concrete wall and floor, a steel column and beam
/// (HEA 200 sections); the add-in's main window over it as the export's form.
/// </summary>
internal sealed class ExportModel : IDisposable
{
    /// <summary>
    /// Seven categories, which tests pass as if every box in the window were ticked.
    /// </summary>
    internal static readonly BuiltInCategory[] AllCategories =
    {
        BuiltInCategory.OST_Walls, BuiltInCategory.OST_Floors, BuiltInCategory.OST_StructuralFoundation, BuiltInCategory.OST_Ramps,
        BuiltInCategory.OST_Roofs, BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_StructuralFraming,
    };

    /// <summary>
    /// A unique folder per instance keeps the files of separate tests apart.
    /// </summary>
    internal readonly string Folder = Path.Combine(Path.GetTempPath(), "ExportTests_" + Guid.NewGuid().ToString("N"));
    internal readonly Document Document;
    internal readonly UIDocument UIDocument;
    internal readonly ExternalCommandData CommandData;
    internal readonly Command Command = new Command { PrefLanguage = "en" };
    internal readonly MyMainForm Form;
    internal readonly ISectionMappingService SectionMapping;
    internal readonly Level Level1, Level2;
    internal readonly Wall Wall;
    internal readonly Floor Floor;
    internal readonly FamilyInstance Column, Beam;
    internal readonly ElementId Concrete, Steel;

    internal string FileName => Path.Combine(Folder, "model.axs");

    internal ExportModel()
    {
        Directory.CreateDirectory(Folder);
        var application = new Application();
        Document = application.NewProjectDocument(application.DefaultProjectTemplate);
        Document.ProjectInformation.Number = "Stand-in project";
        // Saving gives the document a PathName, which OpenAndActivateDocument needs.
        Document.SaveAs(Path.Combine(Folder, "model.rvt"), new SaveAsOptions());
        UIDocument = new UIApplication(application).OpenAndActivateDocument(Document.PathName);
        CommandData = new ExternalCommandData { Application = new UIApplication(application) };

        Concrete = NewMaterial("C25/30", StructuralAssetClass.Concrete);
        Steel = NewMaterial("S235", StructuralAssetClass.Metal);
        Level1 = Level.Create(Document, 0.0);
        // Level 2 is at 3 m, given in feet.
        Level2 = Level.Create(Document, 3.0 / ExportTests.Ft);

        var wallType = (WallType)Document.GetElement(Document.GetDefaultElementTypeId(ElementTypeGroup.WallType));
        // A single structural layer 0.2 m thick in concrete; the floor type below gets 0.3 m.
        wallType.SetCompoundStructure(CompoundStructure.CreateSingleLayerCompoundStructure(MaterialFunctionAssignment.Structure, 0.2 / ExportTests.Ft, Concrete));
        var floorType = (FloorType)Document.GetElement(Document.GetDefaultElementTypeId(ElementTypeGroup.FloorType));
        floorType.SetCompoundStructure(CompoundStructure.CreateSingleLayerCompoundStructure(MaterialFunctionAssignment.Structure, 0.3 / ExportTests.Ft, Concrete));

        // The wall runs from (0, 5) to (6, 5) m on Level 1 and is 3 m high, with no offset,
        // unflipped and structural.
        Wall = Wall.Create(Document, Line.CreateBound(Xyz(0, 5, 0), Xyz(6, 5, 0)), wallType.Id, Level1.Id, 3.0 / ExportTests.Ft, 0.0, false, true);
        var outline = new CurveLoop();
        XYZ[] corners = { Xyz(0, 0, 3), Xyz(6, 0, 3), Xyz(6, 5, 3), Xyz(0, 5, 3) };
        // The modulo closes the loop: at i = 3 the last corner joins back to corners[0].
        for (int i = 0; i < 4; i++)
            outline.Append(Line.CreateBound(corners[i], corners[(i + 1) % 4]));
        Floor = Floor.Create(Document, new List<CurveLoop> { outline }, floorType.Id, Level2.Id);

        Column = Document.Create.NewFamilyInstance(Line.CreateBound(Xyz(6, 0, 0), Xyz(6, 0, 3)), Symbol("HEB 200", BuiltInCategory.OST_StructuralColumns), Level1, StructuralType.Column);
        Beam = Document.Create.NewFamilyInstance(Line.CreateBound(Xyz(0, 0, 3), Xyz(6, 0, 3)), Symbol("HEA 200", BuiltInCategory.OST_StructuralFraming), Level2, StructuralType.Beam);
        Column.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM).Set(Steel);
        Beam.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM).Set(Steel);

        Command.Languages = new BindingList<LanguageData> { new LanguageData("English", "en") };
        SectionMapping = new ServiceCollection().AddSectionMappingServices().AddAxisvmSectionLibraryServices().BuildServiceProvider()
            .GetRequiredService<ISectionMappingService>();
        var exportState = ExportResult.erOK;
        var importState = ImportResult.erOK;
        Form = new MyMainForm(SectionMapping, CommandData, Command, ref exportState, ref importState, false);
        Command.MainForm = Form;
        // Wait blocks until the sections and materials are loaded, before any export runs.
        Form.LoadSectionsAndMaterials().Wait();
    }

    public void Dispose()
    {
        Form.Dispose();
        Directory.Delete(Folder, true);
    }

    internal static XYZ Xyz(double x, double y, double z) => new XYZ(x / ExportTests.Ft, y / ExportTests.Ft, z / ExportTests.Ft);

    /// <summary>Exports as the window's OK does (workflow as given), OKs the section-mapping window and reads the file back.</summary>
    internal ExportFile Export(BuiltInCategory[] categories, bool workFlow = false, Action<Form> materialWindow = null)
    {
        // Unlike Run, an export that reports failure fails the test here before the file is read.
        Run(categories, materialWindow, out bool exported, workFlow);
        Assert.True(exported);
        return ExportFile.Read(FileName);
    }

    internal ExportToAxis Run(BuiltInCategory[] categories, Action<Form> materialWindow, out bool exported, bool workFlow = false)
    {
        var export = new ExportToAxis(SectionMapping, CommandData, Command, UIDocument, FileName, 0.00001, false, Form, workFlow);
        // The version is set directly instead of through the window's combo box.
        export.VersionInfo.FromInt((int)VersionEnum.AxisX7R3AndNewer);
        export.ExportSupportsToo = false;
        export.ExportLoadsToo = false;

        // gotErrors is passed by ref and can be changed by Export.
        bool gotErrors = true;
        using (Answer<SectionMappingFrom>(window => Find<Button>(window, "btnOK").PerformClick()))
        using (Answer<MaterialSetting>(materialWindow ?? (window => Assert.Fail("no material window expected"))))
            exported = export.Export(categories, ref gotErrors);
        return export;
    }

    private ElementId NewMaterial(string name, StructuralAssetClass assetClass)
    {
        var material = (Material)Document.GetElement(Material.Create(Document, name));
        var asset = new StructuralAsset(name, assetClass) { Density = 2500.0, YoungModulus = new XYZ(3e10, 3e10, 3e10), PoissonRatio = new XYZ(0.2, 0.2, 0.2) };
        // The structural asset is stored in its own property-set element and linked to the
        // material by Id.
        material.StructuralAssetId = PropertySetElement.Create(Document, asset).Id;
        return material.Id;
    }

    private FamilySymbol Symbol(string typeName, BuiltInCategory category)
    {
        string template = Path.Combine(Folder, category + ".rft");
        // A small template file, written per category, from which the family document is created.
        File.WriteAllText(template, "category: " + category);
        var familyDocument = Document.Application.NewFamilyDocument(template);
        familyDocument.SaveAs(Path.Combine(Folder, typeName + ".rfa"), new SaveAsOptions());
        var family = familyDocument.LoadFamily(Document);
        var symbol = (FamilySymbol)Document.GetElement(family.GetFamilySymbolIds().First());
        // An I-section with sizes in metres converted to feet.
        symbol.SetStructuralSection(new StructuralSectionIWideFlange { Height = 0.19 / ExportTests.Ft, Width = 0.2 / ExportTests.Ft, FlangeThickness = 0.01 / ExportTests.Ft, WebThickness = 0.0065 / ExportTests.Ft, WebFillet = 0.018 / ExportTests.Ft });
        return symbol;
    }
}

/// <summary>The exchange file read back as the notes describe it (header, points, levels, structural models).</summary>
internal sealed class ExportFile
{
    internal int FileVersion, Major, Minor, Source, RevitVersion, PreviewSize;
    internal bool OnlySelection, WorkFlow;
    internal readonly List<(string FId, string Guid, bool Linear)> Guids = new();
    internal string[] ProjectInfo;
    internal readonly List<XYZ> Points = new();
    internal readonly List<(string UniqueId, string Id, string Name, double Elevation)> Levels = new();
    internal readonly List<Model> Models = new();

    internal sealed class Model
    {
        internal BuiltInCategory Category;
        internal string UniqueId, Name, MaterialName, SectionName;
        internal bool HasMaterial, IsAxisMaterial;
        internal int[] PointIds;
        internal double Thickness;
        internal readonly List<XYZ> LoopPoints = new();
        internal readonly List<XYZ> Curve = new();
        internal int SectionShape;
    }

    internal static ExportFile Read(string fileName)
    {
        var file = new ExportFile();
        // Strings in the file are UTF-16 (Encoding.Unicode), which Str relies on.
        using var r = new BinaryReader(File.OpenRead(fileName), Encoding.Unicode);
        // Each section of the file starts with a fixed integer tag, asserted so that any
        // misalignment fails at once.
        Assert.Equal(0, r.ReadInt32());
        file.FileVersion = r.ReadInt32();
        (file.Major, file.Minor, file.Source) = (r.ReadInt32(), r.ReadInt32(), r.ReadInt32());
        r.ReadBoolean();
        file.RevitVersion = r.ReadInt32();
        (file.OnlySelection, file.WorkFlow) = (r.ReadBoolean(), r.ReadBoolean());
        int guidCount = r.ReadInt32();
        for (int i = 0; i < guidCount; i++)
            file.Guids.Add((Str(r), Str(r), r.ReadBoolean()));
        // Nine project-information strings, in a fixed order.
        file.ProjectInfo = Enumerable.Range(0, 9).Select(_ => Str(r)).ToArray();
        r.ReadDouble();
        file.PreviewSize = r.ReadInt32();
        // The preview image is skipped by its stated size.
        r.ReadBytes(file.PreviewSize);

        Assert.Equal(1, r.ReadInt32());
        int pointCount = r.ReadInt32();
        for (int i = 0; i < pointCount; i++)
        {
            file.Points.Add(Xyz(r));
            // Sixteen bytes follow each point and are skipped.
            r.ReadBytes(4 * 4);
        }

        Assert.Equal(2, r.ReadInt32());
        int levelCount = r.ReadInt32();
        for (int i = 0; i < levelCount; i++)
            file.Levels.Add((Str(r), Str(r), Str(r), r.ReadDouble()));

        Assert.Equal(3, r.ReadInt32());
        int modelCount = r.ReadInt32();
        for (int i = 0; i < modelCount; i++)
        {
            Assert.Equal(3, r.ReadInt32());
            // Each model record is prefixed with an Int64 byte length and read through its own
            // reader, so a misread inside one record cannot shift the records after it.
            var record = new BinaryReader(new MemoryStream(r.ReadBytes((int)r.ReadInt64())), Encoding.Unicode);
            file.Models.Add(ReadModel(record));
        }

        // Tag 5 must follow the last model record.
        Assert.Equal(5, r.ReadInt32());
        return file;
    }

    private static Model ReadModel(BinaryReader r)
    {
        var m = new Model { Category = (BuiltInCategory)r.ReadInt32(), UniqueId = Str(r), Name = Str(r) };
        r.ReadInt32();
        m.HasMaterial = r.ReadBoolean();
        if (m.HasMaterial)
        {
            m.MaterialName = Str(r);
            m.IsAxisMaterial = r.ReadBoolean();
            // An AxisVM material takes 8 more bytes. A Revit material instead has a fixed 108-byte
            // block (4 + 13·8), a string, 32 bytes and another string.
            if (m.IsAxisMaterial)
                r.ReadBytes(8);
            else
            {
                r.ReadBytes(4 + 13 * 8);
                Str(r);
                r.ReadBytes(4 * 8);
                Str(r);
            }
        }
        // A count, then that many point ids.
        m.PointIds = Enumerable.Range(0, r.ReadInt32()).Select(_ => r.ReadInt32()).ToArray();

        if (m.Category == BuiltInCategory.OST_StructuralColumns || m.Category == BuiltInCategory.OST_StructuralFraming)
        {
            // Linear elements: four skipped XYZs, the location curve, and 192 skipped bytes (two
            // XYZs plus twelve int-and-double pairs) before the section shape.
            r.ReadBytes(4 * 3 * 8);
            m.Curve.AddRange(Curves(r));
            r.ReadBytes(2 * 3 * 8 + 12 * (4 + 8));
            m.SectionShape = r.ReadInt32();
            if (r.ReadBoolean())
                Curves(r).ToList();
            r.ReadInt32();
            m.SectionName = Str(r);
        }
        else
        {
            // Surface elements: the thickness, then loops, each with two flags and an optional
            // 56-byte block before its curves.
            m.Thickness = r.ReadDouble();
            int loopCount = r.ReadInt32();
            for (int i = 0; i < loopCount; i++)
            {
                r.ReadBoolean();
                r.ReadBoolean();
                if (r.ReadBoolean())
                    r.ReadBytes(7 * 8);
                m.LoopPoints.AddRange(Curves(r));
            }
        }
        return m;
    }

    /// <summary>The end (or tessellation) points of a curve list.</summary>
    private static IEnumerable<XYZ> Curves(BinaryReader r)
    {
        var points = new List<XYZ>();
        int count = r.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            // Each curve has a type byte and a skipped integer. Lines keep both ends; arcs keep
            // the second and third of four points and skip the final double; any other type keeps
            // a count-prefixed point list.
            byte type = r.ReadByte();
            r.ReadInt32();
            switch ((LineType)type)
            {
                case LineType.Linear:
                    points.Add(Xyz(r));
                    points.Add(Xyz(r));
                    break;
                case LineType.Circular:
                    Xyz(r);
                    points.Add(Xyz(r));
                    points.Add(Xyz(r));
                    Xyz(r);
                    r.ReadDouble();
                    break;
                default:
                    points.AddRange(Enumerable.Range(0, r.ReadInt32()).Select(_ => Xyz(r)).ToList());
                    break;
            }
        }
        return points;
    }

    private static XYZ Xyz(BinaryReader r) => new XYZ(r.ReadDouble(), r.ReadDouble(), r.ReadDouble());

    /// <summary>
    /// The length prefix counts characters, not bytes, so ReadChars reads exactly that many UTF-16
    /// characters.
    /// </summary>
    private static string Str(BinaryReader r) => new string(r.ReadChars(r.ReadInt32()));
}
