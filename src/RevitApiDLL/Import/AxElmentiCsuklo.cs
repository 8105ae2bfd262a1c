/*
 * Holds the edge hinges read during an AxisVM import, collected in AxElmentiCsukloList.
 * CreateFromStream reads the line index and the two region indices in stream order, then lets
 * CsukloRec read the hinge data that follows.
 */
using System.IO;

namespace RevitApiDLL
{
    public class AxElmentiCsukloList : DataList<AxElmentiCsuklo>
    {
    }

    /// <summary>
    /// Élmenti csukló két régió közös élén.
    /// Stream: Int32 VonalIndex; Int32 RegioIndex1; Int32 RegioIndex2; CsukloRec (7 × {Int32 CsukloTip; double Merevseg}).
    /// </summary>
    public class AxElmentiCsuklo
    {
        /// <summary>
        /// The import object passed to the constructor, which the hinge keeps as its owner.
        /// </summary>
        internal ImportFromAxis FOwner;
        internal int VonalIndex;
        internal int RegioIndex1;
        internal int RegioIndex2;
        internal CsukloRec Csuklo = new CsukloRec();

        public AxElmentiCsuklo(ImportFromAxis importobj)
        {
            FOwner = importobj;
        }

        public static AxElmentiCsuklo CreateFromStream(ImportFromAxis importobj, BinaryReader reader, string prefix, int version)
        {
            AxElmentiCsuklo result = new AxElmentiCsuklo(importobj);
            result.VonalIndex = reader.ReadInt32(prefix, nameof(VonalIndex));
            result.RegioIndex1 = reader.ReadInt32(prefix, nameof(RegioIndex1));
            result.RegioIndex2 = reader.ReadInt32(prefix, nameof(RegioIndex2));
            // The prefix is extended with ".Csuklo" so the hinge record's fields are labelled
            // under this hinge.
            result.Csuklo.LoadFromStream(reader, prefix + "." + nameof(Csuklo), version);
            return result;
        }
    }
}
