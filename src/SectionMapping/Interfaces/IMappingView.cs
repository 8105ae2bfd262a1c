/*
 * Base for mapping views; it exposes the view's UserControl.
 */
using System.Windows.Forms;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface IMappingView
{
    UserControl GetControl();
}
