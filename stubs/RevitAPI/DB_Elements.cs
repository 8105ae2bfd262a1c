// Stand-in for Autodesk Revit API (RevitAPI.dll): model elements (levels, materials, walls, floors, types, sketches, views, forms).
using System.Collections;
using Autodesk.Revit.DB.Structure;
namespace Autodesk.Revit.DB
{
    #region Levels, materials, structural assets

    public class Level : Element
    {
        internal Level() { FCategory = BuiltInCategory.OST_Levels; }

        public double Elevation { get; set; }

        public static Level Create(Document document, double elevation)
        {
            int count = new FilteredElementCollector(document).OfClass(typeof(Level)).Count();
            return document.AddElement(new Level { Elevation = elevation, Name = $"Level {count + 1}" });
        }
    }

    public class Material : Element
    {
        internal Material() { FCategory = BuiltInCategory.OST_Materials; }

        public string MaterialCategory { get; set; } = "";
        public string MaterialClass { get; set; } = "";
        public ElementId StructuralAssetId { get; set; } = ElementId.InvalidElementId;

        /// <summary>
        /// The name is not checked for uniqueness; Revit's Material.Create throws when a material
        /// with that name already exists.
        /// </summary>
        public static ElementId Create(Document document, string name) => document.AddElement(new Material { Name = name }).Id;

        /// <summary>
        /// As in Create, a name already in use is accepted here, whereas Revit throws.
        /// </summary>
        public Material Duplicate(string name)
        {
            var copy = (Material)MemberwiseClone();
            copy.FParams = FParams.Select(p => p.Copy()).ToList();
            copy.Name = name;
            return Document.AddElement(copy);
        }
    }

    public enum StructuralAssetClass
    {
        Undefined = 0,
        Generic = 2,
        Metal = 3,
        Concrete = 4,
        Wood = 5,
    }

    public enum StructuralBehavior
    {
        Isotropic = 0,
    }

    public class StructuralAsset
    {
        public StructuralAsset(string name, StructuralAssetClass structuralAssetClass)
        {
            Name = name;
            StructuralAssetClass = structuralAssetClass;
        }

        public string Name { get; set; }
        public StructuralAssetClass StructuralAssetClass { get; set; }
        public StructuralBehavior Behavior { get; set; }
        public double Density { get; set; }
        public XYZ YoungModulus { get; set; } = XYZ.Zero;
        public XYZ PoissonRatio { get; set; } = XYZ.Zero;
        public XYZ ShearModulus { get; set; } = XYZ.Zero;
        public XYZ ThermalExpansionCoefficient { get; set; } = XYZ.Zero;
        public double ConcreteCompression { get; set; }
        public double ConcreteShearStrengthReduction { get; set; }
        public double MetalReductionFactor { get; set; }
        public double MetalResistanceCalculationStrength { get; set; }
        public double MinimumTensileStrength { get; set; }
        public double MinimumYieldStress { get; set; }
        public double WoodBendingStrength { get; set; }
        public string WoodGrade { get; set; } = "";
        public double WoodParallelCompressionStrength { get; set; }
        public double WoodParallelShearStrength { get; set; }
        public double WoodPerpendicularCompressionStrength { get; set; }
        public double WoodPerpendicularShearStrength { get; set; }
        public string WoodSpecies { get; set; } = "";
    }

    public class PropertySetElement : Element
    {
        private StructuralAsset FAsset;

        public static PropertySetElement Create(Document document, StructuralAsset structuralAsset)
            => document.AddElement(new PropertySetElement { Name = structuralAsset.Name, FAsset = structuralAsset });

        public StructuralAsset GetStructuralAsset() => FAsset;
    }

    #endregion

    #region Host objects and their types

    public class HostObject : Element
    {
        internal HostObjAttributes HostType => Document.GetElement(FTypeId) as HostObjAttributes;

        /// <summary>The materials of the type's compound structure layers.</summary>
        public override ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials)
            => HostType?.FStructure?.FLayers.Select(l => l.MaterialId).Where(id => id.Value > 0).Distinct().ToList() ?? new List<ElementId>();
    }

    public class HostObjAttributes : ElementType
    {
        internal CompoundStructure FStructure;
        /// <summary>
        /// This hands out the stored instance itself, so editing it changes the type at once; Revit
        /// gives a copy that takes effect only through SetCompoundStructure.
        /// </summary>
        public CompoundStructure GetCompoundStructure() => FStructure;
        public void SetCompoundStructure(CompoundStructure structure) => FStructure = structure;
    }

    public class WallType : HostObjAttributes
    {
        internal WallType() { FCategory = BuiltInCategory.OST_Walls; }
        /// <summary>
        /// Fixed to Basic; Revit also reports curtain and stacked wall kinds.
        /// </summary>
        public WallKind Kind => WallKind.Basic;
    }

    public class FloorType : HostObjAttributes
    {
        internal FloorType() { FCategory = BuiltInCategory.OST_Floors; }
        public bool IsFoundationSlab { get; internal set; }
    }

    public class WallFoundationType : HostObjAttributes
    {
        internal WallFoundationType() { FCategory = BuiltInCategory.OST_StructuralFoundation; }
    }

    public enum WallKind
    {
        Basic = 0,
    }

    public enum MaterialFunctionAssignment
    {
        Structure = 1,
    }

    public enum EndCapCondition
    {
        BothNoEndCaps,
    }

    public class CompoundStructureLayer
    {
        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
        {
            Width = width;
            Function = function;
            MaterialId = materialId;
        }

        public double Width { get; set; }
        public MaterialFunctionAssignment Function { get; set; }
        public ElementId MaterialId { get; set; }
    }

    /// <summary>The structural material index is the first Structure layer.</summary>
    public class CompoundStructure
    {
        internal List<CompoundStructureLayer> FLayers = new List<CompoundStructureLayer>();

        public static CompoundStructure CreateSingleLayerCompoundStructure(MaterialFunctionAssignment layerFunction, double width, ElementId materialId)
        {
            var structure = new CompoundStructure();
            structure.SetLayers(new List<CompoundStructureLayer> { new CompoundStructureLayer(width, layerFunction, materialId) });
            return structure;
        }

        public EndCapCondition EndCap { get; set; }
        public int VariableLayerIndex { get; set; } = -1;
        public int StructuralMaterialIndex { get; set; } = -1;
        /// <summary>
        /// Fixed to false, and GetFirstCoreLayerIndex is fixed to 0, whatever the layers are; Revit
        /// works both out from the structure.
        /// </summary>
        public bool IsVerticallyCompound => false;
        public int LayerCount => FLayers.Count;

        /// <summary>
        /// The list is new but holds the same layer objects, so changing a layer's width or
        /// material through it alters this structure; Revit returns copies.
        /// </summary>
        public IList<CompoundStructureLayer> GetLayers() => FLayers.ToList();

        public void SetLayers(IList<CompoundStructureLayer> layers)
        {
            FLayers = layers.ToList();
            StructuralMaterialIndex = FLayers.FindIndex(l => l.Function == MaterialFunctionAssignment.Structure);
        }

        public int GetFirstCoreLayerIndex() => 0;
        public double GetLayerWidth(int layerIdx) => FLayers[layerIdx].Width;
        public void SetLayerWidth(int layerIdx, double width) => FLayers[layerIdx].Width = width;
        public ElementId GetMaterialId(int layerIdx) => FLayers[layerIdx].MaterialId;

        internal double Width => FLayers.Sum(l => l.Width);

        internal CompoundStructure Copy()
        {
            var copy = (CompoundStructure)MemberwiseClone();
            copy.FLayers = FLayers.Select(l => new CompoundStructureLayer(l.Width, l.Function, l.MaterialId)).ToList();
            return copy;
        }
    }

    #endregion

    #region Walls, floors, foundations, roofs

    public enum WallCrossSection
    {
        Vertical = 0,
        SingleSlanted = 1,
    }

    /// <summary>A wall keeps its elevation profile; CreateProfileSketch makes it a Sketch. Its geometry is a box along a straight location line.</summary>
    public class Wall : HostObject
    {
        private List<Curve> FProfile;

        internal Wall() { FCategory = BuiltInCategory.OST_Walls; }

        public WallType WallType
        {
            get => Document.GetElement(FTypeId) as WallType;
            set => FTypeId = value.Id;
        }

        public double Width => WallType?.FStructure?.Width ?? 0.0;
        public bool Flipped { get; internal set; }
        public StructuralWallUsage StructuralUsage { get; set; }
        public WallCrossSection CrossSection { get; set; }
        public ElementId SketchId { get; private set; } = ElementId.InvalidElementId;

        public static Wall Create(Document document, Curve curve, ElementId levelId, bool structural)
            => Create(document, curve, document.GetDefaultElementTypeId(ElementTypeGroup.WallType), levelId, 10.0, 0.0, false, structural);

        public static Wall Create(Document document, Curve curve, ElementId wallTypeId, ElementId levelId, double height, double offset, bool flip, bool structural)
        {
            double z = ((document.GetElement(levelId) as Level)?.Elevation ?? 0.0) + offset;
            var bottom = curve.CreateTransformed(Transform.CreateTranslation(new XYZ(0, 0, z - curve.GetEndPoint(0).Z)));
            var top = bottom.CreateTransformed(Transform.CreateTranslation(new XYZ(0, 0, height)));
            var profile = new List<Curve>
            {
                bottom,
                Line.CreateBound(bottom.GetEndPoint(1), top.GetEndPoint(1)),
                Reverse(top),
                Line.CreateBound(top.GetEndPoint(0), bottom.GetEndPoint(0)),
            };
            var wall = Create(document, profile, wallTypeId, levelId, structural);
            wall.Flipped = flip;
            wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).Set(offset);
            wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).Set(height);
            return wall;
        }

        /// <summary>
        /// The normal is ignored, so both overloads give the same wall; in Revit it decides the
        /// wall's orientation.
        /// </summary>
        public static Wall Create(Document document, IList<Curve> profile, ElementId wallTypeId, ElementId levelId, bool structural, XYZ normal)
            => Create(document, profile, wallTypeId, levelId, structural);

        /// <summary>The location line is the profile's lowest curve.</summary>
        public static Wall Create(Document document, IList<Curve> profile, ElementId wallTypeId, ElementId levelId, bool structural)
        {
            // Nothing checks that the profile is closed, planar and vertical, whereas Revit throws
            // for an invalid profile.
            var wall = document.AddElement(new Wall
            {
                FTypeId = wallTypeId,
                LevelId = levelId,
                FProfile = profile.ToList(),
                StructuralUsage = structural ? StructuralWallUsage.Bearing : StructuralWallUsage.NonBearing,
                Location = new LocationCurve { Curve = profile.OrderBy(c => c.GetEndPoint(0).Z + c.GetEndPoint(1).Z).First() },
            });
            wall.get_Parameter(BuiltInParameter.WALL_BASE_CONSTRAINT).Set(levelId);
            return wall;
        }

        /// <summary>
        /// Always true here; Revit answers false for walls whose profile cannot be edited, such as
        /// a wall on an arc.
        /// </summary>
        public bool CanHaveProfileSketch() => true;

        public Sketch CreateProfileSketch()
        {
            var profile = new CurveArray();
            foreach (var curve in FProfile)
                profile.Append(curve);
            var sketch = Sketch.Create(Document, Id, profile);
            SketchId = sketch.Id;
            return sketch;
        }

        internal override IEnumerable<XYZ> ExtraPoints() => FProfile.SelectMany(c => c.Tessellate());

        /// <summary>
        /// A wall whose location is not a straight line gets no solid here, while Revit gives
        /// curved walls geometry too.
        /// </summary>
        internal override Solid GetSolid()
        {
            if (!((Location as LocationCurve)?.Curve is Line line))
                return null;
            var points = ExtraPoints().ToList();
            var side = XYZ.BasisZ.CrossProduct(line.Direction).Normalize() * (Width / 2.0);
            XYZ p0 = line.GetEndPoint(0), p1 = line.GetEndPoint(1);
            var loop = new CurveLoop();
            loop.Append(Line.CreateBound(p0 - side, p1 - side));
            loop.Append(Line.CreateBound(p1 - side, p1 + side));
            loop.Append(Line.CreateBound(p1 + side, p0 + side));
            loop.Append(Line.CreateBound(p0 + side, p0 - side));
            return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, XYZ.BasisZ, points.Max(p => p.Z) - points.Min(p => p.Z));
        }

        internal static Curve Reverse(Curve curve)
        {
            XYZ end0 = curve.GetEndPoint(0), end1 = curve.GetEndPoint(1);
            return curve is Arc ? Arc.Create(end1, end0, curve.Evaluate(0.5, true)) : Line.CreateBound(end1, end0);
        }
    }

    public class WallUtils
    {
        /// <summary>
        /// Empty here: the wall end keeps joining, whereas Revit stops it from joining at that end.
        /// </summary>
        public static void DisallowWallJoinAtEnd(Wall wall, int end) { }
    }

    public class WallFoundation : Element
    {
        internal WallFoundation() { FCategory = BuiltInCategory.OST_StructuralFoundation; }

        /// <summary>Hosted by the wall: it is among the wall's dependent elements.</summary>
        public static WallFoundation Create(Document document, ElementId typeId, ElementId wallId)
            => document.AddElement(new WallFoundation { FTypeId = typeId, FHostId = wallId, LevelId = document.GetElement(wallId).LevelId });
    }

    public class Ceiling : CeilingAndFloor
    {
    }

    public class RoofBase : HostObject
    {
    }

    /// <summary>A floor keeps its boundary as a Sketch; its category follows its type (foundation slab or floor).</summary>
    public class Floor : CeilingAndFloor
    {
        private SlabShapeEditor FEditor;

        public FloorType FloorType
        {
            get => Document.GetElement(FTypeId) as FloorType;
            set => FTypeId = value.Id;
        }

        public ElementId SketchId { get; private set; } = ElementId.InvalidElementId;

        public override Category Category => Document?.Settings.Categories[FloorType?.IsFoundationSlab == true ? BuiltInCategory.OST_StructuralFoundation : BuiltInCategory.OST_Floors];

        public static ElementId GetDefaultFloorType(Document document, bool isFoundation)
            => isFoundation ? document.FDefaultFoundationSlabType : document.GetDefaultElementTypeId(ElementTypeGroup.FloorType);

        public static Floor Create(Document document, IList<CurveLoop> profile, ElementId floorTypeId, ElementId levelId)
            => Create(document, profile, floorTypeId, levelId, true, null, 0.0);

        /// <summary>
        /// The structural flag, slope arrow and slope are ignored, so every floor here is flat;
        /// Revit slopes the floor along the arrow.
        /// </summary>
        public static Floor Create(Document document, IList<CurveLoop> profile, ElementId floorTypeId, ElementId levelId, bool structural, Line slopeArrow, double slope)
        {
            var floor = document.AddElement(new Floor { FTypeId = floorTypeId, LevelId = levelId });
            var loops = new CurveArrArray();
            foreach (var loop in profile)
            {
                var curves = new CurveArray();
                foreach (var curve in loop)
                    curves.Append(curve);
                loops.Append(curves);
            }
            floor.SketchId = Sketch.Create(document, floor.Id, loops).Id;
            floor.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM).Set(0.0);
            return floor;
        }

        public SlabShapeEditor GetSlabShapeEditor() => FEditor ??= new SlabShapeEditor(this);

        internal Sketch Sketch => Document.GetElement(SketchId) as Sketch;

        internal override void OnParameter(Parameter parameter)
        {
            if (parameter.FBuiltIn == BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM)
                parameter.SetComputed(FloorType?.FStructure?.Width ?? 0.0);
        }

        internal override IEnumerable<XYZ> ExtraPoints() => Sketch?.Profile.Cast<CurveArray>().SelectMany(a => a.Cast<Curve>()).SelectMany(c => c.Tessellate()) ?? Enumerable.Empty<XYZ>();
    }

    #endregion

    #region Sketches and slab shape editing

    public class Sketch : Element
    {
        public CurveArrArray Profile { get; private set; }
        public SketchPlane SketchPlane { get; private set; }

        internal static Sketch Create(Document document, ElementId ownerId, CurveArray profile)
        {
            var loops = new CurveArrArray();
            loops.Append(profile);
            return Create(document, ownerId, loops);
        }

        internal static Sketch Create(Document document, ElementId ownerId, CurveArrArray profile)
        {
            var points = profile.Cast<CurveArray>().SelectMany(a => a.Cast<Curve>()).SelectMany(c => c.Tessellate()).ToList();
            var plane = points.Count >= 3
                ? Plane.CreateByThreePoints(points[0], points[1], points.OrderByDescending(p => (p - points[0]).CrossProduct(points[1] - points[0]).GetLength()).First())
                : Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
            return document.AddElement(new Sketch { Profile = profile, FHostId = ownerId, SketchPlane = new SketchPlane { FPlane = plane } });
        }
    }

    public class SketchPlane : Element
    {
        internal Plane FPlane;
        public static SketchPlane Create(Document document, Plane plane) => document.AddElement(new SketchPlane { FPlane = plane });
        public Plane GetPlane() => FPlane;
    }

    public enum SlabShapeCreaseType
    {
        Boundary = 1,
    }

    public enum SlabShapeVertexType
    {
        Corner = 1,
    }

    /// <summary>No shape editing: the vertices are the corners of the floor's outer boundary, the creases its edges.</summary>
    public class SlabShapeEditor : APIObject
    {
        internal SlabShapeEditor(Floor floor)
        {
            var curves = floor.Sketch?.Profile.Cast<CurveArray>().FirstOrDefault()?.Cast<Curve>().ToList() ?? new List<Curve>();
            var vertices = curves.Select(c => new SlabShapeVertex { Position = c.GetEndPoint(0) }).ToList();
            SlabShapeVertices = new SlabShapeVertexArray(vertices);
            SlabShapeCreases = new SlabShapeCreaseArray(curves.Select((c, i) => new SlabShapeCrease
            {
                Curve = c,
                EndPoints = new SlabShapeVertexArray(new List<SlabShapeVertex> { vertices[i], vertices[(i + 1) % vertices.Count] }),
            }));
        }

        public bool IsEnabled { get; private set; }
        public SlabShapeVertexArray SlabShapeVertices { get; }
        public SlabShapeCreaseArray SlabShapeCreases { get; }
        public void Enable() => IsEnabled = true;
    }

    public class SlabShapeVertex : APIObject
    {
        public XYZ Position { get; internal set; }
        public SlabShapeVertexType VertexType => SlabShapeVertexType.Corner;
    }

    public class SlabShapeVertexArray : APIObject, IEnumerable
    {
        private readonly List<SlabShapeVertex> FItems;
        internal SlabShapeVertexArray(List<SlabShapeVertex> items) { FItems = items; }
        public bool IsEmpty => FItems.Count == 0;
        public SlabShapeVertex this[int index] => FItems[index];
        public IEnumerator GetEnumerator() => FItems.GetEnumerator();
    }

    public class SlabShapeCrease : APIObject
    {
        public Curve Curve { get; internal set; }
        public SlabShapeVertexArray EndPoints { get; internal set; }
        public SlabShapeCreaseType CreaseType => SlabShapeCreaseType.Boundary;
    }

    public class SlabShapeCreaseArray : APIObject, IEnumerable
    {
        private readonly List<SlabShapeCrease> FItems;
        internal SlabShapeCreaseArray(IEnumerable<SlabShapeCrease> items) { FItems = items.ToList(); }
        public IEnumerator GetEnumerator() => FItems.GetEnumerator();
    }

    #endregion

    #region Views and display

    public class View : Element
    {
        /// <summary>
        /// Empty: nothing is recorded, whereas Revit changes how the element is drawn in this view.
        /// </summary>
        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings) { }
    }

    public class ViewPlan : View
    {
        public static ViewPlan Create(Document document, ElementId viewFamilyTypeId, ElementId levelId)
            => document.AddElement(new ViewPlan { FTypeId = viewFamilyTypeId, LevelId = levelId, Name = document.GetElement(levelId)?.Name ?? "" });
    }

    public class ViewFamilyType : ElementType
    {
        public ViewFamily ViewFamily { get; internal set; }
    }

    public enum ViewFamily
    {
        FloorPlan,
    }

    public enum ViewDetailLevel
    {
        Fine = 3,
    }

    public class Options : APIObject
    {
        public ViewDetailLevel DetailLevel { get; set; }
        public View View { get; set; }
    }

    public class Color : APIObject
    {
        /// <summary>
        /// The channels are dropped, so this colour carries no value; Revit's Color keeps red,
        /// green and blue.
        /// </summary>
        public Color(byte red, byte green, byte blue) { }
    }

    public class OverrideGraphicSettings
    {
        /// <summary>
        /// Returns itself without storing the colour, unlike Revit, which records it in the
        /// settings.
        /// </summary>
        public OverrideGraphicSettings SetProjectionLineColor(Color color) => this;
    }

    #endregion

    #region Curves, openings, groups and family forms

    public class CurveElement : Element
    {
        public Curve GeometryCurve { get; internal set; }
    }

    public class ModelCurve : CurveElement
    {
    }

    public class Opening : Element
    {
    }

    public class Group : Element
    {
        internal List<ElementId> FMembers = new List<ElementId>();
        public IList<ElementId> GetMemberIds() => FMembers.ToList();
    }

    public class GenericForm : CombinableElement
    {
        public Category Subcategory { get; set; }
    }

    public class Extrusion : GenericForm
    {
    }

    public class Sweep : GenericForm
    {
        public Sketch ProfileSketch { get; internal set; }
    }

    public class SweptBlend : GenericForm
    {
    }

    public class FreeFormElement : GenericForm
    {
        private Solid FSolid;
        public static FreeFormElement Create(Document document, Solid geometry) => document.AddElement(new FreeFormElement { FSolid = geometry });
        internal override Solid GetSolid() => FSolid;
    }

    public class SweepProfile : APIObject
    {
    }

    public class CurveLoopsProfile : SweepProfile
    {
        internal CurveArrArray FProfile;
    }

    public class Profile : APIObject
    {
        public CurveArray Curves { get; internal set; } = new CurveArray();
    }

    public enum ProfilePlaneLocation
    {
        Start,
    }

    public class SweptProfile
    {
        private readonly Curve FDrivingCurve;
        internal SweptProfile(Curve drivingCurve) { FDrivingCurve = drivingCurve; }
        public Curve GetDrivingCurve() => FDrivingCurve;
        /// <summary>
        /// Returns a new empty profile on each call; Revit returns the sweep's actual profile
        /// curves.
        /// </summary>
        public Profile GetSweptProfile() => new Profile();
    }

    public class ReferenceArray : APIObject
    {
        /// <summary>
        /// Discards the reference; Revit's ReferenceArray adds it to the array.
        /// </summary>
        public void Append(Reference reference) { }
    }

    #endregion
}
