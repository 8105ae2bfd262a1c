/*
 * Reads reinforcement data from a binary stream into model objects, where the order of the read
 * calls defines the stream format. TReinforcementShape.CreateFromStream reads a shape header and
 * picks TStirrup or TAnyRebar by the profile-type byte; the caller then calls LoadFromStream for
 * the body. Each shape exposes Curves for building Revit rebar. A stirrup projects its points onto
 * the level of its first point and joins them, while any-rebar reads guideline lines and arcs.
 * TReinforcementItem reads rebar attributes and a list of (shape id, operator vector) pairs. It
 * can build stirrups inline and add them to its Reinforcement, which must already be set.
 */
using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;
using System.IO;

namespace RevitApiDLL
{
    /// <summary>
    /// TRegioRebarDescriptor
    /// </summary>
    public class TRegioRebarDescriptor
    {
        public readonly Dictionary<string, TRegioRebarDescriptorSingleDirection> RebarDescriptorDirections = new Dictionary<string, TRegioRebarDescriptorSingleDirection>();
        public int RebarDescriptorID;
        public bool ExtraReinforcement;

        /// <summary>
        /// Reads the id, the flag and then the keyed direction list, in this fixed order.
        /// </summary>
        public void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            RebarDescriptorID = reader.ReadInt32(prefix, "RebarDescriptorID");
            ExtraReinforcement = reader.ReadBoolean(prefix, "ExtraReinforcement");
            // The loader lambda ignores its own parameters and reads with the outer reader, prefix
            // and version.
            reader.ReadDictionary(RebarDescriptorDirections, (BinaryReader _reader, string _prefix, int _version) =>
                {
                    TRegioRebarDescriptorSingleDirection v = new TRegioRebarDescriptorSingleDirection();
                    v.LoadFromStream(reader, prefix, version);
                    return v;
                },
                D => (D.isButtom?"BOTTOM":"TOP") + D.Direction.ToString(), "RebarDescriptorDirectionList", version);
        }
    }

    /// <summary>
    /// Helper class for TReinforcementShape
    /// </summary>
    public class TContourPoint
    {
        public TContourPoint()
        {
        }

        /// <summary>
        /// SetPoint is the only place the point is assigned.
        /// </summary>
        public TContourPoint(Vector3 P, TChamfer C)
        {
            SetPoint(P);
            Chamfer = C;
        }

        /// <summary>
        ///  Gets or sets the Point
        /// </summary>
        public Vector3 Point { get; set; }
        public TChamfer Chamfer { get; set; }

        public void SetPoint(Vector3 p)
        {
            Point = p;
        }
    }

    /// <summary>
    /// TReinforcementShape
    /// </summary>
    public abstract class TReinforcementShape : ImportAdat
    {
        public readonly List<TContourPoint> ContourPoints = new List<TContourPoint>();
        public int ID;

        public double Diameter;
        public double Length;
        public eRebarProfilType RebarProfileType;
        /// <summary>
        /// Set by TStirrup.LoadFromStream and normalized there.
        /// </summary>
        public XYZ normal;

        /// <summary>
        /// A curve list, which defines the shape of rebar.
        /// </summary>
        /// <remarks>
        /// A rebar with multiple curves have to be created in a family context, and the curves have to be sorted "head-to-tail", i.e. the end point of a curve have to be the start point of the next curve.
        /// </remarks>
        public abstract IList<Curve> Curves { get; }

        protected TReinforcementShape(eRebarProfilType rebarProfileType)
        {
            RebarProfileType = rebarProfileType;
        }

        protected TReinforcementShape(eRebarProfilType rebarProfileType, double diameter, double length) : this(rebarProfileType)
        {
            Diameter = diameter;
            Length = length;
        }

        /// <summary>
        /// The header order is int32 id, double diameter, double length, byte profile type. Stirrup
        /// yields TStirrup and any other value yields TAnyRebar keeping that profile type, and the
        /// body is read afterwards by LoadFromStream.
        /// </summary>
        public static TReinforcementShape CreateFromStream(BinaryReader reader, string prefix, int version)
        {
            int id = reader.ReadInt32(prefix, "id");
            double diameter = reader.ReadDouble(prefix, "diameter");
            double length = reader.ReadDouble(prefix, "length");
            eRebarProfilType rebarProfileType = (eRebarProfilType)reader.ReadByte(prefix, "rebarProfileType");
            if (rebarProfileType == eRebarProfilType.Stirrup)
            {
                return new TStirrup() { RebarProfileType = rebarProfileType, ID = id, Diameter = diameter, Length = length };
            }
            else
            {
                return new TAnyRebar() { RebarProfileType = rebarProfileType, ID = id, Diameter = diameter, Length = length };
            }
        }

        public abstract void LoadFromStream(BinaryReader reader, string prefix, int version);
    }

    /// <summary>
    /// TTStirrup
    /// </summary>
    public class TStirrup : TReinforcementShape
    {
        /// <summary>
        /// Points are the stirrup points as read, and PlanPoints are the same points moved onto the
        /// level of the first point.
        /// </summary>
        public readonly List<XYZ> Points = new List<XYZ>();
        public readonly List<XYZ> PlanPoints = new List<XYZ>();

        /// <summary>
        /// Holds only positions; the rounding value stored next to each one in the stream is read
        /// and dropped.
        /// </summary>
        public readonly List<XYZ> TeklaPoints = new List<XYZ>();
        public double RoundingRadius;

        public double StirrupDiameter;
        public double stirrupLength;
        public double legLength;
        public bool doubleLoop;

        public TStirrup() : base(eRebarProfilType.Stirrup)
        {
        }

        public override void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            //'points
            int pointscount = reader.ReadInt32(prefix, "pointsCount");
            for (int i = 0; i < pointscount; i++)
            {
                Points.Add(reader.ReadXYZ(prefix, "Point[" + i + "]"));
            }

            {
                // Each entry is an XYZ followed by a rounding double, and both must be consumed to
                // keep the stream aligned.
                var teklaPointsCount = reader.ReadInt32(prefix, "teklaPointsCount");
                for (var j = 0; j < teklaPointsCount; j++)
                {
                    var p = reader.ReadXYZ(prefix, "p[" + j + "]");
                    var rounding = reader.ReadDouble(prefix, "rounding[" + j + "]");

                    TeklaPoints.Add(p);
                }
            }

            normal = reader.ReadXYZ(prefix, "normal");
            normal = normal.Normalize();

            stirrupLength = reader.ReadDouble(prefix, "stirrupLength");
            StirrupDiameter = reader.ReadDouble(prefix, "StirrupDiameter");
            RoundingRadius = reader.ReadDouble(prefix, "RoundingRadius");
            legLength = reader.ReadDouble(prefix, "legLength");
            doubleLoop = reader.ReadBoolean(prefix, "doubleLoop");

            // Checked only after every field is read, so the reader is already past this stirrup
            // when it throws.
            if (pointscount < 2)
            {
                throw new Exception("Stirrup must contains at least 2 points.");
            }

            //'This code based on Stirrup plane must be XY plane
            Vector3 lp0, lp1, p2, pp;
            XYZ tp0;
            lp0 = (Vector3)Points[0];
            lp1 = (Vector3)Points[1];
            p2 = (Vector3)normal;

            // A local frame is built from the first two points and the point lp0 + normal. The
            // first point's local z becomes the shared level.
            Matrix3x3 loctransf = Matrix3x3.CreateTrMatrix(lp0, lp1, (Vector3)((XYZ)lp0 + normal));
            loctransf.GlobToLoc(ref lp0);
            double z = lp0.z;

            // Each point is mapped to local coordinates, its z replaced by that level and mapped
            // back, so every PlanPoint lies on one plane through the first point.
            for (int j = 0; j < pointscount; j++)
            {
                pp = (Vector3)Points[j];
                loctransf.GlobToLoc(ref pp);
                pp.z = z;
                loctransf.LocToGlob(ref pp);
                tp0 = (XYZ)pp;
                PlanPoints.Add(tp0);
            }
        }

        /// <summary>
        /// Joins consecutive PlanPoints; with isLine true each pair becomes a Line, so 5 plan
        /// points give 4 lines and fewer than 2 give an empty list.
        /// </summary>
        public override IList<Curve> Curves
        {
            get
            {
                List<Curve> c = new List<Curve>();
                bool isLine = true;
                int arcPCount = 0;
                Curve curve = null;
                for (int i = 1; i < PlanPoints.Count; i++)
                {
                    arcPCount++;
                    if (isLine)
                    {
                        // Revit's CreateBound throws when two consecutive points are too close
                        // together.
                        curve = Line.CreateBound(PlanPoints[i - 1], PlanPoints[i]);
                    } else
                    {
                        if (arcPCount < 2)
                        {
                            continue;
                        }
                        XYZ A = PlanPoints[i - 2];
                        XYZ B = PlanPoints[i - 1];
                        XYZ C = PlanPoints[i];

                        //inclination
                        XYZ A1 = A - B;
                        XYZ C1 = C - B;
                        double l = A1.GetLength();
                        // D lies on the bisector of BA and BC at distance |BA| from B, and the arc
                        // runs through A and C via D. With B at the origin, A=(1,0,0) and
                        // C=(0,1,0), D is (0.707,0.707,0).
                        XYZ D = B + (A1 + C1).Normalize() * l;

                        curve = Arc.Create(A, C, D);
                    }
                    c.Add(curve);
                    arcPCount = 0;
                }
                // A count still pending means an arc is waiting for its third point, which is
                // reported as a format error.
                if (arcPCount > 0)
                {
                    throw new FormatException("Wrong number of stirrup points in the curve.");
                }

                return c;
            }
        }
    }

    /// <summary>
    /// TTArmeringJel
    /// </summary>
    public class TAnyRebar : TReinforcementShape
    {
        /// <summary>
        /// input curves
        /// </summary>
        private IList<Curve> _Curves = new List<Curve>();

        public TAnyRebar() : base(eRebarProfilType.AnyRebar)
        {
        }

        protected TAnyRebar(eRebarProfilType rebarProfilType) : base(rebarProfilType)
        {
        }

        /// <summary>
        /// Returns the private list itself, so LoadFromStream fills the Curves seen by callers.
        /// </summary>
        public override IList<Curve> Curves => _Curves;

        public override void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            {
                // Guidelines are read in order as a count followed by that many guideline records.
                var guidelineCount = reader.ReadInt32(prefix, "guidelineCount");
                for (var i = 0; i < guidelineCount; i++)
                {
                    Curves.Add(ReadGuideline(reader, prefix + "Curves[" + i + "]"));
                }
            }

            {
                // Tekla points and their rounding values are read only to advance the stream, and
                // nothing is stored.
                var teklaPointsCount = reader.ReadInt32(prefix, "teklaPointsCount");
                for (var j = 0; j < teklaPointsCount; j++)
                {
                    Vector3 p = reader.ReadVector3(prefix, "p[" + j + "]");
                    double rounding = reader.ReadDouble(prefix, "rounding");
                }
            }
        }

        /// <summary>
        /// Reads start point, end point and a type byte. Arc and ellipse both add a centre, a
        /// normal and alpha and are built as circular arcs whose radius is the start-to-centre
        /// distance.
        /// </summary>
        protected Curve ReadGuideline(BinaryReader reader, string prefix)
        {
            XYZ p0 = reader.ReadXYZ(prefix, "startPoint");
            XYZ p1 = reader.ReadXYZ(prefix, "endPoint");
            eCurveType guidelineType = (eCurveType)reader.ReadByte(prefix, "lineType");

            if (guidelineType == eCurveType.Line)
            {
                return Line.CreateBound(p0, p1);
            }

            if (guidelineType == eCurveType.Arc || guidelineType == eCurveType.Ellipse)
            {
                XYZ centerPoint, normal;
                double alpha, radius;
                XYZ tp0, tp1, tpp;
                double tbeta;
                XYZ r3;
                Curve hk;

                centerPoint = reader.ReadXYZ(prefix, "centerPoint");
                normal = reader.ReadXYZ(prefix, "normal");
                normal = normal.Normalize();
                alpha = reader.ReadDouble(prefix, "alpha");
                radius = p0.Subtract(centerPoint).GetLength();
                var p0p1 = p0.Subtract(p1);
                // Start and end within 0.01 on every axis count as closed and give a full circle
                // in the plane through the centre with the given normal.
                if (System.Math.Abs(p0p1.X) < 0.01 && System.Math.Abs(p0p1.Y) < 0.01 && System.Math.Abs(p0p1.Z) < 0.01)
                {
                    // full circle
                    return Arc.Create(Autodesk.Revit.DB.Plane.CreateByNormalAndOrigin(normal, centerPoint), radius, 0, 2 * System.Math.PI);
                }

                tp0 = p0.Subtract(centerPoint);
                tp1 = p1.Subtract(centerPoint);
                // The point on the arc lies on the chord bisector through the centre, on the near
                // side when alpha ≤ π and the far side otherwise. With centre at the origin,
                // p0=(1,0,0) and p1=(0,1,0), alpha π/2 gives (0.707,0.707,0), a quarter arc. Alpha
                // 3π/2 gives (-0.707,-0.707,0), a three-quarter arc.
                tbeta = alpha <= System.Math.PI ? radius : -radius;
                r3 = tp0.Add(tp1).Normalize();
                tpp = r3.Multiply(tbeta).Add(centerPoint);

                try
                {
                    hk = Arc.Create(p0, p1, tpp);
                } catch (Exception cpp)
                {
                    // Revit's failure is wrapped with the three points used, to show which
                    // guideline failed.
                    throw new ArgumentException($"ReadGuideline Arc.Create(startPoint:{p0}, endPoint:{p1}, pointOnArc:{tpp})", cpp);
                }
                return hk;
            }

            if (guidelineType == eCurveType.Bezier)
            {
                // Both control points are consumed and then ArgumentException is thrown, so no
                // Bezier curve is produced.
                Vector3 intermediatePoint1 = reader.ReadVector3(prefix, "intermediatePoint1");
                Vector3 intermediatePoint2 = reader.ReadVector3(prefix, "intermediatePoint2");

                throw new ArgumentException();
            }

            // Any other type byte ends the read with ArgumentException.
            throw new ArgumentException();
        }

        /// <summary>
        /// W3DData_CloseEnough ( RibbonSegment )
        /// </summary>
        internal static bool CloseEnough(double value1, double value2, double acceptableDifference = 0.01)
        {
            // The tolerance is inclusive: 1.005 and 1.0 match, 1.02 and 1.0 do not.
            return Math.Abs(value1 - value2) <= acceptableDifference;
        }

        /// <summary>
        /// W3DData_CloseEnough2
        /// </summary>
        internal static bool CloseEnough(Vector3 p1, Vector3 p2, double acceptableDifference = 0.01)
        {
            // A per-axis box test, so points differing by 0.01 on all three axes still match
            // although they are about 0.017 apart.
            return CloseEnough(p1.x, p2.x, acceptableDifference) && CloseEnough(p1.y, p2.y, acceptableDifference) && CloseEnough(p1.z, p2.z, acceptableDifference);
        }
    }

    /// <summary>
    /// TReinforcementItem
    /// </summary>
    public class TReinforcementItem
    {
        /// <summary>
        /// One entry per mapped record, in stream order, pairing a shape id with its operator
        /// vector.
        /// </summary>
        public List<(int ShapeID, XYZ OperatorVector)> MappedItemList = new List<(int ShapeID, XYZ OperatorVector)>();
        public int ID;

        /// <summary>
        /// Must be set before LoadFromStream whenever the stream holds inline stirrups, because
        /// they are added to it.
        /// </summary>
        public AxVasalasReteg Reinforcement { get; set; }

        public double Diameter { get; set; }
        public double Lenght { get; set; }
        public string MaterialQuality { get; set; }
        public int MaterialIndex { get; set; }

        public int ContourId { get; set; }

        public double crossSectionArea { get; set; }


        public eRebarRole rebarRole { get; set; }

        public eRebarSurface rebarSurface { get; set; }

        public bool IsXDirection { get; set; }

        public double position { get; set; }
        public eRebarType rebarType { get; set; }

        /// <summary>
        /// Field order is id, quality string, material index, contour id, diameter, area, length,
        /// three enum bytes with the direction flag and position between them, then the mapped
        /// list.
        /// </summary>
        public void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            ID = reader.ReadInt32(prefix, "ID");
            MaterialQuality = reader.ReadString(prefix, "MaterialQuality");
            MaterialIndex = reader.ReadInt32(prefix, "MaterialIndex");
            ContourId = reader.ReadInt32(prefix, "ContourId");

            Diameter = reader.ReadDouble(prefix, "Diameter");
            crossSectionArea = reader.ReadDouble(prefix, "crossSectionArea");
            Lenght = reader.ReadDouble(prefix, "length");

            rebarRole = (eRebarRole)reader.ReadByte(prefix, "rebarRole");
            rebarSurface = (eRebarSurface)reader.ReadByte(prefix, "rebarSurface");

            IsXDirection = reader.ReadBoolean(prefix, "IsXDirection");
            position = reader.ReadDouble(prefix, "position");
            rebarType = (eRebarType)reader.ReadByte(prefix, "rebarType");

            {
                int mappedCount = reader.ReadInt32(prefix, "mappedCount");
                for (int i = 0; i < mappedCount; i++)
                {
                    var h = $"{prefix}.mapped[{i}]";
                    var isRecord = reader.ReadBoolean(h, "isRecord");
                    int rebarShapeId;
                    if (isRecord)
                    {
                        // An inline stirrup reads only its body, with no shape header, and takes
                        // this item's diameter and length. It starts with ID 0.
                        TStirrup item = new TStirrup() { ID = 0, Diameter = Diameter, Length = Lenght};
                        item.LoadFromStream(reader, h, version);
                        Reinforcement.Add_Shape(item);
                        // The id is read after Add_Shape, so whatever that call leaves in item.ID
                        // is the id recorded.
                        rebarShapeId = item.ID;
                        reader.LogDebug($"{h}.rebarShapeId=>{rebarShapeId} (auto generated)");
                    }
                    else
                    {
                        // Otherwise the record names an existing shape by id.
                        rebarShapeId = reader.ReadInt32(h, "rebarShapeId");
                    }

                    // Every mapped record ends with the operator vector, whichever branch was
                    // taken.
                    XYZ operatorVector = reader.ReadXYZ(h, "OperatorVector");
                    reader.LogDebug($"{h}.OperatorVector=>{operatorVector}");

                    MappedItemList.Add((rebarShapeId, operatorVector));
                }
            }
        }
    }
}
