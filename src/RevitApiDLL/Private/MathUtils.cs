/*
 * Static geometry helpers for Revit data. They convert millimetres, metres, areas and volumes to
 * and from Revit's internal feet, measure planar and arc sweep angles, find polygon normals,
 * tessellate arcs and simplify curve loops. The angle routines build up from IranySzog to
 * DeltaAlpha and then to the vector and arc sweep functions, which map points into a local
 * Matrix3x3 frame before measuring. CalcMaxSmooth derives a smoothness value from the arcs of two
 * loop sets, SmoothToN turns that value and an arc's sweep into a segment count, and TesselateArc
 * takes such a count. OptPoly on a loop set runs the single-loop OptPoly on each loop, drops the
 * loops it rejects and passes full circles through FixCircles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
    class MathUtils
    {
        /// <summary>
        /// One foot is exactly 304.8 mm, so every length, area and volume factor here derives from
        /// that number; for example, 1000 times c_MmToFoot is about 3.2808.
        /// </summary>
        public const double c_MmToFoot = 1.0 / 304.8;
        public const double c_MToFoot= 1000 / 304.8;
        public const double c_FeetToM = 304.8 / 1000;
        public const double c_FeetToMm = 304.8;
        /// <summary>
        /// c_KetPi is a full turn and c_FelPi a quarter turn in radians; c_Zero is the bound below
        /// which differences count as zero in IranySzog and CalcMaxSmooth.
        /// </summary>
        public const double c_KetPi = 2.0 * Math.PI;
        public const double c_FelPi = 0.5 * Math.PI;
        public const double c_Zero = 1e-14;

        /// <summary>
        /// Value AlfaRadToSmooth returns when its formula throws.
        /// </summary>
        private const double c_MaxSmooth = 1000.0;


        internal static double ConvMmToFoot(double lengthInMm)
        {
            return c_MmToFoot * lengthInMm;
        }

        /// <summary>
        /// Scales the argument by 1000/304.8, so an input of 2 gives about 6.562.
        /// </summary>
        internal static double ConvMToFoot(double lengthInMm)
        {
            return c_MToFoot * lengthInMm;
        }

        /// <summary>
        /// A null point yields null through the null-conditional call instead of throwing;
        /// ConvMToFootPoint behaves the same way.
        /// </summary>
        internal static XYZ ConvMmToFootPoint(XYZ p)
        {
            return p?.Multiply(c_MmToFoot);
        }

        internal static XYZ ConvMToFootPoint(XYZ p)
        {
            return p?.Multiply(c_MToFoot);
        }

        internal static double ConvFeetToMetres(double lengthInFeet)
        {
            return lengthInFeet * c_FeetToM;
        }

        internal static double ConvFeetToMm(double lengthInFeet)
        {
            return lengthInFeet * c_FeetToMm;
        }

        internal static double ConvCubicFeetToCubicMetres(double VolumeInCubicFeet)
        {
            // Applies the linear factor three times: 1 cubic foot gives 0.3048³ ≈ 0.02832 cubic
            // metres, and ConvCubicMetresToCubicFeet divides by the same product.
            return VolumeInCubicFeet * c_FeetToM * c_FeetToM * c_FeetToM;
        }

        internal static double ConvCubicMetresToCubicFeet(double VolumenInM3)
        {
            return VolumenInM3 / (0.3048 * 0.3048 * 0.3048);
        }

        internal static double ConvsquareFeetTosquareMetres(double areainsqfeet)
        {
            // Squares the linear factor, so 10 square feet give about 0.929 square metres.
            return areainsqfeet * c_FeetToM * c_FeetToM;
        }

        internal static bool IsEqualVector(Vector3 a, Vector3 b, double eps)
        {
            // Compares each coordinate separately with a strict bound, so a difference of exactly
            // eps on any axis makes the vectors unequal.
            return Math.Abs(a.x - b.x) < eps && Math.Abs(a.y - b.y) < eps && Math.Abs(a.z - b.z) < eps;
        }

        /// <summary>
        /// Returns twice the signed area of the polygon projected onto the coordinate plane
        /// perpendicular to axis component (0 uses y,z; 1 uses z,x; 2 uses x,y). It is positive
        /// when the projection runs counterclockwise seen from that axis, and the three results
        /// together form the polygon normal by Newell's method.
        /// </summary>
        private static double ProjArea(IReadOnlyList<Vector3> pontok, int component)
        {
            int j1 = 0;
            int j2 = 0;

            switch (component)
            {
                case 0: j1 = 1; j2 = 2; break;
                case 1: j1 = 2; j2 = 0; break;
                case 2: j1 = 0; j2 = 1; break;
            }

            double sum = 0;
            // Expects a closed list whose last point repeats the first: the last entry is never
            // read and the final edge wraps to index 0. Example: for the unit square
            // (0,0),(1,0),(1,1),(0,1),(0,0) with component 2, only the edge from (1,1) to (0,1)
            // adds (1-0)*(1+1) = 2, which is twice the area.
            for (int i = 0; i < pontok.Count - 1; i++)
            {
                double x1 = pontok[i].GetItem(j1);
                double x2 = i < pontok.Count - 2 ? pontok[i + 1].GetItem(j1) : pontok[0].GetItem(j1);

                double y1 = pontok[i].GetItem(j2);
                double y2 = i < pontok.Count - 2 ? pontok[i + 1].GetItem(j2) : pontok[0].GetItem(j2);

                sum += (x1 - x2) * (y1 + y2);
            }

            return sum;
        }

        /// <summary>
        /// Unit normal of a planar loop. Any arc in the loop decides it outright, so the
        /// orientation then follows that arc's normal rather than the loop's winding; otherwise the
        /// line start points feed Newell's method through ProjArea.
        /// </summary>
        internal static Vector3 PolyNormV(CurveArray poly)
        {
            foreach (var of in from curve in poly.OfType<Arc>()
                               select curve.Normal)
            {
                return of.ToVector3();
            }

            // Only Line curves contribute a point (their start point); other curve types are
            // skipped.
            List<Vector3> point = (from curve in poly.Cast<object>()
                                   select new { curve, line = curve as Line }
                into a
                                   where a.line != null
                                   select a.line.GetEndPoint(0).ToVector3()).ToList();

            // Closes the ring for ProjArea when the last start point is not already the first,
            // which is the usual case for the start points of a closed loop.
            if (!IsEqualVector(point.First(), point.Last(), 1e-5))
            {
                point.Add(point.First());
            }

            var res = new Vector3();
            // The three projected areas are the normal's components before normalizing.
            res.Create(ProjArea(point, 0), ProjArea(point, 1), ProjArea(point, 2));
            res.Normalize();
            return res;
        }

        /// <summary>
        /// Direction angle of the ray from (x1,y1) to (x2,y2), measured counterclockwise from +x,
        /// in the range [0, 2π); coincident points give 0.
        /// </summary>
        internal static double IranySzog(double x1, double y1, double x2, double y2)
        {
            double deltax = x2 - x1;
            double deltay = y2 - y1;

            if (Math.Abs(deltax) < c_Zero && Math.Abs(deltay) < c_Zero)
            {
                return 0.0;
            }

            // Reference angle in [0, π/2] from the absolute slope, or π/2 for a vertical ray; the
            // branches below place it in its quadrant. Example: from (0,0) to (1,-1) the reference
            // is π/4, and since deltax ≥ 0 and deltay < 0 the result is 2π - π/4 = 7π/4.
            double meretszog = Math.Abs(deltax) > c_Zero ? Math.Atan(Math.Abs(deltay / deltax)) : c_FelPi;
            if (deltax >= 0)
            {
                if (deltay < 0)
                {
                    return c_KetPi - meretszog;
                }
                //ha deltaY=0 --> vizsz jobbra
                return meretszog;
            }
            if (deltay >= 0)
            {
                return Math.PI - meretszog;
            }
            return Math.PI + meretszog;
        }

        /// <summary>
        /// Counterclockwise sweep about (cx,cy) from the first point's direction to the second's,
        /// in [0, 2π); when the first angle is larger, a full turn is added to the second. Example:
        /// angles 3π/2 and π/2 give π/2 + 2π - 3π/2 = π. Equal directions give 0, never 2π.
        /// </summary>
        internal static double DeltaAlpha(double cx, double cy, double x1, double y1, double x2, double y2)
        {
            double alfa1 = IranySzog(cx, cy, x1, y1);
            double alfa2 = IranySzog(cx, cy, x2, y2);
            if (alfa1 > alfa2)
            {
                alfa2 += c_KetPi;
            }
            return alfa2 - alfa1;
        }

        /// <summary>
        /// Angle from v1 to v2, measured in the frame CreateTrMatrix builds from the origin, v1 and
        /// their cross product; the transformed origin is the centre, and DeltaAlpha uses only
        /// local x and y.
        /// </summary>
        internal static double VectorDeltaAlpha(Vector3 v1, Vector3 v2)
        {
            Matrix3x3 mx = Matrix3x3.CreateTrMatrix(Vector3.NullVector(), v1, v1.Cross(v2));
            Vector3 cp = Vector3.NullVector();
            mx.GlobToLoc(ref cp);
            mx.GlobToLoc(ref v1);
            mx.GlobToLoc(ref v2);
            return DeltaAlpha(cp.x, cp.y, v1.x, v1.y, v2.x, v2.y);
        }

        /// <summary>
        /// Sweep of a Revit arc in radians: an unbound arc (full circle) gives 2π, a bound arc
        /// whose start lies within 1e-10 of the centre gives 0, and any other arc is measured
        /// counterclockwise by the overload below with direction 1.
        /// </summary>
        internal static double ArcDeltaAlpha(Arc arc)
        {
            XYZ cp = arc.Center;
            XYZ n = arc.Normal;
            XYZ sp, ep;

            if (arc.IsBound)
            {
                sp = arc.GetEndPoint(0);
                ep = arc.GetEndPoint(1);
            }
            else
            {
                return c_KetPi;
            }

            if (sp.DistanceTo(cp) > 1e-10)
            {
                return ArcDeltaAlpha(cp.ToVector3(), sp.ToVector3(), ep.ToVector3(), n.ToVector3(), 1);
            }
            return 0.0;
        }

        /// <summary>
        /// Builds a local frame from the centre, the start point and a point one normal away from
        /// the centre, maps clones of the three points into it, and measures the start-to-end sweep
        /// in the local x,y plane.
        /// </summary>
        internal static double ArcDeltaAlpha(Vector3 cp, Vector3 sp, Vector3 ep, Vector3 norm, int szogirany)
        {
            Matrix3x3 mx = Matrix3x3.CreateTrMatrix(cp, sp, cp.Add(norm));
            Vector3 cp1=cp.Clone();
            Vector3 sp1 = sp.Clone();
            Vector3 ep1 = ep.Clone();
            mx.GlobToLoc(ref cp1);
            mx.GlobToLoc(ref sp1);
            mx.GlobToLoc(ref ep1);
            var mertalfa= DeltaAlpha(cp1.x, cp1.y, sp1.x, sp1.y, ep1.x, ep1.y);

            // A negative szogirany returns the complementary sweep as a negative angle: a measured
            // π/2 becomes -(2π - π/2) = -3π/2.
            if (szogirany < 0)
            {
                return -(MathUtils.c_KetPi - mertalfa);
            }

            return mertalfa;
        }

        /// <summary>
        /// Ratio of radius to chord height (sagitta) for a segment spanning alfa, since that height
        /// is r(1 - cos(alfa/2)); the magnitude is capped at a full turn. Examples: alfa = π gives
        /// 1, alfa = π/3 gives about 7.46, and a full turn gives 0.5; smaller angles give larger
        /// values.
        /// </summary>
        private static double AlfaRadToSmooth(double alfa)
        {
            alfa = Math.Abs(alfa);
            if (alfa > c_KetPi)
            {
                alfa = c_KetPi;
            }
            try
            {
                return 1.0 / (1.0 - Math.Cos(alfa * 0.5));
            }
            catch (Exception)
            {
                return c_MaxSmooth;
            }
        }

        /// <summary>
        /// Inverse of AlfaRadToSmooth, giving the angle one segment may span for a given ratio.
        /// Values under 1 are raised to 1, so the result stays in (0, π]; smooth = 2 gives
        /// 2·acos(0.5) = 2π/3.
        /// </summary>
        private static double SmoothToAlfaRad(double smooth)
        {
            if (smooth < 1.0)
            {
                smooth = 1.0;
            }

            return 2.0 * Math.Acos(1 - (1 / smooth));
        }

        /// <summary>
        /// Walks every arc of both loop sets. smooth receives the largest ratio, which comes from
        /// the arc with the smallest sweep, or 0 when there are no arcs. Returns true only if at
        /// least one arc sweeps more than c_Zero.
        /// </summary>
        internal static bool CalcMaxSmooth(CurveArrArray a, CurveArrArray b, out double smooth)
        {
            bool hassmooth = false;
            double maxsmooth = 0.0;
            foreach (CurveArray currarr in a)
            {
                foreach (double dang in from arc in currarr.OfType<Arc>() where arc != null select ArcDeltaAlpha(arc))
                {
                    hassmooth = hassmooth || Math.Abs(dang) > c_Zero;
                    maxsmooth = Math.Max(maxsmooth, AlfaRadToSmooth(dang));
                }
            }

            foreach (CurveArray currarr in b)
            {
                foreach (double dang in from arc in currarr.OfType<Arc>() where arc != null select ArcDeltaAlpha(arc))
                {
                    hassmooth = hassmooth || Math.Abs(dang) > c_Zero;
                    maxsmooth = Math.Max(maxsmooth, AlfaRadToSmooth(dang));
                }
            }

            smooth = maxsmooth;
            return hassmooth;
        }

        /// <summary>
        /// Segment count for an arc of sweep radAlfa: divides the sweep by the angle
        /// SmoothToAlfaRad allows, rounds up, and enforces at least 2 segments, or 3 when the sweep
        /// exceeds π. Example: a full circle with smooth 1 allows π per segment, 2π/π gives 2, and
        /// the minimum raises it to 3.
        /// </summary>
        internal static int SmoothToN(double radAlfa, double smooth)
        {
            double alfa = SmoothToAlfaRad(smooth);
            var nmin = radAlfa > Math.PI ? 3 : 2;

            // Adding 0.99 before truncating rounds up unless the fraction is 0.01 or less: 1.5
            // becomes 2, while 2.005 stays 2.
            int n = (int)Math.Truncate(Math.Abs(radAlfa / alfa) + 0.99);
            return Math.Max(nmin, n);
        }

        /// <summary>
        /// Returns n + 1 points along the arc, both ends included, with n raised to at least 1.
        /// Points are placed on a circle of the arc's radius around the centre, in the local frame
        /// built from the centre, the start point and the centre plus normal. They start at local
        /// angle 0 and are then mapped back to global coordinates.
        /// </summary>
        internal static Vector3[] TesselateArc(Arc arc, int n)
        {
            if (n < 1)
            {
                n = 1;
            }
            Vector3[] pontok = new Vector3[n + 1];
            var r = arc.Radius;
            XYZ cp = arc.Center;
            XYZ norma = arc.Normal;
            XYZ sp, ep;
            if (arc.IsBound)
            {
                sp = arc.GetEndPoint(0);
                ep = arc.GetEndPoint(1);
            }
            else
            {
                // An unbound arc has no end points, so start and end are both placed on the circle
                // along XDirection, which sends it to the full-turn pitch below.
                sp = cp.Add(arc.XDirection.Multiply(r));
                ep = sp.Multiply(1);
            }

            if (sp.DistanceTo(cp) > 1e-10)
            {
                var mx = Matrix3x3.CreateTrMatrix(cp.ToVector3(), sp.ToVector3(), (cp.Add(norma)).ToVector3());
                double pitch;
                // Coinciding ends mean a full circle, split into n equal angles; otherwise the
                // arc's parameter span is divided. Example: a full circle with n = 4 steps by π/2
                // and yields 5 points, the last lying on the first.
                if (sp.IsAlmostEqualTo(ep))
                {
                    pitch = c_KetPi / n;
                }
                else
                {
                    pitch = (arc.GetEndParameter(1) - arc.GetEndParameter(0)) / n;
                }

                // Only the centre is moved into the local frame; the new points are built around
                // it and each is mapped back with LocToGlob.
                cp = mx.GlobToLoc(cp);
                for (int i = 0; i <= n; i++)
                {
                    var alfa = i * pitch;
                    pontok[i] = new Vector3()
                    {
                        x = cp.X + r * Math.Cos(alfa),
                        y = cp.Y + r * Math.Sin(alfa),
                        z = 0.0
                    };
                    mx.LocToGlob(ref pontok[i]);
                }
            }
            else
            {
                // A start point at the centre means zero radius, so every point is the centre
                // itself.
                for (var i = 0; i < pontok.Length; ++i)
                {
                    pontok[i] = new Vector3() { x = cp.X, y = cp.Y, z = cp.Z };
                }
            }
            return pontok;
        }

        /// <summary>
        /// Simplifies one closed loop by merging consecutive lines with the same direction and
        /// consecutive arcs that share centre and radius. Returns null for an empty loop, for a
        /// single curve that is not an unbound arc, for any curve that is neither a Line nor an
        /// Arc, or when a run does not end within the inner step limit. A lone full circle is
        /// returned unchanged.
        /// </summary>
        internal static CurveArray OptPoly(CurveArray polygons)
        {
            var bIsCircle = polygons.Size == 1 && !polygons[0].IsBound && polygons[0] is Arc;
            var bIsOptimized = polygons.Size > 1;
            var doOptimize = bIsCircle | bIsOptimized;

            if (!doOptimize)
            {
                return null;
            }

            if (bIsCircle)
            {
                return polygons;
            }

            int cnt;
            var currarrr = new CurveArray();
            var retCurveArr = new CurveArray();
            foreach (Curve c in polygons)
            {
                retCurveArr.Append(c);
            }

            // The first curve is appended once more, so retCurveArr[i] stays valid when a run
            // reaches the last curve and its neighbour wraps around to the start.
            retCurveArr.Append(polygons[0]);
            cnt = polygons.Size;
            var n = 0;
            while (n < cnt)
            {
                Curve currCurve = null;
                Line currLine = retCurveArr[n] as Line;
                Arc currArc = retCurveArr[n] as Arc;
                if (currLine != null)
                {
                    currCurve = currLine;
                }
                else if (currArc != null)
                {
                    currCurve = currArc;
                }

                if (currCurve == null)
                {
                    return null;
                }
                XYZ currSp = currCurve.GetEndPoint(0);
                XYZ currEp = currCurve.GetEndPoint(1);

                double currRadius;
                XYZ currCenter;
                if (currArc != null)
                {
                    currCenter = currArc.Center;
                    currRadius = currArc.Radius;
                }
                else
                {
                    currCenter = null;
                    currRadius = 0;
                }
                var i = n + 1;
                var finished = false;
                // Each pass looks at the next curve i. A run ends by emitting one merged curve and
                // setting n to where the next run starts; after 1002 steps with no end, the method
                // returns null.
                for (var j = 0; j <= 1001; j++)
                {
                    Line nextLine = retCurveArr[i] as Line;
                    Arc nextArc = retCurveArr[i] as Arc;
                    Curve nextCurve = null;
                    if (nextLine != null)
                    {
                        nextCurve = nextLine;
                    }
                    else if (nextArc != null)
                    {
                        nextCurve = nextArc;
                    }

                    if (nextCurve == null)
                    {
                        return null;
                    }

                    // A switch between line and arc ends the current run, and the next curve
                    // starts a new run.
                    if (currLine != null && nextArc != null || currArc != null && nextLine != null)
                    {
                        //atugri
                        currarrr.Append(MergedCurve(currCurve, currSp, currEp));
                        n = i;
                        finished = true;
                        break;
                    }

                    i++;
                    if (currLine != null && nextLine != null)
                    {
                        XYZ currDir = currLine.Direction;
                        XYZ nextDir = nextLine.Direction;
                        // Lines with almost equal directions are merged by moving the run's end to
                        // the next line's end point.
                        if (currDir.IsAlmostEqualTo(nextDir))
                        {
                            //osszefutnak
                            currEp = nextCurve.GetEndPoint(1);
                        }
                        else
                        {
                            var newLine = Line.CreateBound(currSp, currEp);
                            currarrr.Append(newLine);
                            // i has already advanced, so i - 1 is the line that broke the run, and
                            // it becomes the start of the next run.
                            n = i - 1;
                            finished = true;
                            break;
                        }
                    }

                    if (currArc != null && nextArc != null)
                    {
                        var nextCenter = nextArc.Center;
                        var nextRadius = nextArc.Radius;
                        // Arcs with almost equal centres and radii within 1e-5 are merged the same
                        // way, keeping the first arc's normal.
                        if (currCenter.IsAlmostEqualTo(nextCenter) && Math.Abs(nextRadius - currRadius) < 1e-5)
                        {
                            //ugyanarr a centrumu es ugyanazon r-ui ivek
                            currEp = nextCurve.GetEndPoint(1);
                            // If the merged end returns to the start, the run is a whole circle,
                            // emitted as a 0 to 2π arc whose X axis points at the start.
                            if (currSp.IsAlmostEqualTo(currEp))
                            {
                                //ha iv vege = iv eleje, akkor teljes kor
                                var dirx = (currSp.Subtract(currCenter)).Normalize();
                                var diry = currArc.Normal.CrossProduct(dirx);
                                currarrr.Append(Arc.Create(currCenter, currRadius, 0.0, c_KetPi, dirx, diry));
                                n = i;
                                finished = true;
                                break;
                            }
                        }
                        else
                        {
                            //kulonbozo kozeppontu ivek - > az elso ese nem jo hanem uj iv megy a 2 kozott
                            var v1 = currSp.Subtract(currCenter);
                            var v2 = currEp.Subtract(currCenter);
                            // mp lies on the current circle along the bisector of the radius
                            // vectors to start and end, and serves as the interior point for
                            // Arc.Create.
                            var mp = v1.Add(v2).Normalize().Multiply(currRadius).Add(currCenter);
                            currarrr.Append(Arc.Create(currSp, currEp, mp));
                            n = i - 1;
                            finished = true;
                            break;
                        }
                    }

                    // Reaching the end of the loop closes the last run; setting n to i, which is
                    // at least cnt, also ends the outer loop.
                    if (i >= cnt)
                    {
                        currarrr.Append(MergedCurve(currCurve, currSp, currEp));
                        n = i;
                        finished = true;
                        break;
                    }
                }

                if (!finished)
                {
                    return null;
                }
            }
            return currarrr;
        }

        /// <summary>
        /// Returns the curve itself when the run ends at its own end point. Otherwise it returns a
        /// line from sp to ep, or an arc through sp and ep that passes through the original curve's
        /// end, which lies on the merged arc.
        /// </summary>
        private static Curve MergedCurve(Curve curve, XYZ sp, XYZ ep)
        {
            if (ep.IsAlmostEqualTo(curve.GetEndPoint(1)))
            {
                return curve;
            }
            return curve is Line ? (Curve)Line.CreateBound(sp, ep) : Arc.Create(sp, ep, curve.GetEndPoint(1));
        }

        /// <summary>
        /// Bound arcs, and full circles already aligned with global X and Y, are returned as they
        /// are. Other full circles are rotated about their own normal through the centre by the
        /// angle between their X direction and global X, which leaves the circle in place and
        /// changes only its local axes.
        /// </summary>
        private static Arc TransformArcToGlobalLocSystem(Arc arc)
        {
            var xdir = arc.XDirection;
            var ydir = arc.YDirection;

            if (arc.IsBound || xdir.IsAlmostEqualTo(XYZ.BasisX) && ydir.IsAlmostEqualTo(XYZ.BasisY))
            {
                return arc;
            }

            // An angle under 1e-5 counts as already aligned.
            var neg = xdir.AngleTo(XYZ.BasisX);
            if (Math.Abs(neg) < 1e-5)
            {
                return arc;
            }

            Transform trans = Transform.CreateRotationAtPoint(arc.Normal, neg, arc.Center);
            return arc.CreateTransformed(trans) as Arc;
        }

        /// <summary>
        /// Copies the curves into a new array, passing each arc through
        /// TransformArcToGlobalLocSystem and every other curve unchanged.
        /// </summary>
        private static CurveArray FixCircles(System.Collections.IEnumerable polygons)
        {
            var currarrr = new CurveArray();
            foreach (Curve c in polygons)
            {
                if (c is Arc arc)
                {
                    var newarc = TransformArcToGlobalLocSystem(arc);
                    currarrr.Append(newarc);
                }
                else
                {
                    currarrr.Append(c);
                }
            }
            return currarrr;
        }

        /// <summary>
        /// Loops that OptPoly rejects with null are left out, so the result can hold fewer loops
        /// than the input, and later loops shift to earlier positions.
        /// </summary>
        internal static CurveArrArray OptPoly(CurveArrArray polygons)
        {

            var optPolys = new CurveArrArray();
            foreach (var retPoly in from CurveArray polygon in polygons select OptPoly(polygon) into tmp where tmp != null select FixCircles(tmp))
            {

                optPolys.Append(retPoly);
            }

            return optPolys;
        }


    }
}
