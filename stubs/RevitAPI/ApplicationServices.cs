// Stand-in for Autodesk Revit API: application services (Application).
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public Autodesk.Revit.Creation.Application Create { get; set; }
        public string DefaultProjectTemplate { get; set; }
        public Document NewFamilyDocument(string template) => throw new NotImplementedException();
        public Document NewProjectDocument(string template) => throw new NotImplementedException();
        public DefinitionFile OpenSharedParameterFile() => throw new NotImplementedException();
        public string SharedParametersFilename { get; set; }
    }

}