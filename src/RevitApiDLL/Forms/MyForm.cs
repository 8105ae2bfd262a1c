/*
 * Windows Forms dialog with a single button: InitializeComponent creates the button and applies
 * property values stored in the form's resources to it and to the form, and Dispose releases the
 * designer container.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RevitApiDLL
{
    public class MyForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button button1;

        public MyForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MyForm));
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button1);
            this.Name = "Form1";
            this.ResumeLayout(false);
        }
    }
}
