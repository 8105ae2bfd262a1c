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
            // Raised once the current layout pass is over, so that a presenter subscribing right after embedding the view hears it.
            Load += (s, e) => BeginInvoke(new Action(() => DetailedViewDisplayed?.Invoke(this, EventArgs.Empty)));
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
                var row = dgvCrossSections.Rows.Cast<DataGridViewRow>()
                    .FirstOrDefault(r => r.DataBoundItem is CrossSectionViewModel vm && vm.GetSection() == value);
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

        private void dgvCrossSections_SelectionChanged(object? sender, EventArgs e)
        {
            if (_isUpdatingSelection)
                return;

            if (dgvCrossSections.CurrentRow?.DataBoundItem is CrossSectionViewModel vm)
                CrossSectionSelectionChanged?.Invoke(this, vm.GetSection());
        }
    }
}
