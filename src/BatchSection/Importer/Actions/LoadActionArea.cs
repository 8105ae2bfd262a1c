/*
 * Captures a structural area load's three force vectors when the object is built, then serializes
 * them after the base record, followed by the load's boundary loops and reference points. Each
 * force is converted on its own. If a conversion fails, that vector becomes zero and the
 * exporter's LoadError flag is raised, and the load is still exported. WriteData emits, in order:
 * the three forces, the loop count, one curve list per loop, the reference point count, and then
 * each point. A reader must consume the fields in that same sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace RevitApiDLL
{
    public class LoadActionArea : LoadAction
    {
        private readonly XYZ _force1;
        private readonly XYZ _force2;
        private readonly XYZ _force3;

        public LoadActionArea(AreaLoad load, ExportToAxis exportObj) : base(load, exportObj)
        {
            AType = ActionType.eatArea;
            try
            {
                // All three area forces pass true as the third ConvertValue argument, as the line
                // load does for its forces.
                _force1 = ConvertValue(load.ForceVector1, ActionType.eatArea, true);
            }
            catch (Exception)
            {
                // A zero vector stands in for an unconvertible force, so the readonly field is
                // assigned on every path and the constructor completes.
                _force1 = new XYZ();
                ExportObj.LoadError = true;
            }

            try
            {
                _force2 = ConvertValue(load.ForceVector2, ActionType.eatArea, true);
            }
            catch (Exception)
            {
                _force2 = new XYZ();
                ExportObj.LoadError = true;
            }

            try
            {
                _force3 = ConvertValue(load.ForceVector3, ActionType.eatArea, true);
            }
            catch (Exception)
            {
                _force3 = new XYZ();
                ExportObj.LoadError = true;
            }
        }

        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);
            writer.WriteXYZ(_force1, prefix, nameof(_force1));
            writer.WriteXYZ(_force2, prefix, nameof(_force2));
            writer.WriteXYZ(_force3, prefix, nameof(_force3));

            // The cast relies on FElem being an AreaLoad; any other element gives null here and
            // GetLoops throws.
            var loadElem = FElem as AreaLoad;
            var loops = loadElem.GetLoops();
            var loopCount = loops.Count;
            // The loop count comes before the loop data so a reader knows how many curve lists
            // follow.
            writer.WriteInt32(loopCount, prefix, $"{nameof(loopCount)}");
            var iloop = 0;
            // An iterator is created for every loop up front; each one is Reset before walking so
            // that its curves are read from the first one.
            var loopIterators = loops.Select(cc => cc.GetCurveLoopIterator()).ToArray();
            foreach (var l in loopIterators)
            {
                l.Reset();
                var cr = new List<Curve>();
                while (l.MoveNext())
                {
                    var c = l.Current;
                    cr.Add(c);
                }

                // Each loop is written under its own prefix, e.g. prefix.Loop[0], then
                // prefix.Loop[1], with iloop advanced after the label is formatted.
                cr.WriteToStream(writer, $"{prefix}.Loop[{iloop++}]");
            }

            var pc = loadElem.NumRefPoints;
            // Points are labelled P[0], P[1], ... and follow their count, so an area load with 3
            // reference points writes 3 and then three XYZ values.
            writer.WriteInt32(pc, prefix, "pointCount");
            for (var i = 0; i < pc; i++)
            {
                var p = loadElem.GetRefPoint(i);
                writer.WriteXYZ(p, prefix, $"P[{i}]");
            }
        }
    }
}
