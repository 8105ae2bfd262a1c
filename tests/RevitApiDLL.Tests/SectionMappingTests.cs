/*
 * Drives the section mapping dialog through the services the container provides, either editing
 * the saved preferences or mapping the sections of elements about to be exported. Each test first
 * writes the preferences file through ISectionMappingJsonService, then opens the dialog through
 * Drive, whose script selects rows, chooses mapping types and clicks buttons while the dialog is
 * shown modally. After it closes, the test checks the flag the service returned and what
 * LoadFromJson reads back. Message boxes raised by OK or Cancel are answered by a nested Answer
 * that matches any other form, and the export test also reads one element's written mapping back
 * field by field.
 */
using System.Runtime.Serialization;
using System.Windows.Forms;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Microsoft.Extensions.DependencyInjection;
using RevitApiDLL.AxisvmSectionLibrary.Infrastructure.DependencyInjection;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Parameters;
using RevitApiDLL.SectionAnalysis.Models.Profiles;
using RevitApiDLL.SectionMapping.Infrastructure.DependencyInjection;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Models.Enums;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;
using RevitApiDLL.SectionMapping.Presentation.Views;
using Xunit;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Form = System.Windows.Forms.Form;
using static RevitApiDLL.Tests.Windows;

namespace RevitApiDLL.Tests;

/// <summary>
/// The section-mapping dialog as the main window's preferences button and the export open it: the container built as
/// the start builds it, the dialog (it shows modally) driven from a timer through its view interface and its controls.
/// The preferences file is in the tests' temporary folder (UserData); the class shares the export tests' collection
/// because both use that one file.
/// </summary>
[Collection("Export and workflow")]
public class SectionMappingTests
{
    private readonly IServiceProvider FServices;
    private readonly ISectionMappingService FService;
    private readonly ISectionMappingJsonService FJson;

    public SectionMappingTests()
    {
        // Built as the add-in's start builds it: the mapping services and the AxisVM section
        // library they look sections up in.
        FServices = new ServiceCollection().AddSectionMappingServices().AddAxisvmSectionLibraryServices().BuildServiceProvider();
        FService = FServices.GetRequiredService<ISectionMappingService>();
        FJson = FServices.GetRequiredService<ISectionMappingJsonService>();
    }

    [Fact]
    public void Preferences_ChangedMappingIsSavedAndShownWhenOpenedAgain()
    {
        // One saved item with a structural I-shaped section; every test begins by writing the
        // preferences file it expects.
        FJson.SaveToJson(new List<SectionMappingItem> { new SectionMappingItem(Structural("MapTest HEA 200")) });

        bool saved = Drive(FService.EditSavedMappingPreferences, window =>
        {
            var item = Item(window, "MapTest HEA 200");
            // An item made straight from a structural section shows as automatic parametric
            // mapping.
            Assert.Equal(SectionMappingType.AutomaticParametricMapping, item.ActiveSectionMappingType);
            Select(window, "MapTest HEA 200");
            Choose(window, SectionMappingType.FromAxisSectionLibrary);
            // The I-shape group decides which tables the table grid lists.
            Find<RadioButton>(window, "rbI_shape").Checked = true;
            SelectRow(Find<DataGridView>(window, "dgvSectionTables"), 1);     // IPE, HEA, HEB
            SelectRow(SectionGrid(window), 5);                               // HE 100 A ... HE 200 A
            // OK saves the choice to the preferences file and makes the service return true.
            Click(window, "btnOK");
        });

        Assert.True(saved);
        Drive(FService.EditSavedMappingPreferences, window =>
        {
            var item = Item(window, "MapTest HEA 200");
            Assert.Equal(SectionMappingType.FromAxisSectionLibrary, item.ActiveSectionMappingType);
            // A uniform section maps both ends to the same library section.
            Assert.Equal(("HEA", "HE 200 A", "HE 200 A"), (item.MappingResult.LibraryData.TableFileName, item.MappingResult.LibraryData.SectionNameStart, item.MappingResult.LibraryData.SectionNameEnd));
            Select(window, "MapTest HEA 200");
            // On reopening, the section grid's current row is the saved section.
            Assert.Equal("HE 200 A", SectionGrid(window).CurrentRow.Cells[0].Value);
            Click(window, "btnOK");
        });
    }

    [Fact]
    public void Preferences_FromTheMainWindow_OkRefusedWhileInvalid_ThenOkAndCancelReturnToTheMainWindow()
    {
        FJson.SaveToJson(new List<SectionMappingItem> { new SectionMappingItem(Structural("MapTest HEA 200")) });
        string refusal = null;
        bool openAfterRefusal = false, usableAfterOk = false, usableAfterCancel = false;
        SectionMappingType shownAgain = SectionMappingType.None;

        MainWindowTests.Run(main =>
        {
            var preferences = Find<Button>(main, "button4");
            // PerformClick returns nothing, so the lambda returns true only to fit Drive.
            Drive(() => { preferences.PerformClick(); return true; }, window =>
            {
                Select(window, "MapTest HEA 200");
                Choose(window, SectionMappingType.ManualParametricMapping);      // no AxisVM section chosen yet: invalid
                // Matches any form other than the mapping dialog and the main window: the message
                // box the refused OK shows, whose text is kept before it is closed.
                using (Answer(f => f != window && f != main, message => { refusal = message.Text; message.Close(); }))
                    Click(window, "btnOK");
                // The refused OK leaves the dialog open, so the same session can finish the
                // mapping.
                openAfterRefusal = window.Visible;
                var sections = Find<ComboBox>(window, "cbAxisvmParametricSection");
                // Picking an AxisVM parametric section makes the manual item valid, and OK is then
                // accepted.
                sections.SelectedItem = sections.Items.Cast<EnumDisplayViewModel<StructuralSectionShape>>().Single(i => i.Value == StructuralSectionShape.IParallelFlange);
                Click(window, "btnOK");
            });
            // After the modal mapping dialog closes, the main window must still open and answer
            // its own dialogs.
            usableAfterOk = MainWindowTests.Usable(main);
            Drive(() => { preferences.PerformClick(); return true; }, window =>
            {
                shownAgain = Item(window, "MapTest HEA 200").ActiveSectionMappingType;
                // Cancel asks for confirmation; answering Yes closes the dialog without saving.
                using (Answer(f => f != window && f != main, question => Buttons(question).Single(b => b.Text == "Yes").PerformClick()))
                    Click(window, "btnCancel");
            });
            usableAfterCancel = MainWindowTests.Usable(main);
        });

        Assert.Equal(("Invalid items detected", true), (refusal, openAfterRefusal));
        Assert.Equal((true, true), (usableAfterOk, usableAfterCancel));
        Assert.Equal(SectionMappingType.ManualParametricMapping, shownAgain);
        // The cancelled second session left the file as the first one saved it.
        Assert.Equal(SectionMappingType.ManualParametricMapping, FJson.LoadFromJson().Single().ActiveSectionMappingType);
    }

    [Fact]
    public void Export_MapsEachSectionTypeOnce_SavesThePreferences_AndTheElementsWriteTheirMapping()
    {
        // Empty preferences, so every section type is new to the mapping.
        FJson.SaveToJson(new List<SectionMappingItem>());
        var document = new Application().NewProjectDocument("");
        // Two beams share one type name and a third has a general, non-structural section.
        var elements = new List<LinearElementData>
        {
            Element(document, "MapTest HEA 200", Structural("MapTest HEA 200")),
            Element(document, "MapTest HEA 200", Structural("MapTest HEA 200")),
            Element(document, "MapTest RC 300x300", new GeneralAnalysisResult("MapTest RC 300x300", Uniform(Parameters("MapTest RC 300x300", ("b", 300), ("h", 300))))),
        };

        bool mapped = Drive(() => FService.MapSectionsForExport(elements), window =>
        {
            var view = (ISectionMappingView)window;
            // One row per distinct type name, in the order the elements first bring them.
            Assert.Equal(new[] { "MapTest HEA 200", "MapTest RC 300x300" }, view.MappingItems.Select(vm => vm.RevitSectionName));
            Assert.False(Find<Button>(window, "btnDeleteAll").Visible);
            // The structural section maps automatically and is valid without any user choice.
            Assert.True(Item(window, "MapTest HEA 200").IsValid);
            Select(window, "MapTest RC 300x300");
            // Automatic mapping needs a structural section, so the general one is set to Brep by
            // hand.
            Choose(window, SectionMappingType.Brep);
            Click(window, "btnOK");
        });

        Assert.True(mapped);
        // Both elements of the same type receive the very same mapping result object.
        Assert.Same(elements[0].MappingResult, elements[1].MappingResult);
        Assert.Equal(SectionMappingType.Brep, elements[2].MappingResult.ActiveType);
        // The export also saves what it mapped as the new preferences, in row order.
        Assert.Equal(new[] { ("MapTest HEA 200", SectionMappingType.AutomaticParametricMapping), ("MapTest RC 300x300", SectionMappingType.Brep) },
            FJson.LoadFromJson().Select(i => (i.RevitSectionName, i.ActiveSectionMappingType)));

        using var stream = new MemoryStream();
        // leaveOpen is true, so disposing the writer flushes it without closing the stream the
        // reader reads next.
        using (var writer = new BinaryWriter(stream, System.Text.Encoding.UTF8, true))
            elements[0].MappingResult.WriteData(writer, new VersionRec(), "Section");
        stream.Position = 0;
        using var reader = new BinaryReader(stream);
        Assert.Equal(0, reader.ReadInt32("", "RecognitionType"));
        Assert.Equal("MapTest HEA 200", reader.ReadString("", "RevitSectionName"));
        Assert.Equal((int)StructuralSectionShape.IWideFlange, reader.ReadInt32("", "SectionType"));
        Assert.False(reader.ReadBoolean("", "Tapered"));
        // Six entries: the section-name entry and the five dimensions, each written as name,
        // value, valid and is-section-name.
        Assert.Equal(6, reader.ReadInt32("", "Parameters.Count"));
        var parameters = Enumerable.Range(0, 6)
            .Select(_ => (reader.ReadString("", "Name"), reader.ReadDouble("", "Value"), reader.ReadBoolean("", "Valid"), reader.ReadBoolean("", "IsSectionName")))
            .ToList();
        // The name entry comes first, with the value 0 it was created with.
        Assert.Equal(("MapTest HEA 200", 0.0, true, true), parameters[0]);
        Assert.Equal(new[] { ("H", 190.0), ("B", 200.0), ("tw", 6.5), ("tf", 10.0), ("r", 18.0) }, parameters.Skip(1).Select(p => (p.Item1, p.Item2)));
        // The reader ends exactly at the stream's end, so nothing else was written after the
        // parameters.
        Assert.Equal(stream.Length, stream.Position);
    }

    [Fact]
    public void DeleteAll_EmptiesTheListAndTheSavedPreferences()
    {
        // One structural item and one failure item; delete all has to clear both.
        FJson.SaveToJson(new List<SectionMappingItem> { new SectionMappingItem(Structural("MapTest HEA 200")), new SectionMappingItem(new FailureAnalysisResult("MapTest odd family")) });

        bool saved = Drive(FService.EditSavedMappingPreferences, window =>
        {
            Click(window, "btnDeleteAll");
            Assert.Empty(((ISectionMappingView)window).MappingItems);
            // The feedback panel must be visible with this message, as FeedbackText asserts.
            Assert.Equal("All preferences have been deleted.", FeedbackText(window));
            Click(window, "btnOK");
        });

        // OK after deleting saves an empty list, and the service returns true.
        Assert.True(saved);
        Assert.Empty(FJson.LoadFromJson());
    }

    [Fact]
    public void AutomaticMappingOfANonStructuralSection_IsAMismatch_AndCancelKeepsTheSavedPreferences()
    {
        var general = new SectionMappingItem(new GeneralAnalysisResult("MapTest RC 300x300", Uniform(Parameters("MapTest RC 300x300", ("b", 300), ("h", 300)))));
        // Saved with Brep chosen, which the cancel at the end must leave in the file.
        general.MappingResult.Update(new BrepMappingData("MapTest RC 300x300"));
        FJson.SaveToJson(new List<SectionMappingItem> { general });

        bool saved = Drive(FService.EditSavedMappingPreferences, window =>
        {
            Select(window, "MapTest RC 300x300");
            Choose(window, SectionMappingType.AutomaticParametricMapping);
            // A general result has no structural section: the item turns invalid and no mapping
            // view is shown.
            Assert.Equal("Automatic mapping requires a Revit structural section.", FeedbackText(window));
            Assert.Empty(Find<Panel>(window, "pnlMappingView").Controls);
            Assert.False(Item(window, "MapTest RC 300x300").IsValid);
            using (Answer(f => f != window, question => Buttons(question).Single(b => b.Text == "Yes").PerformClick()))
                Click(window, "btnCancel");
        });

        // Cancel makes the service return false, and the file keeps Brep.
        Assert.False(saved);
        Assert.Equal(SectionMappingType.Brep, FJson.LoadFromJson().Single().ActiveSectionMappingType);
    }

    [Fact]
    public void Preferences_OfANewerVersion_OpenEmpty_AndTheFileIsKept()
    {
        string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AxisVmRevitPluginData", "SectionMappingPreferences.json");
        FJson.SaveToJson(new List<SectionMappingItem>());
        // A file of a later format version than the service reads; it must open with no items and
        // survive untouched.
        const string newer = "{\"Version\": 4, \"Items\": []}";
        File.WriteAllText(file, newer);

        Drive(FService.EditSavedMappingPreferences, window =>
        {
            Assert.Empty(((ISectionMappingView)window).MappingItems);
            using (Answer(f => f != window, question => Buttons(question).Single(b => b.Text == "Yes").PerformClick()))
                Click(window, "btnCancel");
        });

        string kept = File.ReadAllText(file);
        // The file is deleted before the assertion, so a failure does not leave it behind for
        // other tests.
        File.Delete(file);
        Assert.Equal(newer, kept);
    }

    #region Dialog driving

    /// <summary>
    /// Calls <paramref name="open"/> (which shows the dialog modally) and runs <paramref name="script"/> on the dialog once it shows;
    /// a failing script closes the dialog and fails the test.
    /// </summary>
    private static bool Drive(Func<bool> open, Action<Form> script)
    {
        // The answer is matched by the view interface, not by a form class, and stays active until
        // open returns.
        using (Answer(f => f is ISectionMappingView, script))
            return open();
    }

    /// <summary>
    /// The view model of the named row, turned back into its item; Single fails the test on a
    /// missing or duplicated name.
    /// </summary>
    private static SectionMappingItem Item(Form window, string revitSectionName)
        => ((ISectionMappingView)window).MappingItems.Single(vm => vm.RevitSectionName == revitSectionName).GetItem();

    /// <summary>
    /// Relies on the grid rows being in the same order as the view's MappingItems.
    /// </summary>
    private static void Select(Form window, string revitSectionName)
        => SelectRow(Find<DataGridView>(window, "dgvSectionMappings"), ((ISectionMappingView)window).MappingItems.FindIndex(vm => vm.RevitSectionName == revitSectionName));

    private static void SelectRow(DataGridView grid, int row) => grid.CurrentCell = grid.Rows[row].Cells[0];

    /// <summary>
    /// The combo is matched by value, so the enum itself picks the entry.
    /// </summary>
    private static void Choose(Form window, SectionMappingType type) => Find<ComboBox>(window, "cbMappingType").SelectedValue = type;

    private static void Click(Form window, string button) => Find<Button>(window, button).PerformClick();

    /// <summary>
    /// Looks through all nested controls for the one detail view; its first child holds the section
    /// grid.
    /// </summary>
    private static DataGridView SectionGrid(Form window)
        => Controls(window).OfType<AxisvmCrossSectionDetailView>().Single().Controls[0].Controls.OfType<DataGridView>().Single();

    private static string FeedbackText(Form window)
    {
        var panel = Controls(window).OfType<FeedbackPanel>().Single();
        Assert.True(panel.Visible);
        return Find<Label>(panel, "lblMessage").Text;
    }

    private static IEnumerable<Button> Buttons(Control parent) => Controls(parent).OfType<Button>();

    private static IEnumerable<Control> Controls(Control parent)
        => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

    #endregion

    #region Sections

    /// <summary>
    /// An I-shaped section whose dimension names and values the serialization check expects back.
    /// </summary>
    private static StructuralAnalysisResult Structural(string name)
        => new StructuralAnalysisResult(name, StructuralSectionShape.IWideFlange, Uniform(Parameters(name, ("H", 190), ("B", 200), ("tw", 6.5), ("tf", 10), ("r", 18))));

    private static UniformProfile<SectionData> Uniform(SectionParameters parameters) => new UniformProfile<SectionData>(new SectionData(parameters));

    private static SectionParameters Parameters(string sectionName, params (string Name, double Value)[] dimensions)
    {
        var parameters = new SectionParameters();
        parameters.Parameters.Add(new SectionParameter { Name = sectionName, IsSectionName = true, Valid = true });
        foreach (var (name, value) in dimensions)
            parameters.Parameters.Add(new SectionParameter { Name = name, Value = value, Valid = true });
        return parameters;
    }

    /// <summary>
    /// A beam of the named type with its analysed section, as ExportToAxis.GetSectionData hands it to the mapping
    /// (the export itself is not run: its object only has to exist for the element data).
    /// </summary>
    private static LinearElementData Element(Document document, string typeName, ISectionAnalysisResult analysisResult)
    {
        string family = Path.Combine(Path.GetTempPath(), typeName + ".rfa");
        // A family file named after the type, of the structural framing category; the lookup below
        // finds the type by this same name.
        File.WriteAllText(family, "category: " + BuiltInCategory.OST_StructuralFraming);
        document.LoadFamily(family, out _);
        File.Delete(family);
        var symbol = new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().First(s => s.Name == typeName);
        var beam = document.Create.NewFamilyInstance(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), symbol, Level.Create(document, 0), StructuralType.Beam);
        // GetUninitializedObject creates the export object without running any constructor.
        var export = (ExportToAxis)FormatterServices.GetUninitializedObject(typeof(ExportToAxis));
        return new LinearElementData(beam, export) { AnalysisResult = analysisResult };
    }

    #endregion
}
