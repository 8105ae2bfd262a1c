/*
 * Binds the section parameters, turned into view models, to a read-only grid and sets the
 * control's height so the whole grid fits without scrollbars.
 */
using System.Drawing;
using System.Windows.Forms;
using RevitApiDLL.SectionAnalysis.Models.Parameters;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Services;

namespace RevitApiDLL.SectionMapping.Presentation.Views
{
    /// <summary>
    /// Read-only grid of the section parameters (name and value in mm; "N/A" for an invalid one).
    /// </summary>
    public class SectionParametersDataGridView : UserControl, IDataView<SectionParameters>
    {
        private readonly DataGridView dgvParameters;

        public SectionParametersDataGridView()
        {
            dgvParameters = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = Color.White,
                ScrollBars = ScrollBars.None
            };
            Controls.Add(dgvParameters);
        }

        public UserControl UserControl => this;

        public void Display(SectionParameters data)
        {
            var viewModels = data.Parameters.ToViewModels(dimensionsOnly: false);
            dgvParameters.DataSource = viewModels;
            // The height is the header plus one template row height per model plus 3 pixels of
            // slack; for example, a 23 px header and 4 rows of 22 px give 23 + 88 + 3 = 114.
            // Scrollbars are off, so this height is what keeps the rows visible.
            Height = dgvParameters.ColumnHeadersHeight + viewModels.Count * dgvParameters.RowTemplate.Height + 3;
        }
    }
}
