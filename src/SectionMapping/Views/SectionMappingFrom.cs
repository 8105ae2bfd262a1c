/*
 * Acts as a passive view for editing section mappings. It shows a binding list of item view models
 * in the grid and turns grid selection, mapping-type choice, delete clicks and OK/Cancel into
 * events for a listener to handle. It takes the controls to place in the mapping and feedback
 * panels, and it exposes the detail panel for content to be placed in it. Closing is gated: a
 * user-initiated close is cancelled and raised as a discard request, and the form really closes
 * only through CloseView. Rows are coloured by mapping type and validity after each binding pass
 * and on single-item refreshes.
 */
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Models.Enums;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;
using RevitApiDLL.Services;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RevitApiDLL.SectionMapping.Views
{
    public partial class SectionMappingFrom : Form, ISectionMappingView, ILocalizable
    {
        /// <summary>
        /// The grid is bound to this one instance in the constructor, so MappingItems replaces its
        /// contents rather than the list itself, which keeps the binding intact.
        /// </summary>
        private BindingList<SectionMappingItemViewModel> _mappingItems = new BindingList<SectionMappingItemViewModel>();
        private SectionMappingItemViewModel? _selectedMappingItem;
        /// <summary>
        /// Reentrancy guard: while the SelectedMappingType setter moves the combo selection,
        /// cbMappingType_SelectedValueChanged returns early, so programmatic changes never raise
        /// MappingTypeChanged.
        /// </summary>
        private bool _isUpdatingMappingType;
        /// <summary>
        /// Stays false until CloseView runs; while false, SectionMappingFrom_FormClosing cancels
        /// every close attempt.
        /// </summary>
        private bool _allowClose;

        /// <summary>
        /// Index into tableLayoutMainView.RowStyles of the row holding pnlFeedback; the height is
        /// that row's designer height before DPI scaling.
        /// </summary>
        private const int FEEDBACK_ROW_INDEX = 5;
        private const float FEEDBACK_ROW_HEIGHT = 70f;


        public SectionMappingFrom()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the grid.
            dgvSectionMappings.DataSource = _mappingItems;
            SetCaptions();
        }
        /// <summary>
        /// Sets all UI text labels and button captions using localized resource strings.
        /// </summary>
        public void SetCaptions()
        {
            btnDeleteAll.Text = Resources.strings.SecMap_MainFrom_btnDeleteAll;
            btnDeleteSelected.Text = Resources.strings.SecMap_MainFrom_btnDeleteSelected;
            btnCancel.Text = Resources.strings.Cancel;
            lblSectionMappingsTitle.Text = Resources.strings.SecMap_MainFrom_lblSectionMappingsTitle;
            lblDetailedViewTitle.Text = Resources.strings.SecMap_MainFrom_lblDetailedViewTitle;
            lblMapToAxisTitle.Text = Resources.strings.SecMap_MainFrom_lblMapToAxisTitle;
            lblMappingType.Text = Resources.strings.SecMap_MainFrom_lblMappingType;
        }

        public List<SectionMappingItemViewModel> MappingItems
        {
            // Returns a new list each call, so changes to the returned list do not reach the grid.
            get => _mappingItems.ToList();
            set
            {
                // A null value clears the grid instead of throwing.
                var source = value ?? new List<SectionMappingItemViewModel>();

                _mappingItems.Clear();
                foreach (var item in source)
                {
                    _mappingItems.Add(item);
                }
            }
        }
        public SectionMappingItemViewModel? SelectedMappingItem
        {
            get => _selectedMappingItem;
            // Raises SelectedMappingItemChanged on every assignment, even when the value is
            // unchanged or null.
            private set
            {
                _selectedMappingItem = value;
                SelectedMappingItemChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public event EventHandler? SelectedMappingItemChanged;
        public event EventHandler? AllMappingItemsDeletionRequested;
        public event EventHandler<SectionMappingItem>? SelectedMappingItemDeletionRequested;


        /// <summary>
        /// Exposes the detail panel itself, so callers can place their own controls in it.
        /// </summary>
        public Panel DetailedViewPanel => pnlDetailedView;

        public List<EnumDisplayViewModel<Models.Enums.SectionMappingType>> AvailableMappingTypes
        {
            set
            {
                // DataSource is set before DisplayMember and ValueMember; a null value leaves the
                // combo with an empty list.
                var source = value ?? new();
                cbMappingType.DataSource = source;
                cbMappingType.DisplayMember = nameof(EnumDisplayViewModel<Models.Enums.SectionMappingType>.DisplayText);
                cbMappingType.ValueMember = nameof(EnumDisplayViewModel<Models.Enums.SectionMappingType>.Value);
            }
        }
        public SectionMappingType? SelectedMappingType
        {
            get
            {
                // Yields null when nothing is selected or the selected item is not an enum display
                // view model.
                if (cbMappingType.SelectedItem is not EnumDisplayViewModel<SectionMappingType> vm)
                    return null;

                return vm.Value;
            }
            set
            {
                // Ignores nested assignments made while a change is already in progress.
                if (_isUpdatingMappingType)
                    return;

                _isUpdatingMappingType = true;
                try
                {
                    if (value == null)
                    {
                        cbMappingType.SelectedIndex = -1;
                        return;
                    }

                    // Linear search for the first item with a matching Value; if none matches, the
                    // current selection is left as it was.
                    for (int i = 0; i < cbMappingType.Items.Count; i++)
                    {
                        if (cbMappingType.Items[i] is EnumDisplayViewModel<SectionMappingType> vm &&
                            vm.Value == value)
                        {
                            cbMappingType.SelectedIndex = i;
                            break;
                        }
                    }
                }
                finally
                {
                    // In finally, so the guard is cleared even after the early return for null or
                    // an exception.
                    _isUpdatingMappingType = false;
                }
            }
        }
        public bool MappingTypeEnabled
        {
            set => cbMappingType.Enabled = value;
        }
        public UserControl? MappingView
        {
            set
            {
                // The previous mapping view is removed before the new one is added; a null value
                // leaves the panel empty.
                pnlMappingView.Controls.Clear();
                if (value != null)
                {
                    var control = value;
                    control.Dock = DockStyle.Fill;
                    pnlMappingView.Controls.Add(control);
                }
            }
        }
        public UserControl? FeedbackPanel
        {
            set
            {
                // Same replace-then-fill pattern as MappingView, applied to the feedback row.
                pnlFeedback.Controls.Clear();
                if (value != null)
                {
                    var control = value;
                    control.Dock = DockStyle.Fill;
                    pnlFeedback.Controls.Add(control);
                }
            }
        }
        public event EventHandler<MappingTypeChangedEventArgs>? MappingTypeChanged;
        public event EventHandler? CloseAndDiscardRequested;
        public event EventHandler? CloseAndSaveRequested;

        public bool ShowDeleteButtons
        {
            set
            {
                btnDeleteAll.Visible = value;
                btnDeleteSelected.Visible = value;
            }
        }
        public string Title
        {
            set => this.Text = value;
        }
        public bool CollapseFeedbackRow
        {
            set
            {
                // Forces an absolute size type: true collapses the row to zero height, false
                // restores the designer height scaled for this form's DPI.
                RowStyle s = tableLayoutMainView.RowStyles[FEEDBACK_ROW_INDEX];
                s.SizeType = SizeType.Absolute;
                s.Height = value ? 0f : DpiScaler.ScaleToDpi(FEEDBACK_ROW_HEIGHT, this);
            }
        }
        public DialogResult ShowViewAsDialog()
        {
            // Blocks until the form closes; the result is the DialogResult set by CloseView.
            return base.ShowDialog();
        }
        public void CloseView(System.Windows.Forms.DialogResult dialogResult)
        {
            // Set before Close so that the FormClosing handler lets this close through.
            _allowClose = true;
            this.DialogResult = dialogResult;
            this.Close();
        }
        public void RefreshAndRecolorMappingItem(int index)
        {
            // An out-of-range index is ignored, which keeps ApplyConditionalFormattingToRow from
            // throwing.
            if (index >= 0 && index < _mappingItems.Count)
            {
                // ResetItem makes the grid re-read this one item's values; the row is then
                // recoloured directly because its mapping type or validity may have changed.
                _mappingItems.ResetItem(index);
                ApplyConditionalFormattingToRow(index);
            }
        }
        /// <summary>
        /// Handles changes in the grid selection and updates the currently selected mapping item.
        /// </summary>
        private void dgvSectionMappings_SelectionChanged(object sender, EventArgs e)
        {
            var row = dgvSectionMappings.CurrentRow;
            // CurrentRow is null when the grid is empty, so the selection becomes null and
            // listeners are still notified.
            var vm = row?.DataBoundItem as SectionMappingItemViewModel;

            if (vm == null)
            {
                SelectedMappingItem = null;
                return;
            }
            SelectedMappingItem = vm;
        }
        /// <summary>
        /// Applies conditional formatting each time the grid data binding is completed.
        /// </summary>
        private void dgvSectionMappings_DataBindingComplete(object? sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Row styles are held on the grid rows, so every binding pass recolours all rows,
            // including ones just added by the MappingItems setter.
            ApplyConditionalFormatting();
        }
        /// <summary>
        /// Handles mapping type changes from the combo box and raises event with updated item and type.
        /// </summary>
        private void cbMappingType_SelectedValueChanged(object sender, EventArgs e)
        {
            // Skips changes made by the SelectedMappingType setter and changes made while no grid
            // row is selected.
            if (_isUpdatingMappingType || SelectedMappingItem == null)
                return;

            SectionMappingType? selectedMappingType;

            var selectedValue = cbMappingType.SelectedValue;
            // SelectedValue is not a SectionMappingType when nothing is selected, for example
            // after SelectedIndex is set to -1, so no event is raised.
            if (selectedValue is SectionMappingType mappingType)
            {
                selectedMappingType = mappingType;
            }
            else
            {
                return;
            }
            // Passes the underlying model item with the new type; the view does not change the
            // item itself, so applying the type is left to the listener.
            var eventArgs = new MappingTypeChangedEventArgs(SelectedMappingItem.GetItem(), (SectionMappingType)selectedMappingType);
            MappingTypeChanged?.Invoke(this, eventArgs);
        }
        /// <summary>
        /// Intercepts the form closing event to raise a discard request instead of closing directly.
        /// </summary>
        private void SectionMappingFrom_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_allowClose)
            {
                e.Cancel = false;
                return;
            }
            // Closes from the title bar or the keyboard are cancelled and turned into a discard
            // request, so a listener must call CloseView to actually close the form.
            e.Cancel = true;
            CloseAndDiscardRequested?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Handles the Cancel button click by raising the discard request event.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Only raises the request; the form stays open until CloseView is called.
            CloseAndDiscardRequested?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Handles the OK button click by raising the save request event.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Saving and closing are both left to the listener, which is expected to finish
            // through CloseView.
            CloseAndSaveRequested?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Raises the event requesting deletion of all mapping items.
        /// </summary>
        private void btnDeleteAll_Click(object sender, EventArgs e)
        {
            AllMappingItemsDeletionRequested?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Raises the event requesting deletion of a single mapping item based on the current grid selection.
        /// </summary>
        private void btnDeleteSelected_Click(object sender, EventArgs e)
        {
            // With no row selected the click does nothing.
            if (SelectedMappingItem == null)
                return;

            SelectedMappingItemDeletionRequested!.Invoke(this, SelectedMappingItem.GetItem());
        }
        /// <summary>
        /// Applies conditional row styling for a single grid row based on mapping type and validity.
        /// </summary>
        private void ApplyConditionalFormattingToRow(int rowIndex)
        {
            // Callers check the range first; the exception guards direct misuse.
            if (rowIndex < 0 || rowIndex >= dgvSectionMappings.Rows.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(rowIndex));
            }
            var row = dgvSectionMappings.Rows[rowIndex];
            var VM = row.DataBoundItem as SectionMappingItemViewModel;

            if (VM == null)
            {
                // Every bound row is expected to carry a SectionMappingItemViewModel; any other
                // bound item is treated as an error.
                throw new InvalidOperationException();
            }
            var item = VM.GetItem();
            DataGridViewCellStyle? style = new DataGridViewCellStyle();

            // None is checked first, so an unmapped item gets pale yellow colours whether it is
            // valid or not; a mapped but invalid item is pale red, and any other item is white
            // with a green selection.
            if (item.ActiveSectionMappingType == SectionMappingType.None)
            {
                style.BackColor = Color.FromArgb(255, 243, 205);
                style.ForeColor = Color.FromArgb(102, 60, 0);
                style.SelectionBackColor = Color.FromArgb(255, 190, 89);
                style.SelectionForeColor = Color.FromArgb(61, 36, 0);
            }
            else if (!item.IsValid)
            {
                style.BackColor = Color.FromArgb(255, 235, 238);
                style.ForeColor = Color.FromArgb(121, 32, 51);
                style.SelectionBackColor = Color.FromArgb(255, 164, 169);
                style.SelectionForeColor = Color.FromArgb(78, 20, 33);
            }
            else
            {
                style.BackColor = Color.White;
                style.ForeColor = Color.FromArgb(50, 50, 50);
                style.SelectionBackColor = Color.FromArgb(200, 250, 200);
                style.SelectionForeColor = Color.FromArgb(0, 80, 0);
            }

            // A new style object is assigned to each row, so rows never share a style instance.
            row.DefaultCellStyle = style;
            row.HeaderCell.Style = style;
        }
        /// <summary>
        /// Applies conditional row styling to all rows in the mapping grid.
        /// </summary>
        private void ApplyConditionalFormatting()
        {
            // Rows.Count is read on every pass, and each index is in range, so the per-row bounds
            // check never throws here.
            for (int i = 0; i < dgvSectionMappings.Rows.Count; i++)
            {
                ApplyConditionalFormattingToRow(i);
            }
        }
    }
}
