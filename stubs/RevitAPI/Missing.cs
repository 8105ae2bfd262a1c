// Stand-in for Autodesk Revit API: base classes and small types the members elsewhere name.
using System.Collections;
namespace Autodesk.Revit.DB
{
    public class ElementQuickFilter : ElementFilter { }
    public class ElementLogicalFilter : ElementFilter { }
    public class Reference : APIObject { }
    public class CeilingAndFloor : HostObject { }
    public class Surface : APIObject { }
    public class InsertableObject : ElementType { }
    public class Form : GenericForm { }
    public class CombinableElement : Element { }
    public class FailureDefinitionId { }

    /// <summary>
    /// Only enumeration here; Revit's ModelCurveArray also offers Size, Append, Insert and
    /// indexing.
    /// </summary>
    public class ModelCurveArray : APIObject, IEnumerable
    {
        internal List<ModelCurve> FItems = new List<ModelCurve>();
        public IEnumerator GetEnumerator() => FItems.GetEnumerator();
    }
}
namespace Autodesk.Revit.DB.Structure
{
    public enum LoadCombinationType { Combination = 0 }
    public enum LoadCombinationState { Serviceability = 0 }
}
