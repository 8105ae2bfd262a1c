/*
 * Shows a dialog that lists exported Revit elements in two groups, those that have a material and
 * those that lack one, and lets the user assign a material to the selected rows. The material is
 * picked through standard and type filter combos. The constructor fills the category, standard and
 * type combos and the material list, then restores the previous combo selections from a JSON file;
 * every FormClosing writes them back. FillListView rebuilds the rows from Hasmats and Lackmats,
 * merging same-named elements into one row whose Tag holds all of them. The Apply button changes
 * those elements' materials, recomputes both sets and rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Form = System.Windows.Forms.Form;

namespace RevitApiDLL
{
    /// <summary>
    /// The dialog's result is read by its caller; OK is accepted only after the user confirms when
    /// elements still lack a material.
    /// </summary>
    public class MaterialSetting : Form
    {
        /// <summary>
        /// Serializable data container class for storing the settings of the form.
        /// </summary>
        [DataContract]
        internal class RMaterialFormSettings
        {
            // 0-maragad
            [DataMember]
            internal int rStandardCBIndex;
            // 0-maragad
            [DataMember]
            internal int rMatTypeCBIndex;
            /// <summary>
            /// Index into cbMaterials; it is restored only after the two filter combos have
            /// refilled that list.
            /// </summary>
            [DataMember]
            internal int rMaterialsCBIndex;

            /// <summary>
            /// Index 0 selects the NoFilter entry in the standard and type combos and the first
            /// listed material.
            /// </summary>
            internal void Init()
            {
                rStandardCBIndex = 0; // maradjon alapbol
                rMatTypeCBIndex = 0; // maradjon alapbol,
                rMaterialsCBIndex = 0;
                
            }

            /// <summary>
            /// File.Create overwrites any earlier file, so each save replaces the whole previous
            /// state with the three current DataMember fields.
            /// </summary>
            internal void SaveToJson(string fileName)
            {
                using (FileStream outs = File.Create(fileName, 1024))
                {
                    DataContractJsonSerializer lSer = new DataContractJsonSerializer(this.GetType());
                    lSer.WriteObject(outs, this);
                }
            }

            /// <summary>
            /// Gives an instance that has not been loaded from a file the first-entry selections.
            /// </summary>
            internal RMaterialFormSettings()
            {
                Init();
            }

        }

        /// <summary>
        /// Storing the states of the combobox-es visible on the form. Being persisted in the ApplicationData folder.
        /// </summary>
        RMaterialFormSettings _comboStates;
        /// <summary>
        /// Creating file name for serialization path and filename
        /// </summary>
        /// <returns></returns>
        static string CreateComboStatesFilename()
        {
            // The settings live in a fixed subfolder of the roaming application data folder, so
            // they persist between sessions for the same user.
            string lAppPath =
              Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AxisVM");
            // Creating the folder here lets SaveToJson call File.Create without a
            // missing-directory error; the call does nothing if the folder exists.
            Directory.CreateDirectory(lAppPath);
            string lFileName = Path.Combine(lAppPath, "MaterialSettingsForm.json");
            return lFileName;
        }
        /// <summary>
        /// Requires _comboStates to be non-null, because the serializer's type is taken from it.
        /// Each setter below raises its combo's SelectedIndexChanged handler, and the standard and
        /// type handlers refill cbMaterials. For that reason the materials index is applied last,
        /// against the refilled list.
        /// </summary>
        void LoadSettingsFromJson(string fileName)
        {
            using (FileStream ins = File.OpenRead(fileName))
            {
                DataContractJsonSerializer lSer = new DataContractJsonSerializer(_comboStates.GetType());
                ins.Position = 0;
                // An empty file leaves the default selections from the constructor in place.
                if (ins.Length <= 0)
                    return;
                _comboStates = (RMaterialFormSettings)lSer.ReadObject(ins);

                // initializing the form settings


                if (cbMaterialStandardFilter.Items.Count > _comboStates.rStandardCBIndex)
                    cbMaterialStandardFilter.SelectedIndex = _comboStates.rStandardCBIndex;

                // A stored -1 also passes this check and clears the selection. A stored index at
                // or above Count is ignored, which happens when the lists have become shorter.
                if (cbMaterialTypeFilter.Items.Count > _comboStates.rMatTypeCBIndex)
                    cbMaterialTypeFilter.SelectedIndex = _comboStates.rMatTypeCBIndex;

                // Example: with five filtered materials and a stored index of 7, the selection
                // stays at the first material set by FillMaterialsOf.
                if (cbMaterials.Items.Count > _comboStates.rMaterialsCBIndex)
                    cbMaterials.SelectedIndex = _comboStates.rMaterialsCBIndex;
            }

        }


        /// <summary>
        /// -1 matches no column, so the first click on any column header sorts that column
        /// ascending.
        /// </summary>
        private int _sortColumnIndex = -1;

        /// <summary>
        /// The buitInCategories for each available item type in Revit.
        /// </summary>
        private readonly BuiltInCategory[] _fAvailableCategories;

        /// <summary>
        /// Supplies the statical models, the preferred UI language and the materials provider used
        /// by FillMaterialsOf.
        /// </summary>
        private readonly ExportToAxis _exportObj;

        /// <summary>
        /// Elements listed in the first group; buttonApply_Click reassigns this to a query over the
        /// current models.
        /// </summary>
        public IEnumerable<ExportData> Hasmats;
        /// <summary>
        /// Elements listed in the second group with "--" as material; MaterialSetting_FormClosing
        /// checks it before accepting OK.
        /// </summary>
        public IEnumerable<ExportData> Lackmats;

        /// <summary>
        /// Holds the material names (readonly).
        /// </summary>
        private IEnumerable<AxisMaterial> _filteredmats;


        /// <summary>
        /// When loading the form filling the comboBoxSmth programmatically, we are using an indicator flag in order to make certain events unaffective.
        /// </summary>
        private readonly bool _fLoading;

        /// <summary>
        /// Saving the characteristics of every listitem(can be more element accessed with one material modification)
        /// </summary>
        internal class ListData
        {
            // itt elmentjük a listviewitemhez tartozó elementeket, hogy ha módosítani kell a materialt akkor ne kelljen újra felkutatni
            internal List<ElementData> Elements = new List<ElementData>();
        }


        /// <summary>
        /// The UI culture is set before InitializeComponent and SetCaptions, so both the designer
        /// resources and the localized strings use the preferred language.
        /// </summary>
        public MaterialSetting(ExportToAxis data, IEnumerable<ExportData> hasmats, IEnumerable<ExportData> lackmats)
        {
            _exportObj = data;
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(_exportObj.CommandInterFace.PrefLanguage);
            Hasmats = hasmats;
            Lackmats = lackmats;
            InitializeComponent();
            SetCaptions();

            // The HashSet holds each category once. Because the combo items are added in the same
            // enumeration order as the array, combo index i always maps to _fAvailableCategories[i
            // - 1].
            var elements = _exportObj.StaticalModels.Where(exportData => exportData is ElementData);
            var c = new HashSet<BuiltInCategory>(elements.Select(exportData => exportData.Category));
            // only the categories the filter combo lists, so that its index selects the right one
            this._fAvailableCategories = c.Where(category => category is BuiltInCategory.OST_Walls or BuiltInCategory.OST_Floors
                or BuiltInCategory.OST_Roofs or BuiltInCategory.OST_Ramps or BuiltInCategory.OST_StructuralFraming
                or BuiltInCategory.OST_StructuralColumns or BuiltInCategory.OST_StructConnections).ToArray();

            // BeginUpdate and EndUpdate hold off repainting while the items are added.
            cbVisibleItems.BeginUpdate();

            try
            {

                // The "All" entry occupies index 0, which is why FillListView subtracts one before
                // indexing the category array.
                cbVisibleItems.Items.Add(RevitApiDLL.Resources.strings.All);
                foreach (BuiltInCategory category in this._fAvailableCategories)
                {
                    // The switch covers exactly the seven categories kept by the filter above, so
                    // every array entry adds one combo item and the indices stay aligned.
                    switch (category)
                    {
                        case BuiltInCategory.OST_Walls:
                            cbVisibleItems.Items.Add(RevitApiDLL.Resources.strings.Walls);
                            break;
                        case BuiltInCategory.OST_Floors:
                            cbVisibleItems.Items.Add(RevitApiDLL.Resources.strings.Floors);
                            break;
                        case BuiltInCategory.OST_Roofs:
                            cbVisibleItems.Items.Add(RevitApiDLL.Resources.strings.Roofs);
                            break;
                        case BuiltInCategory.OST_Ramps:
                            cbVisibleItems.Items.Add(RevitApiDLL.Resources.strings.Ramps);
                            break;
                        case BuiltInCategory.OST_StructuralFraming:
                            cbVisibleItems.Items.Add(RevitApiDLL.Resources.strings.Beams);
                            break;
                        case BuiltInCategory.OST_StructuralColumns:
                            cbVisibleItems.Items.Add(RevitApiDLL.Resources.strings.Columns);
                            break;
                        case BuiltInCategory.OST_StructConnections:
                            cbVisibleItems.Items.Add(RevitApiDLL.Resources.strings.Trusses);
                            break;
                    }
                }

                // Order matters. Both filter combos are filled before FillMaterialsOf, and the
                // restored indices in the finally block rely on all three lists being populated.
                FillMaterialStandards();
                FillMaterialTypes();
                // elindítjuk így 1.-szer a dolgot
                FillMaterialsOf(0, 0);
            }
            finally
            {
                cbVisibleItems.EndUpdate();
                // Setting index 0 raises cbVisibleItems_SelectedIndexChanged, which builds the
                // list view with every element for the first display.
                cbVisibleItems.SelectedIndex = 0;
                // Ezzel beállítjuk ,hogy "betöltött" állapotból most már lehet vele dinamikusan kommunikálni
                _fLoading = false;
                // Load predefined states from previous session
                _comboStates = new RMaterialFormSettings();
                // When no settings file exists yet, the combos keep the selections made during
                // filling.
                string lFilename = CreateComboStatesFilename();
                if (File.Exists(lFilename))
                  LoadSettingsFromJson(lFilename);
            }

        }

        /// <summary>
        /// Replaces the designer texts with the localized strings for the culture set in the
        /// constructor.
        /// </summary>
        private void SetCaptions()
        {
            this.Text = RevitApiDLL.Resources.strings.MatsOfItems;
            this.groupBox2.Text = RevitApiDLL.Resources.strings.VisibleItems;
            this.groupBox1.Text = RevitApiDLL.Resources.strings.MatsOfItems;
            this.label2.Text = RevitApiDLL.Resources.strings.Standard;
            this.label3.Text = RevitApiDLL.Resources.strings.MaterialType;
            this.label1.Text = RevitApiDLL.Resources.strings.Materials;
            this.columnHeader2.Text = RevitApiDLL.Resources.strings.ItemName;
            this.columnHeader3.Text = RevitApiDLL.Resources.strings.MaterialName;
            this.button2.Text = RevitApiDLL.Resources.strings.Cancel;
            this.buttonApply.Text = RevitApiDLL.Resources.strings.Apply;
        }
        /// <summary>
        /// Each entry's Key is the standard's enum value, and -1 stands for no filter. The handlers
        /// pass SelectedValue, that key, straight to FillMaterialsOf as standardindex, where any
        /// negative value disables the standard filter.
        /// </summary>
        private void FillMaterialStandards()
        {
            cbMaterialStandardFilter.Items.Clear();
            cbMaterialStandardFilter.BeginUpdate();

            List<KeyValuePair<int, string>> comboSource = new List<KeyValuePair<int, string>>();
            try
            {
                comboSource.Add(new KeyValuePair<int, string>(-1, RevitApiDLL.Resources.strings.NoFilter));
                foreach (AxisStandard einStandard in AxisMaterials.supportedStandards)
                {
                    comboSource.Add(new KeyValuePair<int, string>((int)einStandard, AxisMaterials.GetStandardTitle(einStandard)));
                }

                cbMaterialStandardFilter.DisplayMember = "Value";
                cbMaterialStandardFilter.ValueMember = "Key";
                cbMaterialStandardFilter.DataSource = comboSource;
            }
            finally
            {
                cbMaterialStandardFilter.EndUpdate();
            }
        }

        /// <summary>
        /// The handlers pass SelectedIndex - 1 as the type value. NoFilter at position 0 therefore
        /// becomes -1 (no type filter), and the name at position i + 1 stands for type value i.
        /// </summary>
        private void FillMaterialTypes()
        {
            cbMaterialTypeFilter.Items.Clear();
            cbMaterialTypeFilter.BeginUpdate();
            try
            {
                cbMaterialTypeFilter.Items.Add(RevitApiDLL.Resources.strings.NoFilter);
                foreach (string materialTypeName in AxisMaterials.MaterialTypeNames)
                    cbMaterialTypeFilter.Items.Add(materialTypeName);
            }
            finally
            {
                cbMaterialTypeFilter.EndUpdate();
            }
        }

        /// <summary>
        /// Picks one of four provider queries depending on which filter values are non-negative.
        /// Example: (-1, 2) queries by type value 2 only, and (-1, -1) returns all materials. The
        /// items in cbMaterials are added in the order of _filteredmats, because buttonApply_Click
        /// finds the chosen material by the combo's index in that sequence.
        /// </summary>
        private void FillMaterialsOf(int standardindex, int typeindex)
        {
            if (standardindex >= 0 && typeindex >= 0)
                _filteredmats = _exportObj.CommandInterFace.MainForm.AxisVmOnlineDatabase.AxisMaterialsProvider.GetMaterialsOf((AxisStandard)standardindex, (AxisMaterialType)typeindex);
            else
                if (standardindex >= 0 && typeindex < 0)
                _filteredmats = _exportObj.CommandInterFace.MainForm.AxisVmOnlineDatabase.AxisMaterialsProvider.GetMaterialsOf((AxisStandard)standardindex);
            else
                    if (standardindex < 0 && typeindex >= 0)
                _filteredmats = _exportObj.CommandInterFace.MainForm.AxisVmOnlineDatabase.AxisMaterialsProvider.GetMaterialsOf((AxisMaterialType)typeindex);
            else
                _filteredmats = _exportObj.CommandInterFace.MainForm.AxisVmOnlineDatabase.AxisMaterialsProvider.GetMaterialsOf();


            cbMaterials.Items.Clear();
            // Materializing once lets Any and the loop share one evaluation of the query.
            var filteredArray = _filteredmats.ToArray(); // since deferred execution should never be used in LINQ queries

            if (filteredArray.Any())
            {
                // An empty result disables the combo and leaves SelectedIndex at -1, so
                // buttonApply_Click returns without doing anything.
                this.cbMaterials.Enabled = true;
                cbMaterials.BeginUpdate();
                try
                {
                    foreach (var mat in filteredArray)
                    {
                        cbMaterials.Items.Add(mat.Name);
                    }
                    // Always selects the first material after a refill; LoadSettingsFromJson may
                    // override it afterwards.
                    cbMaterials.SelectedIndex = 0;
                }
                finally
                {
                    cbMaterials.EndUpdate();
                }


            }
            else
                this.cbMaterials.Enabled = false;

        }

        /// <summary>
        /// Rebuilds all rows and both groups from Hasmats and Lackmats, applying the category
        /// chosen in cbVisibleItems. Each distinct element name gets one row; every element sharing
        /// that name is kept in the row's ListData, so Apply reaches all of them.
        /// </summary>
        public void FillListView()
        {
            var listview = this.listView1;
            // Safely removing ListItems since it is a shared resource
            listview.Items.Clear();
            // Groups are recreated each time, so hasMatsGroup and noMatsGroup always refer to
            // Groups[0] and Groups[1].
            listview.Groups.Clear();

            listview.BeginUpdate();
            // Sorting and the sorter are turned off while filling so rows stay in insertion order.
            // The deduplication depends on that: an index in itemnames is used as an index into
            // listView1.Items. The saved settings are restored, which re-sorts, in the finally
            // block.
            var sortorder = listview.Sorting;
            var sorter = listview.ListViewItemSorter;
            listview.Sorting = SortOrder.None;
            listview.ListViewItemSorter = null;
            try
            {
                listview.Groups.Add(new ListViewGroup(RevitApiDLL.Resources.strings.ItemsDefMat, HorizontalAlignment.Left));
                listview.Groups.Add(new ListViewGroup(RevitApiDLL.Resources.strings.ItemsNoDefMat, HorizontalAlignment.Left));

                ListViewGroup hasMatsGroup = listview.Groups[0];
                ListViewGroup noMatsGroup = listview.Groups[1];
                // Holds the names in the same order as the added rows; a name's position in this
                // list is its row index.
                var itemnames = new List<string>();

                // Index 0 is "All"; any other index filters both loops to one category.
                if (cbVisibleItems.SelectedIndex != 0)
                {
                    // Row numbers start at 1 and restart at 1 for the second group.
                    int itemcounter = 1;
                    // The offset of one skips the "All" entry, as laid out in the constructor.
                    var bic = _fAvailableCategories[cbVisibleItems.SelectedIndex - 1];
                    foreach (var q in Hasmats)
                    {
                        if (q.Category == bic)
                        {
                            // Example: Hasmats elements named A, A, B give rows 1 (A, two
                            // elements) and 2 (B). A Lackmats element named A is then added to row
                            // 1 and gets no row of its own in the second group.
                            var fstindex = itemnames.IndexOf(q.FElem.Name);
                            if (fstindex == -1)
                            {

                                var lvi = listview.Items.Add(itemcounter.ToString());
                                ListData listdata = new();
                                listdata.Elements.Add(q as ElementData);
                                itemnames.Add(q.FElem.Name);
                                lvi.SubItems.Add(q.FElem.Name);
                                // The third column shows the material name; the second holds the
                                // element name.
                                lvi.SubItems.Add((q as ElementData)?.staticalmodelmaterial.Name);
                                lvi.Group = hasMatsGroup;
                                lvi.Tag = listdata;
                                // Image 0 marks a material that reports IsAxisMaterial and image 1
                                // any other material; rows in the second group use image 2.
                                lvi.ImageIndex = ((ElementData)q).staticalmodelmaterial.IsAxisMaterial ? 0 : 1;
                                itemcounter++;
                            }
                            else
                            {// ha már szerepelt akkor hozzáadjuk a hozzá tartozó materialt csak
                                if (listView1.Items[fstindex].Tag is ListData olditem)
                                    olditem.Elements.Add(q as ElementData);
                            }
                        }

                    }
                    // Numbering restarts for the group of elements without a material.
                    itemcounter = 1;
                    foreach (var q in Lackmats)
                    {
                        if (q.Category == bic)
                        {
                            var fstindex = itemnames.IndexOf(q.FElem.Name);
                            if (fstindex == -1)
                            {
                                var lvi = listview.Items.Add(itemcounter.ToString());
                                ListData listdata = new();
                                listdata.Elements.Add(q as ElementData);
                                itemnames.Add(q.FElem.Name);
                                lvi.SubItems.Add(q.FElem.Name);
                                // Placeholder shown because these elements have no material name.
                                lvi.SubItems.Add("--");
                                lvi.Group = noMatsGroup;
                                lvi.Tag = listdata;
                                lvi.ImageIndex = 2;
                                itemcounter++;
                            }
                            else
                            {// ha már szerepelt akkor hozzáadjuk a hozzá tartozó materialt csak
                                if (listView1.Items[fstindex].Tag is ListData olditem)
                                    olditem.Elements.Add(q as ElementData);
                            }
                        }

                    }

                }
                else
                {
                    // Same two passes as above, without the category test, for the "All"
                    // selection.
                    int itemcounter = 1;
                    foreach (var q in Hasmats)
                    {
                        var fstindex = itemnames.IndexOf(q.FElem.Name);
                        if (fstindex == -1)
                        {

                            var lvi = listview.Items.Add(itemcounter.ToString());
                            ListData listdata = new();
                            listdata.Elements.Add(q as ElementData);
                            itemnames.Add(q.FElem.Name);
                            lvi.SubItems.Add(q.FElem.Name);
                            lvi.SubItems.Add((q as ElementData)?.staticalmodelmaterial.Name);
                            lvi.Group = hasMatsGroup;
                            lvi.Tag = listdata;
                            lvi.ImageIndex = ((ElementData)q).staticalmodelmaterial.IsAxisMaterial ? 0 : 1;
                            itemcounter++;
                        }
                        else
                        {// ha már szerepelt akkor hozzáadjuk a hozzá tartozó materialt csak
                            if (listView1.Items[fstindex].Tag is ListData olditem)
                                olditem.Elements.Add(q as ElementData);
                        }
                    }
                    itemcounter = 1;
                    foreach (var q in Lackmats)
                    {
                        var fstindex = itemnames.IndexOf(q.FElem.Name);
                        if (fstindex == -1)
                        {
                            var lvi = listview.Items.Add(itemcounter.ToString());
                            ListData listdata = new();
                            listdata.Elements.Add(q as ElementData);
                            itemnames.Add(q.FElem.Name);
                            lvi.SubItems.Add(q.FElem.Name);
                            lvi.SubItems.Add("--");
                            lvi.Group = noMatsGroup;
                            lvi.Tag = listdata;
                            lvi.ImageIndex = 2;
                            itemcounter++;
                        }
                        else
                        {// ha már szerepelt akkor hozzáadjuk a hozzá tartozó materialt csak
                            if (listView1.Items[fstindex].Tag is ListData olditem)
                                olditem.Elements.Add(q as ElementData);
                        }
                    }
                }
            }
            finally
            {
                // Restoring Sorting and the sorter after EndUpdate re-sorts the finished rows by
                // the last clicked column.
                listview.EndUpdate();
                listview.Sorting = sortorder;
                listview.ListViewItemSorter = sorter;
            }
        }

        /// <summary>
        /// Rebuilds the rows whenever the visible category changes, unless _fLoading is set.
        /// </summary>
        private void cbVisibleItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Loading stage
            if (_fLoading)
                return;
            FillListView();

        }

        /// <summary>
        /// SelectedValue is the standard key (or -1), and the type index minus one turns NoFilter
        /// into -1.
        /// </summary>
        private void cbMaterialStandardFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_fLoading)
                return;
            FillMaterialsOf((int)cbMaterialStandardFilter.SelectedValue, cbMaterialTypeFilter.SelectedIndex - 1);
        }

        /// <summary>
        /// Uses the same mapping as the standard handler, so either change re-queries with both
        /// current filters.
        /// </summary>
        private void cbMaterialTypeFilter_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (_fLoading)
                return;
            FillMaterialsOf((int)cbMaterialStandardFilter.SelectedValue, cbMaterialTypeFilter.SelectedIndex - 1);

        }

        /// <summary>
        /// Runs on every close attempt, including Cancel. The combo states are saved even when the
        /// user declines the warning and the close is cancelled.
        /// </summary>
        private void MaterialSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            // hogyha okéval zárná be akkor csekkoljuk hogy mindennek van e materialja ha nem akkor rákérdezünk okés lenne e elsőre ne máshogyan
            if (DialogResult == DialogResult.OK)
            {
                // Lackmats reflects the latest Apply, so the warning disappears once every listed
                // element has a material.
                if (Lackmats.Count() != 0)
                {
                    var result = MessageBox.Show(RevitApiDLL.Resources.strings.WarnUndefMat + Environment.NewLine + RevitApiDLL.Resources.strings.AreYouSure, "Info", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (result != DialogResult.Yes)
                        e.Cancel = true;
                }

            }
            // Storing desired states for new session
            _comboStates.rStandardCBIndex = cbMaterialStandardFilter.SelectedIndex;
            // Saves raw SelectedIndex values; LoadSettingsFromJson range-checks them against the
            // item counts at the next load.
            _comboStates.rMatTypeCBIndex = cbMaterialTypeFilter.SelectedIndex;
            _comboStates.rMaterialsCBIndex = cbMaterials.SelectedIndex;
            string lFilename = CreateComboStatesFilename();
            _comboStates.SaveToJson(lFilename);
        }

        /// <summary>
        /// Assigns the material chosen in cbMaterials to every element behind each selected row. It
        /// then rebuilds Hasmats and Lackmats from the export object's ElementData models whose
        /// HasData is true, and redraws the list so rows can move between the groups.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            if (cbMaterials.SelectedIndex < 0)
                return;
            // The combo index matches the position in _filteredmats because FillMaterialsOf added
            // the names in that order.
            var material = _filteredmats?.ElementAt(cbMaterials.SelectedIndex);
            if (material == null)
                return;

            var tagetitems = listView1.SelectedIndices;
            foreach (int i in tagetitems)
            {
                if (listView1.Items[i].Tag is ListData lockedtags)
                {
                    foreach (var element in lockedtags.Elements)
                    {
                        // Each element gets its own new MaterialRec, built from the chosen
                        // material's name, standard and type code.
                        element.staticalmodelmaterial = new MaterialRec(material.Name, material.Standard, material.TypeCode);
                    }
                }
            }
            // These are deferred queries, so Hasmats and Lackmats are re-evaluated against the
            // models each time they are enumerated.
            var exportDatas = _exportObj.StaticalModels.Where(exportData => exportData is ElementData { HasData: true });
            Hasmats = exportDatas.Where(exportData => ((ElementData)exportData).HasMaterial());
            // Except yields the remaining elements as a set difference, also dropping any
            // duplicates.
            Lackmats = exportDatas.Except(Hasmats);
            FillListView();
        }

        /// <summary>
        /// Clicking the same column toggles between ascending and descending; clicking a different
        /// column starts again at ascending.
        /// </summary>
        private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column != _sortColumnIndex)
            {
                // Set the sort column to the new column.
                _sortColumnIndex = e.Column;
                // Set the sort order to ascending by default.
                listView1.Sorting = SortOrder.Ascending;
            }
            else
            {
                // Determine what the last sort order was and change it.
                listView1.Sorting = listView1.Sorting == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            }
            // Call the sort method to manually sort.
            listView1.Sort();
            // Set the ListViewItemSorter property to a new ListViewItemComparer
            // object. Setting this property immediately sorts the
            // ListView using the ListViewItemComparer object.
            this.listView1.ListViewItemSorter = new ListViewItemStringComparer(e.Column, listView1.Sorting);
        }

        /// <summary>
        /// Disposes the designer container, which owns imageList1, before the base form disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and applies the layout resources for the current UI culture. It also
        /// wires the event handlers. The DialogResult of button1 (OK) and button2 (Cancel) closes
        /// the form through MaterialSetting_FormClosing.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaterialSetting));
            panel1 = new System.Windows.Forms.Panel();
            groupBox2 = new System.Windows.Forms.GroupBox();
            cbVisibleItems = new System.Windows.Forms.ComboBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            buttonApply = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            cbMaterials = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            cbMaterialTypeFilter = new System.Windows.Forms.ComboBox();
            cbMaterialStandardFilter = new System.Windows.Forms.ComboBox();
            listView1 = new System.Windows.Forms.ListView();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            columnHeader2 = new System.Windows.Forms.ColumnHeader();
            columnHeader3 = new System.Windows.Forms.ColumnHeader();
            imageList1 = new System.Windows.Forms.ImageList(components);
            panel2 = new System.Windows.Forms.Panel();
            button2 = new System.Windows.Forms.Button();
            button1 = new System.Windows.Forms.Button();
            panel1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(groupBox2);
            panel1.Controls.Add(groupBox1);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(cbVisibleItems);
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // cbVisibleItems
            // 
            cbVisibleItems.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(cbVisibleItems, "cbVisibleItems");
            cbVisibleItems.FormattingEnabled = true;
            cbVisibleItems.Name = "cbVisibleItems";
            cbVisibleItems.SelectedIndexChanged += cbVisibleItems_SelectedIndexChanged;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(buttonApply);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(cbMaterials);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(cbMaterialTypeFilter);
            groupBox1.Controls.Add(cbMaterialStandardFilter);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // buttonApply
            // 
            resources.ApplyResources(buttonApply, "buttonApply");
            buttonApply.Name = "buttonApply";
            buttonApply.UseVisualStyleBackColor = true;
            buttonApply.Click += buttonApply_Click;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // cbMaterials
            // 
            cbMaterials.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(cbMaterials, "cbMaterial");
            cbMaterials.FormattingEnabled = true;
            cbMaterials.Name = "cbMaterial";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // cbMaterialTypeFilter
            // 
            cbMaterialTypeFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(cbMaterialTypeFilter, "cbMaterialTypeFilter");
            cbMaterialTypeFilter.FormattingEnabled = true;
            cbMaterialTypeFilter.Name = "cbMaterialTypeFilter";
            cbMaterialTypeFilter.SelectedIndexChanged += cbMaterialTypeFilter_SelectedIndexChanged;
            // 
            // cbMaterialStandardFilter
            // 
            cbMaterialStandardFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(cbMaterialStandardFilter, "cbMaterialStandardFilter");
            cbMaterialStandardFilter.FormattingEnabled = true;
            cbMaterialStandardFilter.Name = "cbMaterialStandardFilter";
            cbMaterialStandardFilter.SelectedIndexChanged += cbMaterialStandardFilter_SelectedIndexChanged;
            // 
            // listView1
            // 
            resources.ApplyResources(listView1, "listView1");
            listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeader1, columnHeader2, columnHeader3 });
            listView1.FullRowSelect = true;
            listView1.GridLines = true;
            listView1.HideSelection = false;
            listView1.Name = "listView1";
            listView1.SmallImageList = imageList1;
            listView1.UseCompatibleStateImageBehavior = false;
            listView1.View = System.Windows.Forms.View.Details;
            listView1.ColumnClick += listView1_ColumnClick;
            // 
            // columnHeader1
            // 
            resources.ApplyResources(columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(columnHeader3, "columnHeader3");
            // 
            // imageList1
            // 
            imageList1.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = System.Drawing.Color.Transparent;
            imageList1.Images.SetKeyName(0, "1455743702_applixware.png");
            imageList1.Images.SetKeyName(1, "revit.png");
            imageList1.Images.SetKeyName(2, "deletered.png");
            // 
            // panel2
            // 
            panel2.Controls.Add(button2);
            panel2.Controls.Add(button1);
            resources.ApplyResources(panel2, "panel2");
            panel2.Name = "panel2";
            // 
            // button2
            // 
            resources.ApplyResources(button2, "button2");
            button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            button2.Name = "button2";
            button2.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            resources.ApplyResources(button1, "button1");
            button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = true;
            // 
            // MaterialSetting
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(panel2);
            Controls.Add(listView1);
            Controls.Add(panel1);
            Name = "MaterialSetting";
            FormClosing += MaterialSetting_FormClosing;
            panel1.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            panel2.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Container created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox cbVisibleItems;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbMaterialTypeFilter;
        private System.Windows.Forms.ComboBox cbMaterialStandardFilter;
        /// <summary>
        /// Rows carry a ListData Tag; FillListView and buttonApply_Click rely on that type.
        /// </summary>
        public System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Items are the names of _filteredmats, in the same order.
        /// </summary>
        private System.Windows.Forms.ComboBox cbMaterials;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button buttonApply;
    }
}
