/*
 * Projects each curve of a CurveArray onto a plane through the Curve.ProjectToPlane extension and
 * collects the results in order. An arc whose plane is more than about 8° from the target plane is
 * first split into tessellated chords. Curve types other than Line and Arc throw.
 */
using Autodesk.Revit.DB;
using System;

namespace RevitApiDLL
{
    public static class RevitCurveArrayExtension
    {
        public static CurveArray ProjectToPlane(this CurveArray curveArray, Plane plane, double mult = 1.0)
        {
            CurveArray finalCurves = new CurveArray();

            foreach (Curve c in curveArray)
            {
                if (c is Line) //Ha Line, akkor egybõl hozzáadjuk
                {
                    finalCurves.Append(c.ProjectToPlane(plane, mult));

                    continue;
                }
                if (c is Arc)
                {
                    Arc ar = c as Arc;
                    // |dot| below 0.99 means the arc's normal leans away from the plane normal.
                    // For example, an arc with a Z normal onto a plane with a Z normal gives 1 and
                    // is projected whole. A vertical arc gives 0 and becomes chords.
                    if ((Math.Abs(ar.Normal.DotProduct(plane.Normal)) < 0.99))
                    {
                        XYZ point = null;
                        // point holds the previous tessellation point. The first pass only stores
                        // it, so n points give n−1 projected chords.
                        foreach (XYZ pt in ar.Tessellate())
                        {
                            if (point != null)
                            {
                                finalCurves.Append(Line.CreateBound(point, pt).ProjectToPlane(plane, mult));
                            }

                            point = pt;
                        }
                    }
                    else
                    {
                        finalCurves.Append(c.ProjectToPlane(plane, mult));
                    }
                    continue;
                }


                throw new System.NotSupportedException("ProjectToPlane Curve:" + c.GetType().FullName);
            }

            return finalCurves;
        }

        public static Logger Log = Logger.GetChannel("RevitCurveArrExt.", eLogLevel.Info);
    }
}
