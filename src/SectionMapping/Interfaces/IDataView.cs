/*
 * Control that loads untyped data and exposes its UserControl.
 */
using System.Windows.Forms;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface IDataView
{
    void LoadData(object data);
    UserControl UserControl { get; }
}
