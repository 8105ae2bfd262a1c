// Stand-in for Autodesk Revit API: Autodesk.Revit.Exceptions.
namespace Autodesk.Revit.Exceptions
{
    public class InvalidOperationException : ApplicationException
    {
        public InvalidOperationException() { }
        public InvalidOperationException(string message) : base(message) { }
    }
}
