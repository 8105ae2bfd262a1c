// Stand-in for Autodesk Revit API: Autodesk.Revit.Creation factories (what they make is added to the document).
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
namespace Autodesk.Revit.Creation
{
    public class Application
    {
        public CategorySet NewCategorySet() => new CategorySet();
        public InstanceBinding NewInstanceBinding(CategorySet categorySet) => new InstanceBinding { FCategories = categorySet };
        public Options NewGeometryOptions() => new Options();
        public CurveLoopsProfile NewCurveLoopsProfile(CurveArrArray profile) => new CurveLoopsProfile { FProfile = profile };
    }

    public class ItemFactoryBase
    {
        internal readonly DB.Document FDocument;

        internal ItemFactoryBase(DB.Document document) { FDocument = document; }

        /// <summary>
        /// The sketch plane is ignored; Revit puts the model curve on that plane.
        /// </summary>
        public ModelCurve NewModelCurve(Curve geometryCurve, SketchPlane sketchPlane) => FDocument.AddElement(new ModelCurve { GeometryCurve = geometryCurve });

        /// <summary>
        /// Only the host id is kept: the profile and the face flag are dropped, so nothing is cut,
        /// whereas Revit cuts the profile through the host.
        /// </summary>
        public Opening NewOpening(Element hostElement, CurveArray profile, bool bPerpendicularFace) => FDocument.AddElement(new Opening { FHostId = hostElement.Id });
    }

    public class Document : ItemFactoryBase
    {
        internal Document(DB.Document document) : base(document) { }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType)
            => FamilyInstance.Create(FDocument, new LocationPoint { Point = location }, symbol, null, structuralType);

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType)
            => FamilyInstance.Create(FDocument, new LocationPoint { Point = location }, symbol, level, structuralType);

        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
            => FamilyInstance.Create(FDocument, new LocationCurve { Curve = curve }, symbol, level, structuralType);

        /// <summary>
        /// The two points are dropped; Revit cuts a rectangular opening between them in the wall.
        /// </summary>
        public Opening NewOpening(Wall wall, XYZ pntStart, XYZ pntEnd) => FDocument.AddElement(new Opening { FHostId = wall.Id });

        public ModelCurveArray NewModelCurveArray(CurveArray geometryCurveArray, SketchPlane sketchPlane)
        {
            var curves = new ModelCurveArray();
            foreach (Curve curve in geometryCurveArray)
                curves.FItems.Add(NewModelCurve(curve, sketchPlane));
            return curves;
        }
    }

    /// <summary>No solid modelling: the forms are elements of the family document without geometry.</summary>
    public class FamilyItemFactory : ItemFactoryBase
    {
        internal FamilyItemFactory(DB.Document document) : base(document) { }

        public Extrusion NewExtrusion(bool isSolid, CurveArrArray profile, SketchPlane sketchPlane, double end) => FDocument.AddElement(new Extrusion());

        public Form NewExtrusionForm(bool isSolid, ReferenceArray profile, XYZ direction) => FDocument.AddElement(new Form());

        public Sweep NewSweep(bool isSolid, CurveArray path, SketchPlane pathPlane, SweepProfile profile, int profileLocationCurveIndex, ProfilePlaneLocation profilePlaneLocation)
        {
            var sweep = FDocument.AddElement(new Sweep());
            if (profile is CurveLoopsProfile curveLoops)
                sweep.ProfileSketch = Sketch.Create(FDocument, sweep.Id, curveLoops.FProfile);
            return sweep;
        }

        public SweptBlend NewSweptBlend(bool isSolid, Curve path, SketchPlane pathPlane, SweepProfile bottomProfile, SweepProfile topProfile) => FDocument.AddElement(new SweptBlend());
    }
}
