/*
 * Runs the add-in's command as Revit would and drives its windows from the tests. Run builds and
 * saves a project with one wall and one floor and opens it; Start then calls Command.Execute
 * inside a Windows.Answer scope that runs the test's script on the main window once it shows and
 * closes it afterwards, so Execute can return. Dialogs the main window opens are answered the same
 * way from inside that script, each by a button click wrapped in its own Answer scope. Tests that
 * change a user file under the application data folder wrap themselves in Preserve, and the
 * language test resets the preferred language in finally.
 */
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Form = System.Windows.Forms.Form;
using static RevitApiDLL.Tests.Windows;

namespace RevitApiDLL.Tests;

/// <summary>
/// The add-in as Revit starts it: Command.Execute over an open model shows the main window, which a timer drives
/// (and closes) once it shows; the windows it opens are driven the same way.
/// </summary>
public class MainWindowTests
{
    /// <summary>
    /// The folder holding DefSupportParams.json, where the support parameters dialog saves its
    /// values.
    /// </summary>
    private static readonly string AppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AxisVM");

    [Fact]
    public void MainWindow_FillsTheExportTreeFromTheModel()
    {
        var ticked = new List<BuiltInCategory>();
        bool workFlowShown = true;
        var result = Run(main =>
        {
            var nodes = new List<TreeNode>();
            MyMainForm.GetAllNodes(Find<TreeView>(main, "treeView1").Nodes[0], nodes);
            // The tags of ticked nodes are their categories; only walls and floors are expected,
            // the two kinds of element Run puts in the model, in tree order.
            ticked.AddRange(nodes.Where(n => n.Checked).Select(n => (BuiltInCategory)n.Tag));
            workFlowShown = Find<GroupBox>(main, "gbWorkFlow").Visible;
        });

        Assert.Equal(new List<BuiltInCategory> { BuiltInCategory.OST_Walls, BuiltInCategory.OST_Floors }, ticked);
        // Closing the main window from the script, without OK, ends the command as Cancelled.
        Assert.Equal(Result.Cancelled, result);
        Assert.False(workFlowShown);
    }

    [Fact]
    public void SupportParameters_EditedInTheirDialog_SurviveSaveAndReload()
    {
        string fileName = Path.Combine(AppData, "DefSupportParams.json");
        using (Preserve(fileName))
        {
            // With no saved file the dialog opens on its defaults, which is why three of the five
            // values read back below are 1.0, 0.1 and 1.0.
            File.Delete(fileName);
            var captions = new List<string>();
            Run(main => OpenSupportParameters(main, dialog =>
            {
                // a label lower than its text shows no text here
                captions.AddRange(dialog.Controls.OfType<Label>().Where(l => l.Height >= l.PreferredHeight).Select(l => l.Text));
                Find<TextBox>(dialog, "edValue0").Text = 2.5.ToString();
                Find<TextBox>(dialog, "edValue3").Text = 0.75.ToString();
                // OK is what stores the values: the second run opens a fresh dialog and finds them
                // there.
                Find<Button>(dialog, "OkButton").PerformClick();
            }));

            var values = new string[5];
            Run(main => OpenSupportParameters(main, dialog =>
            {
                for (int i = 0; i < values.Length; i++)
                    values[i] = Find<TextBox>(dialog, "edValue" + i).Text;
                dialog.Close();
            }));

            Assert.Equal(new[] { 2.5, 1.0, 0.1, 0.75, 1.0 }.Select(v => v.ToString()), values);
            Assert.Equal(5, captions.Count);
        }
    }

    [Fact]
    public void MaterialRecognition_KeepsAnAssignmentAcrossSaveAndLoad()
    {
        using (Preserve(ExportToAxis.MaterialRecognitionDbFile))
        {
            // With exactly one remembered Revit material, it is item 0 of the list view in both
            // dialog runs.
            RememberOnly(new MaterialRecognition(7, "Rebar steel", null));

            Run(main => OpenMaterialRecognition(main, dialog =>
            {
                Find<ListView>(dialog, "lvMatRecognitions").Items[0].Selected = true;
                // The user choice is switched on before picking from cbMaterials; button1 then
                // stores the assignment, as the fresh store read back next shows.
                Find<RadioButton>(dialog, "rbUser").PerformClick();
                var materials = Find<ComboBox>(dialog, "cbMaterials");
                materials.SelectedIndex = materials.Items.IndexOf("B500B");
                Find<Button>(dialog, "button1").PerformClick();
            }));

            // A new store reads what the dialog saved; the material chosen by name comes back with
            // its rebar type code.
            var loaded = new MaterialRecognitionData().List.Single();
            Assert.Equal((MaterialRecognitionType.User, "B500B", AxisMaterialType.amtReinforcementbar),
                (loaded.Type, loaded.AxisMaterial.Name, loaded.AxisMaterial.TypeCode));

            // shown again: the remembered material is selected (its type, rebar, is not one of the type filter's)
            object shown = null;
            Run(main => OpenMaterialRecognition(main, dialog =>
            {
                Find<ListView>(dialog, "lvMatRecognitions").Items[0].Selected = true;
                shown = Find<ComboBox>(dialog, "cbMaterials").SelectedItem;
                dialog.Close();
            }));
            Assert.Equal("B500B", shown);
        }
    }

    [Fact]
    public void MaterialRecognition_StandardAndTypeFilterTheLibraryMaterials()
    {
        using (Preserve(ExportToAxis.MaterialRecognitionDbFile))
        {
            RememberOnly(new MaterialRecognition(7, "C25/30", null));

            var offered = new List<string>();
            Run(main => OpenMaterialRecognition(main, dialog =>
            {
                Find<ListView>(dialog, "lvMatRecognitions").Items[0].Selected = true;
                Find<RadioButton>(dialog, "rbUser").PerformClick();
                var materials = Find<ComboBox>(dialog, "cbMaterials");
                var standards = Find<ComboBox>(dialog, "cbStandard");
                // With the Eurocode standard and no type filter, all sixteen library materials in
                // the first expected string are offered.
                standards.SelectedIndex = standards.FindStringExact("Eurocode");
                offered.Add(string.Join(",", materials.Items.Cast<string>()));
                // The type combo has one entry before the enum's values, hence the offset of one;
                // choosing concrete leaves only the six C grades.
                Find<ComboBox>(dialog, "cbMaterialTypes").SelectedIndex = 1 + (int)AxisMaterialType.amtConcrete;
                offered.Add(string.Join(",", materials.Items.Cast<string>()));
                dialog.Close();
            }));

            Assert.Equal(new[]
            {
                "S235,S275,S355,S460,C16/20,C20/25,C25/30,C30/37,C35/45,C40/50,C24,GL24h,GL28h,B500A,B500B,B500C",
                "C16/20,C20/25,C25/30,C30/37,C35/45,C40/50",
            }, offered);
        }
    }

    [Fact]
    public void LanguageSwitch_ChangesTheCaptions_AndIsKeptForTheNextStart()
    {
        // The command starts in English so the first caption is the English one; finally resets
        // the preference whatever the outcome.
        Command.WritePrefLanguage("en-GB");
        try
        {
            var captions = new List<string>();
            Run(main =>
            {
                captions.Add(Find<GroupBox>(main, "groupBox1").Text);
                SelectLanguage(main, "hu-HU");
                captions.Add(Find<GroupBox>(main, "groupBox1").Text);
            });
            // A second start opens in Hungarian, showing the language chosen in the first run was
            // kept for the next start.
            Run(main =>
            {
                captions.Add(Find<GroupBox>(main, "groupBox1").Text);
                SelectLanguage(main, "en-GB");
                captions.Add(Find<GroupBox>(main, "groupBox1").Text);
            });

            Assert.Equal(new[] { "Export settings", "Exportálási beállítások", "Exportálási beállítások", "Export settings" }, captions);
        }
        finally
        {
            Command.WritePrefLanguage("en-GB");
        }
    }

    [Fact]
    public void ImportTab_OkWithoutAFile_EndsTheCommandAsCancelled()
    {
        Assert.Equal(Result.Cancelled, Run(main =>
        {
            // Tab index 1 is the import tab; pressing OK there with no file chosen ends the
            // command as Cancelled.
            Find<TabControl>(main, "tabControl1").SelectedIndex = 1;
            Find<Button>(main, "OkButton").PerformClick();
        }));
    }

    private static void SelectLanguage(MyMainForm main, string culture)
    {
        var combo = Find<ComboBox>(main, "cbLanguage");
        // First throws, failing the test, when no offered language has that culture id.
        combo.SelectedItem = combo.Items.Cast<LanguageData>().First(l => l.LocId == culture);
    }

    /// <summary>Whether the main window still opens its dialogs and lets them wait for an answer (the support parameters dialog here).</summary>
    internal static bool Usable(MyMainForm main)
    {
        bool shown = false;
        // If the dialog never shows, the answer never runs and shown stays false.
        OpenSupportParameters(main, dialog => { shown = true; dialog.Close(); });
        return shown;
    }

    private static void OpenSupportParameters(MyMainForm main, Action<Form> answer)
    {
        // Button.PerformClick does nothing on a button that cannot be selected, so the tab holding
        // btnSupportParams is shown first.
        Find<TabControl>(main, "tabControl1").SelectedIndex = 1;
        using (Answer<DefaultSupportParamsForm>(answer))
            Find<Button>(main, "btnSupportParams").PerformClick();
    }

    /// <summary>Saves the material recognition store with this one Revit material in it.</summary>
    private static void RememberOnly(MaterialRecognition recognition)
    {
        var store = new MaterialRecognitionData();
        // Clearing before adding makes the saved file hold this recognition alone, whatever was
        // loaded from disk.
        store.Clear();
        store.AddData(recognition);
        store.SaveData();
    }

    private void OpenMaterialRecognition(MyMainForm main, Action<Form> answer)
    {
        using (Answer<MaterialRecognitionForm>(answer))
            Find<Button>(main, "button3").PerformClick();
    }

    /// <summary>Runs the add-in's command over a model with a wall and a floor; the main window is closed after whileShown.</summary>
    internal static Result Run(Action<MyMainForm> whileShown)
    {
        // Each call builds its own application and project: a 20 ft wall along x and a 20 by 15 ft
        // floor outline, both on one level at 0.
        var application = new Application();
        var document = application.NewProjectDocument(application.DefaultProjectTemplate);
        var level = Level.Create(document, 0.0);
        Wall.Create(document, Line.CreateBound(XYZ.Zero, new XYZ(20, 0, 0)), level.Id, true);
        var outline = new CurveLoop();
        XYZ[] corners = { new XYZ(0, 0, 10), new XYZ(20, 0, 10), new XYZ(20, 15, 10), new XYZ(0, 15, 10) };
        for (int i = 0; i < 4; i++)
            outline.Append(Line.CreateBound(corners[i], corners[(i + 1) % 4]));
        Floor.Create(document, new List<CurveLoop> { outline }, document.GetDefaultElementTypeId(ElementTypeGroup.FloorType), level.Id);
        // Every run saves to the same file name in the temp folder, replacing the previous one,
        // and reopens it by the path the save gave.
        document.SaveAs(Path.Combine(Path.GetTempPath(), "MainWindowTests.rvt"), new SaveAsOptions { OverwriteExistingFile = true });
        var uiApplication = new UIApplication(application);
        uiApplication.OpenAndActivateDocument(document.PathName);
        return Start(new ExternalCommandData { Application = uiApplication }, whileShown);
    }

    /// <summary>Runs the add-in's command as Revit does; the main window is closed after whileShown.</summary>
    internal static Result Start(ExternalCommandData commandData, Action<MyMainForm> whileShown)
    {
        // The language switch changes the thread's UI culture; it is saved here and restored in
        // finally so later tests start in the culture they began with.
        var culture = CultureInfo.CurrentUICulture;
        string message = "";
        try
        {
            using (Answer<MyMainForm>(main =>
                   {
                       whileShown(main);
                       main.Close();
                   }))
                return new Command().Execute(commandData, ref message, new ElementSet());
        }
        finally
        {
            Thread.CurrentThread.CurrentUICulture = culture;
        }
    }

    /// <summary>Keeps the user's file as it was: restored (or deleted, if there was none) on Dispose.</summary>
    private static IDisposable Preserve(string fileName) => new Restorer(fileName, File.Exists(fileName) ? File.ReadAllBytes(fileName) : null);

    /// <summary>
    /// Holds the bytes read when Preserve was called, or null when the file did not exist then.
    /// </summary>
    private sealed class Restorer(string fileName, byte[] content) : IDisposable
    {
        public void Dispose()
        {
            // Writing the old bytes back undoes any change; deleting removes a file the test
            // created where there was none.
            if (content != null)
                File.WriteAllBytes(fileName, content);
            else
                File.Delete(fileName);
        }
    }
}
