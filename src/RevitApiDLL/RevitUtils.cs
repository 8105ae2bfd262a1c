/*
 * Static helpers for the Revit add-in. They build a category-and-class element collector, unpin
 * elements, and compute and cache the project-location transform. They also turn element
 * parameters into sorted name/value pairs, generate random strings and write strings through an
 * obsolete method. AllParametersToList produces the pairs that ListAllParameters writes to a text
 * file, one per line.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using System.Windows.Forms;
using System.Security;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using System.Text.Json;


namespace RevitApiDLL
{
    internal static class Utils
    {
        /// <summary>
        /// Cache for GetProjectLocationTransform; once set, it is returned for every document, even
        /// a null one, until it is reset to null.
        /// </summary>
        public static Transform Trafo = null;

        public static string RandomString(int size)
        {
            // A fresh Random on each call; each of the size characters is picked uniformly from
            // the 36-character alphabet, and size 0 yields an empty string.
            Random random = new Random();

            var allCharsList = Enumerable.Range(0, size)
                .Select(x => "abcdefghijklmnopqrstuvwxyz0123456789"[random.Next(0,
                    "abcdefghijklmnopqrstuvwxyz0123456789".Length)]);

            return new string(allCharsList.ToArray());
        }

        // Filters the requested category and classes.
        internal static FilteredElementCollector GetStructuralElements(in Document doc, params BuiltInCategory[] bics)
        {

            IList<ElementFilter> tList = new List<ElementFilter>(bics.Count());

            foreach (BuiltInCategory eBic in bics)
            {
                tList.Add(new ElementCategoryFilter(eBic));
            }

            LogicalOrFilter categoryFilter = new LogicalOrFilter(tList);

            // Filter: User specified Revit class FamilyInstance.
            LogicalAndFilter Criteria1 =
              new LogicalAndFilter(categoryFilter,
                                   new ElementClassFilter(typeof(FamilyInstance)));

            // Class filters added below are not limited to the requested categories: with
            // OST_Walls, every Wall matches by class alone. For example, {OST_StructuralColumns,
            // OST_Walls} yields column family instances plus all walls.
            IList<ElementFilter> filterClasses = new List<ElementFilter>();

            // Add other filters for OST_Walls, OST_Floors and OST_Roofs. 
            if (bics.Contains(BuiltInCategory.OST_Walls))
            {
                filterClasses.Add(new ElementClassFilter(typeof(Wall)));
            }

            if (bics.Contains(BuiltInCategory.OST_Floors))
            {
                filterClasses.Add(new ElementClassFilter(typeof(Floor)));
            }

            if (bics.Contains(BuiltInCategory.OST_Roofs))
            {
                filterClasses.Add(new ElementClassFilter(typeof(RoofBase)));
            }

            if (bics.Contains(BuiltInCategory.OST_PointLoads))
            {
                filterClasses.Add(new ElementClassFilter(typeof(Autodesk.Revit.DB.Structure.PointLoad)));
            }

            if (bics.Contains(BuiltInCategory.OST_LineLoads))
            {
                filterClasses.Add(new ElementClassFilter(typeof(Autodesk.Revit.DB.Structure.LineLoad)));
            }

            if (bics.Contains(BuiltInCategory.OST_AreaLoads))
            {
                filterClasses.Add(new ElementClassFilter(typeof(Autodesk.Revit.DB.Structure.AreaLoad)));
            }

            if (bics.Contains(BuiltInCategory.OST_LoadCases))
            {
                filterClasses.Add(new ElementClassFilter(typeof(Autodesk.Revit.DB.Structure.LoadCase)));
            }

            if (bics.Contains(BuiltInCategory.OST_Loads))
            {
                filterClasses.Add(new ElementClassFilter(typeof(Autodesk.Revit.DB.Structure.LoadCombination)));
            }

            // The family-instance criterion is always part of the OR, so it applies even when no
            // class filter was added.
            filterClasses.Add(Criteria1);

            LogicalOrFilter Criteria2 = new LogicalOrFilter(filterClasses);
            var tCol = new FilteredElementCollector(doc);
            tCol.WherePasses(Criteria2);

            return tCol;
        }

        //Use writer.WriteString() instead!
        [Obsolete("use writer.WriteString()")]
        public static void WriteStreamStr(String pString,Stream pStream)
        {
            if(pStream == null)
            {
                throw new ArgumentNullException();
            }

            // Unicode here is UTF-16, so each char takes two bytes; the layout is an Int32 length
            // followed by that many chars, and null is written as length 0.
            BinaryWriter tWriter = new BinaryWriter(pStream, System.Text.Encoding.Unicode);
            String tStr = "";

            if(pString != null)
            {
                tStr = pString;
            }

            Int32 tCount = tStr.Length;
            tWriter.Write(tCount);

            for(Int32 i = 0;i < tCount;++i) {
                tWriter.Write(tStr[i]);
            }

            // The writer is flushed but not disposed, which leaves pStream open for the caller.
            tWriter.Flush();
        }

        public static void Unpin(IEnumerable<ElementId> ids, Document doc)
        {
            // Only pinned elements are changed; setting Pinned modifies the document, so Revit
            // requires an open transaction.
            foreach (Element e in ids.Select(doc.GetElement).Where(e => e.Pinned))
            {
                e.Pinned = false;
            }
        }

        public static Transform GetProjectLocationTransform(this Document doc)
        {

            if (Trafo != null)
            {
                return Trafo;
            }

            Transform trafo;

            // Without a cached value, a null document gives Identity, and that result is not
            // cached.
            if (doc == null)
                return Transform.Identity;
            var orig = Autodesk.Revit.DB.XYZ.Zero;

            ProjectPosition ppos = doc.ActiveProjectLocation.GetProjectPosition(orig);

            var offt = new Autodesk.Revit.DB.XYZ(ppos.EastWest, ppos.NorthSouth, ppos.Elevation);
            var Offset = Transform.CreateTranslation(offt);

            var Rot = Transform.CreateRotationAtPoint(Autodesk.Revit.DB.XYZ.BasisZ, ppos.Angle, Autodesk.Revit.DB.XYZ.Zero);

            // Offset.Multiply(Rot) applies the rotation about Z first and the translation second,
            // so a point p maps to Rot(p) + offt.
            trafo = Offset.Multiply(Rot);

            Trafo = trafo;

            return Trafo;
        }

        /// <summary>
        /// Collects instance parameters, then the type's, then the family's, each as (definition
        /// name, display string); a name appearing at several levels is kept each time.
        /// </summary>
        public static IEnumerable<Tuple<string, string>> AllParametersToList(FamilyInstance e)
        {
            var ParSet = e.Parameters;

            List<Tuple<string, string>> Res = new List<Tuple<string, string>>();

            var iter = ParSet.GetEnumerator();

            iter.Reset();

            while (iter.MoveNext())
            {
                if (iter.Current is Parameter p)
                    Res.Add(new Tuple<string, string>(p.Definition.Name, p.AsValueString()));
            }

            if (e.Symbol != null)
            {
                ParSet = e.Symbol.Parameters;
                iter = ParSet.GetEnumerator();

                iter.Reset();
                while (iter.MoveNext())
                {
                    if (iter.Current is Parameter p)
                        Res.Add(new Tuple<string, string>(p.Definition.Name, p.AsValueString()));
                }

                if (e.Symbol.Family != null)
                {
                    ParSet = e.Symbol.Family.Parameters;
                    iter = ParSet.GetEnumerator();

                    iter.Reset();
                    while (iter.MoveNext())
                    {
                        if (iter.Current is Parameter p)
                            Res.Add(new Tuple<string, string>(p.Definition.Name, p.AsValueString()));
                    }
                }
            }
            // Tuples sort by name first, then by value string.
            Res.Sort();

            return Res;
        }

        /// <summary>
        /// Collects the element's parameters plus every public non-indexed property read by
        /// reflection, using ToString for the value. Null property values are skipped, and a
        /// property whose getter throws is listed as !!!Ex: followed by the exception message.
        /// </summary>
        public static IEnumerable<Tuple<string, string>> AllParametersToList(this Element e)
        {
            var ParSet = e.Parameters;

            List<Tuple<string, string>> Res = new List<Tuple<string, string>>();

            var iter = ParSet.GetEnumerator();

            iter.Reset();

            while (iter.MoveNext())
            {
                if (iter.Current is Parameter p)
                    Res.Add(new Tuple<string, string>(p.Definition.Name, p.AsValueString()));
            }

            var tType = e.GetType();

            foreach (var tProp in tType.GetProperties())
            {
                if (tProp != null && !tProp.GetIndexParameters().Any())
                {
                    try
                    {
                        var tVal = tProp.GetValue(e);
                        if (tVal == null)
                            continue;

                        Res.Add(new Tuple<string, string>(tProp.Name, tVal.ToString()));
                    }
                    catch (Exception ex)
                    {
                        Res.Add(new Tuple<string, string>(tProp.Name, "!!!Ex:" + ex.Message));
                    }
                }
            }

            Res.Sort();

            return Res;
        }

        public static void ListAllParameters(FamilyInstance e)
        {
            // Writes each pair as name, four spaces, value, to a text file named after the element
            // id; an existing file is overwritten.
            var T = new StreamWriter(@"c:\Users\DevUser\Desktop\" + e.Id + ".txt");
            var Res = AllParametersToList(e);

            foreach (Tuple<string, string> s in Res)
            {
                T.WriteLine(s.Item1 + "    " + s.Item2);
            }

            T.Flush();
            T.Close();
        }

        public static void ListAllParameters(Element e)
        {
            // An argument typed as Element binds to the Element overload even when it is a
            // FamilyInstance, so this output lists reflected properties rather than type and
            // family parameters.
            var T = new StreamWriter(@"c:\Users\DevUser\Desktop\" + e.Id + ".txt");
            var Res = AllParametersToList(e);

            foreach (Tuple<string, string> s in Res)
            {
                T.WriteLine(s.Item1 + "    " + s.Item2);
            }

            T.Flush();
            T.Close();
        }
    }
}
