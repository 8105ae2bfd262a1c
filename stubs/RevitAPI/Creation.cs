// Stand-in for Autodesk Revit API: Autodesk.Revit.Creation factories.
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
namespace Autodesk.Revit.Creation
{
    public class Application
    {
        public CategorySet NewCategorySet() => throw new NotImplementedException();
        public CurveLoopsProfile NewCurveLoopsProfile(CurveArrArray profile) => throw new NotImplementedException();
        public Options NewGeometryOptions() => throw new NotImplementedException();
        public InstanceBinding NewInstanceBinding(CategorySet c) => throw new NotImplementedException();
    }

    public class Document : ItemFactoryBase
    {
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType) => throw new NotImplementedException();
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType) => throw new NotImplementedException();
        public ModelCurveArray NewModelCurveArray(CurveArray c, SketchPlane sp) => throw new NotImplementedException();
        public Opening NewOpening(Wall wall, XYZ pntStart, XYZ pntEnd) => throw new NotImplementedException();
    }

    public class FamilyItemFactory : ItemFactoryBase
    {
        public Extrusion NewExtrusion(bool isSolid, CurveArrArray profile, SketchPlane sketchPlane, double end) => throw new NotImplementedException();
        public Form NewExtrusionForm(bool isSolid, ReferenceArray profile, XYZ direction) => throw new NotImplementedException();
        public Sweep NewSweep(bool isSolid, CurveArray path, SketchPlane pathPlane, SweepProfile profile, int profileLocationCurveIndex, ProfilePlaneLocation profilePlaneLocation) => throw new NotImplementedException();
        public SweptBlend NewSweptBlend(bool isSolid, Curve path, SketchPlane pathPlane, SweepProfile bottomProfile, SweepProfile topProfile) => throw new NotImplementedException();
    }

    public class ItemFactoryBase
    {
        public ModelCurve NewModelCurve(Curve c, SketchPlane sp) => throw new NotImplementedException();
        public Opening NewOpening(Element hostElement, CurveArray profile, bool bPerpendicularFace) => throw new NotImplementedException();
    }

}