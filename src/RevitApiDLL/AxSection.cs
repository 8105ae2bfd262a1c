using System;
using System.IO;
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
    /// <summary>
    /// Szelvény adatai (RSzelvenyRec). Hosszak m-ben, RTipus az AxisVM szelvényalak kódja.
    /// </summary>
    public struct RSzelvenyRec
    {
        internal eSzelvenyAlak RTipus;
        internal double Rb;
        internal double Rh;
        internal double Rt;
        internal double Rv;
        internal double Rr1;
        internal double Rr2;
        internal double Rw1T;
        internal double Rw2T;
        internal double RAx;
        internal double RIx;
        internal double RIy;
        internal double RIz;

        /// <summary>
        /// Fields are read in the fixed stream order. Moving one call shifts every field after it.
        /// </summary>
        internal void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            // The shape code is stored as Int32, followed by twelve doubles.
            RTipus = (eSzelvenyAlak)reader.ReadInt32(prefix, nameof(RTipus));
            Rb = reader.ReadDouble(prefix, nameof(Rb));
            Rh = reader.ReadDouble(prefix, nameof(Rh));
            Rt = reader.ReadDouble(prefix, nameof(Rt));
            Rv = reader.ReadDouble(prefix, nameof(Rv));
            Rr1 = reader.ReadDouble(prefix, nameof(Rr1));
            Rr2 = reader.ReadDouble(prefix, nameof(Rr2));
            Rw1T = reader.ReadDouble(prefix, nameof(Rw1T));
            Rw2T = reader.ReadDouble(prefix, nameof(Rw2T));
            RAx = reader.ReadDouble(prefix, nameof(RAx));
            RIx = reader.ReadDouble(prefix, nameof(RIx));
            RIy = reader.ReadDouble(prefix, nameof(RIy));
            RIz = reader.ReadDouble(prefix, nameof(RIz));
        }
    }

    /// <summary>
    /// Egy kontúrél kiegészítő adatai: típus, ív / ellipszis középpont, nagytengely végpont, tengelyarány, forgásirány.
    /// </summary>
    public struct PolygonEdgeInfo
    {
        internal eEdgeType EdgeType;
        internal double Cpx;
        internal double Cpy;
        internal double MajorEndX;
        internal double MajorEndY;
        internal double AspectRatio;
        internal bool PositiveAngle;
    }

    /// <summary>
    /// Kontúrél a szelvény / régió síkjában (m).
    /// </summary>
    public class PolygonEdge
    {
        internal double X1;
        internal double Y1;
        internal double X2;
        internal double Y2;
        internal PolygonEdgeInfo Info;

        internal void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            X1 = reader.ReadDouble(prefix, nameof(X1));
            Y1 = reader.ReadDouble(prefix, nameof(Y1));
            X2 = reader.ReadDouble(prefix, nameof(X2));
            Y2 = reader.ReadDouble(prefix, nameof(Y2));
            // The edge type is a single byte. Only arcs and ellipses carry extra data, so a line
            // edge leaves Info at its defaults apart from EdgeType.
            Info.EdgeType = (eEdgeType)reader.ReadByte(prefix, nameof(Info.EdgeType));
            if (Info.EdgeType == eEdgeType.EtCircleArc || Info.EdgeType == eEdgeType.EtEllipse)
            {
                Info.Cpx = reader.ReadDouble(prefix, nameof(Info.Cpx));
                Info.Cpy = reader.ReadDouble(prefix, nameof(Info.Cpy));
                // An ellipse adds three doubles between the centre and PositiveAngle.
                if (Info.EdgeType == eEdgeType.EtEllipse)
                {
                    Info.MajorEndX = reader.ReadDouble(prefix, nameof(Info.MajorEndX));
                    Info.MajorEndY = reader.ReadDouble(prefix, nameof(Info.MajorEndY));
                    Info.AspectRatio = reader.ReadDouble(prefix, nameof(Info.AspectRatio));
                }
                Info.PositiveAngle = reader.ReadBoolean(prefix, nameof(Info.PositiveAngle));
            }
        }
    }

    /// <summary>
    /// Zárt kontúr élei.
    /// </summary>
    public class Polygon
    {
        /// <summary>
        /// Defaults to an empty array so an unloaded polygon enumerates as empty.
        /// </summary>
        internal PolygonEdge[] Edges = new PolygonEdge[0];
    }

    /// <summary>
    /// Szelvény (névvel, szelvényadatokkal és paraméterekkel) vagy csak egy régió kontúrja.
    /// A stream tartalma, ahogy itt olvassuk (LIST(x) = Int32 darabszám, majd az elemek):
    ///   csak szelvény esetén (withSectionData): string Name; RSzelvenyRec (Int32 RTipus; 12 double: Rb, Rh, Rt, Rv,
    ///     Rr1, Rr2, Rw1T, Rw2T, RAx, RIx, RIy, RIz); LIST{string paraméternév; double érték (m)}
    ///   mindig: LIST(Polygon): elsőként a külső kontúr, utána a lyukak; Polygon = LIST(PolygonEdge)
    ///   PolygonEdge: double X1, Y1, X2, Y2; byte EdgeType (eEdgeType);
    ///     EtCircleArc: double Cpx, Cpy; bool PositiveAngle
    ///     EtEllipse: double Cpx, Cpy, MajorEndX, MajorEndY, AspectRatio; bool PositiveAngle
    /// </summary>
    public class AxSection
    {
        internal string Name = "";
        internal RSzelvenyRec Szelvenyrec;
        internal Polygon[] Polygons = new Polygon[0];
        private string[] FParamNevek = new string[0];
        private double[] FParamErtekek = new double[0];

        public static AxSection CreateFromStream(BinaryReader reader, string prefix, int version, bool withSectionData)
        {
            AxSection result = new AxSection();
            result.LoadFromStream(reader, prefix, version, withSectionData);
            return result;
        }

        internal void LoadFromStream(BinaryReader reader, string prefix, int version, bool withSectionData)
        {
            // Name, record and parameters exist only in section streams. The caller's flag must
            // match the stream, or every later read is misaligned.
            if (withSectionData)
            {
                Name = reader.ReadString(prefix, nameof(Name));
                Szelvenyrec.LoadFromStream(reader, prefix + "." + nameof(Szelvenyrec), version);
                // Counts are Int32; a negative count makes the array allocation throw
                // OverflowException.
                FParamNevek = new string[reader.ReadInt32(prefix, "ParamCount")];
                FParamErtekek = new double[FParamNevek.Length];
                for (int i = 0; i < FParamNevek.Length; i++)
                {
                    FParamNevek[i] = reader.ReadString(prefix, $"Param[{i}].Name");
                    FParamErtekek[i] = reader.ReadDouble(prefix, $"Param[{i}].Value");
                }
            }

            // The polygon list is present in both kinds of stream.
            Polygons = new Polygon[reader.ReadInt32(prefix, "PolygonCount")];
            for (int i = 0; i < Polygons.Length; i++)
            {
                Polygons[i] = new Polygon { Edges = new PolygonEdge[reader.ReadInt32(prefix, $"Polygon[{i}].EdgeCount")] };
                for (int j = 0; j < Polygons[i].Edges.Length; j++)
                {
                    Polygons[i].Edges[j] = new PolygonEdge();
                    Polygons[i].Edges[j].LoadFromStream(reader, $"{prefix}.Polygon[{i}].Edge[{j}]", version);
                }
            }
        }

        /// <summary>
        /// A szelvény paramétereinek nevei és értékei (m), ha a fájl megadta őket.
        /// </summary>
        internal (string[] paramnevsor, double[] vonalszelvertk)? SectionParams()
        {
            // Returns null when there are no parameters, which includes every load without section
            // data.
            if (FParamNevek.Length == 0)
                return null;
            return (FParamNevek, FParamErtekek);
        }

        /// <summary>
        /// A kontúrok görbéi: a síkbeli (x, y, z) pontok a transform-mal (ha van) globálisba forgatva, majd scale-lel szorozva.
        /// </summary>
        internal CurveArrArray ContoursFromSection(Matrix3x3 transform, double z, bool tesselateIfArc, double scale)
        {
            // With a null transform the point is only scaled.
            XYZ Glob(double x, double y, double zz, double mult)
            {
                var p = new XYZ(x, y, zz);
                transform?.LocToGlob(ref p);
                return p.Multiply(mult);
            }

            CurveArrArray result = new CurveArrArray();
            foreach (Polygon polygon in Polygons)
            {
                CurveArray loop = new CurveArray();
                void Append(Curve curve)
                {
                    // Tessellate returns points from start to end, so n points become n − 1
                    // chained lines.
                    if (tesselateIfArc && !(curve is Line))
                    {
                        var pts = curve.Tessellate();
                        for (int i = 1; i < pts.Count; i++)
                            loop.Append(Line.CreateBound(pts[i - 1], pts[i]));
                    }
                    else
                        loop.Append(curve);
                }
                foreach (PolygonEdge e in polygon.Edges)
                {
                    XYZ p1 = Glob(e.X1, e.Y1, z, scale);
                    XYZ p2 = Glob(e.X2, e.Y2, z, scale);
                    // With s = +1 the arc is walked with increasing angle; with −1, with
                    // decreasing angle.
                    double s = e.Info.PositiveAngle ? 1.0 : -1.0;
                    Curve curve;
                    switch (e.Info.EdgeType)
                    {
                        case eEdgeType.EtCircleArc:
                            {
                                // ívpont a kezdő- és végpont közötti szög felénél, a forgásirány szerint
                                double a1 = Math.Atan2(e.Y1 - e.Info.Cpy, e.X1 - e.Info.Cpx);
                                double a2 = Math.Atan2(e.Y2 - e.Info.Cpy, e.X2 - e.Info.Cpx);
                                // Moves a2 by full turns until it lies strictly ahead of a1 in
                                // direction s, so the sweep is in (0, 2π]. Example: a1 = 170°, a2
                                // = −170°, s = +1 gives a2 = 190°, a 20° sweep with its midpoint
                                // at 180°.
                                while (s * (a2 - a1) <= 0)
                                    a2 += s * 2 * Math.PI;
                                // The radius is taken from the start point only.
                                double r = Math.Sqrt((e.X1 - e.Info.Cpx) * (e.X1 - e.Info.Cpx) + (e.Y1 - e.Info.Cpy) * (e.Y1 - e.Info.Cpy));
                                XYZ At(double angle) => Glob(e.Info.Cpx + r * Math.Cos(angle), e.Info.Cpy + r * Math.Sin(angle), z, scale);
                                // Endpoints are compared after transform and scaling. Equal
                                // endpoints mean a 2π sweep.
                                if (p1.IsAlmostEqualTo(p2))
                                {
                                    // teljes kör (egy él): két félív, mert egy ív két végpontja nem eshet egybe
                                    Append(Arc.Create(p1, At(a1 + s * Math.PI), At(a1 + s * Math.PI / 2)));
                                    // The second half runs from the opposite point back to p2,
                                    // through the point three quarters of the way round.
                                    curve = Arc.Create(At(a1 + s * Math.PI), p2, At(a1 + s * 3 * Math.PI / 2));
                                    break;
                                }
                                // The midpoint picks which of the two arcs through the endpoints
                                // is created.
                                curve = Arc.Create(p1, p2, At((a1 + a2) / 2));
                                break;
                            }
                        case eEdgeType.EtEllipse:
                            {
                                // C + a·cos(t)·u + b·sin(t)·v, ahol v = s·(u +90°-kal elforgatva): a kezdőponttól a végpontig t nő
                                double dx = e.Info.MajorEndX - e.Info.Cpx, dy = e.Info.MajorEndY - e.Info.Cpy;
                                // b = a·AspectRatio. Example: a major end 2 m from the centre with
                                // ratio 0.5 gives a = 2 and b = 1.
                                double a = Math.Sqrt(dx * dx + dy * dy), b = a * e.Info.AspectRatio;
                                // v is u turned +90° when s = +1 and −90° otherwise, so t
                                // increases in the direction of travel.
                                double ux = dx / a, uy = dy / a, vx = -s * uy, vy = s * ux;
                                // Projects onto u and v and divides by a and b; Atan2 returns a
                                // value in (−π, π].
                                double Param(double x, double y) => Math.Atan2(((x - e.Info.Cpx) * vx + (y - e.Info.Cpy) * vy) / b, ((x - e.Info.Cpx) * ux + (y - e.Info.Cpy) * uy) / a);
                                double t1 = Param(e.X1, e.Y1), t2 = Param(e.X2, e.Y2);
                                // Pushes t2 past t1 by full turns; equal points give a full 2π
                                // ellipse.
                                while (t2 <= t1)
                                    t2 += 2 * Math.PI;
                                // The axis directions go through Glob with z = 0 and factor 1, so
                                // only the centre and the radii are scaled.
                                curve = Ellipse.CreateCurve(Glob(e.Info.Cpx, e.Info.Cpy, z, scale), a * scale, b * scale,
                                    Glob(ux, uy, 0, 1.0), Glob(vx, vy, 0, 1.0), t1, t2);
                                break;
                            }
                        default:
                            // Every other edge type, EtLine included, becomes a straight segment.
                            curve = Line.CreateBound(p1, p2);
                            break;
                    }
                    Append(curve);
                }
                // Loops keep the order of Polygons: the outer contour first, then the holes.
                result.Append(loop);
            }
            return result;
        }
    }
}
