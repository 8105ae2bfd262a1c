/*
 * Groups imported members that share a structural type and a pair of section numbers. For each
 * group it records the family file, the member ids and whether the family is prefabricated.
 * TryGetValue finds an existing group and Add creates one. Deletefiles later removes the family
 * files of every non-prefabricated group.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace RevitApiDLL
{
    public class SzerkelemSzotar
    {
        public readonly Dictionary<RKey, RValue> Dict = new Dictionary<RKey, RValue>();
        private readonly ImportFromAxis _fImportObj;

        public struct RKey
        {
            internal readonly int Sect1;
            internal readonly int Sect2;
            internal readonly StructuralType StructType;

            public RKey(StructuralType sType, int s1, int s2)
            {
                Sect1 = s1;
                Sect2 = s2;
                StructType = sType;
            }

            public override int GetHashCode()
            {
                // Combines all three fields, so keys that Equals treats as equal always hash the
                // same.
                return Sect1.GetHashCode() ^ Sect2.GetHashCode() ^ StructType.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                if (!(obj is RKey))
                    return false;

                RKey other = (RKey)obj;
                return (Sect1 == other.Sect1) && (Sect2 == other.Sect2) && (StructType == other.StructType);
            }

            public override string ToString()
            {
                return ToString("SzerkelemSzotar");
            }

            public string ToString(string prefix)
            {
                return string.Format("{0}(Sect1={1},Sect2={2} StructType={3})", prefix, Sect1, Sect2,
                    StructType.ToString());
            }
        }

        public struct RValue
        {
            internal string FileName;
            internal List<int> FSzerkelemIdList;
            internal bool PreFabricated;
            internal string SymbolBaseName;
            internal StructuralType Type;
        }

        public SzerkelemSzotar(ImportFromAxis importobj) { _fImportObj = importobj; }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the key is already present; use TryGetValue
        /// to look up an existing group first.
        /// </summary>
        public void Add(RKey key, RValue value) { Dict.Add(key, value); }

        public bool TryGetValue(RKey key, out RValue value) { return Dict.TryGetValue(key, out value); }

        public void Deletefiles()
        {
            // Prefabricated families are left alone. ToList takes a snapshot of the matching
            // values before any file is deleted.
            foreach (RValue v in Dict.Values.Where(v => !v.PreFabricated).ToList()) { System.IO.File.Delete(v.FileName); }
        }
    }
}
