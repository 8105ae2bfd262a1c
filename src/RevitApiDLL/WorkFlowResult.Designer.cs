namespace RevitApiDLL
{
    partial class WorkFlowResult
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkFlowResult));
            this.button1 = new System.Windows.Forms.Button();
            this.lbNew = new System.Windows.Forms.Label();
            this.lbDeleted = new System.Windows.Forms.Label();
            this.lbModified = new System.Windows.Forms.Label();
            this.lbAmbiguous = new System.Windows.Forms.Label();
            this.lbNewCount = new System.Windows.Forms.Label();
            this.lbDeletedCount = new System.Windows.Forms.Label();
            this.lbModifiedCount = new System.Windows.Forms.Label();
            this.lbAmbiguousCount = new System.Windows.Forms.Label();
            this.rbNew = new System.Windows.Forms.RadioButton();
            this.rbModified = new System.Windows.Forms.RadioButton();
            this.rbAmbiguous = new System.Windows.Forms.RadioButton();
            this.rbUnchanged = new System.Windows.Forms.RadioButton();
            this.lbUnchangedCount = new System.Windows.Forms.Label();
            this.lbUnchanged = new System.Windows.Forms.Label();
            this.cbSelect = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button1.Location = new System.Drawing.Point(237, 161);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // lbNew
            // 
            this.lbNew.AutoSize = true;
            this.lbNew.Location = new System.Drawing.Point(12, 28);
            this.lbNew.Name = "lbNew";
            this.lbNew.Size = new System.Drawing.Size(77, 13);
            this.lbNew.TabIndex = 4;
            this.lbNew.Text = "New elements:";
            // 
            // lbDeleted
            // 
            this.lbDeleted.AutoSize = true;
            this.lbDeleted.Location = new System.Drawing.Point(12, 116);
            this.lbDeleted.Name = "lbDeleted";
            this.lbDeleted.Size = new System.Drawing.Size(92, 13);
            this.lbDeleted.TabIndex = 5;
            this.lbDeleted.Text = "Deleted elements:";
            // 
            // lbModified
            // 
            this.lbModified.AutoSize = true;
            this.lbModified.Location = new System.Drawing.Point(12, 50);
            this.lbModified.Name = "lbModified";
            this.lbModified.Size = new System.Drawing.Size(95, 13);
            this.lbModified.TabIndex = 6;
            this.lbModified.Text = "Modified elements:";
            // 
            // lbAmbiguous
            // 
            this.lbAmbiguous.Location = new System.Drawing.Point(12, 94);
            this.lbAmbiguous.Name = "lbAmbiguous";
            this.lbAmbiguous.Size = new System.Drawing.Size(173, 13);
            this.lbAmbiguous.TabIndex = 7;
            this.lbAmbiguous.Text = "Ambiguous elements:";
            // 
            // lbNewCount
            // 
            this.lbNewCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbNewCount.Location = new System.Drawing.Point(125, 28);
            this.lbNewCount.Name = "lbNewCount";
            this.lbNewCount.Size = new System.Drawing.Size(100, 13);
            this.lbNewCount.TabIndex = 8;
            this.lbNewCount.Text = "--";
            this.lbNewCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbDeletedCount
            // 
            this.lbDeletedCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbDeletedCount.Location = new System.Drawing.Point(125, 116);
            this.lbDeletedCount.Name = "lbDeletedCount";
            this.lbDeletedCount.Size = new System.Drawing.Size(100, 13);
            this.lbDeletedCount.TabIndex = 9;
            this.lbDeletedCount.Text = "--";
            this.lbDeletedCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbModifiedCount
            // 
            this.lbModifiedCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbModifiedCount.Location = new System.Drawing.Point(125, 50);
            this.lbModifiedCount.Name = "lbModifiedCount";
            this.lbModifiedCount.Size = new System.Drawing.Size(100, 13);
            this.lbModifiedCount.TabIndex = 10;
            this.lbModifiedCount.Text = "--";
            this.lbModifiedCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbAmbiguousCount
            // 
            this.lbAmbiguousCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbAmbiguousCount.Location = new System.Drawing.Point(191, 94);
            this.lbAmbiguousCount.Name = "lbAmbiguousCount";
            this.lbAmbiguousCount.Size = new System.Drawing.Size(34, 13);
            this.lbAmbiguousCount.TabIndex = 11;
            this.lbAmbiguousCount.Text = "--";
            this.lbAmbiguousCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rbNew
            // 
            this.rbNew.AutoSize = true;
            this.rbNew.Checked = true;
            this.rbNew.Enabled = false;
            this.rbNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbNew.Location = new System.Drawing.Point(267, 28);
            this.rbNew.Name = "rbNew";
            this.rbNew.Size = new System.Drawing.Size(13, 12);
            this.rbNew.TabIndex = 12;
            this.rbNew.TabStop = true;
            this.rbNew.UseVisualStyleBackColor = true;
            // 
            // rbModified
            // 
            this.rbModified.AutoSize = true;
            this.rbModified.Enabled = false;
            this.rbModified.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbModified.Location = new System.Drawing.Point(267, 50);
            this.rbModified.Name = "rbModified";
            this.rbModified.Size = new System.Drawing.Size(13, 12);
            this.rbModified.TabIndex = 14;
            this.rbModified.UseVisualStyleBackColor = true;
            // 
            // rbAmbiguous
            // 
            this.rbAmbiguous.AutoSize = true;
            this.rbAmbiguous.Enabled = false;
            this.rbAmbiguous.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbAmbiguous.Location = new System.Drawing.Point(267, 94);
            this.rbAmbiguous.Name = "rbAmbiguous";
            this.rbAmbiguous.Size = new System.Drawing.Size(13, 12);
            this.rbAmbiguous.TabIndex = 15;
            this.rbAmbiguous.UseVisualStyleBackColor = true;
            // 
            // rbUnchanged
            // 
            this.rbUnchanged.AutoSize = true;
            this.rbUnchanged.Enabled = false;
            this.rbUnchanged.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbUnchanged.Location = new System.Drawing.Point(267, 72);
            this.rbUnchanged.Name = "rbUnchanged";
            this.rbUnchanged.Size = new System.Drawing.Size(13, 12);
            this.rbUnchanged.TabIndex = 19;
            this.rbUnchanged.UseVisualStyleBackColor = true;
            // 
            // lbUnchangedCount
            // 
            this.lbUnchangedCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbUnchangedCount.Location = new System.Drawing.Point(125, 72);
            this.lbUnchangedCount.Name = "lbUnchangedCount";
            this.lbUnchangedCount.Size = new System.Drawing.Size(100, 13);
            this.lbUnchangedCount.TabIndex = 18;
            this.lbUnchangedCount.Text = "--";
            this.lbUnchangedCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbUnchanged
            // 
            this.lbUnchanged.AutoSize = true;
            this.lbUnchanged.Location = new System.Drawing.Point(12, 72);
            this.lbUnchanged.Name = "lbUnchanged";
            this.lbUnchanged.Size = new System.Drawing.Size(111, 13);
            this.lbUnchanged.TabIndex = 17;
            this.lbUnchanged.Text = "Unchanged elements:";
            // 
            // cbSelect
            // 
            this.cbSelect.AutoSize = true;
            this.cbSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbSelect.Location = new System.Drawing.Point(245, 8);
            this.cbSelect.Name = "cbSelect";
            this.cbSelect.Size = new System.Drawing.Size(53, 17);
            this.cbSelect.TabIndex = 20;
            this.cbSelect.Text = "Select";
            this.cbSelect.UseVisualStyleBackColor = true;
            this.cbSelect.CheckedChanged += new System.EventHandler(this.cbSelect_CheckedChanged);
            // 
            // WorkFlowResult
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 196);
            this.Controls.Add(this.cbSelect);
            this.Controls.Add(this.rbUnchanged);
            this.Controls.Add(this.lbUnchangedCount);
            this.Controls.Add(this.lbUnchanged);
            this.Controls.Add(this.rbAmbiguous);
            this.Controls.Add(this.rbModified);
            this.Controls.Add(this.rbNew);
            this.Controls.Add(this.lbAmbiguousCount);
            this.Controls.Add(this.lbModifiedCount);
            this.Controls.Add(this.lbDeletedCount);
            this.Controls.Add(this.lbNewCount);
            this.Controls.Add(this.lbAmbiguous);
            this.Controls.Add(this.lbModified);
            this.Controls.Add(this.lbDeleted);
            this.Controls.Add(this.lbNew);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WorkFlowResult";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WorkFlowResult_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label lbNew;
        private System.Windows.Forms.Label lbDeleted;
        private System.Windows.Forms.Label lbModified;
        private System.Windows.Forms.Label lbAmbiguous;
        private System.Windows.Forms.Label lbNewCount;
        private System.Windows.Forms.Label lbDeletedCount;
        private System.Windows.Forms.Label lbModifiedCount;
        private System.Windows.Forms.Label lbAmbiguousCount;
        private System.Windows.Forms.RadioButton rbNew;
        private System.Windows.Forms.RadioButton rbModified;
        private System.Windows.Forms.RadioButton rbAmbiguous;
        private System.Windows.Forms.RadioButton rbUnchanged;
        private System.Windows.Forms.Label lbUnchangedCount;
        private System.Windows.Forms.Label lbUnchanged;
        private System.Windows.Forms.CheckBox cbSelect;
    }
}
