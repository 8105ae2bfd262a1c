/*
 * Turns domain data into plane-local geometry for a family: outline and hole loops on a flat XY
 * midsurface, plus top and bottom planes that combine eccentricity and thickness. The eccentricity
 * and thickness definitions are first moved into local space with the inverse of the domain's
 * coordinate system. Each definition supplies three driving points with values, and a plane is
 * fitted through them. CombineOffsets merges the eccentric midsurface with the thickness planes.
 * The result is rotated, but not translated, by the local system's basis, and the translation is
 * kept as the placement origin.
 */
namespace RevitApiDLL.DomainCreation.Strategies.NormalCustomStrategy;
using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Data;
using RevitApiDLL.DomainCreation.Data.ContourSegment;
using RevitApiDLL.DomainCreation.Exceptions;
using RevitApiDLL.DomainCreation.Utils.Comparison;
using RevitApiDLL.DomainCreation.Utils.Geometry;

/// <inheritdoc/>
public sealed class DomainFamilyGeometryResolver : IDomainFamilyGeometryResolver
{
    /// <inheritdoc/>
    public DomainFamilyGeometry Resolve(DomainData data)
    {
        var localCoordinateSystem = data.LocalCoordinateSystem;
        var inverseLocalCoordinateSystem = localCoordinateSystem.Inverse;
        // Local-space midsurface with its origin at zero and its normal along Z; all loops and
        // offset planes are built relative to it.
        var flatMidsurface = Plane.CreateByOriginAndBasis(XYZ.Zero, XYZ.BasisX, XYZ.BasisY);

        // The inverse transform brings the driving points into the same local frame as
        // flatMidsurface.
        var eccentricity = data.Eccentricity.ApplyTransform(inverseLocalCoordinateSystem);
        var thickness = data.Thickness.ApplyTransform(inverseLocalCoordinateSystem);

        var eccentricMidsurface = CalculateEccentricMidsurface(
            flatMidsurface,
            eccentricity.Point1,
            eccentricity.Value1,
            eccentricity.Point2,
            eccentricity.Value2,
            eccentricity.Point3,
            eccentricity.Value3);

        // The thickness planes are centred on the flat midsurface, not on the eccentric one; the
        // eccentric shift is added later in CombineOffsets.
        var (thicknessTopPlane, thicknessBottomPlane) = CalculateBoundaryPlanes(
            flatMidsurface,
            thickness.Point1,
            thickness.Value1,
            thickness.Point2,
            thickness.Value2,
            thickness.Point3,
            thickness.Value3);

        var (topPlane, bottomPlane) = CombineOffsets(
            flatMidsurface,
            eccentricMidsurface,
            thicknessTopPlane,
            thicknessBottomPlane);

        var boundaryLoop = data.BoundaryContour.ToRevitCurveLoop(flatMidsurface);

        var holeLoops = data.HoleContours
            .Select(h => h.ToRevitCurveLoop(flatMidsurface))
            .ToList();

        // Copies only the basis of the local system and sets a zero origin, so loops and planes
        // are reoriented while staying around the local origin.
        var rotationOnly = Transform.Identity;
        rotationOnly.BasisX = localCoordinateSystem.BasisX;
        rotationOnly.BasisY = localCoordinateSystem.BasisY;
        rotationOnly.BasisZ = localCoordinateSystem.BasisZ;
        rotationOnly.Origin = XYZ.Zero;

        var rotatedBoundary = CurveLoop.CreateViaTransform(boundaryLoop, rotationOnly);

        var rotatedHoles = holeLoops
            .Select(h => CurveLoop.CreateViaTransform(h, rotationOnly))
            .ToList();

        var rotatedMidsurface = GeometryUtil.TransformPlane(flatMidsurface, rotationOnly);
        var rotatedTop = GeometryUtil.TransformPlane(topPlane, rotationOnly);
        var rotatedBottom = GeometryUtil.TransformPlane(bottomPlane, rotationOnly);

        // The translation left out of rotationOnly is carried separately here as the insertion
        // point for the placed instance.
        var placementOrigin = localCoordinateSystem.Origin;

        return new DomainFamilyGeometry(
            rotatedBoundary,
            rotatedHoles,
            rotatedMidsurface,
            rotatedTop,
            rotatedBottom,
            placementOrigin);
    }

    /// <summary>
    /// Each driving point is dropped onto the midsurface and lifted by its eccentricity along the
    /// normal. For example, eccentricity 0.1 at all three points gives a plane parallel to the
    /// midsurface, 0.1 above it. The three resulting points must not be collinear, or no plane is
    /// defined.
    /// </summary>
    private static Plane CalculateEccentricMidsurface(
        Plane midsurface,
        XYZ point1, double eccentricity1,
        XYZ point2, double eccentricity2,
        XYZ point3, double eccentricity3)
    {
        var translationVector = midsurface.Normal;

        var midsurfacePoint1 = GeometryUtil.ProjectPointOntoPlane(point1, midsurface)
                             + (eccentricity1 * translationVector);
        var midsurfacePoint2 = GeometryUtil.ProjectPointOntoPlane(point2, midsurface)
                             + (eccentricity2 * translationVector);
        var midsurfacePoint3 = GeometryUtil.ProjectPointOntoPlane(point3, midsurface)
                             + (eccentricity3 * translationVector);

        return Plane.CreateByThreePoints(midsurfacePoint1, midsurfacePoint2, midsurfacePoint3);
    }

    /// <summary>
    /// Half of each thickness goes on each side. A thickness of 0.3 at a point puts the top at
    /// +0.15 and the bottom at -0.15 along the normal, so differing thicknesses at the three points
    /// produce tilted planes.
    /// </summary>
    private static (Plane Top, Plane Bottom) CalculateBoundaryPlanes(
        Plane midsurface,
        XYZ point1, double thickness1,
        XYZ point2, double thickness2,
        XYZ point3, double thickness3)
    {
        var normalVector = midsurface.Normal;

        var drivingPoint1 = GeometryUtil.ProjectPointOntoPlane(point1, midsurface);
        var drivingPoint2 = GeometryUtil.ProjectPointOntoPlane(point2, midsurface);
        var drivingPoint3 = GeometryUtil.ProjectPointOntoPlane(point3, midsurface);

        var topPoint1 = drivingPoint1 + ((thickness1 / 2.0) * normalVector);
        var topPoint2 = drivingPoint2 + ((thickness2 / 2.0) * normalVector);
        var topPoint3 = drivingPoint3 + ((thickness3 / 2.0) * normalVector);

        var bottomPoint1 = drivingPoint1 - ((thickness1 / 2.0) * normalVector);
        var bottomPoint2 = drivingPoint2 - ((thickness2 / 2.0) * normalVector);
        var bottomPoint3 = drivingPoint3 - ((thickness3 / 2.0) * normalVector);

        var topPlane = Plane.CreateByThreePoints(topPoint1, topPoint2, topPoint3);
        var bottomPlane = Plane.CreateByThreePoints(bottomPoint1, bottomPoint2, bottomPoint3);

        return (topPlane, bottomPlane);
    }

    public (Plane Top, Plane Bottom) CombineOffsets(
        Plane analyticalMidsurface,
        Plane eccentricMidsurface,
        Plane thicknessTopPlane,
        Plane thicknessBottomPlane)
    {
        var normal = analyticalMidsurface.Normal;

        // For a point on the analytical midsurface, adds its distance to the eccentric plane and
        // its distance to the thickness top plane, both measured along the midsurface normal.
        XYZ CombinedTop(XYZ p)
        {
            double eccOffset = OffsetAlongNormal(p, eccentricMidsurface, normal);
            double thickOffset = OffsetAlongNormal(p, thicknessTopPlane, normal);
            return p + ((eccOffset + thickOffset) * normal);
        }

        XYZ CombinedBottom(XYZ p)
        {
            double eccOffset = OffsetAlongNormal(p, eccentricMidsurface, normal);
            double thickOffset = OffsetAlongNormal(p, thicknessBottomPlane, normal);
            return p + ((eccOffset + thickOffset) * normal);
        }

        // Three points on the analytical midsurface are offset and a plane is refit through them.
        // For the flat midsurface, an eccentric plane at z 0.1 and thickness planes at ±0.15 give
        // a top at z 0.25 and a bottom at z -0.05.
        var origin = analyticalMidsurface.Origin;
        var origin_inMid = origin;
        var point1_inMid = origin + analyticalMidsurface.XVec;
        var point2_inMid = origin + analyticalMidsurface.YVec;

        var topPlane = Plane.CreateByThreePoints(CombinedTop(origin_inMid), CombinedTop(point1_inMid), CombinedTop(point2_inMid));
        var bottomPlane = Plane.CreateByThreePoints(CombinedBottom(origin_inMid), CombinedBottom(point1_inMid), CombinedBottom(point2_inMid));

        return (topPlane, bottomPlane);
    }

    private static double OffsetAlongNormal(XYZ pointOnMidsurface, Plane offsetPlane, XYZ normal)
    {
        // The result is the parameter s at which p + s·normal meets offsetPlane, computed as (n·(O
        // − p)) / (n·normal). When Numerical.IsZero treats n·normal as zero, that line runs nearly
        // parallel to the plane, so the code throws instead of dividing.
        double normalDot = offsetPlane.Normal.DotProduct(normal);
        if (Numerical.IsZero(normalDot))
        {
            throw new InvalidInputDataException(
                "An offset plane is nearly perpendicular to the midsurface normal — " +
                "the ecc or thick definition is degenerate.",
                nameof(DomainFamilyGeometryResolver),
                null);
        }

        return offsetPlane.Normal.DotProduct(offsetPlane.Origin - pointOnMidsurface) / normalDot;
    }
}
