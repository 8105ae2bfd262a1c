// Stand-in for Autodesk Revit API (RevitAPI.dll): elements, ids, categories, parameters, locations, filters and the collector.
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
namespace Autodesk.Revit.DB
{
    #region Ids and elements

    public class ElementId : IEquatable<ElementId>
    {
        public ElementId(long id) { Value = id; }
        public ElementId(BuiltInCategory builtInCategory) { Value = (long)builtInCategory; }
        public static ElementId InvalidElementId => new ElementId(-1L);
        public long Value { get; }
        public bool Equals(ElementId other) => other is not null && Value == other.Value;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }

    /// <summary>Base of everything the document stores. Parameters are made on first request and keep what is set.</summary>
    public class Element
    {
        internal BuiltInCategory? FCategory;
        internal ElementId FTypeId = ElementId.InvalidElementId;
        internal ElementId FHostId = ElementId.InvalidElementId;
        internal List<Parameter> FParams = new List<Parameter>();

        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;
        public string UniqueId { get; internal set; } = "";
        public virtual string Name { get; set; } = "";
        public Document Document { get; internal set; }
        public virtual Category Category => FCategory == null || Document == null ? null : Document.Settings.Categories[FCategory.Value];
        public ElementId LevelId { get; internal set; } = ElementId.InvalidElementId;
        public Location Location { get; internal set; }
        public bool Pinned { get; set; }
        public bool IsValidObject { get; internal set; } = true;
        public ParameterSet Parameters => new ParameterSet(FParams);

        public ElementId GetTypeId() => FTypeId;
        public IList<Parameter> GetOrderedParameters() => FParams.ToList();
        public IList<Parameter> GetParameters(string name) => FParams.Where(p => p.Definition.Name == name).ToList();

        /// <summary>
        /// A missing built-in parameter is created empty, with no storage type, and kept, so the
        /// result is never null; Revit returns null for a built-in parameter the element does not
        /// have.
        /// </summary>
        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            var p = FParams.FirstOrDefault(q => q.FBuiltIn == parameterId);
            if (p == null)
                FParams.Add(p = new Parameter(new Definition(parameterId.ToString(), null), StorageType.None) { FBuiltIn = parameterId });
            OnParameter(p);
            return p;
        }

        /// <summary>
        /// A missing parameter is likewise created, where Revit returns null.
        /// </summary>
        public Parameter GetParameter(ForgeTypeId parameterTypeId)
        {
            var p = FParams.FirstOrDefault(q => q.FTypeId == parameterTypeId);
            if (p == null)
                FParams.Add(p = new Parameter(new Definition(parameterTypeId.TypeId, null), StorageType.None) { FTypeId = parameterTypeId });
            return p;
        }

        public Parameter get_Parameter(Guid guid) => FParams.FirstOrDefault(p => p.Definition.FGuid == guid) ?? BoundParameter(d => d.FGuid == guid);
        public Parameter LookupParameter(string name) => FParams.FirstOrDefault(p => p.Definition.Name == name) ?? BoundParameter(d => d.Name == name);

        // A shared parameter bound to this element's category (Document.ParameterBindings) comes into being on first request.
        private Parameter BoundParameter(Func<Definition, bool> match)
        {
            var definition = Document?.ParameterBindings.FBindings
                .Where(b => match(b.Key) && Category != null && b.Value is ElementBinding eb && eb.FCategories.Contains(Category))
                .Select(b => b.Key).FirstOrDefault();
            if (definition == null)
                return null;
            var p = new Parameter(definition, Parameter.StorageOf(definition.FDataType));
            FParams.Add(p);
            return p;
        }

        /// <summary>Lets an element keep a computed built-in parameter current.</summary>
        internal virtual void OnParameter(Parameter parameter) { }

        public IList<ElementId> GetDependentElements(ElementFilter filter)
            => Document.FElements.Values.Where(e => e.FHostId == Id && (filter == null || filter.Passes(e))).Select(e => e.Id).ToList();

        /// <summary>
        /// Material ids are an empty list unless a subclass overrides them, and area and volume are
        /// always 0; Revit measures all three from the element's geometry.
        /// </summary>
        public virtual ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials) => new List<ElementId>();
        public double GetMaterialArea(ElementId materialId, bool usePaintMaterial) => 0.0;
        public double GetMaterialVolume(ElementId materialId) => 0.0;

        /// <summary>No solid modelling: the geometry holds what the element has (a solid for walls and free forms, else nothing).</summary>
        public GeometryElement get_Geometry(Options options)
        {
            var geometry = new GeometryElement();
            var solid = GetSolid();
            if (solid != null)
                geometry.m_objects.Add(solid);
            return geometry;
        }

        internal virtual Solid GetSolid() => null;

        /// <summary>The box around the element's location (and sketch, for floors); null when it has none.</summary>
        public BoundingBoxXYZ get_BoundingBox(View view)
        {
            var points = new List<XYZ>();
            if (Location is LocationPoint lp)
                points.Add(lp.Point);
            if (Location is LocationCurve lc)
                points.AddRange(lc.Curve.Tessellate());
            points.AddRange(ExtraPoints());
            if (points.Count == 0)
                return null;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)),
            };
        }

        internal virtual IEnumerable<XYZ> ExtraPoints() => Enumerable.Empty<XYZ>();
    }

    public class ElementType : Element
    {
        /// <summary>A copy of this type (its parameters, compound structure) under a new name, added to the document.</summary>
        public ElementType Duplicate(string name)
        {
            var copy = (ElementType)MemberwiseClone();
            copy.FParams = FParams.Select(p => p.Copy()).ToList();
            if (copy is HostObjAttributes attributes)
                attributes.FStructure = attributes.FStructure?.Copy();
            copy.Name = name;
            return Document.AddElement(copy);
        }
    }

    #endregion

    #region Categories

    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_AnalyticalOpening = -2009665,
        OST_AnalyticalPanel = -2009664,
        OST_AnalyticalMemberTags = -2009663,
        OST_AnalyticalMember = -2009662,
        OST_FoundationSlabAnalytical = -2009643,
        OST_IsolatedFoundationAnalytical = -2009641,
        OST_Truss = -2009600,
        OST_StructConnections = -2009030,
        OST_FabricReinforcement = -2009016,
        OST_AreaRein = -2009003,
        OST_Rebar = -2009000,
        OST_LoadCasesSeismic = -2005218,
        OST_LoadCasesTemperature = -2005217,
        OST_LoadCasesAccidental = -2005216,
        OST_LoadCasesRoofLive = -2005215,
        OST_LoadCasesSnow = -2005214,
        OST_LoadCasesWind = -2005213,
        OST_LoadCasesLive = -2005212,
        OST_LoadCasesDead = -2005211,
        OST_LoadCases = -2005210,
        OST_AreaLoads = -2005203,
        OST_LineLoads = -2005202,
        OST_PointLoads = -2005201,
        OST_Loads = -2005200,
        OST_StructuralTruss = -2001336,
        OST_StructuralColumns = -2001330,
        OST_StructuralFraming = -2001320,
        OST_StructuralFoundation = -2001300,
        OST_Materials = -2000700,
        OST_Levels = -2000240,
        OST_Ramps = -2000180,
        OST_GenericModel = -2000151,
        OST_Columns = -2000100,
        OST_Roofs = -2000035,
        OST_Floors = -2000032,
        OST_Walls = -2000011,
    }

    public class Category : APIObject
    {
        internal Category(ElementId id, string name) { Id = id; Name = name; }
        public ElementId Id { get; }
        public string Name { get; set; }
        public Material Material { get; set; }
        public bool HasMaterialQuantities { get; internal set; }
        public CategoryNameMap SubCategories { get; } = new CategoryNameMap();
    }

    /// <summary>One Category per BuiltInCategory per document; its Id value is the BuiltInCategory number.</summary>
    public class Categories : APIObject
    {
        private static readonly BuiltInCategory[] s_materialQuantities =
        {
            BuiltInCategory.OST_Walls, BuiltInCategory.OST_Floors, BuiltInCategory.OST_Roofs, BuiltInCategory.OST_Ramps,
            BuiltInCategory.OST_Columns, BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_StructuralFraming,
            BuiltInCategory.OST_StructuralFoundation, BuiltInCategory.OST_StructuralTruss, BuiltInCategory.OST_GenericModel,
        };

        private readonly Document FDocument;
        private readonly Dictionary<BuiltInCategory, Category> FCategories = new Dictionary<BuiltInCategory, Category>();

        internal Categories(Document document) { FDocument = document; }

        /// <summary>
        /// Any BuiltInCategory gives a category, named after its enum name; Revit returns null for
        /// a category the document lacks, and its category names follow the user interface language
        /// and can differ from these.
        /// </summary>
        public Category this[BuiltInCategory categoryId]
        {
            get
            {
                if (!FCategories.TryGetValue(categoryId, out var category))
                {
                    // "OST_StructuralColumns" -> "Structural Columns"
                    string name = Regex.Replace(categoryId.ToString().Replace("OST_", ""), "(?<=[a-z])(?=[A-Z])", " ");
                    FCategories[categoryId] = category = new Category(new ElementId(categoryId), name)
                    {
                        HasMaterialQuantities = s_materialQuantities.Contains(categoryId),
                    };
                }
                return category;
            }
        }

        /// <summary>
        /// The name is not checked against existing subcategories; Revit throws when the parent
        /// already has a subcategory of that name or cannot have subcategories.
        /// </summary>
        public Category NewSubcategory(Category parentCategory, string name)
        {
            var category = new Category(new ElementId(FDocument.FNextId++), name);
            parentCategory.SubCategories.FItems.Add(category);
            return category;
        }
    }

    public class CategoryNameMap : APIObject, IEnumerable
    {
        internal List<Category> FItems = new List<Category>();
        public IEnumerator GetEnumerator() => FItems.GetEnumerator();
    }

    public class CategorySet : APIObject, IEnumerable
    {
        internal List<Category> FItems = new List<Category>();
        public int Size => FItems.Count;
        public bool Insert(Category category)
        {
            if (Contains(category))
                return false;
            FItems.Add(category);
            return true;
        }
        internal bool Contains(Category category) => FItems.Any(c => c.Id == category.Id);
        public IEnumerator GetEnumerator() => FItems.GetEnumerator();
    }

    public class Settings : APIObject
    {
        internal Settings(Document document) { Categories = new Categories(document); }
        public Categories Categories { get; }
    }

    #endregion

    #region Parameters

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

    public enum StorageType
    {
        None = 0,
        Integer = 1,
        Double = 2,
        String = 3,
        ElementId = 4,
    }

    public class Definition : APIObject
    {
        internal Guid FGuid;
        internal ForgeTypeId FDataType;
        internal Definition(string name, ForgeTypeId dataType) { Name = name; FDataType = dataType; }
        public string Name { get; }
        public ForgeTypeId GetDataType() => FDataType;
    }

    /// <summary>
    /// Keeps the value last set. A built-in parameter takes the storage type of its first value; numbers convert
    /// between Integer and Double storage, other mismatches return false.
    /// </summary>
    public class Parameter : APIObject
    {
        internal object FValue;
        internal BuiltInParameter? FBuiltIn;
        internal ForgeTypeId FTypeId;

        internal Parameter(Definition definition, StorageType storageType) { Definition = definition; StorageType = storageType; }

        public Definition Definition { get; }
        public StorageType StorageType { get; private set; }
        public bool IsReadOnly { get; internal set; }
        public bool IsShared => Definition.FGuid != Guid.Empty;
        public bool HasValue => FValue != null;

        public double AsDouble() => FValue is double or int ? Convert.ToDouble(FValue) : 0.0;
        public int AsInteger() => FValue is double or int ? Convert.ToInt32(FValue) : 0;
        public string AsString() => FValue as string;
        public ElementId AsElementId() => FValue as ElementId ?? ElementId.InvalidElementId;
        /// <summary>
        /// Gives the raw value in invariant form, so a length is a plain number of feet; Revit
        /// formats the value with the document's units, such as feet and inches.
        /// </summary>
        public string AsValueString() => FValue is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : FValue?.ToString();

        public bool Set(double value) => Store(StorageType.Double, value);
        public bool Set(int value) => Store(StorageType.Integer, value);
        public bool Set(string value) => Store(StorageType.String, value);
        public bool Set(ElementId value) => Store(StorageType.ElementId, value);

        private bool Store(StorageType storageType, object value)
        {
            if (IsReadOnly)
                return false;
            if (StorageType == StorageType.None)
                StorageType = storageType;
            if (StorageType == StorageType.Double && storageType == StorageType.Integer)
                value = Convert.ToDouble(value);
            else if (StorageType == StorageType.Integer && storageType == StorageType.Double)
                value = Convert.ToInt32(value);
            else if (StorageType != storageType)
                return false;
            FValue = value;
            return true;
        }

        internal Parameter Copy() => (Parameter)MemberwiseClone();

        internal void SetComputed(double value)
        {
            StorageType = StorageType.Double;
            FValue = value;
            IsReadOnly = true;
        }

        internal static StorageType StorageOf(ForgeTypeId dataType)
        {
            if (dataType == SpecTypeId.String.Text)
                return StorageType.String;
            if (dataType == SpecTypeId.Int.Integer || dataType == SpecTypeId.Boolean.YesNo)
                return StorageType.Integer;
            return dataType == null ? StorageType.ElementId : StorageType.Double;
        }
    }

    public class ParameterSet : APIObject, IEnumerable
    {
        private readonly List<Parameter> FItems;
        internal ParameterSet(IEnumerable<Parameter> parameters) { FItems = parameters.ToList(); }
        public IEnumerator GetEnumerator() => FItems.GetEnumerator();
    }

    #endregion

    #region Locations

    public class Location : APIObject
    {
        public virtual bool Move(XYZ translation) => false;
        internal virtual void Transform(Transform transform) { }
    }

    public class LocationCurve : Location
    {
        public Curve Curve { get; set; }
        public override bool Move(XYZ translation)
        {
            Transform(DB.Transform.CreateTranslation(translation));
            return true;
        }
        internal override void Transform(Transform transform) => Curve = Curve.CreateTransformed(transform);
    }

    public class LocationPoint : Location
    {
        public XYZ Point { get; set; }
        public double Rotation { get; internal set; }
        public override bool Move(XYZ translation)
        {
            Point = Point + translation;
            return true;
        }
        internal override void Transform(Transform transform) => Point = transform.OfPoint(Point);
    }

    public class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation)
            => document.GetElement(elementToMove).Location?.Move(translation);

        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle)
        {
            var location = document.GetElement(elementToRotate).Location;
            location?.Transform(Transform.CreateRotationAtPoint(axis.Direction, angle, axis.GetEndPoint(0)));
            if (location is LocationPoint point)
                point.Rotation += angle;
        }
    }

    #endregion

    #region Filters and the collector

    public class ElementFilter
    {
        internal virtual bool Passes(Element element) => true;
    }

    public class ElementClassFilter : ElementQuickFilter
    {
        private readonly Type FType;
        /// <summary>
        /// Any type is accepted; Revit throws for some classes its class filter does not support.
        /// </summary>
        public ElementClassFilter(Type type) { FType = type; }
        internal override bool Passes(Element element) => FType.IsInstanceOfType(element);
    }

    public class ElementCategoryFilter : ElementQuickFilter
    {
        private readonly long FCategoryId;
        public ElementCategoryFilter(BuiltInCategory category) { FCategoryId = (long)category; }
        internal override bool Passes(Element element) => element.Category?.Id.Value == FCategoryId;
    }

    public class ElementMulticategoryFilter : ElementQuickFilter
    {
        private readonly List<ElementId> FCategoryIds;
        public ElementMulticategoryFilter(ICollection<ElementId> categoryIds) { FCategoryIds = categoryIds.ToList(); }
        internal override bool Passes(Element element) => element.Category != null && FCategoryIds.Contains(element.Category.Id);
    }

    public class LogicalAndFilter : ElementLogicalFilter
    {
        private readonly ElementFilter FFirst, FSecond;
        public LogicalAndFilter(ElementFilter filter1, ElementFilter filter2) { FFirst = filter1; FSecond = filter2; }
        internal override bool Passes(Element element) => FFirst.Passes(element) && FSecond.Passes(element);
    }

    public class LogicalOrFilter : ElementLogicalFilter
    {
        private readonly List<ElementFilter> FFilters;
        public LogicalOrFilter(IList<ElementFilter> filters) { FFilters = filters.ToList(); }
        internal override bool Passes(Element element) => FFilters.Any(f => f.Passes(element));
    }

    /// <summary>Each call narrows this collector (and returns it); enumeration reads the document's elements at that moment.</summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document FDocument;
        private readonly List<ElementFilter> FFilters = new List<ElementFilter>();

        public FilteredElementCollector(Document document) { FDocument = document; }

        public FilteredElementCollector OfClass(Type type) => WherePasses(new ElementClassFilter(type));
        public FilteredElementCollector OfCategory(BuiltInCategory category) => WherePasses(new ElementCategoryFilter(category));
        public FilteredElementCollector WhereElementIsNotElementType() => WherePasses(new NotElementTypeFilter());

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            FFilters.Add(filter);
            return this;
        }

        public IList<Element> ToElements() => this.ToList();
        /// <summary>
        /// With no filter added, this enumerates every element; Revit throws when a collector with
        /// no filter is iterated.
        /// </summary>
        public IEnumerator<Element> GetEnumerator() => FDocument.FElements.Values.Where(e => FFilters.All(f => f.Passes(e))).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private class NotElementTypeFilter : ElementFilter
        {
            internal override bool Passes(Element element) => !(element is ElementType);
        }
    }

    #endregion
}
