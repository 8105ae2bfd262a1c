/*
 * Checks how SectionAnalysisService turns a placed framing beam into a section result, how the
 * AxisVM section library is looked up by name, and that every parametric shape draws its picture.
 * Each test builds a framing family from a template in its own folder, optionally adding
 * parameters through the family manager, loads it into one project document and places a beam; the
 * type of the result then shows which source gave the section: AxisVM import parameters, the
 * type's structural section, a type catalog beside the family, or none. Lengths go in as Revit's
 * internal feet and come back in millimetres, which Dimensions rounds to six places.
 */
using System.Drawing;
using Color = System.Drawing.Color;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using AXISVM_SectionLibraryExporter.Models;
using Microsoft.Extensions.DependencyInjection;
using RevitApiDLL.AxisvmSectionLibrary.Infrastructure.DependencyInjection;
using RevitApiDLL.AxisvmSectionLibrary.Interfaces;
using RevitApiDLL.SectionAnalysis;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Parameters;
using RevitApiDLL.SectionAnalysis.Models.Profiles;
using RevitApiDLL.SectionAnalysis.Models.SectionDataBase;
using RevitApiDLL.SectionMapping.Services;
using Xunit;

namespace RevitApiDLL.Tests;

/// <summary>
/// Section analysis of exported beams (SectionAnalysisService as ExportToAxis.GetSectionData runs it), the AxisVM
/// section library and the parametric section pictures of the mapping window.
/// </summary>
public class SectionAnalysisTests : IDisposable
{
    private readonly string FFolder = Path.Combine(Path.GetTempPath(), "SectionAnalysisTests_" + Guid.NewGuid().ToString("N"));
    private readonly Document FDoc;
    private readonly SectionDataBase FSectionDb = new SectionDataBase();

    public SectionAnalysisTests()
    {
        Directory.CreateDirectory(FFolder);
        FDoc = new Application().NewProjectDocument("");
    }

    public void Dispose() => Directory.Delete(FFolder, true);

    [Fact]
    public void StructuralSectionOfTheType_GivesItsShapeAndDimensionsInMillimetres()
    {
        var symbol = LoadFamily("W Shapes", null);
        symbol.SetStructuralSection(new StructuralSectionIWideFlange { Height = Mm(200), Width = Mm(100), FlangeThickness = Mm(8.5), WebThickness = Mm(5.6), WebFillet = Mm(12) });

        var result = Assert.IsType<StructuralAnalysisResult>(Analyze(Place(symbol)));

        Assert.Equal(StructuralSectionShape.IWideFlange, result.Shape);
        Assert.Equal("W Shapes", result.RevitSectionName);
        // Revit keeps lengths in feet; the result reports them back in millimetres, in this order
        // and with these names.
        Assert.Equal(new[] { ("H", 200.0), ("B", 100.0), ("tf", 8.5), ("tw", 5.6), ("r", 12.0) }, Dimensions(result.StartDimensions));
    }

    [Fact]
    public void ElementImportedFromAxisvm_WithALibrarySection_RefersToItsLibraryTable()
    {
        var symbol = LoadFamily("IPE 200", m => AddImportParameters(m, "", "IPE 200", 0.002848, 6.98e-08, 1.943e-05, 1.424e-06, 0.2, 0.1));
        // a structural section too: the AxisVM analyzer runs before the structural one
        symbol.SetStructuralSection(new StructuralSectionIWideFlange { Height = Mm(200), Width = Mm(100) });

        var result = Assert.IsType<AxisvmAnalysisResult>(Analyze(Place(symbol)));

        var section = Assert.IsType<UniformProfile<AxisvmSectionData>>(result.Profile).Section;
        var library = Assert.IsType<AxisvmLibrarySectionProperties>(section.AxisReference);
        // No written parameter names the table, yet the result carries IPE as its table file name,
        // next to the section name and Iy.
        Assert.Equal(("IPE", "IPE 200", 1.943e-05), (library.AxisTableFileName, library.AxisSectionName, library.Iy));
        // 0.2 m is stored as 0.2 / 0.3048 ft and comes back as 200 mm; the names are those listed
        // in AxisParamsList.
        Assert.Equal(new[] { ("h", 200.0), ("b", 100.0) }, Dimensions(section.Dimensions));
    }

    [Fact]
    public void TaperedElementImportedFromAxisvm_GivesStartAndEndParametricSections()
    {
        var symbol = LoadFamily("Tapered", m =>
        {
            AddImportParameters(m, "_1", "I 400", 0.011, 1e-6, 3e-4, 2e-5, 0.4, 0.2);
            AddImportParameters(m, "_2", "I 200", 0.007, 1e-6, 6e-5, 2e-5, 0.2, 0.2);
            // TaperingElement set to yes, with both suffixed parameter sets, gives a tapered
            // profile with a section at each end.
            Add(m, "TaperingElement", SpecTypeId.Boolean.YesNo, 1);
        });

        var result = Assert.IsType<AxisvmAnalysisResult>(Analyze(Place(symbol)));

        var profile = Assert.IsType<TaperedProfile<AxisvmSectionData>>(result.Profile);
        Assert.IsType<AxisvmParametricSectionProperties>(profile.StartSection.AxisReference);
        Assert.Equal(("I 400", "I 200"), (profile.StartSection.AxisReference.AxisSectionName, profile.EndSection.AxisReference.AxisSectionName));
        Assert.Equal(new[] { ("h_1", 400.0), ("b_1", 200.0) }, Dimensions(profile.StartSection.Dimensions));
        // Each end keeps its own suffixed names and values: 0.4 m reads back as 400 mm at the
        // start, 0.2 m as 200 mm at the end.
        Assert.Equal(new[] { ("h_2", 200.0), ("b_2", 200.0) }, Dimensions(profile.EndSection.Dimensions));
    }

    [Fact]
    public void AnalyzerThatFails_HandsOverToTheNext()
    {
        var brokenImport = LoadFamily("Broken", m => Add(m, "ImportedFromAxis", SpecTypeId.Boolean.YesNo, 1));
        brokenImport.SetStructuralSection(new StructuralSectionIWideFlange { Height = Mm(200), Width = Mm(100) });

        // The ImportedFromAxis flag without the section parameters it goes with gives no AxisVM
        // result, and the structural section still gives a structural one instead of a failure.
        Assert.IsType<StructuralAnalysisResult>(Analyze(Place(brokenImport)));
    }

    [Fact]
    public void ElementWithoutAnySectionData_GivesAFailureResultWithItsName()
    {
        var result = Analyze(Place(LoadFamily("Plain", null)));

        // The failure still carries the section name, here the family's.
        Assert.Equal("Plain", Assert.IsType<FailureAnalysisResult>(result).RevitSectionName);
    }

    [Fact]
    public void TypeCatalogBesideTheFamily_GivesTheTypeRowsLengthColumnsInMillimetres()
    {
        // The duplicated type is named HEA 200, the catalog row that must be picked over HEA 180.
        var symbol = (FamilySymbol)LoadFamily("HEA", null).Duplicate("HEA 200");
        // The catalog has the family's name and sits beside its .rfa; in the header the blank
        // first column is for type names and each other column reads name##type##unit.
        WriteCatalog("HEA", ",h##LENGTH##MILLIMETERS,b##LENGTH##MILLIMETERS,Mass##OTHER##", "HEA 180,171,180,35.5", "HEA 200,190,200,42.3");

        var result = Assert.IsType<GeneralAnalysisResult>(Analyze(Place(symbol)));

        Assert.Equal(new[] { ("h", 190.0), ("b", 200.0) }, Dimensions(result.StartDimensions));
        var mass = Assert.Single(result.StartDimensions.Parameters, p => p.Name == "Mass");
        // Mass has type OTHER: its value 42.3 is read but not valid, so Dimensions leaves it out
        // of the list above.
        Assert.Equal((42.3, false), (mass.Value, mass.Valid));
    }

    [Fact]
    public void InstanceParameter_OverridesTheTypeValue_ForThatInstanceOnly()
    {
        // b is an instance parameter of the family, so each placed beam can carry its own value.
        var symbol = (FamilySymbol)LoadFamily("HEB", m => Add(m, "b", SpecTypeId.Length, 0)).Duplicate("HEB 200");
        WriteCatalog("HEB", ",h##LENGTH##MILLIMETERS,b##LENGTH##MILLIMETERS", "HEB 200,200,200");
        var widened = Place(symbol);
        // 250 mm on this instance replaces the catalog's 200 mm for it alone; the other instance
        // sets 200 mm and reads 200 mm.
        widened.LookupParameter("b").Set(Mm(250));
        var plain = Place(symbol);
        plain.LookupParameter("b").Set(Mm(200));

        var widenedResult = (GeneralAnalysisResult)Analyze(widened);
        var plainResult = (GeneralAnalysisResult)Analyze(plain);

        Assert.Equal(new[] { ("h", 200.0), ("b", 250.0) }, Dimensions(widenedResult.StartDimensions));
        Assert.Equal(new[] { ("h", 200.0), ("b", 200.0) }, Dimensions(plainResult.StartDimensions));
    }

    [Fact]
    public void LibraryLookUpByName_FindsTheSectionWithItsProperties()
    {
        Assert.True(LibraryRepository().TryGetDataFromCrossSectionName("IPE 200", "IPE", out var group, out var table, out var section));

        Assert.Equal(CrossSectionShape.I_shape, group.Shape);
        Assert.Equal("IPE", table.TableFileName);
        // Library dimensions are in metres: 0.2 m high and 0.1 m wide.
        Assert.Equal((0.2, 0.1, 0.002848, 1.943e-05), (section.Height, section.Width, section.Ax, section.Iy));
    }

    [Fact]
    public void LibraryLookUpOfAnUnknownName_GivesFalse()
    {
        var repository = LibraryRepository();

        Assert.False(repository.TryGetDataFromCrossSectionName("IPE 999", "IPE", out _, out _, out _));
        // A known section in an unknown table is refused too, with the section left null.
        Assert.False(repository.TryGetDataFromCrossSectionName("IPE 200", "NO_SUCH_TABLE", out _, out _, out var section));
        Assert.Null(section);
    }

    [Fact]
    public void EveryParametricShapeOfTheMappingWindow_HasOrderedParameterNamesAndDrawsItsPicture()
    {
        var repo = new AxisParamSectionDefinitionRepo();
        foreach (var shape in repo.GetAvailableShapes())
        {
            var names = repo.GetSectionParameters(shape.Value);
            // Indexes must run 0, 1, 2 and on in list order, with no gap or repeat.
            Assert.Equal(Enumerable.Range(0, names.Count), names.Select(n => n.Index));

            using var bitmap = new Bitmap(320, 240);
            using (var graphics = Graphics.FromImage(bitmap))
                repo.DrawSection(shape.Value, graphics);
            // The colour the test takes as the section's fill; one pixel of it anywhere in the 320
            // by 240 picture is enough, and the shape's name is the failure message.
            int sectionFill = Color.FromArgb(220, 225, 230).ToArgb();
            Assert.True(Enumerable.Range(0, 320 * 240).Any(i => bitmap.GetPixel(i % 320, i / 320).ToArgb() == sectionFill), shape.Value + " drew no section");
        }
    }

    #region Helpers

    /// <summary>
    /// Converts to Revit's internal feet: 200 mm becomes 0.656168 ft.
    /// </summary>
    private static double Mm(double millimetres) => UnitUtils.ConvertToInternalUnits(millimetres, UnitTypeId.Millimeters);

    /// <summary>
    /// A new service on each call, over the shared section database; the result type tells which
    /// analyzer produced it.
    /// </summary>
    private ISectionAnalysisResult Analyze(FamilyInstance instance) => new SectionAnalysisService(FSectionDb, null).AnalyzeElement(instance);

    private static ISectionLibraryRepository LibraryRepository()
        => new ServiceCollection().AddAxisvmSectionLibraryServices().BuildServiceProvider().GetRequiredService<ISectionLibraryRepository>();

    /// <summary>
    /// Drops the section-name entry and invalid entries, and rounds values to six places to hide
    /// conversion error.
    /// </summary>
    private static (string, double)[] Dimensions(SectionParameters parameters)
        => parameters.Parameters.Where(p => !p.IsSectionName && p.Valid).Select(p => (p.Name, Math.Round(p.Value, 6))).ToArray();

    /// <summary>A structural framing family saved in the test folder and loaded into the project; returns its type.</summary>
    private FamilySymbol LoadFamily(string name, Action<FamilyManager> addInstanceParameters)
    {
        string template = Path.Combine(FFolder, "Framing.rft");
        // The template only names the structural framing category, so each family saved from it is
        // a framing family.
        File.WriteAllText(template, "category: OST_StructuralFraming");
        var familyDoc = FDoc.Application.NewFamilyDocument(template);
        addInstanceParameters?.Invoke(familyDoc.FamilyManager);
        familyDoc.SaveAs(Path.Combine(FFolder, name + ".rfa"), new SaveAsOptions());
        var family = familyDoc.LoadFamily(FDoc);
        return (FamilySymbol)FDoc.GetElement(family.GetFamilySymbolIds().First());
    }

    private FamilyInstance Place(FamilySymbol symbol)
        => FDoc.Create.NewFamilyInstance(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), symbol, Level.Create(FDoc, 0), StructuralType.Beam);

    private void WriteCatalog(string familyName, params string[] lines) => File.WriteAllLines(Path.Combine(FFolder, familyName + ".txt"), lines);

    private static void Add(FamilyManager manager, string name, ForgeTypeId spec, double value)
        => manager.Set(manager.AddParameter(name, GroupTypeId.General, spec, true), value);

    /// <summary>The parameters FamilyInstanceCreator.CreateDimensions gives an element imported from AxisVM (suffix "_1"/"_2" at the ends of a tapered one).</summary>
    private static void AddImportParameters(FamilyManager manager, string suffix, string sectionName, double ax, double ix, double iy, double iz, double h, double b)
    {
        // AxisParamsList names the dimension parameters of this end, h and b with the suffix:
        // "h_1,b_1" for the start of a tapered element.
        manager.Set(manager.AddParameter("AxisParamsList" + suffix, GroupTypeId.Text, SpecTypeId.String.Text, true), $"h{suffix},b{suffix}");
        // Metres to feet: 0.4 m becomes 1.312336 ft.
        Add(manager, "h" + suffix, SpecTypeId.Length, h / 0.3048);
        Add(manager, "b" + suffix, SpecTypeId.Length, b / 0.3048);
        // The flag is shared by both ends of a tapered element, so the second call, for _2, does
        // not add it again.
        if (manager.get_Parameter("ImportedFromAxis") == null)
            Add(manager, "ImportedFromAxis", SpecTypeId.Boolean.YesNo, 1);
        manager.Set(manager.AddParameter("AxisSectionName" + suffix, GroupTypeId.Text, SpecTypeId.String.Text, true), sectionName);
        Add(manager, "Ax" + suffix, SpecTypeId.Number, ax);
        Add(manager, "Ix" + suffix, SpecTypeId.Number, ix);
        Add(manager, "Iy" + suffix, SpecTypeId.Number, iy);
        Add(manager, "Iz" + suffix, SpecTypeId.Number, iz);
    }

    #endregion
}
