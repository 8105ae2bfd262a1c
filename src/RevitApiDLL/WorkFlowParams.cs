/*
 * A Windows Forms dialog that asks for three workflow choices: which properties to compare between
 * two elements, what to do when a comparison is ambiguous, and what to do with elements missing
 * from the imported file. The designer text is replaced with resource strings after the controls
 * are built. The radio button states are copied into the public fields only when the form closes,
 * so callers should read those fields after closing it.
 */
using RevitApiDLL.Resources;
using System.Windows.Forms;

namespace RevitApiDLL
{
    public class WorkFlowParams : Form
    {
        private System.ComponentModel.IContainer components;
        private RadioButton rbGeometry;

        private RadioButton rbGeometryAndMaterial;

        private Label labelInfo;
        private Button button1;
        private RadioButton rbKeepOldOne;
        private RadioButton rbImportNew;

        /// <summary>
        /// Starts as GeometryAndMaterial, matching the button checked by default. The other two
        /// fields are set only in FormClosing.
        /// </summary>
        public WorkFlowCompareType CompareType = WorkFlowCompareType.GeometryAndMaterial;
        private Label label1;
        public TaskAtAmbiguousCase AmbiguousCase;
        public NotFoundElementTask NotFoundElement;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Label label2;
        private RadioButton rbLeaveThem;
        private RadioButton rbDelete;


        public WorkFlowParams()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the controls whose text this
            // overwrites.
            SetCaptions();
        }

        private void SetCaptions()
        {
            Text = strings.WorkFlowParamsFormHeader;
            labelInfo.Text = strings.ParamsToConsiderInWorkFlow;
            label1.Text = strings.AtMissingInfo;
            label2.Text = strings.AtNoElementFoundInFile;
            rbGeometry.Text = strings.OnlyGeom;
            rbGeometryAndMaterial.Text = strings.GeomAndMaterial;
            rbKeepOldOne.Text = strings.KeepOld;
            rbImportNew.Text = strings.ImportNew;
            rbLeaveThem.Text = strings.KeepOriginals;
            rbDelete.Text = strings.EraseThem;

        }


        private void WorkFlowParams_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Each panel holds one exclusive pair of radio buttons, so an unchecked first button
            // means its partner was chosen. FormClosing also fires when the window is closed
            // without OK, so the fields are filled either way.
            CompareType = rbGeometry.Checked == true ? WorkFlowCompareType.Geometry : WorkFlowCompareType.GeometryAndMaterial;

            AmbiguousCase 
                = rbImportNew.Checked == true 
                        ? TaskAtAmbiguousCase.ImportNew 
                        : TaskAtAmbiguousCase.KeepOld;

            NotFoundElement
                = rbLeaveThem.Checked == true
                        ? NotFoundElementTask.LeavUnchanged
                        : NotFoundElementTask.DeletThem;

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// button1 returns DialogResult.OK and is the AcceptButton, so pressing Enter confirms.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkFlowParams));
            rbGeometry = new RadioButton();
            rbGeometryAndMaterial = new RadioButton();
            labelInfo = new Label();
            button1 = new Button();
            rbKeepOldOne = new RadioButton();
            rbImportNew = new RadioButton();
            label1 = new Label();
            panel1 = new Panel();
            panel2 = new Panel();
            panel3 = new Panel();
            label2 = new Label();
            rbLeaveThem = new RadioButton();
            rbDelete = new RadioButton();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            panel3.SuspendLayout();
            SuspendLayout();
            // 
            // rbGeometry
            // 
            rbGeometry.AutoSize = true;
            rbGeometry.FlatStyle = FlatStyle.Flat;
            rbGeometry.Location = new System.Drawing.Point(29, 22);
            rbGeometry.Name = "rbGeometry";
            rbGeometry.Size = new System.Drawing.Size(91, 17);
            rbGeometry.TabIndex = 9;
            rbGeometry.Text = "Only geometry";
            rbGeometry.UseVisualStyleBackColor = true;
            // 
            // rbGeometryAndMaterial
            // 
            rbGeometryAndMaterial.AutoSize = true;
            rbGeometryAndMaterial.Checked = true;
            rbGeometryAndMaterial.FlatStyle = FlatStyle.Flat;
            rbGeometryAndMaterial.Location = new System.Drawing.Point(29, 45);
            rbGeometryAndMaterial.Name = "rbGeometryAndMaterial";
            rbGeometryAndMaterial.Size = new System.Drawing.Size(129, 17);
            rbGeometryAndMaterial.TabIndex = 8;
            rbGeometryAndMaterial.TabStop = true;
            rbGeometryAndMaterial.Text = "Geometry and material";
            rbGeometryAndMaterial.UseVisualStyleBackColor = true;
            // 
            // labelInfo
            // 
            labelInfo.Location = new System.Drawing.Point(3, 0);
            labelInfo.Name = "labelInfo";
            labelInfo.Size = new System.Drawing.Size(472, 19);
            labelInfo.TabIndex = 7;
            labelInfo.Text = "What parameters shall be considered when comparing two elements?";
            // 
            // button1
            // 
            button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            button1.DialogResult = DialogResult.OK;
            button1.FlatStyle = FlatStyle.Flat;
            button1.ImeMode = ImeMode.NoControl;
            button1.Location = new System.Drawing.Point(539, 242);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(75, 23);
            button1.TabIndex = 6;
            button1.Text = "OK";
            button1.UseVisualStyleBackColor = true;
            // 
            // rbKeepOldOne
            // 
            rbKeepOldOne.AutoSize = true;
            rbKeepOldOne.FlatStyle = FlatStyle.Flat;
            rbKeepOldOne.Location = new System.Drawing.Point(29, 22);
            rbKeepOldOne.Name = "rbKeepOldOne";
            rbKeepOldOne.Size = new System.Drawing.Size(124, 17);
            rbKeepOldOne.TabIndex = 12;
            rbKeepOldOne.Text = "Keep the old element";
            rbKeepOldOne.UseVisualStyleBackColor = true;
            // 
            // rbImportNew
            // 
            rbImportNew.AutoSize = true;
            rbImportNew.Checked = true;
            rbImportNew.FlatStyle = FlatStyle.Flat;
            rbImportNew.Location = new System.Drawing.Point(29, 45);
            rbImportNew.Name = "rbImportNew";
            rbImportNew.Size = new System.Drawing.Size(185, 17);
            rbImportNew.TabIndex = 11;
            rbImportNew.TabStop = true;
            rbImportNew.Text = "Import new and delete the old one";
            rbImportNew.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(3, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(472, 19);
            label1.TabIndex = 10;
            label1.Text = "What shall we do with elements when compare is ambiguous?";
            // 
            // panel1
            // 
            panel1.Controls.Add(labelInfo);
            panel1.Controls.Add(rbGeometryAndMaterial);
            panel1.Controls.Add(rbGeometry);
            panel1.Location = new System.Drawing.Point(12, 12);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(608, 70);
            panel1.TabIndex = 13;
            // 
            // panel2
            // 
            panel2.Controls.Add(rbKeepOldOne);
            panel2.Controls.Add(label1);
            panel2.Controls.Add(rbImportNew);
            panel2.Location = new System.Drawing.Point(12, 88);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(608, 68);
            panel2.TabIndex = 14;
            // 
            // panel3
            // 
            panel3.Controls.Add(rbLeaveThem);
            panel3.Controls.Add(rbDelete);
            panel3.Controls.Add(label2);
            panel3.Location = new System.Drawing.Point(12, 162);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(608, 74);
            panel3.TabIndex = 15;
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(3, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(578, 19);
            label2.TabIndex = 4;
            label2.Text = "What would you like to do with elements that cannot be found in the imported file?";
            // 
            // rbLeaveThem
            // 
            rbLeaveThem.AutoSize = true;
            rbLeaveThem.Checked = true;
            rbLeaveThem.FlatStyle = FlatStyle.Flat;
            rbLeaveThem.Location = new System.Drawing.Point(29, 23);
            rbLeaveThem.Name = "rbLeaveThem";
            rbLeaveThem.Size = new System.Drawing.Size(137, 17);
            rbLeaveThem.TabIndex = 7;
            rbLeaveThem.TabStop = true;
            rbLeaveThem.Text = "Leave them unchanged";
            rbLeaveThem.UseVisualStyleBackColor = true;
            // 
            // rbDelete
            // 
            rbDelete.AutoSize = true;
            rbDelete.FlatStyle = FlatStyle.Flat;
            rbDelete.Location = new System.Drawing.Point(29, 46);
            rbDelete.Name = "rbDelete";
            rbDelete.Size = new System.Drawing.Size(148, 17);
            rbDelete.TabIndex = 6;
            rbDelete.Text = "Remove them from project";
            rbDelete.UseVisualStyleBackColor = true;
            // 
            // WorkFlowParams
            // 
            AcceptButton = button1;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(626, 277);
            Controls.Add(panel3);
            Controls.Add(panel2);
            Controls.Add(panel1);
            Controls.Add(button1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "WorkFlowParams";
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            this.Text = "WorkFlow Parameters";
            FormClosing += WorkFlowParams_FormClosing;
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            ResumeLayout(false);

        }

        #endregion
    }
}
