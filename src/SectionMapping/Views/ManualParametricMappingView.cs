/*
 * A Windows Forms control where the user picks a parametric section shape from a drop-down,
 * assigns a Revit dimension name to each section parameter in a grid, and sees a drawing supplied
 * by the caller. A caller fills it through write-only setters and reads back the selected shape
 * and the edited assignments. Setting AvailableRevitDimensions unbinds the grid, so Assignments
 * has to be set after it for rows to show again. User changes come out as two events: one for the
 * shape drop-down and one for edits to the Revit column. Drawing is deferred, because DrawSection
 * only stores a callback that the panel's Paint handler runs.
 */
#nullable enable

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.Resources;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Presentation;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;


namespace RevitApiDLL.SectionMapping.Views
{
    /// <summary>
    /// View for mapping AXIS VM parametric sections to Revit type parameters.
    /// Displays the target AXIS VM section type, an editable grid assigning Revit
    /// dimensions to the section parameters, and a drawing of the selected section.
    /// </summary>
    public class ManualParametricMappingView : UserControl, IManualParametricMappingView
    {
        /// <inheritdoc/>
        public event EventHandler? SelectedParametricSectionTypChanged;

        /// <summary>
        /// True while the setter below is changing the selection. It stops the SelectedValueChanged
        /// raised by that change from firing SelectedParametricSectionTypChanged back to the
        /// caller, and it makes a nested call to the setter return at once.
        /// </summary>
        private bool _isUpdatingSelectedParamSection;

        /// <inheritdoc/>
        public event EventHandler? AssignmentChanged;

        /// <summary>
        /// Set by DrawSection. While it is null, the panel only paints plain white.
        /// </summary>
        private Action<Graphics>? _drawSectionAction;
        /// <summary>
        /// Bound to the grid. The Assignments setter replaces it wholesale, so grid edits write
        /// into the items of the current list.
        /// </summary>
        private BindingList<ParameterAssignmentViewModel> _assignments = new BindingList<ParameterAssignmentViewModel>();
        /// <summary>
        /// Holds NotAssigned first, then the Revit dimension names. The combo column receives a
        /// copy of this list, not the list itself.
        /// </summary>
        private readonly List<string> _dimensionItems = new List<string>();

        private IContainer? components = null;
        private TableLayoutPanel tableLayoutPanel1 = null!;
        private ComboBox cbAxisvmParametricSection = null!;
        private Panel panelCrossSectionSelectedSection = null!;
        private Label lblAxisvmParametricSection = null!;
        private TableLayoutPanel tableLayoutPanel3 = null!;
        private DataGridView dgvParameterAssignments = null!;
        private Label lblParameterAssignments = null!;
        private DataGridViewTextBoxColumn colAxisParameter = null!;
        private DataGridViewComboBoxColumn colRevitParameter = null!;
        private DataGridViewTextBoxColumn colValue = null!;

        public ManualParametricMappingView()
        {
            // The control fields are null! until this runs, so every line after it depends on it
            // running first.
            InitializeComponent();
            // Without this, binding would add a column for every public property of the row items,
            // next to the three designer columns that bind through DataPropertyName.
            dgvParameterAssignments.AutoGenerateColumns = false;
            dgvParameterAssignments.EditingControlShowing += DgvParameterAssignments_EditingControlShowing;
            // Replaces the designer's placeholder texts with the localized strings.
            SetCaptions();
        }

        public void SetCaptions()
        {
            lblAxisvmParametricSection.Text = strings.SecMap_ParamForm_lblAxisvmParametricSection;
            lblParameterAssignments.Text = strings.SecMap_ParamForm_lblParameterAssignments;
            colAxisParameter.HeaderText = strings.SecMap_AssignVM_AxisParam;
            colRevitParameter.HeaderText = strings.SecMap_AssignVM_RevitParam;
            colValue.HeaderText = strings.SecMap_SecParamVM_Value;
        }

        public UserControl GetControl() => this;

        /// <inheritdoc/>
        public List<EnumDisplayViewModel<StructuralSectionShape>> AvailableParametricSectionTypes
        {
            set
            {
                // A null value binds an empty list, which leaves the drop-down with no items.
                var items = value ?? new List<EnumDisplayViewModel<StructuralSectionShape>>();

                cbAxisvmParametricSection.DataSource = items;
                cbAxisvmParametricSection.DisplayMember = nameof(EnumDisplayViewModel<StructuralSectionShape>.DisplayText);
                cbAxisvmParametricSection.ValueMember = nameof(EnumDisplayViewModel<StructuralSectionShape>.Value);
            }
        }

        /// <inheritdoc/>
        public StructuralSectionShape SelectedParametricSectionType
        {
            get
            {
                // Throws instead of returning a default when nothing valid is selected, for
                // example while the list is empty.
                return cbAxisvmParametricSection.SelectedItem is EnumDisplayViewModel<StructuralSectionShape> selectedItem
                    ? selectedItem.Value
                    : throw new InvalidOperationException("Selected item is not a valid StructuralSectionShape.");
            }
            set
            {
                if (_isUpdatingSelectedParamSection)
                {
                    return;
                }

                _isUpdatingSelectedParamSection = true;

                try
                {
                    // Linear search by enum value. If the items are [IShape, HollowRectangle] and
                    // value is HollowRectangle, index 1 is selected. When nothing matches, the
                    // code throws, and the finally block still clears the flag.
                    for (int i = 0; i < cbAxisvmParametricSection.Items.Count; i++)
                    {
                        if (cbAxisvmParametricSection.Items[i] is EnumDisplayViewModel<StructuralSectionShape> item && item.Value == value)
                        {
                            cbAxisvmParametricSection.SelectedIndex = i;
                            return;
                        }
                    }

                    throw new ArgumentOutOfRangeException(nameof(value), $"No ComboBox item matches {value}.");
                }
                finally
                {
                    _isUpdatingSelectedParamSection = false;
                }
            }
        }

        private void cbParametricSection_SelectedValueChanged(object? sender, EventArgs e)
        {
            if (_isUpdatingSelectedParamSection)
            {
                return;
            }

            // Passes only an actual enum value, so a null SelectedValue on an empty list raises no
            // event.
            if (cbAxisvmParametricSection.SelectedValue is StructuralSectionShape)
            {
                SelectedParametricSectionTypChanged?.Invoke(this, e);
            }
        }

        /// <inheritdoc/>
        public IReadOnlyList<string> AvailableRevitDimensions
        {
            set
            {
                // After this line the grid stays unbound until Assignments is set again.
                dgvParameterAssignments.DataSource = null;

                _dimensionItems.Clear();
                _dimensionItems.Add(ParameterAssignmentViewModel.NotAssigned);
                _dimensionItems.AddRange(value ?? Array.Empty<string>());

                colRevitParameter.DataSource = null;
                // Setting null first makes the column take the new list. Handing it a copy means a
                // later Clear of _dimensionItems leaves the column's items untouched.
                colRevitParameter.DataSource = _dimensionItems.ToList();
            }
        }

        /// <inheritdoc/>
        public IReadOnlyList<ParameterAssignmentViewModel> Assignments
        {
            // Returns a new list, so changing it does not affect the grid. The row objects
            // themselves are the same references the grid edits.
            get => _assignments?.ToList() ?? new List<ParameterAssignmentViewModel>();
            set
            {
                // Copies the caller's rows into a fresh BindingList, so the caller's own
                // collection is never the binding source.
                _assignments = new BindingList<ParameterAssignmentViewModel>((value ?? Array.Empty<ParameterAssignmentViewModel>()).ToList());
                dgvParameterAssignments.DataSource = _assignments;
            }
        }

        // Style the combo box editor to match the grid's cells
        private void DgvParameterAssignments_EditingControlShowing(object? sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Only the combo editor of the Revit column gets restyled; the text editors are left
            // alone.
            if (e.Control is not ComboBox cb)
            {
                return;
            }

            cb.FlatStyle = FlatStyle.Flat;
            cb.BackColor = dgvParameterAssignments.DefaultCellStyle.BackColor;
            cb.ForeColor = dgvParameterAssignments.DefaultCellStyle.ForeColor;
        }

        private void dgvParameterAssignments_CurrentCellDirtyStateChanged(object? sender, EventArgs e)
        {
            // Commits at once, so a drop-down choice reaches CellValueChanged immediately instead
            // of when the cell loses focus.
            if (dgvParameterAssignments.IsCurrentCellDirty)
            {
                dgvParameterAssignments.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dgvParameterAssignments_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
        {
            // A row index of -1 means the header row.
            if (e.RowIndex < 0)
            {
                return;
            }

            // Only the Revit column is editable, so only its changes raise AssignmentChanged.
            if (dgvParameterAssignments.Columns[e.ColumnIndex] != colRevitParameter)
            {
                return;
            }

            AssignmentChanged?.Invoke(this, EventArgs.Empty);
        }

        private void dgvParameterAssignments_DataError(object? sender, DataGridViewDataErrorEventArgs e)
        {
            // Swallows grid data errors, such as a bound SelectedDimension that is missing from
            // the dimension list, so the grid neither throws nor shows its default error dialog.
            e.ThrowException = false;
            e.Cancel = true;
        }


        public void DrawSection(Action<Graphics> drawSectionAction)
        {
            _drawSectionAction = drawSectionAction;
            // Only schedules a repaint; the callback actually runs in the Paint handler.
            panelCrossSectionSelectedSection.Invalidate();
        }

        private void panelCrossSectionSelectedSection_Paint(object? sender, PaintEventArgs e)
        {
            // Wipes the previous drawing on every paint before the callback draws on top.
            e.Graphics.Clear(Color.White);
            _drawSectionAction?.Invoke(e.Graphics);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Base disposal also disposes the child controls added to Controls.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds three rows: a 45px header holding the shape picker, a 25px caption, and the rest,
        /// where the grid takes 62.5% of the width on the left and the drawing panel 37.5% on the
        /// right.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle alternatingRowsStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            tableLayoutPanel1 = new TableLayoutPanel();
            panelCrossSectionSelectedSection = new Panel();
            tableLayoutPanel3 = new TableLayoutPanel();
            lblAxisvmParametricSection = new Label();
            cbAxisvmParametricSection = new ComboBox();
            lblParameterAssignments = new Label();
            dgvParameterAssignments = new DataGridView();
            colAxisParameter = new DataGridViewTextBoxColumn();
            colRevitParameter = new DataGridViewComboBoxColumn();
            colValue = new DataGridViewTextBoxColumn();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            ((ISupportInitialize)dgvParameterAssignments).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.BackColor = Color.WhiteSmoke;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 62.5F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 37.5F));
            tableLayoutPanel1.Controls.Add(panelCrossSectionSelectedSection, 1, 2);
            tableLayoutPanel1.Controls.Add(dgvParameterAssignments, 0, 2);
            tableLayoutPanel1.Controls.Add(lblParameterAssignments, 0, 1);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel3, 0, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(700, 350);
            tableLayoutPanel1.TabIndex = 1;
            // 
            // panelCrossSectionSelectedSection
            // 
            panelCrossSectionSelectedSection.BackColor = Color.White;
            panelCrossSectionSelectedSection.BorderStyle = BorderStyle.FixedSingle;
            panelCrossSectionSelectedSection.Dock = DockStyle.Fill;
            panelCrossSectionSelectedSection.Location = new Point(442, 75);
            panelCrossSectionSelectedSection.Margin = new Padding(5);
            panelCrossSectionSelectedSection.Name = "panelCrossSectionSelectedSection";
            panelCrossSectionSelectedSection.Size = new Size(253, 270);
            panelCrossSectionSelectedSection.TabIndex = 17;
            panelCrossSectionSelectedSection.Paint += panelCrossSectionSelectedSection_Paint;
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 3;
            tableLayoutPanel1.SetColumnSpan(tableLayoutPanel3, 4);
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 250F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel3.Controls.Add(lblAxisvmParametricSection, 0, 0);
            tableLayoutPanel3.Controls.Add(cbAxisvmParametricSection, 1, 0);
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Location = new Point(3, 3);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel3.Size = new Size(694, 39);
            tableLayoutPanel3.TabIndex = 27;
            // 
            // lblAxisvmParametricSection
            // 
            lblAxisvmParametricSection.AutoSize = true;
            lblAxisvmParametricSection.Dock = DockStyle.Fill;
            lblAxisvmParametricSection.Location = new Point(3, 0);
            lblAxisvmParametricSection.Name = "lblAxisvmParametricSection";
            lblAxisvmParametricSection.Padding = new Padding(5);
            lblAxisvmParametricSection.Size = new Size(244, 39);
            lblAxisvmParametricSection.TabIndex = 23;
            lblAxisvmParametricSection.Text = "Target AXISVM Section Type:";
            lblAxisvmParametricSection.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbAxisvmParametricSection
            // 
            cbAxisvmParametricSection.Anchor = AnchorStyles.Left;
            cbAxisvmParametricSection.DropDownStyle = ComboBoxStyle.DropDownList;
            cbAxisvmParametricSection.FormattingEnabled = true;
            cbAxisvmParametricSection.Location = new Point(253, 8);
            cbAxisvmParametricSection.Name = "cbAxisvmParametricSection";
            cbAxisvmParametricSection.Size = new Size(194, 23);
            cbAxisvmParametricSection.TabIndex = 20;
            cbAxisvmParametricSection.SelectedValueChanged += cbParametricSection_SelectedValueChanged;
            // 
            // lblParameterAssignments
            // 
            lblParameterAssignments.AutoSize = true;
            lblParameterAssignments.Dock = DockStyle.Fill;
            lblParameterAssignments.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            lblParameterAssignments.Location = new Point(3, 45);
            lblParameterAssignments.Name = "lblParameterAssignments";
            lblParameterAssignments.Padding = new Padding(5);
            lblParameterAssignments.Size = new Size(431, 25);
            lblParameterAssignments.TabIndex = 24;
            lblParameterAssignments.Text = "Source (Revit)";
            lblParameterAssignments.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dgvParameterAssignments
            // 
            dgvParameterAssignments.AllowUserToAddRows = false;
            dgvParameterAssignments.AllowUserToDeleteRows = false;
            dgvParameterAssignments.AllowUserToResizeRows = false;
            alternatingRowsStyle.BackColor = Color.WhiteSmoke;
            alternatingRowsStyle.ForeColor = SystemColors.ControlText;
            alternatingRowsStyle.SelectionBackColor = Color.WhiteSmoke;
            alternatingRowsStyle.SelectionForeColor = SystemColors.ControlText;
            dgvParameterAssignments.AlternatingRowsDefaultCellStyle = alternatingRowsStyle;
            dgvParameterAssignments.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvParameterAssignments.BackgroundColor = Color.WhiteSmoke;
            dgvParameterAssignments.BorderStyle = BorderStyle.None;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = Color.LightGray;
            columnHeadersStyle.Font = new Font("Segoe UI", 9F);
            columnHeadersStyle.ForeColor = SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = Color.LightGray;
            columnHeadersStyle.SelectionForeColor = SystemColors.WindowText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            dgvParameterAssignments.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            dgvParameterAssignments.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvParameterAssignments.Columns.AddRange(new DataGridViewColumn[] { colAxisParameter, colRevitParameter, colValue });
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Segoe UI", 9F);
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Window;
            defaultCellStyle.SelectionForeColor = SystemColors.ControlText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            dgvParameterAssignments.DefaultCellStyle = defaultCellStyle;
            dgvParameterAssignments.Dock = DockStyle.Fill;
            dgvParameterAssignments.EditMode = DataGridViewEditMode.EditOnEnter;
            dgvParameterAssignments.EnableHeadersVisualStyles = false;
            dgvParameterAssignments.Location = new Point(5, 75);
            dgvParameterAssignments.Margin = new Padding(5);
            dgvParameterAssignments.MultiSelect = false;
            dgvParameterAssignments.Name = "dgvParameterAssignments";
            dgvParameterAssignments.ReadOnly = false;
            dgvParameterAssignments.RowHeadersVisible = false;
            dgvParameterAssignments.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvParameterAssignments.Size = new Size(427, 270);
            dgvParameterAssignments.TabIndex = 18;
            dgvParameterAssignments.CellValueChanged += dgvParameterAssignments_CellValueChanged;
            dgvParameterAssignments.CurrentCellDirtyStateChanged += dgvParameterAssignments_CurrentCellDirtyStateChanged;
            dgvParameterAssignments.DataError += dgvParameterAssignments_DataError;
            // 
            // colAxisParameter
            // 
            colAxisParameter.DataPropertyName = "AxisParameterName";
            colAxisParameter.FillWeight = 25F;
            colAxisParameter.HeaderText = "colAxisParameter";
            colAxisParameter.Name = "colAxisParameter";
            colAxisParameter.ReadOnly = true;
            // 
            // colRevitParameter
            // 
            colRevitParameter.DataPropertyName = "SelectedDimension";
            colRevitParameter.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            colRevitParameter.FlatStyle = FlatStyle.Flat;
            colRevitParameter.FillWeight = 50F;
            colRevitParameter.HeaderText = "colRevitParameter";
            colRevitParameter.Name = "colRevitParameter";
            colRevitParameter.ReadOnly = false;
            colRevitParameter.Resizable = DataGridViewTriState.True;
            colRevitParameter.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // colValue
            // 
            colValue.DataPropertyName = "Value";
            colValue.FillWeight = 25F;
            colValue.HeaderText = "colValue";
            colValue.Name = "colValue";
            colValue.ReadOnly = true;
            // 
            // ManualParametricMappingView
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(tableLayoutPanel1);
            Name = "ManualParametricMappingView";
            Size = new Size(700, 350);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            ((ISupportInitialize)dgvParameterAssignments).EndInit();
            ResumeLayout(false);
        }
    }
}
