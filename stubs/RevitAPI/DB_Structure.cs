// Stand-in for Autodesk Revit API: Autodesk.Revit.DB.Structure (analytical model, loads, rebar).
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
namespace Autodesk.Revit.DB.Structure
{
    public class AnalyticalElement : Element
    {
        public Curve GetCurve() => throw new NotImplementedException();
        public ElementId MaterialId { get; set; }
        public AnalyticalStructuralRole StructuralRole { get; set; }
    }

    public class AnalyticalMember : AnalyticalElement
    {
        public static AnalyticalMember Create(Document d, Curve c) => throw new NotImplementedException();
        public ElementId SectionTypeId { get; set; }
    }

    public class AnalyticalOpening : AnalyticalElement
    {
        public static AnalyticalOpening Create(Document d, CurveLoop l, ElementId panelId) => throw new NotImplementedException();
        public CurveLoop GetOuterContour() => throw new NotImplementedException();
    }

    public class AnalyticalPanel : AnalyticalElement
    {
        public AnalyzeAs AnalyzeAs { get; set; }
        public static AnalyticalPanel Create(Document d, CurveLoop outer) => throw new NotImplementedException();
        public ISet<ElementId> GetAnalyticalOpeningsIds() => throw new NotImplementedException();
        public CurveLoop GetOuterContour() => throw new NotImplementedException();
        public double Thickness { get; set; }
    }

    public enum AnalyticalStructuralRole
    {
        StructuralRoleBeam,
        StructuralRoleColumn,
        StructuralRoleFloor,
        StructuralRoleWall,
    }

    public class AnalyticalToPhysicalAssociationManager
    {
        public void AddAssociation(ElementId a, ElementId p) => throw new NotImplementedException();
        public static AnalyticalToPhysicalAssociationManager GetAnalyticalToPhysicalAssociationManager(Document d) => throw new NotImplementedException();
        public ElementId GetAssociatedElementId(ElementId id) => throw new NotImplementedException();
        public ISet<ElementId> GetAssociatedElementIds(ElementId id) => throw new NotImplementedException();
    }

    public enum AnalyzeAs
    {
    }

    public class AreaLoad : LoadBase
    {
        public XYZ ForceVector1 { get; set; }
        public XYZ ForceVector2 { get; set; }
        public XYZ ForceVector3 { get; set; }
        public IList<CurveLoop> GetLoops() => throw new NotImplementedException();
        public XYZ GetRefPoint(int i) => throw new NotImplementedException();
        public int NumRefPoints { get; set; }
    }

    public class AreaReinforcement : Element
    {
        public static AreaReinforcement Create(Document d, Element host, XYZ majorDirection, ElementId areaReinforcementTypeId, ElementId rebarBarTypeId, ElementId rebarHookTypeId) => throw new NotImplementedException();
        public static IList<ElementId> RemoveAreaReinforcementSystem(Document d, AreaReinforcement a) => throw new NotImplementedException();
        public void SetLayerActive(bool active, AreaReinforcementLayerType layer) => throw new NotImplementedException();
    }

    public enum AreaReinforcementLayerType
    {
        Bottom_Major,
        Bottom_Minor,
        Top_Major,
        Top_Minor,
    }

    public class AreaReinforcementType : ElementType
    {
        public static ElementId CreateDefaultAreaReinforcementType(Document d) => throw new NotImplementedException();
    }

    public class LineLoad : LoadBase
    {
        public XYZ EndPoint { get; set; }
        public XYZ ForceVector1 { get; set; }
        public XYZ ForceVector2 { get; set; }
        public bool IsProjected { get; set; }
        public XYZ MomentVector1 { get; set; }
        public XYZ MomentVector2 { get; set; }
        public XYZ StartPoint { get; set; }
    }

    public class LoadBase : Element
    {
        public ElementId HostElementId { get; set; }
        public string LoadCaseName { get; set; }
        public string LoadCategoryName { get; set; }
        public string LoadNatureName { get; set; }
        public LoadOrientTo OrientTo { get; set; }
        public ElementId WorkPlaneId { get; set; }
    }

    public class LoadCase : Element
    {
        public ElementId NatureId { get; set; }
        public ElementId SubcategoryId { get; set; }
    }

    public class LoadCombination : Element
    {
        public IList<LoadComponent> GetComponents() => throw new NotImplementedException();
        public LoadCombinationState State { get; set; }
        public LoadCombinationType Type { get; set; }
    }

    public class LoadComponent
    {
        public double Factor { get; set; }
        public ElementId LoadCaseOrCombinationId { get; set; }
    }

    public class LoadNature : Element
    {
    }

    public enum LoadOrientTo
    {
    }

    public class PointLoad : LoadBase
    {
        public XYZ ForceVector { get; set; }
        public XYZ MomentVector { get; set; }
        public XYZ Point { get; set; }
    }

    public class Rebar : Element
    {
        public static Rebar CreateFromCurves(Document d, RebarStyle style, RebarBarType barType, RebarHookType startHook, RebarHookType endHook, Element host, XYZ norm, IList<Curve> curves, RebarHookOrientation startOrient, RebarHookOrientation endOrient, bool useExistingShape, bool createNewShape) => throw new NotImplementedException();
        public RebarShapeDrivenAccessor GetShapeDrivenAccessor() => throw new NotImplementedException();
    }

    public class RebarBarType : ElementType
    {
        public double BarModelDiameter { get; set; }
        public double BarNominalDiameter { get; set; }
        public static RebarBarType Create(Document d) => throw new NotImplementedException();
        public double MaximumBendRadius { get; set; }
        public void SetHookLength(ElementId hookId, double len) => throw new NotImplementedException();
        public double StandardBendDiameter { get; set; }
        public double StandardHookBendDiameter { get; set; }
        public double StirrupTieBendDiameter { get; set; }
    }

    public class RebarContainer : Element
    {
        public RebarContainerItem AppendItemFromCurves(RebarStyle style, RebarBarType barType, RebarHookType startHook, RebarHookType endHook, XYZ norm, IList<Curve> curves, RebarHookOrientation startOrient, RebarHookOrientation endOrient, bool useExistingShape, bool createNewShape) => throw new NotImplementedException();
        public static RebarContainer Create(Document d, Element host, ElementId containerTypeId) => throw new NotImplementedException();
        public ElementId GetHostId() => throw new NotImplementedException();
        public bool PresentItemsAsSubelements { get; set; }
    }

    public class RebarContainerItem
    {
        public void SetLayoutAsFixedNumber(int n, double arrayLength, bool barsOnNormalSide, bool includeFirst, bool includeLast) => throw new NotImplementedException();
    }

    public class RebarContainerType : ElementType
    {
        public static ElementId CreateDefaultRebarContainerType(Document d) => throw new NotImplementedException();
    }

    public enum RebarHookOrientation
    {
        Left,
        Right,
    }

    public class RebarHookType : ElementType
    {
        public static RebarHookType Create(Document d, double angle, double multiplier) => throw new NotImplementedException();
    }

    public class RebarShapeDrivenAccessor
    {
        public void SetLayoutAsMaximumSpacing(double s, double len, bool side, bool first, bool last) => throw new NotImplementedException();
    }

    public enum RebarStyle
    {
        Standard,
    }

    public class StructuralFramingUtils
    {
        public static void DisallowJoinAtEnd(FamilyInstance f, int end) => throw new NotImplementedException();
    }

    public enum StructuralType
    {
        Beam,
        Column,
        Footing,
        NonStructural,
    }

    public enum StructuralWallUsage
    {
        NonBearing,
    }

    public enum YZJustificationOption
    {
    }

}