/*
 * Describes an elliptical arc in a plane's 2D coordinates by start, end, center, the end of its
 * major semi-axis, the minor-to-major ratio and a direction flag, and turns it into Revit ellipse
 * curves. ToRevitCurve builds the ellipse on one plane; ToOrthogonalProjection builds it on a
 * source plane and projects it onto a target plane, recomputing the axes there. Coinciding
 * endpoints give a full ellipse as two halves.
 */
using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Utils.Geometry;

namespace RevitApiDLL.DomainCreation.Data.ContourSegment;

public sealed class EllipseContourSegment : IContourSegment
    {
    public UV Start { get; }
    public UV End { get; }
    public UV Center { get; }
    public UV MajorEnd { get; }
    public double AspectRatio { get; }
    public bool PositiveAngle { get; }

    public EllipseContourSegment( UV start, UV end, UV center, UV majorEnd, double aspectRatio, bool positiveAngle )
    {
      Start = start;
      End = end;
      Center = center;
      MajorEnd = majorEnd;
      AspectRatio = aspectRatio;
      PositiveAngle = positiveAngle;
    }

    //──── Plane-based Conversion ────
    public IReadOnlyList<Curve> ToRevitCurve( Plane plane )
    {
      var c = GeometryUtil.Map( Center, plane );
      var s = GeometryUtil.Map( Start, plane );
      var e = GeometryUtil.Map( End, plane );
      var maj = GeometryUtil.Map( MajorEnd, plane );

      var majAxis = (maj - c);
      var majLen = majAxis.GetLength();
      // The minor length scales the major one: a MajorEnd 4 units from the center with AspectRatio
      // 0.5 gives minLen 2.
      var minLen = majLen * AspectRatio;

      var xDir = majAxis.Normalize();
      // The minor axis is the plane normal crossed with the major axis, so increasing parameters
      // turn counterclockwise about the normal.
      var yDir = plane.Normal.CrossProduct( xDir ).Normalize();

      if (s.IsAlmostEqualTo( e ))
        return
        [
          Ellipse.CreateCurve( c, majLen, minLen, xDir, yDir, 0.0, Math.PI ),
          Ellipse.CreateCurve( c, majLen, minLen, xDir, yDir, Math.PI, 2.0 * Math.PI )
        ];

      double t0, t1;
      if (PositiveAngle)
      {
        // Parametric angles come from the endpoint offsets scaled by each radius, normalized into
        // [0, 2π); t1 is pushed one turn past t0 when it is not already greater, so the arc runs
        // forward from the start.
        t0 = ProjectionUtil.NormalizeAngle( ProjectionUtil.EllipseParametricAngle( s - c, xDir, yDir, majLen, minLen ) );
        t1 = ProjectionUtil.NormalizeAngle( ProjectionUtil.EllipseParametricAngle( e - c, xDir, yDir, majLen, minLen ) );
        if (t1 <= t0)
          t1 += 2 * Math.PI;
        return [Ellipse.CreateCurve( c, majLen, minLen, xDir, yDir, t0, t1 )];
      }

      // Negating the minor axis and the angles expresses a clockwise sweep as an increasing
      // parameter range on the mirrored ellipse.
      var negYDir = -yDir;
      t0 = ProjectionUtil.NormalizeAngle( -ProjectionUtil.EllipseParametricAngle( s - c, xDir, yDir, majLen, minLen ) );
      t1 = ProjectionUtil.NormalizeAngle( -ProjectionUtil.EllipseParametricAngle( e - c, xDir, yDir, majLen, minLen ) );
      if (t1 <= t0)
        t1 += 2 * Math.PI;
      return [Ellipse.CreateCurve( c, majLen, minLen, xDir, negYDir, t0, t1 )];
    }

    public IReadOnlyList<Curve> ToOrthogonalProjection( Plane sourcePlane, Plane targetPlane )
    {
      var c = GeometryUtil.Map( Center, sourcePlane );
      var s = GeometryUtil.Map( Start, sourcePlane );
      var e = GeometryUtil.Map( End, sourcePlane );
      var maj = GeometryUtil.Map( MajorEnd, sourcePlane );

      var majAxis = (maj - c);
      // majLen here holds the minor semi-axis length: the major length times AspectRatio.
      var majLen = majAxis.GetLength() * AspectRatio;

      var xDir = majAxis.Normalize();
      var yDir = sourcePlane.Normal.CrossProduct( xDir ).Normalize();

      // 1) project center & axes to the targetPlane
      var projC = GeometryUtil.ProjectPointOntoPlane( c, targetPlane );
      var projU = GeometryUtil.ProjectVectorOntoPlane( majAxis, targetPlane );
      // The full major axis and the minor semi-axis along yDir are conjugate semi-diameters; once
      // projected, they feed ProjectedEllipseAxes, which returns the projected ellipse's principal
      // radii and directions.
      var projV = GeometryUtil.ProjectVectorOntoPlane( majLen * yDir, targetPlane );

      // 2) Ellipse via axes
      var (rx, ry, xDir1, yDir1) = ProjectionUtil.ProjectedEllipseAxes( projU, projV );

      if (s.IsAlmostEqualTo( e ))
        return
        [
          Ellipse.CreateCurve( projC, rx, ry, xDir1, yDir1, 0.0, Math.PI ),
          Ellipse.CreateCurve( projC, rx, ry, xDir1, yDir1, Math.PI, 2.0 * Math.PI )
        ];

      var projStart = GeometryUtil.ProjectPointOntoPlane( s, targetPlane );
      var projEnd = GeometryUtil.ProjectPointOntoPlane( e, targetPlane );

      double t0, t1;
      if (PositiveAngle)
      {
        t0 = ProjectionUtil.NormalizeAngle( ProjectionUtil.EllipseParametricAngle( projStart - projC, xDir1, yDir1, rx, ry ) );
        t1 = ProjectionUtil.NormalizeAngle( ProjectionUtil.EllipseParametricAngle( projEnd - projC, xDir1, yDir1, rx, ry ) );
        if (t1 <= t0)
          t1 += 2 * Math.PI;
        return [Ellipse.CreateCurve( projC, rx, ry, xDir1, yDir1, t0, t1 )];
      }

      var negYDir = -yDir1;
      t0 = ProjectionUtil.NormalizeAngle( -ProjectionUtil.EllipseParametricAngle( projStart - projC, xDir1, yDir1, rx, ry ) );
      t1 = ProjectionUtil.NormalizeAngle( -ProjectionUtil.EllipseParametricAngle( projEnd - projC, xDir1, yDir1, rx, ry ) );
      if (t1 <= t0)
        t1 += 2 * Math.PI;
      return [Ellipse.CreateCurve( projC, rx, ry, xDir1, negYDir, t0, t1 )];
    }
  }
