/*
 * Provides a dialog for choosing how each material-recognition entry is resolved: automatically,
 * or by a material picked from the online material library. Feltoltes fills the entry list and
 * both filter combos from a MaterialRecognitionData instance. Selecting an entry syncs the radio
 * buttons and filters to it, and filter changes refill the material combo through FillMaterialsOf.
 * The shared _fLoading flag keeps combo changes made by code from reaching the user-edit handlers.
 * Edits are written straight into the entries; Shown calls SaveToTemp, and closing calls SaveData
 * on OK and LoadFromTemp otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace RevitApiDLL
{
    public partial class MaterialRecognitionForm : System.Windows.Forms.Form
    {
        private static readonly Logger Log = Logger.GetChannel("MaterialRecognitionForm", eLogLevel.Debug);
        /// <summary>
        /// Materials behind the current contents of cbMaterials, kept in the same order so a combo
        /// position can be mapped back to an AxisMaterial.
        /// </summary>
        IEnumerable<AxisMaterial> _filteredmats;
        private readonly RevitApiDLL.MaterialRepository.AxisVmOnlineDatabase _axisVmOnlineDatabase;

        /// <summary>
        /// Indicates that form is loading data and reacting to changes of these data should be disabled.
        /// </summary>
        private bool _fLoading = true;

        /// <summary>
        /// Holds the recognition entries being edited; list items and handlers address entries by
        /// their position in its List.
        /// </summary>
        private readonly MaterialRecognitionData _recognitionData;

        /// <summary>
        /// Order matters here: controls must exist before SetCaptions, and the binding lists and
        /// _recognitionData must exist before Feltoltes fills them.
        /// </summary>
        public MaterialRecognitionForm(RevitApiDLL.MaterialRepository.AxisVmOnlineDatabase axisVmOnlineDatabase)
        {
            _axisVmOnlineDatabase = axisVmOnlineDatabase;
            InitializeComponent();
            SetCaptions();
            InitializeDataSources();
            _recognitionData = new MaterialRecognitionData();
            Feltoltes();
        }

        private void InitializeDataSources()
        {
            // Initialize BindingListt sources
            materialStandardsSource = new System.ComponentModel.BindingList<KeyValuePair<int, string>>();
            materialTypesSource = new System.ComponentModel.BindingList<KeyValuePair<int, string>>();
            materialsSource = new System.ComponentModel.BindingList<string>();

            // Bind data to UI components
            cbMaterialStandardFilter.DataSource = materialStandardsSource;
            // Key is the bound value, so SelectedValue yields the int key (-1 for no filter) that
            // the handlers cast and pass to FillMaterialsOf.
            cbMaterialStandardFilter.DisplayMember = "Value";
            cbMaterialStandardFilter.ValueMember = "Key";

            cbMaterialTypeFilter.DataSource = materialTypesSource;
            cbMaterialTypeFilter.DisplayMember = "Value";
            cbMaterialTypeFilter.ValueMember = "Key";

            // Plain strings with no ValueMember; a selection is resolved through its index into
            // _filteredmats, not through its text.
            cbMaterials.DataSource = materialsSource;
        }

        private void SetCaptions()
        {
            button2.Text = RevitApiDLL.Resources.strings.Cancel;
            Text = RevitApiDLL.Resources.strings.MatRecogPrefs;
            // Column 0 holds the running number, column 1 the material name.
            lvMatRecognitions.Columns[1].Text = RevitApiDLL.Resources.strings.MaterialName;
            gbRecognition.Text = RevitApiDLL.Resources.strings.RecognitionTypes;
            rbAutomatic.Text = RevitApiDLL.Resources.strings.Automatic;
            rbUser.Text = RevitApiDLL.Resources.strings.FromAxisMatLib;
            gbAxisLibrary.Text = RevitApiDLL.Resources.strings.AxisMatLib;
            lbStandard.Text = RevitApiDLL.Resources.strings.Standard;
            label1.Text = RevitApiDLL.Resources.strings.MaterialType;
            label2.Text = RevitApiDLL.Resources.strings.Materials;
            btnDeleteAll.Text = RevitApiDLL.Resources.strings.DeleteAllPrefs;
        }
        /// <summary>
        /// Fill items on the form from previous data. 
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        void Feltoltes()
        {
            // Raised for the whole refill so that setting the filter indices below does not run
            // the combo handlers.
            _fLoading = true;
            try
            {
                // Cleared before BeginUpdate; the rows are then added in one batch.
                lvMatRecognitions.Items.Clear();
                lvMatRecognitions.BeginUpdate();
                try
                {
                    // Add recognition prefs
                    int index = 0;
                    foreach (var matRecognition in _recognitionData.List)
                    {
                        // Numbering starts at 0 and matches the Tag set below.
                        var lvItem = lvMatRecognitions.Items.Add(index.ToString()); // numbering

                        lvItem.SubItems.Add(matRecognition.RevitName);
                        // Recognition type
                        switch (matRecognition.Type)
                        {
                            // Image 0 is the automatic icon and 1 the user icon in imageList1; any
                            // other type keeps the item's default image.
                            case MaterialRecognitionType.Auto: lvItem.ImageIndex = 0; break;
                            case MaterialRecognitionType.User: lvItem.ImageIndex = 1; break;
                        }

                        // Tag stores the entry's position in _recognitionData.List, which every
                        // handler uses to find the entry.
                        lvItem.Tag = index++;
                    }
                }
                finally
                {
                    lvMatRecognitions.EndUpdate();
                }

                // Material standards
                FillMaterialStandards();
                // Material types
                FillMaterialTypes();
                // both filters start on "No filter" (a bound combo may start unselected)
                cbMaterialStandardFilter.SelectedIndex = 0;
                // Index 0 in both combos is the "No filter" item with key -1, matching the
                // unfiltered fill below.
                cbMaterialTypeFilter.SelectedIndex = 0;
                // Materials with no filtering
                FillMaterialsOf(-1, -1);
            }
            finally
            {
                // Cleared even when a fill throws, so the handlers are not left disabled.
                _fLoading = false;
            }
        }

        // Data sources for binding
        BindingList<KeyValuePair<int, string>> materialStandardsSource;
        /// <summary>
        /// Keys are positions in AxisMaterials.MaterialTypeNames, with -1 for no filter.
        /// </summary>
        BindingList<KeyValuePair<int, string>> materialTypesSource;
        BindingList<string> materialsSource; // Names of materials

        void FillMaterialStandards()
        {
            try
            {
                // Suspends per-item notifications so the bound combo refreshes once, via
                // ResetBindings in finally.
                materialStandardsSource.RaiseListChangedEvents = false;
                materialStandardsSource.Clear();

                // Add no filtering item
                materialStandardsSource.Add(new KeyValuePair<int, string>(-1, RevitApiDLL.Resources.strings.NoFilter));
                // Fill after no filtering item
                foreach (AxisStandard standard in AxisMaterials.supportedStandards)
                {
                    var standardTitle = AxisMaterials.GetStandardTitle(standard);
                    // The key is the enum value itself, not a list position, so selection must go
                    // through SelectedValue or a key lookup.
                    materialStandardsSource.Add(new KeyValuePair<int, string>((int)standard, standardTitle));
                }
            }
            catch (Exception e)
            {
                // Logs and rethrows; the finally block still re-enables notifications and
                // refreshes the combo.
                Log.Exception($"Error in {nameof(FillMaterialStandards)}", e);
                throw;
            }
            finally
            {
                materialStandardsSource.RaiseListChangedEvents = true;
                materialStandardsSource.ResetBindings();
            }
        }

        void FillMaterialTypes()
        {
            try
            {
                materialTypesSource.RaiseListChangedEvents = false;
                materialTypesSource.Clear();

                materialTypesSource.Add(new KeyValuePair<int, string>(-1, RevitApiDLL.Resources.strings.NoFilter));
                for (int i = 0; i < AxisMaterials.MaterialTypeNames.Count; i++)
                {
                    // FillMaterialsOf casts this key straight to AxisMaterialType, and selection
                    // sync builds it from TypeCode, so names must be in enum order.
                    materialTypesSource.Add(new KeyValuePair<int, string>(i, AxisMaterials.MaterialTypeNames[i]));
                }
            }
            catch (Exception e)
            {
                Log.Exception($"Error in {nameof(FillMaterialTypes)}", e);
                throw;
            }
            finally
            {
                materialTypesSource.RaiseListChangedEvents = true;
                materialTypesSource.ResetBindings();
            }
        }

        /// <summary>
        /// Both arguments are filter keys, with any negative value meaning no filter. For example,
        /// (3, -1) calls the standard-only overload with (AxisStandard)3, and (-1, -1) asks for
        /// every material.
        /// </summary>
        private void FillMaterialsOf(int standardIndex, int typeIndex)
        {
            // Get filtered data
            if (standardIndex >= 0 && typeIndex >= 0)
            {
                _filteredmats = _axisVmOnlineDatabase.AxisMaterialsProvider.GetMaterialsOf((AxisStandard)standardIndex, (AxisMaterialType)typeIndex);
            }
            else if (standardIndex >= 0 && typeIndex < 0)
            {
                _filteredmats = _axisVmOnlineDatabase.AxisMaterialsProvider.GetMaterialsOf((AxisStandard)standardIndex);
            }
            else if (standardIndex < 0 && typeIndex >= 0)
            {
                _filteredmats = _axisVmOnlineDatabase.AxisMaterialsProvider.GetMaterialsOf((AxisMaterialType)typeIndex);
            }
            else
            {
                _filteredmats = _axisVmOnlineDatabase.AxisMaterialsProvider.GetMaterialsOf();
            }

            try
            {
                materialsSource.RaiseListChangedEvents = false;
                materialsSource.Clear();

                // Materialized once so the emptiness check and the name fill use the same
                // sequence.
                var mats = _filteredmats.ToArray();
                if (mats.Any())
                {
                    cbMaterials.Enabled = true;
                    foreach (var mat in mats)
                    {
                        materialsSource.Add(mat.Name);
                    }
                }
                else
                {
                    // An empty result disables the combo rather than leaving an unusable empty
                    // list.
                    cbMaterials.Enabled = false;
                }
            }
            finally
            {
                materialsSource.RaiseListChangedEvents = true;
                // Restores notifications and pushes the refilled names to cbMaterials in one
                // refresh.
                materialsSource.ResetBindings();
            }
        }

        /// <summary>
        /// Syncs the right-hand panels to the single selected entry; with no selection, or a
        /// negative Tag, both group boxes are disabled.
        /// </summary>
        private void lvMatRecognitions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvMatRecognitions.SelectedItems.Count == 1)
            {
                var selectedItem = lvMatRecognitions.SelectedItems[0];
                int recoIndex = (int)selectedItem.Tag;
                
                if (recoIndex < 0)
                {
                    gbRecognition.Enabled = false;
                    gbAxisLibrary.Enabled = false;
                }
                else
                {
                    gbRecognition.Enabled = true;
                    var curReco = _recognitionData.List[recoIndex];
                    switch (curReco.Type)
                    {
                        case MaterialRecognitionType.Auto:
                            rbAutomatic.Checked = true;
                            rbUser.Checked = false;
                            // Automatic entries have no library material, so the filter group is
                            // disabled.
                            gbAxisLibrary.Enabled = false;
                            break;
                        case MaterialRecognitionType.User:
                            rbAutomatic.Checked = false;
                            rbUser.Checked = true;
                            gbAxisLibrary.Enabled = true;
                            if (curReco.AxisMaterial != null)
                            {
                                // Suppresses the combo handlers while the filters are set by code;
                                // otherwise a fallback selection below could overwrite the entry's
                                // AxisMaterial.
                                _fLoading = true;
                                try
                                {
                                    int recoIndexOfStandardsource =
                                        (int)curReco.AxisMaterial.Standard;
                                    var standardKeyPair = new KeyValuePair<int, string>(recoIndexOfStandardsource,
                                        AxisMaterials.GetStandardTitle((AxisStandard)recoIndexOfStandardsource));
                                    // The lookup matches only when both key and title equal the
                                    // pair added in FillMaterialStandards; with no match, "No
                                    // filter" (index 0) is selected.
                                    int standardIndex = materialStandardsSource.IndexOf(standardKeyPair);
                                    cbMaterialStandardFilter.SelectedIndex = standardIndex >= 0 ? standardIndex : 0;

                                    int recoIndexOfTypeSource = (int)curReco.AxisMaterial.TypeCode;
                                    var typeKeyPair = new KeyValuePair<int, string>(
                                        recoIndexOfTypeSource,
                                        recoIndexOfTypeSource < AxisMaterials.MaterialTypeNames.Count ? AxisMaterials.MaterialTypeNames[recoIndexOfTypeSource] : null);
                                    int typeIndex = materialTypesSource.IndexOf(typeKeyPair);
                                    cbMaterialTypeFilter.SelectedIndex = typeIndex >= 0 ? typeIndex : 0;

                                    // Refills the materials with the filters just chosen, so the
                                    // name lookup below searches the right subset.
                                    FillMaterialsOf((int)cbMaterialStandardFilter.SelectedValue, (int)cbMaterialTypeFilter.SelectedValue);

                                    var materialIndex = materialsSource.IndexOf(curReco.AxisMaterial.Name);
                                    // If the stored material is not in the filtered list, the
                                    // first item is shown (or none if empty), but the entry's
                                    // material stays unchanged.
                                    cbMaterials.SelectedIndex = materialIndex >= 0 ? materialIndex : (materialsSource.Count > 0 ? 0 : -1);
                                }
                                finally
                                {
                                    _fLoading = false;
                                }
                            }
                            break;
                    }
                }
            }
            else
            {
                // Zero selected items, including after the list is cleared, leaves both panels
                // disabled.
                gbRecognition.Enabled = false;
                gbAxisLibrary.Enabled = false;
            }
        }

        private void rbAutomatic_Click(object sender, EventArgs e)
        {
            if (lvMatRecognitions.SelectedIndices.Count != 1) return;
            // Get item at selected index 
            var lvItem = lvMatRecognitions.SelectedItems[0];
            // Get mat recognition
            int recoIndex = (int)lvItem.Tag;
            // Only entries that have a list position can be edited.
            if (recoIndex < 0) return;
            var curReco = _recognitionData.List[recoIndex];
            curReco.Type = MaterialRecognitionType.Auto;
            lvItem.ImageIndex = 0;

            // Disable filter buttons
            gbAxisLibrary.Enabled = false;
        }

        private void rbUser_Click(object sender, EventArgs e)
        {
            if (lvMatRecognitions.SelectedIndices.Count != 1) return;
            // Get item at selected index 
            var lvItem = lvMatRecognitions.SelectedItems[0];
            // Get mat recognition
            int recoIndex = (int)lvItem.Tag;
            if (recoIndex < 0) return;
            var curReco = _recognitionData.List[recoIndex];
            // No material is assigned here; the entry keeps its previous AxisMaterial until one is
            // picked in cbMaterials.
            curReco.Type = MaterialRecognitionType.User;
            lvItem.ImageIndex = 1;
            
            // Enable filter buttons
            gbAxisLibrary.Enabled = true;
        }

        private void cbStandard_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped while filters are being set by code; a user change refills the materials
            // using both current filter keys.
            if (_fLoading) return;
            FillMaterialsOf((int)cbMaterialStandardFilter.SelectedValue, (int)cbMaterialTypeFilter.SelectedValue);
        }

        private void cbMaterialTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_fLoading) return;
            FillMaterialsOf((int)cbMaterialStandardFilter.SelectedValue, (int)cbMaterialTypeFilter.SelectedValue);
        }

        private void cbMaterials_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changes from refills or selection sync must not reassign the entry's material.
            if (_fLoading) return;

            if (lvMatRecognitions.SelectedIndices.Count != 1) return;
            // Get item at selected index 
            var lvItem = lvMatRecognitions.SelectedItems[0];
            // Get mat recognition
            int recoIndex = (int)lvItem.Tag;
            if (recoIndex < 0) return;
            var curReco = _recognitionData.List[recoIndex];

            // Get filtered material
            var selectIndex = cbMaterials.SelectedIndex;
            // -1 means nothing is selected, as when the filtered list is empty.
            if (selectIndex < 0) return;
            // Relies on cbMaterials items being in the same order as _filteredmats, as
            // FillMaterialsOf adds them.
            AxisMaterial mat = _filteredmats.ElementAt(selectIndex);
            if (mat == null) return;
            // Set associated material
            curReco.AxisMaterial = mat;
        }

        private void MaterialRecognitionForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Edits were applied directly to the entries, so OK persists them and any other result
            // calls LoadFromTemp, the counterpart of the SaveToTemp call made when the form is
            // shown.
            if (DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                _recognitionData.SaveData();
            }
            else
            {
                _recognitionData.LoadFromTemp();
            }
        }

        private void btnDeleteAll_Click(object sender, EventArgs e)
        {
            Log.Info("User initiated DeleteAll operation");
            var result = System.Windows.Forms.MessageBox.Show(RevitApiDLL.Resources.strings.AreYouSure, "Info", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning);
            // Any answer other than Yes leaves the data untouched.
            if (result != System.Windows.Forms.DialogResult.Yes)
            {
                Log.Info("DeleteAll operation cancelled by user");
                return;
            }

            Log.Info("DeleteAll operation confirmed, clearing recognition data");
            _recognitionData.Clear();
            
            // Refresh UI to show empty state
            _fLoading = true;
            try
            {
                // Rebuilds the list and filters from the cleared data; list Tags restart at 0, so
                // positions stay consistent with _recognitionData.List.
                Feltoltes();
                Log.Info("DeleteAll operation completed successfully");
            }
            finally
            {
                _fLoading = false;
            }
        }

        private void MaterialRecognitionForm_Shown(object sender, EventArgs e)
        {
            // Runs once the form is first displayed, before the user can edit, so LoadFromTemp on
            // cancel has a state to return to.
            _recognitionData.SaveToTemp();
        }
    }
}
