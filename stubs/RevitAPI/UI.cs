// Stand-in for Autodesk Revit API (RevitAPIUI.dll): Autodesk.Revit.UI (external command, UI application and document). No real UI.
using Autodesk.Revit.DB;
namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Failed = -1,
        Succeeded = 0,
        Cancelled = 1,
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }

    /// <summary>The active UI document belongs to the session (Application), so every UIApplication on it sees the same one.</summary>
    public class UIApplication
    {
        public UIApplication(Autodesk.Revit.ApplicationServices.Application application) { Application = application; }

        public Autodesk.Revit.ApplicationServices.Application Application { get; }
        public UIDocument ActiveUIDocument => Application.FActiveUIDocument;

        /// <summary>Opens a document saved (Document.SaveAs) in this session and makes it the active one.</summary>
        public UIDocument OpenAndActivateDocument(string modelPath)
        {
            if (!Application.FDocuments.TryGetValue(Path.GetFullPath(modelPath), out var document))
                throw new FileNotFoundException("No document was saved at this path in this session.", modelPath);
            return Application.FActiveUIDocument = new UIDocument(document);
        }
    }

    public class UIDocument
    {
        public UIDocument(Document document) { Document = document; }

        public Document Document { get; }
        public Autodesk.Revit.UI.Selection.Selection Selection { get; } = new Autodesk.Revit.UI.Selection.Selection();

        /// <summary>No dialog: a document without a path is saved as its title in the temporary folder.</summary>
        public bool SaveAs()
        {
            Document.SaveAs(Document.PathName != "" ? Document.PathName : Path.Combine(Path.GetTempPath(), Document.Title + ".rvt"), new SaveAsOptions { OverwriteExistingFile = true });
            return true;
        }

        public bool SaveAs(UISaveAsOptions options) => SaveAs();
    }

    public class UISaveAsOptions
    {
        public bool ShowOverwriteWarning { get; set; }
    }

    public enum TaskDialogResult
    {
        Ok = 1,
    }

    public class TaskDialog
    {
        /// <summary>Writes the message to the console.</summary>
        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            Console.WriteLine($"[{title}] {mainInstruction}");
            return TaskDialogResult.Ok;
        }
    }
}

namespace Autodesk.Revit.DB
{
    public class ElementSet : APIObject
    {
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual = 1,
        ReadOnly = 2,
    }

    /// <summary>Revit loads an external command only when its class carries this attribute.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { }
    }
}
