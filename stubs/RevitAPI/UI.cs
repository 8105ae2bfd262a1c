// Stand-in for Autodesk Revit API: Autodesk.Revit.UI (external command, UI application and document).
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
namespace Autodesk.Revit.UI
{
    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }

    public enum Result
    {
        Succeeded,
    }

    public class TaskDialog
    {
        public static TaskDialogResult Show(string title, string mainInstruction) => throw new NotImplementedException();
    }

    public class UIApplication
    {
        public UIApplication(Application app) { }
        public UIDocument ActiveUIDocument { get; set; }
        public Autodesk.Revit.ApplicationServices.Application Application { get; set; }
        public UIDocument OpenAndActivateDocument(string path) => throw new NotImplementedException();
    }

    public class UIDocument
    {
        public Document Document { get; set; }
        public bool SaveAs(UISaveAsOptions o) => throw new NotImplementedException();
        public bool SaveAs() => throw new NotImplementedException();
        public Autodesk.Revit.UI.Selection.Selection Selection { get; set; }
    }

    public class UISaveAsOptions
    {
        public UISaveAsOptions() { }
        public bool ShowOverwriteWarning { get; set; }
    }

}