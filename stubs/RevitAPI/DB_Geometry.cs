// Stand-in for Autodesk Revit API (RevitAPI.dll): geometry value types, units and their math.
// Curves follow Revit's parameterisation (a Line's raw parameter is the length along it from its start, an Arc's
// and an Ellipse's is the angle). No solid-modelling kernel: an extruded Solid only carries its two end faces.
using System.Collections;
namespace Autodesk.Revit.DB
{
    public class APIObject
    {
    }

    #region Vectors

    public class XYZ
    {
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public XYZ() { }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double this[int idx] => idx == 0 ? X : idx == 1 ? Y : Z;
        public static XYZ Zero { get; } = new XYZ(0, 0, 0);
        public static XYZ BasisX { get; } = new XYZ(1, 0, 0);
        public static XYZ BasisY { get; } = new XYZ(0, 1, 0);
        public static XYZ BasisZ { get; } = new XYZ(0, 0, 1);
        public XYZ Add(XYZ source) => this + source;
        public XYZ Subtract(XYZ source) => this - source;
        public XYZ Multiply(double value) => this * value;
        public XYZ Negate() => -this;
        public double DotProduct(XYZ source) => X * source.X + Y * source.Y + Z * source.Z;
        public XYZ CrossProduct(XYZ source) => new XYZ(Y * source.Z - Z * source.Y, Z * source.X - X * source.Z, X * source.Y - Y * source.X);
        public double GetLength() => Math.Sqrt(DotProduct(this));
        public double DistanceTo(XYZ source) => (this - source).GetLength();
        public XYZ Normalize() { double len = GetLength(); return len == 0 ? Zero : this / len; }
        public double AngleTo(XYZ source) => Math.Atan2(CrossProduct(source).GetLength(), DotProduct(source));
        public bool IsAlmostEqualTo(XYZ source) => IsAlmostEqualTo(source, 1.0e-9);
        public bool IsAlmostEqualTo(XYZ source, double tolerance) => DistanceTo(source) <= tolerance;
        public static XYZ operator +(XYZ left, XYZ right) => new XYZ(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
        public static XYZ operator -(XYZ left, XYZ right) => new XYZ(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
        public static XYZ operator -(XYZ source) => new XYZ(-source.X, -source.Y, -source.Z);
        public static XYZ operator *(XYZ left, double value) => new XYZ(left.X * value, left.Y * value, left.Z * value);
        public static XYZ operator *(double value, XYZ right) => right * value;
        public static XYZ operator /(XYZ left, double value) => new XYZ(left.X / value, left.Y / value, left.Z / value);
        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F9}, {1:F9}, {2:F9})", X, Y, Z);
    }

    public class UV
    {
        public UV(double u, double v) { U = u; V = v; }
        public double U { get; }
        public double V { get; }
    }

    public class Transform : APIObject
    {
        private Transform() { }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }
        public XYZ Origin { get; set; }
        public static Transform Identity => new Transform { BasisX = XYZ.BasisX, BasisY = XYZ.BasisY, BasisZ = XYZ.BasisZ, Origin = XYZ.Zero };
        public static Transform CreateTranslation(XYZ vector) { var t = Identity; t.Origin = vector; return t; }

        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            XYZ k = axis.Normalize();
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            XYZ Rotate(XYZ v) => v * cos + k.CrossProduct(v) * sin + k * (k.DotProduct(v) * (1 - cos));
            var t = new Transform { BasisX = Rotate(XYZ.BasisX), BasisY = Rotate(XYZ.BasisY), BasisZ = Rotate(XYZ.BasisZ) };
            t.Origin = origin - t.OfVector(origin);
            return t;
        }

        public XYZ OfVector(XYZ vec) => BasisX * vec.X + BasisY * vec.Y + BasisZ * vec.Z;
        public XYZ OfPoint(XYZ point) => Origin + OfVector(point);
        public Transform Multiply(Transform right)
            => new Transform { BasisX = OfVector(right.BasisX), BasisY = OfVector(right.BasisY), BasisZ = OfVector(right.BasisZ), Origin = OfPoint(right.Origin) };

        public Transform Inverse
        {
            get
            {
                double det = BasisX.DotProduct(BasisY.CrossProduct(BasisZ));
                XYZ r0 = BasisY.CrossProduct(BasisZ) / det, r1 = BasisZ.CrossProduct(BasisX) / det, r2 = BasisX.CrossProduct(BasisY) / det;
                return new Transform
                {
                    BasisX = new XYZ(r0.X, r1.X, r2.X),
                    BasisY = new XYZ(r0.Y, r1.Y, r2.Y),
                    BasisZ = new XYZ(r0.Z, r1.Z, r2.Z),
                    Origin = -new XYZ(r0.DotProduct(Origin), r1.DotProduct(Origin), r2.DotProduct(Origin)),
                };
            }
        }
    }

    public class Frame
    {
        /// <summary>
        /// Ignores all four arguments and keeps nothing, whereas Revit's Frame stores the origin
        /// and the three basis vectors.
        /// </summary>
        public Frame(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ) { }
    }

    public class BoundingBoxXYZ : APIObject
    {
        public XYZ Max { get; set; }
        public XYZ Min { get; set; }
        public Transform Transform { get; set; } = Transform.Identity;
    }

    public class Plane : Surface
    {
        private Plane(XYZ origin, XYZ xVec, XYZ yVec, XYZ normal) { Origin = origin; XVec = xVec; YVec = yVec; Normal = normal; }
        public XYZ Normal { get; }
        public XYZ Origin { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }

        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY)
            => new Plane(origin, basisX, basisY, basisX.CrossProduct(basisY).Normalize());

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            XYZ n = normal.Normalize();
            // Any in-plane x axis will do; the arbitrary-axis rule gives BasisX for a horizontal plane.
            XYZ x = (Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? XYZ.BasisY : XYZ.BasisZ).CrossProduct(n).Normalize();
            return new Plane(origin, x, n.CrossProduct(x), n);
        }

        public static Plane CreateByThreePoints(XYZ point1, XYZ point2, XYZ point3)
        {
            XYZ x = (point2 - point1).Normalize();
            XYZ n = x.CrossProduct(point3 - point1).Normalize();
            return new Plane(point1, x, n.CrossProduct(x), n);
        }

        public void Project(XYZ point, out UV uv, out double distance)
        {
            XYZ d = point - Origin;
            uv = new UV(d.DotProduct(XVec), d.DotProduct(YVec));
            distance = Math.Abs(d.DotProduct(Normal));
        }
    }

    #endregion

    #region Curves

    public class GeometryObject : APIObject
    {
    }

    public abstract class Curve : GeometryObject
    {
        internal double m_start, m_end;
        internal bool m_bound = true;

        /// <summary>The n-th derivative at raw parameter t (n = 0: the point).</summary>
        internal abstract XYZ Derivative(double t, int n);

        private double Raw(double parameter, bool normalized) => normalized ? m_start + parameter * (m_end - m_start) : parameter;

        public bool IsBound => m_bound;
        public bool IsClosed => !m_bound;
        /// <summary>
        /// Settable here; in Revit this property has only a getter.
        /// </summary>
        public Reference Reference { get; set; }
        public double GetEndParameter(int index) => index == 0 ? m_start : m_end;
        /// <summary>
        /// For an unbound circle or ellipse this returns the point at the start or end parameter,
        /// whereas Revit throws for a curve that is not bound.
        /// </summary>
        public XYZ GetEndPoint(int index) => Derivative(GetEndParameter(index), 0);
        public XYZ Evaluate(double parameter, bool normalized) => Derivative(Raw(parameter, normalized), 0);

        public Transform ComputeDerivatives(double parameter, bool normalized)
        {
            double t = Raw(parameter, normalized);
            Transform result = Transform.Identity;
            result.Origin = Derivative(t, 0);
            result.BasisX = Derivative(t, 1);
            result.BasisY = Derivative(t, 2);
            result.BasisZ = result.BasisX.CrossProduct(result.BasisY);
            return result;
        }

        /// <summary>
        /// Sums the speed at the midpoints of 256 equal parameter steps. The speed is constant for
        /// lines and arcs, so their length comes out exact (radius 2 over a sweep of π gives 2π),
        /// while an ellipse's is an approximation of the arc length Revit computes.
        /// </summary>
        public double Length
        {
            get
            {
                const int n = 256;
                double dt = (m_end - m_start) / n, sum = 0;
                for (int i = 0; i < n; i++)
                    sum += Derivative(m_start + (i + 0.5) * dt, 1).GetLength() * dt;
                return sum;
            }
        }

        /// <summary>
        /// Uses one segment for a line and one per 5 degrees of parameter otherwise, so a half
        /// circle (sweep π) gives 36 segments and 37 points; Revit chooses the points by a display
        /// tolerance instead.
        /// </summary>
        public IList<XYZ> Tessellate()
        {
            int n = this is Line ? 1 : Math.Max(1, (int)Math.Ceiling((m_end - m_start) / (Math.PI / 36)));
            return Enumerable.Range(0, n + 1).Select(i => Derivative(m_start + i * (m_end - m_start) / n, 0)).ToList();
        }

        public abstract Curve CreateTransformed(Transform transform);

        /// <summary>Moves the line to its right (direction x referenceVector); the code offsets lines only.</summary>
        public Curve CreateOffset(double offsetDist, XYZ referenceVector)
            => CreateTransformed(Transform.CreateTranslation(((Line)this).Direction.CrossProduct(referenceVector).Normalize() * offsetDist));
    }

    public class Line : Curve
    {
        private XYZ m_origin;
        public XYZ Direction { get; private set; }

        /// <summary>
        /// Coincident endpoints give a zero-length line with a zero Direction, instead of the
        /// exception Revit throws for a curve shorter than its short-curve tolerance.
        /// </summary>
        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
            => new Line { m_origin = endpoint1, Direction = (endpoint2 - endpoint1).Normalize(), m_end = endpoint1.DistanceTo(endpoint2) };

        internal override XYZ Derivative(double t, int n) => n == 0 ? m_origin + Direction * t : n == 1 ? Direction : XYZ.Zero;
        public override Curve CreateTransformed(Transform transform) => CreateBound(transform.OfPoint(GetEndPoint(0)), transform.OfPoint(GetEndPoint(1)));
    }

    public class Arc : Curve
    {
        public XYZ Center { get; private set; }
        public double Radius { get; private set; }
        public XYZ XDirection { get; private set; }
        public XYZ YDirection { get; private set; }
        public XYZ Normal => XDirection.CrossProduct(YDirection);

        internal override XYZ Derivative(double t, int n)
            => (n == 0 ? Center : XYZ.Zero) + Radius * (Math.Cos(t + n * Math.PI / 2) * XDirection + Math.Sin(t + n * Math.PI / 2) * YDirection);

        /// <summary>An angle range of 2π or more gives an unbound circle.</summary>
        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
            => new Arc { Center = center, Radius = radius, XDirection = xAxis, YDirection = yAxis, m_start = startAngle, m_end = endAngle, m_bound = endAngle - startAngle < 2 * Math.PI - 1e-9 };

        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle)
            => Create(plane.Origin, radius, startAngle, endAngle, plane.XVec, plane.YVec);

        /// <summary>The arc runs counter-clockwise about its normal from end0 through pointOnArc to end1.</summary>
        /// <summary>As Revit: coincident or collinear points make no arc.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ a = end0 - pointOnArc, b = end1 - pointOnArc, axb = a.CrossProduct(b);
            if (axb.GetLength() < 1e-9)
                throw new ArgumentException("The points are coincident or collinear.");
            XYZ center = pointOnArc + (b * a.DotProduct(a) - a * b.DotProduct(b)).CrossProduct(axb) / (2 * axb.DotProduct(axb));
            XYZ normal = (pointOnArc - end0).CrossProduct(end1 - pointOnArc).Normalize();
            XYZ x = (end0 - center).Normalize(), y = normal.CrossProduct(x);
            XYZ e = end1 - center;
            double sweep = Math.Atan2(e.DotProduct(y), e.DotProduct(x));
            if (sweep <= 0) sweep += 2 * Math.PI;
            return Create(center, end0.DistanceTo(center), 0, sweep, x, y);
        }

        public override Curve CreateTransformed(Transform transform)
        {
            XYZ x = transform.OfVector(XDirection), y = transform.OfVector(YDirection);
            return new Arc { Center = transform.OfPoint(Center), Radius = Radius * x.GetLength(), XDirection = x.Normalize(), YDirection = y.Normalize(), m_start = m_start, m_end = m_end, m_bound = m_bound };
        }
    }

    public class Ellipse : Curve
    {
        public XYZ Center { get; private set; }
        public double RadiusX { get; private set; }
        public double RadiusY { get; private set; }
        public XYZ XDirection { get; private set; }
        public XYZ YDirection { get; private set; }

        internal override XYZ Derivative(double t, int n)
            => (n == 0 ? Center : XYZ.Zero) + RadiusX * Math.Cos(t + n * Math.PI / 2) * XDirection + RadiusY * Math.Sin(t + n * Math.PI / 2) * YDirection;

        /// <summary>Almost equal radii give an Arc; a parameter range of 2π or more gives an unbound ellipse.</summary>
        public static Curve CreateCurve(XYZ center, double xRadius, double yRadius, XYZ xAxis, XYZ yAxis, double startParameter, double endParameter)
            => Math.Abs(xRadius - yRadius) < 1e-9
                ? Arc.Create(center, xRadius, startParameter, endParameter, xAxis, yAxis)
                : new Ellipse { Center = center, RadiusX = xRadius, RadiusY = yRadius, XDirection = xAxis, YDirection = yAxis, m_start = startParameter, m_end = endParameter, m_bound = endParameter - startParameter < 2 * Math.PI - 1e-9 };

        public override Curve CreateTransformed(Transform transform)
        {
            XYZ x = transform.OfVector(XDirection), y = transform.OfVector(YDirection);
            return new Ellipse { Center = transform.OfPoint(Center), RadiusX = RadiusX * x.GetLength(), RadiusY = RadiusY * y.GetLength(), XDirection = x.Normalize(), YDirection = y.Normalize(), m_start = m_start, m_end = m_end, m_bound = m_bound };
        }
    }

    #endregion

    #region Curve collections

    public class CurveLoop : IEnumerable<Curve>
    {
        private List<Curve> m_curves = new List<Curve>();
        public CurveLoop() { }
        /// <summary>
        /// Appends without checking that the curve starts where the last one ends, whereas Revit
        /// throws for a curve that is not contiguous with the loop.
        /// </summary>
        public void Append(Curve curve) => m_curves.Add(curve);
        public void Transform(Transform transform) => m_curves = m_curves.Select(c => c.CreateTransformed(transform)).ToList();
        public static CurveLoop CreateViaTransform(CurveLoop loop, Transform transform)
            => new CurveLoop { m_curves = loop.m_curves.Select(c => c.CreateTransformed(transform)).ToList() };
        public CurveLoopIterator GetCurveLoopIterator() => new CurveLoopIterator(m_curves);
        public IEnumerator<Curve> GetEnumerator() => m_curves.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CurveLoopIterator
    {
        private readonly IList<Curve> m_curves;
        private int m_index = -1;
        internal CurveLoopIterator(IList<Curve> curves) { m_curves = curves; }
        public Curve Current => m_curves[m_index];
        public bool MoveNext() => ++m_index < m_curves.Count;
        public void Reset() => m_index = -1;
    }

    public class CurveArray : APIObject, IEnumerable
    {
        private readonly List<Curve> m_curves = new List<Curve>();
        public CurveArray() { }
        public void Append(Curve curve) => m_curves.Add(curve);
        public bool IsEmpty => m_curves.Count == 0;
        public int Size => m_curves.Count;
        public Curve this[int index] { get => m_curves[index]; set => m_curves[index] = value; }
        public IEnumerator GetEnumerator() => m_curves.GetEnumerator();
    }

    public class CurveArrArray : APIObject, IEnumerable
    {
        private readonly List<CurveArray> m_arrays = new List<CurveArray>();
        public CurveArrArray() { }
        public void Append(CurveArray curveArray) => m_arrays.Add(curveArray);
        public bool IsEmpty => m_arrays.Count == 0;
        public int Size => m_arrays.Count;
        public CurveArray this[int index] { get => m_arrays[index]; set => m_arrays[index] = value; }
        public IEnumerator GetEnumerator() => m_arrays.GetEnumerator();
    }

    #endregion

    #region Solids (no modelling kernel)

    public class Face : GeometryObject
    {
        internal IList<CurveLoop> m_loops = new List<CurveLoop>();
        public IList<CurveLoop> GetEdgesAsCurveLoops() => m_loops;
    }

    public class PlanarFace : Face
    {
        public XYZ FaceNormal { get; internal set; }
        public XYZ Origin { get; internal set; }
    }

    public class FaceArray : APIObject, IEnumerable
    {
        private readonly List<Face> m_faces = new List<Face>();
        public void Append(Face face) => m_faces.Add(face);
        public IEnumerator GetEnumerator() => m_faces.GetEnumerator();
    }

    public class Solid : GeometryObject
    {
        public FaceArray Faces { get; } = new FaceArray();
    }

    /// <summary>What an element's geometry holds; the document side fills m_objects.</summary>
    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        internal List<GeometryObject> m_objects = new List<GeometryObject>();
        public IEnumerator<GeometryObject> GetEnumerator() => m_objects.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>An unmodified family instance's geometry as Revit returns it: the symbol's geometry, placed by the instance.</summary>
    public class GeometryInstance : GeometryObject
    {
        internal GeometryElement FInstanceGeometry = new GeometryElement();
        public GeometryElement GetInstanceGeometry() => FInstanceGeometry;
    }

    public class GeometryCreationUtilities
    {
        /// <summary>A Solid with its two end faces: the profile (normal against the extrusion) and the profile moved by the extrusion.</summary>
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDir, double extrusionDist)
        {
            XYZ dir = extrusionDir.Normalize();
            XYZ origin = profileLoops[0].First().GetEndPoint(0);
            Transform shift = Transform.CreateTranslation(dir * extrusionDist);
            var solid = new Solid();
            solid.Faces.Append(new PlanarFace { FaceNormal = -dir, Origin = origin, m_loops = profileLoops.ToList() });
            solid.Faces.Append(new PlanarFace { FaceNormal = dir, Origin = shift.OfPoint(origin), m_loops = profileLoops.Select(l => CurveLoop.CreateViaTransform(l, shift)).ToList() });
            return solid;
        }

        /// <summary>
        /// Returns an empty Solid and ignores every argument, whereas Revit builds the solid swept
        /// by revolving the profile about the frame's axis.
        /// </summary>
        public static Solid CreateRevolvedGeometry(Frame coordinateFrame, IList<CurveLoop> profileLoops, double startAngle, double endAngle) => new Solid();
    }

    public class BooleanOperationsUtils
    {
        /// <summary>Returns the solid uncut.</summary>
        public static Solid CutWithHalfSpace(Solid solid, Plane plane) => solid;
    }

    #endregion

    #region Units and type ids

    public class ForgeTypeId
    {
        public ForgeTypeId(string typeId) { TypeId = typeId; }
        public string TypeId { get; }
        public bool Equals(ForgeTypeId other) => other is not null && TypeId == other.TypeId;
        public override bool Equals(object obj) => Equals(obj as ForgeTypeId);
        public override int GetHashCode() => TypeId?.GetHashCode() ?? 0;
        public static bool operator ==(ForgeTypeId a, ForgeTypeId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ForgeTypeId a, ForgeTypeId b) => !(a == b);
        public override string ToString() => TypeId;
    }

    public class UnitTypeId
    {
        public static ForgeTypeId Millimeters { get; } = new ForgeTypeId("autodesk.unit.unit:millimeters-1.0.1");
        public static ForgeTypeId Centimeters { get; } = new ForgeTypeId("autodesk.unit.unit:centimeters-1.0.1");
        public static ForgeTypeId Decimeters { get; } = new ForgeTypeId("autodesk.unit.unit:decimeters-1.0.1");
        public static ForgeTypeId Meters { get; } = new ForgeTypeId("autodesk.unit.unit:meters-1.0.1");
        public static ForgeTypeId Feet { get; } = new ForgeTypeId("autodesk.unit.unit:feet-1.0.1");
        public static ForgeTypeId Degrees { get; } = new ForgeTypeId("autodesk.unit.unit:degrees-1.0.1");
        public static ForgeTypeId Radians { get; } = new ForgeTypeId("autodesk.unit.unit:radians-1.0.1");
    }

    public class SpecTypeId
    {
        public static ForgeTypeId Length { get; } = new ForgeTypeId("autodesk.spec.aec:length-2.0.0");
        public static ForgeTypeId Number { get; } = new ForgeTypeId("autodesk.spec.aec:number-2.0.0");
        public static ForgeTypeId SectionProperty { get; } = new ForgeTypeId("autodesk.spec.aec.structural:sectionProperty-2.0.0");
        public static class Boolean
        {
            public static ForgeTypeId YesNo { get; } = new ForgeTypeId("autodesk.spec:spec.bool-1.0.0");
        }
        public static class Int
        {
            public static ForgeTypeId Integer { get; } = new ForgeTypeId("autodesk.spec:spec.int64-2.0.0");
        }
        public static class String
        {
            public static ForgeTypeId Text { get; } = new ForgeTypeId("autodesk.spec:spec.string-2.0.0");
        }
    }

    public class GroupTypeId
    {
        public static ForgeTypeId General { get; } = new ForgeTypeId("autodesk.parameter.group:general-1.0.0");
        public static ForgeTypeId Geometry { get; } = new ForgeTypeId("autodesk.parameter.group:geometry-1.0.0");
        public static ForgeTypeId Text { get; } = new ForgeTypeId("autodesk.parameter.group:text-1.0.0");
    }

    public class ParameterTypeId
    {
        public static ForgeTypeId WallBaseOffset { get; } = new ForgeTypeId("autodesk.revit.parameter:wallBaseOffset-1.0.0");
        public static ForgeTypeId WallHeightType { get; } = new ForgeTypeId("autodesk.revit.parameter:wallHeightType-1.0.0");
        public static ForgeTypeId WallSingleSlantAngleFromVertical { get; } = new ForgeTypeId("autodesk.revit.parameter:wallSingleSlantAngleFromVertical-1.0.0");
        public static ForgeTypeId WallTopOffset { get; } = new ForgeTypeId("autodesk.revit.parameter:wallTopOffset-1.0.0");
    }

    public class UnitUtils
    {
        // Size of one unit in internal units (feet, radians).
        private static readonly Dictionary<ForgeTypeId, double> s_internalPerUnit = new Dictionary<ForgeTypeId, double>
        {
            { UnitTypeId.Millimeters, 1 / 304.8 },
            { UnitTypeId.Centimeters, 1 / 30.48 },
            { UnitTypeId.Decimeters, 1 / 3.048 },
            { UnitTypeId.Meters, 1 / 0.3048 },
            { UnitTypeId.Feet, 1.0 },
            { UnitTypeId.Degrees, Math.PI / 180 },
            { UnitTypeId.Radians, 1.0 },
        };

        /// <summary>
        /// Only the seven units in the table convert: any other ForgeTypeId throws
        /// KeyNotFoundException, where Revit converts every unit it defines. For example, 1000
        /// millimetres gives 1000 / 304.8 ≈ 3.2808 feet.
        /// </summary>
        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) => value * s_internalPerUnit[unitTypeId];
        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) => value / s_internalPerUnit[unitTypeId];
        public static double Convert(double value, ForgeTypeId currentUnitTypeId, ForgeTypeId desiredUnitTypeId)
            => ConvertFromInternalUnits(ConvertToInternalUnits(value, currentUnitTypeId), desiredUnitTypeId);
    }

    public class FormatOptions
    {
        private readonly ForgeTypeId m_unitTypeId;
        public FormatOptions(ForgeTypeId unitTypeId) { m_unitTypeId = unitTypeId; }
        public ForgeTypeId GetUnitTypeId() => m_unitTypeId;
    }

    /// <summary>A document's units: lengths are formatted in millimetres.</summary>
    public class Units
    {
        /// <summary>
        /// Returns millimetres for every spec, angles included, and a new object on every call,
        /// whereas Revit returns the format options the document's units hold for that spec.
        /// </summary>
        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) => new FormatOptions(UnitTypeId.Millimeters);
    }

    #endregion
}
