/*
 * A Windows Forms dialog that runs both directions of a Revit and AxisVM exchange from two tabs.
 * On the export tab the user picks a target file, an AxisVM version, a tolerance and a tree of
 * Revit categories. Only categories that actually occur among the document's structural elements
 * can be checked, and OK hands the checked ones to a new ExportToAxis. On the import tab, choosing
 * a file builds an ImportFromAxis and pre-reads it for a preview; OK then reads the file and
 * pushes it into the Revit document in the chosen mode, with optional workflow parameters.
 * Outcomes go into the public ExportState, ImportState and ImportHappened fields, and the
 * _creating flag silences the language and import-tree handlers while the form changes those
 * controls itself.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using RevitApiDLL.MaterialRepository;
using RevitApiDLL.Properties;
using RevitApiDLL.Resources;
using RevitApiDLL.SectionMapping.Interfaces;
using Binding = Autodesk.Revit.DB.Binding;
using Color = System.Drawing.Color;
using ComboBox = System.Windows.Forms.ComboBox;
using Form = System.Windows.Forms.Form;
using Panel = System.Windows.Forms.Panel;
using TextBox = System.Windows.Forms.TextBox;

#endregion

namespace RevitApiDLL
{
    public class MyMainForm : Form
    {
        #region Private Constants

        private const bool ENABLE_LOADS_NODES = false;

        private const bool ENABLE_SUPPORTS_NODES = false;

        private const bool TEMP_USE_ANALYTICAL_DEFAULT = false;

        #endregion

        #region Public Fields

        /// <summary>
        /// Channel for this form's own messages. OkButton_Click separately sets the level of
        /// Logger.Main from the log-detail checkbox.
        /// </summary>
        public readonly Logger Log = Logger.GetChannel("MyMainForm", eLogLevel.Debug);

        #endregion

        #region Constructors

        /// <summary>
        /// A null commandData leaves no active document stored. Unless onlyImport is true,
        /// ImportTypeBeallitas and SetCaptions then need that document, so non-import-only use
        /// requires command data.
        /// </summary>
        public MyMainForm(ISectionMappingService sectionMappingService, ExternalCommandData commandData,
            Command revitCommandIntf, ref ExportResult exportState,
            ref ImportResult importState, bool onlyImport)
        {
            // Setup failures are logged and swallowed, so construction never throws; a failure
            // simply leaves the remaining steps undone.
            try
            {
                _sectionMappingService = sectionMappingService;
                _revitCommandIntf = revitCommandIntf;
                _mCommandData = commandData;

                if (commandData != null)
                    _mActiveDocument = _mCommandData.Application.ActiveUIDocument;

                // The ref parameters are only read here. Later outcomes are written to the public
                // fields, not back through the ref parameters.
                ExportState = exportState;
                ImportState = importState;

                InitializeComponent();

                // Raised after InitializeComponent so that FillLanguages, which binds and selects
                // in cbLanguage, does not trigger the language-change handler.
                _creating = true;

                if (onlyImport)
                {
                    // Import-only mode counts as an import from the start; MyMainForm_FormClosing
                    // clears this again if the dialog ends with Cancel.
                    ImportHappened = true;
                }

                ImportTypeBeallitas(onlyImport);

                SetCaptions();

                FillLanguages();
                treeView1.ExpandAll();

                Log.Debug("DefaultSupportParameters.LoadFromFile()");
                FdefSupportParameters = DefaultSupportParameters.LoadFromFile();

                // Shown here, but MyMainForm_Load hides the group again when the form first loads.
                gbWorkFlow.Visible = true;
                _creating = false;
            }
            catch (Exception ex)
            {
                Log.Exception("MyMainForm constructor", ex);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Replaces the online database and waits for it to load. button3_Click passes whatever
        /// instance this field holds at click time, which is null if this was never awaited.
        /// </summary>
        public async Task LoadSectionsAndMaterials()
        {
            AxisVmOnlineDatabase = new AxisVmOnlineDatabase();
            await AxisVmOnlineDatabase.Load();
        }

        /// <summary>
        /// In import-only mode this locks the form to CreateNew imports. Otherwise it disables
        /// overwrite and refresh for read-only Revit files and starts the export save dialog in the
        /// project's folder, but only when the project has been saved (PathName is non-empty).
        /// </summary>
        public void ImportTypeBeallitas(bool onlyImport)
        {
            if (onlyImport)
            {
                ExportFulTiltas();
                return;
            }

            rbOverWriteImp.Enabled = !_mActiveDocument.Document.IsReadOnlyFile;
            rbRefreshImp.Enabled = !_mActiveDocument.Document.IsReadOnlyFile;

            if (!string.IsNullOrEmpty(_mActiveDocument.Document.PathName))
                saveFileDialog1.InitialDirectory = Path.GetDirectoryName(_mActiveDocument.Document.PathName);
        }

        /// <summary>
        /// Binds every VersionEnum value, each labelled by VersionRec.ToStringEnums, replacing the
        /// designer's placeholder item and sorted setting, then selects the last entry and pushes
        /// its standards to AxisMaterials.
        /// </summary>
        private void FillVersionCombo()
        {
            cbAxisVersion.Items.Clear();
            cbAxisVersion.Sorted = false; // a bound list is shown in its own order, the one SelectedValue follows

            var items = Enum.GetValues(typeof(VersionEnum))
                .Cast<VersionEnum>()
                .Select(e => new EnumItem<VersionEnum, string>(e, VersionRec.ToStringEnums(e)));

            cbAxisVersion.ValueMember = "enumType";
            cbAxisVersion.DataSource = items.ToList();
            cbAxisVersion.DisplayMember = "enumName";

            // Enum.GetValues orders values by their underlying number, so the last entry is the
            // one with the highest value.
            cbAxisVersion.SelectedIndex = cbAxisVersion.Items.Count - 1;

            // Binding and selecting may already raise SelectedIndexChanged, which does the same;
            // this call makes sure the standards match the final selection.
            AxisMaterials.FillSupportedStandards((VersionEnum)cbAxisVersion.SelectedValue);
        }

        /// <summary>
        /// Tolerance text that does not parse under the current culture, such as an empty box,
        /// falls back to 0.00001. Overwrite wins over create-new, and Refresh is the result when
        /// neither of those is checked.
        /// </summary>
        public void FillSettingsRec(ref RRevitImportSettings rec)
        {
            var tol = double.TryParse(edTol.Text.Trim(), out var result) ? result : 0.00001;
            rec.rEps = tol;

            if (rbOverWriteImp.Checked)
                rec.rImportType = eImportType.EimpOverWrite;
            else if (rbCreateNew.Checked)
                rec.rImportType = eImportType.EimpCreateNew;
            else rec.rImportType = eImportType.EimpRefresh;
        }

        /// <summary>
        /// Selects the entry whose LocId equals the preferred language. An item that is not
        /// LanguageData is selected as soon as it is reached; if nothing matches, the binding's
        /// default selection stays.
        /// </summary>
        private void FillLanguages()
        {
            cbLanguage.DataSource = _revitCommandIntf.Languages;
            cbLanguage.DisplayMember = "LocalizedName";
            cbLanguage.ValueMember = "ID";
            foreach (var item in cbLanguage.Items)
            {
                var rec = item as LanguageData;
                if (rec != null && rec.LocId != _revitCommandIntf.PrefLanguage) continue;
                cbLanguage.SelectedItem = item;
                break;
            }
        }

        /// <summary>
        /// Turns the form into import-only mode. tabControl1_Selecting then keeps the disabled
        /// export tab from being reselected, and CreateNew becomes the only import mode because its
        /// group is disabled.
        /// </summary>
        public void ExportFulTiltas()
        {
            tabExport.Enabled = false;
            tabControl1.SelectedTab = tabImport;
            rbOverWriteImp.Enabled = false;
            rbRefreshImp.Enabled = false;
            rbCreateNew.Checked = true;
            groupBox11.Enabled = false;
        }

        /// <summary>
        /// Clamped at Maximum because ProgressBar rejects a Value above Maximum; extra calls simply
        /// leave the bar full.
        /// </summary>
        public void IncMainProgress()
        {
            pbMain.Value = Math.Min(pbMain.Value + 1, pbMain.Maximum);
        }

        public void IncActualProgress()
        {
            pbActual.Value = Math.Min(pbActual.Value + 1, pbActual.Maximum);
        }

        /// <summary>
        /// Starts the detail bar empty for a task of maxCount steps, which IncActualProgress then
        /// fills one step at a time.
        /// </summary>
        public void ResetActualProgress(int maxCount)
        {
            pbActual.Value = 0;
            pbActual.Maximum = maxCount;
        }

        /// <summary>
        /// Reapplies every caption from the strings resources, which follow the current UI culture,
        /// so it runs both at construction and after each language change.
        /// </summary>
        private void SetCaptions()
        {
            var val = strings.ExportToAxis;
            // If the assembly has no version, the null-conditional leaves just the caption and a
            // trailing space.
            Text = val + " " + Assembly.GetExecutingAssembly().GetName().Version?.ToString();

            val = strings.ExportSettings;
            groupBox1.Text = val;
            groupBox2.Text = strings.ElementsToExport;
            gbTol.Text = strings.GeomTol;
            CloseButton.Text = strings.Close;
            label1.Text = strings.FileName;
            gbLanguage.Text = strings.LangSet;
            label7.Text = strings.Language;
            toolTip1.SetToolTip(button2, strings.SelFileToExp);
            toolTip1.SetToolTip(OkButton, strings.StartExport);
            toolTip1.SetToolTip(CloseButton, strings.CancelsCommand);
            toolTip1.SetToolTip(button4, strings.SectRecogPrefs);
            toolTip1.SetToolTip(button3, strings.MatRecogPrefs);

            gbImportSettings.Text = strings.GeomSettings;
            cbOnlySelected.Text = strings.ExpSel;

            label4.Text = strings.FileName;
            groupBox3.Text = strings.ElementsToImport;
            groupBox4.Text = strings.GeomSettingsAndInfo;
            groupBox9.Text = strings.GeomTol;
            groupBox11.Text = strings.ModelHandling;
            rbOverWriteImp.Text = strings.OverWrite;
            rbRefreshImp.Text = strings.Refresh;
            rbCreateNew.Text = strings.CreateNew;
            lbProject.Text = strings.Project;
            label8.Text = strings.Designer;
            label10.Text = strings.Comment;
            btnSupportParams.Text = strings.SupPars;
            gbImport.Text = strings.ImportSettings;
            cbWorkFlow.Text = strings.EmbedWorkFlowParams;
            toolTip1.SetToolTip(pictureBox1, strings.WorkFlowHint);

            label9.Text = strings.AxisVMversion;

            // Rebuilds the export tree, including a full scan of the model, each time captions are
            // reapplied, language switches included.
            if (_mCommandData != null && tabExport.Enabled)
            {
                FillTreeData();
            }

            // After a file has been pre-read, its quantities relabel the import tree; before that,
            // only the designer-loaded root is relabelled.
            if (FImportObj != null)
            {
                FImportObj.FQuantities.SetTreeView(tvImport);
            }
            else
            {
                tvImport.Nodes[0].Text = strings.AllWithStatic;
            }
        }

        /// <summary>
        /// Walks depth-first, parent before children, and collects every descendant but not the
        /// node passed in. For the export root it yields Geometric items, Linear elements, Trusses,
        /// Columns, Beams, Surface elements, Walls and so on.
        /// </summary>
        public static void GetAllNodes(TreeNode node, ICollection<TreeNode> wList)
        {
            foreach (TreeNode tn in node.Nodes)
            {
                wList.Add(tn);
                if (tn.Nodes.Count > 0) GetAllNodes(tn, wList);
            }
        }

        /// <summary>
        /// The Tag cast assumes every checked node carries a category. Group nodes have no Tag, but
        /// they stay gray and unchecked because treeView1_BeforeCheck refuses checks on gray nodes.
        /// The node tagged -2009641 is left out of the result.
        /// </summary>
        private void GetSelectedCategories()
        {
            var nodes = new List<TreeNode>();

            GetAllNodes(treeView1.Nodes[0], nodes);
            _fSelectedCategories = nodes.Where(node => node.Checked && (BuiltInCategory) node.Tag != (BuiltInCategory) (-2009641))
                .Select(node => (BuiltInCategory) node.Tag).ToArray();
        }

        /// <summary>
        /// Builds the tree from fixed English labels, lets FillTreeNodesText localize, tag, grey
        /// and uncheck the nodes, and then enables only the categories found among the document's
        /// structural elements. A temporary ExportToAxis is created to get its Exportables for that
        /// element query.
        /// </summary>
        private void FillTreeData()
        {
            var wTolStr = edTol.Text.Trim();
            double wTol;
            if (double.TryParse(wTolStr, out var result))
                wTol = result;
            else
                wTol = 0.00001;

            // These English texts are the keys of FillTreeNodesText's switch. A label added here
            // without a matching case there makes the rebuild throw.
            treeView1.Nodes.Clear();
            var node0 = treeView1.Nodes.Add("All items with statical models");
            var node1 = node0.Nodes.Add("Geometric items");
            var node2 = node1.Nodes.Add("Linear elements");
            node2.Nodes.Add("Trusses");
            node2.Nodes.Add("Columns");
            node2.Nodes.Add("Beams");
            var node3 = node1.Nodes.Add("Surface elements");
            node3.Nodes.Add("Walls");
            node3.Nodes.Add("Floors");
            node3.Nodes.Add("Structural floors");
            node3.Nodes.Add("Ramps");
            node3.Nodes.Add("Roofs");

            var wExp = new ExportToAxis(_sectionMappingService, _mCommandData, _revitCommandIntf, _mActiveDocument, wTol, false, this, cbWorkFlow.Checked);
            var export = wExp.Exportables.ToArray();
            // The query scans element instances only, not element types.
            var staticsElems = Utils.GetStructuralElements(_mActiveDocument.Document, export).WhereElementIsNotElementType();

            var wList = new List<TreeNode>();
            GetAllNodes(treeView1.Nodes[0], wList);
            treeView1.Nodes[0].Text = strings.AllWithStatic;
            FillTreeNodesText(wList);

            // Becomes true once any point, line or area load is seen. From then on, a node tagged
            // OST_Loads is enabled and checked as well.
            var foundLoadable = false;
            var loadCats = new List<BuiltInCategory>
            {
                BuiltInCategory.OST_PointLoads,
                BuiltInCategory.OST_LineLoads,
                BuiltInCategory.OST_AreaLoads
            };

            foreach (var wElem in staticsElems)
            {
                if (wElem.Category == null)
                {
                    continue;
                }

                // For built-in categories the category id equals the BuiltInCategory number, so it
                // can be compared directly with node tags.
                var wCat = (BuiltInCategory)wElem.Category.Id.Value;

                if (!foundLoadable && loadCats.IndexOf(wCat) != -1)
                    foundLoadable = true;

                // The break on the matching category ends the scan for this element, so only nodes
                // that come before the match in depth-first order reach the checks below.
                foreach (var wNode in wList)
                {
                    if (wNode.Tag == null)
                        continue;

                    if ((BuiltInCategory)wNode.Tag == wCat)
                    {
                        wNode.ForeColor = Color.Black;
                        wNode.Checked = true;
                        break;
                    }

                    if (foundLoadable && (BuiltInCategory) wNode.Tag == BuiltInCategory.OST_Loads)
                    {
                        _loadNode = wNode;
                        wNode.ForeColor = Color.Black;
                        wNode.Checked = true;
                    }

                    // Any node reached here that is tagged -2009641 is enabled and checked for
                    // every categorized element, whatever that element's category is.
                    if ((BuiltInCategory) wNode.Tag != (BuiltInCategory) (-2009641))
                        continue;

                    _supportNode = wNode;
                    wNode.ForeColor = Color.Black;
                    wNode.Checked = true;
                }
            }

            treeView1.ExpandAll();
        }

        /// <summary>
        /// Must run on freshly built English labels. A second pass over already translated nodes
        /// would hit the throw unless a translation happens to equal its English key. Leaf nodes
        /// get a localized text and a category tag; group nodes get only a text.
        /// </summary>
        public static void FillTreeNodesText(List<TreeNode> treeNodes)
        {
            foreach (var treeNode in treeNodes)
            {
                treeNode.Checked = false;
                treeNode.ForeColor = Color.Gray;
                var nodeText = treeNode.Text;

                switch (nodeText)
                {
                    case "Trusses":
                        treeNode.Text = strings.Trusses;
                        treeNode.Tag = BuiltInCategory.OST_StructuralTruss;
                        break;
                    case "Columns":
                        treeNode.Text = strings.Columns;
                        treeNode.Tag = BuiltInCategory.OST_StructuralColumns;
                        break;
                    case "Beams":
                        treeNode.Text = strings.Beams;
                        treeNode.Tag = BuiltInCategory.OST_StructuralFraming;
                        break;
                    case "Walls":
                        treeNode.Text = strings.Walls;
                        treeNode.Tag = BuiltInCategory.OST_Walls;
                        break;
                    case "Floors":
                        treeNode.Text = strings.Floors;
                        treeNode.Tag = BuiltInCategory.OST_Floors;
                        break;
                    case "Structural floors":
                        treeNode.Text = strings.StructuralFloors;
                        treeNode.Tag = BuiltInCategory.OST_StructuralFoundation;
                        break;
                    case "Ramps":
                        treeNode.Text = strings.Ramps;
                        treeNode.Tag = BuiltInCategory.OST_Ramps;
                        break;
                    case "Roofs":
                        treeNode.Text = strings.Roofs;
                        treeNode.Tag = BuiltInCategory.OST_Roofs;
                        break;
                    case "Loads":
                        treeNode.Text = strings.Loads;
                        treeNode.Tag = BuiltInCategory.OST_Loads;
                        break;
                    case "Supports":
                        treeNode.Text = strings.Supports;
                        // Both numbers are used as category values with no named enum member.
                        // GetSelectedCategories drops the -2009641 entry from the export list.
                        treeNode.Tag = (BuiltInCategory) (-2009641);
                        break;
                    case "Reinforcements":
                        treeNode.Text = strings.Reinforcements;
                        treeNode.Tag = (BuiltInCategory) (-2009016);
                        break;
                    default:

                        if (treeNode.Nodes.Count > 0)
                        {
                            switch (nodeText)
                            {
                                case "Geometric items":
                                    treeNode.Text = strings.GeometricItems;
                                    // The continue moves on to the next node, so group nodes never
                                    // receive a Tag.
                                    continue;
                                case "Linear elements":
                                    treeNode.Text = strings.LinElements;
                                    continue;
                                case "Surface elements":
                                    treeNode.Text = strings.SurfElements;
                                    continue;
                                default:
                                    throw new RevitAxisExportException(strings.UnhandledFillTree);
                            }
                        }
                        // A leaf with an unknown label throws as well.
                        throw new RevitAxisExportException(strings.UnhandledFillTree);
                }
            }
        }

        #endregion

        #region UI Event Handlers

        /// <summary>
        /// Runs after the constructor when the form is first shown. It fills the version combo and
        /// hides the workflow group that the constructor made visible.
        /// </summary>
        private void MyMainForm_Load(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(button2, strings.SelFileToExp);
            toolTip1.SetToolTip(OkButton, strings.StartExport);
            toolTip1.SetToolTip(CloseButton, strings.CancelsCommand);

            FillVersionCombo();

            panel1.Enabled = true;
            cbOnlySelected.Enabled = true;

            gbWorkFlow.Visible = false;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Only an OK result replaces the export path; cancelling keeps the previous text.
            if (saveFileDialog1.ShowDialog() == DialogResult.OK) tbExportFile.Text = saveFileDialog1.FileName;
        }

        /// <summary>
        /// Every path through this handler ends the dialog. The FileLogger opened for either
        /// operation writes beside the chosen file, under its full name plus '.log', and is closed
        /// in the finally block even after an exception.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            FileLogger wLog = null;
            var wVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

            // Sets the global main logger level before anything of this run is logged; the level
            // stays in effect after the dialog closes.
            Logger.Main.Level = cbLogDetail.Checked ? eLogLevel.Debug : eLogLevel.Info;

            try
            {

                if (tabControl1.SelectedIndex == 0) // Export tab
                {
                    if (tbExportFile.Text.Trim() != "")
                    {
                        var wTolStr = edTol.Text.Trim();
                        double wTol;
                        if (double.TryParse(wTolStr, out var result))
                            wTol = result;
                        else
                            wTol = 0.00001;
                        wLog = new FileLogger(tbExportFile.Text.Trim() + ".log", Logger.Main);
                        Log.Info("Revit to AxisVM interface version:" + wVersion);
                        FExportObj = new ExportToAxis(_sectionMappingService, _mCommandData, _revitCommandIntf, _mActiveDocument, tbExportFile.Text.Trim(), wTol, false, this, cbWorkFlow.Checked);
                    }
                    else
                    {
                        // A blank path ends the dialog as erNoFileName without exporting anything.
                        ExportState = ExportResult.erNoFileName;
                        FExportObj = null;
                        Close();
                        return;
                    }

                    if (FExportObj == null) return;

                    // Unboxing SelectedValue straight to int only works if int is VersionEnum's
                    // underlying type.
                    var wAxisvers = (int)cbAxisVersion.SelectedValue;

                    FExportObj.VersionInfo.FromInt(wAxisvers);

                    GetSelectedCategories();
                    // Supports and loads are switched off whatever the tree shows; only the
                    // categories from GetSelectedCategories are passed to Export.
                    FExportObj.ExportSupportsToo = false;
                    FExportObj.ExportLoadsToo = false;

                    var loadSpecDone = false;
                    // Seven main steps are planned for an export; IncMainProgress clamps any extra
                    // steps.
                    pbMain.Maximum = 7;
                    pbMain.Value = 0;
                    pbMain.Visible = true;
                    pbActual.Value = 0;
                    pbActual.Visible = true;

                    if (FExportObj.Export(_fSelectedCategories, ref loadSpecDone))
                    {
                        // When Export sets loadSpecDone, success is neither logged nor announced
                        // here, but the form still closes below.
                        if (!loadSpecDone)
                        {
                            Log.Info("Exporting data succeeded");
                            MessageBox.Show("Exporting data succeeded", "Info", MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                            Close();
                        }
                    }
                    else
                    {
                        Log.Warning("Exporting data failed or stopped by user");
                        MessageBox.Show("Exporting data failed or stopped by user", "Error", MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }

                    pbMain.Visible = false;
                    pbActual.Visible = false;


                    Close();
                }
                else // Import tab
                {
                    // FImportObj exists only once a file has been chosen in btnImportFile_Click,
                    // even if its pre-read failed. Without it the import ends as erNoFileName.
                    if (FImportObj == null)
                    {
                        ImportState = ImportResult.erNoFileName;
                        ImportHappened = false;
                        Close();
                        return;
                    }

                    wLog = new FileLogger(tbImportFile.Text.Trim() + ".log", Logger.Main);
                    Log.Info("AxisVM to Revit inteface version:" + wVersion);

                    ImportHappened = true;

                    // Fourteen main steps are planned for an import; IncMainProgress clamps any
                    // excess.
                    pbMain.Maximum = 14;
                    pbMain.Value = 0;
                    pbMain.Visible = true;
                    pbActual.Value = 0;
                    pbActual.Visible = true;

                    if (FImportObj.Read())
                    {
                        IncMainProgress(); // 5
                        // Unlike FillSettingsRec, this defaults to CreateNew and tests Refresh
                        // explicitly. So with neither Overwrite nor Refresh checked, the result
                        // here is CreateNew, while FillSettingsRec would give Refresh.
                        var wImportType = eImportType.EimpCreateNew;
                        if (rbOverWriteImp.Checked)
                            wImportType = eImportType.EimpOverWrite;
                        else if (rbRefreshImp.Checked)
                            wImportType = eImportType.EimpRefresh;

                        if (FImportObj.PushToRevit(wImportType))
                        {                            
                            // The workflow steps stop at the first false result. Only a
                            // workflow-compatible file whose parameters were injected into the
                            // project gets workflow GUIDs on its new elements, and Refresh imports
                            // never do. The finally block restores the shared-parameter file even
                            // if one of these steps throws.
                            try
                            {
                                if (FImportObj.FProjectInfo.WorkFlowCompatible 
                                    && FImportObj.WorkFlow.TryToInjectWorkFlowParamsToProject()
                                    && FImportObj.WorkFlow.TryToInjectProjectParameters())
                                {
                                    if (wImportType != eImportType.EimpRefresh)
                                    {
                                        FImportObj.WorkFlow.SetNewElemenetsWorkFlowGuid();
                                    }
                                }
                            }
                            finally
                            {
                                FImportObj.WorkFlow.RestoreFormerSharedParamsFile();
                            }
                            Log.Info("Importing data succeeded");
                        }
                        else
                        {
                            // A failed push is recorded as erProjectPreparation and goes to the
                            // log only; no message box is shown.
                            ImportState = ImportResult.erProjectPreparation;
                            var wMsg = "Importing data failed";
                            Log.Info(wMsg);
                        }
                    }
                    else
                    {
                        ImportState = ImportResult.erPreReadError;
                        Log.Warning("Reading import file failed");
                    }

                    Close();
                    Log.Info("Importing finished.");
                    pbMain.Visible = false;
                    pbActual.Visible = false;
                }
            }
            catch (Exception ex)
            {
                // Whichever tab was active, any exception is logged and sets ImportState to
                // erUnkownError; an existing export object gets the same status.
                Log.Exception("OkButton_Click", ex);
                ImportState = ImportResult.erUnkownError;
                if (FExportObj != null) FExportObj.ExportStatus = ExportResult.erUnkownError;
            }
            finally
            {
                wLog?.Close();
            }
        }

        private void treeView1_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // Gray marks categories with no elements in the model, and such nodes cannot be
            // checked.
            if (Color.Gray == e.Node.ForeColor) e.Cancel = true;
        }

        /// <summary>
        /// This only records why the dialog ended. The closing itself comes from the Cancel
        /// DialogResult that InitializeComponent sets on the button.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab == tabExport && tabExport.Enabled)
                ExportState = ExportResult.erUserStopAtMain;
            else
                ImportState = ImportResult.erSimpleExit;
        }

        /// <summary>
        /// Stores the chosen LocId, switches the thread's UI culture so the strings resources
        /// follow it, relabels the form and saves the preference. ResetBindings makes the combo
        /// re-read the bound list, so the matching entry is reselected with _creating raised, which
        /// keeps this handler from running again.
        /// </summary>
        private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_creating) return;

            var rec = cbLanguage.SelectedItem as LanguageData;

            if (rec != null)
                _revitCommandIntf.PrefLanguage = rec.LocId;

            Thread.CurrentThread.CurrentUICulture = new CultureInfo(_revitCommandIntf.PrefLanguage);

            SetCaptions();
            Command.WritePrefLanguage(_revitCommandIntf.PrefLanguage);
            _creating = true;
            _revitCommandIntf.Languages.ResetBindings();
            foreach (var item in cbLanguage.Items)
            {
                var rec2 = item as LanguageData;
                if (rec2 != null && rec2.LocId != _revitCommandIntf.PrefLanguage) continue;
                cbLanguage.SelectedItem = item;
                break;
            }
            _creating = false;
        }

        /// <summary>
        /// Builds a fresh ImportFromAxis from the chosen file and the import tolerance, passing
        /// import-only mode as !tabExport.Enabled, then pre-reads it to fill the preview image and
        /// labels. A pre-read exception is logged and leaves ImportState unchanged.
        /// </summary>
        private void btnImportFile_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() != DialogResult.OK) return;

            tbImportFile.Text = openFileDialog1.FileName;
            if (tbImportFile.Text.Trim() != "")
            {
                using (var wLog = new FileLogger(tbImportFile.Text.Trim() + ".log", Logger.Main))
                {
                    var wTolStr = tbEdTolImp.Text.Trim();
                    double wTol;
                    if (double.TryParse(wTolStr, out var result))
                        wTol = result;
                    else
                        wTol = 0.00001;

                    FImportObj = new ImportFromAxis(_mCommandData, _revitCommandIntf, _mActiveDocument, tbImportFile.Text.Trim(), wTol, this,
                        !tabExport.Enabled, FdefSupportParameters);
                    // While _creating is set, tvImport_BeforeCheck allows even gray nodes to be
                    // checked and tvImport_AfterCheck does not cascade, so check states set during
                    // the pre-read stay as set.
                    _creating = true;
                    try
                    {

                        if (FImportObj.PreRead())
                        {
                            pbImp.Image = FImportObj.PreviewImage;
                            // An empty value from the file leaves the label's previous text in
                            // place.
                            if (FImportObj.Project != "")
                                lbProjectValue.Text = FImportObj.Project;
                            if (FImportObj.Designer != "")
                                lbDesignerValue.Text = FImportObj.Designer;
                            if (FImportObj.Comment != "")
                                lbAnnotationValue.Text = FImportObj.Comment;
                        }
                        else
                            ImportState = ImportResult.erPreReadError;
                    }
                    catch (Exception ex)
                    {
                        Log.Exception("btnImportFile_Click", ex);
                    }
                    finally
                    {
                        _creating = false;
                    }
                }

                return;
            }
            else
                ImportState = ImportResult.erNoFileName;

            FImportObj = null;
            Close();
        }

        /// <summary>
        /// Each edit pushes the parsed tolerance into an existing import object, with 0.00001 for
        /// text that does not parse, for example while the box is momentarily empty. Edits made
        /// before a file is chosen are read when the object is created.
        /// </summary>
        private void tbEdTolImp_TextChanged(object sender, EventArgs e)
        {
            if (FImportObj == null) return;

            var wTolStr = tbEdTolImp.Text.Trim();
            double wTol;
            if (double.TryParse(wTolStr, out var result))
                wTol = result;
            else
                wTol = 0.00001;

            FImportObj.Epsilon = wTol;
        }

        /// <summary>
        /// Gives other code access to the import tree so it can fill the tree.
        /// </summary>
        public TreeView ImportTreeView => tvImport;

        private void tvImport_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            if (_creating)
                return;

            if (Color.Gray == e.Node.ForeColor) e.Cancel = true;
        }

        /// <summary>
        /// Copies a parent's check state to its direct children that are not gray. Each child's own
        /// AfterCheck then cascades further, so the whole non-gray subtree follows.
        /// </summary>
        private void tvImport_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (_creating) return;
            var node = e.Node;
            if (node.Nodes.Count <= 0) return;
            foreach (var node1 in node.Nodes.Cast<TreeNode>().Where(node1 => node1.ForeColor != Color.Gray))
                node1.Checked = node.Checked;
        }

        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Keeps the disabled export tab from being selected, as in import-only mode.
            if (e.TabPage == tabExport && !tabExport.Enabled) e.Cancel = true;
        }

        private void MyMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Support parameters are saved on every close, whatever the result. A Cancel result
            // counts as no import having happened.
            FdefSupportParameters.SaveToFile();
            if (DialogResult == DialogResult.Cancel) ImportHappened = false;
        }

        private void btnSupportParams_Click(object sender, EventArgs e)
        {
            var f = new DefaultSupportParamsForm(FdefSupportParameters);
            // Only OK replaces the parameters, which are rebuilt from the dialog's OrigData.
            if (f.ShowDialog() == DialogResult.OK) FdefSupportParameters = DefaultSupportParameters.LoadFrom(f.OrigData);
        }

        private void cbOnlySelected_CheckedChanged(object sender, EventArgs e)
        {
            OnlySelected = cbOnlySelected.Checked;
        }

        private void button3_Click(object sender, EventArgs e)
        {
            var form = new MaterialRecognitionForm(AxisVmOnlineDatabase);
            form.ShowDialog();
        }

        private void button4_Click(object sender, EventArgs e)
        {

            Log.Info("Calling the Section Mapping Service with preference setting mode");
            // The boolean result only decides which line is logged.
            var wasUpdated = _sectionMappingService.EditSavedMappingPreferences();
            if (!wasUpdated)
            {
                Log.Info("User cancelled section mapping process.");
                return;
            }
            Log.Info("User finished section mapping process. Preferences were updated.");
        }

        private void cbAxisVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps AxisMaterials' supported standards in line with the chosen version. This can
            // also fire while FillVersionCombo binds the list.
            AxisMaterials.FillSupportedStandards((VersionEnum)cbAxisVersion.SelectedValue);
        }

        private void TvImport_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }

        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region Public Fields

        /// <summary>
        /// OkButton_Click sets this for exports; btnImportFile_Click replaces FImportObj on each
        /// file choice and clears it for a blank name.
        /// </summary>
        public ExportToAxis FExportObj;
        public ImportFromAxis FImportObj;
        
        public AxisVmOnlineDatabase AxisVmOnlineDatabase;
        
        #endregion

        #region Private Fields

        private readonly Command _revitCommandIntf;
        private readonly ExternalCommandData _mCommandData;
        private readonly UIDocument _mActiveDocument;

        /// <summary>
        /// Outcome fields: seeded from the constructor arguments and overwritten on cancel, a
        /// missing file name, failures or exceptions.
        /// </summary>
        public ExportResult ExportState;

        public ImportResult ImportState;
        private readonly ISectionMappingService _sectionMappingService;

        /// <summary>
        /// Filled by GetSelectedCategories just before Export is called.
        /// </summary>
        private BuiltInCategory[] _fSelectedCategories;
        /// <summary>
        /// Record the Supports and Loads nodes that FillTreeData enabled.
        /// </summary>
        private TreeNode _supportNode;
        private TreeNode _loadNode;
        /// <summary>
        /// True while the form changes controls itself. The language handler and the tvImport check
        /// handlers step aside while it is set.
        /// </summary>
        private bool _creating;
        /// <summary>
        /// Set when an import starts or the form runs import-only; cleared for a missing import
        /// file and on a Cancel close.
        /// </summary>
        public bool ImportHappened;
        /// <summary>
        /// Loaded in the constructor, replaced by btnSupportParams_Click, saved on closing, and
        /// handed to each new ImportFromAxis.
        /// </summary>
        public DefaultSupportParameters FdefSupportParameters;
        public bool OnlySelected;

        #endregion

        #region Windows Form Designer generated code

        private IContainer components;
        private Button CloseButton;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private TreeView treeView1;
        private Button OkButton;
        private SaveFileDialog saveFileDialog1;
        private ToolTip toolTip1;
        private GroupBox gbLanguage;
        private ComboBox cbLanguage;
        private GroupBox gbImportSettings;
        private GroupBox gbTol;
        private TextBox edTol;
        private Label label6;
        private ProgressBar pbMain;
        private ProgressBar pbActual;
        private TabControl tabControl1;
        private TabPage tabExport;
        private TabPage tabImport;
        private GroupBox gbImport;
        private Panel panel2;
        private Button btnImportFile;
        private TextBox tbImportFile;
        private Label label4;
        private GroupBox groupBox3;
        private GroupBox groupBox4;
        private PictureBox pbImp;
        private GroupBox groupBox9;
        private TextBox tbEdTolImp;
        private Label label11;
        private GroupBox groupBox11;
        private RadioButton rbRefreshImp;
        private RadioButton rbOverWriteImp;
        private TreeView tvImport;
        private OpenFileDialog openFileDialog1;
        private Label lbAnnotationValue;
        private Label label10;
        private Label lbDesignerValue;
        private Label label8;
        private Label lbProjectValue;
        private Label lbProject;
        private RadioButton rbCreateNew;
        private Button btnSupportParams;
        private CheckBox cbOnlySelected;
        private Button button3;
        private Button button4;
        private Label label7;
        private GroupBox gbWorkFlow;
        private CheckBox cbWorkFlow;
        private PictureBox pictureBox1;
        private Label label9;
        private ComboBox cbAxisVersion;
        private Panel panel1;
        private Button button2;
        private TextBox tbExportFile;
        private Label label1;
        private CheckBox cbLogDetail;

        /// <summary>
        /// Control texts applied here from resources are overwritten by SetCaptions. Both trees
        /// start with a single root loaded from resources, and FillTreeData rebuilds the export
        /// tree.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MyMainForm));
            this.CloseButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.tbExportFile = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbAxisVersion = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.gbWorkFlow = new System.Windows.Forms.GroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cbWorkFlow = new System.Windows.Forms.CheckBox();
            this.cbOnlySelected = new System.Windows.Forms.CheckBox();
            this.gbImportSettings = new System.Windows.Forms.GroupBox();
            this.gbTol = new System.Windows.Forms.GroupBox();
            this.edTol = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.OkButton = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.gbLanguage = new System.Windows.Forms.GroupBox();
            this.cbLogDetail = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.pbMain = new System.Windows.Forms.ProgressBar();
            this.pbActual = new System.Windows.Forms.ProgressBar();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabExport = new System.Windows.Forms.TabPage();
            this.tabImport = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnSupportParams = new System.Windows.Forms.Button();
            this.lbAnnotationValue = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.lbDesignerValue = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lbProjectValue = new System.Windows.Forms.Label();
            this.lbProject = new System.Windows.Forms.Label();
            this.pbImp = new System.Windows.Forms.PictureBox();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.tbEdTolImp = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.rbCreateNew = new System.Windows.Forms.RadioButton();
            this.rbRefreshImp = new System.Windows.Forms.RadioButton();
            this.rbOverWriteImp = new System.Windows.Forms.RadioButton();
            this.tvImport = new System.Windows.Forms.TreeView();
            this.gbImport = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnImportFile = new System.Windows.Forms.Button();
            this.tbImportFile = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbWorkFlow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.gbImportSettings.SuspendLayout();
            this.gbTol.SuspendLayout();
            this.gbLanguage.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabExport.SuspendLayout();
            this.tabImport.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbImp)).BeginInit();
            this.groupBox9.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.gbImport.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // CloseButton
            // 
            resources.ApplyResources(this.CloseButton, "CloseButton");
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.cbAxisVersion);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.tbExportFile);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Name = "panel1";
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Image = global::RevitApiDLL.Properties.Resources.folder;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // tbExportFile
            // 
            resources.ApplyResources(this.tbExportFile, "tbExportFile");
            this.tbExportFile.Name = "tbExportFile";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbAxisVersion
            // 
            this.cbAxisVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbAxisVersion, "cbAxisVersion");
            this.cbAxisVersion.FormattingEnabled = true;
            this.cbAxisVersion.Items.AddRange(new object[] {
            resources.GetString("cbAxisVersion.Items")});
            this.cbAxisVersion.Name = "cbAxisVersion";
            this.cbAxisVersion.Sorted = true;
            this.cbAxisVersion.SelectedIndexChanged += new System.EventHandler(this.cbAxisVersion_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.gbWorkFlow);
            this.groupBox2.Controls.Add(this.cbOnlySelected);
            this.groupBox2.Controls.Add(this.gbImportSettings);
            this.groupBox2.Controls.Add(this.treeView1);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // gbWorkFlow
            // 
            this.gbWorkFlow.Controls.Add(this.pictureBox1);
            this.gbWorkFlow.Controls.Add(this.cbWorkFlow);
            resources.ApplyResources(this.gbWorkFlow, "gbWorkFlow");
            this.gbWorkFlow.Name = "gbWorkFlow";
            this.gbWorkFlow.TabStop = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
            // 
            // cbWorkFlow
            // 
            resources.ApplyResources(this.cbWorkFlow, "cbWorkFlow");
            this.cbWorkFlow.Name = "cbWorkFlow";
            this.cbWorkFlow.UseVisualStyleBackColor = true;
            // 
            // cbOnlySelected
            // 
            resources.ApplyResources(this.cbOnlySelected, "cbOnlySelected");
            this.cbOnlySelected.Name = "cbOnlySelected";
            this.cbOnlySelected.UseVisualStyleBackColor = true;
            this.cbOnlySelected.CheckedChanged += new System.EventHandler(this.cbOnlySelected_CheckedChanged);
            // 
            // gbImportSettings
            // 
            resources.ApplyResources(this.gbImportSettings, "gbImportSettings");
            this.gbImportSettings.Controls.Add(this.gbTol);
            this.gbImportSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbImportSettings.Name = "gbImportSettings";
            this.gbImportSettings.TabStop = false;
            // 
            // gbTol
            // 
            this.gbTol.Controls.Add(this.edTol);
            this.gbTol.Controls.Add(this.label6);
            this.gbTol.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.gbTol, "gbTol");
            this.gbTol.Name = "gbTol";
            this.gbTol.TabStop = false;
            // 
            // edTol
            // 
            resources.ApplyResources(this.edTol, "edTol");
            this.edTol.Name = "edTol";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // treeView1
            // 
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.CheckBoxes = true;
            this.treeView1.Name = "treeView1";
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeView1.Nodes")))});
            this.treeView1.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCheck);
            // 
            // OkButton
            // 
            resources.ApplyResources(this.OkButton, "OkButton");
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Name = "OkButton";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // saveFileDialog1
            // 
            resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
            this.saveFileDialog1.RestoreDirectory = true;
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.InitialDelay = 1000;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ShowAlways = true;
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.Image = global::RevitApiDLL.Properties.Resources.layers;
            this.button3.Name = "button3";
            this.toolTip1.SetToolTip(this.button3, resources.GetString("button3.ToolTip"));
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button4
            // 
            resources.ApplyResources(this.button4, "button4");
            this.button4.Image = global::RevitApiDLL.Properties.Resources.section;
            this.button4.Name = "button4";
            this.toolTip1.SetToolTip(this.button4, resources.GetString("button4.ToolTip"));
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // gbLanguage
            // 
            resources.ApplyResources(this.gbLanguage, "gbLanguage");
            this.gbLanguage.Controls.Add(this.cbLogDetail);
            this.gbLanguage.Controls.Add(this.button4);
            this.gbLanguage.Controls.Add(this.label7);
            this.gbLanguage.Controls.Add(this.button3);
            this.gbLanguage.Controls.Add(this.cbLanguage);
            this.gbLanguage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbLanguage.Name = "gbLanguage";
            this.gbLanguage.TabStop = false;
            // 
            // cbLogDetail
            // 
            resources.ApplyResources(this.cbLogDetail, "cbLogDetail");
            this.cbLogDetail.Name = "cbLogDetail";
            this.cbLogDetail.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // cbLanguage
            // 
            resources.ApplyResources(this.cbLanguage, "cbLanguage");
            this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguage.FormattingEnabled = true;
            this.cbLanguage.Items.AddRange(new object[] {
            resources.GetString("cbLanguage.Items"),
            resources.GetString("cbLanguage.Items1"),
            resources.GetString("cbLanguage.Items2"),
            resources.GetString("cbLanguage.Items3"),
            resources.GetString("cbLanguage.Items4")});
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Sorted = true;
            this.cbLanguage.SelectedIndexChanged += new System.EventHandler(this.cbLanguage_SelectedIndexChanged);
            // 
            // pbMain
            // 
            resources.ApplyResources(this.pbMain, "pbMain");
            this.pbMain.Name = "pbMain";
            // 
            // pbActual
            // 
            resources.ApplyResources(this.pbActual, "pbActual");
            this.pbActual.Name = "pbActual";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabExport);
            this.tabControl1.Controls.Add(this.tabImport);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Selecting);
            // 
            // tabExport
            // 
            this.tabExport.Controls.Add(this.groupBox1);
            this.tabExport.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.tabExport, "tabExport");
            this.tabExport.Name = "tabExport";
            this.tabExport.UseVisualStyleBackColor = true;
            // 
            // tabImport
            // 
            this.tabImport.Controls.Add(this.groupBox3);
            this.tabImport.Controls.Add(this.gbImport);
            resources.ApplyResources(this.tabImport, "tabImport");
            this.tabImport.Name = "tabImport";
            this.tabImport.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.groupBox4);
            this.groupBox3.Controls.Add(this.tvImport);
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.btnSupportParams);
            this.groupBox4.Controls.Add(this.lbAnnotationValue);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Controls.Add(this.lbDesignerValue);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Controls.Add(this.lbProjectValue);
            this.groupBox4.Controls.Add(this.lbProject);
            this.groupBox4.Controls.Add(this.pbImp);
            this.groupBox4.Controls.Add(this.groupBox9);
            this.groupBox4.Controls.Add(this.groupBox11);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // btnSupportParams
            // 
            resources.ApplyResources(this.btnSupportParams, "btnSupportParams");
            this.btnSupportParams.Name = "btnSupportParams";
            this.btnSupportParams.UseVisualStyleBackColor = true;
            this.btnSupportParams.Click += new System.EventHandler(this.btnSupportParams_Click);
            // 
            // lbAnnotationValue
            // 
            resources.ApplyResources(this.lbAnnotationValue, "lbAnnotationValue");
            this.lbAnnotationValue.AutoEllipsis = true;
            this.lbAnnotationValue.Name = "lbAnnotationValue";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // lbDesignerValue
            // 
            resources.ApplyResources(this.lbDesignerValue, "lbDesignerValue");
            this.lbDesignerValue.AutoEllipsis = true;
            this.lbDesignerValue.Name = "lbDesignerValue";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // lbProjectValue
            // 
            resources.ApplyResources(this.lbProjectValue, "lbProjectValue");
            this.lbProjectValue.AutoEllipsis = true;
            this.lbProjectValue.Name = "lbProjectValue";
            // 
            // lbProject
            // 
            resources.ApplyResources(this.lbProject, "lbProject");
            this.lbProject.Name = "lbProject";
            // 
            // pbImp
            // 
            resources.ApplyResources(this.pbImp, "pbImp");
            this.pbImp.BackColor = System.Drawing.Color.Transparent;
            this.pbImp.Name = "pbImp";
            this.pbImp.TabStop = false;
            // 
            // groupBox9
            // 
            resources.ApplyResources(this.groupBox9, "groupBox9");
            this.groupBox9.Controls.Add(this.tbEdTolImp);
            this.groupBox9.Controls.Add(this.label11);
            this.groupBox9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.TabStop = false;
            // 
            // tbEdTolImp
            // 
            resources.ApplyResources(this.tbEdTolImp, "tbEdTolImp");
            this.tbEdTolImp.Name = "tbEdTolImp";
            this.tbEdTolImp.TextChanged += new System.EventHandler(this.tbEdTolImp_TextChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // groupBox11
            // 
            resources.ApplyResources(this.groupBox11, "groupBox11");
            this.groupBox11.Controls.Add(this.rbCreateNew);
            this.groupBox11.Controls.Add(this.rbRefreshImp);
            this.groupBox11.Controls.Add(this.rbOverWriteImp);
            this.groupBox11.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.TabStop = false;
            // 
            // rbCreateNew
            // 
            resources.ApplyResources(this.rbCreateNew, "rbCreateNew");
            this.rbCreateNew.Checked = true;
            this.rbCreateNew.Name = "rbCreateNew";
            this.rbCreateNew.TabStop = true;
            this.rbCreateNew.UseVisualStyleBackColor = true;
            // 
            // rbRefreshImp
            // 
            resources.ApplyResources(this.rbRefreshImp, "rbRefreshImp");
            this.rbRefreshImp.Name = "rbRefreshImp";
            this.rbRefreshImp.UseVisualStyleBackColor = true;
            // 
            // rbOverWriteImp
            // 
            resources.ApplyResources(this.rbOverWriteImp, "rbOverWriteImp");
            this.rbOverWriteImp.Name = "rbOverWriteImp";
            this.rbOverWriteImp.UseVisualStyleBackColor = true;
            // 
            // tvImport
            // 
            resources.ApplyResources(this.tvImport, "tvImport");
            this.tvImport.CheckBoxes = true;
            this.tvImport.Name = "tvImport";
            this.tvImport.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tvImport.Nodes")))});
            this.tvImport.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvImport_BeforeCheck);
            this.tvImport.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvImport_AfterCheck);
            this.tvImport.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TvImport_AfterSelect);
            // 
            // gbImport
            // 
            resources.ApplyResources(this.gbImport, "gbImport");
            this.gbImport.Controls.Add(this.panel2);
            this.gbImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbImport.Name = "gbImport";
            this.gbImport.TabStop = false;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.btnImportFile);
            this.panel2.Controls.Add(this.tbImportFile);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Name = "panel2";
            // 
            // btnImportFile
            // 
            resources.ApplyResources(this.btnImportFile, "btnImportFile");
            this.btnImportFile.Image = global::RevitApiDLL.Properties.Resources.folder;
            this.btnImportFile.Name = "btnImportFile";
            this.btnImportFile.UseVisualStyleBackColor = true;
            this.btnImportFile.Click += new System.EventHandler(this.btnImportFile_Click);
            // 
            // tbImportFile
            // 
            resources.ApplyResources(this.tbImportFile, "tbImportFile");
            this.tbImportFile.Name = "tbImportFile";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // openFileDialog1
            // 
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            this.openFileDialog1.RestoreDirectory = true;
            // 
            // MyMainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.pbActual);
            this.Controls.Add(this.pbMain);
            this.Controls.Add(this.gbLanguage);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.CloseButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "MyMainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MyMainForm_FormClosing);
            this.Load += new System.EventHandler(this.MyMainForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gbWorkFlow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.gbImportSettings.ResumeLayout(false);
            this.gbTol.ResumeLayout(false);
            this.gbTol.PerformLayout();
            this.gbLanguage.ResumeLayout(false);
            this.gbLanguage.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabExport.ResumeLayout(false);
            this.tabImport.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbImp)).EndInit();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.gbImport.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Pairs an enum value with its display text for binding. The lower-case property names are
        /// the ValueMember and DisplayMember strings used by FillVersionCombo, so renaming them
        /// breaks that binding.
        /// </summary>
        internal class EnumItem<TEnumType, TStrType>
            where TEnumType : Enum
        {
            #region Constructors

            public EnumItem(TEnumType enumType, TStrType enumName)
            {
                this.enumType = enumType;
                this.enumName = enumName;
            }

            #endregion

            #region Public Properties

            public TEnumType enumType { get; }

            public TStrType enumName { get; set; }

            #endregion
        }
    }
}
