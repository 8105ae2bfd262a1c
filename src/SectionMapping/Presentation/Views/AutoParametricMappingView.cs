/*
 * Builds the panel that shows how a Revit section was matched to an AxisVM parametric section. A
 * presenter fills it through write-only setters and DrawSection, and the view stores nothing else.
 * The layout is a 3 × 3 table: row 0 holds the recognition label across all columns, row 1 holds
 * titles over the first two columns, and row 2 holds the Revit parameter grid, the AxisVM
 * parameter list and the drawing panel.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis.Utilities;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;

namespace RevitApiDLL.SectionMapping.Presentation.Views
{
    /// <summary>
    /// View of the automatic parametric mapping: the recognised AxisVM parametric section, the Revit start parameters,
    /// the AxisVM parameters of the recognised section and a drawing of it.
    /// </summary>
    public class AutoParametricMappingView : UserControl, IAutoParametricMappingView
    {
        /// <summary>
        /// Drawing callback from the presenter; it stays null until DrawSection is called, and the
        /// panel then paints white only.
        /// </summary>
        private Action<Graphics>? _drawSectionAction;

        private readonly TableLayoutPanel tableLayoutPanel1;
        private readonly Label lblRecognizedSection;
        private readonly DataGridView dgvRevitParameters;
        private readonly ListBox lbAxisvmParameters;
        private readonly Panel panelSection;

        public AutoParametricMappingView()
        {
            // Columns share the width 40/25/35 percent; the first two rows have fixed heights and
            // the third takes the remaining space.
            tableLayoutPanel1 = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 3, BackColor = Color.WhiteSmoke };
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));

            lblRecognizedSection = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Padding = new Padding(5) };
            dgvRevitParameters = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = Color.WhiteSmoke,
                Margin = new Padding(5)
            };
            // Each ParamNameOrderRec is shown by its Name.
            lbAxisvmParameters = new ListBox { Dock = DockStyle.Fill, DisplayMember = nameof(ParamNameOrderRec.Name), Margin = new Padding(5) };
            panelSection = new Panel { Dock = DockStyle.Fill, BackColor = Color.White, BorderStyle = BorderStyle.FixedSingle, Margin = new Padding(5) };
            panelSection.Paint += panelSection_Paint;

            tableLayoutPanel1.Controls.Add(lblRecognizedSection, 0, 0);
            tableLayoutPanel1.SetColumnSpan(lblRecognizedSection, 3);
            tableLayoutPanel1.Controls.Add(CreateTitle(strings.SecMap_ParamForm_lblRevitStartParameters), 0, 1);
            tableLayoutPanel1.Controls.Add(CreateTitle(strings.SecMap_ParamForm_lblAxisvmSectionParameters), 1, 1);
            tableLayoutPanel1.Controls.Add(dgvRevitParameters, 0, 2);
            tableLayoutPanel1.Controls.Add(lbAxisvmParameters, 1, 2);
            tableLayoutPanel1.Controls.Add(panelSection, 2, 2);
            Controls.Add(tableLayoutPanel1);
        }

        public UserControl GetControl() => this;

        public string RecognizedParametricSectionType
        {
            // The label shows the localized caption followed by ": " and the section type name.
            set => lblRecognizedSection.Text = strings.SecMap_ParamForm_lblRecognizedAxisvmParametricSection + ": " + value;
        }

        public List<SectionParameterViewModel> RevitSectionParameters
        {
            // Each assignment replaces the grid's data source.
            set => dgvRevitParameters.DataSource = value;
        }

        public List<ParamNameOrderRec> RecognizedSectionParameters
        {
            set => lbAxisvmParameters.DataSource = value;
        }

        public void DrawSection(Action<Graphics> drawSectionAction)
        {
            // The callback is stored and the panel is invalidated, so the drawing happens in the
            // next Paint and again on every repaint.
            _drawSectionAction = drawSectionAction;
            panelSection.Invalidate();
        }

        /// <summary>
        /// Hiding or showing the inner table keeps the UserControl itself in place in its parent.
        /// </summary>
        public void HideView() => tableLayoutPanel1.Hide();

        public void ShowView() => tableLayoutPanel1.Show();

        private void panelSection_Paint(object? sender, PaintEventArgs e)
        {
            // Clearing first removes the previous drawing before the stored callback draws.
            e.Graphics.Clear(Color.White);
            _drawSectionAction?.Invoke(e.Graphics);
        }

        private static Label CreateTitle(string text) =>
            new Label { Text = text, Dock = DockStyle.Fill, Font = new Font("Segoe UI", 9F, FontStyle.Bold), Padding = new Padding(5, 5, 5, 0) };
    }
}
