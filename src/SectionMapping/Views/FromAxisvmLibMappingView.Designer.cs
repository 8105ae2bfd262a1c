namespace RevitApiDLL.SectionMapping.Views
{
    partial class FromAxisvmLibMappingView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.DataGridView dgvSectionTables;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblSelectedShape;
        private System.Windows.Forms.FlowLayoutPanel fLP_ShapeGroups;
        private System.Windows.Forms.RadioButton rbRectangular;
        private System.Windows.Forms.RadioButton rbBox;
        private System.Windows.Forms.RadioButton rbCircle;
        private System.Windows.Forms.RadioButton rbPipe;
        private System.Windows.Forms.RadioButton rbI_shape;
        private System.Windows.Forms.RadioButton rbWedgedI;
        private System.Windows.Forms.RadioButton rbT_shape;
        private System.Windows.Forms.RadioButton rbL_shape;
        private System.Windows.Forms.RadioButton rbDoubleL;
        private System.Windows.Forms.RadioButton rbU_shape;
        private System.Windows.Forms.RadioButton rbDoubleUClosed;
        private System.Windows.Forms.RadioButton rbDoubleUOpened;
        private System.Windows.Forms.RadioButton rbC_shape;
        private System.Windows.Forms.RadioButton rbJ_shape;
        private System.Windows.Forms.RadioButton rbS_shape;
        private System.Windows.Forms.RadioButton rbZ_shape;
        private System.Windows.Forms.RadioButton rbHSQ;
        private System.Windows.Forms.RadioButton rbSFB;
        private System.Windows.Forms.RadioButton rbIFB;

        private System.Windows.Forms.Panel pnlCrossSectionDetailView;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RevitApiDLL.SectionMapping.Views.FromAxisvmLibMappingView));
            System.Windows.Forms.DataGridViewCellStyle dgvSectionTables_AlternatingRowsDefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dgvSectionTables_ColumnHeadersDefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dgvSectionTables_DefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.fLP_ShapeGroups = new System.Windows.Forms.FlowLayoutPanel();
            this.rbRectangular = new System.Windows.Forms.RadioButton();
            this.rbBox = new System.Windows.Forms.RadioButton();
            this.rbCircle = new System.Windows.Forms.RadioButton();
            this.rbPipe = new System.Windows.Forms.RadioButton();
            this.rbI_shape = new System.Windows.Forms.RadioButton();
            this.rbWedgedI = new System.Windows.Forms.RadioButton();
            this.rbT_shape = new System.Windows.Forms.RadioButton();
            this.rbL_shape = new System.Windows.Forms.RadioButton();
            this.rbDoubleL = new System.Windows.Forms.RadioButton();
            this.rbU_shape = new System.Windows.Forms.RadioButton();
            this.rbDoubleUClosed = new System.Windows.Forms.RadioButton();
            this.rbDoubleUOpened = new System.Windows.Forms.RadioButton();
            this.rbC_shape = new System.Windows.Forms.RadioButton();
            this.rbJ_shape = new System.Windows.Forms.RadioButton();
            this.rbS_shape = new System.Windows.Forms.RadioButton();
            this.rbZ_shape = new System.Windows.Forms.RadioButton();
            this.rbHSQ = new System.Windows.Forms.RadioButton();
            this.rbSFB = new System.Windows.Forms.RadioButton();
            this.rbIFB = new System.Windows.Forms.RadioButton();
            this.lblSelectedShape = new System.Windows.Forms.Label();
            this.dgvSectionTables = new System.Windows.Forms.DataGridView();
            this.pnlCrossSectionDetailView = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel.SuspendLayout();
            this.fLP_ShapeGroups.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSectionTables)).BeginInit();
            this.SuspendLayout();

            // 
            // TableLayoutPanel (The Master Layout)
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 258F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.fLP_ShapeGroups, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.lblSelectedShape, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.dgvSectionTables, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.pnlCrossSectionDetailView, 1, 0);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 115F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(740, 320);
            this.tableLayoutPanel.TabIndex = 0;

            //
            // fLP_ShapeGroups
            //
            this.fLP_ShapeGroups.Controls.Add(this.rbRectangular);
            this.fLP_ShapeGroups.Controls.Add(this.rbBox);
            this.fLP_ShapeGroups.Controls.Add(this.rbCircle);
            this.fLP_ShapeGroups.Controls.Add(this.rbPipe);
            this.fLP_ShapeGroups.Controls.Add(this.rbI_shape);
            this.fLP_ShapeGroups.Controls.Add(this.rbWedgedI);
            this.fLP_ShapeGroups.Controls.Add(this.rbT_shape);
            this.fLP_ShapeGroups.Controls.Add(this.rbL_shape);
            this.fLP_ShapeGroups.Controls.Add(this.rbDoubleL);
            this.fLP_ShapeGroups.Controls.Add(this.rbU_shape);
            this.fLP_ShapeGroups.Controls.Add(this.rbDoubleUClosed);
            this.fLP_ShapeGroups.Controls.Add(this.rbDoubleUOpened);
            this.fLP_ShapeGroups.Controls.Add(this.rbC_shape);
            this.fLP_ShapeGroups.Controls.Add(this.rbJ_shape);
            this.fLP_ShapeGroups.Controls.Add(this.rbS_shape);
            this.fLP_ShapeGroups.Controls.Add(this.rbZ_shape);
            this.fLP_ShapeGroups.Controls.Add(this.rbHSQ);
            this.fLP_ShapeGroups.Controls.Add(this.rbSFB);
            this.fLP_ShapeGroups.Controls.Add(this.rbIFB);
            this.fLP_ShapeGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fLP_ShapeGroups.Location = new System.Drawing.Point(3, 3);
            this.fLP_ShapeGroups.Name = "fLP_ShapeGroups";
            this.fLP_ShapeGroups.Size = new System.Drawing.Size(252, 109);
            this.fLP_ShapeGroups.TabIndex = 3;
            // 
            // rbRectangular
            // 
            this.rbRectangular.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbRectangular.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbRectangular.BackgroundImage")));
            this.rbRectangular.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbRectangular.FlatAppearance.BorderSize = 0;
            this.rbRectangular.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbRectangular.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbRectangular.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbRectangular.Location = new System.Drawing.Point(3, 3);
            this.rbRectangular.Name = "rbRectangular";
            this.rbRectangular.Size = new System.Drawing.Size(30, 30);
            this.rbRectangular.TabIndex = 0;
            this.rbRectangular.UseVisualStyleBackColor = true;
            this.rbRectangular.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbBox
            // 
            this.rbBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbBox.BackgroundImage")));
            this.rbBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbBox.FlatAppearance.BorderSize = 0;
            this.rbBox.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbBox.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbBox.Location = new System.Drawing.Point(39, 3);
            this.rbBox.Name = "rbBox";
            this.rbBox.Size = new System.Drawing.Size(30, 30);
            this.rbBox.TabIndex = 1;
            this.rbBox.UseVisualStyleBackColor = true;
            this.rbBox.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbCircle
            // 
            this.rbCircle.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbCircle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbCircle.BackgroundImage")));
            this.rbCircle.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbCircle.FlatAppearance.BorderSize = 0;
            this.rbCircle.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbCircle.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbCircle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbCircle.Location = new System.Drawing.Point(75, 3);
            this.rbCircle.Name = "rbCircle";
            this.rbCircle.Size = new System.Drawing.Size(30, 30);
            this.rbCircle.TabIndex = 2;
            this.rbCircle.UseVisualStyleBackColor = true;
            this.rbCircle.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbPipe
            // 
            this.rbPipe.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbPipe.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbPipe.BackgroundImage")));
            this.rbPipe.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbPipe.FlatAppearance.BorderSize = 0;
            this.rbPipe.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbPipe.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbPipe.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbPipe.Location = new System.Drawing.Point(111, 3);
            this.rbPipe.Name = "rbPipe";
            this.rbPipe.Size = new System.Drawing.Size(30, 30);
            this.rbPipe.TabIndex = 3;
            this.rbPipe.UseVisualStyleBackColor = true;
            this.rbPipe.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbI_shape
            // 
            this.rbI_shape.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbI_shape.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbI_shape.BackgroundImage")));
            this.rbI_shape.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbI_shape.FlatAppearance.BorderSize = 0;
            this.rbI_shape.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbI_shape.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbI_shape.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbI_shape.Location = new System.Drawing.Point(147, 3);
            this.rbI_shape.Name = "rbI_shape";
            this.rbI_shape.Size = new System.Drawing.Size(30, 30);
            this.rbI_shape.TabIndex = 4;
            this.rbI_shape.UseVisualStyleBackColor = true;
            this.rbI_shape.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbWedgedI
            // 
            this.rbWedgedI.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbWedgedI.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbWedgedI.BackgroundImage")));
            this.rbWedgedI.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbWedgedI.FlatAppearance.BorderSize = 0;
            this.rbWedgedI.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbWedgedI.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbWedgedI.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbWedgedI.Location = new System.Drawing.Point(183, 3);
            this.rbWedgedI.Name = "rbWedgedI";
            this.rbWedgedI.Size = new System.Drawing.Size(30, 30);
            this.rbWedgedI.TabIndex = 6;
            this.rbWedgedI.UseVisualStyleBackColor = true;
            this.rbWedgedI.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbT_shape
            // 
            this.rbT_shape.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbT_shape.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbT_shape.BackgroundImage")));
            this.rbT_shape.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbT_shape.FlatAppearance.BorderSize = 0;
            this.rbT_shape.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbT_shape.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbT_shape.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbT_shape.Location = new System.Drawing.Point(219, 3);
            this.rbT_shape.Name = "rbT_shape";
            this.rbT_shape.Size = new System.Drawing.Size(30, 30);
            this.rbT_shape.TabIndex = 7;
            this.rbT_shape.UseVisualStyleBackColor = true;
            this.rbT_shape.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbL_shape
            // 
            this.rbL_shape.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbL_shape.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbL_shape.BackgroundImage")));
            this.rbL_shape.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbL_shape.FlatAppearance.BorderSize = 0;
            this.rbL_shape.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbL_shape.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbL_shape.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbL_shape.Location = new System.Drawing.Point(3, 39);
            this.rbL_shape.Name = "rbL_shape";
            this.rbL_shape.Size = new System.Drawing.Size(30, 30);
            this.rbL_shape.TabIndex = 8;
            this.rbL_shape.UseVisualStyleBackColor = true;
            this.rbL_shape.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbDoubleL
            // 
            this.rbDoubleL.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbDoubleL.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbDoubleL.BackgroundImage")));
            this.rbDoubleL.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbDoubleL.FlatAppearance.BorderSize = 0;
            this.rbDoubleL.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbDoubleL.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbDoubleL.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbDoubleL.Location = new System.Drawing.Point(39, 39);
            this.rbDoubleL.Name = "rbDoubleL";
            this.rbDoubleL.Size = new System.Drawing.Size(30, 30);
            this.rbDoubleL.TabIndex = 9;
            this.rbDoubleL.UseVisualStyleBackColor = true;
            this.rbDoubleL.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbU_shape
            // 
            this.rbU_shape.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbU_shape.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbU_shape.BackgroundImage")));
            this.rbU_shape.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbU_shape.FlatAppearance.BorderSize = 0;
            this.rbU_shape.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbU_shape.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbU_shape.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbU_shape.Location = new System.Drawing.Point(75, 39);
            this.rbU_shape.Name = "rbU_shape";
            this.rbU_shape.Size = new System.Drawing.Size(30, 30);
            this.rbU_shape.TabIndex = 10;
            this.rbU_shape.UseVisualStyleBackColor = true;
            this.rbU_shape.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbDoubleUClosed
            // 
            this.rbDoubleUClosed.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbDoubleUClosed.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbDoubleUClosed.BackgroundImage")));
            this.rbDoubleUClosed.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbDoubleUClosed.FlatAppearance.BorderSize = 0;
            this.rbDoubleUClosed.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbDoubleUClosed.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbDoubleUClosed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbDoubleUClosed.Location = new System.Drawing.Point(111, 39);
            this.rbDoubleUClosed.Name = "rbDoubleUClosed";
            this.rbDoubleUClosed.Size = new System.Drawing.Size(30, 30);
            this.rbDoubleUClosed.TabIndex = 11;
            this.rbDoubleUClosed.UseVisualStyleBackColor = true;
            this.rbDoubleUClosed.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbDoubleUOpened
            // 
            this.rbDoubleUOpened.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbDoubleUOpened.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbDoubleUOpened.BackgroundImage")));
            this.rbDoubleUOpened.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbDoubleUOpened.FlatAppearance.BorderSize = 0;
            this.rbDoubleUOpened.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbDoubleUOpened.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbDoubleUOpened.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbDoubleUOpened.Location = new System.Drawing.Point(147, 39);
            this.rbDoubleUOpened.Name = "rbDoubleUOpened";
            this.rbDoubleUOpened.Size = new System.Drawing.Size(30, 30);
            this.rbDoubleUOpened.TabIndex = 12;
            this.rbDoubleUOpened.UseVisualStyleBackColor = true;
            this.rbDoubleUOpened.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbC_shape
            // 
            this.rbC_shape.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbC_shape.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbC_shape.BackgroundImage")));
            this.rbC_shape.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbC_shape.FlatAppearance.BorderSize = 0;
            this.rbC_shape.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbC_shape.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbC_shape.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbC_shape.Location = new System.Drawing.Point(183, 39);
            this.rbC_shape.Name = "rbC_shape";
            this.rbC_shape.Size = new System.Drawing.Size(30, 30);
            this.rbC_shape.TabIndex = 13;
            this.rbC_shape.UseVisualStyleBackColor = true;
            this.rbC_shape.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbJ_shape
            // 
            this.rbJ_shape.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbJ_shape.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbJ_shape.BackgroundImage")));
            this.rbJ_shape.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbJ_shape.FlatAppearance.BorderSize = 0;
            this.rbJ_shape.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbJ_shape.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbJ_shape.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbJ_shape.Location = new System.Drawing.Point(219, 39);
            this.rbJ_shape.Name = "rbJ_shape";
            this.rbJ_shape.Size = new System.Drawing.Size(30, 30);
            this.rbJ_shape.TabIndex = 14;
            this.rbJ_shape.UseVisualStyleBackColor = true;
            this.rbJ_shape.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbS_shape
            // 
            this.rbS_shape.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbS_shape.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbS_shape.BackgroundImage")));
            this.rbS_shape.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbS_shape.FlatAppearance.BorderSize = 0;
            this.rbS_shape.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbS_shape.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbS_shape.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbS_shape.Location = new System.Drawing.Point(3, 75);
            this.rbS_shape.Name = "rbS_shape";
            this.rbS_shape.Size = new System.Drawing.Size(30, 30);
            this.rbS_shape.TabIndex = 15;
            this.rbS_shape.UseVisualStyleBackColor = true;
            this.rbS_shape.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbZ_shape
            // 
            this.rbZ_shape.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbZ_shape.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbZ_shape.BackgroundImage")));
            this.rbZ_shape.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbZ_shape.FlatAppearance.BorderSize = 0;
            this.rbZ_shape.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbZ_shape.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbZ_shape.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbZ_shape.Location = new System.Drawing.Point(39, 75);
            this.rbZ_shape.Name = "rbZ_shape";
            this.rbZ_shape.Size = new System.Drawing.Size(30, 30);
            this.rbZ_shape.TabIndex = 16;
            this.rbZ_shape.UseVisualStyleBackColor = true;
            this.rbZ_shape.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbHSQ
            // 
            this.rbHSQ.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbHSQ.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbHSQ.BackgroundImage")));
            this.rbHSQ.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbHSQ.FlatAppearance.BorderSize = 0;
            this.rbHSQ.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbHSQ.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbHSQ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbHSQ.Location = new System.Drawing.Point(75, 75);
            this.rbHSQ.Name = "rbHSQ";
            this.rbHSQ.Size = new System.Drawing.Size(30, 30);
            this.rbHSQ.TabIndex = 17;
            this.rbHSQ.UseVisualStyleBackColor = true;
            this.rbHSQ.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbSFB
            // 
            this.rbSFB.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbSFB.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbSFB.BackgroundImage")));
            this.rbSFB.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbSFB.FlatAppearance.BorderSize = 0;
            this.rbSFB.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbSFB.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbSFB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbSFB.Location = new System.Drawing.Point(111, 75);
            this.rbSFB.Name = "rbSFB";
            this.rbSFB.Size = new System.Drawing.Size(30, 30);
            this.rbSFB.TabIndex = 18;
            this.rbSFB.UseVisualStyleBackColor = true;
            this.rbSFB.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // rbIFB
            // 
            this.rbIFB.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbIFB.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbIFB.BackgroundImage")));
            this.rbIFB.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.rbIFB.FlatAppearance.BorderSize = 0;
            this.rbIFB.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.rbIFB.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.rbIFB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rbIFB.Location = new System.Drawing.Point(147, 75);
            this.rbIFB.Name = "rbIFB";
            this.rbIFB.Size = new System.Drawing.Size(30, 30);
            this.rbIFB.TabIndex = 19;
            this.rbIFB.UseVisualStyleBackColor = true;
            this.rbIFB.CheckedChanged += new System.EventHandler(this.rbShapeGroup_CheckedChanged);

            // 
            // lblSelectedShape
            // 
            this.lblSelectedShape.AutoSize = true;
            this.lblSelectedShape.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSelectedShape.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblSelectedShape.Location = new System.Drawing.Point(3, 115);
            this.lblSelectedShape.Name = "lblSelectedShape";
            this.lblSelectedShape.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.lblSelectedShape.Size = new System.Drawing.Size(252, 30);
            this.lblSelectedShape.TabIndex = 21;
            this.lblSelectedShape.Text = "Selected Shape";
            this.lblSelectedShape.TextAlign = System.Drawing.ContentAlignment.BottomLeft;

            // 
            // dgvSectionTables
            // 
            this.dgvSectionTables.AllowUserToAddRows = false;
            this.dgvSectionTables.AllowUserToDeleteRows = false;
            this.dgvSectionTables.AllowUserToResizeRows = false;
            dgvSectionTables_AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.WhiteSmoke;
            dgvSectionTables_AlternatingRowsDefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            dgvSectionTables_AlternatingRowsDefaultCellStyle.SelectionBackColor = System.Drawing.Color.DimGray;
            dgvSectionTables_AlternatingRowsDefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.dgvSectionTables.AlternatingRowsDefaultCellStyle = dgvSectionTables_AlternatingRowsDefaultCellStyle;
            this.dgvSectionTables.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSectionTables.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvSectionTables.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dgvSectionTables_ColumnHeadersDefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dgvSectionTables_ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.Color.LightGray;
            dgvSectionTables_ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("Segoe UI", 9F);
            dgvSectionTables_ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            dgvSectionTables_ColumnHeadersDefaultCellStyle.SelectionBackColor = System.Drawing.Color.LightGray;
            dgvSectionTables_ColumnHeadersDefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dgvSectionTables_ColumnHeadersDefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSectionTables.ColumnHeadersDefaultCellStyle = dgvSectionTables_ColumnHeadersDefaultCellStyle;
            dgvSectionTables_DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dgvSectionTables_DefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            dgvSectionTables_DefaultCellStyle.Font = new System.Drawing.Font("Segoe UI", 9F);
            dgvSectionTables_DefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            dgvSectionTables_DefaultCellStyle.SelectionBackColor = System.Drawing.Color.DimGray;
            dgvSectionTables_DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dgvSectionTables_DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvSectionTables.DefaultCellStyle = dgvSectionTables_DefaultCellStyle;
            this.dgvSectionTables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSectionTables.EnableHeadersVisualStyles = false;
            this.dgvSectionTables.Location = new System.Drawing.Point(5, 150);
            this.dgvSectionTables.Margin = new System.Windows.Forms.Padding(5);
            this.dgvSectionTables.MultiSelect = false;
            this.dgvSectionTables.Name = "dgvSectionTables";
            this.dgvSectionTables.ReadOnly = true;
            this.dgvSectionTables.RowHeadersVisible = false;
            this.dgvSectionTables.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSectionTables.Size = new System.Drawing.Size(248, 165);
            this.dgvSectionTables.TabIndex = 20;
            this.dgvSectionTables.SelectionChanged += new System.EventHandler(this.dgvSectionTables_SelectionChanged);

            // 
            // pnlCrossSectionDetailView
            // 
            this.pnlCrossSectionDetailView.BackColor = System.Drawing.Color.Transparent;
            this.pnlCrossSectionDetailView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCrossSectionDetailView.Location = new System.Drawing.Point(261, 3);
            this.pnlCrossSectionDetailView.Name = "pnlCrossSectionDetailView";
            this.tableLayoutPanel.SetRowSpan(this.pnlCrossSectionDetailView, 3);
            this.pnlCrossSectionDetailView.Size = new System.Drawing.Size(476, 314);
            this.pnlCrossSectionDetailView.TabIndex = 24;

            // 
            // FromAxisvmLibMappingView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "FromAxisvmLibMappingView";
            this.Size = new System.Drawing.Size(740, 320);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.fLP_ShapeGroups.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSectionTables)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
