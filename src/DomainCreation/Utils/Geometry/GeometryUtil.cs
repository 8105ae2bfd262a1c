/*
 * Provides plane and point helpers for projecting geometry and assembling curve loops, mostly as
 * extension methods on Revit's Plane and XYZ.
 */
using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Utils.Comparison;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitApiDLL.DomainCreation.Utils.Geometry;

public static class GeometryUtil
{
    public static XYZ ProjectPointOntoPlane(XYZ point, Plane plane)
    {
        // Plane.Project returns plane coordinates, and Map turns them back into a world point on
        // the plane.
        plane.Project(point, out var uv, out _);
        return Map(uv, plane);
    }

    public static XYZ ProjectVectorOntoPlane(XYZ vector, Plane plane)
    {
        // Removes the component along the normal, which leaves the in-plane part when Normal is a
        // unit vector.
        return vector - vector.DotProduct(plane.Normal) * plane.Normal;
    }

    public static double SignedDistanceTo(this Plane plane, XYZ point)
    {
        // The result is positive on the side the normal points to.
        return (point - plane.Origin).DotProduct(plane.Normal);
    }

    public static Plane TransformPlane(this Plane plane, Autodesk.Revit.DB.Transform t)
    {
        return Plane.CreateByOriginAndBasis(
            t.OfPoint(plane.Origin),
            t.OfVector(plane.XVec),
            t.OfVector(plane.YVec));
    }

    public static XYZ Map(UV uv, Plane p)
        => p.Origin + uv.U * p.XVec + uv.V * p.YVec;

    /// <summary>
    /// Intersects the line through point along vector with the plane. For example, with plane z =
    /// 0, point (0,0,5) and vector (0,0,-1), projection is -1, distance is -5/-1 = 5, and the
    /// result is (0,0,0). A vector parallel to the plane within 1e-10 throws.
    /// </summary>
    public static XYZ ProjectPointAlongVector(this XYZ point, Plane plane, XYZ vector)
    {
        double projection = plane.Normal.DotProduct(vector);
        if (Numerical.IsZero(projection))
            throw new InvalidOperationException("Cannot project contour: projection direction is parallel to the target plane.");

        double distance = plane.Normal.DotProduct(plane.Origin - point) / projection;
        return point + distance * vector;
    }

    public static XYZ ProjectVerticallyToXYPlane(this XYZ point)
    {
        return new XYZ(point.X, point.Y, 0);
    }


    /// <summary>
    /// Curves are appended in enumeration order, so callers pass them already ordered end to start.
    /// </summary>
    public static CurveLoop ToCurveLoop(this IEnumerable<Curve> curves)
    {
        CurveLoop loop = new CurveLoop();

        foreach (var c in curves)
        {
            loop.Append(c);
        }

        return loop;
    }



}
