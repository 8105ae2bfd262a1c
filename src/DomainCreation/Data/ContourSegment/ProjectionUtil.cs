/*
 * Supplies the ellipse math shared by the arc and ellipse segments: principal axes from conjugate
 * semi-diameters, parametric angles of points, and wrapping of angles into [0, 2π).
 */
using System;
using Autodesk.Revit.DB;
using RevitApiDLL.DomainCreation.Utils.Comparison;

namespace RevitApiDLL.DomainCreation.Data.ContourSegment;

internal static class ProjectionUtil
{
  internal static (double rx, double ry, XYZ xDir, XYZ yDir) ProjectedEllipseAxes( XYZ u, XYZ v )
  {
    double uu = u.DotProduct( u ), vv = v.DotProduct( v ), uv = u.DotProduct( v );
    // Rotating by theta makes w0 and w1 perpendicular: u (1,0,0) and v (0,3,0) give theta π/2, w0
    // (0,3,0), w1 (-1,0,0), so rx 3 and ry 1.
    var theta = 0.5 * Math.Atan2( 2 * uv, uu - vv );
    var w0 = Math.Cos( theta ) * u + Math.Sin( theta ) * v;
    var w1 = -Math.Sin( theta ) * u + Math.Cos( theta ) * v;

    var len0 = w0.GetLength();
    var len1 = w1.GetLength();

    if (len0 < len1)
    {
      (len0, len1) = (len1, len0);
      (w0, w1) = (w1, w0);
    }

    var xDir = !Numerical.IsZero( len0 ) ? w0.Normalize() : XYZ.BasisX;
    // Zero-length axes fall back to BasisX and its perpendicular in the XY plane.
    var yDir = !Numerical.IsZero( len1 ) ? w1.Normalize() : new XYZ( -xDir.Y, xDir.X, 0 );

    return (len0, len1, xDir, yDir);
  }

  internal static double EllipseParametricAngle( XYZ delta, XYZ xAxis, XYZ yAxis, double rx, double ry )
    => Math.Atan2( delta.DotProduct( yAxis ) / ry, delta.DotProduct( xAxis ) / rx );

  internal static double NormalizeAngle( double a )
  {
    // The remainder keeps the sign of a, so negatives are shifted up: -π/2 becomes 3π/2.
    a %= 2.0 * Math.PI;
    if (a < 0)
      a += 2 * Math.PI;
    return a;
  }
}
