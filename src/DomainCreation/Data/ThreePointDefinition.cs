/*
 * Three points, each with an associated value; ApplyTransform moves only the points and carries
 * the values over unchanged.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL.DomainCreation.Data;

public record ThreePointDefinition(XYZ Point1, double Value1, XYZ Point2, double Value2, XYZ Point3, double Value3)
{
  public ThreePointDefinition ApplyTransform( Transform t )
    => new ThreePointDefinition( t.OfPoint( Point1 ), Value1, t.OfPoint( Point2 ), Value2, t.OfPoint( Point3 ), Value3 );
}
