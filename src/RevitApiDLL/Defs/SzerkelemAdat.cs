/*
 * Reads one structural member record from a binary import stream and keeps it for later use.
 * SzerkelemAdat is built through CreateFromStream, which reads the fields in a fixed order, with
 * several blocks gated by the stream version. It then adjusts the orientation matrix according to
 * FLokX. Length derives a length from the owner's vertex list and the line geometry record.
 * AxSzerkelemAdatStore holds these records keyed by FSzerkelemId.
 */
using System;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace RevitApiDLL
{
    public class AxSzerkelemAdatStore : DataDictionary<SzerkelemAdat>
    {
        /// <summary>
        /// Passes a lambda returning FSzerkelemId as the key. Records from streams older than
        /// version 5 never read that id, so they all carry the default 0.
        /// </summary>
        public AxSzerkelemAdatStore() : base(d => d.FSzerkelemId) { }
    }

    public class SzerkelemAdat : ImportAdat
    {
        internal int FAnyagSz = -1;
        internal string FamilyFileName = "";
        internal Matrix3x3 FMatrix;
        internal VonalGeomRec FVonalGeomRec;
        internal int FSzelv1;
        internal int FSzelv2;
        internal byte FLokX;
        internal bool FIsColumn;
        internal int FSzintIndex;
        public int FSzerkelemId;

        internal bool PrefabFamily = false;

        internal bool FKellTamaszAla;
        internal int FKapcsRegio1;
        internal int FKapcsRegio2;
        internal bool FBorda;
        internal bool FVanBordaExc;
        internal bool FVanRudExc;
        internal XYZ FExc1;
        internal XYZ FExc2;
        internal eBordaExcTip FExcType = eBordaExcTip.EtKozepso;
        /// <summary>
        /// Two slots, indexed 0 and 1. They are filled only from version 6 streams in which
        /// FVanRudExc is set.
        /// </summary>
        internal eRudExcTip[] FRudExcTipus = new eRudExcTip[2];

        public AnalyticalMember AnalyticalRepresentation { get; set; }
        internal ReferenciaRec ReferenciaRec = new ReferenciaRec();
        /// <summary>
        /// Both joint records are created here, so they exist even when a pre-version-6 stream
        /// leaves them unread.
        /// </summary>
        internal CsukloRec KezdoCsuklo = new CsukloRec();
        internal CsukloRec VegCsuklo = new CsukloRec();

        public SzerkelemAdat(ImportFromAxis importobj) { FOwner = importobj; }

        public static SzerkelemAdat CreateFromStream(ImportFromAxis importobj, BinaryReader reader, string prefix,
            int version, int _importIndex)
        {
            SzerkelemAdat result = new SzerkelemAdat(importobj);
            result.LoadFromStream(reader, prefix, version, _importIndex);
            return result;
        }

        /// <summary>
        /// Reads must follow the writer's order exactly, and each version check skips fields that
        /// older streams lack. A version 4 stream, for example, skips FSzerkelemId, FVanBordaExc,
        /// FVanRudExc and both joints, but still supplies the guid and ReferenciaRec.
        /// </summary>
        public void LoadFromStream(BinaryReader reader, string prefix, int version, int _importIndex)
        {
            IndexInImport = _importIndex;
            if (version >= 5)
            {
                FSzerkelemId = reader.ReadInt32(prefix, "FSzerkelemId");
            }

            FIsColumn = reader.ReadBoolean(prefix, "FIsColumn");
            FSzintIndex = reader.ReadInt32(prefix, "FSzintIndex");
            FMatrix = reader.ReadMatrix3x3(prefix, "FMatrix", version);
            if (version >= 3)
            {
                string guid = reader.ReadString(prefix, "guid");
                // An empty or null guid leaves AxisRevitWorkFlowGuid at the value it already had.
                if (!string.IsNullOrEmpty(guid))
                {
                    AxisRevitWorkFlowGuid = guid;
                }
            }

            FVonalGeomRec = new VonalGeomRec(this);
            FVonalGeomRec.LoadFromStream(reader, prefix + ".Line", version);
            FSzelv1 = reader.ReadInt32(prefix, "FSzelv1");
            FSzelv2 = reader.ReadInt32(prefix, "FSzelv2");
            FAnyagSz = reader.ReadInt32(prefix, "FAnyagSz");
            FLokX = reader.ReadByte(prefix, "FLokX");
            FKapcsRegio1 = reader.ReadInt32(prefix, "FKapcsRegio1");
            FKapcsRegio2 = reader.ReadInt32(prefix, "FKapcsRegio2");
            FBorda = reader.ReadBoolean(prefix, "FBorda");
            FVanBordaExc = false;
            FVanRudExc = false;
            // From version 6 the flags set the byte layout. FVanBordaExc gives one FExcType byte,
            // FVanRudExc alone gives two FRudExcTipus bytes, and neither gives one FExcType byte.
            // Older streams always hold one FExcType byte.
            if (version >= 6)
            {
                FVanBordaExc = reader.ReadBoolean(prefix, "FVanBordaExc");
                FVanRudExc = reader.ReadBoolean(prefix, "FVanRudExc");
                if (FVanBordaExc)
                    FExcType = (eBordaExcTip)reader.ReadByte(prefix, "FExcType");
                else if (FVanRudExc)
                {
                    FRudExcTipus[0] = (eRudExcTip)reader.ReadByte(prefix, "FRudExcTipus[0]");
                    FRudExcTipus[1] = (eRudExcTip)reader.ReadByte(prefix, "FRudExcTipus[1]");
                }
                else
                    FExcType = (eBordaExcTip)reader.ReadByte(prefix, "FExcType");
            }
            else
                FExcType = (eBordaExcTip)reader.ReadByte(prefix, "FExcType");

            FExc1 = reader.ReadXYZ(prefix, "FExc1");
            FExc2 = reader.ReadXYZ(prefix, "FExc2");
            if (version >= 3)
            {
                ReferenciaRec.LoadFromStream(reader, prefix + ".ReferenciaRec", version);
            }

            // When FLokX is not 1, the first two rows of the matrix are negated and the third row
            // is kept, so a row (1, 0, 0) becomes (-1, 0, 0). This runs on every load, so the
            // matrix must be freshly read first.
            if (FLokX != 1)
            {
                FMatrix.fData[0, 0] = -FMatrix.fData[0, 0];
                FMatrix.fData[0, 1] = -FMatrix.fData[0, 1];
                FMatrix.fData[0, 2] = -FMatrix.fData[0, 2];
                FMatrix.fData[1, 0] = -FMatrix.fData[1, 0];
                FMatrix.fData[1, 1] = -FMatrix.fData[1, 1];
                FMatrix.fData[1, 2] = -FMatrix.fData[1, 2];
            }

            /// get the joint settings
            if (version >= 6)
            {
                KezdoCsuklo.LoadFromStream(reader, prefix + ".KezdoCsuklo", version);
                VegCsuklo.LoadFromStream(reader, prefix + ".VegCsuklo", version);
            }
        }

        /// <summary>
        /// Endpoints come from the owner's FVertices, indexed by R1 and R2 of the line record.
        /// </summary>
        internal double Length()
        {
            eVonalGeomTip vTip = FVonalGeomRec.RVonalGeomTip;

            switch (vTip)
            {
                case eVonalGeomTip.VgtEgyenes:
                    // A straight line returns the distance between the vertices at R1 and R2.
                    XYZ p1 = FOwner.FVertices[FVonalGeomRec.R1];
                    XYZ p2 = FOwner.FVertices[FVonalGeomRec.R2];
                    return p1.DistanceTo(p2);

                case eVonalGeomTip.VgtIv:
                    // An arc returns the distance from the vertex at R1 to RKp times the absolute
                    // RAlfa, so a distance of 2 with RAlfa -1.5 gives 3. A negative RAlfa still
                    // yields a positive length.
                    XYZ v1 = FOwner.FVertices[FVonalGeomRec.R1];
                    XYZ v2 = FVonalGeomRec.RKp;
                    return v2.DistanceTo(v1) * Math.Abs(FVonalGeomRec.RAlfa);

                // Ellipse, Bezier and invalid geometry report 0, the same as a zero-length member;
                // any other enum value throws.
                case eVonalGeomTip.VgtEllipszis:
                case eVonalGeomTip.VgtBezier:
                case eVonalGeomTip.VgtInvalid:
                    return 0;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
