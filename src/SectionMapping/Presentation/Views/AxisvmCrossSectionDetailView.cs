using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AXISVM_SectionLibraryExporter.Models;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;

namespace RevitApiDLL.SectionMapping.Presentation.Views
{
    /// <summary>
    /// The cross-sections of one AxisVM library table (name, height, width) beside the details of the selected one.
    /// Raises <see cref="CrossSectionSelectionChanged"/> when the selected row changes (not when the presenter selects one) and
    /// <see cref="DetailedViewDisplayed"/> when it is first shown.
    /// </summary>
    public class AxisvmCrossSectionDetailView : UserControl, IAxisvmCrossSectionDetailView
    {
        private readonly DataGridView dgvCrossSections;
        private readonly PropertyGrid pgSectionDetails;
        private CrossSection? _selectedSection;
        private bool _isDisplayed;
        private bool _isUpdatingSelection;

        public event EventHandler<CrossSection>? CrossSectionSelectionChanged;
        public event EventHandler? DetailedViewDisplayed;

        public AxisvmCrossSectionDetailView()
        {
            var tableLayoutPanel1 = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 1 };
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            dgvCrossSections = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = Color.White
            };
            dgvCrossSections.SelectionChanged += dgvCrossSections_SelectionChanged;
            pgSectionDetails = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false, PropertySort = PropertySort.Categorized };
            tableLayoutPanel1.Controls.Add(dgvCrossSections, 0, 0);
            tableLayoutPanel1.Controls.Add(pgSectionDetails, 1, 0);
            Controls.Add(tableLayoutPanel1);
            Load += AxisvmCrossSectionDetailView_Load;
        }

        public UserControl GetControl() => this;

        public List<CrossSectionViewModel> CrossSections
        {
            set => dgvCrossSections.DataSource = new BindingList<CrossSectionViewModel>(value ?? new List<CrossSectionViewModel>());
        }

        public CrossSection SelectedSection
        {
            set
            {
                _selectedSection = value;
                SelectRowOfSelectedSection();
            }
        }

        public CrossSectionDetailViewModel SectionDetails
        {
            set => pgSectionDetails.SelectedObject = value;
        }

        public void SetTabPageBackgroundColor()
        {
            if (Parent is TabPage tabPage)
            {
                tabPage.UseVisualStyleBackColor = false;
                tabPage.BackColor = SystemColors.Control;
            }
        }

        private void SelectRowOfSelectedSection()
        {
            var row = dgvCrossSections.Rows.Cast<DataGridViewRow>()
                .FirstOrDefault(r => r.DataBoundItem is CrossSectionViewModel vm && vm.GetSection() == _selectedSection);
            if (row == null)
                return;

            _isUpdatingSelection = true;
            try
            {
                dgvCrossSections.CurrentCell = row.Cells[0];
                row.Selected = true;
            }
            finally
            {
                _isUpdatingSelection = false;
            }
        }

        private void AxisvmCrossSectionDetailView_Load(object? sender, EventArgs e)
        {
            // The grid binds again when it is created and selects its first row: show the presenter's selection instead.
            SelectRowOfSelectedSection();
            _isDisplayed = true;
            // Raised once the current layout pass is over, so that a presenter subscribing right after embedding the view hears it.
            BeginInvoke(new Action(() => DetailedViewDisplayed?.Invoke(this, EventArgs.Empty)));
        }

        private void dgvCrossSections_SelectionChanged(object? sender, EventArgs e)
        {
            // Only the user's choices count: not the grid's own selection while it is made, bound or disposed (Mono clears it then).
            if (_isUpdatingSelection || !_isDisplayed || Disposing)
                return;

            if (dgvCrossSections.CurrentRow?.DataBoundItem is CrossSectionViewModel vm)
                CrossSectionSelectionChanged?.Invoke(this, vm.GetSection());
        }
    }
}
