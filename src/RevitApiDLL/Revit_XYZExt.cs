/*
 * Conversions and small helpers for XYZ points. They convert between feet and meters, apply a
 * transform, convert to Vector3, rotate a point, and place a UV offset given in millimetres on a
 * plane. The WriteXYZ overloads write X, Y and Z as three doubles in that order, and log the value
 * only when a name is given.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.IO;

namespace RevitApiDLL
{
    public static class RevitXYZExtension
    {
        public static Logger Log = Logger.GetChannel("RevitXYZExt.", eLogLevel.Debug);

        /// <summary>
        /// Inverse pair: AsFeet multiplies by cMeterToFeet, and AsMeter divides by it.
        /// </summary>
        public static XYZ AsFeet(this XYZ meter) => meter * RevitExtensionClass.cMeterToFeet;
        public static XYZ AsMeter(this XYZ feet) => feet / RevitExtensionClass.cMeterToFeet;
        public static double AsMeter(this double d) => MathUtils.ConvFeetToMetres(d);
        public static double AsFeet(this double d) => MathUtils.ConvMToFoot(d);

        public static XYZ CreateTransformed(this XYZ xyz, Transform transform)
        {
            return transform.OfPoint(xyz);
        }

        public static Vector3 ToVector3(this XYZ point)
        {
            var result = new Vector3();
            result.Create(point.X, point.Y, point.Z);
            return result;
        }
        /// <summary>
        /// Only the offsets along XVec and YVec go through ConvMmToFootPoint. The plane origin is
        /// added unconverted.
        /// </summary>
        public static XYZ MmToFootPlanePoint(this Plane plane, UV pt)
           => (plane.Origin + MathUtils.ConvMmToFootPoint(plane.XVec * pt.U)) + MathUtils.ConvMmToFootPoint(plane.YVec * pt.V);

        /// <summary>
        /// Builds a rotation matrix for Axis and the angle alfa, then passes O and P to
        /// Matrix3x3.Rotate.
        /// </summary>
        public static XYZ Rotate(this XYZ P, XYZ O, XYZ Axis, double alfa)
        {
            Matrix3x3 M = new Matrix3x3();
            M.CreateAsRotMat(new Vector3(Axis.X, Axis.Y, Axis.Z), alfa);
            return M.Rotate(O, P);
        }

        public static void WriteXYZ(this BinaryWriter bw, XYZ value, string name = null)
            => bw.WriteXYZ(value, "", name);

        /// <summary>
        /// The name only controls the debug log line. The three doubles are written whether or not
        /// a name is given.
        /// </summary>
        public static void WriteXYZ(this BinaryWriter bw, XYZ value, string prefix, string name)
        {
            if (name != null)
            {
                Log.Debug($"{prefix}.WriteXYZ({name})=>({value.X},{value.Y},{value.Z})");
            }

            bw.WriteDouble(value.X);
            bw.WriteDouble(value.Y);
            bw.WriteDouble(value.Z);
        }

        public static void WriteXYZ(this XYZ value, BinaryWriter bw, string prefix, string name)
            => bw.WriteXYZ(value, prefix, name);
    }
}
