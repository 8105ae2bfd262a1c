/*
 * Shows one feedback message in a strip. ShowMessage sets the title, the message text and the
 * colours for the feedback kind, then makes the panel visible; nothing in this class hides it
 * again.
 */
using System.Drawing;
using System.Windows.Forms;
using RevitApiDLL.Resources;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models.Enums;

namespace RevitApiDLL.SectionMapping.Presentation.Views
{
    /// <summary>
    /// Message strip under the mapping view: a title and the message, coloured by the kind of feedback.
    /// Hidden by <see cref="Control.Hide"/>.
    /// </summary>
    public class FeedbackPanel : UserControl, IFeedbackPanel
    {
        private readonly Label lblTitle;
        private readonly Label lblMessage;

        public FeedbackPanel()
        {
            lblTitle = new Label { Name = "lblTitle", Dock = DockStyle.Top, AutoSize = true, Font = new Font(Font, FontStyle.Bold), Padding = new Padding(5, 5, 5, 0) };
            lblMessage = new Label { Name = "lblMessage", Dock = DockStyle.Fill, Padding = new Padding(5) };
            // Docked controls lay out from the last added backwards, so the title, added after the
            // message, takes the top strip and the message fills what is left below it.
            Controls.Add(lblMessage);
            Controls.Add(lblTitle);
        }

        public void ShowMessage(FeedbackType type, string message)
        {
            // Every kind other than Error gets the info title and the blue colours.
            if (type == FeedbackType.Error)
            {
                lblTitle.Text = strings.SecMap_FeedBack_lblErrorTitle;
                BackColor = Color.FromArgb(255, 235, 238);
                ForeColor = Color.FromArgb(121, 32, 51);
            }
            else
            {
                lblTitle.Text = strings.SecMap_FeedBack_lblInfoTitle;
                BackColor = Color.FromArgb(227, 242, 253);
                ForeColor = Color.FromArgb(13, 60, 97);
            }
            lblMessage.Text = message;
            Show();
        }
    }
}
