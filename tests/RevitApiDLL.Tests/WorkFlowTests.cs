/*
 * Exercises the workflow round trip on an ExportModel built fresh for each test and disposed after
 * it. The first test exports with workFlow on and checks that the wall, floor, column and beam
 * each get a distinct GUID in the shared parameter, that the returned table matches them in that
 * order, and that the user's shared parameter file setting is back afterwards. The second test
 * exports, writes an AxisVM file carrying only the beam's and column's GUIDs, and runs the refresh
 * import. While PushToRevit runs, timers answer its three modal windows, and any assertion that
 * fails inside an answer is thrown again when its scope is disposed.
 */
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Xunit;
using Form = System.Windows.Forms.Form;
using static RevitApiDLL.Tests.Windows;

namespace RevitApiDLL.Tests;

/// <summary>
/// Workflow: an export that gives each element a GUID (shared parameter AxisRevitWorkflowID) and writes the GUID table,
/// and the refresh import of an AxisVM file carrying those GUIDs (WorkFlowParams asks, WorkFlow compares, WorkFlowResult
/// shows the counts). The windows are answered from a timer.
/// </summary>
[Collection("Export and workflow")]
public class WorkFlowTests : IDisposable
{
    /// <summary>
    /// Id of the shared parameter that holds the workflow GUID; WorkFlowGuid reads it and gives
    /// null when an element lacks the parameter.
    /// </summary>
    private static readonly Guid WorkFlowId = new Guid("f40c8803-b270-4587-8fea-8a3388d2315f");

    private readonly ExportModel FModel = new ExportModel();

    public void Dispose() => FModel.Dispose();

    private string WorkFlowGuid(Element element) => element.get_Parameter(WorkFlowId)?.AsString();

    [Fact]
    public void WorkFlowExport_GivesEachElementAGuid_WritesTheTable_AndRestoresTheSharedParameterFile()
    {
        // The shared parameter file is set to a path of the test's own, so the last assertion
        // shows the export puts back whatever file was set before it ran.
        string userFile = Path.Combine(FModel.Folder, "MySharedParameters.txt");
        FModel.Document.Application.SharedParametersFilename = userFile;

        var file = FModel.Export(ExportModel.AllCategories, workFlow: true);

        Assert.True(file.WorkFlow);
        Element[] elements = { FModel.Wall, FModel.Floor, FModel.Column, FModel.Beam };
        Assert.All(elements, e => Assert.True(Guid.TryParse(WorkFlowGuid(e), out _)));
        // Four distinct values prove that each element got its own GUID rather than one shared
        // value.
        Assert.Equal(4, elements.Select(WorkFlowGuid).Distinct().Count());
        // Each table row holds the element's UniqueId, its GUID and whether it is a family
        // instance: false for the wall and floor, true for the column and beam, in that order.
        Assert.Equal(elements.Select(e => (e.UniqueId, WorkFlowGuid(e), e is FamilyInstance)).ToList(), file.Guids);
        Assert.Equal(userFile, FModel.Document.Application.SharedParametersFilename);
    }

    [Fact]
    public void RefreshImport_UpdatesTheElementsOfTheFile_AndReportsModifiedUnchangedAndDeleted()
    {
        var exported = FModel.Export(ExportModel.AllCategories, workFlow: true);
        string beamGuid = exported.Guids.Single(g => g.FId == FModel.Beam.UniqueId).Guid;
        string columnGuid = exported.Guids.Single(g => g.FId == FModel.Column.UniqueId).Guid;
        // AxisVM gives back the beam as it was and the column 0.5 m taller; the wall and the floor are gone
        string file = WriteAxisFile(beamGuid, columnGuid, columnTop: 3.5);

        var import = new ImportFromAxis(FModel.CommandData, FModel.Command, FModel.UIDocument, file, 1e-5, FModel.Form, false, new DefaultSupportParameters());
        // PreRead and Read must both succeed before PushToRevit can run.
        Assert.True(import.PreRead());
        Assert.True(import.Read());
        var counts = new Dictionary<string, string>();
        bool pushed;
        // These scopes stay open across PushToRevit, whose windows show modally on this thread;
        // disposing them stops the timers and throws again any failure raised inside an answer.
        using (Answer<ImportMaterialSetting>(window => ((Button)window.AcceptButton).PerformClick()))
        using (Answer<WorkFlowParams>(window =>
               {
                   Find<RadioButton>(window, "rbDelete").Checked = true;
                   Find<Button>(window, "button1").PerformClick();
               }))
        using (Answer<WorkFlowResult>(window =>
               {
                   foreach (string name in new[] { "lbNewCount", "lbModifiedCount", "lbUnchangedCount", "lbDeletedCount", "lbAmbiguousCount" })
                       counts[name] = Find<Label>(window, name).Text;
                   window.Close();
               }))
            pushed = import.PushToRevit(eImportType.EimpRefresh);

        Assert.True(pushed);
        // The beam comes back unchanged (1), the taller column is modified (1), and the wall and
        // floor, absent from the file, are deleted (2); new and ambiguous read "--" rather than a
        // number.
        Assert.Equal(new Dictionary<string, string>
        {
            ["lbNewCount"] = "--", ["lbModifiedCount"] = "1", ["lbUnchangedCount"] = "1", ["lbDeletedCount"] = "2", ["lbAmbiguousCount"] = "--",
        }, counts);

        Document doc = FModel.Document;
        Assert.True(FModel.Beam.IsValidObject);
        // The modified column does not survive as the same object: the single column left is a new
        // element carrying the same GUID.
        Assert.False(FModel.Column.IsValidObject);
        Assert.False(FModel.Wall.IsValidObject);
        Assert.False(FModel.Floor.IsValidObject);
        var columns = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
            .Where(fi => fi.StructuralType == StructuralType.Column).ToList();
        var column = Assert.Single(columns);
        Assert.Equal(columnGuid, WorkFlowGuid(column));
        var axis = ((LocationCurve)column.Location).Curve;
        // ExportTests.Ft scales the curve's coordinates so they can be compared with 3.5 m to six
        // decimal places; Math.Max picks the top end whichever way the axis runs.
        Assert.Equal(3.5, Math.Max(axis.GetEndPoint(0).Z, axis.GetEndPoint(1).Z) * ExportTests.Ft, 6);
        Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
            .Where(fi => fi.StructuralType == StructuralType.Beam));
    }

    #region The AxisVM file

    /// <summary>
    /// A version 8 AxisVM file of the workflow: the beam (id 0) and the column (id 1) with their GUIDs, both members of
    /// the GUID table, an HEA 200 section (its outline a 0.2 m square), S235 steel, levels at 0 m and 3 m.
    /// </summary>
    private string WriteAxisFile(string beamGuid, string columnGuid, double columnTop)
    {
        string file = Path.Combine(FModel.Folder, "refresh.axs");
        using var w = AxisFile.Create(file);
        AxisFile.WriteHeader(w, 8, "Workflow", "", "", true, new[] { 1, 1, 0, 0, 0, 0 }, 2);
        // Each GUID table entry ties a GUID to linear element 0 or 1 of the Linears list written
        // below.
        foreach (var (guid, index) in new[] { (beamGuid, 0u), (columnGuid, 1u) })
        {
            w.WriteString(guid, "WorkFlow", "guid");
            w.Write((byte)EWorkFlowElementType.Member);
            w.Write(1u);
            w.Write(index);
        }

        // The linears refer to these points from 1: the beam runs from 1 (0,0,3) to 2 (6,0,3), the
        // column from 3 at the base to 4 at columnTop, so 3.5 makes it 0.5 m taller.
        w.WriteInt32(4, "XYZs", "Count");
        AxisFile.WriteXYZ(w, 0, 0, 3);
        AxisFile.WriteXYZ(w, 6, 0, 3);
        AxisFile.WriteXYZ(w, 6, 0, 0);
        AxisFile.WriteXYZ(w, 6, 0, columnTop);
        w.WriteInt32(0, "vonal", "Count");
        AxisFile.WriteLevels(w);

        w.WriteInt32(1, "Sections", "Count");
        AxisFile.WriteSection(w, "HEA 200", 0.2, 0.2);
        w.WriteInt32(1, "AxMaterials", "Count");
        AxisFile.WriteMaterial(w, "S235", AxisMaterialType.amtSteel, 210e6);

        w.WriteInt32(2, "Linears", "Count");
        AxisFile.WriteLinear(w, 0, beamGuid, false, 2, 1, 2, 1, 1, new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 });
        AxisFile.WriteLinear(w, 1, columnGuid, true, 1, 3, 4, 1, 1, new double[] { 0, 0, 1, 1, 0, 0, 0, 1, 0 });

        // The remaining lists are written empty, each with a count of zero.
        foreach (string list in new[] { "Regios", "Supports", "Reinforcements", "Hinge", "AxRebarMaterials" })
            w.WriteInt32(0, list, "Count");
        return file;
    }

    #endregion
}
