using Autodesk.Revit.DB;
using System.IO;

namespace RevitApiDLL
{
    public static class RevitLocationExtension
    {

        public static Logger Log = Logger.GetChannel("RevitLocExt.", eLogLevel.Info);

        /// <summary>
        /// Writes an integer location-type tag, then the payload for that type. A point is written
        /// as three doubles converted to meters. A curve is first moved by the project location
        /// transform and then written by its own WriteToStream. Any other location writes only the
        /// eltNone tag.
        /// </summary>
        public static void WriteToStream(this Location loc, BinaryWriter writer, VersionRec FileVersion, Document doc, string prefix)
        {
            //Axis Vm should process globally transformed curve 
            if (loc is LocationPoint)
            {
                writer.WriteInt32((int)LocationType.eltPoint, prefix, "LocationType.eltPoint");
                LocationPoint locPoint = loc as LocationPoint;
                // AsMeter divides the point by RevitExtensionClass.cMeterToFeet. The project
                // transform used for curves is not applied to points.
                XYZ location = locPoint.Point.AsMeter();
                writer.WriteXYZ(location, "Location.Point");
                return;
            }

            if (loc is LocationCurve)
            {
                writer.WriteInt32((int)LocationType.eltCurve, prefix, "LocationType.eltCurve");
                LocationCurve locCurve
                = loc as LocationCurve;
                Curve c = locCurve.Curve;

                Transform ErvTranformation = Utils.GetProjectLocationTransform(doc);
                Curve transformedCurve = c.CreateTransformed(ErvTranformation);

                transformedCurve.WriteToStream(writer, prefix + ".newC");
                return;
            }

            writer.WriteInt32((int)LocationType.eltNone, prefix, "LocationType.eltNone");
            return;
        }
    }
}
