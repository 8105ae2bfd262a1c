/*
 * Rebuilds Revit curve collections as new arrays and leaves the input untouched. ProjectOnXY
 * flattens every curve to the height Elevation and scales it by Mult. The Multiply overloads scale
 * curves about the origin and keep their Z. Both turn arcs into straight chords from Tessellate
 * whenever they cannot rebuild the arc directly, so one input arc can become many lines. The
 * CurveArrArray form of Multiply runs the CurveArray form once per loop. The last two helpers
 * apply a Transform to each curve of a list and return a new list in the same order.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;

namespace RevitApiDLL
{
    public static class RevitCurveArrArrayExtension
    {
        /// <summary>
        /// Shared log channel for this class; ProjectOnXY writes a warning to it when it drops a
        /// curve, and Multiply writes to it when a three-point arc fails.
        /// </summary>
        public static Logger Log = Logger.GetChannel("RevitCurveArrArrExt.", eLogLevel.Debug);

        /// <summary>
        /// Each output loop matches the input loop at the same index. A point (x, y, z) becomes
        /// (x·Mult, y·Mult, Elevation·Mult), so Elevation is scaled too: with Elevation 3 and Mult
        /// 2, every output Z is 6.
        /// </summary>
        public static CurveArrArray ProjectOnXY(this CurveArrArray original, double Mult = 1.0, bool TesselateIfArc = true, double Elevation = 0.0)
        {
            CurveArrArray nua = new CurveArrArray();

            foreach (CurveArray ca in original)
            {
                CurveArray nuca = new CurveArray();
                foreach (Curve c in ca)
                {
                    XYZ xyz1;
                    XYZ xyz2;
                    XYZ pp1 = null;
                    XYZ pp2;

                    if (c is Autodesk.Revit.DB.Arc)
                    {
                        Arc a = c as Arc;

                        if (TesselateIfArc)
                        {
                            // Tessellate gives an ordered list of points along the arc. n points
                            // give n−1 chords, each from one point to the next.
                            IList<XYZ> points2 = a.Tessellate();

                            for (int i = 0; i < points2.Count - 1; i++)
                            {
                                xyz1 = points2[i];
                                xyz2 = points2[i + 1];
                                pp1 = new XYZ(xyz1.X, xyz1.Y, Elevation).Multiply(Mult);
                                pp2 = new XYZ(xyz2.X, xyz2.Y, Elevation).Multiply(Mult);
                                Line l = Line.CreateBound(pp1, pp2);

                                nuca.Append(l);
                            }
                            continue;
                        }

                        // A closed arc is a whole circle. A horizontal one (normal along +Z or −Z)
                        // is rebuilt as arcs around the projected centre. A tilted one is
                        // tessellated, because its flattened shape is not a circle.
                        if (a.IsClosed)
                        {
                            //bug 
                            //Suppose closed Arc!!!
                            //Ha csak egy görbe a curveloop
                            //akkor nem lesz jó a wallfoundation.create profilelist
                            //hibátot dob, hiszen max összekapcsolódó sikokból álló listát vár
                            //ezt felismerve generáljunk n darad kört
                            //proof ita.axls

                            if (a.Normal.IsAlmostEqualTo(XYZ.BasisZ) || a.Normal.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
                            {
                                XYZ center = new XYZ(a.Center.X, a.Center.Y, Elevation).Multiply(Mult);

                                // With N = 2, dalfa is π. The loop appends the arc 0→π, then the
                                // arc π→2π, and stops when alfa reaches 2π, so the circle becomes
                                // exactly two half-circles.
                                int N = 2;
                                double dalfa = 2 * Math.PI / N;
                                double alfa = 0.0;
                                while (alfa < (2 * Math.PI))
                                {
                                    double alfa2 = alfa + dalfa;
                                    if (alfa2 > (2 * Math.PI)) alfa2 = 2 * Math.PI;
                                    nuca.Append(Arc.Create(center, a.Radius * Mult, alfa, alfa2, a.XDirection, a.YDirection));
                                    alfa += dalfa;
                                }
                            }
                            else
                            {
                                IList<XYZ> points2 = a.Tessellate();

                                for (int i = 0; i < points2.Count - 1; i++)
                                {
                                    xyz1 = points2[i];
                                    xyz2 = points2[i + 1];
                                    pp1 = new XYZ(xyz1.X, xyz1.Y, Elevation).Multiply(Mult);
                                    pp2 = new XYZ(xyz2.X, xyz2.Y, Elevation).Multiply(Mult);
                                    Line l = Line.CreateBound(pp1, pp2);

                                    nuca.Append(l);
                                }
                            }
                            continue;
                        }


                        // A bound horizontal arc keeps its shape when flattened. It is rebuilt
                        // through its two projected ends and its projected midpoint. Any other arc
                        // that reaches this point falls through to tessellation below.
                        if (a.IsBound)
                        {
                            if (a.Normal.IsAlmostEqualTo(XYZ.BasisZ) || a.Normal.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
                            {
                                xyz1 = c.GetEndPoint(0);
                                xyz2 = c.GetEndPoint(1);
                                pp1 = new XYZ(xyz1.X, xyz1.Y, Elevation).Multiply(Mult);
                                pp2 = new XYZ(xyz2.X, xyz2.Y, Elevation).Multiply(Mult);

                                // The parameter 0.5 is normalized, so this is the midpoint of the
                                // arc. It fixes which side the three-point arc bulges toward.
                                XYZ pp3 = c.Evaluate(0.5, true);
                                pp3 = new XYZ(pp3.X, pp3.Y, Elevation).Multiply(Mult);

                                nuca.Append(Arc.Create(pp1, pp2, pp3));
                                continue;
                            }
                        }

                        // Reached by tilted bound arcs and by arcs that are neither closed nor
                        // bound.
                        IList<XYZ> points3 = a.Tessellate();

                        for (int i = 0; i < points3.Count - 1; i++)
                        {
                            xyz1 = points3[i];
                            xyz2 = points3[i + 1];
                            pp1 = new XYZ(xyz1.X, xyz1.Y, Elevation).Multiply(Mult);
                            pp2 = new XYZ(xyz2.X, xyz2.Y, Elevation).Multiply(Mult);
                            Line l = Line.CreateBound(pp1, pp2);

                            nuca.Append(l);
                        }
                        continue;
                    }


                    // Line.CreateBound throws when the two ends are too close. A vertical line
                    // flattens to a single point, and that exception is not caught here, so it
                    // leaves the method.
                    if (c is Autodesk.Revit.DB.Line)
                    {
                        //Normal line ->
                        xyz1 = c.GetEndPoint(0);
                        xyz2 = c.GetEndPoint(1);
                        pp1 = new XYZ(xyz1.X, xyz1.Y, Elevation).Multiply(Mult);
                        pp2 = new XYZ(xyz2.X, xyz2.Y, Elevation).Multiply(Mult);

                        Line l = Line.CreateBound(pp1, pp2);

                        nuca.Append(l);

                        continue;
                    }


                    // Any other curve type is replaced by chords. If tessellation or a chord
                    // fails, the warning is logged and the whole curve is dropped, which can leave
                    // a gap in the loop.
                    try
                    {
                        IList<XYZ> points2 = c.Tessellate();

                        for (int i = 0; i < points2.Count - 1; i++)
                        {
                            xyz1 = points2[i];
                            xyz2 = points2[i + 1];
                            pp1 = new XYZ(xyz1.X, xyz1.Y, Elevation).Multiply(Mult);
                            pp2 = new XYZ(xyz2.X, xyz2.Y, Elevation).Multiply(Mult);
                            Line l = Line.CreateBound(pp1, pp2);

                            nuca.Append(l);
                        }
                    }
                    catch (Exception exc)
                    {
                        Log.Warning($"Not supported curve type:{c.GetType()} Exception:{exc}");
                    }
                }

                // The loop is appended even when it is empty, so the output keeps one array per
                // input array.
                nua.Append(nuca);
            }

            return nua;
        }

        /// <summary>
        /// Scales each Line and Arc about the origin by Mult without projecting it. Any other curve
        /// type throws NotSupportedException, and no partial result is returned.
        /// </summary>
        public static CurveArray Multiply(this CurveArray original, double Mult = 1.0, bool TesselateIfArc = true)
        {
            CurveArray curves = new CurveArray();

            XYZ pp;
            XYZ pp2;
            XYZ lastArcNormal = null;

            foreach (Curve c in original)
            {
                if (c is Autodesk.Revit.DB.Arc)
                {
                    Arc a = c as Arc;

                    // The reference normal comes from the first arc only and never changes. Every
                    // later arc is compared against that first arc's normal, in either direction.
                    if (lastArcNormal == null) lastArcNormal = a.Normal;

                    // An arc is tessellated when TesselateIfArc is set, which is the default. It
                    // is also tessellated when its plane is not parallel to the first arc's plane,
                    // or when it is neither closed nor bound.
                    bool sameNormal = a.Normal.IsAlmostEqualTo(lastArcNormal) || a.Normal.IsAlmostEqualTo(lastArcNormal.Negate());

                    //createsolid nemtud kezelni forgatott íveket (hiba)
                    //tesszellálunk, h helyesen szerepeljenek a kapott görbetömbben
                    if (TesselateIfArc || !sameNormal || (!a.IsClosed && !a.IsBound))
                    {
                        IList<XYZ> points2 = a.Tessellate();

                        for (int i = 0; i < points2.Count - 1; i++)
                        {
                            XYZ start = points2[i];
                            XYZ end = points2[i + 1];

                            pp = start.Multiply(Mult);
                            pp2 = end.Multiply(Mult);

                            Line l = Line.CreateBound(pp, pp2);

                            curves.Append(l);
                        }
                        continue;
                    }

                    if (a.IsClosed)
                    {
                        pp = a.Center.Multiply(Mult);
                        // With N = 1, dalfa is 2π. The loop appends one arc from 0 to 2π and then
                        // stops, so a closed arc stays one full circle with its radius scaled.
                        int N = 1;
                        double dalfa = 2 * Math.PI / N;

                        double alfa = 0.0;
                        while (alfa < (2 * Math.PI))
                        {
                            double alfa2 = alfa + dalfa;
                            if (alfa2 > (2 * Math.PI)) alfa2 = 2 * Math.PI;
                            curves.Append(Autodesk.Revit.DB.Arc.Create(pp, a.Radius * Mult, alfa, alfa2, a.XDirection, a.YDirection));
                            alfa += dalfa;
                        }
                        continue;
                    }

                    // A bound arc is rebuilt through its scaled ends and midpoint. If Arc.Create
                    // throws, the error is logged and that arc is left out of the result.
                    pp = c.GetEndPoint(0).Multiply(Mult);
                    pp2 = c.GetEndPoint(1).Multiply(Mult);
                    XYZ pp3 = c.Evaluate(0.5, true);
                    pp3 = pp3.Multiply(Mult);
                    try
                    {
                        curves.Append(Autodesk.Revit.DB.Arc.Create(pp, pp2, pp3));
                    }
                    catch (Exception exc)
                    {
                        Log.Exception($"Problem create arc by three points: {pp}, {pp2}, {pp3}", exc);
                    }
                    continue;
                }

                if (c is Autodesk.Revit.DB.Line)
                {
                    //Normal line ->
                    pp = c.GetEndPoint(0);
                    pp2 = c.GetEndPoint(1);

                    XYZ start = pp.Multiply(Mult);
                    XYZ end = pp2.Multiply(Mult);

                    Line l = Line.CreateBound(start, end);
                    curves.Append(l);
                    continue;

                }


                throw new NotSupportedException("Line and Arc curve are supported only. Curve:" + c.GetType() + "");
            }
            return curves;
        }

        /// <summary>
        /// Produces one scaled loop per input loop, in order. An unsupported curve type in any loop
        /// throws out of the whole call.
        /// </summary>
        public static CurveArrArray Multiply(this CurveArrArray original, double Mult = 1.0, bool TesselateIfArc = true)
        {
            CurveArrArray nua = new CurveArrArray();

            foreach (CurveArray ca in original)
            {
                nua.Append(ca.Multiply(Mult, TesselateIfArc));
            }

            return nua;
        }

        public static IList<Curve> Convert_MeterToFeet(this IList<Curve> curves)
        {
            // Starts from the identity and applies the Convert_MeterToFeet Transform extension,
            // then applies the resulting transform to each curve.
            Transform identity = Transform.Identity.Convert_MeterToFeet();
            return curves.CreateTransformed(identity);
        }

        /// <summary>
        /// Returns a new list in the input order, with one CreateTransformed result per curve.
        /// </summary>
        public static IList<Curve> CreateTransformed(this IList<Curve> curves, Transform transform)
        {
            List<Curve> transformed = new List<Curve>();
            foreach (var curve in curves)
            {
                transformed.Add(curve.CreateTransformed(transform));
            }
            return transformed;
        }
    }
}
