using Autodesk.Revit.DB;

using RevitApiDLL;

using Autodesk.Revit.UI;
using System;
using System.Runtime.Serialization.Json;
using System.Collections.Concurrent;
using Autodesk.Revit.DB.Structure;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Security.Cryptography;
using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.AxisvmSectionLibrary.Services;
using RevitApiDLL.AxisvmSectionLibrary.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using RevitApiDLL.AxisvmSectionLibrary.Infrastructure.DependencyInjection;
using RevitApiDLL.AxisvmSectionLibrary;

namespace RevitApiDLL
{
    /// <summary>
    /// Because Year is const, its value is copied into each caller when that caller is compiled.
    /// </summary>
    static internal class RevitVersion
    {
        // The year of the Revit API that this project was compiled against.
        public const Int32 Year = 2025;
    }

    /// <summary>
    /// Zero means success and every error is negative. Command.Execute maps erOK to Succeeded, the
    /// material and section stops to Cancelled, and the rest to Failed.
    /// </summary>
    public enum ExportResult
    {
        /// <summary>
        /// Result OK
        /// </summary>
        erOK = 0,
        /// <summary>
		/// Unknow Error(Error).
		/// </summary>
		erUnkownError = -1,

        /// <summary>
        /// Project has not been open(Error).
        /// </summary>
        erNoProject = -2,

        /// <summary>
        /// User Stoped while Type RUD
        /// </summary>
		erUserStopAtMain = -3,

        /// <summary>
        /// User Stoped while Type-Material adapting RUD
        /// </summary>
        erUserStopAtMaterials = -4,

        /// <summary>
        /// User Stoped while Type-Cross section adapting RUD
        /// </summary>
        erUserStopAtSections = -5,

        /// <summary>
        /// Filename had not been defined (Error).
        /// </summary>
        erNoFileName = -6,

        /// <summary>
        /// Could not save File(Error).
        /// </summary>
        erFileSave = -7,

        /// <summary>
        /// Could not access or refferd to the newly loaded AxisVM Model (Error).
        /// </summary>
        erCOMserver = -8,

        /// <summary>
        /// When this is an ExportStatus, it reaches the default branch in Command.Execute and
        /// reports Failed.
        /// </summary>
        erSimpleExit = -9
    }

    /// <summary>
    /// The same names have different numbers from ExportResult: erUserStopAtMain is -4 here and -3
    /// there. Convert by name, never by casting the number.
    /// </summary>
    public enum ImportResult
    {
        /// <summary>
        /// Result OK
        /// </summary>
        erOK = 0,
        /// <summary>
		/// Unknow Error (Error).
		/// </summary>
		erUnkownError = -1,

        /// <summary>
        /// Application or file version is incompatible
        /// </summary>
        erVersionError = -2,

        /// <summary>
        /// File is corrupted
        /// </summary>
        erPreReadError = -3,

        /// <summary>
        /// User Stoped while Type RUD
        /// </summary>
		erUserStopAtMain = -4,

        /// <summary>
        /// User Stoped while Type-Material adapting RUD
        /// </summary>
        erUserStopAtMaterials = -5,

        /// <summary>
        /// User Stoped while Type-Cross section adapting RUD
        /// </summary>
        erUserStopAtSections = -6,

        /// <summary>
        /// Filename had not been defined (Error).
        /// </summary>
        erNoFileName = -7,

        erProjectPreparation = -8,

        erSimpleExit = -9,

        /// <summary>
        /// File is corrupted
        /// </summary>
        erReadError = -10
    }

    public enum LocationType
    {
        eltPoint,
        eltCurve,
        eltNone
    }

    public enum MaterialRecognitionType
    {
        Auto,
        User,
    }

    public enum BBTreeColor
    {
        Black,
        Red
    }

    public enum BBTreeCompareResult
    {
        Less,
        Equal,
        More
    }

    public delegate BBTreeCompareResult BBTreeComparator<K>(K Item1, K Item2);

    public delegate void BBTreeTraverseProc(int ItemIndex);

    internal enum EdgeSide
    {
        esLeft,
        esRight
    }

    public interface ILogDispacher : IDisposable
    {
        bool AddListener(ILogListener item, bool oldEvents = false);
        bool RemoveListener(ILogListener item);
        bool CheckListenerBeforeAdd(ILogListener item);
        void NotifyListeners(LogEvent ev);
    }

    public interface ILogListener : IDisposable
    {
        void AddEvent(LogEvent ev);
        eLogLevel Level { get; }
    }

    /// <summary>
    /// oldItem and newItem default to default(D), so a listener cannot tell an omitted item from a
    /// passed default value.
    /// </summary>
    public interface IStoreListener<D>
    {
        bool BeforeChange(StoreChangeType change, D oldItem = default, D newItem = default);
        void AfterChange(StoreChangeType change, D oldItem = default, D newItem = default);
    }

    public delegate bool StoreFilterDelegate<D>(D data);

    public delegate int StoreIndexKeyComparatorDelegate<K>(K K1, K K2, int CompareLevel = 0);

    public delegate K StoreIndexKeyGeneratorDelegate<K, D>(D data);

    public enum MeshMainDir
    {
        Mmd1,
        Mmd2
    }

    internal enum RacsTipus
    {
        RacsNormal,
        RacsHuzas,
        RacsNyomas
    }

    /// <summary>
    /// All is 15, which is 1|2|4|8. Without the Flags attribute, ToString on a combination such as
    /// 3 prints the number rather than names.
    /// </summary>
    public enum RectangleEdgeFilter
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
        All = 15
    }

    public struct TamaszAsszocGeomItem
    {
        internal bool RDef;
        internal int RAnyagIndex;
        internal double RMagassag;
        internal bool RDir1CsukloAlso;
        internal bool RDir1CsukloFelso;
        internal int RSzelvenyIndex;
        internal bool RDir2CsukloAlso;
        internal bool RDir2CsukloFelso;
        internal double RFalSzelesseg;
    }

    public enum eAsszocGeomTipus
    {
        TamasszocPont,
        TamasszocVonal
    }

    public enum eAlaptestTipus2
    {
        AtLemez,
        AtLepcsos,
        AtCsonkagula
    }

    public enum eAlaptestSzimmetria
    {
        AszNegyzet,
        AszTeglalap,
        AszTglX,
        AszTglY,
        AszTglXy,
        AszCcSav,
        AszNccSav,
        AszCncSav,
        AszNcncSav
    }

    public enum eFaTipus
    {
        FaTomorKemeny,
        FaGlulam,
        FaLvl,
        FaTomorPuha,
        FaEgyeb
    }

    public enum eBeagyRegioKezeles
    {
        ebrkKulon,
        ebrkAtlogatas,
        ebrkAtvezet
    }

    public enum eBordaExcTip
    {
        EtEgyedi,
        EtFelso,
        EtKozepso,
        EtAlso
    }

    public enum eKengyelKialakitas
    {
        ekkZartSarok45,
        ekkZartSarok90,
        ekkZartAtfedesKozepen,
        ekkZartAtfedes,
        ekkKetU
    }

    /// <summary>
    /// Copying this struct copies the array references, so copies share the same point arrays. A
    /// default instance holds null in all three.
    /// </summary>
    internal struct Triang
    {
        internal double[] Rp1;
        internal double[] Rp2;
        internal double[] Rp3;
    }

    /// <summary>
    /// XYZ is a Revit class, so a default instance leaves every XYZ field null.
    /// </summary>
    public struct RLeszegesRec
    {
        public int rVonalIndex;
        public bool rKulsoPerem;
        public bool rEgyertelmu;
        public bool rKoriv;
        public XYZ rSP;
        public XYZ rEP;
        public XYZ rKP;
        public XYZ rNormV;
        public int rRegioIndex;
        public eLeszegesTipus rTipus;
        public double rMasikVastagsaga;
        public XYZ rMasikNorm;
        public XYZ rAnyagIrany;
    }
}
