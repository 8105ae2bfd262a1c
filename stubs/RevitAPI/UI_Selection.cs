// Stand-in for Autodesk Revit API (RevitAPIUI.dll): Autodesk.Revit.UI.Selection.
using Autodesk.Revit.DB;
namespace Autodesk.Revit.UI.Selection
{
    /// <summary>
    /// Holds the selected ids as a private list; SetElementIds replaces it with a copy and
    /// GetElementIds returns a fresh copy.
    /// </summary>
    public class Selection
    {
        private List<ElementId> FIds = new List<ElementId>();
        public ICollection<ElementId> GetElementIds() => FIds.ToList();
        public void SetElementIds(ICollection<ElementId> elementIds) => FIds = elementIds.ToList();
    }
}
