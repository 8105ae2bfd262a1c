/*
 * Describes a circular arc by its start, end and center in a plane's 2D coordinates plus a
 * direction flag, and turns it into Revit curves. ToRevitCurve maps it onto one plane as an arc,
 * while ToOrthogonalProjection maps it onto a source plane and projects it onto a target plane,
 * where it becomes an ellipse. Both read direction in a frame running from the center to the
 * start, with the plane normal crossed into it.
 */
using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Utils.Geometry;

namespace RevitApiDLL.DomainCreation.Data.ContourSegment;

public sealed class ArcContourSegment : IContourSegment
{
  public UV Start { get; }
  public UV End { get; }
  public UV Center { get; }
  public bool PositiveAngle { get; }

  public ArcContourSegment( UV start, UV end, UV center, bool positiveAngle )
  {
    Start = start;
    End = end;
    Center = center;
    PositiveAngle = positiveAngle;
  }

  //──── Plane-based Conversion ────
  public IReadOnlyList<Curve> ToRevitCurve( Plane plane )
  {
    var c = GeometryUtil.Map( Center, plane );
    var s = GeometryUtil.Map( Start, plane );
    var e = GeometryUtil.Map( End, plane );
    var r = c.DistanceTo( s );

    var basis = (s - c).Normalize();
    var tangent = plane.Normal.CrossProduct( basis ).Normalize();

    // Coinciding endpoints mean a full circle, which is returned as two half arcs joined end to
    // end.
    if (s.IsAlmostEqualTo( e ))
    {
      tangent = plane.Normal.CrossProduct( basis ).Normalize();
      return
      [
        Arc.Create( c, r, 0, Math.PI, basis, tangent ),
        Arc.Create( c, r, Math.PI, 2.0 * Math.PI, basis, tangent )
      ];
    }

    var v2 = (e - c).Normalize();
    // Angle from start to end measured counterclockwise about the plane normal; the next step
    // keeps it in (0, 2π].
    var deltaAngle = Math.Atan2( v2.DotProduct( tangent ), v2.DotProduct( basis ) );
    if (deltaAngle <= 0)
      deltaAngle += 2.0 * Math.PI;

    // A negative arc runs the other way round, so its midpoint lies on the opposite side: for
    // deltaAngle π/2 the midpoint sits at π/4 when positive and at 5π/4 when negative, giving a
    // 3π/2 sweep.
    var midAngle = PositiveAngle ? deltaAngle / 2.0 : deltaAngle / 2.0 + Math.PI;

    var mid = c + r * (Math.Cos( midAngle ) * basis + Math.Sin( midAngle ) * tangent);
    return [Arc.Create( s, e, mid )];
  }

  public IReadOnlyList<Curve> ToOrthogonalProjection( Plane sourcePlane, Plane targetPlane )
  {
    var c = GeometryUtil.Map( Center, sourcePlane );
    var s = GeometryUtil.Map( Start, sourcePlane );
    var e = GeometryUtil.Map( End, sourcePlane );
    var r = c.DistanceTo( s );

    var basis = (s - c).Normalize();
    var tangent = sourcePlane.Normal.CrossProduct( basis ).Normalize();

    // 1) project center & axes to the targetPlane
    var projC = GeometryUtil.ProjectPointOntoPlane( c, targetPlane );
    // The radius vectors along basis and tangent are conjugate semi-diameters of the projected
    // ellipse, from which ProjectedEllipseAxes derives its principal axes.
    var projXAxis = GeometryUtil.ProjectVectorOntoPlane( r * basis, targetPlane );
    var projYAxis = GeometryUtil.ProjectVectorOntoPlane( r * tangent, targetPlane );

    // 2) Ellipse via axes
    var (rx, ry, xDir, yDir) = ProjectionUtil.ProjectedEllipseAxes( projXAxis, projYAxis );

    if (s.IsAlmostEqualTo( e ))
      return
      [
        Ellipse.CreateCurve( projC, rx, ry, xDir, yDir, 0.0, Math.PI ),
        Ellipse.CreateCurve( projC, rx, ry, xDir, yDir, Math.PI, 2.0 * Math.PI )
      ];

    var projStart = GeometryUtil.ProjectPointOntoPlane( s, targetPlane );
    var projEnd = GeometryUtil.ProjectPointOntoPlane( e, targetPlane );

    double t0, t1;
    if (PositiveAngle)
    {
      t0 = ProjectionUtil.NormalizeAngle( ProjectionUtil.EllipseParametricAngle( projStart - projC, xDir, yDir, rx, ry ) );
      t1 = ProjectionUtil.NormalizeAngle( ProjectionUtil.EllipseParametricAngle( projEnd - projC, xDir, yDir, rx, ry ) );
      if (t1 <= t0)
        t1 += 2 * Math.PI;
      return [Ellipse.CreateCurve( projC, rx, ry, xDir, yDir, t0, t1 )];
    }

    // Mirroring the y axis and negating the angles lets the clockwise sweep still be expressed as
    // increasing parameters from t0 to t1.
    var negYDir = -yDir;
    t0 = ProjectionUtil.NormalizeAngle( -ProjectionUtil.EllipseParametricAngle( projStart - projC, xDir, yDir, rx, ry ) );
    t1 = ProjectionUtil.NormalizeAngle( -ProjectionUtil.EllipseParametricAngle( projEnd - projC, xDir, yDir, rx, ry ) );
    if (t1 <= t0)
      t1 += 2 * Math.PI;
    return [Ellipse.CreateCurve( projC, rx, ry, xDir, negYDir, t0, t1 )];
  }
}
