/*
 * Sets up, in a console process, what the add-in's command expects to find in Revit, then runs it
 * once. Main first writes a temp folder and two family template files that hold only a category
 * line. It then opens a new project and builds a small structural model in one transaction.
 * BuildModel uses NewMaterial for the concrete and steel and NewFamilyType for the column and beam
 * types it places. Every length in metres goes through Ft or Xyz to become feet. After saving, the
 * document is opened through a UIApplication, Command.Execute runs, and PrintSummary lists what
 * the active document then holds.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using RevitApiDLL;

namespace Example;

/// <summary>
/// Does what Revit does for the add-in: a session with an open project holding a small structural model (two levels,
/// four columns, four beams, two walls, a floor, concrete and steel), then the add-in's command run as Revit runs it.
/// </summary>
internal static class Program
{
    /// <summary>
    /// Metres per foot, so dividing a metre value by it gives feet: 3.0 / Ft ≈ 9.843 ft for the
    /// upper level.
    /// </summary>
    private const double Ft = 0.3048; // Revit's internal length unit is the foot

    /// <summary>
    /// Windows Forms and COM UI opened on this thread need a single-threaded apartment.
    /// </summary>
    [STAThread]
    private static void Main()
    {
        // What Revit's Windows environment provides: TEMP, and the family templates Revit installs.
        string folder = Path.Combine(Path.GetTempPath(), "RevitApiDLL.Example");
        Directory.CreateDirectory(folder);
        // TEMP is set only when it is absent, so an existing value is kept.
        if (Environment.GetEnvironmentVariable("TEMP") == null)
            Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
        // These names must match the template names NewFamilyType is given, and the files must
        // exist before BuildModel opens them.
        File.WriteAllText(Path.Combine(folder, "Metric Structural Column.rft"), "category: OST_StructuralColumns");
        File.WriteAllText(Path.Combine(folder, "Metric Structural Framing - Beams and Braces.rft"), "category: OST_StructuralFraming");

        var application = new Application();
        var document = application.NewProjectDocument(application.DefaultProjectTemplate);
        document.ProjectInformation.Name = "Example";
        // Model changes need an open transaction, and it is committed before SaveAs so the saved
        // file contains the model.
        using (var transaction = new Transaction(document, "Example model"))
        {
            transaction.Start();
            BuildModel(document, folder);
            transaction.Commit();
        }
        // SaveAs gives the document the PathName that OpenAndActivateDocument needs;
        // OverwriteExistingFile lets repeated runs reuse the same file.
        document.SaveAs(Path.Combine(folder, "Example.rvt"), new SaveAsOptions { OverwriteExistingFile = true });
        var uiApplication = new UIApplication(application);
        uiApplication.OpenAndActivateDocument(document.PathName);

        string message = "";
        // The command may fill message through ref; the element set is passed empty.
        var result = new Command().Execute(new ExternalCommandData { Application = uiApplication }, ref message, new ElementSet());

        Console.WriteLine($"Command returned {result} {message}");
        // The summary reads the UI's active document, so it shows the model as the command left
        // it.
        PrintSummary(uiApplication.ActiveUIDocument.Document);
    }

    private static void BuildModel(Document document, string folder)
    {
        // Density and modulus are passed unchanged into the structural asset NewMaterial creates.
        var concrete = NewMaterial(document, "C25/30", StructuralAssetClass.Concrete, 2500.0, 31e9);
        var steel = NewMaterial(document, "S235", StructuralAssetClass.Metal, 7850.0, 210e9);
        var level1 = Level.Create(document, 0.0);
        var level2 = Level.Create(document, 3.0 / Ft);

        // The project's default wall type is duplicated and the copy is changed, so the default
        // type itself keeps its structure; 0.2 m becomes about 0.656 ft.
        var wallType = ((WallType)document.GetElement(document.GetDefaultElementTypeId(ElementTypeGroup.WallType))).Duplicate("Concrete 200mm") as WallType;
        wallType.SetCompoundStructure(CompoundStructure.CreateSingleLayerCompoundStructure(MaterialFunctionAssignment.Structure, 0.2 / Ft, concrete));
        var floorType = ((FloorType)document.GetElement(document.GetDefaultElementTypeId(ElementTypeGroup.FloorType))).Duplicate("Concrete 250mm") as FloorType;
        floorType.SetCompoundStructure(CompoundStructure.CreateSingleLayerCompoundStructure(MaterialFunctionAssignment.Structure, 0.25 / Ft, concrete));

        // Section dimensions are given in metres and divided by Ft; for example, a height of 0.19
        // m becomes about 0.623 ft.
        var columnType = NewFamilyType(document, folder, "Metric Structural Column.rft", "HEA 200",
            new StructuralSectionIWideFlange { Height = 0.19 / Ft, Width = 0.2 / Ft, FlangeThickness = 0.01 / Ft, WebThickness = 0.0065 / Ft, WebFillet = 0.018 / Ft });
        var beamType = NewFamilyType(document, folder, "Metric Structural Framing - Beams and Braces.rft", "IPE 300",
            new StructuralSectionIParallelFlange { Height = 0.3 / Ft, Width = 0.15 / Ft, FlangeThickness = 0.0107 / Ft, WebThickness = 0.0071 / Ft, WebFillet = 0.015 / Ft });

        // a 6 m x 5 m bay: columns at the corners, beams along the edges at 3 m, walls on the two short sides, a floor on top
        XYZ[] corners = { Xyz(0, 0, 0), Xyz(6, 0, 0), Xyz(6, 5, 0), Xyz(0, 5, 0) };
        XYZ up = Xyz(0, 0, 3);
        var floorOutline = new CurveLoop();
        // Corner i gets a column from z = 0 to 3 m and a beam to corner (i + 1) % 4; for i = 3 the
        // modulo wraps to corner 0, closing both the beam frame and the floor outline.
        for (int i = 0; i < 4; i++)
        {
            var column = document.Create.NewFamilyInstance(Line.CreateBound(corners[i], corners[i] + up), columnType, level1, StructuralType.Column);
            // Beams are hosted on level2 because they run at the 3 m height, while columns start
            // at level1.
            var beam = document.Create.NewFamilyInstance(Line.CreateBound(corners[i] + up, corners[(i + 1) % 4] + up), beamType, level2, StructuralType.Beam);
            // The structural material parameter takes the material's ElementId.
            column.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM).Set(steel);
            beam.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM).Set(steel);
            floorOutline.Append(Line.CreateBound(corners[i] + up, corners[(i + 1) % 4] + up));
        }
        // Edges 1→2 and 3→0 lie at x = 6 m and x = 0, the two 5 m sides; the trailing arguments
        // give a 3 m height, zero offset, no flip and a structural wall.
        Wall.Create(document, Line.CreateBound(corners[1], corners[2]), wallType.Id, level1.Id, 3.0 / Ft, 0.0, false, true);
        Wall.Create(document, Line.CreateBound(corners[3], corners[0]), wallType.Id, level1.Id, 3.0 / Ft, 0.0, false, true);
        // The floor sits on level2 and is created structural, using the closed outline built in
        // the loop.
        Floor.Create(document, new List<CurveLoop> { floorOutline }, floorType.Id, level2.Id, true, null, 0.0);
    }

    private static ElementId NewMaterial(Document document, string name, StructuralAssetClass assetClass, double density, double youngModulus)
    {
        // Material.Create returns only an id, so the element is fetched to set its structural
        // asset.
        var material = (Material)document.GetElement(Material.Create(document, name));
        // The same value in all three directions makes the asset isotropic, with a Poisson ratio
        // of 0.2.
        var asset = new StructuralAsset(name, assetClass)
        {
            Density = density,
            YoungModulus = new XYZ(youngModulus, youngModulus, youngModulus),
            PoissonRatio = new XYZ(0.2, 0.2, 0.2),
        };
        // The asset is stored in a new PropertySetElement, and the material refers to it by id.
        material.StructuralAssetId = PropertySetElement.Create(document, asset).Id;
        return material.Id;
    }

    /// <summary>A family made from one of Revit's templates, saved as the type's name and loaded; its type gets the section.</summary>
    private static FamilySymbol NewFamilyType(Document document, string folder, string template, string typeName, StructuralSection section)
    {
        // A family document is made from the template, saved as "<typeName>.rfa", closed without
        // saving again, and then loaded from that file into the project.
        var familyDocument = document.Application.NewFamilyDocument(Path.Combine(folder, template));
        string familyFile = Path.Combine(folder, typeName + ".rfa");
        familyDocument.SaveAs(familyFile, new SaveAsOptions { OverwriteExistingFile = true });
        familyDocument.Close(false);
        document.LoadFamily(familyFile, out Family family);
        // The first type of the loaded family gets the section.
        var symbol = (FamilySymbol)document.GetElement(family.GetFamilySymbolIds().First());
        symbol.SetStructuralSection(section);
        // A family symbol must be activated before instances of it can be placed.
        symbol.Activate();
        return symbol;
    }

    /// <summary>
    /// Converts a point given in metres to feet on every axis.
    /// </summary>
    private static XYZ Xyz(double x, double y, double z) => new XYZ(x / Ft, y / Ft, z / Ft);

    private static void PrintSummary(Document document)
    {
        Console.WriteLine($"Document {document.Title}");
        // Elevations are converted back to metres for printing.
        foreach (Level level in new FilteredElementCollector(document).OfClass(typeof(Level)))
            Console.WriteLine($"  level {level.Name} at {level.Elevation * Ft:0.###} m");
        // Non-type elements with a category are counted per category name in alphabetical order;
        // levels are left out because they are listed above.
        foreach (var group in new FilteredElementCollector(document).WhereElementIsNotElementType()
                     .Where(e => e.Category != null && !(e is Level)).GroupBy(e => e.Category.Name).OrderBy(g => g.Key))
            Console.WriteLine($"  {group.Key}: {group.Count()}");
    }
}
