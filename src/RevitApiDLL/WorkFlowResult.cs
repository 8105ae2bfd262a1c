/*
 * Shows a dialog that summarises an import: it counts the jobs in the workflow's JobsAfterImport
 * by type and reads the ambiguous count from AmbiguousElements, then writes these counts into the
 * labels. The constructor fills everything once, and the counts are not refreshed while the dialog
 * stays open. Ticking the Select box enables a radio button only for each group that has elements.
 * When the form closes, the chosen group is stored in SelectType for the caller to read. Deleted
 * elements are counted and shown but have no radio button, so they cannot be chosen.
 */
using RevitApiDLL.Resources;
using System;
using System.Windows.Forms;

namespace RevitApiDLL
{
    public partial class WorkFlowResult : Form
    {
        private readonly WorkFlow _workFlowObj;

        private int _newCount;
        private int _modifiedCount;
        private int _deletedCount;
        private int _unchangedCount;
        /// <summary>
        /// Stays Nothing unless FormClosing sets it, so it is only meaningful once the dialog has
        /// closed.
        /// </summary>
        public SelectAfter SelectType = SelectAfter.Nothing;

        /// <summary>
        /// A zero count shows as "--" rather than "0", so 0 gives "--" and 7 gives "7".
        /// </summary>
        private static string SetText(int value) => value == 0 ? "--" : value.ToString();

        /// <summary>
        /// The counters are reset first so that a second call does not add to the old totals. A job
        /// type outside the four handled here throws NotImplementedException, which would abort the
        /// constructor. This method needs _workFlowObj to be assigned.
        /// </summary>
        private void CalcQuantities()
        {
            _newCount = 0;
            _modifiedCount = 0;
            _deletedCount = 0;
            _unchangedCount = 0;
            foreach (var job in _workFlowObj.JobsAfterImport.Values)
            {
                switch (job.Jobtype)
                {
                    case WorkFlowType.Modify:
                        _modifiedCount++;
                        break;
                    case WorkFlowType.New:
                        _newCount++;
                        break;
                    case WorkFlowType.Unchanged:
                        _unchangedCount++;
                        break;
                    case WorkFlowType.Delete:
                        _deletedCount++;
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }
        }

        public WorkFlowResult(WorkFlow workFlow)
        {
            // This must come first, because SetCaptions and the label assignments below need the
            // designer-created controls to exist.
            InitializeComponent();
            _workFlowObj = workFlow;
            SetCaptions();
            CalcQuantities();
            lbNewCount.Text = SetText(_newCount);
            lbModifiedCount.Text = SetText(_modifiedCount);
            lbDeletedCount.Text = SetText(_deletedCount);
            lbUnchangedCount.Text = SetText(_unchangedCount);
            // The ambiguous count comes straight from the workflow's AmbiguousElements collection,
            // not from the job counts.
            lbAmbiguousCount.Text = SetText(_workFlowObj.AmbiguousElements.Count);
        }

        private void cbSelect_CheckedChanged(object sender, EventArgs e)
        {
            if (cbSelect.Checked)
            {
                // A group whose count is zero stays disabled, so an empty category cannot be
                // chosen.
                rbNew.Enabled = _newCount > 0;
                rbAmbiguous.Enabled = _workFlowObj.AmbiguousElements.Count > 0;
                rbUnchanged.Enabled = _unchangedCount > 0;
                rbModified.Enabled = _modifiedCount > 0;

                // The four checks below auto-select the group when exactly one is enabled. With
                // two or more enabled, the existing radio choice is left as it is.
                if (rbNew.Enabled && !rbAmbiguous.Enabled && !rbUnchanged.Enabled && !rbModified.Enabled)
                    rbNew.Checked = true;

                if (!rbNew.Enabled && rbAmbiguous.Enabled && !rbUnchanged.Enabled && !rbModified.Enabled)
                    rbAmbiguous.Checked = true;

                if (!rbNew.Enabled && !rbAmbiguous.Enabled && rbUnchanged.Enabled && !rbModified.Enabled)
                    rbUnchanged.Checked = true;

                if (!rbNew.Enabled && !rbAmbiguous.Enabled && !rbUnchanged.Enabled && rbModified.Enabled)
                    rbModified.Checked = true;
            }
            else
            {
                rbNew.Enabled = false;
                rbAmbiguous.Enabled = false;
                rbUnchanged.Enabled = false;
                rbModified.Enabled = false;
            }
        }

        private void WorkFlowResult_FormClosing(object sender, FormClosingEventArgs e)
        {
            // With Select unticked, any radio state is ignored. Radio buttons in the same parent
            // are mutually exclusive, so at most one of the branches below applies. If none is
            // checked, SelectType keeps its earlier value.
            if (!cbSelect.Checked) 
                SelectType = SelectAfter.Nothing;
            else
            {
                if (rbNew.Checked)
                    SelectType = SelectAfter.New;
                if (rbModified.Checked)
                    SelectType = SelectAfter.Modify;
                if (rbUnchanged.Checked)
                    SelectType = SelectAfter.Unchanged;
                if (rbAmbiguous.Checked)
                    SelectType = SelectAfter.Ambiguous;
            }
        }

        /// <summary>
        /// Localised captions from the resource strings replace the designer text. The ambiguous
        /// label uses the missing-element-info string.
        /// </summary>
        private void SetCaptions()
        {
            cbSelect.Text = strings.Select;
            lbNew.Text = strings.NewElements;
            lbModified.Text = strings.ModifiedElements;
            lbUnchanged.Text = strings.UnchangedElements;
            lbAmbiguous.Text = strings.MissingElementInfo;
            lbDeleted.Text = strings.ErasedElements;
        }
    }
}
