// Stand-in for Autodesk Revit API: Autodesk.Revit.Exceptions.
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
namespace Autodesk.Revit.Exceptions
{
    public class InvalidOperationException : ApplicationException
    {
    }

}