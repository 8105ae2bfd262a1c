// Stand-in for Autodesk Revit API: Autodesk.Revit.UI.Selection.
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
        public ICollection<ElementId> GetElementIds() => throw new NotImplementedException();
        public void SetElementIds(ICollection<ElementId> ids) => throw new NotImplementedException();
    }

}