using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Data;
using RevitApiDLL.DomainCreation.Utils.Geometry;
using System.Collections.Generic;
using System.Linq;

using RevitApiDLL.DomainCreation.Exceptions;

namespace RevitApiDLL.DomainCreation.Strategies.NormalNativeWallStrategy;

/// <summary>
/// All the geometric quantities the Revit API wall constructor needs, derived
/// from the AXIS-VM wall data.
/// </summary>
public sealed record WallGeometry
{
    public List<Autodesk.Revit.DB.Curve> Profile { get; }
    public XYZ Normal { get; }
    public Autodesk.Revit.DB.XYZ HighestPoint { get; }
    public Autodesk.Revit.DB.XYZ LowestPoint { get; }
    /// <summary>
    /// This holds the normalized slant angle. Resolve throws unless it is zero within tolerance.
    /// </summary>
    public double SalntAngle { get; }

    public WallGeometry(
        List<Autodesk.Revit.DB.Curve> profile,
        XYZ normal,
        Autodesk.Revit.DB.XYZ highestPoint,
        Autodesk.Revit.DB.XYZ lowestPoint,
        double slantAngle)
    {
        Profile = profile;
        Normal = normal;
        HighestPoint = highestPoint;
        LowestPoint = lowestPoint;
        SalntAngle = slantAngle;
    }
}

/// <summary>
/// Projects a vertical wall's contours onto a vertical plane whose normal is the horizontal part of
/// the local Z axis.
/// </summary>
public class WallGeometryResolver : IWallGeometryResolver
{
    private readonly ICurveExtremaFinder extremaFinder;

    public WallGeometryResolver(ICurveExtremaFinder extremaFinder)
    {
        this.extremaFinder = extremaFinder;
    }

    public WallGeometry Resolve(DomainData data)
    {
        Transform localCoordSys = data.LocalCoordinateSystem;

        Plane midsurfacePlane = Plane.CreateByOriginAndBasis(localCoordSys.Origin, localCoordSys.BasisX, localCoordSys.BasisY);

        XYZ normal = GeometryUtil.ProjectVerticallyToXYPlane(localCoordSys.BasisZ);
        
        var normalLength = normal.GetLength();

        if (Utils.Comparison.Numerical.IsZero(normalLength))
        {
            throw new UnsupportedGeometryException("Midsurface normal has no horizontal component, it cannot be created as a wall.", nameof(WallGeometryResolver));
        }

        // Normalization happens only after the zero-length check, so it is never applied to a zero
        // vector.
        normal = normal.Normalize();

        var midSurfacePlaneVertical = Plane.CreateByNormalAndOrigin(normal, localCoordSys.Origin);

        XYZ profileX = GeometryUtil.ProjectVectorOntoPlane(localCoordSys.BasisX, midSurfacePlaneVertical).Normalize();
        XYZ profileY = GeometryUtil.ProjectVectorOntoPlane(localCoordSys.BasisY, midSurfacePlaneVertical).Normalize();

        // The profile plane is offset from the midsurface along local Z by the eccentricity.
        Autodesk.Revit.DB.XYZ reverseVertical = localCoordSys.Origin + (data.Eccentricity.Value1 * localCoordSys.BasisZ);

        Plane profilePlane = Plane.CreateByOriginAndBasis(reverseVertical, profileX, profileY);

        // "In Revit, zero slant angle is vertical" https://forums.autodesk.com/t5/revit-api-forum/slanted-wall-via-api-different-profiles-produce-inconsistent/td-p/14126260
        var normalizedSlantAngle = NormalizeSlantAngle(data.SlopeAngle - double.Pi / 2);
        if (!Utils.Comparison.Comparators.AngleRadian.IsEqual(normalizedSlantAngle, 0))
        {
            throw new UnsupportedGeometryException($"Slanted walls are not supported for now. For details see: https://forums.autodesk.com/t5/revit-api-forum/slanted-wall-via-api-different-profiles-produce-inconsistent/td-p/14109287", nameof(WallGeometryResolver));
        }

        var profile = data.BoundaryContour.SelectMany(s => s.ToOrthogonalProjection(midsurfacePlane, profilePlane)).ToList();

        var openings = data
            .HoleContours
            .Select(hole => hole
                            .SelectMany(s => s.ToOrthogonalProjection(midsurfacePlane, profilePlane))
                            .ToList())
            .ToList();

        // Boundary and opening curves are flattened into one list, boundary first, with no
        // separation between loops.
        var combinedContour = openings.Prepend(profile).SelectMany(x => x).ToList();

        // The Z extrema come from the outer boundary only. Openings cannot change the highest or
        // lowest point.
        var (highest, lowest) = extremaFinder.FindZExtrema(profile);

        return new WallGeometry(combinedContour, normal, highest, lowest, normalizedSlantAngle);
    }

    /// <summary>
    /// Normalizes a slant angle (in radians) to the range (-π/2, π/2].
    ///
    /// Mathematical background:
    /// A wall's slant angle describes the lean of its axis from the global +Z direction,
    /// measured in the plane spanned by (+Z) and the wall's horizontal normal.
    /// 
    /// This coordinate always has a 2π ambiguity mathematically, since (in radian)
    /// φ and φ + 2πn describe the same vector(sin(φ), cos(φ)), which corresponds to the same estimated placement.
    /// 
    /// However, because most software tools(including Revit API) use the range (-π/2, π/2] for the slant angle,
    /// the reduction into this range is the natural choice and avoids representational duplicates.
    /// 
    /// This also means that no wrap-around discontinuities occur in the (0, 2π) or similar intervals.
    /// The only "special" angle is π/2, which would correspond to a degenerate, horizontal normal.
    /// Revit's API does not accommodate for this wall definition and simply does not accepts
    /// π/2, -π/2 nor π at loaded slant angles(the same applies to a 2π divisudble value).
    /// Some input files contain walls whose slant angles land exactly on the forbidden 
    /// π/2 boundary.
    /// </summary>
    /// <param name="angle">The slant angle in radians.</param>
    /// <returns>An equivalent angle in radians within the range (-π/2, π/2].</returns>
    private static double NormalizeSlantAngle(double angle)
    {
        // C# % keeps the sign of the dividend, so the result lies in (-π, π) and needs the two
        // corrections below. For example, 2.0 becomes 2.0 - π = -1.14, and -π/2 becomes π/2.
        double deltaAngle = angle % double.Pi;

        if (deltaAngle > double.Pi / 2) deltaAngle -= double.Pi;
        else if (deltaAngle <= -double.Pi / 2) deltaAngle += double.Pi;
    
        // Now it is in the valid range
        return deltaAngle;
    }
}
