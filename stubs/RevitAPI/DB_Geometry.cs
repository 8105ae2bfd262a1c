// Stand-in for Autodesk Revit API (RevitAPI.dll): geometry value types, units and their math.
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
namespace Autodesk.Revit.DB
{
    public class APIObject
    {
    }

    public class Arc : Curve
    {
        public XYZ Center { get; set; }
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc) => throw new NotImplementedException();
        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle) => throw new NotImplementedException();
        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis) => throw new NotImplementedException();
        public XYZ Normal { get; set; }
        public double Radius { get; set; }
        public XYZ XDirection { get; set; }
        public XYZ YDirection { get; set; }
    }

    public class BooleanOperationsUtils
    {
        public static Solid CutWithHalfSpace(Solid s, Plane p) => throw new NotImplementedException();
    }

    public class BoundingBoxXYZ : APIObject
    {
        public XYZ Max { get; set; }
        public XYZ Min { get; set; }
        public Transform Transform { get; set; }
    }

    public class Curve : GeometryObject
    {
        public Transform ComputeDerivatives(double p, bool normalized) => throw new NotImplementedException();
        public Curve CreateOffset(double offsetDist, XYZ referenceVector) => throw new NotImplementedException();
        public Curve CreateTransformed(Transform t) => throw new NotImplementedException();
        public XYZ Evaluate(double p, bool normalized) => throw new NotImplementedException();
        public double GetEndParameter(int i) => throw new NotImplementedException();
        public XYZ GetEndPoint(int i) => throw new NotImplementedException();
        public bool IsBound { get; set; }
        public bool IsClosed { get; set; }
        public double Length { get; set; }
        public Reference Reference { get; set; }
        public IList<XYZ> Tessellate() => throw new NotImplementedException();
    }

    public class CurveArrArray : APIObject, System.Collections.IEnumerable
    {
        public CurveArrArray() { }
        public void Append(CurveArray c) => throw new NotImplementedException();
        public bool IsEmpty { get; set; }
        public int Size { get; set; }
        public CurveArray this[int index] { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public System.Collections.IEnumerator GetEnumerator() => throw new NotImplementedException();
    }

    public class CurveArray : APIObject, System.Collections.IEnumerable
    {
        public CurveArray() { }
        public void Append(Curve c) => throw new NotImplementedException();
        public bool IsEmpty { get; set; }
        public int Size { get; set; }
        public Curve this[int index] { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public System.Collections.IEnumerator GetEnumerator() => throw new NotImplementedException();
    }

    public class CurveLoop : System.Collections.IEnumerable
    {
        public CurveLoop() { }
        public void Append(Curve c) => throw new NotImplementedException();
        public static CurveLoop CreateViaTransform(CurveLoop l, Transform t) => throw new NotImplementedException();
        public CurveLoopIterator GetCurveLoopIterator() => throw new NotImplementedException();
        public void Transform(Transform t) => throw new NotImplementedException();
        public System.Collections.IEnumerator GetEnumerator() => throw new NotImplementedException();
    }

    public class CurveLoopIterator
    {
        public Curve Current { get; set; }
        public bool MoveNext() => throw new NotImplementedException();
        public void Reset() => throw new NotImplementedException();
    }

    public class Ellipse : Curve
    {
        public XYZ Center { get; set; }
        public static Curve CreateCurve(XYZ center, double radiusX, double radiusY, XYZ xDirection, XYZ yDirection, double startParameter, double endParameter) => throw new NotImplementedException();
        public double RadiusX { get; set; }
        public double RadiusY { get; set; }
        public XYZ XDirection { get; set; }
        public XYZ YDirection { get; set; }
    }

    public class Face : GeometryObject
    {
        public IList<CurveLoop> GetEdgesAsCurveLoops() => throw new NotImplementedException();
    }

    public class FaceArray : APIObject, System.Collections.IEnumerable
    {
        public System.Collections.IEnumerator GetEnumerator() => throw new NotImplementedException();
    }

    public class ForgeTypeId
    {
        public bool Equals(ForgeTypeId o) => throw new NotImplementedException();
        public static bool operator ==(ForgeTypeId a, ForgeTypeId b) => throw new NotImplementedException();
        public static bool operator !=(ForgeTypeId a, ForgeTypeId b) => throw new NotImplementedException();
    }

    public class FormatOptions
    {
        public ForgeTypeId GetUnitTypeId() => throw new NotImplementedException();
    }

    public class Frame
    {
        public Frame(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ) { }
    }

    public class GeometryCreationUtilities
    {
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ direction, double distance) => throw new NotImplementedException();
        public static Solid CreateRevolvedGeometry(Frame coordinateFrame, IList<CurveLoop> profileLoops, double startAngle, double endAngle) => throw new NotImplementedException();
    }

    public class GeometryElement : GeometryObject, System.Collections.IEnumerable
    {
        public System.Collections.IEnumerator GetEnumerator() => throw new NotImplementedException();
    }

    public class GeometryObject : APIObject
    {
    }

    public class GroupTypeId
    {
        public static ForgeTypeId General { get; set; }
        public static ForgeTypeId Geometry { get; set; }
        public static ForgeTypeId Text { get; set; }
    }

    public class Line : Curve
    {
        public static Line CreateBound(XYZ a, XYZ b) => throw new NotImplementedException();
        public XYZ Direction { get; set; }
    }

    public class ParameterTypeId
    {
        public static ForgeTypeId WallBaseOffset { get; set; }
        public static ForgeTypeId WallHeightType { get; set; }
        public static ForgeTypeId WallSingleSlantAngleFromVertical { get; set; }
        public static ForgeTypeId WallTopOffset { get; set; }
    }

    public class PlanarFace : Face
    {
        public XYZ FaceNormal { get; set; }
        public XYZ Origin { get; set; }
    }

    public class Plane : Surface
    {
        public static Plane CreateByNormalAndOrigin(XYZ n, XYZ o) => throw new NotImplementedException();
        public static Plane CreateByOriginAndBasis(XYZ o, XYZ bx, XYZ by) => throw new NotImplementedException();
        public static Plane CreateByThreePoints(XYZ a, XYZ b, XYZ c) => throw new NotImplementedException();
        public XYZ Normal { get; set; }
        public XYZ Origin { get; set; }
        public void Project(XYZ p, out UV uv, out double dist) => throw new NotImplementedException();
        public XYZ XVec { get; set; }
        public XYZ YVec { get; set; }
    }

    public class Solid : GeometryObject
    {
        public FaceArray Faces { get; set; }
    }

    public class SpecTypeId
    {
        public static ForgeTypeId Length { get; set; }
        public static ForgeTypeId Number { get; set; }
        public static ForgeTypeId SectionProperty { get; set; }
        public static class Boolean
        {
            public static ForgeTypeId YesNo { get; set; }
        }
        public static class Int
        {
            public static ForgeTypeId Integer { get; set; }
        }
        public static class String
        {
            public static ForgeTypeId Text { get; set; }
        }
    }

    public class Transform : APIObject
    {
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin) => throw new NotImplementedException();
        public static Transform CreateTranslation(XYZ v) => throw new NotImplementedException();
        public static Transform Identity { get; set; }
        public Transform Inverse { get; set; }
        public Transform Multiply(Transform t) => throw new NotImplementedException();
        public XYZ OfPoint(XYZ p) => throw new NotImplementedException();
        public XYZ OfVector(XYZ v) => throw new NotImplementedException();
        public XYZ Origin { get; set; }
    }

    public class Units
    {
        public FormatOptions GetFormatOptions(ForgeTypeId spec) => throw new NotImplementedException();
    }

    public class UnitTypeId
    {
        public static ForgeTypeId Centimeters { get; set; }
        public static ForgeTypeId Decimeters { get; set; }
        public static ForgeTypeId Degrees { get; set; }
        public static ForgeTypeId Feet { get; set; }
        public static ForgeTypeId Meters { get; set; }
        public static ForgeTypeId Millimeters { get; set; }
        public static ForgeTypeId Radians { get; set; }
    }

    public class UnitUtils
    {
        public static double Convert(double v, ForgeTypeId from, ForgeTypeId to) => throw new NotImplementedException();
        public static double ConvertFromInternalUnits(double v, ForgeTypeId unit) => throw new NotImplementedException();
        public static double ConvertToInternalUnits(double v, ForgeTypeId unit) => throw new NotImplementedException();
    }

    public class UV
    {
        public UV(double u, double v) { }
        public double U { get; set; }
        public double V { get; set; }
    }

    public class XYZ
    {
        public XYZ(double x, double y, double z) { }
        public XYZ() { }
        public XYZ Add(XYZ o) => throw new NotImplementedException();
        public double AngleTo(XYZ o) => throw new NotImplementedException();
        public static XYZ BasisX { get; set; }
        public static XYZ BasisY { get; set; }
        public static XYZ BasisZ { get; set; }
        public XYZ CrossProduct(XYZ o) => throw new NotImplementedException();
        public double DistanceTo(XYZ o) => throw new NotImplementedException();
        public double DotProduct(XYZ o) => throw new NotImplementedException();
        public double GetLength() => throw new NotImplementedException();
        public bool IsAlmostEqualTo(XYZ o) => throw new NotImplementedException();
        public bool IsAlmostEqualTo(XYZ o, double tol) => throw new NotImplementedException();
        public XYZ Multiply(double v) => throw new NotImplementedException();
        public XYZ Negate() => throw new NotImplementedException();
        public XYZ Normalize() => throw new NotImplementedException();
        public XYZ Subtract(XYZ o) => throw new NotImplementedException();
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public static XYZ Zero { get; set; }
        public static XYZ operator +(XYZ a, XYZ b) => throw new NotImplementedException();
        public static XYZ operator /(XYZ a, double b) => throw new NotImplementedException();
        public static XYZ operator *(XYZ a, double b) => throw new NotImplementedException();
        public static XYZ operator *(double a, XYZ b) => throw new NotImplementedException();
        public static XYZ operator -(XYZ a, XYZ b) => throw new NotImplementedException();
        public static XYZ operator -(XYZ a) => throw new NotImplementedException();
        public double this[int index] { get => throw new NotImplementedException(); }
    }
}
