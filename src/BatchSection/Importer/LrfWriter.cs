/*
 * Writes point polygons to a text file. The file has a HEADER line, a VERSION line, then a
 * BEGINDATA…ENDDATA block with one "x ;y ;z" line per point and a blank line between polygons.
 * Callers use only the static CreateLrf overloads. Each one builds a private instance, queues
 * polygons with AddPoly and calls WriteToFile once. When closing is enabled, a polygon whose last
 * point differs from its first is closed by repeating the first point.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
    internal class LrfWriter
    {
        private readonly string _fileName;
        private readonly bool _closePoly;
        private readonly List<Vector3[]> _polygons = new List<Vector3[]>();

        /// <summary>
        /// Written in decimal, so the header line reads "VERSION = 1".
        /// </summary>
        private const uint cFileVersion = 0x00000001;
        private const int cPrec = 10;
        private const string cPointSep = " ;";
        private const string cDecSep = ".";
        private const string cEmpty = "";

        /// <summary>
        /// With the "N" format and no explicit precision, NumberDecimalDigits applies. An empty
        /// group separator removes thousands separators, so 1234.5 prints as "1234.5000000000"
        /// whatever the current culture is.
        /// </summary>
        private readonly NumberFormatInfo _nfi =
            new NumberFormatInfo {NumberDecimalSeparator = cDecSep, NumberDecimalDigits = cPrec, NumberGroupSeparator = cEmpty};

        private LrfWriter(string fileName, bool closePoly = true)
        {
            _fileName = fileName;
            _closePoly = closePoly;
        }

        private void AddPoly(Vector3[] poly)
        {
            _polygons.Add(poly);
        }

        private void WriteToFile()
        {
            // The file is overwritten rather than appended. The finally block closes the writer
            // even when a write throws.
            TextWriter tw = new StreamWriter(_fileName, false, System.Text.Encoding.Default);
            try
            {
                WriteHeader(tw);
                for (int i = 0; i < _polygons.Count; i++)
                {
                    WritePolyToFile(tw, _polygons[i]);
                    // A blank line goes only between polygons, never after the last one; the
                    // trailer adds its own blank line before ENDDATA.
                    if (i < _polygons.Count - 1)
                    {
                        tw.WriteLine(cEmpty);
                    }
                }

                WriteTrail(tw);
            }
            finally
            {
                tw.Close();
            }
        }

        private static void WriteHeader(TextWriter tw)
        {
            tw.WriteLine(@"HEADER");
            tw.WriteLine(@"VERSION = " + cFileVersion);
            tw.WriteLine(cEmpty);
            tw.WriteLine(@"BEGINDATA");
        }

        private void WritePolyToFile(TextWriter tw, IReadOnlyList<Vector3> poly)
        {
            var new_poly = poly.ToArray();
            foreach (var p in new_poly)
            {
                WritePointToFile(tw, p);
            }

            if (_closePoly)
            {
                // Endpoints within 0.00001 count as equal, so an already closed polygon is not
                // closed twice. With closing on, an empty polygon makes First throw.
                if (!MathUtils.IsEqualVector(new_poly.First(), new_poly.Last(), 0.00001))
                {
                    WritePointToFile(tw, poly[0]);
                }
            }
        }

        private void WritePointToFile(TextWriter tw, Vector3 point)
        {
            // Coordinates are joined as "x ;y ;z" using the fixed format, e.g. (1, 2, 3) becomes
            // "1.0000000000 ;2.0000000000 ;3.0000000000".
            var str = string.Format(_nfi, "{0:N}", point.x) + cPointSep + string.Format(_nfi, "{0:N}", point.y) +
                      cPointSep + string.Format(_nfi, "{0:N}", point.z);
            tw.WriteLine(str);
        }

        private static void WriteTrail(TextWriter tw)
        {
            tw.WriteLine(cEmpty);
            tw.WriteLine(@"ENDDATA");
        }

        /// <summary>
        /// Joins the points of consecutive curves into a single polygon. The last point of every
        /// curve except the final one is dropped, so a shared endpoint is written once when the
        /// curves are chained end to start. For example, curves with points a0,a1,a2 and b0,b1 give
        /// a0,a1,b0,b1.
        /// </summary>
        public static void CreateLrf(string filename, IList<Curve> polygons, bool closeThem = true)
        {
            var lrf = new LrfWriter(filename, closeThem);
            var points = new List<Vector3>();
            var pa = polygons.ToArray();
            for (var i = 0; i < pa.Length; i++)
            {
                var p = pa[i].ToVector3A();
                for (var j = 0; j < p.Length - 1; j++)
                {
                    points.Add(p[j]);
                }

                // Only the final curve keeps its last point. An empty curve list therefore yields
                // an empty polygon, which makes WriteToFile throw when closing is on.
                if (i == pa.Length - 1)
                {
                    points.Add(p.Last());
                }
            }

            lrf.AddPoly(points.ToArray());
            lrf.WriteToFile();
        }

        public static void CreateLrf(string filename, Vector3[] polygons, bool closeThem = true)
        {
            var lrf = new LrfWriter(filename, closeThem);
            lrf.AddPoly(polygons);
            lrf.WriteToFile();
        }

        /// <summary>
        /// Each inner array becomes its own polygon, separated by blank lines in the file.
        /// </summary>
        public static void CreateLrf(string filename, Vector3[][] polygons, bool closeThem = true)
        {
            var lrf = new LrfWriter(filename, closeThem);
            foreach (var polygon in polygons)
            {
                lrf.AddPoly(polygon);
            }

            lrf.WriteToFile();
        }

        public static void CreateLrf(string filename, Vector3[][][] polygons, bool closeThem = true)
        {
            var lrf = new LrfWriter(filename, closeThem);
            // The outer level is flattened, so each innermost array is written as a separate
            // polygon and the grouping between them is not kept.
            foreach (var polygon in polygons.SelectMany(polygon => polygon))
            {
                lrf.AddPoly(polygon);
            }

            lrf.WriteToFile();
        }
    }
}
