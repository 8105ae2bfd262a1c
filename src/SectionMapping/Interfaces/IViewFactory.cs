/*
 * Creates a UserControl that displays the given untyped data.
 */
using System.Windows.Forms;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface IViewFactory
{
    UserControl CreateViewDisplayingData(object data);
}
