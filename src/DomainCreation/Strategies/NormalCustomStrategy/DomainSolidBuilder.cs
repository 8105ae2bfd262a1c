/*
 * Builds a domain solid by extruding the outer boundary and hole loops along the midsurface
 * normal, then trimming the extrusion with the top and bottom planes. CreateSolid first measures
 * how far the boundary reaches when projected onto those planes, shifts the loops to the start of
 * that range, extrudes across its full length, and finishes with two half-space cuts.
 */
using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Utils.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitApiDLL.DomainCreation.Strategies.NormalCustomStrategy;

public sealed class DomainSolidBuilder: ISolidBuilder
{
  public Solid CreateSolid(DomainFamilyGeometry geometry)
  {
    var extrusionDirection = geometry.MidsurfacePlaneLocal.Normal;

    var (startOffset, endOffset) = CalculateExtrusionParameters(geometry.MidsurfacePlaneLocal,
      geometry.BoundaryLocal,
      geometry.TopPlaneLocal,
      geometry.BottomPlaneLocal,
      extrusionDirection);

    // 1. Combine Outer Boundary + Holes
    var allLoops = CombineBoundaryAndHoles(geometry.BoundaryLocal, geometry.HolesLocal);

    // 2. Shift profiles to start
    var translationVector = geometry.MidsurfacePlaneLocal.Normal * startOffset;
    // Moving the loops to startOffset lets a single extrusion of length endOffset span the whole
    // range between the two planes.
    var offsetProfiles = OffsetProfiles(translationVector, allLoops);

    // 3. Create raw extrusion
    var solid = GeometryCreationUtilities.CreateExtrusionGeometry(
        offsetProfiles,
        extrusionDirection,
        endOffset);

    // 4. Cut with Top Plane
    var TopNormal = geometry.TopPlaneLocal.Normal;
    // CutWithHalfSpace keeps the part on the positive side of the plane, so the top normal must
    // point against the extrusion direction to keep material below the top plane.
    if (TopNormal.DotProduct(extrusionDirection) > 0)
        TopNormal = -TopNormal;
    var topCuttingPlane = Plane.CreateByNormalAndOrigin(
        TopNormal,
        geometry.TopPlaneLocal.Origin);

    var trimmedBySources = BooleanOperationsUtils.CutWithHalfSpace(solid, topCuttingPlane);

    // 5. Cut with Bottom Plane
    var BottomNormal = geometry.BottomPlaneLocal.Normal;
    // Pointing the bottom normal along the extrusion direction keeps the material above the bottom
    // plane.
    if (BottomNormal.DotProduct(extrusionDirection) < 0)
        BottomNormal = -BottomNormal;
    var bottomCuttingPlane = Plane.CreateByNormalAndOrigin(
        BottomNormal,
        geometry.BottomPlaneLocal.Origin);
    var finalSolid = BooleanOperationsUtils.CutWithHalfSpace(trimmedBySources, bottomCuttingPlane);

    return finalSolid;
  }

  private (double startOffset, double endOffset) CalculateExtrusionParameters(
      Plane midsurfacePlane,
      CurveLoop boundary,
      Plane topPlane,
      Plane bottomPlane,
      XYZ normal)
  {
    // Each boundary point is projected along the normal onto both planes; the top projections set
    // the upper extent and the bottom projections set the lower extent, measured as signed
    // distances from the midsurface.
    var minProjectedPoint = double.MaxValue;
    var maxProjectedPoint = double.MinValue;

    // Iterate over the tesselated boundary to find exact depth extents
    foreach (Curve curve in boundary)
    {
      foreach (var point in curve.Tessellate())
      {
        // Project onto Top Plane
        var projectedPointOnTop = GeometryUtil.ProjectPointAlongVector(point, topPlane, normal);
        var distOnTop = GeometryUtil.SignedDistanceTo(midsurfacePlane, projectedPointOnTop);
        maxProjectedPoint = Math.Max(maxProjectedPoint, distOnTop);

        // Project onto Bottom Plane
        var projectedPointOnBottom = GeometryUtil.ProjectPointAlongVector(point, bottomPlane, normal);
        var distOnBottom = GeometryUtil.SignedDistanceTo(midsurfacePlane, projectedPointOnBottom);
        minProjectedPoint = Math.Min(minProjectedPoint, distOnBottom);
      }
    }

    // Padding both ends makes sure the raw extrusion fully crosses each plane before the cuts.
    var safetyMargin = 1.0; // 1 foot margin on each side

    var finalStart = minProjectedPoint - safetyMargin;
    var finalEnd = maxProjectedPoint + safetyMargin;
    var finalLength = finalEnd - finalStart;
    // The second value is a length, not an end: with min -2 and max 3, start is -3, end is 4 and
    // the returned length is 7.
    return (finalStart, finalLength);
  }

  private List<CurveLoop> CombineBoundaryAndHoles(
      CurveLoop boundaryContourGlobal,
      IEnumerable<CurveLoop> holeContoursGlobal)
  {
    var allLoops = new List<CurveLoop> { boundaryContourGlobal };
    allLoops.AddRange(holeContoursGlobal);
    return allLoops;
  }

  private List<CurveLoop> OffsetProfiles(XYZ translationVector, List<CurveLoop> profileLoops)
  {
    var transform = Transform.CreateTranslation(translationVector);
    var offsetLoops = new List<CurveLoop>();

    foreach (var loop in profileLoops)
    {
      var offsetLoop = CurveLoop.CreateViaTransform(loop, transform);
      offsetLoops.Add(offsetLoop);
    }

    return offsetLoops;
  }
}
