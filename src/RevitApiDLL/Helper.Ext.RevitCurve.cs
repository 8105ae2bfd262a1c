/*
 * Converts Revit curves into other forms: point arrays, unit-scaled copies, curve loops,
 * projections onto a plane, binary records and debug log lines. Lines and arcs get dedicated
 * handling throughout. Other curve types raise an exception when converted to points or projected,
 * are written as a tessellated record, or are logged by type name only. The array and single-curve
 * stream writers copy into a list and call the IList<Curve> overload, so the binary layout is
 * defined in one method. The remaining helpers build a sample extrusion and sweep in a family
 * document and put a form into a new subcategory with a material.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RevitApiDLL
{
    public static class RevitCurveExtension
    {
        /// <summary>
        /// Logger channel at Info level kept on the class; the LogCurve methods log through the
        /// Logger passed to them instead.
        /// </summary>
        public static Logger Log = Logger.GetChannel(@"RevitCurveExt.",eLogLevel.Info);
        /// <summary>
        /// Returns the curve as an ordered point list. For an arc, the loop takes tessellation
        /// points 0 to Count-2 and adds the final point only on the last pass, so each tessellation
        /// point appears once: with 5 points, i runs 0..3 and point 4 is added at i = 3. With fewer
        /// than two tessellation points the loop does not run and the array is empty. A line yields
        /// exactly its two endpoints.
        /// </summary>
        public static Vector3[] ToVector3A(this Curve curve)
        {
           

            var vector3S = new List<Vector3>();

            if (curve is Arc arc)
            {
                var tess = arc.Tessellate();

                for (int i = 0; i < tess.Count - 1; i++)
                {
                    var p = tess[i].ToVector3();
                    vector3S.Add(p);

                    if (i == tess.Count - 2)
                    {
                        var pe = tess[i + 1].ToVector3();
                        vector3S.Add(pe);
                    }
                }
            }
            else if (curve is Line line)
            {
                var start = line.GetEndPoint(0).ToVector3();
                var end = line.GetEndPoint(1).ToVector3();

                vector3S.Add(start);
                vector3S.Add(end);
            }
            else
            {
                // Any other curve type, such as a spline or ellipse, is rejected rather than
                // tessellated.
                throw new NotSupportedException("Line and Arc are supported. curve:" + curve.GetType());
            }

            return vector3S.ToArray();
        }

        /// <summary>
        /// Multiplies the three basis vectors of a zero-origin transform by the meter-to-feet
        /// factor, so every coordinate is scaled about the global origin. The input is left
        /// unchanged and the scaled copy comes from CreateTransformed.
        /// </summary>
        public static Curve Convert_MeterToFeet(this Curve curve)
        {
            Transform transform = Transform.Identity;
            transform.BasisX *= RevitExtensionClass.cMeterToFeet;
            transform.BasisY *= RevitExtensionClass.cMeterToFeet;
            transform.BasisZ *= RevitExtensionClass.cMeterToFeet;
            return curve.CreateTransformed(transform);
        }

        /// <summary>
        /// Appends the array's curves to a new CurveLoop in array order. CurveLoop.Append requires
        /// each curve to connect to the one before it, so the array must already be ordered end to
        /// start.
        /// </summary>
        public static CurveLoop AxisVM_AsCurveLoop(this CurveArray curveArray)
        {
            CurveLoop curveLoop = new CurveLoop();
            foreach (Curve curve in curveArray)
            {
                curveLoop.Append(curve);
            }
            return curveLoop;
        }

        /// <summary>
        /// Builds one loop per inner array through the single-array method, keeping the outer
        /// order; an empty outer array yields an empty list.
        /// </summary>
        public static IList<CurveLoop> AxisVM_AsCurveLoops(this CurveArrArray curveArrArray)
        {
            List<CurveLoop> list = new List<CurveLoop>();
            foreach (CurveArray curveArray in curveArrArray)
            {
                list.Add(AxisVM_AsCurveLoop(curveArray));
            }
            return list;
        }

        /// <summary>
        /// Projects a line or arc orthogonally onto the plane, then scales the result about the
        /// global origin by mult. Each point moves along the normal by its signed distance n·P −
        /// n·O. With normal (0,0,1) and origin (0,0,2), point (1,1,5) is 5 − 2 = 3 above the plane
        /// and lands at (1,1,2); with mult 2 it becomes (2,2,4).
        /// </summary>
        public static Curve ProjectToPlane(this Curve curve, Plane plane, double mult = 1.0)
        {
            XYZ normal = plane.Normal;
            // n·O is the plane's offset along its normal. It is computed once and subtracted in
            // every point projection below.
            double scalarProjectionOfPlaneOriginOntoNormal = normal.DotProduct(plane.Origin);

            if (curve is Line line)
            {
                XYZ XYZStart = line.GetEndPoint(0);
                XYZ XYZEnd = line.GetEndPoint(1);
                XYZ start = XYZStart - normal * (normal.DotProduct(XYZStart) - scalarProjectionOfPlaneOriginOntoNormal);
                XYZ end = XYZEnd - normal * (normal.DotProduct(XYZEnd) - scalarProjectionOfPlaneOriginOntoNormal);
                return Line.CreateBound(start.Multiply(mult), end.Multiply(mult));
            }
            else if (curve is Arc arc)
            {
                if (arc.IsBound)
                {
                    XYZ XYZStart = arc.GetEndPoint(0);
                    XYZ start = XYZStart - normal * (normal.DotProduct(XYZStart) - scalarProjectionOfPlaneOriginOntoNormal);

                    XYZ XYZEnd = arc.GetEndPoint(1);
                    XYZ end = XYZEnd - normal * (normal.DotProduct(XYZEnd) - scalarProjectionOfPlaneOriginOntoNormal);

                    // Normalized parameter 0.5 is the arc's midpoint. It is passed as the third
                    // point so the three-point Arc.Create rebuilds the arc on the same side
                    // between the projected ends.
                    XYZ XYZMid = arc.Evaluate(0.5, true);
                    XYZ mid = XYZMid - normal * (normal.DotProduct(XYZMid) - scalarProjectionOfPlaneOriginOntoNormal);

                    // If the projected ends lie within 0.001 of each other, the three-point
                    // overload cannot build the arc. The curve is instead rebuilt as a full 0 to
                    // 2π circle in the plane's X and Y axes.
                    if (start.DistanceTo(end) < 0.001)
                    {
                        //Draw new circle.

                        var XYZCircleCenter = arc.Center;
                        var circleCenter = XYZCircleCenter - normal * (normal.DotProduct(XYZCircleCenter) - scalarProjectionOfPlaneOriginOntoNormal);

                        // The radius is measured after projection, from projected start to
                        // projected center, then scaled.
                        double r = start.DistanceTo(circleCenter) * mult;
                        return Arc.Create(circleCenter.Multiply(mult),
                                          r,
                                          0,
                                          2 * Math.PI,
                                          plane.XVec,
                                          plane.YVec);
                    }
                    return Arc.Create(start.Multiply(mult), end.Multiply(mult), mid.Multiply(mult));
                }

                // An unbound arc is a full circle. It is rebuilt around the projected center with
                // the original radius, not a radius measured after projection.
                XYZ XYZCenter = arc.Center;
                XYZ center = XYZCenter - normal * (normal.DotProduct(XYZCenter) - scalarProjectionOfPlaneOriginOntoNormal);

                double radius = arc.Radius * mult;
                return Arc.Create(center.Multiply(mult),
                                                  radius,
                                                  0,
                                                  2 * Math.PI,
                                                  plane.XVec,
                                                  plane.YVec);
            }
            else
            {
                throw new NotImplementedException("Only Line and Arc curve are handled!");
            }
        }

        /// <summary>
        /// Writes the curve count, then one record per curve led by a LineType byte and the curve's
        /// hash code. A line adds start and end. An arc adds center, start, end, normal and radius.
        /// Any other curve adds a tessellation point count and that many points. Positions and
        /// radius pass through AsMeter; the arc normal is a direction and is written as is. A
        /// reader must branch on the type byte, because record length differs by type.
        /// </summary>
        public static void WriteToStream(this IList<Curve> curves, BinaryWriter writer, string prefix)
        {

            // Write all curve
            int curveCount = curves.Count();

            writer.WriteInt32(curveCount, prefix, "curvesCount");

            // Write all curve
            int curveId = 0;
            foreach (Curve curve in curves)
            {
                // Each field's label is built from the caller's prefix, the curve's runtime type
                // name and curveId, and goes to the writer helpers with the value.
                string prefix2 = prefix + $"{curve.GetType().Name}[{curveId}]";
                if (curve is Line line)
                {
                    writer.WriteByte((byte)LineType.Linear, prefix2, "LineType.Linear");
                    writer.WriteInt32(curve.GetHashCode(), prefix2, "HashCode");
                    RevitXYZExtension.WriteXYZ(writer, curve.GetEndPoint(0).AsMeter(), prefix2, "Start");
                    RevitXYZExtension.WriteXYZ(writer, curve.GetEndPoint(1).AsMeter(), prefix2, "End");

                    continue;
                }

                if (curve is Arc arc)
                {
                    writer.WriteByte((byte)LineType.Circular, prefix2, "LineType.Circular");
                    writer.WriteInt32(curve.GetHashCode(), prefix2, "HashCode");
                    RevitXYZExtension.WriteXYZ(writer, arc.Center.AsMeter(), prefix2, "Center");

                    {
                        // A bound arc writes its own endpoints. An unbound one has no endpoints,
                        // so the first and last tessellation points are written in their place,
                        // keeping the arc record the same length either way.
                        if (arc.IsBound)
                        {
                            RevitXYZExtension.WriteXYZ(writer, arc.GetEndPoint(0).AsMeter(), prefix2, "Start");
                            RevitXYZExtension.WriteXYZ(writer, arc.GetEndPoint(1).AsMeter(), prefix2, "End");
                        }
                        else
                        {
                            var p = arc.Tessellate();

                            RevitXYZExtension.WriteXYZ(writer, p[0].AsMeter(), prefix2, "Start");
                            RevitXYZExtension.WriteXYZ(writer, p[p.Count-1].AsMeter(), prefix2, "End");
                        }
                    }

                    RevitXYZExtension.WriteXYZ(writer, arc.Normal, prefix2, "Normal");
                    writer.WriteDouble(arc.Radius.AsMeter(), prefix2, "Radius");

                    continue;
                }

                // Fallback for any curve that is neither Line nor Arc.
                writer.WriteByte((byte)LineType.Other, prefix2, "LineType.Other");
                writer.WriteInt32(curve.GetHashCode(), prefix2, "HashCode");

                {

                    IList<XYZ> tess = curve.Tessellate();

                    int tessCount = tess.Count();
                    writer.WriteInt32(tessCount, prefix2, "tessellateCount");

                    // Write all tessellation points
                    for (int i = 0; tessCount > i; i++)
                    {
                        RevitXYZExtension.WriteXYZ(writer, tess[i].AsMeter(), prefix2, $"P[{i}]");
                    }
                }
            }
        }

        /// <summary>
        /// Copies the array into a list and delegates, producing the same layout as the list
        /// overload.
        /// </summary>
        [Obsolete("JDX use: curves.ToList().WriteToStream(writer, prefix);")]
        public static void WriteToStream(this CurveArray curves, BinaryWriter writer, string prefix)
        {
            List<Curve> curveList = new List<Curve>();
            foreach (Curve curve in curves)
            {
                curveList.Add(curve);
            }
            curveList.WriteToStream(writer, prefix);
        }

        /// <summary>
        /// A single curve is written as a one-element list, so the stream still begins with a
        /// count, here 1.
        /// </summary>
        public static void WriteToStream(this Curve curve, BinaryWriter writer, string prefix)
        {
            List<Curve> curveList = new List<Curve>();
            curveList.Add(curve);
            curveList.WriteToStream(writer, prefix);
        }

        /// <summary>
        /// In a family document, builds a 10 by 10 square profile at z = 0 from four lines and
        /// extrudes it 10 units on the given sketch plane. The result is then moved 16 units along
        /// negative X. It throws if the document is not a family document or creation returns null.
        /// Like any Revit model change, it needs an open transaction.
        /// </summary>
        public static Extrusion Test_CreateExtrusion(this Document document, SketchPlane sketchPlane)
        {
            Extrusion extrusion = null;
            if (document.IsFamilyDocument)
            {
                CurveArrArray curveArrArray = new CurveArrArray();
                CurveArray curveArray = new CurveArray();
                CurveArray curveArray2 = new CurveArray();
                CurveArray curveArray3 = new CurveArray();
                XYZ p = XYZ.Zero;
                XYZ p2 = new XYZ(10.0, 0.0, 0.0);
                XYZ p3 = new XYZ(10.0, 10.0, 0.0);
                XYZ p4 = new XYZ(0.0, 10.0, 0.0);
                Line line = Line.CreateBound(p, p2);
                Line line2 = Line.CreateBound(p2, p3);
                Line line3 = Line.CreateBound(p3, p4);
                Line line4 = Line.CreateBound(p4, p);
                curveArray.Append(line);
                curveArray.Append(line2);
                curveArray.Append(line3);
                curveArray.Append(line4);
                curveArrArray.Append(curveArray);
                extrusion = document.FamilyCreate.NewExtrusion(isSolid: true, curveArrArray, sketchPlane, 10.0);
                if (extrusion != null)
                {
                    XYZ translation = new XYZ(-16.0, 0.0, 0.0);
                    ElementTransformUtils.MoveElement(document, extrusion.Id, translation);
                    return extrusion;
                }
                throw new Exception("Create new Extrusion failed.");
            }
            throw new Exception("Please open a Family document before invoking this command.");
        }

        /// <summary>
        /// Builds a closed profile from two arcs and sweeps it along a single line from (10,0,0) to
        /// (0,10,0) on the given sketch plane, with the profile placed at the path start. The sweep
        /// is then moved 11 units along X. It throws under the same two conditions as the extrusion
        /// helper.
        /// </summary>
        public static Sweep Test_CreateSweep(this Document document, SketchPlane sketchPlane)
        {
            Sweep sweep = null;
            if (document.IsFamilyDocument)
            {
                CurveArrArray curveArrArray = new CurveArrArray();
                CurveArray curveArray = new CurveArray();
                XYZ p = new XYZ(0.0, 0.0, 0.0);
                XYZ p2 = new XYZ(2.0, 0.0, 0.0);
                XYZ p3 = new XYZ(1.0, 1.0, 0.0);
                curveArray.Append(Arc.Create(p2, 1.0, 0.0, Math.PI, XYZ.BasisX, XYZ.BasisY));
                curveArray.Append(Arc.Create(p, p3, p2));
                curveArrArray.Append(curveArray);
                SweepProfile sweepProfile = document.Application.Create.NewCurveLoopsProfile(curveArrArray);
                XYZ p4 = new XYZ(10.0, 0.0, 0.0);
                XYZ p5 = new XYZ(0.0, 10.0, 0.0);
                Curve item = Line.CreateBound(p4, p5);
                CurveArray curveArray2 = new CurveArray();
                curveArray2.Append(item);
                sweep = document.FamilyCreate.NewSweep(isSolid: true, curveArray2, sketchPlane, sweepProfile, 0, ProfilePlaneLocation.Start);
                if (sweep != null)
                {
                    XYZ translation = new XYZ(11.0, 0.0, 0.0);
                    ElementTransformUtils.MoveElement(document, sweep.Id, translation);
                    return sweep;
                }
                throw new Exception("Failed to create a new Sweep.");
            }
            throw new Exception("Please open a Family document before invoking this command.");
        }

        /// <summary>
        /// Creates a subcategory named "NewSubCat" under the family's category and a new material,
        /// sets that material on the subcategory, and assigns the subcategory to the given form.
        /// The document must be a family document, since OwnerFamily is read.
        /// </summary>
        public static void Test_AssignSubCategory(this Document document, GenericForm extrusion)
        {
            Category category = document.OwnerFamily.FamilyCategory;
            Category category2 = document.Settings.Categories.NewSubcategory(category, "NewSubCat");
            ElementId typeId = Material.Create(document, "Wood Material");
            category2.Material = (document.GetElement(typeId) as Material);
            extrusion.Subcategory = category2;
        }
        /// <summary>
        /// Copies the array into a list by index and delegates to the list overload.
        /// </summary>
        public static void LogCurve(this Logger Log, CurveArray curveArray, string prefix = null)
        {
            List<Curve> list = new List<Curve>();
            for (int i = 0; i < curveArray.Size; i++)
            {
                list.Add(curveArray[i]);
            }
            LogCurve(Log, list, prefix);
        }

        /// <summary>
        /// Enumerates the loop into a list with LINQ and delegates.
        /// </summary>
        public static void LogCurve(this Logger Log, CurveLoop curves, string prefix = null)
        {
            LogCurve(Log, curves.ToList(), prefix);
        }

        /// <summary>
        /// Logs one Debug line per curve. A null or blank prefix adds nothing; otherwise the
        /// trimmed prefix and a dot lead each line, so " wall " gives "wall.Line(...)". Arcs also
        /// show center, normal and radius, plus endpoints when bound.
        /// </summary>
        public static void LogCurve(this Logger Log, IList<Curve> curves, string prefix = null)
        {
            if (prefix == null || prefix.Trim().Length == 0)
            {
                prefix = "";
            }
            else
            {
                prefix = prefix.Trim() + ".";
            }

            for (int index = 0; index < curves.Count; index++)
            {
                Curve curve = curves[index];

                if (curve is Line line)
                {
                    Log.Debug($"{prefix}{curve.GetType().Name}({line.GetEndPoint(0)} -> {line.GetEndPoint(1)})");
                }
                else if (curve is Arc arc)
                {
                    if (arc.IsBound)
                    {
                        Log.Debug($"{prefix}{curve.GetType().Name}(Center:{arc.Center} Normal:{arc.Normal}, R={arc.Radius}) ({arc.GetEndPoint(0)} -> {arc.GetEndPoint(1)})");
                    }
                    else
                    {
                        Log.Debug($"{prefix}{curve.GetType().Name}(Center:{arc.Center} Normal:{arc.Normal}, R={arc.Radius})");
                    }
                }
                else
                {
                    // Other curve types print their type name, with endpoints only when the curve
                    // is bound.
                    Log.Debug($"{prefix}{curve.GetType().Name}" + (curve.IsBound ? $"({curve.GetEndPoint(0)} -> {curve.GetEndPoint(1)})" : ""));
                }
            }
        }
    }
}
