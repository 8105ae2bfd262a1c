/*
 * Imports a structural model from a versioned binary file into the active Revit document. PreRead
 * opens the file, checks the version and reads project info, quantities (which fill the import
 * tree) and workflow GUIDs. Read then continues on the same open stream and loads vertices, lines,
 * levels, sections, materials, linear members, regions, supports, reinforcement, hinges and rebar
 * materials; most lists get a placeholder at index 0 so file indices match list positions.
 * PushToRevit prepares the document, runs the material dialog, reconciles workflow elements on
 * refresh, then creates members, levels, regions, foundations, beams, columns and reinforcement in
 * that order, gated by the tree view's checked categories.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
using RevitApiDLL.Resources;
using Curve = Autodesk.Revit.DB.Curve;
using Material = Autodesk.Revit.DB.Material;
using Wall = Autodesk.Revit.DB.Wall;
using RevitApiDLL.DomainCreation;
using Autodesk.Revit.ApplicationServices;
using RevitApiDLL.DomainCreation.AnalyticalModelCreation;
using RevitApiDLL.DomainCreation.Strategies.Abstractions;
using RevitApiDLL.DomainCreation.Strategies.NormalCustomStrategy;
using RevitApiDLL.DomainCreation.Strategies.Selection;
using RevitApiDLL.DomainCreation.Abstractions;
using RevitApiDLL.DomainCreation.Adapters;
using RevitApiDLL.DomainCreation.Configuration.Rules;
using RevitApiDLL.DomainCreation.Configuration;
using RevitApiDLL.DomainCreation.Strategies.NormalNativeFloorStrategy;
using RevitApiDLL.DomainCreation.Strategies.NormalNativeWallStrategy;
using RevitApiDLL.DomainCreation.Infrastructure.Resolvers;
using RevitApiDLL.DomainCreation.Utils.Geometry;
using RevitApiDLL.DomainCreation.Infrastructure.Transactions;
using RevitApiDLL.DomainCreation.Reporting;
using IOPath = System.IO.Path;

namespace RevitApiDLL
{
  public class ImportFromAxis
  {
    #region Importstate 
    /// <summary>
    /// Logging channel at debug level; the same instance is handed to the domain creation gateway,
    /// so gateway messages land in this channel too.
    /// </summary>
    public Logger Log = Logger.GetChannel("ImportFromAxis", eLogLevel.Debug);

    /// <summary>
    /// Path of the file that PreRead opens; both constructors set it and nothing changes it
    /// afterwards.
    /// </summary>
    private readonly string _fFilename;

    internal ExternalCommandData FCommandData;

    /// <summary>
    /// Stream opened by PreRead and deliberately left open so Read can continue from the position
    /// where PreRead stopped; Read closes it on both success and failure.
    /// </summary>
    private FileStream _file;

    /// <summary>
    /// When true, PrepareProject always opens a fresh temporary project, whatever import type was
    /// requested.
    /// </summary>
    private readonly bool _onlyImport = false;

    internal ProjectInfoImport FProjectInfo;

    internal Quantities FQuantities;
    #endregion Importstate

    #region Revit element Dictionary 
    /// <summary>
    /// Wall, floor and wall foundation type caches keyed by material id, layer width and foundation
    /// flag; they avoid duplicating a Revit type per region and are cleared in PushToRevit before
    /// regions are imported.
    /// </summary>
    private readonly WallTypes _walltypes;

    private readonly FloorTypes _floortypes;

    /// <summary>
    /// Set in PushToRevit to the first WallType of kind Basic found in the document after the
    /// linear members are created.
    /// </summary>
    private WallType _walltypeStatic;

    private readonly WallFoundationTypes _wallfoundationtypes;

    /// <summary>
    /// Built by CreateDomainCreationGateway for the current FActiveDocument; it stays null when the
    /// constructor gets no document, and ImportRegios calls TryCreate on it for every region it
    /// imports.
    /// </summary>
    private IDomainCreationGateway _domainCreationGateway;

    /// <summary>
    /// Created anew by Read; CreateSzerkelem groups linear members under a shared key in it,
    /// ImportBeams and ImportColumns insert instances from it, and PushToRevit calls its
    /// Deletefiles on every exit path.
    /// </summary>
    public SzerkelemSzotar FSzerkelemSzotar;

    /// <summary>
    /// Rekordok AXV-ból a struktúrák listái és szótárai
    /// </summary>
    internal XYZList FVertices = new XYZList();

    /// <summary>
    /// Line geometry records; Read puts a placeholder at index 0 so support and member line indices
    /// address the list directly.
    /// </summary>
    internal LineList FLines = new LineList();

    /// <summary>
    /// Levels read from the file; index 0 is a synthetic BaseLevel at elevation 0, and ImportLevels
    /// fills each entry's Level with a Revit level.
    /// </summary>
    internal AxLevelList FAxLevels = new AxLevelList();

    /// <summary>
    /// Cross sections; index 0 is an empty AxSection placeholder added by Read.
    /// </summary>
    internal AxSectionList FAxSections = new AxSectionList();

    /// <summary>
    /// Materials; index 0 is a placeholder, so GetMaterialByAnyagindex treats index 0 as no
    /// material.
    /// </summary>
    internal AxMaterialStore FAxMaterials = new AxMaterialStore();

    /// <summary>
    /// Linear member records without a placeholder; ImportRebar_InSzerkelem looks them up by the
    /// reinforcement's ElementID.
    /// </summary>
    internal AxSzerkelemAdatStore FAxSzerkelemek = new AxSzerkelemAdatStore();

    /// <summary>
    /// Region records without a placeholder; regions receive their Representation and
    /// AnalyticalRepresentation during ImportRegios.
    /// </summary>
    internal AxRegioAdatStore FAxRegiok = new AxRegioAdatStore();

    /// <summary>
    /// Support records, walked by ImportFoundations in file order.
    /// </summary>
    internal AxTamaszAdatList FAxTamaszok = new AxTamaszAdatList();

    internal AxVasalasAdatList FAxVasalasok = new AxVasalasAdatList();

    internal AxElmentiCsukloList FAxElmentiCsuklok = new AxElmentiCsukloList();

    internal AxRebarMaterialList FAxRebarMaterials = new AxRebarMaterialList();
    #endregion

    /// <summary>
    /// Document all elements are created in; CreateNewDoc replaces it, so code that cached the old
    /// document must read it again afterwards.
    /// </summary>
    public Document FActiveDocument;

    private readonly UIDocument _fUiDocument;

    public Command FCommandInterFace;

    public MyMainForm Form;

    public double Epsilon;

    /// <summary>
    /// Highest file version PreRead accepts; a file with a higher version stops the import with a
    /// version error.
    /// </summary>
    private const int c_FileVersion = 8;

    /// <summary>
    /// Created in the full constructor with this importer; PreRead loads stored GUIDs into it and
    /// PushToRevit uses it to compare and delete elements on refresh.
    /// </summary>
    internal WorkFlow WorkFlow;

    /// <summary>
    /// Default support dimensions (width, height, extension) used by ImportFoundations when no
    /// support-specific values apply.
    /// </summary>
    internal DefaultSupportParameters FDefSupportParameters;

    /// <summary>
    /// Collector over Family elements of the active document; CreateNewDoc and PushToRevit recreate
    /// it for a new document.
    /// </summary>
    internal FilteredElementCollector Families;

    public string Project = "";

    public string Designer = "";

    public string Comment = "";

    /// <summary>
    /// Version read by PreRead; it stays -1 until then and decides which optional sections Read and
    /// the loaders expect.
    /// </summary>
    private int _fReadVersion = -1;

    public System.Drawing.Bitmap PreviewImage;

    /// <summary>
    /// Level query for FindNearestLevel; the full constructor sets it when a document is given,
    /// otherwise FindNearestLevel creates it on first use.
    /// </summary>
    private IEnumerable<Level> _levelsInProject;

    private Autodesk.Revit.DB.Color vasColor = new Autodesk.Revit.DB.Color(200, 0, 0);

    public Dictionary<string, Material> Materials { get; private set; }

    #region Revit alapobjektumok

    #region Revit RebarTypes

    /// <summary>
    /// Document the cached rebar bar type list was read from; AxisVM_Clear_BarTypeList sets it to
    /// null to force a reload.
    /// </summary>
    private Document document_of_all_rebar_types = null;
    /// <summary>
    /// Cached list of RebarBarType elements; AxisVM_CreateBarType appends new types so later
    /// lookups in the same document see them without a new query.
    /// </summary>
    private IList<Autodesk.Revit.DB.Structure.RebarBarType> all_rebar_types = null;

    /// <summary>
    /// Gives a reference of the rebartypes list in the active document
    /// </summary>
    /// <returns>a reference to the list of rebartypes in the active document</returns>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    System.Collections.Generic.IList<Autodesk.Revit.DB.Structure.RebarBarType> rebar_types_list()
    {
      // Rebuilds the cache when it was never filled, was cleared, or belongs to another document;
      // the object casts make the document check a pure reference comparison.
      if (all_rebar_types == null || (document_of_all_rebar_types == null || (((object)document_of_all_rebar_types) != ((object)FActiveDocument))))
      {
        document_of_all_rebar_types = FActiveDocument;
        System.Collections.IEnumerable all_types_enumerator = new FilteredElementCollector(FActiveDocument)
          .OfClass(typeof(Autodesk.Revit.DB.Structure.RebarBarType)).ToElements();
        // Materialised into a List so callers can append to it; an IEnumerable from the collector
        // could not take new entries.
        all_rebar_types = all_types_enumerator.Cast<Autodesk.Revit.DB.Structure.RebarBarType>().ToList();
      }
      // Returns the cached list itself, so additions made by callers persist until the next
      // reload.
      return all_rebar_types;
    }

    #endregion
    #endregion Revit alapobjektumok

    #region Constructors
    /// <summary>
    /// Minimal constructor that stores only the file name; every other member keeps its default,
    /// including null WorkFlow, document and type caches.
    /// </summary>
    public ImportFromAxis(string filename)
    {
      _fFilename = filename;
    }

    /// <summary>
    /// Full constructor: stores the UI objects and options, reads families and levels when a
    /// document is given, prepares the type caches, WorkFlow and, with a document, the domain
    /// creation gateway.
    /// </summary>
    public ImportFromAxis(ExternalCommandData command,
      Command revitCommandIntf, UIDocument document,
      string filename, double epsilon, MyMainForm form,
      bool onlyImport, DefaultSupportParameters defSupportParams)
    {
      Form = form;
      Epsilon = epsilon;
      _onlyImport = onlyImport;
      FCommandData = command;
      FCommandInterFace = revitCommandIntf;
      // Without a UI document FActiveDocument, Families and _levelsInProject stay null and no
      // gateway is built.
      if (document != null)
      {
        _fUiDocument = document;
        FActiveDocument = document.Document;
        Families = new FilteredElementCollector(FActiveDocument)
          .OfClass(typeof(Family));
        _levelsInProject = new FilteredElementCollector(FActiveDocument)
          .OfClass(typeof(Level)).Cast<Level>();
      }
      // The type caches are created even when FActiveDocument is null, and they keep the document
      // passed here.
      _walltypes = new WallTypes(FActiveDocument);
      _floortypes = new FloorTypes(FActiveDocument);
      _wallfoundationtypes = new WallFoundationTypes(FActiveDocument);
      this.FDefSupportParameters = defSupportParams;
      _fFilename = filename;

      // Ensures the AxisVM folder under the user's application data exists;
      // Directory.CreateDirectory would also succeed if it already existed.
      string textPath = System.IO.Path.Combine(
          Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AxisVM"
      );
      if (!Directory.Exists(textPath))
      {
        Directory.CreateDirectory(textPath);
      }
      // WorkFlow must exist before PreRead, which loads imported GUIDs into it for file version 3
      // and later.
      this.WorkFlow = new WorkFlow(null, this);
      // The gateway needs a document because its resolvers and final gateway take FActiveDocument.
      if (FActiveDocument != null)
      {
        CreateDomainCreationGateway();
      }
    }

    /// <summary>
    /// Builds the domain creation for the active document (again after a new document is created).
    /// </summary>
    private void CreateDomainCreationGateway()
    {
      // One material resolver and one level resolver are shared by all three strategies and the
      // analytical attacher, so they resolve materials and levels the same way.
      var axisVmResolver = new AxisVMMaterialResolver(this);
      var levelresolver = new LevelResolver(FActiveDocument);
      var floorTypeResolver = new FloorTypeResolver();
      var wallTypeResolver = new WallTypeResolver();
      // A single transaction runner serves both the workflow runner and the custom family
      // registry.
      var _transactionRunner = new RevitTransactionRunner();
      var _workflowRunner = new RevitWorkflowRunner(_transactionRunner);
      var fingerprint = new CustomDomainGeometryFingerprint();
      var dsolidBuilder = new DomainSolidBuilder();
      // The family template is looked up next to the executing assembly, in a Templates folder,
      // with the name from StringConst.DomainTemplate plus ".rft".
      string directory_name = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
      string srcTemplate0 = System.IO.Path.Combine(directory_name, "Templates", StringConst.DomainTemplate + ".rft");

      var configuration = new DomainFamilyTemplateConfiguration(srcTemplate0, StringConst.DomainTemplateMaterialParam);
      // Registry for custom domain families; it uses the geometry fingerprint and solid builder,
      // and builds families from the template configuration.
      var domainRegistry = new CustomDomainFamilyRegistry(
          _transactionRunner,
          fingerprint,
          dsolidBuilder,
          configuration
      );
      // Fallback strategy that places regions as custom families from the registry.
      var customStrategy = new NormalCustomStrategy(
        domainRegistry,
        new DomainFamilyGeometryResolver(),
        levelresolver,
        axisVmResolver,
        configuration
      );
      // Strategy that creates regions as native Revit floors.
      var floorStrategy = new NormalNativeFloorStrategy(
          new FloorGeometryResolver(),
          levelresolver,
          axisVmResolver,
          floorTypeResolver
      );
      // Strategy that creates regions as native Revit walls; its geometry resolver uses
      // CurveExtremaFinder.
      var wallStrategy = new NormalNativeWallStrategy(
        new WallGeometryResolver(new CurveExtremaFinder()),
        axisVmResolver,
        levelresolver,
        wallTypeResolver
      );

      // Only the strategies in this list take part in selection; the list holds floor, wall and
      // custom in that order.
      var strategies = new List<IDomainCreatorStrategy>
      {
        floorStrategy,
        wallStrategy,
        customStrategy
      }; //only this to add as objects for detection

      // Selector configured with a native-preferred tier policy, one wall-or-floor selection rule
      // and one floor exclusion rule, both built with the value 45.0.
      var selector = new StrategySelector(
          strategies,
          new SelectionConfiguration(
              TierPolicy.NativePreferred,
              new[] { new SlopeAngleBasedWallOrFloorRule(45.0) },
              new[] { new MaxSlopeAngleFloorExclusionRule(45.0) }
          )
      );
      // Attacher that adds analytical elements to created domains, using the profile resolver, the
      // shared material resolver and the value 45.0.
      var attacher = new DomainAnalyticalAttacher(
          new AnalyticalProfileResolver(),
          axisVmResolver,
          45.0
      );
      // Gateway that adapts each AxRegioAdat to domain data, picks a strategy through the
      // selector, runs it through the workflow runner and attaches analytical elements.
      _domainCreationGateway = new DomainCreationGateway(
        _workflowRunner,
        adapter: new AxRegioAdatToDomainDataAdapter(),
        Log,
        selector,
        attacher,
        FActiveDocument
      );
    }
    #endregion Constructors

    public UIApplication GetApplication()
    {
      // Returns the UIApplication carried by the command data given to the full constructor.
      return FCommandData.Application;
    }

    #region Adatok beolvasása a fájlból
    /// <summary>
    /// Adatok beolvasása a fájl első szegmenséből, csak a kiegészítő adatok és a vetületi ábra
    /// </summary>
    /// <returns>sikerte-e a beolvasás</returns>
    public bool PreRead()
    {
      try
      {
        // Opening with FileShare.ReadWrite lets the read succeed while another process still has
        // the file open for writing; the stream is stored in _file, not disposed.
        _file = new FileStream(_fFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        // The reader is not disposed, because disposing it would also close _file, which Read
        // still needs.
        var sw = new BinaryReader(_file, Encoding.Unicode);
        // The first Int32 of the file is the format version.
        _fReadVersion = sw.ReadInt32();
        // Any version up to the supported one is accepted; for example a version 9 file sets
        // erVersionError and returns false.
        if (_fReadVersion <= c_FileVersion)
        {
          FProjectInfo = new ProjectInfoImport();
          // Sections must be read in file order: project info, then quantities, then workflow
          // GUIDs, because each reads from the current stream position.
          FProjectInfo.LoadFromStream(sw, "ProjectInfo", _fReadVersion);
          PreviewImage = FProjectInfo.ScreenShot;
          Project = FProjectInfo.Project;
          Designer = FProjectInfo.Engineer;
          Comment = FProjectInfo.Annotation;
          FQuantities = new Quantities();
          FQuantities.LoadFromStream(sw, _fReadVersion);
          // Fills the import tree from the quantities; FindNodeOfType later reads the user's check
          // marks from this tree.
          FQuantities.SetTreeView(Form.ImportTreeView);

          // Files older than version 3 have no workflow section, so nothing is read for them.
          if (_fReadVersion >= 3)
          {
            WorkFlow.LoadImportedGuids(sw, "WorkFlow", _fReadVersion);
          }
        }
        else
        {
          Form.ImportState = ImportResult.erVersionError;
          return false;
        }
        return true;
      }
      catch (Exception ex)
      {
        // Any failure, including a missing file, is logged and reported as erPreReadError through
        // the form.
        Log.Exception("PreRead", ex);
        Form.ImportState = ImportResult.erPreReadError;
        return false;
      }
    }

    /// <summary>
    /// Adatok beolvasása a fájl további szegmenseiből, a geometriai adatok
    /// </summary>
    /// <returns></returns>
    public bool Read()
    {
      BinaryReader sw;
      try
      {
      Log.Debug("Read start");
      // A new reader on the same stream continues right after the sections PreRead consumed, so
      // PreRead must have run successfully first.
      sw = new BinaryReader(_file, Encoding.Unicode);

      // The project location transform's three basis vectors form the matrix used to bring file
      // coordinates into Revit's frame.
      var projtrans = Utils.GetProjectLocationTransform(this.FActiveDocument);
      var axisvmTransformToRevitCoord = new Matrix3x3(
          projtrans.BasisX,
          projtrans.BasisY,
          projtrans.BasisZ);

      // Cleared first so repeated reads do not append to an earlier load.
      FVertices.Clear();
      // vertices[0] is for placeholder to start with the AcIndex as is.
      FVertices.Add(new XYZ(0.0, 0.0, 0.0));
      FVertices.LoadFromStream(sw, "XYZs", _fReadVersion, (index) =>
      {
        // Labels use index + 1 to match the shifted numbering; the first file vertex is named
        // XYZ[1].
        return RevitDocumentExtension.ReadXYZ(sw, $"XYZ[{index + 1}]");
        //The first element of list was reserved as CreateINdex=0
      });
      // Vertices are only converted when the location transform has a rotation; the loop starts at
      // 1 to leave the placeholder alone.
      if (!axisvmTransformToRevitCoord.IsIdentity())
      {
        for (int i = 1; i < FVertices.Count; i++)
        {
            FVertices[i] = axisvmTransformToRevitCoord.GlobToLoc(FVertices[i]);
        }
      }

      FLines.Clear();
      // lines[0] is for placeholder to start with the AcIndex as is.
      FLines.Add(new VonalGeomRec(this));
      FLines.LoadFromStream(sw, "vonal", _fReadVersion, (index) =>
      {
        return VonalGeomRec.CreateFromStream(this, sw, $"Vonal[{index + 1}]", _fReadVersion);
        //The first element of list was reserved as CreateINdex=0
      });

      FAxLevels.Clear();
      // Synthetic base level at elevation 0 in slot 0; file levels are appended after it and
      // ImportLevels also creates or matches this one.
      FAxLevels.Add(new AxLevelData("BaseLevel", 0));
      FAxLevels.LoadFromStream(sw, "Levels", _fReadVersion, (index) =>
      {
        // Each level record holds a name, an elevation in metres and an ID; the ID is read only to
        // advance the stream.
        string lev_name = sw.ReadString($"Level[{index}]", "Name");
        // Level elevations are converted from metres to feet here, so AxLevelData.Elevation is
        // already in Revit internal units.
        double z = MathUtils.ConvMToFoot(sw.ReadDouble($"Level[{index}]", "z"));
        int lev_id = sw.ReadInt32($"Level[{index}]", "ID");
        return new AxLevelData(lev_name, z);
      });

      FAxSections.Clear();
      // Placeholder section in slot 0.
      FAxSections.Add(new AxSection());
      FAxSections.LoadFromStream(sw, "Sections", _fReadVersion, (index) =>
      {
        return AxSection.CreateFromStream(sw, $"Section[{index + 1}]", _fReadVersion, true);
        //The first element of list was reserved as CreateINdex=0
      });

      // The member dictionary is recreated for each read so grouping starts empty.
      FSzerkelemSzotar = new SzerkelemSzotar(this);

      FAxMaterials.Clear();
      // Placeholder material at index 0; file materials receive index + 1 as their own index so it
      // equals their list position.
      FAxMaterials.Add(AxMaterial.Create(this));
      FAxMaterials.LoadFromStream(sw, "AxMaterials", _fReadVersion, (index) =>
      {
        return AxMaterial.CreateFromStream(this, sw, $"AxMaterial[{index}]", _fReadVersion, index + 1);
        //FIndex 0 was not set
      });

      FAxSzerkelemek.Clear();
      // Linear members, regions and supports have no placeholder and receive the raw loader index.
      FAxSzerkelemek.LoadFromStream(sw, "Linears", _fReadVersion, (index) =>
      {
        return SzerkelemAdat.CreateFromStream(this, sw, $"Szerkelem[{index}]", _fReadVersion, index);
      });

      FAxRegiok.Clear();
      FAxRegiok.LoadFromStream(sw, "Regios", _fReadVersion, (index) =>
      {
        return AxRegioAdat.CreateFromStream(this, sw, $"Regio[{index}]", _fReadVersion, index);
      });

      FAxTamaszok.Clear();
      FAxTamaszok.LoadFromStream(sw, "Supports", _fReadVersion, (index) =>
      {
        return AxTamaszAdat.CreateFromStream(this, sw, $"Tamasz[{index}]", _fReadVersion);
      });

      // Reinforcement exists from file version 7; earlier files do not contain this section.
      if (_fReadVersion >= 7)
      {
        FAxVasalasok.Clear();
        FAxVasalasok.LoadFromStream(sw, "Reinforcements", _fReadVersion, (index) =>
        {
          // Before the first reinforcement record the stream holds an Int64 total, which is read
          // and discarded so the records line up.
          if (index == 0)
          {
            sw.ReadInt64("Vasalások", "StreamTotal");
          }
          return AxVasalasAdat.CreateFromStream(this, sw, $"Vasalás[{index}]", _fReadVersion);
        });
      }

      // Hinges exist from file version 6.
      if (_fReadVersion >= 6)
      {
        FAxElmentiCsuklok.Clear();
        FAxElmentiCsuklok.LoadFromStream(sw, "Hinge", _fReadVersion, (index) =>
        {
          return AxElmentiCsuklo.CreateFromStream(this, sw, $"Csuklo[{index}]", _fReadVersion);
        });
      }

      // Rebar materials exist from file version 7, in the same release as reinforcement.
      if (_fReadVersion >= 7)
      {
        FAxRebarMaterials.Clear();
        FAxRebarMaterials.LoadFromStream(sw, "AxRebarMaterials", _fReadVersion, (index) =>
        {
          return AxRebarMaterial.CreateFromStream(sw, $"AxRebarMaterial[{index}]", _fReadVersion);
        });
      }
      // Closing here ends the single pass over the file; a second Read would need a new PreRead.
      _file.Close();
        return true;
      }
      catch (Exception e)
      {
        // On any parse error the failure is logged, erReadError is reported and the stream is
        // closed.
        Log.Exception("Read()", e);
        Form.ImportState = ImportResult.erReadError;
        _file.Close();
        return false;
      }
    }
    #endregion Adatok beolvasása a fájlból

    #region Transzformációk
    /// <summary>
    /// Maps the file's section shape codes to Revit structural section shapes; U and C both become
    /// Channel, S and Z both become Z, and any unlisted code becomes Other.
    /// </summary>
    internal static StructuralSectionShape SzelvenyAlak_To_StructuralSectionShape(eSzelvenyAlak szAlak)
    {
      switch (szAlak)
      {
        case eSzelvenyAlak.SzAlak_I:
          return StructuralSectionShape.Bisymmetrical_I;
        case eSzelvenyAlak.SzAlak_U:
        case eSzelvenyAlak.SzAlak_C:
          return StructuralSectionShape.Channel;
        case eSzelvenyAlak.SzAlak_L:
          return StructuralSectionShape.L;
        case eSzelvenyAlak.SzAlak_Gyuru:
          return StructuralSectionShape.Circular_Pipe;
        case eSzelvenyAlak.SzAlak_Kor:
          return StructuralSectionShape.Circular_Solid;
        case eSzelvenyAlak.SzAlak_Teglalap:
          return StructuralSectionShape.Rectangular_Solid;
        case eSzelvenyAlak.SzAlak_S:
        case eSzelvenyAlak.SzAlak_Z:
          return StructuralSectionShape.Z;
        case eSzelvenyAlak.SzAlak_T:
          return StructuralSectionShape.T;
        case eSzelvenyAlak.SzAlak_Zart:
          return StructuralSectionShape.Generic;
        case eSzelvenyAlak.SzAlak_KiekeltI:
          return StructuralSectionShape.Tee;
        case eSzelvenyAlak.SzAlak_Kereszt:
          return StructuralSectionShape.Cross;
        default:
          return StructuralSectionShape.Other;
      }
    }
    #endregion Transzformációk

    #region Alap selejtező metódusok
    /// <summary>
    /// Collects instance elements whose category has material quantities; PrepareProject deletes
    /// exactly this set when overwriting a project.
    /// </summary>
    private static List<ElementId> GetAllModelElements(Document doc)
    {
      var collector = new FilteredElementCollector(doc).WhereElementIsNotElementType();
      return collector.Where(e => e.Category != null && e.Category.HasMaterialQuantities).Select(e => e.Id).ToList();
    }

    private bool PrepareProject(eImportType importType, Autodesk.Revit.ApplicationServices.Application app)
    {
      Document doc = FActiveDocument;
      // With the only-import option a new document is always created, and the requested import
      // type is ignored.
      if (_onlyImport)
      {
        CreateNewDoc(app);
        return true;
      }
      switch (importType)
      {
        case eImportType.EimpCreateNew:
          {
            // Before switching documents the current one is saved: with a Save As dialog if it was
            // never saved, otherwise in place; read-only files are not saved.
            if (!doc.IsReadOnlyFile)
            {
              if (string.IsNullOrEmpty(doc.PathName))
              {
                _fUiDocument.SaveAs(new UISaveAsOptions { ShowOverwriteWarning = true });
              }
              else
              {
                doc.Save();
              }
            }
            CreateNewDoc(app);
            // After the new document is open the case jumps to refresh, which simply reports
            // success.
            goto case eImportType.EimpRefresh;
          }
        case eImportType.EimpOverWrite:
          {
            try
            {
              // All deletions run in one transaction, so a failure rolls back the whole clear-out
              // and the method returns false.
              doc.InTransaction((trans) =>
              {
                var elements_to_delete = GetAllModelElements(doc);
                // Elements are unpinned before doc.Delete is called on them.
                Utils.Unpin(elements_to_delete, doc);
                doc.Delete(elements_to_delete);
              }, "Clear project");
            }
            catch (Exception e)
            {
              Log.Exception("PrepareProject(OverWrite) ", e);
              return false;
            }
            goto case eImportType.EimpRefresh;
          }
        // Refresh keeps the current document contents; workflow comparison in PushToRevit handles
        // changed elements.
        case eImportType.EimpRefresh:
          return true;
        default:
          // Any other import type value is rejected with ArgumentOutOfRangeException.
          throw new ArgumentOutOfRangeException(nameof(importType), importType, null);
      }
    }

    public bool IsFileLocked(string filePath)
    {
      try
      {
        // Trying to open the file exclusively is the lock test; if Open succeeds the handle is
        // closed at once.
        using (File.Open(filePath, FileMode.Open))
        {
          // File is not locked
        }
      }
      catch (IOException ex)
      {
        // The low 16 bits of the HRESULT hold the Win32 error code; a missing file yields another
        // code and so counts as not locked.
        var errorCode = Marshal.GetHRForException(ex) & 0xFFFF; // Extract actual error code
        return errorCode == 32 || errorCode == 33; // ERROR_SHARING_VIOLATION (32), ERROR_LOCK_VIOLATION (33)
      }
      // Only sharing and lock violations count as locked; other exceptions than IOException
      // propagate to the caller.
      return false;
    }

    /// <summary>
    /// Returns the first candidate that is not locked: with base tempFile it tries tempFile.rvt,
    /// then tempFile_0001.rvt, tempFile_0002.rvt and so on.
    /// </summary>
    private string CreateNextAvailableFilename(string namebase)
    {
      int i = 1;
      string FullPathFileName = namebase + ".rvt";
      while (true)
      {
        if (!IsFileLocked(FullPathFileName))
        {
          break;
        }
        else
        {
          FullPathFileName = namebase + "_" + i.ToString("0000") + ".rvt";
        }

        i++;
      }

      return FullPathFileName;
    }

    /// <summary>
    /// Removes earlier temporary projects from the TEMP folder: files whose path contains tempFile
    /// and ends in .rvt, skipping any still locked by a running session.
    /// </summary>
    private void DeleteTempFiles()
    {
      var fileNames = Directory.GetFiles(Environment.GetEnvironmentVariable("TEMP") ?? string.Empty)
                                .Where(p => p.Contains(@"tempFile") && p.EndsWith(@".rvt"));

      // Delete any not locked temporary files
      var filesToDelete = fileNames.Where(f => !IsFileLocked(f));

      foreach (var file in filesToDelete)
      {
        File.Delete(file);
      }
    }

    private void CreateNewDoc(Autodesk.Revit.ApplicationServices.Application app)
    {
      // The new project is built from the application's default project template.
      Document doc = FCommandData.Application.Application.NewProjectDocument(FCommandData.Application.Application.DefaultProjectTemplate);

      DeleteTempFiles();
      string namebase = IOPath.Combine(Environment.GetEnvironmentVariable("TEMP") ?? string.Empty, "tempFile");
      string FullPathFileName = CreateNextAvailableFilename(namebase);
      SaveAsOptions opts = new SaveAsOptions()
      {
        OverwriteExistingFile = true,
      };
      // Overwrite is enabled because the chosen name may belong to an existing, unlocked temporary
      // file.
      doc.SaveAs(FullPathFileName, opts);

      // The document is closed without saving and then reopened through the UI, because only a
      // UI-opened document becomes the active UI document.
      doc.Close(false);
      Autodesk.Revit.UI.UIApplication uiApp = new Autodesk.Revit.UI.UIApplication(app);
      uiApp.OpenAndActivateDocument(FullPathFileName);

      // The active document is re-read from the UI, and Families and the gateway are rebuilt
      // because they were bound to the previous document.
      FActiveDocument = FCommandData.Application.ActiveUIDocument.Document;
      Families = new FilteredElementCollector(FActiveDocument)
        .OfClass(typeof(Family));
      CreateDomainCreationGateway();
    }
    #endregion Alap selejtező metódusok

    #region Felállás importálása
    /// <summary>
    /// Finds a level whose elevation is exactly equal to elev; on a match it writes the level into
    /// lev and returns true, otherwise lev is left unchanged.
    /// </summary>
    private bool HasLavelOf(double elev, ref Level lev)
    {
      FilteredElementCollector col = new FilteredElementCollector(FActiveDocument).OfClass(typeof(Level));
      foreach (Level level in col.Cast<Level>().Where(level => level.Elevation.CompareTo(elev) == 0))
      {
        lev = level;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Looks up a level by exact, case-sensitive ordinal name; level is null when none matches.
    /// </summary>
    private bool HasLavelOfName(string name, out Level level)
    {
      FilteredElementCollector col = new FilteredElementCollector(FActiveDocument).OfClass(typeof(Level));
      level = col.Cast<Level>().Where(_level => string.Compare(_level.Name, name, StringComparison.Ordinal) == 0).FirstOrDefault();
      return level != null;
    }

    private void ImportLevels()
    {
      try
      {
        FActiveDocument.InTransaction((doc) =>
        {
          // Get a view family type for floor plan creation
          FilteredElementCollector collector = new FilteredElementCollector(FActiveDocument)
            .OfClass(typeof(ViewFamilyType));
          // Picks the first floor plan view family type; when none exists, levels are still
          // created but without plan views.
          ViewFamilyType floorType = collector
            .Select(elem => new { elem, type = elem as ViewFamilyType })
            .Where(a => a.type.ViewFamily == ViewFamily.FloorPlan)
            .Select(a => a.type)
            .ToArray()
            .FirstOrDefault();
          if (FAxLevels.Count > 0)
          {
            Form.ResetActualProgress(FAxLevels.Count);
            // Walks from the highest index down to 0, so the synthetic BaseLevel in slot 0 is
            // handled last.
            for (int i = FAxLevels.Count - 1; i >= 0; i--)
            {
              Log.Info($"Import Level:{i}");
              AxLevelData axlevel = FAxLevels.FindByIndex(i);
              // A level already at the same elevation is reused by storing it in axlevel.Level,
              // and no new level or plan view is made for it.
              if (!HasLavelOf(axlevel.Elevation, ref axlevel.Level))
              {
                Level newLevel = Level.Create(FActiveDocument, axlevel.Elevation);
                if (axlevel.Name != "")
                {
                  // Unique name search: if "Floor" is taken it tries "Floor_1", then "Floor_2"; a
                  // match on the new level itself ends the search.
                  string requestedName = axlevel.Name;
                  int i2 = 1;
                  Level test;
                  while (HasLavelOfName(requestedName, out test) && test.Id != newLevel.Id)
                  {
                    requestedName = $"{axlevel.Name}_{i2}";
                    i2++;
                  }
                  newLevel.Name = requestedName;
                }
                axlevel.Level = newLevel;
                if (floorType != null)
                {
                  // Each newly created level gets its own floor plan view.
                  axlevel.Floorplan = ViewPlan.Create(FActiveDocument, floorType.Id, newLevel.Id);
                }
              }
              Form.IncActualProgress();
            }
          }
          // Main progress advances once for the whole level step.
          Form.IncMainProgress();
        }, "Importing levels and materials");
      }
      catch (Exception e)
      {
        // Failures are rethrown with context; PushToRevit catches this and aborts the import.
        throw new Exception("Failed to load levels", e);
      }
    }

    private void ImportRegios()
    {
      // We will select the starting items from the import tree. 
      TreeNode wallNode = FindNodeOfType(BuiltInCategory.OST_Walls);
      // A category missing from the tree counts as unchecked, so its regions are not imported.
      bool importWalls = wallNode?.Checked ?? false;
      TreeNode floorNode = FindNodeOfType(BuiltInCategory.OST_Floors);
      bool importFloors = floorNode?.Checked ?? false;
      TreeNode foundationNode = FindNodeOfType(BuiltInCategory.OST_StructuralFoundation);
      bool importFoundations = foundationNode?.Checked ?? false;

      // Progress counts every region, including skipped ones, because the finally block advances
      // it on each pass.
      Form.ResetActualProgress(FAxRegiok.Count);

      foreach (var regio in FAxRegiok.Values)
      {
        try
        {
          // Skip walls if category is unchecked
          if (regio.FIsWall && !importWalls)
          {
            Log.Debug($"ImportRegios: wall regio {regio.FRegioId} skipped - Walls category disabled.");
            continue;
          }

          // Skip foundation slabs if either floors or foundations category is unchecked
          if (!regio.FIsWall && regio.FAgyazott)
          {
            if (!importFloors || !importFoundations)
            {
              Log.Debug($"ImportRegios: foundation slab {regio.FRegioId} skipped - Floors or Foundations category disabled.");
              continue;
            }
          }

          // Skip floors if category is unchecked
          if (!regio.FIsWall && !regio.FAgyazott && !importFloors)
          {
            Log.Debug($"ImportRegios: floor regio {regio.FRegioId} skipped - Floors category disabled.");
            continue;
          }

          // Regions marked Skipped are left out here, even when their category is checked.
          if (regio.Skipped)
          {
            Log.Debug($"ImportRegios: skipping equal region {regio.FRegioId}.");
            continue;
          }
          // The gateway chooses a creation strategy per region; on success the physical and
          // analytical elements are stored on the region for later reinforcement and foundation
          // steps.
          var outcome = _domainCreationGateway.TryCreate(regio);
          if (outcome is DomainOutcome.Success success)
          {
            regio.Representation = success.Physical;
            regio.AnalyticalRepresentation = success.Analytical;
          }
          else if (outcome is DomainOutcome.Failure failure)
          {
            Log.Critical($"Failed to create region {regio.FRegioId} " +
                $"[strategy:{failure.StrategyName}]: {failure.Error.Message}");
          }
        }
        catch (Exception ex)
        {
          Log.Exception($"Problem at creating regio. RegioId:{regio.FRegioId}", ex);
        }
        finally
        {
          Form.IncActualProgress();
        }
      }
      Form.IncMainProgress();
    }

    private void ImportColumns()
    {
      TreeNode node = FindNodeOfType(BuiltInCategory.OST_StructuralColumns);
      // An unchecked or missing Structural Columns node skips the step but still advances main
      // progress, keeping the step count consistent.
      if (node == null || !node.Checked)
      {
        Form.IncMainProgress();
        return;
      }
      Form.ResetActualProgress(FQuantities.ColumnCount);
      Log.Info($"ImportColumns count:{FQuantities.ColumnCount}");

      // The creator is built with false as its second argument, unlike the one PushToRevit uses
      // when building family files.
      var itemCreator = new FamilyInstanceCreator(this, false);

      // Only dictionary entries of type Column are inserted; ToList takes a snapshot of them
      // before the loop starts.
      foreach (var entry in FSzerkelemSzotar.Dict.Where(entry => entry.Value.Type == StructuralType.Column).ToList())
      {
        try
        {
          // Each column group gets its own transaction, so one failing group is rolled back and
          // logged without undoing the others.
          FActiveDocument.InTransaction((doc) =>
          {
            itemCreator.CreateAndInsertLineartItem(StructuralType.Column, entry.Key, entry.Value);
          }, $"Importing column Key:{entry.Key} FileName:{entry.Value.FileName}");
        }
        catch (Exception e)
        {
          Log.Warning($"Failed to import Column Key:{entry.Key} SzerkelemID:({entry.Value.FSzerkelemIdList}) Detail:{e}");
        }
      }
      Form.IncMainProgress();
    }

    private void ImportBeams()
    {
      // Same flow as ImportColumns, for Structural Framing and entries of type Beam.
      TreeNode node = FindNodeOfType(BuiltInCategory.OST_StructuralFraming);
      if (node == null || !node.Checked)
      {
        Form.IncMainProgress();
        return;
      }
      Form.ResetActualProgress(FQuantities.BeamCount);
      Log.Info($"ImportBeams count:{FQuantities.BeamCount}");
      var itemCreator = new FamilyInstanceCreator(this, false);

      foreach (var entry in FSzerkelemSzotar.Dict.Where(entry => entry.Value.Type == StructuralType.Beam).ToList())
      {
        try
        {
          FActiveDocument.InTransaction((doc) =>
          {
            itemCreator.CreateAndInsertLineartItem(StructuralType.Beam, entry.Key, entry.Value);
          }, $"Importing beam Key:{entry.Key} FileName:{entry.Value.FileName}");
        }
        catch (Exception e)
        {
          Log.Warning($"Failed to import Beam Key:{entry.Key} SzerkelemID:({entry.Value.FSzerkelemIdList}) Detail:{e}");
        }
      }
      Form.IncMainProgress();
    }

    /// <summary>
    /// Groups regions by their FSzintIndex value.
    /// </summary>
    private IEnumerable<IGrouping<int, AxRegioAdat>> RegiokCsoportositasa()
    {
      return FAxRegiok.Values.GroupBy(x => x.FSzintIndex, x => x);
    }

    public ElementId GetMaterialByAnyagindex(int anyagindex)
    {
      Material material = null;
      // Index 0 is the placeholder and indices past the end do not exist; both return null, which
      // callers turn into InvalidElementId.
      if (anyagindex <= 0 || anyagindex >= FAxMaterials.Count)
      {
        return null;
      }
      AxMaterial axMaterial = FAxMaterials[anyagindex];
      // A material already assigned is reused unless CreateNewMaterial asks for a new one.
      if (!axMaterial.CreateNewMaterial && (axMaterial.AssignedMaterial != null))
      {
        material = axMaterial.AssignedMaterial;
      }
      else
      {
        // Otherwise a Revit material is built from the record and cached on it, and the flag is
        // cleared so later calls reuse that material.
        material = axMaterial.ToMaterial();
        axMaterial.AssignedMaterial = material;
        axMaterial.CreateNewMaterial = false;
      }

      return material?.Id;
    }

    /// <summary>
    /// Builds a single structural layer of the given thickness in feet with the material, with no
    /// end caps at either end.
    /// </summary>
    private CompoundStructure CreateCompoundStructure(ElementId matId, double vastagsag)
    {
      var cs = CompoundStructure.CreateSingleLayerCompoundStructure(
        MaterialFunctionAssignment.Structure, vastagsag, matId);
      cs.EndCap = EndCapCondition.BothNoEndCaps;
      return cs;
    }

    private FloorType FindOrCreateFloorType(int anyagIndex, double layerWidth, bool isFoundation)
    {
      Document doc = FActiveDocument;
      // A missing material maps to InvalidElementId, whose value still forms a valid cache key.
      ElementId matId = GetMaterialByAnyagindex(anyagIndex) ?? ElementId.InvalidElementId;
      string materialName = anyagIndex > 0 ? FAxMaterials[anyagIndex].RNev : $"anyagIndex:{anyagIndex}";
      // Cache key from material id value, thickness and foundation flag; equal keys share one
      // floor type.
      WallAndFloorTypeKey key = _floortypes.Key(matId.Value, layerWidth, isFoundation);
      FloorType floorType = null;
      HostObjAttributes floorTypeAttributes;
      if (_floortypes.HasTypeOf(key, out floorTypeAttributes) && floorTypeAttributes != null)
      {
        // A cached type no longer valid in the document is dropped from the cache so a new one is
        // created below.
        if (!floorTypeAttributes.IsValidObject)
        {
          _floortypes.RemoveTypeOf(key);
          floorTypeAttributes = null;
        }
        else
          floorType = floorTypeAttributes as FloorType;
      }
      // Create a floor type
      if (floorType == null)
      {
        try
        {
          doc.InTransaction((trans) =>
          {
            // A new type is duplicated from the document's default floor type, named from the key
            // plus the current cache count, and given the single-layer structure.
            floorType = doc.GetElement(Autodesk.Revit.DB.Floor.GetDefaultFloorType(doc, false)) as FloorType;
            var floorName = key.ToString($"{"Structural floor from AxisVM"}_{_floortypes.Count}");
            floorType = (FloorType)floorType.Duplicate(floorName);
            floorType.SetCompoundStructure(CreateCompoundStructure(matId, layerWidth));
            _floortypes.AddTypeOf(key, floorType);
          }, $"CreateFloorType KEY:{key}");
        }
        catch (Exception e)
        {
          // Creation errors are only logged here, so the method can return null and the caller
          // must check it.
          Log.Critical($"Problem at creating floortype. Detail:{e}");
        }
      }
      return floorType;
    }

    private void CreateRegioOpening(AxRegioAdat regioAdat)
    {
      if (regioAdat == null)
        throw new Exception("Region must be set!");
      if (regioAdat.Representation == null)
        throw new Exception("Region must exists before opening!");
      Document doc = FActiveDocument;
      // Contour 0 is the outer boundary and contours 1 and up are holes; with one contour or none
      // there is nothing to cut.
      if (regioAdat.FGlobContours.Size <= 1)
        return;
      // Contours are stored in metres; scaling by the metre-to-foot factor brings them into Revit
      // internal units.
      CurveArrArray curves = regioAdat.FGlobContours.Multiply(MathUtils.ConvMToFoot(1.0), true);

      Element entity = regioAdat.Representation;
      if (entity is Wall)
      {
        // With this flag false, the rectangular NewOpening branch below is the one taken.
        bool isSketchEditorMode = false;
        Wall wall = entity as Wall;

        if (!regioAdat.FIsWall)
          Log.Warning("Wall detected, but IsWall flag is false.");

        // Hole count is curves.Size - 1 because contour 0 is the outer boundary.
        Log.Debug($"Holes creating in {regioAdat.Representation.GetType().Name} (count:{curves.Size - 1})");
        try
        {
          if (isSketchEditorMode)
          {
            // https://thebuildingcoder.typepad.com/blog/2014/08/sketch-lines-not-in-sketch-plane-and-endpoint-precision.html#10

            ElementId sketchId = wall.SketchId;
            if (wall.SketchId == ElementId.InvalidElementId)
            {
              doc.InTransaction((trans) =>
              {
                Sketch sketch = wall.CreateProfileSketch();
                sketchId = sketch.Id;
              }, $" wall.CreateProfileSketch. RegioID:{regioAdat.FRegioId}");
            }

            doc.InSketchEdit(sketchId, (trans, sketch) =>
            {
              Plane plane = sketch.SketchPlane.GetPlane();
              Log.Debug($"Region curve in SketchPlane plane for regionID:{regioAdat.FRegioId}");
              if (sketch.Profile.IsEmpty)
              {
                throw new ArgumentNullException("sketch.Profile.IsEmpty");
              }
              RevitCurveExtension.LogCurve(Log, sketch.Profile[0]);
              for (int j = 1; j < curves.Size; j++)
              {
                var projectedCurve = curves[j].ProjectToPlane(plane, 1.0);

                if (projectedCurve.Size > 0)
                {
                  Log.Debug($"{j}. Hole curve in regionID:{regioAdat.FRegioId}");
                  RevitCurveExtension.LogCurve(Log, projectedCurve);

                  doc.Create.NewModelCurveArray(projectedCurve, sketch.SketchPlane);
                }
                else
                {
                  Log.Warning($"{j}. Hole curve missing in regionID:{regioAdat.FRegioId}");
                }
              }
            }, $"Import opening in wall(InSketchEdit). RegioID:{regioAdat.FRegioId} as {regioAdat?.Representation.GetType()}");
          }
          else
          {
            doc.InTransaction((trans) =>
            {
              // Create as one pass opennings
              for (int i = 1; i < curves.Size; i++)
              {
                try
                {
                  CurveArray curveArray = curves[i];
                  // Wall openings here must be rectangles; a hole with another curve count ends
                  // the loop, so later holes of this wall are not cut.
                  if (curveArray.Size != 4)
                  {
                    Log.Warning($"Revit2024 supports rectangle hole in wall, only (hole:{i} size:{curveArray.Size})");
                    break;
                  }
                  // The rectangle is given by two opposite corners: for a loop A-B-C-D, curve 0
                  // starts at A and curve 2 starts at C.
                  Opening op = doc.Create.NewOpening(wall, curveArray[0].GetEndPoint(0), curveArray[2].GetEndPoint(0));
                }
                catch (Exception e)
                {
                  Log.Exception("Opening failed, hope diappeared.", e);
                }
              }
            }, $"Import opening in wall(NewOpening). RegioID:{regioAdat.FRegioId} as {regioAdat?.Representation.GetType()}");
          }
        }
        catch (Exception e)
        {
          Log.Exception("Some hole diappeared, too.", e);
        }
      }
      else if (entity is Autodesk.Revit.DB.Floor || entity is Ceiling || entity is RoofBase)
      {
        Log.Debug($"Holes creating in {regioAdat.Representation.GetType().Name} (count:{curves.Size - 1})");
        try
        {
          doc.InTransaction((trans) =>
          {
            for (int i = 1; i < curves.Size; i++)
            {
              try
              {
                CurveArray loop = curves[i];
                Autodesk.Revit.DB.Opening op = doc.Create.NewOpening(regioAdat.Representation,
                  loop, true);
              }
              catch (Exception e)
              {
                Log.Exception("Opening failed, hope diappeared.", e);
              }
            }
          }, $"Try to draw as simple curveArray");
        }
        catch (Exception e)
        {
          Log.Exception("Some hole diappeared, too.", e);
        }
      }
      else
      {
        // Other host types throw, and this method has no handler for it, so the exception goes to
        // the caller.
        throw new ArgumentException("Not supported Opening Revit object: " + regioAdat.Representation.GetType().Name);
      }

      try
      {
        // Holes are also cut into the analytical panel when one exists; failures there only log a
        // warning.
        if (regioAdat.AnalyticalRepresentation != null)
        {
          doc.InTransaction((trans) =>
          {
            for (int i = 1; i < curves.Size; i++)
            {
              // Each hole contour is converted to a CurveLoop because AnalyticalOpening.Create
              // needs a loop, not a CurveArray.
              CurveLoop loop = curves[i].AxisVM_AsCurveLoop();
              Log.Debug($"{i}. Hole curve in regionID(Analytical):{regioAdat.FRegioId}");
              RevitCurveExtension.LogCurve(Log, loop);
              AnalyticalOpening new_addv_opening = AnalyticalOpening.Create(doc, loop,
              regioAdat.AnalyticalRepresentation.Id);
            }
          }, "TR");

        }
      }
      catch (Exception e)
      {
        Log.Warning($"Failed to import Analytical Opening RegioID:{regioAdat.FRegioId}  Detail:{e}");
      }
    }

    private void ImportSlab(AxRegioAdat regioAdat)
    {
      Document doc = FActiveDocument;
      // Regions marked Skipped produce no floor and only a warning.
      if (regioAdat.Skipped)
      {
        Log.Warning($"ImportSlab Regio skipped:{regioAdat.FRegioId}");
        return;
      }
      Log.Info($"ImportSlab RegioId:{regioAdat.FRegioId}");
      try
      {
        Matrix3x3 transf = regioAdat.CalcTransform();
        // The region's local Z axis serves as the projection direction for the variable thickness
        // geometry.
        Vector3 projectDirection = transf.dirZ();
        // FSzintIndex selects the level; ImportLevels must already have filled its Level.
        Level level = FAxLevels.FindByIndex(regioAdat.FSzintIndex).Level;

        if (regioAdat.FGlobContours.Size < 1)
          return;

        // Project curves to a horizontal plane through the first contour point
        XYZ origin = regioAdat.FGlobContours[0][0].Tessellate()[0];
        Plane planeOnLowest = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, origin);
        RevitCurveExtension.LogCurve(Log, regioAdat.FGlobContours[0], $"Regio[{regioAdat.FRegioId}]_get_Item(0)");
        CurveLoop kontur = regioAdat.FGlobContours[0].ProjectToPlane(planeOnLowest, MathUtils.ConvMToFoot(1.0)).AxisVM_AsCurveLoop();

        RevitCurveExtension.LogCurve(Log, kontur, $"Regio[{regioAdat.FRegioId}]_kontur");
        double layerWidth = MathUtils.ConvMToFoot(regioAdat.FVastagsag);
        // Normal floor types use foundation flag false, so they never share a cache key with
        // foundation slab types.
        var floorType = FindOrCreateFloorType(regioAdat.FAnyagIndex, layerWidth, false);
        if (floorType == null)
          throw new Exception($"Can't identify floorType.");
        var curveLoops = new List<CurveLoop>();
        curveLoops.Add(kontur);
        Floor floor = null;
        double slope = 0.0;

        // Horizontal regions with FValtVast set get a sloped floor with its own duplicated type;
        // all others get a plain flat floor.
        if (regioAdat.FValtVast && regioAdat.IsHorizontal())
        {
          Log.Debug("Változó vastagságú régió");
          try
          {
            doc.InTransaction((trans) =>
            {
              // Create duplicate type for alter compound structure for edges.
              var floorTypeName = floorType.Name + " Variable layerwidth for regio_" + regioAdat.FRegioId.ToString();
              // The duplicated type is named after the base type plus the region id, giving one
              // type per variable thickness region.
              floorType = (FloorType)floorType.Duplicate(floorTypeName);
              var cs = floorType.GetCompoundStructure();
              cs.EndCap = EndCapCondition.BothNoEndCaps;
              cs.VariableLayerIndex = 0;
            }, "TR");
          }
          catch (Exception e)
          {
            Log.Critical($"Problem at changing width region. Detail:{e}");
          }
          Matrix3x3 dirMatrix = regioAdat.FVastRec.CalcTransform(regioAdat.FMatrix);
          Vector3 vx = dirMatrix.dirZ();
          Vector3 av_surlo_hd = dirMatrix.dirY().Cross(projectDirection);
          // innersource is built from FVastRec values offset along the region normal, then scaled
          // from metres to feet.
          XYZ innersource = new XYZ(regioAdat.FVastRec.Rp.Rp1[0], regioAdat.FVastRec.Rp.Rp1[1], regioAdat.FVastRec.Rp.Rp1[2])
                                 .Add((XYZ)projectDirection.Multiply(regioAdat.FVastRec.Rv[0]))
                                 .Multiply(UnitUtils.ConvertToInternalUnits(1.0, UnitTypeId.Meters));

          // Zeroing Z keeps the slope arrow horizontal, as Floor.Create requires for the slope
          // line.
          av_surlo_hd.z = 0.0;
          Line slopeLine = Line.CreateBound(innersource, innersource.Add(av_surlo_hd));
          slope = regioAdat.FVastRec.GetSlope();

          try
          {
            doc.InTransaction((trans) =>
            {
              // The slope overload takes the arrow line and slope; Regenerate runs before the slab
              // shape editor is enabled on the new floor.
              floor = Autodesk.Revit.DB.Floor.Create(doc, curveLoops, floorType.Id, level.Id, true, slopeLine, slope);
              doc.Regenerate();
              floor.GetSlabShapeEditor().Enable();
            }, "TR");
            if (floor != null)
            {
              SlabShapeEditor slabShapeEditor = floor.GetSlabShapeEditor();
              SlabShapeVertexArray slabShapeVertices = slabShapeEditor.SlabShapeVertices;
              // A floor without slab shape vertices throws, and the catch below rewraps it with
              // the region id.
              if (slabShapeVertices.IsEmpty)
                throw new ArgumentNullException("Missing slope array");
              SlabShapeVertex slabShapeVertex = slabShapeVertices[0];
              var vtype = slabShapeVertex.VertexType;
              XYZ position = slabShapeVertex.Position;
            }
            else
            {
              throw new ArgumentNullException("Missing floor");
            }
          }
          catch (Exception e)
          {
            throw new Exception($"Problem at Creating horizontal floor. RegioId:{regioAdat.FRegioId}", e);
          }
        }
        else
        {
          try
          {
            doc.InTransaction((trans) =>
            {
              // Non-variable regions get a flat floor from the outer loop on the region's level.
              floor = Autodesk.Revit.DB.Floor.Create(doc, curveLoops, floorType.Id, level.Id);
            }, "TR");
          }
          catch (Exception e)
          {
            throw new Exception($"Problem at Creating floor. RegioId:{regioAdat.FRegioId}", e);
          }
        }
        if (floor == null)
          throw new Exception($"Floor.Create RegioId:{regioAdat.FRegioId}");
        regioAdat.Representation = floor;

        XYZ lowest_vert = regioAdat.GetLowestPoint();
        // Bottom offset is half the thickness along the slope plus the lowest point above the
        // level; for thickness 0.6 ft and slope 0.75 that is 0.3 × 1.25 = 0.375 ft plus the lowest
        // Z minus the level elevation.
        double btm_offs = layerWidth / 2 * System.Math.Sqrt(1 + slope * slope) + MathUtils.ConvMToFoot(lowest_vert.Z) - level.Elevation;

        try
        {
          doc.InTransaction((trans) =>
          {
            // Errors setting the elevation or foundation flag only log a warning, and the floor
            // stays in the model.
            floor.AxisVM_ModifyParameter(BuiltInParameter.STRUCTURAL_ELEVATION_AT_BOTTOM, btm_offs);
            floor.AxisVM_ModifyParameter(BuiltInParameter.STRUCTURAL_FLOOR_CORE_FOUNDATION, true);
          }, $"floor.AxisVM_ModifyParameter RegioId:{regioAdat.FRegioId}");
        }
        catch (Exception e)
        {
          Log.Warning($"Problem at setting level of floor Detail:{e}");
        }

        //Anallitikus modellben is létre kell jönnie
        try
        {
          doc.InTransaction(trans =>
          {
            Log.Debug($"Create AnalyticalPanel of regio:{regioAdat.FRegioId}");
            // The analytical panel uses the projected outer contour and is associated with the
            // physical floor through the association manager.
            AnalyticalPanel analyticalPanel = AnalyticalPanel.Create(doc, kontur);
            analyticalPanel.StructuralRole = AnalyticalStructuralRole.StructuralRoleFloor;
            analyticalPanel.Thickness = regioAdat.FVastagsag;
            analyticalPanel.MaterialId = GetMaterialByAnyagindex(regioAdat.FAnyagIndex);
            regioAdat.AnalyticalRepresentation = analyticalPanel;
            var manager = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(doc);
            manager.AddAssociation(regioAdat.AnalyticalRepresentation.Id, regioAdat.Representation.Id);
          }, $"AnalyticalPanel of regio:{regioAdat.FRegioId}");
        }
        catch (Exception e)
        {
          throw new Exception($"Problem at Creating AnalyticalPanel for floor  RegioId:{regioAdat.FRegioId}", e);
        }
      }
      catch (Exception e)
      {
        // Every failure leaves with the region id attached, so the caller knows which region
        // broke.
        throw new Exception($"Import Slab RegioId:{regioAdat.FRegioId}", e);
      }
    }

    private Level FindNearestLevel(double elevation)
    {
      if (_levelsInProject == null)
      {
        _levelsInProject = new FilteredElementCollector(FActiveDocument)
          .OfClass(typeof(Level)).Cast<Level>();
      }

      // Linear scan keeping the smallest absolute elevation difference; for levels at 0, 10 and 20
      // ft and elevation 13 ft it returns the 10 ft level, and on ties the first one found wins.
      double minDifference = double.MaxValue;
      Autodesk.Revit.DB.Level nearestLevel = null;

      foreach (var level in _levelsInProject)
      {
        double difference = Math.Abs(level.Elevation - elevation);
        if (difference < minDifference)
        {
          minDifference = difference;
          nearestLevel = level;
        }
      }
      // Returns null only when the document has no levels.
      return nearestLevel;
    }

    /// <summary>
    /// Same cache-or-duplicate pattern as FindOrCreateFloorType, but starting from the default wall
    /// type and throwing instead of returning null on failure.
    /// </summary>
    private WallType FindOrCreateWallType(int anyagIndex, double layerWidth, bool isFoundation)
    {
      Document doc = FActiveDocument;
      ElementId matId = GetMaterialByAnyagindex(anyagIndex) ?? ElementId.InvalidElementId;
      string materialName = anyagIndex > 0 ? FAxMaterials[anyagIndex].RNev : $"anyagIndex:{anyagIndex}";
      WallAndFloorTypeKey key = _walltypes.Key(matId.Value, layerWidth, isFoundation);
      WallType wallType = null;
      HostObjAttributes wallTypeAttributes;
      if (_walltypes.HasTypeOf(key, out wallTypeAttributes) && wallTypeAttributes != null)
      {
        if (!wallTypeAttributes.IsValidObject)
        {
          _walltypes.RemoveTypeOf(key);
          wallTypeAttributes = null;
        }
        else
          wallType = wallTypeAttributes as WallType;
      }
      if (wallType == null)
      {
        var wallName = key.ToString($"{"Structural wall from AxisVM"}_{_walltypes.Count}");
        try
        {
          doc.InTransaction((trans) =>
          {
            wallType = doc.AxisVM_GetDefaultWallType();
            wallType = (WallType)wallType.Duplicate(wallName);
            wallType.SetCompoundStructure(CreateCompoundStructure(matId, layerWidth));
            _walltypes.AddTypeOf(key, wallType);
          }, "TR");
        }
        catch (Exception e)
        {
          throw new Exception("Problem at Creating wallType WallName:" + wallName, e);
        }
      }
      return wallType;
    }

    private void ImportWall(AxRegioAdat regioAdat)
    {
      Document doc = FActiveDocument;
      if (regioAdat.Skipped)
      {
        return;
      }
      Log.Info($"ImportWall RegioId:{regioAdat.FRegioId}");
      // Contours are scaled from metres to feet; only contour 0 becomes the wall profile.
      CurveArrArray curves = regioAdat.FGlobContours.Multiply(MathUtils.ConvMToFoot(1.0), true);
      if (curves.Size == 0)
      {
        return;
      }
      IList<Curve> curvelist = new List<Curve>();
      foreach (Curve c in curves[0])
      {
        curvelist.Add(c);
      }
      // https://thebuildingcoder.typepad.com/blog/2024/04/bug-in-the-revit-api-really.html
      FixAlmostverticalLines(ref curvelist);

      Level level = FAxLevels.FindByIndex(regioAdat.FSzintIndex).Level;
      double layerWidth = RevitExtensionClass.Convert_MeterToFeet(regioAdat.FVastagsag);
      ElementId materialId = GetMaterialByAnyagindex(regioAdat.FAnyagIndex);
      // The wall type depends on the material and the thickness in feet; equal pairs share one
      // cached type.
      WallType wallType = FindOrCreateWallType(regioAdat.FAnyagIndex, layerWidth, false);

      #region Falak létrehozása
      if (wallType == null)
        throw new Exception("Can't identify wallType.");
      Wall wall = null;
      try
      {
        doc.InTransaction((trans) =>
        {
          // The profile overload creates a structural wall whose shape follows the closed outer
          // contour.
          wall = Autodesk.Revit.DB.Wall.Create(doc, curvelist, wallType.Id, level.Id, true);
        }, "TR");
      }
      catch (Exception e)
      {
        throw new Exception($"Problem at Creating wall  RegioId:{regioAdat.FRegioId}", e);
      }
      if (wall == null)
        throw new Exception("Wall.Create");
      regioAdat.Representation = wall;
      // A wall Revit already invalidated keeps its reference on the region, but no parameters or
      // analytical panel are added.
      if (!wall.IsValidObject)
        return;

      try
      {
        doc.InTransaction((trans) =>
        {
          // Disallow wall joins at both ends
          WallUtils.DisallowWallJoinAtEnd(wall, 0);
          WallUtils.DisallowWallJoinAtEnd(wall, 1);

          RevitElementExtension.AxisVm_ModifyParameter(
             wall,
             BuiltInParameter.WALL_BASE_CONSTRAINT,
             level.Id);

          // Lowest / highest
          XYZ highest = MathUtils.ConvMToFootPoint(regioAdat.GetLowestPoint());
          double offsetBottom = highest.Z - level.Elevation;

          RevitElementExtension.AxisVM_ModifyParameter(
            (Element)wall,
            BuiltInParameter.WALL_BASE_OFFSET,
            offsetBottom);

          XYZ highest2 = MathUtils.ConvMToFootPoint(regioAdat.GetHighestPoint());
          // The top is tied to the level nearest the highest point; with the highest point at 12.5
          // ft and nearest level at 10 ft the top offset is 2.5 ft.
          Level nearest = FindNearestLevel(highest2.Z);

          if (nearest != null)
          {
            RevitElementExtension.AxisVm_ModifyParameter(
                wall,
                BuiltInParameter.WALL_HEIGHT_TYPE,
                nearest.Id);

            double topHeight = highest2.Z - nearest.Elevation;

            RevitElementExtension.AxisVM_ModifyParameter(
                (Element)wall,
                BuiltInParameter.WALL_TOP_OFFSET,
                topHeight);
          }
          else
          {
            // Unconnected
            RevitElementExtension.AxisVm_ModifyParameter(
                wall,
                BuiltInParameter.WALL_HEIGHT_TYPE,
                new ElementId(-1L));
          }

          #region Analtíticus modell létrehozása

          // The analytical wall panel uses the same outer contour in feet and the wall's thickness
          // and material, and is associated with the physical wall.
          AnalyticalPanel analyticalPanel = AnalyticalPanel.Create(doc, curves[0].AxisVM_AsCurveLoop());
          analyticalPanel.StructuralRole = AnalyticalStructuralRole.StructuralRoleWall;
          analyticalPanel.Thickness = layerWidth;
          analyticalPanel.MaterialId = materialId;
          regioAdat.AnalyticalRepresentation = analyticalPanel;
          var manager = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(doc);
          manager.AddAssociation(regioAdat.AnalyticalRepresentation.Id, regioAdat.Representation.Id);
          #endregion Analtíticus modell létrehozása
        }, "TR");
      }
      catch (Exception e)
      {
        throw new Exception($"Problem at Creating wall params.  RegioId:{regioAdat.FRegioId}", e);
      }
      #endregion Falak létrehozása
    }

    /// <summary>
    /// Beimportál egy szintben fekvő regiot
    /// </summary>
    /// <param name="csoport"></param>
    /// <returns></returns>
    private bool ImportWallsOfLevel(IGrouping<int, AxRegioAdat> csoport)
    {
      Document doc = FActiveDocument;
      Log.Info("ImportWallsOfLevel");
      try
      {
        doc.InTransaction((trans) =>
        {
          // Only wall regions without FAgyazott set are imported here, all inside one transaction
          // per group.
          foreach (AxRegioAdat regioAdat in csoport.Where(regioAdat => regioAdat.FIsWall && !regioAdat.FAgyazott))
          {
            ImportWall(regioAdat);
          }
        }, "Importing walls of level #" + csoport.Key.ToString());

        // Any exception from a wall of the group ends the whole group with false after a warning.
        return true;
      }
      catch (Exception e)
      {
        Log.Warning($"Problem at creating walls of level. Detail:{e}");
      }

      return false;
    }

    /// <summary>
    /// Fal és szint alapján csoportosított listával dolgozik, hibára fut, ha a csoport nulla.
    /// </summary>
    /// <param name="csoportok"></param>
    /// <param name="imported"></param>
    private void ImportWallsByLevelId(IEnumerable<IGrouping<int, AxRegioAdat>> csoportok, List<AxRegioAdat> imported)
    {
      // Returns early with main progress advanced when Walls is unchecked, like the other category
      // steps.
      TreeNode node = FindNodeOfType(BuiltInCategory.OST_Walls);
      if (node == null || !node.Checked)
      {
        Form.IncMainProgress();
        return;
      }
      if (csoportok != null)
      {
        IGrouping<int, AxRegioAdat>[] grouping = csoportok.ToArray();
        Form.ResetActualProgress(grouping.Length);
        foreach (var csoport in grouping)
        {
          // On success every region of the group is added to imported, including regions that were
          // filtered out as non-walls.
          if (ImportWallsOfLevel(csoport))
            imported.AddRange(csoport);
          Form.IncActualProgress();
        }
      }
      Form.IncMainProgress();
    }

    /// <summary>
    /// Like FindOrCreateFloorType but always with the foundation flag set, so foundation slab types
    /// share the floor cache without colliding with normal floor types.
    /// </summary>
    private FloorType FindOrCreateFoundationSlabType(int anyagIndex, double layerWidth)
    {
      Document doc = FActiveDocument;
      ElementId matId = GetMaterialByAnyagindex(anyagIndex) ?? ElementId.InvalidElementId;
      string materialName = anyagIndex > 0 ? FAxMaterials[anyagIndex].RNev : $"anyagIndex:{anyagIndex}";
      WallAndFloorTypeKey key = _floortypes.Key(matId.Value, layerWidth, true);
      FloorType floorType = null;
      HostObjAttributes floorTypeAttributes;
      if (_floortypes.HasTypeOf(key, out floorTypeAttributes) && floorTypeAttributes != null)
      {
        if (!floorTypeAttributes.IsValidObject)
        {
          _floortypes.RemoveTypeOf(key);
          floorTypeAttributes = null;
        }
        else
        {
          floorType = floorTypeAttributes as FloorType;
        }
      }
      if (floorType == null)
      {
        var floorName = key.ToString($"{"Structural FoundationSlab from AxisVM"}_{_floortypes.Count}");
        Log.Debug("CreateFoundationSlabType(" + floorName + ")");
        try
        {
          doc.InTransaction((trans) =>
          {
            floorType = doc.GetElement(Autodesk.Revit.DB.Floor.GetDefaultFloorType(doc, false)) as FloorType;
            floorType = (FloorType)floorType.Duplicate(floorName);
            floorType.SetCompoundStructure(CreateCompoundStructure(matId, layerWidth));
            _floortypes.AddTypeOf(key, floorType);
          }, "CreateFoundationSlabType");
        }
        catch (Exception e)
        {
          throw new Exception("Problem at creating FoundationSlabType. FloorName:" + floorName, e);
        }
      }
      return floorType;
    }

    /// <summary>
    /// Linear search for the first region with the given id; with onlyIfWall set, non-wall regions
    /// with that id are ignored.
    /// </summary>
    private AxRegioAdat RegionWithIndex(int id, bool onlyIfWall)
    {
      if (onlyIfWall)
      {
        return FAxRegiok.Values.FirstOrDefault(regioAdat => regioAdat.FRegioId == id && regioAdat.FIsWall);
      }

      return FAxRegiok.Values.FirstOrDefault(regioAdat => regioAdat.FRegioId == id);
    }

    /// <summary>
    /// Geometriai segédeljárás.
    /// </summary>
    /// <param name="vgr"></param>
    /// <returns>Egyenes, körives, vagy elliptikus curve a VonalGeom típusától függően.</returns>
    public Curve CurveFromGeomRec(VonalGeomRec vgr)
    {
      // Both endpoints are converted from metres to feet before any curve is built.
      XYZ begin = MathUtils.ConvMToFootPoint(FVertices[vgr.R1]);
      XYZ end = MathUtils.ConvMToFootPoint(FVertices[vgr.R2]);
      switch (vgr.RVonalGeomTip)
      {
        case eVonalGeomTip.VgtEgyenes:
          // Straight records become a bound line between the two converted points.
          return Line.CreateBound(new XYZ(begin.X, begin.Y, begin.Z), new XYZ(end.X, end.Y, end.Z));
        case eVonalGeomTip.VgtIv:
          XYZ mp = MathUtils.ConvMToFootPoint(vgr.RKp);
          double radius = begin.DistanceTo(mp);
          // Coinciding endpoints within 1e-5 ft mean a full circle, built from the centre, radius
          // and two axes in its plane.
          if (begin.IsAlmostEqualTo(end, 0.00001))
          {
            XYZ atvec = begin.Subtract(mp).Normalize();
            // The second axis is RNormV crossed with the direction from centre to start, so the
            // circle lies in the plane perpendicular to RNormV.
            XYZ normal = vgr.RNormV.CrossProduct(atvec);
            return Arc.Create(mp, radius, 0.0, 2 * Math.PI, atvec, normal);
          }
          else
          {
            XYZ va = begin.Subtract(mp);
            XYZ vb = end.Subtract(mp);
            // The arc's middle point lies on the bisector of the two radius vectors: for start
            // (r,0), end (0,r), centre at the origin and RAlfa = π/2 it is (r/√2, r/√2); for RAlfa
            // above π the sign flips and the point lands on the long side.
            XYZ vc = va.Add(vb).Normalize().Multiply(vgr.RAlfa <= Math.PI ? radius : -radius).Add(mp);
            return Arc.Create(begin, end, vc);
          }
        case eVonalGeomTip.VgtEllipszis:
        // Ellipses and Bezier records are not converted and return null, which callers must
        // handle.
        case eVonalGeomTip.VgtBezier:
          return null;
        default:
          return null;
      }
    }

    private Wall CreateWallUnderCurve(WallType wallType, Curve curve, ElementId levelid)
    {
      Document doc = FActiveDocument;
      if (curve == null)
        return null;
      // Only horizontal lines are accepted; a line direction with Z over 1e-5 returns null.
      if (curve is Line line)
        if (Math.Abs(line.Direction.Z) > 0.00001)
          return null;
      if (curve is Arc arc)
        if (Math.Abs(arc.Normal.Z) - 1.0 > 0.00001)
          return null;
      Wall wall = null;
      try
      {
        doc.InTransaction((trans) =>
        {
          // Creates a structural wall 1 ft high at zero offset and not flipped; callers then set
          // the real base and height parameters.
          wall = Autodesk.Revit.DB.Wall.Create(doc, curve, wallType.Id, levelid, 1.0, 0.0, false, true);
        }, "CreateWallUnderCurve");
      }
      catch (Exception e)
      {
        // Failures are only logged, so callers get null and must check it.
        Log.Exception("Problem at creating Wall under curve.", e);
      }
      return wall;
    }

    [Obsolete]
    private Wall CreateWallUnderCurve(Curve curve, double width, ElementId levelid, bool isFoundation)
    {
      if (curve == null)
        return null;
      if (curve is Line line)
        if (Math.Abs(line.Direction.Z) > 0.00001)
          return null;
      if (curve is Arc arc)
        if (Math.Abs(arc.Normal.Z) - 1.0 > 0.00001)
          return null;
      Wall wall = Autodesk.Revit.DB.Wall.Create(FActiveDocument, curve, levelid, true);
      var vastagsag = MathUtils.ConvMToFoot(width);
      // This overload keys the cache with material 0, so its types depend only on thickness and
      // foundation flag.
      WallAndFloorTypeKey key = _walltypes.Key(0, vastagsag, isFoundation);
      HostObjAttributes wty;

      if (!_walltypes.HasTypeOf(key, out wty))
      {
        var name = key.ToString($"{"Support wall from AxisVM"}_{_walltypes.Count}");
        wty = (WallType)wall.WallType.Duplicate(name);
        _walltypes.AddTypeOf(key, wty);
      }

      wall.WallType = wty as WallType;
      if (wall.WallType == null)
        return wall;
      CompoundStructure compst = wall.WallType.GetCompoundStructure();
      int firstCoreLayerIndex = compst.GetFirstCoreLayerIndex();
      IList<CompoundStructureLayer> layers = compst.GetLayers();
      foreach (CompoundStructureLayer layer in layers)
      {
        compst.SetLayerWidth(firstCoreLayerIndex, vastagsag);
        firstCoreLayerIndex++;
      }
      wall.WallType.SetCompoundStructure(compst);
      return wall;
    }

    /// <summary>
    /// Same cache-or-duplicate pattern, using the wall foundation cache and the document's default
    /// wall foundation type.
    /// </summary>
    private WallFoundationType FindOrCreateFoundationType(int anyagIndex, double layerWidth, bool isFoundation)
    {
      Document doc = FActiveDocument;
      ElementId matId = GetMaterialByAnyagindex(anyagIndex) ?? ElementId.InvalidElementId;
      string materialName = anyagIndex > 0 ? FAxMaterials[anyagIndex].RNev : $"anyagIndex_{anyagIndex}";

      WallAndFloorTypeKey key = _wallfoundationtypes.Key(matId.Value, layerWidth, isFoundation);
      Log.Debug($"Find FoundationType KEY:{key}");
      WallFoundationType wallfoundationtype = null;
      HostObjAttributes wfTypeAttributes;
      if (_wallfoundationtypes.HasTypeOf(key, out wfTypeAttributes) && wfTypeAttributes != null)
      {
        if (!wfTypeAttributes.IsValidObject)
        {
          _wallfoundationtypes.RemoveTypeOf(key);
          wfTypeAttributes = null;
        }
        else
          wallfoundationtype = wfTypeAttributes as WallFoundationType;
      }

      if (wallfoundationtype == null)
      {
        var wallTypeName = key.ToString($"{"Foundation from AxisVM"}_{_wallfoundationtypes.Count}");
        Log.Debug("CreateFoundationType:" + wallTypeName);

        try
        {
          doc.InTransaction(trans =>
          {
            wallfoundationtype = doc.AxisVM_GetDefaultWallFoundationType();
            wallfoundationtype = (WallFoundationType)wallfoundationtype.Duplicate(wallTypeName);
            wallfoundationtype.SetCompoundStructure(CreateCompoundStructure(matId, layerWidth));
            _wallfoundationtypes.AddTypeOf(key, wallfoundationtype);
          }, "CreateFoundationType");
        }
        catch (Exception e)
        {
          throw new Exception("Problem at creating wallfoundationtype. wallTypeName:" + wallTypeName, e);
        }
      }
      return wallfoundationtype;
    }

    private WallFoundation CreateFoundationUnderWall(WallFoundationType foundationtype, Wall wall)
    {
      WallFoundation wallFoundation = null;
      try
      {
        FActiveDocument.InTransaction(trans =>
        {
          // Creates a wall foundation of the given type under the wall in its own transaction;
          // failures are rethrown with the wall's id.
          wallFoundation = WallFoundation.Create(FActiveDocument, foundationtype.Id, wall.Id);
        }, "CreateFoundationUnderWall");
      }
      catch (Exception e)
      {
        throw new Exception($"Problem at creating CreateFoundationUnderWall. wallid:{wall.Id.Value}", e);
      }
      return wallFoundation;
    }

    /// <summary>
    /// Imports the foundations of the supports.
    /// </summary>
    /// <returns>Always true</returns>
    private bool ImportFoundations()
    {
      Document doc = FActiveDocument;
      TreeNode node = FindNodeOfType(BuiltInCategory.OST_StructuralFoundation);
      // This step is skipped when Structural Foundations is unchecked, with main progress still
      // advanced.
      if (node == null || !node.Checked)
      {
        Form.IncMainProgress();
        return true;
      }
      node = FindNodeOfType(BuiltInCategory.OST_Walls);
      // With Walls checked, linear supports whose AsszocGeom.RDef is set are handed to
      // DefVonalmentiAlapTest instead of the code below.
      bool wallischecked = node != null && node.Checked;

      #region Egyelőre szimpla alapozás is
      var itemCreator = new FamilyInstanceCreator(this, false);
      Form.ResetActualProgress(FAxTamaszok.Count);
      foreach (var tamasz in FAxTamaszok)
      {
        try
        {
          // Point supports with RDef set and a vertex index above the placeholder get a nodal
          // foundation below the vertex, lowered by RMagassag.
          if (tamasz.isPontSzeruTamasz) /*Pontszerű alap Nodal Fondation*/
          {
            if (tamasz.AsszocGeom.RDef && tamasz.CspIndex > 0)
            {
              SzerkelemAdat szerkelem = tamasz.AsszocSzerkelem;
              XYZ Pos = FVertices[tamasz.CspIndex] + new XYZ(0, 0, -tamasz.AsszocGeom.RAlsoGeom.RMagassag);
              itemCreator.CreateNodalFoundation(Pos, true);
            }
            else
            {
              Log.Warning($"Not implemented nodesupport: CsptIndex:{tamasz.CspIndex}");
            }
            continue;
          }
          else // Vonalmenti alap
          {
            if (tamasz.AsszocGeom.RDef & wallischecked)
            {
              DefVonalmentiAlapTest(tamasz);
              continue;
            }
            #region Egyéni kód              
            int vi = tamasz.VonalIndex;
            // Line index 0 is the placeholder, so only 1 to FLines.Count - 1 address real support
            // lines.
            if (vi < 1 || vi >= FLines.Count)  // indexelni innen kell, mert innen megy a curve-ba
              continue;
            int ri1 = tamasz.RegioIndex1;
            int ri2 = tamasz.RegioIndex2;
            // Regions represented by walls take priority: the foundation goes directly under that
            // wall, with its width from the default linear support width.
            var regio1 = RegionWithIndex(ri1, true);
            var regio2 = RegionWithIndex(ri2, true);
            if ((regio1 != null) || (regio2 != null))
            {
              var regio = regio1 ?? regio2;
              if (regio.Representation is Wall w)
              {
                double height = FDefSupportParameters.RLinearSupportWidth;
                WallFoundationType type = FindOrCreateFoundationType(regio.FAnyagIndex, MathUtils.ConvMToFoot(height), true);
                CreateFoundationUnderWall(type, w);
              }
              // A wall region ends this support's handling even when its representation is not a
              // Wall, so nothing else is built for it.
              continue;
            }
            regio1 = RegionWithIndex(ri1, false);
            regio2 = RegionWithIndex(ri2, false);
            if ((regio1 != null) || (regio2 != null))
            {
              var regio = regio1 ?? regio2;
              Curve startcurve = CurveFromGeomRec(FLines[vi]);
              // For non-wall regions a wall is first built under the support line, with thickness
              // from RFalSzelesseg converted to feet.
              WallType type = FindOrCreateWallType(regio.FAnyagIndex, MathUtils.ConvMToFoot(tamasz.AsszocGeom.RAlsoGeom.RFalSzelesseg), false);
              Wall wall = CreateWallUnderCurve(type, startcurve, FAxLevels.FindByIndex(regio.FSzintIndex).Level.Id);
              if (wall == null)
                continue;
              try
              {
                doc.InTransaction(trans =>
                {
                  wall.AxisVm_ModifyParameter(BuiltInParameter.WALL_BASE_CONSTRAINT, FAxLevels.FindByIndex(regio.FSzintIndex).Level.Id);
                  var first = startcurve.IsBound ? startcurve.GetEndPoint(0) : startcurve.Tessellate()[0];
                  // The base offset puts the wall's top at the support line: start point Z minus
                  // level elevation minus the default support height.
                  double height = first.Z - FAxLevels.FindByIndex(regio.FSzintIndex).Level.Elevation - MathUtils.ConvMToFoot(FDefSupportParameters.RLinearSupportHeight);
                  wall.AxisVM_ModifyParameter(BuiltInParameter.WALL_BASE_OFFSET, height);
                  wall.AxisVM_ModifyParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM, MathUtils.ConvMToFoot(FDefSupportParameters.RLinearSupportHeight));
                }, "TR");
              }
              catch (Exception e)
              {
                Log.Warning($"Problem at creating Simple Foundation. Detail:{e}");
                continue;
              }
              // The foundation is wider than the wall by the default extension on both sides: for
              // a 0.3 m wall and 0.1 m extension it is 0.5 m.
              double foundationwidth = tamasz.AsszocGeom.RAlsoGeom.RFalSzelesseg + 2 * FDefSupportParameters.RLinearSupportExtension;
              WallFoundationType foundationtype = FindOrCreateFoundationType(regio.FAnyagIndex, MathUtils.ConvMToFoot(foundationwidth), true);
              CreateFoundationUnderWall(foundationtype, wall);
            }
            #endregion Egyéni kód
          }
        }
        finally
        {
          Form.IncActualProgress();
        }
      }
      Form.IncMainProgress();
      #endregion Egyelőre szimpla alapozás is
      // Returns true whenever it finishes; errors surface only as exceptions.
      return true;
    }

    /// <summary>
    /// Builds a strip foundation for a linear support: it reuses the wall of the first matching
    /// region, or creates one under the support line, then adds a foundation wider by twice the
    /// default extension.
    /// </summary>
    internal void DefVonalmentiAlapTest(AxTamaszAdat tamaszAdat)
    {
      Curve startcurve;
      Document doc = FActiveDocument;
      int vi = tamaszAdat.VonalIndex;
      if (vi < 1 || vi >= FLines.Count)  // indexelni innen kell, mert innen megy a curve-ba
        return;
      int ri1 = tamaszAdat.RegioIndex1;
      int ri2 = tamaszAdat.RegioIndex2;
      var regio1 = RegionWithIndex(ri1, false);
      var regio2 = RegionWithIndex(ri2, false);
      var regio = regio1 ?? regio2;
      if (regio == null)
        return;
      // An existing wall keeps its own type and geometry; only the foundation is added beneath it.
      Wall wall = regio.Representation as Wall;
      WallType type = null;
      if (wall != null)
      {
        type = doc.GetElement(wall.GetTypeId()) as WallType;
      }
      else
      {
        startcurve = CurveFromGeomRec(FLines[vi]);
        type = FindOrCreateWallType(regio.FAnyagIndex, MathUtils.ConvMToFoot(tamaszAdat.AsszocGeom.RAlsoGeom.RFalSzelesseg), false);
        wall = CreateWallUnderCurve(type, startcurve, FAxLevels.FindByIndex(regio.FSzintIndex).Level.Id);
        if (wall == null)
          return;
        try
        {
          doc.InTransaction(trans =>
          {
            Level level = FAxLevels.FindByIndex(regio.FSzintIndex).Level;
            wall.AxisVm_ModifyParameter(BuiltInParameter.WALL_BASE_CONSTRAINT, level.Id);
            // The new wall's base sits RMagassag below the support line's start point, and its
            // height equals RMagassag, so its top meets the line.
            double height = startcurve.GetEndPoint(0).Z - level.Elevation - tamaszAdat.AsszocGeom.RAlsoGeom.RMagassag.AsFeet();
            wall.AxisVM_ModifyParameter(BuiltInParameter.WALL_BASE_OFFSET, height);
            wall.AxisVM_ModifyParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM, MathUtils.ConvMToFoot(tamaszAdat.AsszocGeom.RAlsoGeom.RMagassag));
          }, "ImportFoundations params");
        }
        catch (Exception e)
        {
          Log.Warning($"Problem at creating params of Foundation. Detail:{e}");
        }
      }
      // Same width rule as ImportFoundations: wall thickness plus twice the default support
      // extension.
      double foundationwidth = tamaszAdat.AsszocGeom.RAlsoGeom.RFalSzelesseg + 2 * FDefSupportParameters.RLinearSupportExtension;
      WallFoundationType foundationtype = FindOrCreateFoundationType(regio.FAnyagIndex, MathUtils.ConvMToFoot(foundationwidth), true);
      CreateFoundationUnderWall(foundationtype, wall);
    }
    #region Használt anyagok keresése

    [Obsolete("XQZ megoldja magának az ablak")]
    private void HasznaltAnyagokKeresese()
    {
      Form.ResetActualProgress(0);
      // One flag per material; entries referenced by regions or members are marked, and
      // unreferenced ones get FIndex 0.
      var found = Enumerable.Repeat(false, FAxMaterials.Count).ToArray();
      foreach (KeyValuePair<int, AxRegioAdat> val in FAxRegiok)
      {
        found[val.Value.FAnyagIndex] = true;
      }
      foreach (KeyValuePair<int, SzerkelemAdat> val in FAxSzerkelemek)
      {
        found[val.Value.FAnyagSz] = true;
      }
      for (int i = 1; i < found.Length; i++)
      {
        if (!found[i])
        {
          FAxMaterials[i].FIndex = 0;
        }
      }
      Form.IncMainProgress();
    }
    #endregion Használt anyagok keresése

    /// <summary>
    /// https://thebuildingcoder.typepad.com/blog/2024/04/bug-in-the-revit-api-really.html?pnx_sfwp_s1_p
    /// </summary>
    /// <param name="curves"></param>
    private static void FixAlmostverticalLines(ref IList<Curve> curves)
    {
      // Only all-line profiles are changed; any arc or other curve leaves the list untouched.
      if (curves.Any(curve => !(curve is Line)))
        return;
      List<XYZ> pontok = new List<XYZ>(curves.Count);
      bool modified = false;
      foreach (var curve in curves)
      {
        var dir = (curve as Line)?.Direction;
        if (dir != null)
        {
          // dot is the cosine between the line and the Z axis, so 1 means exactly vertical.
          double dot = Math.Abs(dir.DotProduct(XYZ.BasisZ));
          IList<XYZ> l;
          if (!curve.IsBound)
          {
            l = curve.Tessellate();
          }
          else
          {
            l = new List<XYZ>() { curve.GetEndPoint(0), curve.GetEndPoint(1) };
          }
          var first = l[0];
          // e^-17 is too high
          // 4*e^-9 smallest tested success 
          // 0.01 is so big
          // Found correct solution 4*e^-9 < x < 0.01
          if (Math.Abs(1 - dot) < 1 * Math.Pow(10, -9) || Math.Abs(1 - dot) > 0.01)
          {
            // Lines that are vertical enough or clearly not vertical keep their start point as it
            // is.
            pontok.Add(first);
            continue;
          }
          var last = l.Last();
          double lng = curve.Length;
          double zlevel = first.Z;
          // The vertical shift is discarded when Z is replaced by first.Z below, so the new start
          // point takes X and Y from the end point and Z from the start point.
          dir = dir.Z > 0 ? XYZ.BasisZ.Multiply(-lng) : XYZ.BasisZ.Multiply(lng);
          XYZ destpoint = last.Add(dir);
          destpoint = new XYZ(destpoint.X, destpoint.Y, zlevel);
          // For a line from (0,0,0) to (0.001,0,3), 1 - dot is about 5.6e-8, so its start becomes
          // (0.001,0,0) and the rebuilt line is exactly vertical.
          pontok.Add(destpoint);
          modified = true;
        }
      }
      if (!modified)
        return;
      // The polygon is rebuilt by joining each point to the next and the last back to the first,
      // so the input must be one closed chain in order.
      List<Curve> newcurves = Enumerable.Select(pontok, (t, i) =>
      Line.CreateBound(t, pontok[(i < pontok.Count - 1 ? i + 1 : 0)])).Cast<Curve>().ToList();
      // Assigning through ref replaces the caller's list with the new curves.
      curves = newcurves;

    }

    private bool ImportMaterials()
    {
      var matsetting = new ImportMaterialSetting(this);
      matsetting.FillLists();
      // The material mapping dialog must be confirmed with OK; cancelling marks the import as
      // stopped at materials.
      bool revbutton = matsetting.ShowDialog() == DialogResult.OK;
      if (!revbutton)
      {
        Form.ImportState = ImportResult.erUserStopAtMaterials;
      }
      Form.IncMainProgress();
      return revbutton;
    }
    #endregion Felállás importálása

    #region Alaplapvetések
    public TreeNode FindNodeOfType(BuiltInCategory category)
    {
      List<TreeNode> list = new List<TreeNode>();
      // The tree is flattened from its first root node; nodes without a Tag are ignored and the
      // first tag equal to the category wins.
      MyMainForm.GetAllNodes(Form.ImportTreeView.Nodes[0], list);
      return list.Where(node => node.Tag != null).FirstOrDefault(node => ((BuiltInCategory)node.Tag) == category);
    }

    internal bool CreateSzerkelem(FamilyInstanceCreator itemCreator, SzerkelemAdat szerkelem)
    {
      // Members are grouped by structural type and their FSzelv1 and FSzelv2 values; every member
      // with the same key shares one family file.
      StructuralType stype = szerkelem.FIsColumn ? StructuralType.Column : StructuralType.Beam;
      var key = new SzerkelemSzotar.RKey(stype, szerkelem.FSzelv1, szerkelem.FSzelv2);
      Log.Debug($"Creating linear profiled items. SzerkelemId:{szerkelem.FSzerkelemId} Key:{key}");
      SzerkelemSzotar.RValue value;
      // For an existing key the member just inherits the family file and prefabricated flag, and
      // its id joins the group's list.
      if (FSzerkelemSzotar.TryGetValue(key, out value))
      {
        szerkelem.FamilyFileName = value.FileName;
        szerkelem.PrefabFamily = value.PreFabricated;
        value.FSzerkelemIdList.Add(szerkelem.FSzerkelemId);
        return true;
      }
      // A new key builds the element from the member's two end vertices and stores the resulting
      // file name, type and first id in the dictionary.
      itemCreator.Init(szerkelem);
      XYZ point1 = FVertices[szerkelem.FVonalGeomRec.R1];
      XYZ point2 = FVertices[szerkelem.FVonalGeomRec.R2];

      value.FileName = itemCreator.CreateElement_METHOD2(stype, point1, point2, out value.PreFabricated, out value.SymbolBaseName);
      value.Type = stype;
      value.FSzerkelemIdList = new List<int> { szerkelem.FSzerkelemId };
      FSzerkelemSzotar.Add(key, value);

      szerkelem.FamilyFileName = value.FileName;
      szerkelem.PrefabFamily = value.PreFabricated;
      return true;
    }
    #endregion Alaplapvetések

    #region Push
    public bool PushToRevit(eImportType importType)
    {
      Document doc = FActiveDocument;
      // Without command data there is no application to work with, so the import stops with
      // erUnkownError.
      if (FCommandData == null)
      {
        Form.ImportState = ImportResult.erUnkownError;
        return false;
      }
      try
      {
        var app = FCommandData.Application.Application;
        #region PrepareProject
        // Preparing may create a new document, so doc is read again afterwards.
        if (!PrepareProject(importType, app))
        {
          Form.ImportState = ImportResult.erProjectPreparation;
          return false;
        }
        doc = FActiveDocument;
        #endregion PrepareProject
        #region Anyagok import
        // Materials are mapped before any geometry is created; cancelling the dialog ends the
        // import.
        if (!ImportMaterials())
          return false;
        #endregion Anyagok import

        #region Workflow collect instances
        // Workflow comparison runs only when refreshing from a file marked compatible with the
        // workflow.
        if (importType == eImportType.EimpRefresh && FProjectInfo.WorkFlowCompatible)
        {
          var workflow = new WorkFlowParams();
          workflow.ShowDialog();
          WorkFlow.AmbiguousCase = workflow.AmbiguousCase;
          WorkFlow.CompareType = workflow.CompareType;
          WorkFlow.NotFoundElement = workflow.NotFoundElement;
          WorkFlow.CollectExistingElements();
          if (WorkFlow.HasElementsToDelete)
          {
            // With DeletThem, elements missing from the file are deleted; otherwise, with KeepOld,
            // DeleteEverything runs with true, and in both branches of that else the deletion
            // marks are reset to unchanged.
            if (WorkFlow.NotFoundElement == NotFoundElementTask.DeletThem)
            {
              if (!WorkFlow.DeleteEverything(false))
              {
                MessageBox.Show("Errors during removal of elements.", strings.Error,
            MessageBoxButtons.OK, MessageBoxIcon.Error);
              }
            }
            else
            {
              if (WorkFlow.AmbiguousCase == TaskAtAmbiguousCase.KeepOld)
              {
                if (!WorkFlow.DeleteEverything(true))
                {
                  MessageBox.Show("Errors during removal of elements.", strings.Error,
              MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
              }
              WorkFlow.ChangeAllFromDeleteToUnchanged();
            }
          }

          // After comparison, elements found to be modified are deleted so the import can recreate
          // them.
          WorkFlow.CompareModifiedElements();
          WorkFlow.DeleteElementsToBeModified();
        }
        #endregion Workflow collect instances

        Families ??= new FilteredElementCollector(doc)
          .OfClass(typeof(Family));
        // Invalidates the rebar bar type cache so it is read from the current document on first
        // use.
        AxisVM_Clear_BarTypeList();

        if (doc == null) doc = FActiveDocument;
        #region Szerkelemek importálása
        try
        {
          // All linear members are grouped into family definitions first; ImportBeams and
          // ImportColumns later insert instances from that dictionary.
          var itemCreator = new FamilyInstanceCreator(this, true);
          Form.ResetActualProgress(FAxSzerkelemek.Values.Count);
          foreach (SzerkelemAdat szerkelem in FAxSzerkelemek.Values)
          {
            try
            {
              CreateSzerkelem(itemCreator, szerkelem);
              Log.Debug($"Linear profiled items created. SzerkelemId:{szerkelem.FSzerkelemId}");
            }
            catch (Exception e)
            {
              // A failing member is logged and the loop continues with the next one.
              Log.Critical($"Problem at creating linear profiled items. SzerkelemId:{szerkelem.FSzerkelemId} Detail:{e}");
            }
            finally
            {
              Form.IncActualProgress();
            }
          }
          _walltypeStatic = new FilteredElementCollector(doc)
            .OfClass(typeof(WallType))
            .Cast<WallType>()
            .FirstOrDefault(x => x.Kind == WallKind.Basic);
        }
        finally
        {
          Form.IncMainProgress();
        }
        #endregion Szerkelemek importálása

        #region Lépések importja
        try
        {
          // Levels must exist before regions and foundations, which read Level objects through
          // FAxLevels.
          ImportLevels();
        }
        catch (Exception e)
        {
          Log.Exception("ImportReinforcements(Szintek, anyagok)", e);
          return false;
        }
        #endregion Lépések importja

        // Type caches are cleared so this push only reuses types it created itself.
        _floortypes.Clear();
        _walltypes.Clear();
        _wallfoundationtypes.Clear();

        #region Falak és lemezek és egyéb felületek importja
        try
        {
          // A region step failure aborts the import with erUnkownError; individual region failures
          // are already handled inside.
          ImportRegios();
        }
        catch (Exception e)
        {
          Log.Exception("ImportRegios(födémek, falak)", e);
          Form.ImportState = ImportResult.erUnkownError;
          return false;
        }

        //Alapok beolvasása
        TreeNode node = FindNodeOfType(BuiltInCategory.OST_StructuralFoundation);
        // Foundations run only when their category is checked; any exception here ends the import
        // with false.
        if (node != null && node.Checked)
        {
          try
          {
            bool ok = ImportFoundations();
          }
          catch (Exception e)
          {
            Log.Exception("Importing support elements", e);
            return false;
          }
        }

        #endregion Falak és lemezek és egyéb felületek importja

        #region Vonalszerkezetek importja
        {
          // Beams are inserted before columns, each step checking its own category.
          ImportBeams();
          ImportColumns();
        }
        #endregion Vonalszerkezetek importja

        // Reinforcement is attempted only when the file contained reinforcement records.
        if (FAxVasalasok.Count > 0)
        {
          ImportReinforcements(importType);
        }

        if (doc == null) doc = FActiveDocument;
        try
        {
          // GUIDs of new elements are written in one transaction; a failure is logged but the
          // import continues.
          doc.InTransaction((trans) =>
          {
            if (!WorkFlow.InjectWorkFlowGuidOfNewElements())
            {
              throw new Exception("Failed to InjectWorkFlowGuidOfNewElements");
            }
          }, "Importing WorkFlowGuids");
        }
        catch (Exception e)
        {
          Log.Exception("Import WorkFlow", e);
        }
        try
        {
          doc.InTransaction((trans) =>
          {
            // All architectural and structural columns get base and top offsets of 0, so they sit
            // exactly on their levels.
            FilteredElementCollector collerror = Utils.GetStructuralElements(doc,
              new BuiltInCategory[] { BuiltInCategory.OST_Columns, BuiltInCategory.OST_StructuralColumns });
            foreach (Element element in collerror)
            {
              element.AxisVM_ModifyParameter(BuiltInParameter.SCHEDULE_BASE_LEVEL_OFFSET_PARAM, 0);
              element.AxisVM_ModifyParameter(BuiltInParameter.SCHEDULE_TOP_LEVEL_OFFSET_PARAM, 0);
            }
          }, "Modfiy column offsets");

        }
        catch (Exception e)
        {
          // An error while resetting column offsets ends the import with false.
          Log.Exception($"Failed to Modfiy column offsets", e);
          return false;
        }

        if (importType == eImportType.EimpRefresh && FProjectInfo.WorkFlowCompatible)
        {
          WorkFlow.ShowWorkFlowResults();
        }
        return true;
      }
      finally
      {
        // Runs on every exit path, including early returns and exceptions.
        FSzerkelemSzotar.Deletefiles();
      }
    }
    #endregion Push

    #region Vasalás
    private void ImportReinforcements(eImportType importType)
    {
      TreeNode node = FindNodeOfType(BuiltInCategory.OST_Rebar);
      if (node == null || !node.Checked)
      {
        Form.IncMainProgress();
        return;
      }
      Form.ResetActualProgress(FAxVasalasok.Count);
      foreach (AxVasalasAdat vasAdat in FAxVasalasok)
      {
        Form.IncActualProgress();
        // Only region reinforcement is imported; virtual beams log a warning and other element
        // types are passed over.
        if (vasAdat.ElementType == eElementType.Region)
        {
          ImportRebar_InRegio(vasAdat);
        }
        else if (vasAdat.ElementType == eElementType.VirtualBeam)
        {
          Log.Warning("Nincs megoldva a virtuális rúd kezelése. ID=" + vasAdat.ElementID);
        }
      }
      Log.Info("ImportReinforcements finished");
    }

    public void ImportRebar_InSzerkelem(AxVasalasAdat vasAdat, bool useRebarDistribution = true)
    {
      // The member is looked up by the reinforcement's ElementID and must already have a Revit
      // element.
      SzerkelemAdat szerkelemAdat = FAxSzerkelemek[vasAdat.ElementID];
      if (szerkelemAdat.Representation == null)
        throw new InvalidDataException($"Missing linear item representation!");

      Log.Debug($"Repredsentation Linear type:{szerkelemAdat.Representation.GetType()}");
      // Revit2024 Family
      // https://howtorevit.com/codes/get-parameters-of-family-instance/
      FamilyInstance fi = szerkelemAdat.Representation as FamilyInstance;
      // The representation is treated as a FamilyInstance, and only columns and beams receive
      // rebar.
      if (fi.StructuralType == StructuralType.Column)
        Log.Debug($"Column found. Type:{szerkelemAdat.Representation.GetType()} ID:{szerkelemAdat.Representation.Id}");
      else if (fi.StructuralType == StructuralType.Beam)
        Log.Debug($"Beam found.Type:{szerkelemAdat.Representation.GetType()} ID:{szerkelemAdat.Representation.Id}");
      else
      {
        Log.Debug($"Any unknown linear element found. Type:{szerkelemAdat.Representation.GetType()} ID:{szerkelemAdat.Representation.Id}");
        return; // nincs vasalás felsőbb szintre
      }

      var addedRebar = szerkelemAdat.Representation;
      // Area reinforcement is created first; contour items belonging to area descriptors are then
      // left out below.
      ImportRebar_AreaInLinear(vasAdat, szerkelemAdat);
      foreach (AxVasalasReteg vasreteg in vasAdat.FVasalasRetegek)
      {
        foreach (TReinforcementItem it in vasreteg.ItemList)
        {
          Log.Info($"Create rebar in vasLista.ID:{it.ID}");
          // When an item's contour belongs to an area reinforcement descriptor, break leaves the
          // loop over this layer's items.
          if (vasreteg.Contours.ContainsKey(it.ContourId))
          {
            var contour = vasreteg.Contours[it.ContourId];
            if (vasAdat.ContourReinforcementIds.Contains(contour.RebarDescriptorID))
            {
              Log.Debug(
                  $"AreaReinforcement skip contour reinforcement items. ContourId:{it.ContourId} RebarDescriptorID:{contour.RebarDescriptorID}");
              break;
            }
          }
          try
          {
            Document document = FActiveDocument;
            RebarBarType rebarType = AxisVM_CreateBarType(it.MaterialQuality, it.Diameter);
            RebarHookType startHookType = null;
            RebarHookType endHookType = null;
            RebarHookOrientation startHookOrient = RebarHookOrientation.Left;
            RebarHookOrientation endHookOrient = RebarHookOrientation.Right;

            // return now if there is nothing to add
            int cnt = it.MappedItemList.Count;
            // An item with no mapped positions ends the loop over this layer's items.
            if (cnt < 1) break;

            var result = it.MappedItemList[0];
            XYZ prev = result.Item2;
            // With several positions, prev is their average minus the member start point;
            // positions (0,0,1) and (0,0,3) with start (0,0,0) give (0,0,2). With one position it
            // is the start point itself.
            if (cnt > 1)
            {
              for (int i = 1; i < cnt; i++)
              {
                prev += it.MappedItemList[i].Item2;
              }
              prev *= 1.0 / cnt;
              prev -= szerkelemAdat.FVonalGeomRec.Point1;
            }
            else
            {
              prev = szerkelemAdat.FVonalGeomRec.Point1;
            }
            XYZ normalInLinearDir = szerkelemAdat.FVonalGeomRec.Direction;

            XYZ op = null;
            XYZ prevOp = null;
            XYZ prev2 = null;
            int shapeId = 0;
            double spacing = 0;

            TReinforcementShape shape;
            var t = RevitTransformExtension.Convert_MeterToFeet(Transform.Identity);
            // Groups consecutive positions into runs that become one rebar set; i is advanced by
            // the inner loop, not by the for statement.
            for (int i = 0; i < cnt;)
            {
              int j = 0;

              while (i < cnt)
              {
                var currentItem = it.MappedItemList[i];
                if (j == 0)
                {
                  shapeId = currentItem.Item1;
                  op = currentItem.Item2;
                }
                else
                {
                  // A run ends at a new shape id, or at once when distribution is turned off.
                  if (!useRebarDistribution || currentItem.Item1 != shapeId) break;
                  if (j == 1)
                  {
                    // The second item sets the step vector and spacing; spacing is converted from
                    // metres to feet.
                    prevOp = currentItem.Item2 - op;
                    spacing = RevitExtensionClass.Convert_MeterToFeet(prevOp.GetLength());
                  }
                  else if ((prev2 + prevOp - currentItem.Item2).GetLength() > it.Diameter)
                    break;
                }
                prev2 = currentItem.Item2;
                i++;
                j++;
              }

              shape = vasreteg.ReinforcementShapes[shapeId];
              Log.Debug($"shapeID[{i}]={shapeId} op:{op} type:{shape.GetType().Name}");

              IList<Curve> curves = shape.Curves;
              if (curves.Count == 0)
              {
                Log.Warning($"SKIP invalid curve! rebarShapeId={shapeId}");
                // A shape with no curves is skipped; i has already moved past its run.
                continue;
              }
              Curve o = curves[0];
              if (o.IsBound)
              {
                // The transform moves the shape so its first curve starts at the run's first
                // position; only Origin changes between runs.
                t.Origin = (op - o.GetEndPoint(0)).AsFeet();
              }
              else
              {
                t.Origin = (op - o.Tessellate()[0]).AsFeet();
              }

              curves = curves.CreateTransformed(t);

              // For a run, the normal is the step direction; for a single bar it is the member
              // direction crossed with the offset from prev.
              if (j > 1)
              {
                normalInLinearDir = prevOp.Normalize();
              }
              else
              {
                normalInLinearDir =
                    szerkelemAdat.FVonalGeomRec.Direction.CrossProduct(prev - op).Normalize();
              }

              // Stirrups take their own normal through the transform and get 135° hooks on both
              // ends, oriented left.
              if (shape is TStirrup)
              {
                normalInLinearDir = t.OfVector(((TStirrup)shape).normal).Normalize();
                startHookType = RebarHookType.Create(document, Math.PI * .75, 5.0);
                startHookOrient = RebarHookOrientation.Left;
                endHookType = RebarHookType.Create(document, Math.PI * .75, 5.0);
                endHookOrient = RebarHookOrientation.Left;
              }
              else if (shape is TAnyRebar)
              {
                // Area rebar shapes stop the run loop, because area reinforcement covers them.
                if (shape.RebarProfileType == eRebarProfilType.AreaRebar)
                {
                  break;
                }
              }

              Log.Debug($"Shape:{shape.GetType().Name}={shapeId} normal:{normalInLinearDir} count:{curves.Count}");
              var style = RebarStyle.Standard;

              RevitCurveExtension.LogCurve(Log, curves);
              // The rebar is hosted on the member's Revit element.
              Rebar rebar = CreateFromCurves(
                  document, style, rebarType, startHookType, endHookType, addedRebar,
                  normalInLinearDir, curves,
                  startHookOrient, endHookOrient, true, true);

              if (j > 1)
              {
                // The layout length is the distance from the first to the last position of the
                // run, converted to feet.
                double d = RevitExtensionClass.Convert_MeterToFeet((prev2 - op).GetLength());
                Log.Debug($"{shape.GetType().Name}.ShapeId={shapeId} repeat:{j} times with distance:{spacing}");
                var sharedAccessor = rebar.GetShapeDrivenAccessor();
                // The set uses maximum spacing over that length, which spreads the j bars of the
                // run along it.
                sharedAccessor.SetLayoutAsMaximumSpacing(spacing, d, true, true, true);
              }

              Log.Debug($"New RebarItem ElementID:{rebar.Id} into SzerkelemID:{vasAdat.ElementID}");
            }
          }
          catch (Exception e)
          {
            Log.Exception("Vasalási hiba", e);
          }
        }
      }
    }

    private void ImportRebar_InRegio(AxVasalasAdat vasAdat, bool useRebarDistribution = true)
    {
      Document doc = FActiveDocument;
      // The region is looked up by the reinforcement's ElementID and must already have a Revit
      // element from ImportRegios.
      AxRegioAdat regio = FAxRegiok[vasAdat.ElementID];
      if (regio.Representation == null)
      {
        Log.Warning($"Missing regio representation for vasAdat.ElementID:{vasAdat.ElementID}");
        return;
      }

      Element entity = regio.Representation;

      if (entity == null)
        throw new InvalidDataException("Betöltő nem találta meg a régiót!");
      // Only walls and floors host rebar; other representations log a warning and are left without
      // reinforcement.
      if (entity is Wall)
      {
        Log.Info($"ImportRebar_InRegio RegioID:{regio.FRegioId} Wall.ElementId:{entity.Id}");
      }
      else if (entity is Floor)
      {
        Log.Info($"ImportRebar_InRegio RegioID:{regio.FRegioId} Floor.ElementId:{entity.Id}");
      }
      else
      {
        Log.Warning($"Not supported Representation type:{entity.GetType()} ElementId:{entity.Id}");
        return; // not supported yet
      }
      // Area reinforcement comes first; bar items of contours covered by it are left out below.
      ImportRebar_AreaInRegio(vasAdat, regio);
      foreach (var vasReteg in vasAdat.FVasalasRetegek)
      {
        try
        {
          // Each layer is built in its own transaction, so a failing layer is rolled back and
          // logged without undoing the others.
          doc.InTransaction(trans =>
          {
            foreach (TReinforcementItem it in vasReteg.ItemList)
            {
              Log.Info($"Create rebar in vasLista.ID:{it.ID}");
              // Zero or near-zero diameters are replaced by 0.008 m before the bar type is chosen.
              if (it.Diameter < 0.00001)
              {
                Log.Warning($"fix Diameter:{it.Diameter} to fi8");
                it.Diameter = 0.008;
              }

              if (vasReteg.Contours.ContainsKey(it.ContourId))
              {
                var contour = vasReteg.Contours[it.ContourId];
                if (vasAdat.ContourReinforcementIds.Contains(contour.RebarDescriptorID))
                {
                  Log.Debug(
                      $"AreaReinforcement skip contour reinforcement items. ContourId:{it.ContourId} RebarDescriptorID:{contour.RebarDescriptorID}");
                  // Unlike the member version, a covered contour only skips this item and the
                  // remaining items are still processed.
                  continue;
                }
              }

              RebarBarType rebarType = AxisVM_CreateBarType(it.MaterialQuality, it.Diameter);
              RebarHookType startHookType = null;
              RebarHookType endHookType = null;
              RebarHookOrientation startHookOrient = RebarHookOrientation.Left;
              RebarHookOrientation endHookOrient = RebarHookOrientation.Right;

              int cnt = it.MappedItemList.Count;

              // The default normal is the region's local Z axis; each run below replaces it.
              XYZ normal = (XYZ)regio.FMatrix.dirZ();

              XYZ op = null;
              XYZ prevOp = null;
              XYZ prev2 = null;
              int shapeId = 0;
              double spacing = 0;

              TReinforcementShape shape = null;
              var t = RevitTransformExtension.Convert_MeterToFeet(Transform.Identity);
              for (int i = 0; i < cnt;)
              {
                // Log label for the run: a single index, or a range such as 3..5 when positions
                // are grouped.
                string test = $"{i}";
                int j = 0;
                // Same run grouping as for members: same shape id, and each position within one
                // diameter of the predicted one.
                while (i < cnt)
                {
                  var currentItem = it.MappedItemList[i];
                  if (j == 0)
                  {
                    shapeId = currentItem.Item1;
                    shape = vasReteg.ReinforcementShapes[shapeId];
                    op = currentItem.Item2;
                  }
                  else
                  {
                    if (!useRebarDistribution || currentItem.Item1 != shapeId) break;
                    if (j == 1)
                    {
                      prevOp = currentItem.Item2 - op;
                      spacing = RevitExtensionClass.Convert_MeterToFeet(prevOp.GetLength());
                    }
                    else if ((prev2 + prevOp - currentItem.Item2).GetLength() > it.Diameter)
                      break;
                  }
                  prev2 = currentItem.Item2;
                  i++;
                  j++;
                }

                if (j > 1)
                {
                  test += $"..{i - 1}";
                }
                Log.Debug($"shapeID[{test}]={shapeId} op:{op} type:{shape.GetType().Name}" + (j > 1 ? $" repeat:{j} spacing:{spacing}" : ""));

                IList<Curve> curves = shape.Curves;
                if (curves.Count == 0)
                {
                  Log.Warning($"SKIP invalid curve! rebarShapeId={shapeId}");
                  continue;
                }
                Curve o = curves[0];
                XYZ origin;
                XYZ end;
                if (o.IsBound)
                {
                  origin = o.GetEndPoint(0);
                  end = o.GetEndPoint(1);
                }
                else
                {
                  IList<XYZ> tess = o.Tessellate();
                  origin = tess[0];
                  end = tess[tess.Count - 1];
                }
                t.Origin = (op - origin).AsFeet();
                curves = curves.CreateTransformed(t);
                // tesolvand is the chord of the shape's first curve, from its start to its end.
                XYZ tesolvand = end - origin;

                // Runs use the normalised step vector as normal; single bars use the region Z axis
                // crossed with the first curve's chord.
                if (j > 1)
                {
                  // spacingVector
                  double dist = prevOp.GetLength();
                  normal = prevOp.Multiply(1.0 / dist);
                }
                else
                {
                  Vector3 magnetic_normal = regio.FMatrix.dirZ();
                  magnetic_normal = magnetic_normal.Cross((Vector3)tesolvand);
                  normal = (XYZ)magnetic_normal.Normal;
                }

                if (shape is TStirrup)
                {
                  normal = t.OfVector(((TStirrup)shape).normal).Normalize();
                  startHookType = RebarHookType.Create(doc, Math.PI * .75, 5.0);
                  startHookOrient = RebarHookOrientation.Left;
                  endHookType = RebarHookType.Create(doc, Math.PI * .75, 5.0);
                  endHookOrient = RebarHookOrientation.Left;
                }
                else if (shape is TAnyRebar)
                {
                  if (shape.RebarProfileType == eRebarProfilType.AreaRebar)
                  {
                    break;
                  }
                  // Extra, opening extra, hairpin and general shapes are kept; any other profile
                  // type drops the bar and stops the run loop.
                  if (shape.RebarProfileType == eRebarProfilType.ExtraRebar
                      || shape.RebarProfileType == eRebarProfilType.OpeningExtraRebar
                      || shape.RebarProfileType == eRebarProfilType.Hairpin
                      || shape.RebarProfileType == eRebarProfilType.AnyRebar)
                  {

                  }
                  else
                  {
                    Log.Warning($"{shape.GetType().Name}.ShapeId={shapeId} Rebar dropped!");
                    break;
                  }
                }
                Log.Debug($"{shape.GetType().Name}.ShapeId={shapeId} normal:{normal} count:{curves.Count}");

                var style = RebarStyle.Standard;
                RevitCurveExtension.LogCurve(Log, curves);
                // The rebar is hosted on the region's wall or floor.
                Rebar rebar = CreateFromCurves(
                    doc, style, rebarType, startHookType, endHookType, entity,
                    normal, curves,
                    startHookOrient, endHookOrient, true, true);

                if (j > 1)
                {
                  // Runs become one set laid out over the first-to-last distance at the measured
                  // spacing.
                  double d = RevitExtensionClass.Convert_MeterToFeet((prev2 - op).GetLength());
                  Log.Debug($"{shape.GetType().Name}.ShapeId={shapeId} repeat:{j} times with distance:{spacing}");
                  var sharedAccessor = rebar.GetShapeDrivenAccessor();

                  sharedAccessor.SetLayoutAsMaximumSpacing(spacing, d, true, true, true);
                }

                Log.Debug($"New RebarItem ElementID:{rebar.Id} inserted into RegioID:{vasAdat.ElementID}");
              }
            }
          }, "Create Regio Reinforcement");
        }
        catch (Exception e)
        {
          Log.Exception("Vasalási hiba", e);
        }
      }
    }

    private void ImportRebar_AreaInLinear(AxVasalasAdat vasAdat, SzerkelemAdat linear)
    {
      Document doc = FActiveDocument;
      Element addedReinforcement = linear.Representation;
      if (addedReinforcement == null)
        throw new InvalidDataException($"Betöltő nem találta meg a szerkelemet!");
      // filter for area reinforcement type
      Element areaType = new FilteredElementCollector(doc)
        .OfCategory(BuiltInCategory.OST_AreaRein)
        .FirstOrDefault();

      // The first element found in the area reinforcement category supplies the type id; when none
      // exists a default type is created inside the first transaction and reused afterwards.
      ElementId areaReinforcementTypeId = areaType?.Id;

      // One area reinforcement per contour descriptor; each goes into its own transaction so a
      // failure is logged and the rest continue.
      foreach (var rebarDescriptorId in vasAdat.ContourReinforcementIds)
      {
        Log.Info($"ImportRebar_AreaInLinear found. ContourReinforcementId:{rebarDescriptorId}");
        var regioRebarDescriptor = vasAdat.RebarDescriptors[rebarDescriptorId];
        try
        {
          doc.InTransaction((trans) =>
          {
            if (areaReinforcementTypeId == null)
            {
              areaReinforcementTypeId =
                  AreaReinforcementType.CreateDefaultAreaReinforcementType(doc);
            }
            // The major direction is the X axis of the reinforcement's own matrix.
            XYZ xVector = (XYZ)vasAdat.FMatrix.dirX();
            XYZ yVector = (XYZ)vasAdat.FMatrix.dirY();
            double majorDiameter = 0.008;
            RebarBarType barType = null;
            ElementId barTypeId = ElementId.InvalidElementId;
            // Descriptors without any direction create nothing; otherwise the bar type comes from
            // the diameter of the first direction listed.
            if (regioRebarDescriptor.RebarDescriptorDirections.Count > 0)
            {
              majorDiameter = regioRebarDescriptor.RebarDescriptorDirections.Values.FirstOrDefault().Diameter;
              barType = AxisVM_CreateBarType(
                vasAdat.MaterialQuality, majorDiameter, 0);
              // The last argument is InvalidElementId, which sets no hook type.
              AreaReinforcement areaRebar = AreaReinforcement.Create(doc,
                addedReinforcement,
                xVector,
                areaReinforcementTypeId,
                barType.Id,
                barTypeId);

              // Layers whose direction key is absent from the descriptor are switched off; for
              // example only TOPMmd1 present leaves Top_Major as the single active layer.
              if (!regioRebarDescriptor.RebarDescriptorDirections.ContainsKey("TOPMmd1"))
              {
                areaRebar.SetLayerActive(false, AreaReinforcementLayerType.Top_Major);
              }
              if (!regioRebarDescriptor.RebarDescriptorDirections.ContainsKey("TOPMmd2"))
              {
                areaRebar.SetLayerActive(false, AreaReinforcementLayerType.Top_Minor);
              }
              if (!regioRebarDescriptor.RebarDescriptorDirections.ContainsKey("BOTTOMMmd1"))
              {
                areaRebar.SetLayerActive(false, AreaReinforcementLayerType.Bottom_Major);
              }
              if (!regioRebarDescriptor.RebarDescriptorDirections.ContainsKey("BOTTOMMmd2"))
              {
                areaRebar.SetLayerActive(false, AreaReinforcementLayerType.Bottom_Minor);
              }
            }
          }, "Create Area Reinforcement");
        }
        catch (Exception e)
        {
          Log.Exception("Vasalási hiba", e);
        }
      }
    }

    /// <summary>
    /// Same flow as ImportRebar_AreaInLinear, hosted on the region's wall or floor instead of a
    /// linear member.
    /// </summary>
    private void ImportRebar_AreaInRegio(AxVasalasAdat vasAdat, AxRegioAdat regio)
    {
      Document doc = FActiveDocument;
      var addedreinforcement = regio.Representation;
      if (addedreinforcement == null)
        throw new InvalidDataException($"Betöltő nem találta meg a régiót!");
      // filter for area reinforcement type
      Element area = new FilteredElementCollector(doc)
        .OfCategory(BuiltInCategory.OST_AreaRein)
        .FirstOrDefault();

      ElementId areaReinforcementTypeId = area?.Id;

      foreach (var rebarDescriptorId in vasAdat.ContourReinforcementIds)
      {
        Log.Info($"ImportRebar_AreaInRegio found. ContourReinforcementId:{rebarDescriptorId}");
        var regioRebarDescriptor = vasAdat.RebarDescriptors[rebarDescriptorId];
        try
        {
          doc.InTransaction((trans) =>
          {
            if (areaReinforcementTypeId == null)
            {
              areaReinforcementTypeId =
                  AreaReinforcementType.CreateDefaultAreaReinforcementType(doc);
            }
            XYZ xVector = (XYZ)vasAdat.FMatrix.dirX();
            XYZ yVector = (XYZ)vasAdat.FMatrix.dirY();
            double majorDiameter = 0.008;
            RebarBarType barType = null;
            ElementId barTypeId = ElementId.InvalidElementId;
            if (regioRebarDescriptor.RebarDescriptorDirections.Count > 0)
            {
              majorDiameter = regioRebarDescriptor.RebarDescriptorDirections.Values.FirstOrDefault().Diameter;
              barType = AxisVM_CreateBarType(
                vasAdat.MaterialQuality, majorDiameter, 0);
              AreaReinforcement areaRebar = AreaReinforcement.Create(doc,
                addedreinforcement,
                xVector,
                areaReinforcementTypeId,
                barType.Id,
                barTypeId);

              if (!regioRebarDescriptor.RebarDescriptorDirections.ContainsKey("TOPMmd1"))
              {
                areaRebar.SetLayerActive(false, AreaReinforcementLayerType.Top_Major);
              }
              if (!regioRebarDescriptor.RebarDescriptorDirections.ContainsKey("TOPMmd2"))
              {
                areaRebar.SetLayerActive(false, AreaReinforcementLayerType.Top_Minor);
              }
              if (!regioRebarDescriptor.RebarDescriptorDirections.ContainsKey("BOTTOMMmd1"))
              {
                areaRebar.SetLayerActive(false, AreaReinforcementLayerType.Bottom_Major);
              }
              if (!regioRebarDescriptor.RebarDescriptorDirections.ContainsKey("BOTTOMMmd2"))
              {
                areaRebar.SetLayerActive(false, AreaReinforcementLayerType.Bottom_Minor);
              }
            }
          }, "Create Area Reinforcement");
        }
        catch (Exception e)
        {
          Log.Exception("Vasalási hiba", e);
        }
      }
    }

    #region Rebar létrehozó függvények

    #region REBAR Beszúrás

    /// <summary>
    /// Bar type name pattern: the material in {0} and the diameter to three decimals in {1}.
    /// </summary>
    public static string AxisVM_BarType_Name_format = "AxisVM_BarType_{0}_fi{1:0.000}";

    public void AxisVM_Clear_BarTypeList()
    {
      // Clearing the document reference forces rebar_types_list to query the document again on its
      // next call.
      document_of_all_rebar_types = null;
    }

    /// <summary>
    /// Creates a rebar bartype, and adds it to the project. Use this for AxisVM reinforcement parsing
    /// </summary>
    /// <param name="_materialName"></param>
    /// <param name="_diameter"></param>
    /// <param name="hookAngle"></param>
    /// <returns>the new bartype object (or NULL)</returns>
    public RebarBarType AxisVM_CreateBarType(string _materialName, double _diameter, double hookAngle = 0.0)
    {
      string _name = AxisVM_BarType_Name_format.F(_materialName, _diameter);
      // A positive hook angle adds a suffix, so hooked and plain bars of the same size get
      // separate types.
      if (hookAngle > 0)
        _name += "_hook" + hookAngle.ToString();
      // Reuses any valid type already in the cache with exactly this name.
      RebarBarType _prov = AxisVM_GetBarType(_name);
      if (_prov == null)
      {
        double ArrTypArray = 2.0;
        _prov = RebarBarType.Create(FActiveDocument);
        _prov.Name = _name;
        // Diameters are given in metres; 0.012 m becomes about 0.0394 ft, and bend and hook bend
        // diameters become twice that.
        double _diameterInFeet = RevitExtensionClass.Convert_MeterToFeet(_diameter);
        _prov.BarNominalDiameter = _diameterInFeet;
        _prov.BarModelDiameter = _diameterInFeet;
        _prov.StandardBendDiameter = ArrTypArray * _diameterInFeet;
        _prov.StandardHookBendDiameter = ArrTypArray * _diameterInFeet;
        _prov.StirrupTieBendDiameter = ArrTypArray * _diameterInFeet;
        // The maximum bend radius equals one bar diameter.
        _prov.MaximumBendRadius = 1 * _diameterInFeet;
        if (hookAngle > 0)
        {
          // Hooked types get a 135° hook type and a hook length of five bar diameters.
          const double angleMiddle = Math.PI * 0.75; //   135°
          RebarHookType hookType = RebarHookType.Create(FActiveDocument, angleMiddle, 1.0);
          _prov.SetHookLength(hookType.Id, _diameterInFeet * 5);
        }
        // The new type is appended to the cached list so the next lookup in this document finds
        // it.
        rebar_types_list().Add(_prov);
      }
      return _prov;
    }

    public RebarBarType AxisVM_GetBarType(string _name)
    {
      // Matches by exact, case-sensitive name and ignores deleted types that are no longer valid.
      return rebar_types_list().FirstOrDefault(
          rebar_type => rebar_type.IsValidObject && rebar_type.Name.Equals(_name));
    }

    private Rebar CreateFromCurves(Document doc, Autodesk.Revit.DB.Structure.RebarStyle style, RebarBarType barType,
  RebarHookType startHook, RebarHookType endHook, Element hostObject, XYZ normal, IList<Curve> curves,
  RebarHookOrientation startHookOrient, RebarHookOrientation endHookOrient, bool v1, bool v2)
    {
      // Both trailing arguments passed to Revit are true, so an existing rebar shape is used when
      // possible and a new one is created otherwise.
      return Rebar.CreateFromCurves(
          doc, style, barType, startHook, endHook, hostObject,
          normal, curves,
          startHookOrient, endHookOrient, true, true);
    }
    #endregion

    #endregion Rebar létrehozó függvények



    #endregion Vasalás
  }
}
