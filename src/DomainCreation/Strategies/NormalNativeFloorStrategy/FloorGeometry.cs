using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Data;
using RevitApiDLL.DomainCreation.Data.ContourSegment;
using RevitApiDLL.DomainCreation.Exceptions;
using RevitApiDLL.DomainCreation.Utils.Comparison;
using RevitApiDLL.DomainCreation.Utils.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitApiDLL.DomainCreation.Strategies.NormalNativeFloorStrategy;

/// <summary>
/// All the geometric quantities the Revit API <c>Floor.Create</c> constructor needs, derived
/// from the AXIS-VM floor data.
/// </summary>
public sealed record FloorGeometry
{
    public List<CurveLoop> HorizontalProfile { get; }
    public double SlopeRatio { get; }
    public Line? SlopeArrow { get; }
    public XYZ PlacementOrigin { get; }

    public FloorGeometry(
        List<CurveLoop> horizontalProfile,
        double slopeRatio,
        Line? slopeArrow,
        XYZ placementOrigin)
    {
        HorizontalProfile = horizontalProfile;
        SlopeRatio = slopeRatio;
        SlopeArrow = slopeArrow;
        PlacementOrigin = placementOrigin;
    }
}

/// <summary>
/// Converts the local frame of a sloped, non-vertical floor into a horizontal profile, a slope
/// arrow, a slope ratio and a vertically shifted origin. Every contour is projected onto the global
/// XY plane at Z = 0.
/// </summary>
public class FloorGeometryResolver : IFloorGeometryResolver
{
    public FloorGeometry Resolve(DomainData data)
    {
        Transform localCoordSys = data.LocalCoordinateSystem;

        Plane midsurfacePlane = Plane.CreateByOriginAndBasis(localCoordSys.Origin, localCoordSys.BasisX, localCoordSys.BasisY);
        Plane globXYPlane = Plane.CreateByOriginAndBasis(XYZ.Zero, XYZ.BasisX, XYZ.BasisY);
        // ^^^^^^ I just project every curve onto this XY plane,
        // because the projectPlane != null option can only project in a planes
        // 1.0f minimum distance, point snapping and everything else breaks everything
        // https://forums.autodesk.com/t5/revit-api-forum/curveloop-free-vertices-and-snapping-issue/m-p/14163789
        // Why does this solve the issues, I don't understand, but in this form it actually works
        // Otherwise, it is impossible to add holes to walls, floors, etc


        var boundaryCurveLoop =
            data.BoundaryContour
            .SelectMany(s => s.ToOrthogonalProjection(midsurfacePlane, globXYPlane))
            .ToCurveLoop();

        // Each hole contour becomes its own loop, kept in input order.
        var holeCurveLoops = data.HoleContours.Select(hole =>
        {
            return hole
                .SelectMany(s => s.ToOrthogonalProjection(midsurfacePlane, globXYPlane));

        }).Select(x => x.ToCurveLoop())
        .ToList();

        // The boundary loop sits at index 0, with the hole loops after it.
        var horizontalProfile = holeCurveLoops.Prepend(boundaryCurveLoop).ToList();

        // The critical section where we are parsing a floor SlopeDefinitionLine (which in AXISvm is the projected, 
        // orthogonal representation of the floor local long and short axis)
        // into the corresponding Revit API attributes

        Line? slopeArrow = null;

        // Horizontal projection of the local Z, with its sign flipped when the local Z points upwards
        // and kept when the local Z points downwards
        var slopeArrowHorizontalDirection = GeometryUtil
            .ProjectVerticallyToXYPlane(data.LocalCoordinateSystem.BasisZ)
            .Multiply(-Math.Sign(data.LocalCoordinateSystem.BasisZ.Z));

        // For a horizontal floor the projection has (near) zero length and cannot be normalized,
        // in that case no slope arrow is created
        var slopeArrowDirection = Numerical.IsZero(slopeArrowHorizontalDirection.GetLength())
            ? null
            : slopeArrowHorizontalDirection.Normalize();

        
        // The arrow starts at the horizontally projected origin and has unit length
        if (slopeArrowDirection is not null)
        {
            var arrowOrigin = GeometryUtil.ProjectVerticallyToXYPlane(localCoordSys.Origin);
            // Only the arrow's direction carries meaning here. The steepness comes from
            // SlopeRatio, not from the arrow length.
            var arrowEnd = arrowOrigin + (slopeArrowDirection * 1);

            slopeArrow = Line.CreateBound(arrowOrigin, arrowEnd);
        }

        // Both vertical offsets below divide by this cosine, so a near-vertical slope is rejected
        // before the division can blow up.
        var cosinus = Math.Cos(data.SlopeAngle);

        if (Numerical.IsZero(cosinus))
        {
            throw new UnsupportedGeometryException("Slope angle too close to vertical.", nameof(FloorGeometryResolver));
        }

        // The vertical extent of an inclined slab is its thickness over cos. For example,
        // thickness 0.3 at 60° gives 0.3 / 2 / 0.5 = 0.3.
        var halfWidthAlongVertical = data.Thickness.Value1 / 2.0 / cosinus;
        // This is the same sign convention as the slope arrow, so the eccentricity is measured
        // against the local Z orientation.
        var eccentricityAlongVertcal = data.Eccentricity.Value1 / cosinus * -Math.Sign(localCoordSys.BasisZ.Z);

        // Only Z is shifted. X and Y stay at the local origin.
        XYZ verticalCompensatedOrigin = new XYZ(localCoordSys.Origin.X, localCoordSys.Origin.Y, localCoordSys.Origin.Z + halfWidthAlongVertical - eccentricityAlongVertcal);

        // The ratio is rise over run. For example, 30° gives tan = 0.577.
        var ret = new FloorGeometry(
            horizontalProfile,
            Math.Tan(data.SlopeAngle),
            slopeArrow,
            verticalCompensatedOrigin
        );


        return ret;
    }
}
