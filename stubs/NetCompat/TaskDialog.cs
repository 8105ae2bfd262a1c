// Stand-in for the WinForms task dialog of .NET 5+ (System.Windows.Forms.TaskDialog, TaskDialogPage, TaskDialogButton,
// TaskDialogControl, TaskDialogIcon, TaskDialogStartupLocation), which Mono's WinForms lacks.
// Only the members the section-mapping dialog uses; shown as a small modal form: icon, text, one button per page button.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms
{
    public enum TaskDialogStartupLocation
    {
        CenterScreen,
        CenterOwner
    }

    public class TaskDialogIcon
    {
        public static readonly TaskDialogIcon Warning = new TaskDialogIcon(SystemIcons.Warning);

        public TaskDialogIcon(Icon icon)
        {
            Icon = icon;
        }

        public Icon Icon { get; }
    }

    public abstract class TaskDialogControl
    {
        public object Tag { get; set; }
    }

    public class TaskDialogButton : TaskDialogControl
    {
        public TaskDialogButton(string text, bool enabled = true, bool allowCloseDialog = true)
        {
            Text = text;
            Enabled = enabled;
            AllowCloseDialog = allowCloseDialog;
        }

        public string Text { get; set; }
        public bool Enabled { get; set; }
        public bool AllowCloseDialog { get; set; }
    }

    public class TaskDialogPage
    {
        public string Caption { get; set; }
        public string Text { get; set; }
        public TaskDialogIcon Icon { get; set; }
        public bool AllowCancel { get; set; }
        public List<TaskDialogButton> Buttons { get; } = new List<TaskDialogButton>();
        public TaskDialogButton DefaultButton { get; set; }
    }

    public static class TaskDialog
    {
        /// <summary>Shows the page modally; returns the button that closed it, or null when it was cancelled.</summary>
        public static TaskDialogButton ShowDialog(TaskDialogPage page, TaskDialogStartupLocation startupLocation = TaskDialogStartupLocation.CenterOwner)
        {
            // This stays null when the form is closed by its close box, whereas the WinForms
            // TaskDialog returns TaskDialogButton.Cancel in that case.
            TaskDialogButton result = null;
            var owner = Form.ActiveForm ?? Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
            using var form = new Form
            {
                Text = page.Caption ?? "",
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MinimizeBox = false,
                MaximizeBox = false,
                ControlBox = page.AllowCancel,
                ShowInTaskbar = false,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                StartPosition = startupLocation == TaskDialogStartupLocation.CenterOwner && owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen
            };
            var layout = new TableLayoutPanel { ColumnCount = 2, RowCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(10) };
            if (page.Icon != null)
                layout.Controls.Add(new PictureBox { Image = page.Icon.Icon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize }, 0, 0);
            layout.Controls.Add(new Label { Text = page.Text ?? "", AutoSize = true, MaximumSize = new Size(400, 0), Padding = new Padding(5) }, 1, 0);
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            layout.SetColumnSpan(buttons, 2);
            layout.Controls.Add(buttons, 0, 1);
            // A page with no buttons gets no button at all here, whereas the WinForms TaskDialog
            // shows an OK button.
            for (int i = page.Buttons.Count - 1; i >= 0; i--)
            {
                var pageButton = page.Buttons[i];
                var button = new Button { Text = pageButton.Text, Enabled = pageButton.Enabled };
                button.Click += (s, e) =>
                {
                    result = pageButton;
                    if (pageButton.AllowCloseDialog)
                        form.Close();
                };
                buttons.Controls.Add(button);
                if (pageButton == page.DefaultButton)
                    form.Shown += (s, e) => button.Focus();
            }
            form.Controls.Add(layout);
            form.ShowDialog(owner);
            return result;
        }
    }
}
