/*
 * Reads fixed-layout binary records of an imported model and keeps default support dimensions in a
 * JSON file. Each record's LoadFromStream reads its fields from a BinaryReader in a fixed order
 * and calls nested records' loaders with a longer dotted prefix, so the read order must match the
 * stream exactly. Flags and type bytes decide which fields follow. ImportAdat is the base of
 * imported items and reports each assigned Revit element to the owner's workflow.
 * DefaultSupportParameters persists five support dimensions in the user's application data folder
 * and copies itself by a JSON round trip.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Autodesk.Revit.DB;

namespace RevitApiDLL
{
#pragma warning disable CS0168 // A változó deklarálva van, de soha nem lett használva

  public class ReferenciaRec
  {
    internal eReferenciaTipus Tipus = eReferenciaTipus.RefNincs;
    internal Vector3 P1 = Vector3.NullVector();
    internal Vector3 P2 = Vector3.NullVector();
    internal Vector3 P3 = Vector3.NullVector();
    internal double Beta;

    /// <summary>
    /// Layout: one type byte, three Vector3 values, then one double. The points remain null vectors
    /// until this runs.
    /// </summary>
    internal void LoadFromStream(BinaryReader reader, string prefix, int version)
    {
      Tipus = (eReferenciaTipus)reader.ReadByte(prefix, nameof(Tipus));
      P1 = reader.ReadVector3(prefix, nameof(P1));
      P2 = reader.ReadVector3(prefix, nameof(P2));
      P3 = reader.ReadVector3(prefix, nameof(P3));
      Beta = reader.ReadDouble(prefix, nameof(Beta));
    }
  }

  public abstract class ImportAdat
  {
    /// <summary>
    /// Setting the element also reports it to the owner's workflow, when one exists, together with
    /// this item's import index and whether it is a SzerkelemAdat. FOwner must be assigned first,
    /// or the setter throws NullReferenceException.
    /// </summary>
    public Element Representation
    {
      get => _Representation;
      set
      {
        _Representation = value;
        FOwner.WorkFlow?.SetElementsWorkFlowGuid(IndexInImport, value, this is SzerkelemAdat);
      }
    }
    internal string AxisRevitWorkFlowGuid = "";
    internal ImportFromAxis FOwner;
    /// <summary>
    /// Starts at -1, and that value is passed to the workflow unchanged if Representation is set
    /// before an index is assigned.
    /// </summary>
    internal int IndexInImport = -1;
    internal bool Skipped;
    internal bool Imported;

    private Element _Representation;

  }

  public class CsukloRec
  {
    /// <summary>
    /// Seven hinge slots, each with a type and a stiffness. Every stiffness is 1e8 until loaded.
    /// </summary>
    internal CsukloTip[] Tipus = new CsukloTip[7];
    internal double[] Merevseg = [1e8, 1e8, 1e8, 1e8, 1e8, 1e8, 1e8];

    internal void LoadFromStream(BinaryReader reader, string prefix, int version)
    {
      // Each slot is stored as an Int32 type followed directly by its double stiffness. The values
      // are interleaved rather than stored as two arrays, giving seven pairs and fourteen reads.
      for (int i = 0; i < Tipus.Length; i++)
      {
        int t = reader.ReadInt32(prefix + $".Csuklo[{i}]", nameof(CsukloTip));
        Tipus[i] = (CsukloTip)t;
        Merevseg[i] = reader.ReadDouble(prefix + $".Csuklo[{i}]", nameof(Merevseg));
      }
    }


    /// <summary>
    /// True only when all seven slots are Fix; any single other type makes it false.
    /// </summary>
    internal bool IsFixed()
      => Tipus.All(csukloTip => csukloTip == CsukloTip.Fix);
  }


  internal struct BordaKiosztasRec
  {
    internal bool RDef;
    internal eBordaExcTip RExcTip;
    internal double Rh;
    internal double Rv;
    internal double Rd;
    internal double RExc;

    /// <summary>
    /// Layout: a flag, one type byte, then four doubles. The type is logged after reading because
    /// it arrives as a raw byte cast to the enum.
    /// </summary>
    internal void LoadFromStream(BinaryReader reader, string prefix, int version)
    {
      RDef = reader.ReadBoolean(prefix, nameof(RDef));
      RExcTip = (eBordaExcTip)reader.ReadByte(prefix, nameof(RExcTip));
      reader.LogDebug($"{prefix}.{nameof(RExcTip)}:{RExcTip}");
      Rh = reader.ReadDouble(prefix, nameof(Rh));
      Rv = reader.ReadDouble(prefix, nameof(Rv));
      Rd = reader.ReadDouble(prefix, nameof(Rd));
      RExc = reader.ReadDouble(prefix, nameof(RExc));
    }
  }


  internal struct BordasRegioRec
  {
    internal BordaKiosztasRec X;
    internal BordaKiosztasRec Y;
    internal XYZ ROrigo;
    internal bool RTenylegesBorda;

    internal void LoadFromStream(BinaryReader reader, string prefix, int version)
    {
      // Both directions use the same BordaKiosztasRec layout and come before the origin and the
      // flag. The prefix gains ".X" or ".Y" so their log entries can be told apart.
      X.LoadFromStream(reader, prefix + ".X", version);
      Y.LoadFromStream(reader, prefix + ".Y", version);
      ROrigo = reader.ReadXYZ(prefix, nameof(ROrigo));
      RTenylegesBorda = reader.ReadBoolean(prefix, nameof(RTenylegesBorda));
    }
  }


  internal struct UregesRegioRec
  {
    internal bool RDef;
    internal XYZ ROrigo;
    internal int RIrany;
    internal double Rd;
    internal eUregTipus RUregTipus;
    internal double RDiam;
    internal double Rb;
    internal double Rh;

    internal void LoadFromStream(BinaryReader reader, string prefix, int version)
    {
      RDef = reader.ReadBoolean(prefix, nameof(RDef));
      ROrigo = reader.ReadXYZ(prefix, nameof(ROrigo));
      RIrany = reader.ReadInt32(prefix, nameof(RIrany));
      Rd = reader.ReadDouble(prefix, nameof(Rd));
      RUregTipus = (eUregTipus)reader.ReadByte(prefix, nameof(RUregTipus));
      reader.LogDebug($"{prefix}.{nameof(RUregTipus)}:{RUregTipus}");
      // The type byte decides how many size values follow: one diameter for UtKor, a width and a
      // height for UtTeglalap, and none for UtEgyedi. Any other value throws
      // ArgumentOutOfRangeException, because the length of the rest of the record cannot be known.
      switch (RUregTipus)
      {
        case eUregTipus.UtKor:
          RDiam = reader.ReadDouble(prefix, nameof(RDiam));
          break;
        case eUregTipus.UtTeglalap:
          Rb = reader.ReadDouble(prefix, nameof(Rb));
          Rh = reader.ReadDouble(prefix, nameof(Rh));
          break;
        case eUregTipus.UtEgyedi:
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }
  }

  internal struct KompozitBordasRegioRec
  {
    internal bool RDef;
    internal int RAnyag;
    internal int RSzelv;
    internal XYZ ROrigo;
    internal int RIrany;
    internal double Rd;
    internal eBordaExcTip RExcTip;
    internal double RExc;
    internal bool RVanExcMerevseg;
    internal double RExcMerevseg;
    internal bool RTenylegesBorda;

    /// <summary>
    /// Eleven values in a fixed order: flag, two Int32 indices, origin, Int32 direction, then
    /// doubles and flags. Every field is read whatever RDef holds.
    /// </summary>
    internal void LoadFromStream(BinaryReader reader, string prefix, int version)
    {
      RDef = reader.ReadBoolean(prefix, nameof(RDef));
      RAnyag = reader.ReadInt32(prefix, nameof(RAnyag));
      RSzelv = reader.ReadInt32(prefix, nameof(RSzelv));
      ROrigo = reader.ReadXYZ(prefix, nameof(ROrigo));
      RIrany = reader.ReadInt32(prefix, nameof(RIrany));
      Rd = reader.ReadDouble(prefix, nameof(Rd));
      RExcTip = (eBordaExcTip)reader.ReadByte(prefix, nameof(RExcTip));
      RExc = reader.ReadDouble(prefix, nameof(RExc));
      RVanExcMerevseg = reader.ReadBoolean(prefix, nameof(RVanExcMerevseg));
      RExcMerevseg = reader.ReadDouble(prefix, nameof(RExcMerevseg));
      RTenylegesBorda = reader.ReadBoolean(prefix, nameof(RTenylegesBorda));
    }
  }

  //----------------------------------------------------------------------
  //
  // Ágyazási rugalmas talaj

  internal struct Rect2D
  {
    internal double X1;
    internal double Y1;
    internal double X2;
    internal double Y2;

    /// <summary>
    /// Four doubles read without per-field names. The rectangle is logged once afterwards as "( X1
    /// ; Y1 ; X2 ; Y2 )".
    /// </summary>
    internal void LoadFromStream(BinaryReader reader, string prefix, int version)
    {
      X1 = reader.ReadDouble();
      Y1 = reader.ReadDouble();
      X2 = reader.ReadDouble();
      Y2 = reader.ReadDouble();
      reader.LogDebug($"{prefix}.Rect2D: ( {X1} ; {Y1} ; {X2} ; {Y2} )");
    }
  }


  internal struct Footing2
  {
    internal eAlaptestTipus2 RAlaptestTipus2;
    internal double Rh1;
    internal double Rh2;
    internal Rect2D Rt1;
    internal Rect2D Rt2;

    /// <summary>
    /// Layout: a type byte, two heights, then two Rect2D blocks, which makes one byte and ten
    /// doubles in total.
    /// </summary>
    internal void LoadFromStream(BinaryReader reader, string prefix, int version)
    {
      RAlaptestTipus2 = (eAlaptestTipus2)reader.ReadByte(prefix, nameof(RAlaptestTipus2));
      reader.LogDebug($"{prefix}.{nameof(RAlaptestTipus2)}:{RAlaptestTipus2}");
      Rh1 = reader.ReadDouble(prefix, nameof(Rh1));
      Rh2 = reader.ReadDouble(prefix, nameof(Rh2));
      Rt1 = new Rect2D();
      Rt1.LoadFromStream(reader, prefix + "." + nameof(Rt1), version);
      Rt2 = new Rect2D();
      Rt2.LoadFromStream(reader, prefix + "." + nameof(Rt2), version);
    }
  }


  internal struct AlaptestRec
  {
    internal eAlaptestTipus2 RAlaptestTipus2;
    internal double Rh1;
    internal double Rh2;
    internal double RTakaras;
    internal double RvSzb;
    internal eAlaptestSzimmetria RAlaptestSzimmetria;
    internal double Rbx;
    internal double Rx1;
    internal double Rx2;
    internal double Rdx1;
    internal double Rdx2;
    internal eTamaszParamTipus RTipus;
    internal double Rby;
    internal double Ry1;
    internal double Ry2;
    internal double Rdy1;
    internal double Rdy2;

    /// <summary>
    /// A fixed layout with no branches: three enum bytes, each logged right after it is read, and
    /// fourteen doubles in between.
    /// </summary>
    internal void LoadFromStream(BinaryReader reader, string prefix, int version)
    {
      RAlaptestTipus2 = (eAlaptestTipus2)reader.ReadByte(prefix, nameof(RAlaptestTipus2));
      reader.LogDebug($"{prefix}.{nameof(RAlaptestTipus2)}:{RAlaptestTipus2}");
      Rh1 = reader.ReadDouble(prefix, nameof(Rh1));
      Rh2 = reader.ReadDouble(prefix, nameof(Rh2));
      RTakaras = reader.ReadDouble(prefix, nameof(RTakaras));
      RvSzb = reader.ReadDouble(prefix, nameof(RvSzb));
      RAlaptestSzimmetria = (eAlaptestSzimmetria)reader.ReadByte(prefix, nameof(RAlaptestSzimmetria));
      reader.LogDebug($"{prefix}.{nameof(RAlaptestSzimmetria)}:{RAlaptestSzimmetria}");
      Rbx = reader.ReadDouble(prefix, nameof(Rbx));
      Rx1 = reader.ReadDouble(prefix, nameof(Rx1));
      Rx2 = reader.ReadDouble(prefix, nameof(Rx2));
      Rdx1 = reader.ReadDouble(prefix, nameof(Rdx1));
      Rdx2 = reader.ReadDouble(prefix, nameof(Rdx2));
      RTipus = (eTamaszParamTipus)reader.ReadByte(prefix, nameof(RTipus));
      reader.LogDebug($"{prefix}.{nameof(RTipus)}:{RTipus}");
      Rby = reader.ReadDouble(prefix, nameof(Rby));
      Ry1 = reader.ReadDouble(prefix, nameof(Ry1));
      Ry2 = reader.ReadDouble(prefix, nameof(Ry2));
      Rdy1 = reader.ReadDouble(prefix, nameof(Rdy1));
      Rdy2 = reader.ReadDouble(prefix, nameof(Rdy2));
    }
  }


  [DataContract]
  public class DefaultSupportParameters
  {
    const string fFileName = "DefSupportParams.json";

    /// <summary>
    /// Builds a path in a fixed subfolder of the user's roaming application data folder. It creates
    /// that folder if needed, so both loading and saving can open files there.
    /// </summary>
    private static string CreateFilename(string namebase)
    {
      var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AxisVM");
      Directory.CreateDirectory(folder);//Ensure that the folder exist
      var filename = Path.Combine(folder, namebase);
      return filename;
    }

    internal static DefaultSupportParameters LoadFromFile()
    {
      var fullFilename = CreateFilename(fFileName);

      // A missing or empty file yields a new instance with the initializer defaults. A file that
      // exists but holds invalid JSON makes ReadObject throw.
      if (File.Exists(fullFilename))
      {
        using (var fileStreamRead = File.OpenRead(fullFilename))
        {
          var ser = new DataContractJsonSerializer(typeof(DefaultSupportParameters));
          fileStreamRead.Position = 0;
          if (fileStreamRead.Length > 0)
          {
            // DataContract deserialization does not run field initializers, so members absent from
            // the JSON come back as 0 rather than the defaults declared below.
            return (DefaultSupportParameters)ser.ReadObject(fileStreamRead);
          }
        }
      }

      return new DefaultSupportParameters();
    }

    internal void SaveToFile()
    {
      var filename = CreateFilename(fFileName);
      // File.Create truncates an existing file, so the saved JSON replaces the previous settings
      // entirely.
      using (var fileStreamWrite = File.Create(filename, 1024, FileOptions.None))
      {
        DataContractJsonSerializer ser = new DataContractJsonSerializer(GetType());
        ser.WriteObject(fileStreamWrite, this);
      }
    }

    /// <summary>
    /// Deep copy made by writing this object to memory as JSON and reading it back. It returns null
    /// only if nothing was written.
    /// </summary>
    internal DefaultSupportParameters Clone()
    {
      var memstream = new MemoryStream();
      var ser = new DataContractJsonSerializer(GetType());
      ser.WriteObject(memstream, this);
      memstream.Position = 0;
      var ser2 = new DataContractJsonSerializer(typeof(DefaultSupportParameters));
      if (memstream.Length > 0)
      {
        return (DefaultSupportParameters)ser2.ReadObject(memstream);
      }
      else
      {
        return null;
      }

    }

    /// <summary>
    /// The same JSON round trip as Clone, but applied to another instance, which gives an
    /// independent copy of it.
    /// </summary>
    internal static DefaultSupportParameters LoadFrom(DefaultSupportParameters other)
    {
      var memstream = new MemoryStream();
      var ser = new DataContractJsonSerializer(typeof(DefaultSupportParameters));
      ser.WriteObject(memstream, other);
      memstream.Position = 0;
      var ser2 = new DataContractJsonSerializer(typeof(DefaultSupportParameters));
      if (memstream.Length > 0)
      {
        return (DefaultSupportParameters)ser2.ReadObject(memstream);
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// These defaults apply to a newly constructed instance and whenever no settings file exists.
    /// </summary>
    [DataMember]
    internal double RLinearSupportWidth = 1.0;
    [DataMember]
    internal double RLinearSupportHeight = 1.0;
    [DataMember]
    internal double RLinearSupportExtension = 0.1;
    [DataMember]
    internal double RNodalSupportHeight = 0.5;
    [DataMember]
    internal double RNodalSupportWidth = 1.0;
  }


  internal struct TalajParam
  {
    internal bool RDef;

    internal eTamaszParamTipus RTipus;

    internal AlaptestRec RAlapTestRec;

    internal Footing2 RSzamAlaptestRec;

    /// <summary>
    /// When the flag is false, nothing else is read and the remaining fields keep their defaults,
    /// so the next record starts right after the flag.
    /// </summary>
    internal void LoadFromStream(BinaryReader reader, string prefix, int version)
    {
      RDef = reader.ReadBoolean(prefix, "");
      if (!RDef)
      {
        return;
      }

      // Order: the type byte, then a complete AlaptestRec, then a complete Footing2.
      RTipus = (eTamaszParamTipus)reader.ReadByte(prefix, nameof(RTipus));
      reader.LogDebug($"{prefix}.{nameof(RTipus)}:{RTipus}");
      RAlapTestRec = new AlaptestRec();
      RAlapTestRec.LoadFromStream(reader, prefix + "." + nameof(RAlapTestRec), version);
      RSzamAlaptestRec = new Footing2();
      RSzamAlaptestRec.LoadFromStream(reader, prefix + "." + nameof(RSzamAlaptestRec), version);
    }
  }


  internal struct AsszocGeomRec
  {
    internal bool RDef;
    internal eAsszocGeomTipus RTipus;
    internal TamaszAsszocGeomItem RAlsoGeom;
    internal TamaszAsszocGeomItem RFelsoGeom;

    internal void LoadFromStream(BinaryReader reader, string prefix, int version)
    {
      RDef = reader.ReadBoolean(prefix, nameof(RDef));
      // Both sub-records are reset before the flag check, so even an undefined record has a lower
      // wall width of 1.0 and default values otherwise.
      RAlsoGeom = new TamaszAsszocGeomItem { RFalSzelesseg = 1.0 };
      RFelsoGeom = new TamaszAsszocGeomItem();
      if (!RDef)
      {
        return;
      }

      RTipus = (eAsszocGeomTipus)reader.ReadByte(prefix, nameof(RTipus));
      reader.LogDebug($"{prefix}.{nameof(RTipus)}:{RTipus}");


      // Each sub-record has its own flag, and its common fields are read only when that flag is
      // set. RTipus then picks the extra fields: a section index and two more hinge flags for a
      // point, a wall width for a line, and nothing for any other type.
      RAlsoGeom.RDef = reader.ReadBoolean(prefix, nameof(RAlsoGeom) + "." + nameof(RAlsoGeom.RDef));
      if (RAlsoGeom.RDef)
      {
        RAlsoGeom.RAnyagIndex = reader.ReadInt32(prefix, nameof(RAlsoGeom) + "." + nameof(RAlsoGeom.RAnyagIndex));
        RAlsoGeom.RMagassag = reader.ReadDouble(prefix, nameof(RAlsoGeom) + "." + nameof(RAlsoGeom.RMagassag));
        RAlsoGeom.RDir1CsukloAlso = reader.ReadBoolean(prefix, nameof(RAlsoGeom) + "." + nameof(RAlsoGeom.RDir1CsukloAlso));
        RAlsoGeom.RDir1CsukloFelso = reader.ReadBoolean(prefix, nameof(RAlsoGeom) + "." + nameof(RAlsoGeom.RDir1CsukloFelso));
        switch (RTipus)
        {
          case eAsszocGeomTipus.TamasszocPont:
            RAlsoGeom.RSzelvenyIndex = reader.ReadInt32(prefix, nameof(RAlsoGeom) + "." + nameof(RAlsoGeom.RSzelvenyIndex));
            RAlsoGeom.RDir2CsukloAlso = reader.ReadBoolean(prefix, nameof(RAlsoGeom) + "." + nameof(RAlsoGeom.RDir2CsukloAlso));
            RAlsoGeom.RDir2CsukloFelso = reader.ReadBoolean(prefix, nameof(RAlsoGeom) + "." + nameof(RAlsoGeom.RDir2CsukloFelso));
            break;
          case eAsszocGeomTipus.TamasszocVonal:
            RAlsoGeom.RFalSzelesseg = reader.ReadDouble(prefix, nameof(RAlsoGeom) + "." + nameof(RAlsoGeom.RFalSzelesseg));
            break;
        }

      }

      // The upper sub-record follows in the same layout and is read even when the lower one is
      // undefined.
      RFelsoGeom.RDef = reader.ReadBoolean(prefix, nameof(RFelsoGeom) + "." + nameof(RFelsoGeom.RDef));
      if (!RFelsoGeom.RDef)
      {
        return;
      }

      RFelsoGeom.RAnyagIndex = reader.ReadInt32(prefix, nameof(RFelsoGeom) + "." + nameof(RFelsoGeom.RAnyagIndex));
      RFelsoGeom.RMagassag = reader.ReadDouble(prefix, nameof(RFelsoGeom) + "." + nameof(RFelsoGeom.RMagassag));
      RFelsoGeom.RDir1CsukloAlso = reader.ReadBoolean(prefix, nameof(RFelsoGeom) + "." + nameof(RFelsoGeom.RDir1CsukloAlso));
      RFelsoGeom.RDir1CsukloFelso = reader.ReadBoolean(prefix, nameof(RFelsoGeom) + "." + nameof(RFelsoGeom.RDir1CsukloFelso));
      switch (RTipus)
      {
        case eAsszocGeomTipus.TamasszocPont:
          RFelsoGeom.RSzelvenyIndex = reader.ReadInt32(prefix, nameof(RFelsoGeom) + "." + nameof(RFelsoGeom.RSzelvenyIndex));
          RFelsoGeom.RDir2CsukloAlso = reader.ReadBoolean(prefix, nameof(RFelsoGeom) + "." + nameof(RFelsoGeom.RDir2CsukloAlso));
          RFelsoGeom.RDir2CsukloFelso = reader.ReadBoolean(prefix, nameof(RFelsoGeom) + "." + nameof(RFelsoGeom.RDir2CsukloFelso));
          break;
        case eAsszocGeomTipus.TamasszocVonal:
          RFelsoGeom.RFalSzelesseg = reader.ReadDouble(prefix, nameof(RFelsoGeom) + "." + nameof(RFelsoGeom.RFalSzelesseg));
          break;
      }
    }
  }

}
