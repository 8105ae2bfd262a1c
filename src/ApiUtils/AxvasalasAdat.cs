/*
 * Reads the reinforcement description of one imported element from a binary stream: a header with
 * the element ID and type, an optional block of reinforcement parameters, and then a run of
 * reinforcement layers. CreateFromStream builds the object around its ImportFromAxis owner and
 * calls LoadFromStream. LoadFromStream calls LoadReinforcementParams and then
 * AxVasalasReteg.LoadFromStream once for each layer. Each layer keeps a reference back to this
 * object and reads ElementType from it, so the type must be set before any layer is loaded.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.IO;

namespace RevitApiDLL
{
    public class AxVasalasAdat : ImportAdat
    {
        public readonly Logger Log = Logger.GetChannel("Vasalás", eLogLevel.Debug);
        public AxVasalasAdat(ImportFromAxis importobj)
        {
            FOwner = importobj;
        }
        public static AxVasalasAdat CreateFromStream(ImportFromAxis importobj, BinaryReader reader, string prefix, Int32 version)
        {
            AxVasalasAdat result = new AxVasalasAdat(importobj);
            result.LoadFromStream(reader, prefix, version);
            return result;
        }

        public int ElementID;
        public Matrix4x4 FMatrix;
        public double rRegioVastagsag;
        public bool rKellSzeges;
        public bool rKellLyukerosites;
        public bool rToldHosszSzabvSzerinti;
        public bool rLehorgHosszSzabvSzerinti;
        public double rLyukerositoAtmero;
        public double rLH1;
        public double rLH2;
        public eLeszegesTipus rLeszegesPreferencia;
        public eNemEgyertelmuViselkedes rNemEgyertelmuViselkedes;
        public bool rKellZartKengyelHaRovid;
        public double rRovidArany;
        public eBeagyRegioKezeles rBeagyRegio_KNB;
        public eBeagyRegioKezeles rBeagyRegio_BNK;
        public bool rFal;
        public eKengyelKialakitas rKengyelTipus;
        public bool rKengyelMindenkepp;
        public bool rKellTerbeliveTetel;
        /// <summary>
        /// Set from the header byte in LoadFromStream. Layers read it to decide whether contour
        /// data follows in their part of the stream.
        /// </summary>
        public eElementType ElementType { get; internal set; }
        public readonly List<AxVasalasReteg> FVasalasRetegek = new List<AxVasalasReteg>();
        public readonly List<Int32> ContourReinforcementIds = new List<Int32>();
        public readonly List<Int32> ExtraReinforcementIds = new List<Int32>();
        public readonly Dictionary<Int32, TRegioRebarDescriptor> RebarDescriptors = new Dictionary<Int32, TRegioRebarDescriptor>();
        public readonly List<RLeszegesRec> rLeszegesek = new List<RLeszegesRec>();
        /// <summary>
        /// The first layer read, or null when no layer was loaded.
        /// </summary>
        public AxVasalasReteg TopReinforcement { get { return FVasalasRetegek.Count > 0 ? FVasalasRetegek[0] : null; } }
        /// <summary>
        /// The last layer, but only when there are at least two. With a single layer this is null,
        /// while TopReinforcement returns that layer.
        /// </summary>
        public AxVasalasReteg BottomReinforcement { get { return FVasalasRetegek.Count > 1 ? FVasalasRetegek[FVasalasRetegek.Count - 1] : null; } }
        public Int32 rBetonAcelAnyagIndex { get; set; }

        /// <summary>
        /// Not read from the stream; it keeps this default unless it is assigned through the
        /// setter.
        /// </summary>
        public string MaterialQuality { get; set; } = "B500A";
        /// <summary>
        /// The outer size counts from the position before the size field itself, so the layer loop
        /// ends at readStartPosition plus outerStreamSize. For example, starting at 100 with
        /// outerStreamSize 500, layers are read while the position is below 600. The header's
        /// streamVersion only decides whether the parameter block is read; nested loaders receive
        /// the caller's version argument instead.
        /// </summary>
        public void LoadFromStream(BinaryReader reader, string prefix, Int32 version)
        {
            long readStartPosition = reader.BaseStream.Position;
            Log.Debug($"readStartPosition:{readStartPosition}");
            var outerStreamSize = reader.ReadInt64(prefix, "outerStreamSize");
            var streamVersion = reader.ReadInt32(prefix, "streamVersion");
            ElementID = reader.ReadInt32(prefix, "ElementID");
            // The type is stored as one byte and cast to the enum without a range check, so an
            // undefined byte value is kept as it is.
            ElementType = (eElementType)reader.ReadByte(prefix, "ElemType");
            Log.Debug($"{prefix}.ElemType:{ElementType}");
            // Streams below version 3 have no parameter block, so the r fields keep their defaults
            // and the ID lists and descriptor dictionary stay empty.
            if (streamVersion >= 3)
                LoadReinforcementParams(reader, $"{prefix}.Params", version);
            var index = 0;
            // The layer count is not stored. Loading continues until the declared outer size has
            // been consumed.
            while (reader.BaseStream.Position < readStartPosition + outerStreamSize)
            {
                var vasReteg = new AxVasalasReteg(this);

                vasReteg.LoadFromStream(reader, $"{prefix}.ReinforcementLayer[{index}]", version);
                FVasalasRetegek.Add(vasReteg);
                ++index;
            }
        }

        /// <summary>
        /// Reads the parameter block field by field in the order it was written; any change here
        /// must match the writer byte for byte. Enum fields are each read as a single byte and cast
        /// directly.
        /// </summary>
        private void LoadReinforcementParams(BinaryReader reader, string prefix, Int32 version)
        {
            Log.Debug($"{prefix}.loader version:{version}");
            FMatrix = reader.ReadMatrix4x4(prefix, "FMatrix", 0);
            rRegioVastagsag = reader.ReadDouble(prefix, "rRegioVastagsag");
            // Both ID lists are filled through ReadList, with a per-element reader that takes one
            // Int32.
            reader.ReadList(ContourReinforcementIds, (_reader, _prefix, _version) => { return _reader.ReadInt32(_prefix, "ID"); }, prefix, "Konturvasak", version);
            reader.ReadList(ExtraReinforcementIds, (_reader, _prefix, _version) => { return _reader.ReadInt32(_prefix, "ID"); }, prefix, "Erositovasak", version);
            // Each descriptor loads itself first and is then keyed by its own RebarDescriptorID.
            reader.ReadDictionary(RebarDescriptors,
                (_reader, _prefix, _version) => { TRegioRebarDescriptor descriptor = new TRegioRebarDescriptor(); descriptor.LoadFromStream(_reader, _prefix, _version); return descriptor; },
                (D) => D.RebarDescriptorID, prefix, "RebarDescriptors", version);
            rKellSzeges = reader.ReadBoolean(prefix, "rKellSzeges");
            rKellLyukerosites = reader.ReadBoolean(prefix, "rKellLyukerosites");
            rToldHosszSzabvSzerinti = reader.ReadBoolean(prefix, "rToldHosszSzabvSzerinti");
            rLehorgHosszSzabvSzerinti = reader.ReadBoolean(prefix, "rLehorgHosszSzabvSzerinti");
            rLyukerositoAtmero = reader.ReadDouble(prefix, "rLyukerositoAtmero");
            rLH1 = reader.ReadDouble(prefix, "rLH1");
            rLH2 = reader.ReadDouble(prefix, "rLH2");
            rLeszegesPreferencia = (eLeszegesTipus)reader.ReadByte(prefix, "rLeszegesPreferencia");
            rNemEgyertelmuViselkedes = (eNemEgyertelmuViselkedes)reader.ReadByte(prefix, "rNemEgyertelmuViselkedes");
            rKellZartKengyelHaRovid = reader.ReadBoolean(prefix, "rKellZartKengyelHaRovid");
            rRovidArany = reader.ReadDouble(prefix, "rRovidArany");
            rBeagyRegio_KNB = (eBeagyRegioKezeles)reader.ReadByte(prefix, "rBeagyRegio_KNB");
            rBeagyRegio_BNK = (eBeagyRegioKezeles)reader.ReadByte(prefix, "rBeagyRegio_BNK");
            // C# runs object initializer assignments in textual order, so the property order below
            // is also the field order in the stream.
            reader.ReadList(rLeszegesek, (_reader, _prefix, _version) =>
              {
                  var result = new RLeszegesRec()
                  {
                      rVonalIndex = _reader.ReadInt32(_prefix, "rVonalIndex"),
                      rKulsoPerem = _reader.ReadBoolean(_prefix, "rKulsoPerem"),
                      rEgyertelmu = _reader.ReadBoolean(_prefix, "rEgyertelmu"),
                      rKoriv = _reader.ReadBoolean(_prefix, "rKoriv"),
                      rSP = _reader.ReadXYZ(_prefix, "rSP"),
                      rEP = _reader.ReadXYZ(_prefix, "rEP"),
                      rKP = _reader.ReadXYZ(_prefix, "rKP"),
                      rNormV = _reader.ReadXYZ(_prefix, "rNormV"),
                      rRegioIndex = _reader.ReadInt32(_prefix, "rRegioIndex"),
                      rTipus = (eLeszegesTipus)_reader.ReadByte(_prefix, "rTipus"),
                      rMasikVastagsaga = _reader.ReadDouble(_prefix, "rMasikVastagsaga"),
                      rMasikNorm = _reader.ReadXYZ(_prefix, "rMasikNorm"),
                      rAnyagIrany = _reader.ReadXYZ(_prefix, "rAnyagIrany"),
                  };
                  return result;
              }, prefix, "RLeszegesRec", version);
             
            rFal = reader.ReadBoolean(prefix, "rFal");
            rKengyelTipus = (eKengyelKialakitas)reader.ReadByte(prefix, "rKengyelTipus");
            rKengyelMindenkepp = reader.ReadBoolean(prefix, "rKengyelMindenkepp");
            rKellTerbeliveTetel = reader.ReadBoolean(prefix, "rKellTerbeliveTetel");
            rBetonAcelAnyagIndex = reader.ReadInt32(prefix, "rBetonAcelAnyagIndex");


        }
        [Obsolete("Nem használt")]
        public void AddToLinear()
        {
        }

        [Obsolete("Nem használt")]
        XYZ new_point(XYZ p_1, double x, double y, double z, XYZ x_dir, XYZ y_dir)
        {
            XYZ p_2 = p_1 + x * x_dir;
            XYZ p_3 = p_2 + y * y_dir;
            return new XYZ(p_3.X, p_3.Y, p_3.Z + z);
        }

        [Obsolete("Nem használt")]
        public void GenerateRC(Document Document)
        {
        }
    }
}
