using AXISVM_SectionLibraryExporter.Models;
using AXISVM_SectionLibraryExporter.Models.Enums;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;
using System.ComponentModel;
using System.Windows.Forms;

namespace RevitApiDLL.SectionMapping.Views
{
    /// <summary>
    /// View component that implements the contract for displaying cross-section shape selection
    /// and allowing users to browse the resulting tables in the mapping wizard.
    /// It serves as the main container for coordinating the Presenter's commands (e.g., updating the tables
    /// or the detailed profile) to be displayed in sub-views, while also notifying the Presenter of user actions.
    /// </summary>
    public partial class FromAxisvmLibMappingView : UserControl, IFromAxisvmLibMappingView, IMappingView
    {
        // A Map for RadioButtons to handle shape selection in mapping wizard.
        private Dictionary<CrossSectionShape, RadioButton>? _buttonMap;

        // Dynamically created TabControl object for displaying multiple cross-section profiles.        
        private TabControl? _dynamicTabControl;

        /// <summary>
        /// Constructor: Initializes all UI components and runs the shape selection handler for the first button.
        /// </summary>
        public FromAxisvmLibMappingView()
        {
            // InitializeComponent must run first because the call below reads rbRectangular. That
            // handler raises ShapeSelectionChanged only if rbRectangular is checked and its Tag
            // already holds a shape view model. Tag is set only by the Shapes setter.
            InitializeComponent();
            
            // Automatically trigger the RectangularRadioButton selected event to initialize the view
            rbShapeGroup_CheckedChanged(rbRectangular, EventArgs.Empty);
        }

        /// <summary>
        /// Interface Implementation (IFromAxisvmLibMappingView): Returns the concrete Windows Forms container object. 
        /// Used primarily by the Presenter layer and the Mapping Wizard Host Window to embed the view.
        /// </summary>
        public UserControl GetControl() => this;

        /// <summary>
        /// Interface Implementation (IFromAxisvmLibMappingView): The Presenter pushes the list of shapes
        /// (List<EnumDisplayViewModel<CrossSectionShape>>) to the view, which attaches each one
        /// to the matching RadioButton and its tooltip.
        /// </summary>
        public List<EnumDisplayViewModel<CrossSectionShape>> Shapes
        {
            // The map is built on the first push, and SelectedShape returns silently until then,
            // so Shapes must be set before SelectedShape. Shapes with no button are skipped.
            // Buttons that get no shape keep an empty Tag and never notify the presenter.
            set
            {
                // Initialize the dictionary for the radio buttons
                if (_buttonMap == null)
                {
                    _buttonMap = new Dictionary<CrossSectionShape, RadioButton>
                    {
                        { CrossSectionShape.Rectangular, rbRectangular },
                        { CrossSectionShape.Box, rbBox },
                        { CrossSectionShape.Circle, rbCircle },
                        { CrossSectionShape.Pipe, rbPipe },
	                    { CrossSectionShape.I_shape, rbI_shape },
		                { CrossSectionShape.WedgedI, rbWedgedI },
		                { CrossSectionShape.T_shape, rbT_shape },
	                    { CrossSectionShape.L_shape, rbL_shape },
		                { CrossSectionShape.DoubleL, rbDoubleL },
		                { CrossSectionShape.U_shape, rbU_shape },
		                { CrossSectionShape.DoubleUClosed, rbDoubleUClosed },
		                { CrossSectionShape.DoubleUOpened, rbDoubleUOpened },
		                { CrossSectionShape.C_shape, rbC_shape },
		                { CrossSectionShape.J_shape, rbJ_shape },
		                { CrossSectionShape.S_shape, rbS_shape },
		                { CrossSectionShape.Z_shape, rbZ_shape },
		                { CrossSectionShape.HSQ, rbHSQ },
		                { CrossSectionShape.SFB, rbSFB },
		                { CrossSectionShape.IFB, rbIFB }
                    };
                }

                foreach (EnumDisplayViewModel<CrossSectionShape> vm in value)
                {
                    if (_buttonMap.TryGetValue(vm.Value, out RadioButton? rb))
                    {
                        // Save the data in the radio button's Tag
                        rb.Tag = vm;
                        toolTip1.SetToolTip(rb, vm.DisplayText);
                        
                    }
                }
            }
        }

        /// <summary>
        /// Interface Implementation (IFromAxisvmLibMappingView): The Presenter pushes the tables
        /// available for the selected shape.
        /// </summary>
        public List<SectionTableViewModel> Tables
        {
            set
            {
                // Null clears the grid. Each push binds a new list, so SelectedTable must be set
                // after Tables for the same shape.
                var items = value ?? new List<SectionTableViewModel>();
                dgvSectionTables.DataSource = new BindingList<SectionTableViewModel>(items);
            }
        }

        /// <summary>
        /// Interface Implementation (IFromAxisvmLibMappingView): The Presenter pushes a SectionTable
        /// (AXISVM_SectionLibraryExporter.Models.SectionTable) whose row is then selected in the view.
        /// </summary>
        public SectionTable SelectedTable
        {
            set
            {
                // Cast DataSource to a list
                var binding = dgvSectionTables.DataSource as BindingList<SectionTableViewModel>;
                // An empty grid, such as a shape with no tables, ignores the request instead of
                // throwing.
                if (binding == null || binding.Count == 0)
                    return;

                // Search list for a filename match
                int index = -1;
                for (int i = 0; i < binding.Count; i++)
                {
                    // Rows are matched by TableFileName only, so if two tables share a file name
                    // the first one wins.
                    if (value.TableFileName == binding[i].GetTable().TableFileName)
                    {
                        index = i;
                        break;
                    }
                }

                if (index >= 0)
                {
                    // Sets the selected row
                    dgvSectionTables.ClearSelection();
                    dgvSectionTables.Rows[index].Selected = true;
                    // CurrentCell must be set as well as Selected, because
                    // dgvSectionTables_SelectionChanged reads CurrentRow, not the selected rows.
                    dgvSectionTables.CurrentCell = dgvSectionTables.Rows[index].Cells[0];
                }
                else
                {
                    // Reached only when the grid has rows but none with this file name. The
                    // message requires the table to have an EN name.
                    throw new InvalidOperationException(
                        $"There is no Table named '{value.LocalizedTableNames[SupportedLanguage.EN]}' in the view for the set shape!");
                }
            }
        }

        /// <summary>
        /// Interface Implementation (IFromAxisvmLibMappingView): The Presenter uses this method to programmatically 
        /// check the corresponding radio button based on the shape.
        /// </summary>
        public CrossSectionShape SelectedShape
        {
            set
            {
                if (_buttonMap == null)
                    return;

                // Perform the "selected button" display update, which triggers the CheckedChanged event     
                if (!_buttonMap.TryGetValue(value, out RadioButton? btn))
                {
                    // Before Shapes is set this setter returns quietly, but once the map exists an
                    // unknown shape throws.
                    throw new InvalidOperationException($"There is no button for requested shape ({value}) in the view!");
                }
                // CheckedChanged fires only when the value changes, so setting the shape that is
                // already checked notifies no one.
                btn.Checked = true;
            }
        }

        // --- Interface Implementation (Notify the Presenter of the view actions) ---

        public event EventHandler<CrossSectionShape>? ShapeSelectionChanged;
        public event EventHandler<SectionTable>? TableSelectionChanged;
        
        // --- Dynamically Create Input Display Controls (For both the profile view) ---
        
        /// <summary>
        /// Intercepts the encapsulated UI for a tapered cross-section and injects it into the TabControl of a single view's container.
        /// </summary>
        /// <param name="startView">Start view object.</param>
        /// <param name="endView">End view object.</param>
        public void ShowTaperedLayout(
            IAxisvmCrossSectionDetailView startView,
            IAxisvmCrossSectionDetailView endView)
        {
            // Clearing first keeps exactly one layout in the panel, whichever kind was shown
            // before.
            ClearDetailArea();

            _dynamicTabControl = new TabControl { Dock = DockStyle.Fill };
            var tabStart = new TabPage("Start Section");
            // Adding and docking through separate GetControl calls relies on each view returning
            // the same control every time.
            tabStart.Controls.Add(startView.GetControl());
            // Fit the pure UI control to the TabPage
            startView.GetControl().Dock = DockStyle.Fill;

            var tabEnd = new TabPage("End Section");
            tabEnd.Controls.Add(endView.GetControl());            
            endView.GetControl().Dock = DockStyle.Fill;

            // Ensure the child pane controls have consistent WinForms theme
            startView.SetTabPageBackgroundColor();
            endView.SetTabPageBackgroundColor();

            // The start tab is added first, so it is the page shown initially.
            _dynamicTabControl.TabPages.Add(tabStart);
            _dynamicTabControl.TabPages.Add(tabEnd);

            pnlCrossSectionDetailView.Controls.Add(_dynamicTabControl);
        }

        /// <summary>
        /// Intercepts the encapsulated UI for a prismatic (non-tapered) cross-section 
        /// and injects it into the dynamic container without a TabControl layout.
        /// </summary>
        /// <param name="detailView">Detail View object.</param>
        public void ShowNonTaperedLayout(IAxisvmCrossSectionDetailView detailView)
        {
            ClearDetailArea();

            pnlCrossSectionDetailView.Controls.Add(detailView.GetControl());
            detailView.GetControl().Dock = DockStyle.Fill;
        }

        private void ClearDetailArea()
        {
            pnlCrossSectionDetailView.Controls.Clear();
            // Reset so the field only ever refers to the tab control currently in the panel.
            _dynamicTabControl = null;
        }
        
        // Handler that listens to changes in the Shape selection status
        private void rbShapeGroup_CheckedChanged(object sender, EventArgs e)
        {
            // Checking a grouped button unchecks the previous one, and both raise CheckedChanged.
            // The Checked test keeps only the newly checked button, so the presenter hears one
            // change per user pick.
            if (sender is RadioButton rb && rb.Checked)
            {
                if (rb.Tag is EnumDisplayViewModel<CrossSectionShape> vm)
                {
                    // Update the label
                    lblSelectedShape.Text = vm.DisplayText;

                    // Notify the Presenter that Shape has changed
                    ShapeSelectionChanged?.Invoke(this, vm.Value);
                }
            }
        }

        // Event triggered when a row is selected in the Section Table DataGridView
        private void dgvSectionTables_SelectionChanged(object sender, EventArgs e)
        {
            // Mono's DataGridView clears its selection while it is disposed: that is no user's choice.
            if (Disposing)
                return;

            // Raises nothing when there is no current row or the row is not bound to a
            // SectionTableViewModel.
            if (dgvSectionTables.CurrentRow?.DataBoundItem is not SectionTableViewModel vm)
                return;

            TableSelectionChanged?.Invoke(this, vm.GetTable());
        }
    }
}
