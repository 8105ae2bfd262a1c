/*
 * Intersects two non-parallel planes and returns a plane perpendicular to their intersection line
 * that passes through a point on that line. Parallel or anti-parallel normals give null.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
    public static class RevitPlaneExtension
    {
        public static Logger Log = Logger.GetChannel("RevitPlaneExt.", eLogLevel.Info);

        public static Plane IntersectWith(this Plane plane1, Plane plane2)
        {
            XYZ p1norm = plane1.Normal;
            XYZ p2norm = plane2.Normal;
            XYZ p1orig = plane1.Origin;
            XYZ p2orig = plane2.Origin;

            if (p1norm.IsAlmostEqualTo(p2norm) || p1norm.IsAlmostEqualTo(p2norm.Negate()))
            {
                return null;
            }

            Vector3 n1 = new Vector3() { x = p1norm.X, y = p1norm.Y, z = p1norm.Z };
            Vector3 n2 = new Vector3() { x = p2norm.X, y = p2norm.Y, z = p2norm.Z };

            Vector3 n3 = n1.Cross(n2);

            // d1 and d2 are the constants in n·p + d = 0 for each plane, computed from its origin.
            double d1 = -(n1.x * p1orig.X + n1.y * p1orig.Y + n1.z * p1orig.Z);

            double d2 = -(n2.x * p2orig.X + n2.y * p2orig.Y + n2.z * p2orig.Z);

            double n12_product = n1.ScalarX(n2);
            double n12_product2 = n12_product * n12_product;

            // These are the coefficients of the point c1·n1 + c2·n2 that lies on both planes,
            // which relies on unit normals. For example, with the plane z = 0 and the plane x = 1,
            // left is (1,0,0) and right is zero. Adding n3 = (0,1,0) gives the origin (1,1,0),
            // which still lies on the line.
            Vector3 left = n2.Multiply((d1 * n12_product - d2) / (1 - n12_product2)); //left
            Vector3 right = n1.Multiply((d2 * n12_product - d1) / (1 - n12_product2)); //right

            left.AddToMe(right);
            left.AddToMe(n3);

            var retplane = Plane.CreateByNormalAndOrigin(new XYZ(n3.x, n3.y, n3.z), new XYZ(left.x, left.y, left.z));
            return retplane;
        }
    }
}
