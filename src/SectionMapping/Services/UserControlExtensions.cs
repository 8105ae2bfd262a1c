/*
 * Replaces whatever a container shows with a single user control that fills it.
 */
using System.Windows.Forms;

namespace RevitApiDLL.SectionMapping.Services;

public static class UserControlExtensions
{
    public static void EmbedIn(this UserControl control, Control parent)
    {
        parent.Controls.Clear();
        control.Dock = DockStyle.Fill;
        parent.Controls.Add(control);
    }
}
