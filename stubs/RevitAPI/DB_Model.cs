// Stand-in for Autodesk Revit API (RevitAPI.dll): documents, elements, parameters, filters, transactions.
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
namespace Autodesk.Revit.DB
{
    public class Binding : APIObject
    {
    }

    public class BindingMap : APIObject
    {
        public bool Contains(Definition d) => throw new NotImplementedException();
        public bool Insert(Definition d, Binding b, ForgeTypeId g) => throw new NotImplementedException();
    }

    public enum BuiltInCategory
    {
        OST_AnalyticalMemberTags,
        OST_AreaLoads,
        OST_AreaRein,
        OST_Columns,
        OST_Floors,
        OST_FoundationSlabAnalytical,
        OST_IsolatedFoundationAnalytical,
        OST_LineLoads,
        OST_LoadCases,
        OST_LoadCasesAccidental,
        OST_LoadCasesDead,
        OST_LoadCasesLive,
        OST_LoadCasesRoofLive,
        OST_LoadCasesSeismic,
        OST_LoadCasesSnow,
        OST_LoadCasesTemperature,
        OST_LoadCasesWind,
        OST_Loads,
        OST_PointLoads,
        OST_Ramps,
        OST_Rebar,
        OST_Roofs,
        OST_StructConnections,
        OST_StructuralColumns,
        OST_StructuralFoundation,
        OST_StructuralFraming,
        OST_StructuralTruss,
        OST_Walls,
    }

    public enum BuiltInParameter
    {
        ALL_MODEL_DESCRIPTION,
        ALL_MODEL_INSTANCE_COMMENTS,
        BEAM_H_JUSTIFICATION,
        BEAM_V_JUSTIFICATION,
        END_Z_OFFSET_VALUE,
        FAMILY_BASE_LEVEL_OFFSET_PARAM,
        FAMILY_BASE_LEVEL_PARAM,
        FAMILY_TOP_LEVEL_OFFSET_PARAM,
        FAMILY_TOP_LEVEL_PARAM,
        FLOOR_ATTR_THICKNESS_PARAM,
        FLOOR_HEIGHTABOVELEVEL_PARAM,
        MATERIAL_ID_PARAM,
        PHY_MATERIAL_PARAM_BEHAVIOR,
        PHY_MATERIAL_PARAM_COMPRESSION_PARALLEL,
        PHY_MATERIAL_PARAM_COMPRESSION_PERPENDICULAR,
        PHY_MATERIAL_PARAM_CONCRETE_COMPRESSION,
        PHY_MATERIAL_PARAM_EXP_COEFF1,
        PHY_MATERIAL_PARAM_EXP_COEFF2,
        PHY_MATERIAL_PARAM_EXP_COEFF3,
        PHY_MATERIAL_PARAM_LIGHT_WEIGHT,
        PHY_MATERIAL_PARAM_MINIMUM_TENSILE_STRENGTH,
        PHY_MATERIAL_PARAM_MINIMUM_YIELD_STRESS,
        PHY_MATERIAL_PARAM_POISSON_MOD1,
        PHY_MATERIAL_PARAM_POISSON_MOD2,
        PHY_MATERIAL_PARAM_POISSON_MOD3,
        PHY_MATERIAL_PARAM_SHEAR_MOD1,
        PHY_MATERIAL_PARAM_SHEAR_MOD2,
        PHY_MATERIAL_PARAM_SHEAR_MOD3,
        PHY_MATERIAL_PARAM_SHEAR_PARALLEL,
        PHY_MATERIAL_PARAM_TENSION_PARALLEL,
        PHY_MATERIAL_PARAM_TENSION_PERPENDICULAR,
        PHY_MATERIAL_PARAM_UNIT_WEIGHT,
        PHY_MATERIAL_PARAM_YOUNG_MOD1,
        PHY_MATERIAL_PARAM_YOUNG_MOD2,
        PHY_MATERIAL_PARAM_YOUNG_MOD3,
        SCHEDULE_BASE_LEVEL_OFFSET_PARAM,
        SCHEDULE_TOP_LEVEL_OFFSET_PARAM,
        SLANTED_COLUMN_TYPE_PARAM,
        START_Z_OFFSET_VALUE,
        STRUCTURAL_BEND_DIR_ANGLE,
        STRUCTURAL_ELEVATION_AT_BOTTOM,
        STRUCTURAL_FLOOR_CORE_FOUNDATION,
        STRUCTURAL_MATERIAL_PARAM,
        WALL_BASE_CONSTRAINT,
        WALL_BASE_OFFSET,
        WALL_HEIGHT_TYPE,
        WALL_KEY_REF_PARAM,
        WALL_TOP_OFFSET,
        WALL_USER_HEIGHT_PARAM,
        YZ_JUSTIFICATION,
        Z_OFFSET_VALUE,
    }

    public class Categories : APIObject
    {
        public Category NewSubcategory(Category parent, string name) => throw new NotImplementedException();
        public Category this[BuiltInCategory index] { get => throw new NotImplementedException(); }
    }

    public class Category : APIObject
    {
        public bool HasMaterialQuantities { get; set; }
        public ElementId Id { get; set; }
        public Material Material { get; set; }
        public string Name { get; set; }
        public CategoryNameMap SubCategories { get; set; }
    }

    public class CategoryNameMap : APIObject
    {
        public System.Collections.IEnumerator GetEnumerator() => throw new NotImplementedException();
    }

    public class CategorySet : APIObject
    {
        public bool Insert(Category c) => throw new NotImplementedException();
        public int Size { get; set; }
    }

    public class Ceiling : CeilingAndFloor
    {
    }

    public class Color : APIObject
    {
        public Color(byte r, byte g, byte b) { }
    }

    public class CompoundStructure
    {
        public static CompoundStructure CreateSingleLayerCompoundStructure(MaterialFunctionAssignment f, double width, ElementId materialId) => throw new NotImplementedException();
        public EndCapCondition EndCap { get; set; }
        public int GetFirstCoreLayerIndex() => throw new NotImplementedException();
        public double GetLayerWidth(int i) => throw new NotImplementedException();
        public IList<CompoundStructureLayer> GetLayers() => throw new NotImplementedException();
        public ElementId GetMaterialId(int i) => throw new NotImplementedException();
        public bool IsVerticallyCompound { get; set; }
        public int LayerCount { get; set; }
        public void SetLayerWidth(int i, double w) => throw new NotImplementedException();
        public void SetLayers(IList<CompoundStructureLayer> layers) => throw new NotImplementedException();
        public int StructuralMaterialIndex { get; set; }
        public int VariableLayerIndex { get; set; }
    }

    public class CompoundStructureLayer
    {
        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId) { }
        public MaterialFunctionAssignment Function { get; set; }
        public int LayerId { get; set; }
        public ElementId MaterialId { get; set; }
        public double Width { get; set; }
    }

    public class CurveElement : Element
    {
        public Curve GeometryCurve { get; set; }
    }

    public class CurveLoopsProfile : SweepProfile
    {
    }

    public class Definition : APIObject
    {
        public ForgeTypeId GetDataType() => throw new NotImplementedException();
        public string Name { get; set; }
    }

    public class DefinitionFile : APIObject
    {
        public DefinitionGroups Groups { get; set; }
    }

    public class DefinitionGroup : APIObject
    {
        public Definitions Definitions { get; set; }
        public string Name { get; set; }
    }

    public class DefinitionGroups : APIObject
    {
        public DefinitionGroup this[string index] { get => throw new NotImplementedException(); }
    }

    public class Definitions : APIObject
    {
        public System.Collections.Generic.IEnumerator<Definition> GetEnumerator() => throw new NotImplementedException();
    }

    public class Document
    {
        public ProjectLocation ActiveProjectLocation { get; set; }
        public View ActiveView { get; set; }
        public Application Application { get; set; }
        public bool Close(bool saveModified) => throw new NotImplementedException();
        public Autodesk.Revit.Creation.Document Create { get; set; }
        public ICollection<ElementId> Delete(ICollection<ElementId> ids) => throw new NotImplementedException();
        public Document EditFamily(Family f) => throw new NotImplementedException();
        public void ExportImage(ImageExportOptions o) => throw new NotImplementedException();
        public Autodesk.Revit.Creation.FamilyItemFactory FamilyCreate { get; set; }
        public FamilyManager FamilyManager { get; set; }
        public ElementId GetDefaultElementTypeId(ElementTypeGroup g) => throw new NotImplementedException();
        public Element GetElement(ElementId id) => throw new NotImplementedException();
        public Units GetUnits() => throw new NotImplementedException();
        public bool IsFamilyDocument { get; set; }
        public bool IsReadOnlyFile { get; set; }
        public Family LoadFamily(Document fam) => throw new NotImplementedException();
        public bool LoadFamily(string path, out Family f) => throw new NotImplementedException();
        public Family OwnerFamily { get; set; }
        public BindingMap ParameterBindings { get; set; }
        public string PathName { get; set; }
        public ProjectInfo ProjectInformation { get; set; }
        public void Regenerate() => throw new NotImplementedException();
        public void Save() => throw new NotImplementedException();
        public void SaveAs(string p, SaveAsOptions o) => throw new NotImplementedException();
        public Settings Settings { get; set; }
        public string Title { get; set; }
    }

    public class Element
    {
        public Category Category { get; set; }
        public Document Document { get; set; }
        public IList<ElementId> GetDependentElements(ElementFilter f) => throw new NotImplementedException();
        public double GetMaterialArea(ElementId id, bool usePaint) => throw new NotImplementedException();
        public ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials) => throw new NotImplementedException();
        public double GetMaterialVolume(ElementId id) => throw new NotImplementedException();
        public IList<Parameter> GetOrderedParameters() => throw new NotImplementedException();
        public Parameter GetParameter(ForgeTypeId id) => throw new NotImplementedException();
        public IList<Parameter> GetParameters(string name) => throw new NotImplementedException();
        public ElementId GetTypeId() => throw new NotImplementedException();
        public ElementId Id { get; set; }
        public bool IsValidObject { get; set; }
        public ElementId LevelId { get; set; }
        public Location Location { get; set; }
        public Parameter LookupParameter(string name) => throw new NotImplementedException();
        public string Name { get; set; }
        public ParameterSet Parameters { get; set; }
        public bool Pinned { get; set; }
        public string UniqueId { get; set; }
        public BoundingBoxXYZ get_BoundingBox(View v) => throw new NotImplementedException();
        public GeometryElement get_Geometry(Options o) => throw new NotImplementedException();
        public Parameter get_Parameter(BuiltInParameter p) => throw new NotImplementedException();
        public Parameter get_Parameter(Guid g) => throw new NotImplementedException();
    }

    public class ElementCategoryFilter : ElementQuickFilter
    {
        public ElementCategoryFilter(BuiltInCategory c) { }
    }

    public class ElementClassFilter : ElementQuickFilter
    {
        public ElementClassFilter(Type t) { }
    }

    public class ElementFilter
    {
    }

    public class ElementId
    {
        public ElementId(BuiltInCategory c) { }
        public ElementId(long id) { }
        public bool Equals(ElementId o) => throw new NotImplementedException();
        public static ElementId InvalidElementId { get; set; }
        public string ToString() => throw new NotImplementedException();
        public long Value { get; set; }
        public static bool operator ==(ElementId a, ElementId b) => throw new NotImplementedException();
        public static bool operator !=(ElementId a, ElementId b) => throw new NotImplementedException();
    }

    public class ElementMulticategoryFilter : ElementQuickFilter
    {
        public ElementMulticategoryFilter(ICollection<ElementId> c) { }
    }

    public class ElementTransformUtils
    {
        public static void MoveElement(Document d, ElementId id, XYZ v) => throw new NotImplementedException();
        public static void RotateElement(Document d, ElementId id, Line axis, double angle) => throw new NotImplementedException();
    }

    public class ElementType : Element
    {
        public ElementType Duplicate(string name) => throw new NotImplementedException();
    }

    public enum ElementTypeGroup
    {
        FloorType,
        WallFoundationType,
        WallType,
    }

    public enum EndCapCondition
    {
        BothNoEndCaps,
    }

    public enum ExportRange
    {
        CurrentView,
    }

    public class Extrusion : GenericForm
    {
    }

    public class FailureHandlingOptions
    {
        public FailureHandlingOptions SetClearAfterRollback(bool b) => throw new NotImplementedException();
        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor p) => throw new NotImplementedException();
    }

    public class FailureMessageAccessor
    {
        public string GetDefaultResolutionCaption() => throw new NotImplementedException();
        public string GetDescriptionText() => throw new NotImplementedException();
        public ICollection<ElementId> GetFailingElementIds() => throw new NotImplementedException();
        public FailureDefinitionId GetFailureDefinitionId() => throw new NotImplementedException();
        public FailureSeverity GetSeverity() => throw new NotImplementedException();
    }

    public enum FailureProcessingResult
    {
        Continue,
        ProceedWithRollBack,
    }

    public class FailuresAccessor
    {
        public void DeleteWarning(FailureMessageAccessor m) => throw new NotImplementedException();
        public IList<FailureMessageAccessor> GetFailureMessages() => throw new NotImplementedException();
        public FailureSeverity GetSeverity() => throw new NotImplementedException();
    }

    public enum FailureSeverity
    {
        Warning,
    }

    public class Family : Element
    {
        public bool CanHaveStructuralSection() => throw new NotImplementedException();
        public Category FamilyCategory { get; set; }
        public ISet<ElementId> GetFamilySymbolIds() => throw new NotImplementedException();
        public bool IsEditable { get; set; }
        public StructuralSectionShape StructuralSectionShape { get; set; }
    }

    public class FamilyInstance : Instance
    {
        public ICollection<ElementId> GetSubComponentIds() => throw new NotImplementedException();
        public SweptProfile GetSweptProfile() => throw new NotImplementedException();
        public bool HasSweptProfile() => throw new NotImplementedException();
        public StructuralType StructuralType { get; set; }
        public Element SuperComponent { get; set; }
        public FamilySymbol Symbol { get; set; }
    }

    public class FamilyManager : APIObject
    {
        public FamilyParameter AddParameter(string n, ForgeTypeId g, ForgeTypeId s, bool inst) => throw new NotImplementedException();
        public void AssociateElementParameterToFamilyParameter(Parameter p, FamilyParameter fp) => throw new NotImplementedException();
        public bool CanElementParameterBeAssociated(Parameter p) => throw new NotImplementedException();
        public void Set(FamilyParameter p, string v) => throw new NotImplementedException();
        public void Set(FamilyParameter p, double v) => throw new NotImplementedException();
        public void Set(FamilyParameter p, int v) => throw new NotImplementedException();
        public FamilyParameter get_Parameter(string n) => throw new NotImplementedException();
    }

    public class FamilyParameter : APIObject
    {
    }

    public class FamilySymbol : InsertableObject
    {
        public void Activate() => throw new NotImplementedException();
        public Family Family { get; set; }
        public StructuralSection GetStructuralSection() => throw new NotImplementedException();
        public bool IsActive { get; set; }
    }

    public class FilteredElementCollector : System.Collections.IEnumerable
    {
        public FilteredElementCollector(Document d) { }
        public FilteredElementCollector OfCategory(BuiltInCategory c) => throw new NotImplementedException();
        public FilteredElementCollector OfClass(Type t) => throw new NotImplementedException();
        public IList<Element> ToElements() => throw new NotImplementedException();
        public FilteredElementCollector WhereElementIsNotElementType() => throw new NotImplementedException();
        public FilteredElementCollector WherePasses(ElementFilter f) => throw new NotImplementedException();
        public System.Collections.IEnumerator GetEnumerator() => throw new NotImplementedException();
    }

    public enum FitDirectionType
    {
        Horizontal,
    }

    public class Floor : CeilingAndFloor
    {
        public static Floor Create(Document d, IList<CurveLoop> profile, ElementId floorTypeId, ElementId levelId, bool structural, Line slopeArrow, double slope) => throw new NotImplementedException();
        public static Floor Create(Document d, IList<CurveLoop> profile, ElementId floorTypeId, ElementId levelId) => throw new NotImplementedException();
        public FloorType FloorType { get; set; }
        public static ElementId GetDefaultFloorType(Document d, bool isFoundation) => throw new NotImplementedException();
        public SlabShapeEditor GetSlabShapeEditor() => throw new NotImplementedException();
        public ElementId SketchId { get; set; }
    }

    public class FloorType : HostObjAttributes
    {
        public bool IsFoundationSlab { get; set; }
    }

    public class FreeFormElement : GenericForm
    {
        public static FreeFormElement Create(Document d, Solid s) => throw new NotImplementedException();
    }

    public class GenericForm : CombinableElement
    {
        public Category Subcategory { get; set; }
    }

    public class Group : Element
    {
        public IList<ElementId> GetMemberIds() => throw new NotImplementedException();
    }

    public class HostObjAttributes : ElementType
    {
        public CompoundStructure GetCompoundStructure() => throw new NotImplementedException();
        public void SetCompoundStructure(CompoundStructure c) => throw new NotImplementedException();
    }

    public class HostObject : Element
    {
    }

    public interface IFailuresPreprocessor
    {
    }

    public class ImageExportOptions
    {
        public ImageExportOptions() { }
        public ExportRange ExportRange { get; set; }
        public string FilePath { get; set; }
        public FitDirectionType FitDirection { get; set; }
        public ImageFileType HLRandWFViewsFileType { get; set; }
        public ImageResolution ImageResolution { get; set; }
        public int PixelSize { get; set; }
        public ImageFileType ShadowViewsFileType { get; set; }
        public ZoomFitType ZoomType { get; set; }
    }

    public enum ImageFileType
    {
        PNG,
    }

    public enum ImageResolution
    {
        DPI_600,
    }

    public class Instance : Element
    {
        public Transform GetTransform() => throw new NotImplementedException();
    }

    public class InstanceBinding : ElementBinding
    {
    }

    public class Level : Element
    {
        public static Level Create(Document d, double elevation) => throw new NotImplementedException();
        public double Elevation { get; set; }
    }

    public class Location : APIObject
    {
        public bool Move(XYZ v) => throw new NotImplementedException();
    }

    public class LocationCurve : Location
    {
        public Curve Curve { get; set; }
    }

    public class LocationPoint : Location
    {
        public XYZ Point { get; set; }
        public double Rotation { get; set; }
    }

    public class LogicalAndFilter : ElementLogicalFilter
    {
        public LogicalAndFilter(ElementFilter a, ElementFilter b) { }
    }

    public class LogicalOrFilter : ElementLogicalFilter
    {
        public LogicalOrFilter(IList<ElementFilter> f) { }
    }

    public class Material : Element
    {
        public static ElementId Create(Document d, string name) => throw new NotImplementedException();
        public Material Duplicate(string name) => throw new NotImplementedException();
        public string MaterialCategory { get; set; }
        public string MaterialClass { get; set; }
        public ElementId StructuralAssetId { get; set; }
    }

    public enum MaterialFunctionAssignment
    {
        Structure,
    }

    public class ModelCurve : CurveElement
    {
    }

    public class Opening : Element
    {
    }

    public class Options : APIObject
    {
        public Options() { }
        public ViewDetailLevel DetailLevel { get; set; }
        public View View { get; set; }
    }

    public class OverrideGraphicSettings
    {
        public OverrideGraphicSettings() { }
        public OverrideGraphicSettings SetProjectionLineColor(Color c) => throw new NotImplementedException();
    }

    public class Parameter : APIObject
    {
        public double AsDouble() => throw new NotImplementedException();
        public ElementId AsElementId() => throw new NotImplementedException();
        public int AsInteger() => throw new NotImplementedException();
        public string AsString() => throw new NotImplementedException();
        public string AsValueString() => throw new NotImplementedException();
        public Definition Definition { get; set; }
        public bool HasValue { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsShared { get; set; }
        public bool Set(ElementId v) => throw new NotImplementedException();
        public bool Set(double v) => throw new NotImplementedException();
        public bool Set(string v) => throw new NotImplementedException();
        public bool Set(int v) => throw new NotImplementedException();
        public StorageType StorageType { get; set; }
    }

    public class ParameterSet : APIObject
    {
        public System.Collections.IEnumerator GetEnumerator() => throw new NotImplementedException();
    }

    public class Profile : APIObject
    {
        public CurveArray Curves { get; set; }
    }

    public enum ProfilePlaneLocation
    {
        Start,
    }

    public class ProjectInfo : Element
    {
        public string Address { get; set; }
        public string Author { get; set; }
        public string BuildingName { get; set; }
        public string ClientName { get; set; }
        public string IssueDate { get; set; }
        public string Number { get; set; }
        public string OrganizationDescription { get; set; }
        public string OrganizationName { get; set; }
        public string Status { get; set; }
    }

    public class ProjectLocation : Element
    {
        public ProjectPosition GetProjectPosition(XYZ p) => throw new NotImplementedException();
    }

    public class ProjectPosition : APIObject
    {
        public double Angle { get; set; }
        public double EastWest { get; set; }
        public double Elevation { get; set; }
        public double NorthSouth { get; set; }
    }

    public class PropertySetElement : Element
    {
        public StructuralAsset GetStructuralAsset() => throw new NotImplementedException();
    }

    public class ReferenceArray : APIObject
    {
        public ReferenceArray() { }
        public void Append(Reference r) => throw new NotImplementedException();
    }

    public class RoofBase : HostObject
    {
    }

    public class SaveAsOptions
    {
        public SaveAsOptions() { }
        public bool OverwriteExistingFile { get; set; }
    }

    public class Settings : APIObject
    {
        public Categories Categories { get; set; }
    }

    public class Sketch : Element
    {
        public CurveArrArray Profile { get; set; }
        public SketchPlane SketchPlane { get; set; }
    }

    public class SketchEditScope
    {
        public SketchEditScope(Document d, string n) { }
        public void Cancel() => throw new NotImplementedException();
        public bool IsActive { get; set; }
        public void Start(ElementId sketchId) => throw new NotImplementedException();
    }

    public class SketchPlane : Element
    {
        public static SketchPlane Create(Document d, Plane p) => throw new NotImplementedException();
        public Plane GetPlane() => throw new NotImplementedException();
    }

    public class SlabShapeCrease : APIObject
    {
        public SlabShapeCreaseType CreaseType { get; set; }
        public Curve Curve { get; set; }
        public SlabShapeVertexArray EndPoints { get; set; }
    }

    public class SlabShapeCreaseArray : APIObject, System.Collections.IEnumerable
    {
        public System.Collections.IEnumerator GetEnumerator() => throw new NotImplementedException();
    }

    public enum SlabShapeCreaseType
    {
        Boundary,
    }

    public class SlabShapeEditor : APIObject
    {
        public void Enable() => throw new NotImplementedException();
        public bool IsEnabled { get; set; }
        public SlabShapeCreaseArray SlabShapeCreases { get; set; }
        public SlabShapeVertexArray SlabShapeVertices { get; set; }
    }

    public class SlabShapeVertex : APIObject
    {
        public XYZ Position { get; set; }
        public SlabShapeVertexType VertexType { get; set; }
    }

    public class SlabShapeVertexArray : APIObject, System.Collections.IEnumerable
    {
        public bool IsEmpty { get; set; }
        public SlabShapeVertex this[int index] { get => throw new NotImplementedException(); }
        public System.Collections.IEnumerator GetEnumerator() => throw new NotImplementedException();
    }

    public enum SlabShapeVertexType
    {
        Corner,
    }

    public enum StorageType
    {
        Double,
    }

    public class StructuralAsset
    {
        public StructuralBehavior Behavior { get; set; }
        public double ConcreteCompression { get; set; }
        public double ConcreteShearStrengthReduction { get; set; }
        public double Density { get; set; }
        public double MetalReductionFactor { get; set; }
        public double MetalResistanceCalculationStrength { get; set; }
        public double MinimumTensileStrength { get; set; }
        public double MinimumYieldStress { get; set; }
        public string Name { get; set; }
        public XYZ PoissonRatio { get; set; }
        public XYZ ShearModulus { get; set; }
        public StructuralAssetClass StructuralAssetClass { get; set; }
        public XYZ ThermalExpansionCoefficient { get; set; }
        public double WoodBendingStrength { get; set; }
        public string WoodGrade { get; set; }
        public double WoodParallelCompressionStrength { get; set; }
        public double WoodParallelShearStrength { get; set; }
        public double WoodPerpendicularCompressionStrength { get; set; }
        public double WoodPerpendicularShearStrength { get; set; }
        public string WoodSpecies { get; set; }
        public XYZ YoungModulus { get; set; }
    }

    public enum StructuralAssetClass
    {
        Concrete,
        Generic,
        Metal,
        Undefined,
        Wood,
    }

    public enum StructuralBehavior
    {
        Isotropic,
    }

    public class SubTransaction
    {
        public SubTransaction(Document d) { }
        public TransactionStatus Commit() => throw new NotImplementedException();
        public bool HasEnded() => throw new NotImplementedException();
        public bool HasStarted() => throw new NotImplementedException();
        public TransactionStatus RollBack() => throw new NotImplementedException();
        public TransactionStatus Start() => throw new NotImplementedException();
    }

    public class Sweep : GenericForm
    {
        public Sketch ProfileSketch { get; set; }
    }

    public class SweepProfile : APIObject
    {
    }

    public class SweptBlend : GenericForm
    {
    }

    public class SweptProfile
    {
        public Curve GetDrivingCurve() => throw new NotImplementedException();
        public Profile GetSweptProfile() => throw new NotImplementedException();
    }

    public class Transaction
    {
        public Transaction(Document d, string name) { }
        public Transaction(Document d) { }
        public TransactionStatus Commit(FailureHandlingOptions o) => throw new NotImplementedException();
        public TransactionStatus Commit() => throw new NotImplementedException();
        public FailureHandlingOptions GetFailureHandlingOptions() => throw new NotImplementedException();
        public TransactionStatus GetStatus() => throw new NotImplementedException();
        public bool HasEnded() => throw new NotImplementedException();
        public bool HasStarted() => throw new NotImplementedException();
        public TransactionStatus RollBack() => throw new NotImplementedException();
        public void SetFailureHandlingOptions(FailureHandlingOptions o) => throw new NotImplementedException();
        public TransactionStatus Start() => throw new NotImplementedException();
        public TransactionStatus Start(string n) => throw new NotImplementedException();
    }

    public class TransactionGroup
    {
        public TransactionGroup(Document d, string n) { }
        public TransactionStatus Assimilate() => throw new NotImplementedException();
        public bool HasStarted() => throw new NotImplementedException();
        public TransactionStatus RollBack() => throw new NotImplementedException();
        public TransactionStatus Start() => throw new NotImplementedException();
    }

    public enum TransactionStatus
    {
        Committed,
        RolledBack,
    }

    public class View : Element
    {
        public void SetElementOverrides(ElementId id, OverrideGraphicSettings o) => throw new NotImplementedException();
    }

    public enum ViewDetailLevel
    {
        Fine,
    }

    public enum ViewFamily
    {
        FloorPlan,
    }

    public class ViewFamilyType : ElementType
    {
        public ViewFamily ViewFamily { get; set; }
    }

    public class ViewPlan : View
    {
        public static ViewPlan Create(Document d, ElementId viewFamilyTypeId, ElementId levelId) => throw new NotImplementedException();
    }

    public class Wall : HostObject
    {
        public bool CanHaveProfileSketch() => throw new NotImplementedException();
        public static Wall Create(Document d, IList<Curve> profile, ElementId wallTypeId, ElementId levelId, bool structural, XYZ normal) => throw new NotImplementedException();
        public static Wall Create(Document d, IList<Curve> profile, ElementId wallTypeId, ElementId levelId, bool structural) => throw new NotImplementedException();
        public static Wall Create(Document d, Curve c, ElementId wallTypeId, ElementId levelId, double height, double offset, bool flip, bool structural) => throw new NotImplementedException();
        public static Wall Create(Document d, Curve c, ElementId levelId, bool structural) => throw new NotImplementedException();
        public Sketch CreateProfileSketch() => throw new NotImplementedException();
        public WallCrossSection CrossSection { get; set; }
        public bool Flipped { get; set; }
        public ElementId SketchId { get; set; }
        public StructuralWallUsage StructuralUsage { get; set; }
        public WallType WallType { get; set; }
        public double Width { get; set; }
    }

    public enum WallCrossSection
    {
        SingleSlanted,
    }

    public class WallFoundation : Element
    {
        public static WallFoundation Create(Document d, ElementId typeId, ElementId wallId) => throw new NotImplementedException();
    }

    public class WallFoundationType : HostObjAttributes
    {
    }

    public enum WallKind
    {
        Basic,
    }

    public class WallType : HostObjAttributes
    {
        public WallKind Kind { get; set; }
    }

    public class WallUtils
    {
        public static void DisallowWallJoinAtEnd(Wall w, int end) => throw new NotImplementedException();
    }

    public enum ZoomFitType
    {
        FitToPage,
    }
}
