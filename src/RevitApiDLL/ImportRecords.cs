/*
 * Snaps 3D points onto an integer grid so that nearby points count as one, and reads edge-geometry
 * records from a binary stream. RVectorRecord multiplies each coordinate by a scale and floors it.
 * VectorComparer compares and hashes only those grid integers, so Vector3List, a dictionary built
 * on that comparer, keys points by grid cell. VonalGeomRec reads endpoint indices, a type byte and
 * type-specific fields, taking referenced points from the vertex array of its ImportFromAxis.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;


namespace RevitApiDLL
{
    /// <summary>
    /// Egy rekord 3D térbeli vektornak.
    /// </summary>

    public struct RVectorRecord
    {
        public Vector3 Vector;
        /// <summary>
        /// Grid cell of Vector, filled by Create; the only part of the record used for equality and
        /// hashing.
        /// </summary>
        public Vector3I StoreData;
        public int Index;
        /// <summary>
        /// Eps acts as cells per unit: with Eps = 100000, x = 1.234567 gives 123456.7 and cell
        /// 123456, while x = -0.000001 gives -0.1 and cell -1, since flooring rounds negatives
        /// down. Points closer than 1/Eps still land in different cells when they straddle a
        /// boundary.
        /// </summary>
        public void Create(Vector3 V, double Eps)
        {
            Vector = V;
            StoreData.x = ((int)Math.Floor(V.x * (Eps)));
            StoreData.y = ((int)Math.Floor(V.y * (Eps)));
            StoreData.z = ((int)Math.Floor(V.z * (Eps)));
        }

        /// <summary>
        /// Field order is the three doubles, then the three grid integers, then Index, each
        /// labelled with prefix and a field name; a reader must take them in the same order.
        /// </summary>
        public void WriteToStream(BinaryWriter writer, VersionRec Version, String prefix)
        {
            writer.WriteDouble(Vector.x, prefix, "Vector.x");
            writer.WriteDouble(Vector.y, prefix, "Vector.y");
            writer.WriteDouble(Vector.z, prefix, "Vector.z");

            writer.WriteInt32(StoreData.x, prefix, "StoreData.x");
            writer.WriteInt32(StoreData.y, prefix, "StoreData.y");
            writer.WriteInt32(StoreData.z, prefix, "StoreData.z");

            writer.WriteInt32(Index, prefix, "Index");
        }
    }


    class VectorComparer : IEqualityComparer<RVectorRecord>
    {

        public bool Equals(RVectorRecord A, RVectorRecord B)
        {
            return (A.StoreData.x == B.StoreData.x) && (A.StoreData.y == B.StoreData.y) && (A.StoreData.z == B.StoreData.z);
        }

        /// <summary>
        /// Sums the cell coordinates, so (1,2,3) and (3,2,1) both hash to 6; equal cells always
        /// give equal hashes, which is what the dictionary relies on.
        /// </summary>
        public int GetHashCode(RVectorRecord A)
        {
            return Math.Abs(A.StoreData.x + A.StoreData.y + A.StoreData.z);
        }
    }

    /// <summary>
    /// Maps a grid-snapped point to the caller's index; any point falling in an already stored cell
    /// counts as present.
    /// </summary>
    public class Vector3List : Dictionary<RVectorRecord, Int32>
    {
        private double fEps = 1e-05;
        private readonly double fScale = 1.1e+06;
        /***
         * Épsilon alapján hatarozza meg a szorzot, ami egeszítéket eredményez. 
         */
        public Vector3List(Double _Epsilon) : base(new VectorComparer())
        {
            fEps = _Epsilon;
            // The scale is the reciprocal of the spacing: _Epsilon = 0.001 gives 1000 cells per
            // unit, replacing both defaults above.
            fScale = 1 / fEps;
        }

        /**
         * Belsőleg q keresése rekord alapján.
         */
        private Int32 IndexOf(RVectorRecord V)
        {
            var id = -1;
            if (TryGetValue(V, out id))
            {
                return id;
            }
            return -1;
        }
        /***
         * Belsőleg q keresése rekord alapján.
         */
        private Int32 IndexOf(Vector3 V)
        {
            RVectorRecord rVec = new RVectorRecord();
            rVec.Create(V, fScale);
            return this.IndexOf(rVec);
        }

        /**
         * Visszadja ha tartalmazza a megadott koordinatakat
         */
        public Boolean ContainsVector(Vector3 V, out Int32 Index)
        {
            RVectorRecord rVec = new RVectorRecord();
            rVec.Create(V, fScale);
            // Presence is judged from the stored value, so a cell stored with a negative Index
            // reports false.
            Index = this.IndexOf(rVec);
            return Index > -1;
        }

        public Boolean ContainsVector(RVectorRecord V, out Int32 Index)
        {
            Index = this.IndexOf(V);
            return Index > -1;
        }

        /**
         * Meghivasra visszadja a belement vektor analog indexét, ha nem létezik akkor hozzáadja és visszatér true-val
         * */
        public Boolean AddVector(Vector3 V, Int32 Index, out Int32 PointID)
        {
            RVectorRecord rVec = new RVectorRecord();
            rVec.Create(V, fScale);
            rVec.Index = Index;

            Int32 PID = -1;

            if (!ContainsVector(rVec, out PID))
            {
                // For a new cell, PointID is the count before adding (0 for the first point). For
                // an existing cell, it is the value stored at insertion, which is the Index passed
                // then.
                PointID = this.Count();
                Add(rVec, Index);
                return true;
            }

            PointID = PID;
            return false;
        }

        public void DeleteVector(Vector3 V)
        {
            RVectorRecord rVec = new RVectorRecord();
            rVec.Create(V, fScale);
            // Index does not affect removal because the comparer looks only at the grid cell;
            // Remove ignores an absent cell.
            rVec.Index = 0;

            Remove(rVec);
        }

        public void WriteToStream(BinaryWriter writer, VersionRec Version, String prefix)
        {
            // Writes the count, then each key labelled VR[1], VR[2] and so on; dictionary values
            // are not written, only each key's own Index.
            var arr = this.Keys.ToArray();

            Int32 Count = arr.Count();
            writer.WriteInt32(Count, prefix, "Count");

            Count = 0;
            foreach (var v in arr)
            {
                v.WriteToStream(writer, Version, $"VR[{++Count}]");
            }
        }
    }

    public class VonalGeomRec
    {
        internal SzerkelemAdat FOwner;
        internal ImportFromAxis FImportObj;
        
        internal Int32 R1;
        internal Int32 R2;
        internal eVonalGeomTip RVonalGeomTip;
        internal readonly XYZ[] RBezierKontrolPoints = new XYZ[2];   // Bezier p1-2
        internal XYZ RKp;
        internal XYZ RNormV;
        internal XYZ RMajorEndPt;
        internal Double RAlfa;
        internal Double RRatio;
        internal Double RStartAlfa;
        internal Double REndAlfa;

        /// <summary>
        /// Chains to the ImportFromAxis constructor with szerkelem.FOwner, so FImportObj and
        /// FOwner.FOwner start as the same object and both lookup paths in LoadFromStream read the
        /// same vertex array.
        /// </summary>
        internal VonalGeomRec(SzerkelemAdat szerkelem) : this(szerkelem.FOwner)
        {
            FOwner = szerkelem;
        }

        internal VonalGeomRec(ImportFromAxis importObj)
        {
            FImportObj = importObj;
        }

        public static VonalGeomRec CreateFromStream([In]ImportFromAxis importObj, [In]BinaryReader reader, [In]String prefix, [In]Int32 version)
        {
            VonalGeomRec geomRec = new VonalGeomRec(importObj);
            geomRec.LoadFromStream(reader, prefix, version);
            return geomRec;
        }

        public XYZ Point1
        {
            get
            {
                return FImportObj.FVertices[R1];
            }
        }
        public XYZ Point2
        {
            get
            {
                return FImportObj.FVertices[R2];
            }
        }

        public XYZ Direction
        {
            get
            {
                // Vector from Point1 to Point2, not normalized; its length is the distance between
                // the endpoints.
                return (this.Point2 - this.Point1);
            }
        }

        /// <summary>
        /// Reads R1, R2 and a one-byte type, then the fields for that type. A nonzero point id
        /// takes the vertex at that index, while 0 means an XYZ follows inline, so vertex 0 cannot
        /// be referenced by id.
        /// </summary>
        internal void LoadFromStream(BinaryReader reader, String prefix, Int32 version)
        {
            this.R1 = reader.ReadInt32(prefix, "R1");
            this.R2 = reader.ReadInt32(prefix, "R2");

            this.RVonalGeomTip = (eVonalGeomTip)reader.ReadByte(prefix, "RVonalGeomTip");

            switch (RVonalGeomTip)
            {
                case eVonalGeomTip.VgtIv:
                case eVonalGeomTip.VgtEllipszis:
                    {
                        // For example, id 5 takes FVertices[5] and reads nothing more, while id 0
                        // reads an inline XYZ next.
                        Int32 Temp = reader.ReadInt32(prefix, "RKp_wId");
                        if (FOwner != null)
                            this.RKp = Temp == 0 ? reader.ReadXYZ(prefix, "RKp") : this.FOwner.FOwner.FVertices[Temp];
                        else
                            this.RKp = Temp == 0 ? reader.ReadXYZ(prefix, "RKp") : this.FImportObj.FVertices[Temp];
                        this.RNormV = reader.ReadXYZ(prefix, "RNormV");
                        this.RAlfa = reader.ReadDouble(prefix, "RAlfa");
                        Temp = reader.ReadInt32(prefix, "RMajorEndPt_wId");
                        if (FOwner != null)
                            this.RMajorEndPt = Temp == 0 ? reader.ReadXYZ(prefix, "RMajorEndPt") : this.FOwner.FOwner.FVertices[Temp];
                        else
                            this.RMajorEndPt = Temp == 0 ? reader.ReadXYZ(prefix, "RMajorEndPt") : this.FImportObj.FVertices[Temp];
                        this.RRatio = reader.ReadDouble(prefix, "RRatio");
                        this.RStartAlfa = reader.ReadDouble(prefix, "RStartAlfa");
                        this.REndAlfa = reader.ReadDouble(prefix, "REndAlfa");
                    } break;

                case eVonalGeomTip.VgtBezier:
                    {
                        // Both stored control points use the same id-or-inline rule as the arc
                        // fields.
                        Int32 k0 = reader.ReadInt32(prefix, "RBezierKontrolPoints_wID");
                        if (FOwner != null)
                            this.RBezierKontrolPoints[0] = k0 == 0 ? reader.ReadXYZ(prefix, "RBezierKontrolPoints[0]") : this.FOwner.FOwner.FVertices[k0];
                        else
                            this.RBezierKontrolPoints[0] = k0 == 0 ? reader.ReadXYZ(prefix, "RBezierKontrolPoints[0]") : this.FImportObj.FVertices[k0];

                        Int32 k1 = reader.ReadInt32(prefix, "");
                        if (FOwner != null)
                            this.RBezierKontrolPoints[1] = k1 == 0 ? reader.ReadXYZ(prefix, "RBezierKontrolPoints[1]") : this.FOwner.FOwner.FVertices[k1];
                        else
                            this.RBezierKontrolPoints[1] = k1 == 0 ? reader.ReadXYZ(prefix, "RBezierKontrolPoints[1]") : this.FImportObj.FVertices[k1];
                    } break;

                case eVonalGeomTip.VgtEgyenes:
                case eVonalGeomTip.VgtInvalid:
                    break;

                // Any other type byte throws after R1, R2 and the byte have been consumed, leaving
                // the reader partway through the record.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }


    public struct RWorkFlowHelpRec
    {
        internal EWorkFlowElementType ElemTipus;
        internal Int32[] Indexek;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal Boolean Szerkelem()
        {
            // True only for the Member element type.
            return ElemTipus == EWorkFlowElementType.Member;
        }
    }

    /// <summary>
    /// Ambiguous display element list
    /// </summary>
    public class AmbiguousElements
    {
        /// <summary>
        /// The number of ambiguous display elements
        /// </summary>
        public Int32 Count { get => Data.Count; }
        internal List<AmbiguousElementRec> Data = new List<AmbiguousElementRec>();
    }
}
