// Stand-in for Autodesk Revit API: Autodesk.Revit.DB.Structure (analytical model, loads, rebar).
using Autodesk.Revit.DB;
namespace Autodesk.Revit.DB.Structure
{
    #region Analytical model

    public enum AnalyticalStructuralRole
    {
        StructuralRoleBeam = 0,
        StructuralRoleColumn = 1,
        StructuralRoleFloor = 5,
        StructuralRoleWall = 6,
    }

    public enum AnalyzeAs
    {
        SlabOnGrade = 5,
        SlabTwoWay = 9,
        GravityLateral = 10,
    }

    public class AnalyticalElement : Element
    {
        public ElementId MaterialId { get; set; } = ElementId.InvalidElementId;
        public AnalyticalStructuralRole StructuralRole { get; set; }
        public virtual Curve GetCurve() => null;
    }

    public class AnalyticalMember : AnalyticalElement
    {
        private Curve FCurve;

        internal AnalyticalMember() { FCategory = BuiltInCategory.OST_AnalyticalMember; }

        public ElementId SectionTypeId { get; set; } = ElementId.InvalidElementId;

        public static AnalyticalMember Create(Document document, Curve curve) => document.AddElement(new AnalyticalMember { FCurve = curve });

        public override Curve GetCurve() => FCurve;
    }

    public class AnalyticalPanel : AnalyticalElement
    {
        private CurveLoop FContour;

        internal AnalyticalPanel() { FCategory = BuiltInCategory.OST_AnalyticalPanel; }

        public AnalyzeAs AnalyzeAs { get; set; }
        public double Thickness { get; set; }

        public static AnalyticalPanel Create(Document document, CurveLoop curveLoop) => document.AddElement(new AnalyticalPanel { FContour = curveLoop });

        /// <summary>A copy: callers transform what they get.</summary>
        public CurveLoop GetOuterContour() => CurveLoop.CreateViaTransform(FContour, Transform.Identity);

        public ISet<ElementId> GetAnalyticalOpeningsIds()
            => new HashSet<ElementId>(GetDependentElements(new ElementClassFilter(typeof(AnalyticalOpening))));
    }

    public class AnalyticalOpening : AnalyticalElement
    {
        private CurveLoop FContour;

        internal AnalyticalOpening() { FCategory = BuiltInCategory.OST_AnalyticalOpening; }

        public static AnalyticalOpening Create(Document document, CurveLoop curveLoop, ElementId panelId)
            => document.AddElement(new AnalyticalOpening { FContour = curveLoop, FHostId = panelId });

        public CurveLoop GetOuterContour() => CurveLoop.CreateViaTransform(FContour, Transform.Identity);
    }

    /// <summary>Associations are kept by the document, both ways.</summary>
    public class AnalyticalToPhysicalAssociationManager
    {
        private readonly Document FDocument;

        private AnalyticalToPhysicalAssociationManager(Document document) { FDocument = document; }

        public static AnalyticalToPhysicalAssociationManager GetAnalyticalToPhysicalAssociationManager(Document document)
            => new AnalyticalToPhysicalAssociationManager(document);

        public void AddAssociation(ElementId analyticalElementId, ElementId physicalElementId)
            => FDocument.FAssociations.Add((analyticalElementId, physicalElementId));

        public ISet<ElementId> GetAssociatedElementIds(ElementId elementId)
            => new HashSet<ElementId>(FDocument.FAssociations.Where(a => a.Analytical == elementId).Select(a => a.Physical)
                .Concat(FDocument.FAssociations.Where(a => a.Physical == elementId).Select(a => a.Analytical)));

        public ElementId GetAssociatedElementId(ElementId elementId) => GetAssociatedElementIds(elementId).FirstOrDefault() ?? ElementId.InvalidElementId;
    }

    #endregion

    #region Structural framing and walls

    public enum StructuralType
    {
        NonStructural = 0,
        Beam = 1,
        Column = 3,
        Footing = 4,
    }

    public enum StructuralWallUsage
    {
        NonBearing = 0,
        Bearing = 1,
    }

    public enum YZJustificationOption
    {
        Uniform = 0,
        Independent = 1,
    }

    public class StructuralFramingUtils
    {
        /// <summary>
        /// Does nothing here, while Revit stops the framing element from joining at the given end
        /// (0 or 1).
        /// </summary>
        public static void DisallowJoinAtEnd(FamilyInstance familyInstance, int end) { }
    }

    #endregion

    #region Loads

    public enum LoadOrientTo
    {
        Project = 0,
        WorkPlane = 1,
        HostLocalCoordinateSystem = 2,
    }

    public class LoadBase : Element
    {
        public ElementId HostElementId { get; internal set; } = ElementId.InvalidElementId;
        public string LoadCaseName { get; internal set; } = "";
        public string LoadCategoryName { get; internal set; } = "";
        public string LoadNatureName { get; internal set; } = "";
        public LoadOrientTo OrientTo { get; set; }
        public ElementId WorkPlaneId { get; internal set; } = ElementId.InvalidElementId;
    }

    public class PointLoad : LoadBase
    {
        internal PointLoad() { FCategory = BuiltInCategory.OST_PointLoads; }
        public XYZ Point { get; set; }
        public XYZ ForceVector { get; set; }
        public XYZ MomentVector { get; set; }
    }

    public class LineLoad : LoadBase
    {
        internal LineLoad() { FCategory = BuiltInCategory.OST_LineLoads; }
        public XYZ StartPoint { get; internal set; }
        public XYZ EndPoint { get; internal set; }
        public XYZ ForceVector1 { get; internal set; }
        public XYZ ForceVector2 { get; internal set; }
        public XYZ MomentVector1 { get; internal set; }
        public XYZ MomentVector2 { get; internal set; }
        public bool IsProjected { get; set; }
    }

    public class AreaLoad : LoadBase
    {
        internal List<CurveLoop> FLoops = new List<CurveLoop>();
        internal List<XYZ> FRefPoints = new List<XYZ>();
        internal AreaLoad() { FCategory = BuiltInCategory.OST_AreaLoads; }
        public XYZ ForceVector1 { get; internal set; }
        public XYZ ForceVector2 { get; internal set; }
        public XYZ ForceVector3 { get; internal set; }
        public int NumRefPoints => FRefPoints.Count;
        public XYZ GetRefPoint(int index) => FRefPoints[index];
        public IList<CurveLoop> GetLoops() => FLoops.ToList();
    }

    public class LoadCase : Element
    {
        internal LoadCase() { FCategory = BuiltInCategory.OST_LoadCases; }
        public ElementId NatureId { get; set; } = ElementId.InvalidElementId;
        public ElementId SubcategoryId { get; internal set; } = ElementId.InvalidElementId;
    }

    public class LoadNature : Element
    {
    }

    public class LoadCombination : Element
    {
        internal List<LoadComponent> FComponents = new List<LoadComponent>();
        internal LoadCombination() { FCategory = BuiltInCategory.OST_Loads; }
        public LoadCombinationState State { get; set; }
        public LoadCombinationType Type { get; set; }
        public IList<LoadComponent> GetComponents() => FComponents.ToList();
    }

    public class LoadComponent
    {
        public LoadComponent(ElementId loadCaseOrCombinationId, double factor)
        {
            LoadCaseOrCombinationId = loadCaseOrCombinationId;
            Factor = factor;
        }

        public ElementId LoadCaseOrCombinationId { get; set; }
        public double Factor { get; set; }
    }

    #endregion

    #region Reinforcement

    public enum RebarStyle
    {
        Standard = 0,
    }

    public enum RebarHookOrientation
    {
        Right = -1,
        Left = 1,
    }

    public enum AreaReinforcementLayerType
    {
        Top_Major,
        Top_Minor,
        Bottom_Major,
        Bottom_Minor,
    }

    public class RebarBarType : ElementType
    {
        public double BarModelDiameter { get; set; }
        public double BarNominalDiameter { get; set; }
        public double MaximumBendRadius { get; set; }
        public double StandardBendDiameter { get; set; }
        public double StandardHookBendDiameter { get; set; }
        public double StirrupTieBendDiameter { get; set; }
        public static RebarBarType Create(Document document) => document.AddElement(new RebarBarType());
        /// <summary>
        /// Ignores both arguments here, while Revit stores the hook length for that hook type on
        /// the bar type.
        /// </summary>
        public void SetHookLength(ElementId hookId, double hookLength) { }
    }

    public class RebarHookType : ElementType
    {
        /// <summary>
        /// Angle and multiplier are ignored here, so all hook types made by this stub are alike,
        /// while Revit sets them on the new type.
        /// </summary>
        public static RebarHookType Create(Document document, double angle, double multiplier) => document.AddElement(new RebarHookType());
    }

    public class RebarShapeDrivenAccessor
    {
        /// <summary>
        /// Empty here, so the bar layout is left unchanged, while Revit lays out the set by maximum
        /// spacing over the array length.
        /// </summary>
        public void SetLayoutAsMaximumSpacing(double spacing, double arrayLength, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar) { }
    }

    public class Rebar : Element
    {
        internal Rebar() { FCategory = BuiltInCategory.OST_Rebar; }

        /// <summary>
        /// Only the bar type and host are kept, and the curves, hooks, style and normal are
        /// ignored, while Revit builds the bar shape from them.
        /// </summary>
        public static Rebar CreateFromCurves(Document document, RebarStyle style, RebarBarType barType, RebarHookType startHook, RebarHookType endHook,
            Element host, XYZ norm, IList<Curve> curves, RebarHookOrientation startHookOrient, RebarHookOrientation endHookOrient,
            bool useExistingShapeIfPossible, bool createNewShape)
            => document.AddElement(new Rebar { FTypeId = barType.Id, FHostId = host.Id });

        public RebarShapeDrivenAccessor GetShapeDrivenAccessor() => new RebarShapeDrivenAccessor();
    }

    public class RebarContainerType : ElementType
    {
        public static ElementId CreateDefaultRebarContainerType(Document document) => document.AddElement(new RebarContainerType()).Id;
    }

    public class RebarContainerItem
    {
        /// <summary>
        /// Empty here, while Revit lays the item out as the given number of bars over the array
        /// length.
        /// </summary>
        public void SetLayoutAsFixedNumber(int numberOfBarPositions, double arrayLength, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar) { }
    }

    public class RebarContainer : Element
    {
        internal RebarContainer() { FCategory = BuiltInCategory.OST_Rebar; }

        public bool PresentItemsAsSubelements { get; set; }

        public static RebarContainer Create(Document document, Element hostElement, ElementId rebarContainerTypeId)
            => document.AddElement(new RebarContainer { FTypeId = rebarContainerTypeId, FHostId = hostElement.Id });

        public ElementId GetHostId() => FHostId;

        /// <summary>
        /// The arguments are ignored and the returned item is not stored in the container, while
        /// Revit adds a bar item built from the curves.
        /// </summary>
        public RebarContainerItem AppendItemFromCurves(RebarStyle style, RebarBarType barType, RebarHookType startHook, RebarHookType endHook,
            XYZ norm, IList<Curve> curves, RebarHookOrientation startHookOrient, RebarHookOrientation endHookOrient,
            bool useExistingShapeIfPossible, bool createNewShape)
            => new RebarContainerItem();
    }

    public class AreaReinforcementType : ElementType
    {
        public static ElementId CreateDefaultAreaReinforcementType(Document document) => document.AddElement(new AreaReinforcementType()).Id;
    }

    public class AreaReinforcement : Element
    {
        internal AreaReinforcement() { FCategory = BuiltInCategory.OST_AreaRein; }

        /// <summary>
        /// The major direction, bar type and hook type are ignored here, and only the type and host
        /// are kept.
        /// </summary>
        public static AreaReinforcement Create(Document document, Element hostElement, XYZ majorDirection, ElementId areaReinforcementTypeId,
            ElementId rebarBarTypeId, ElementId rebarHookTypeId)
            => document.AddElement(new AreaReinforcement { FTypeId = areaReinforcementTypeId, FHostId = hostElement.Id });

        /// <summary>Deletes the area reinforcement; no individual bars are made.</summary>
        public static IList<ElementId> RemoveAreaReinforcementSystem(Document document, AreaReinforcement areaReinforcement)
        {
            document.Delete(new List<ElementId> { areaReinforcement.Id });
            return new List<ElementId>();
        }

        /// <summary>
        /// Empty here, while Revit switches the given layer on or off.
        /// </summary>
        public void SetLayerActive(bool active, AreaReinforcementLayerType layer) { }
    }

    #endregion
}
