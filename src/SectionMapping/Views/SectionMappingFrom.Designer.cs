namespace RevitApiDLL.SectionMapping.Views
{
    partial class SectionMappingFrom
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        ///  Clean up any resources being used.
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

        #region Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SectionMappingFrom));
            this.btnDeleteAll = new System.Windows.Forms.Button();
            this.dgvSectionMappings = new System.Windows.Forms.DataGridView();
            this.tableLayoutMainView = new System.Windows.Forms.TableLayoutPanel();
            this.lblSectionMappingsTitle = new System.Windows.Forms.Label();
            this.lblDetailedViewTitle = new System.Windows.Forms.Label();
            this.pnlDetailedView = new System.Windows.Forms.Panel();
            this.pnlMappingView = new System.Windows.Forms.Panel();
            this.lblMapToAxisTitle = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnDeleteSelected = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblMappingType = new System.Windows.Forms.Label();
            this.cbMappingType = new System.Windows.Forms.ComboBox();
            this.pnlFeedback = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSectionMappings)).BeginInit();
            this.tableLayoutMainView.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDeleteAll
            // 
            this.btnDeleteAll.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnDeleteAll.Location = new System.Drawing.Point(0, 0);
            this.btnDeleteAll.Margin = new System.Windows.Forms.Padding(5);
            this.btnDeleteAll.Name = "btnDeleteAll";
            this.btnDeleteAll.Size = new System.Drawing.Size(200, 25);
            this.btnDeleteAll.TabIndex = 0;
            this.btnDeleteAll.Text = "Delete All Preferences";
            this.btnDeleteAll.UseVisualStyleBackColor = true;
            this.btnDeleteAll.Click += new System.EventHandler(this.btnDeleteAll_Click);
            // 
            // dgvSectionMappings
            // 
            this.dgvSectionMappings.AllowUserToAddRows = false;
            this.dgvSectionMappings.AllowUserToDeleteRows = false;
            this.dgvSectionMappings.AllowUserToOrderColumns = true;
            this.dgvSectionMappings.AllowUserToResizeColumns = false;
            this.dgvSectionMappings.AllowUserToResizeRows = false;
            this.dgvSectionMappings.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSectionMappings.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSectionMappings.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvSectionMappings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvSectionMappings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSectionMappings.EnableHeadersVisualStyles = false;
            this.dgvSectionMappings.Location = new System.Drawing.Point(15, 50);
            this.dgvSectionMappings.Margin = new System.Windows.Forms.Padding(5);
            this.dgvSectionMappings.MultiSelect = false;
            this.dgvSectionMappings.Name = "dgvSectionMappings";
            this.dgvSectionMappings.ReadOnly = true;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSectionMappings.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvSectionMappings.RowHeadersVisible = false;
            this.dgvSectionMappings.RowHeadersWidth = 20;
            this.tableLayoutMainView.SetRowSpan(this.dgvSectionMappings, 5);
            this.dgvSectionMappings.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSectionMappings.Size = new System.Drawing.Size(397, 610);
            this.dgvSectionMappings.TabIndex = 1;
            this.dgvSectionMappings.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvSectionMappings_DataBindingComplete);
            this.dgvSectionMappings.SelectionChanged += new System.EventHandler(this.dgvSectionMappings_SelectionChanged);
            // 
            // tableLayoutMainView
            // 
            this.tableLayoutMainView.ColumnCount = 4;
            this.tableLayoutMainView.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutMainView.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.tableLayoutMainView.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 65F));
            this.tableLayoutMainView.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutMainView.Controls.Add(this.dgvSectionMappings, 1, 2);
            this.tableLayoutMainView.Controls.Add(this.lblSectionMappingsTitle, 1, 1);
            this.tableLayoutMainView.Controls.Add(this.lblDetailedViewTitle, 2, 1);
            this.tableLayoutMainView.Controls.Add(this.pnlDetailedView, 2, 2);
            this.tableLayoutMainView.Controls.Add(this.pnlMappingView, 2, 6);
            this.tableLayoutMainView.Controls.Add(this.lblMapToAxisTitle, 2, 3);
            this.tableLayoutMainView.Controls.Add(this.panelButtons, 1, 7);
            this.tableLayoutMainView.Controls.Add(this.tableLayoutPanel1, 2, 4);
            this.tableLayoutMainView.Controls.Add(this.pnlFeedback, 2, 5);
            this.tableLayoutMainView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutMainView.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutMainView.Name = "tableLayoutMainView";
            this.tableLayoutMainView.RowCount = 9;
            this.tableLayoutMainView.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutMainView.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutMainView.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutMainView.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutMainView.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutMainView.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutMainView.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.tableLayoutMainView.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutMainView.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutMainView.Size = new System.Drawing.Size(1184, 711);
            this.tableLayoutMainView.TabIndex = 2;
            // 
            // lblSectionMappingsTitle
            // 
            this.lblSectionMappingsTitle.AutoSize = true;
            this.lblSectionMappingsTitle.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblSectionMappingsTitle.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSectionMappingsTitle.Location = new System.Drawing.Point(15, 20);
            this.lblSectionMappingsTitle.Margin = new System.Windows.Forms.Padding(5);
            this.lblSectionMappingsTitle.Name = "lblSectionMappingsTitle";
            this.lblSectionMappingsTitle.Size = new System.Drawing.Size(397, 20);
            this.lblSectionMappingsTitle.TabIndex = 3;
            this.lblSectionMappingsTitle.Text = "Sections to Map";
            this.lblSectionMappingsTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDetailedViewTitle
            // 
            this.lblDetailedViewTitle.AutoSize = true;
            this.lblDetailedViewTitle.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblDetailedViewTitle.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblDetailedViewTitle.Location = new System.Drawing.Point(422, 20);
            this.lblDetailedViewTitle.Margin = new System.Windows.Forms.Padding(5);
            this.lblDetailedViewTitle.Name = "lblDetailedViewTitle";
            this.lblDetailedViewTitle.Size = new System.Drawing.Size(746, 20);
            this.lblDetailedViewTitle.TabIndex = 4;
            this.lblDetailedViewTitle.Text = "Properties of the selected section in the Revit model";
            this.lblDetailedViewTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlDetailedView
            // 
            this.pnlDetailedView.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlDetailedView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDetailedView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDetailedView.Location = new System.Drawing.Point(422, 50);
            this.pnlDetailedView.Margin = new System.Windows.Forms.Padding(5);
            this.pnlDetailedView.Name = "pnlDetailedView";
            this.pnlDetailedView.Size = new System.Drawing.Size(746, 134);
            this.pnlDetailedView.TabIndex = 5;
            // 
            // pnlMappingView
            // 
            this.pnlMappingView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlMappingView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMappingView.Location = new System.Drawing.Point(422, 334);
            this.pnlMappingView.Margin = new System.Windows.Forms.Padding(5);
            this.pnlMappingView.Name = "pnlMappingView";
            this.pnlMappingView.Size = new System.Drawing.Size(746, 326);
            this.pnlMappingView.TabIndex = 7;
            // 
            // lblMapToAxisTitle
            // 
            this.lblMapToAxisTitle.AutoSize = true;
            this.lblMapToAxisTitle.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblMapToAxisTitle.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblMapToAxisTitle.Location = new System.Drawing.Point(422, 199);
            this.lblMapToAxisTitle.Margin = new System.Windows.Forms.Padding(5);
            this.lblMapToAxisTitle.Name = "lblMapToAxisTitle";
            this.lblMapToAxisTitle.Size = new System.Drawing.Size(746, 20);
            this.lblMapToAxisTitle.TabIndex = 9;
            this.lblMapToAxisTitle.Text = "Map the Revit section to AXISVM";
            this.lblMapToAxisTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelButtons
            // 
            this.tableLayoutMainView.SetColumnSpan(this.panelButtons, 2);
            this.panelButtons.Controls.Add(this.btnDeleteSelected);
            this.panelButtons.Controls.Add(this.btnOK);
            this.panelButtons.Controls.Add(this.btnCancel);
            this.panelButtons.Controls.Add(this.btnDeleteAll);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelButtons.Location = new System.Drawing.Point(15, 670);
            this.panelButtons.Margin = new System.Windows.Forms.Padding(5);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(1153, 25);
            this.panelButtons.TabIndex = 8;
            // 
            // btnDeleteSelected
            // 
            this.btnDeleteSelected.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnDeleteSelected.Location = new System.Drawing.Point(200, 0);
            this.btnDeleteSelected.Margin = new System.Windows.Forms.Padding(5);
            this.btnDeleteSelected.Name = "btnDeleteSelected";
            this.btnDeleteSelected.Size = new System.Drawing.Size(200, 25);
            this.btnDeleteSelected.TabIndex = 2;
            this.btnDeleteSelected.Text = "Delete Selected Preference";
            this.btnDeleteSelected.UseVisualStyleBackColor = true;
            this.btnDeleteSelected.Click += new System.EventHandler(this.btnDeleteSelected_Click);
            // 
            // btnOK
            // 
            this.btnOK.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnOK.Location = new System.Drawing.Point(903, 0);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(125, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnCancel.Location = new System.Drawing.Point(1028, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(125, 25);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 257F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.lblMappingType, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbMappingType, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(422, 229);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(746, 25);
            this.tableLayoutPanel1.TabIndex = 10;
            // 
            // lblMappingType
            // 
            this.lblMappingType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMappingType.Location = new System.Drawing.Point(3, 0);
            this.lblMappingType.Name = "lblMappingType";
            this.lblMappingType.Size = new System.Drawing.Size(251, 25);
            this.lblMappingType.TabIndex = 7;
            this.lblMappingType.Text = "Choose mapping type:";
            this.lblMappingType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbMappingType
            // 
            this.cbMappingType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbMappingType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMappingType.FormattingEnabled = true;
            this.cbMappingType.Location = new System.Drawing.Point(257, 0);
            this.cbMappingType.Margin = new System.Windows.Forms.Padding(0);
            this.cbMappingType.Name = "cbMappingType";
            this.cbMappingType.Size = new System.Drawing.Size(200, 23);
            this.cbMappingType.TabIndex = 6;
            this.cbMappingType.SelectedValueChanged += new System.EventHandler(this.cbMappingType_SelectedValueChanged);
            // 
            // pnlFeedback
            // 
            this.pnlFeedback.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFeedback.Location = new System.Drawing.Point(422, 264);
            this.pnlFeedback.Margin = new System.Windows.Forms.Padding(5);
            this.pnlFeedback.Name = "pnlFeedback";
            this.pnlFeedback.Size = new System.Drawing.Size(746, 60);
            this.pnlFeedback.TabIndex = 11;
            // 
            // SectionMappingFrom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1184, 711);
            this.Controls.Add(this.tableLayoutMainView);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 575);
            this.Name = "SectionMappingFrom";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SectionMappingFrom";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SectionMappingFrom_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSectionMappings)).EndInit();
            this.tableLayoutMainView.ResumeLayout(false);
            this.tableLayoutMainView.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnDeleteAll;
        private System.Windows.Forms.DataGridView dgvSectionMappings;
        private System.Windows.Forms.TableLayoutPanel tableLayoutMainView;
        private System.Windows.Forms.Label lblSectionMappingsTitle;
        private System.Windows.Forms.Label lblDetailedViewTitle;
        private System.Windows.Forms.Panel pnlDetailedView;
        private System.Windows.Forms.ComboBox cbMappingType;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblMapToAxisTitle;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblMappingType;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel pnlFeedback;
        private System.Windows.Forms.Button btnDeleteSelected;
        private System.Windows.Forms.Panel pnlMappingView;
    }
}
