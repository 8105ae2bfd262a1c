// Stand-in for Autodesk Revit API: base classes and small types the members above name.
namespace Autodesk.Revit.DB
{
    public class ElementQuickFilter : ElementFilter { }
    public class ElementLogicalFilter : ElementFilter { }
    public class Reference : APIObject { }
    public class CeilingAndFloor : HostObject { }
    public class Surface : APIObject { }
    public class ModelCurveArray : APIObject { }
    public class InsertableObject : ElementType { }
    public class Form : GenericForm { }
    public class CombinableElement : Element { }
    public class FailureDefinitionId { }
    public class ElementBinding : Binding { }
}
namespace Autodesk.Revit.DB.Structure
{
    public enum LoadCombinationType { Combination }
    public enum LoadCombinationState { Serviceability }
}
namespace Autodesk.Revit.UI { public enum TaskDialogResult { Ok } }
namespace Autodesk.Revit.DB.Analysis { }
namespace Autodesk.Revit.DB.Architecture { }
