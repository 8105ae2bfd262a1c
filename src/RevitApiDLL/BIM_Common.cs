/*
 * Declares shared enums and small value structs for the Revit add-in. They cover file-version
 * choices, curve and edge kinds, direction flags, selection and workflow states, polygon clipping
 * options, material types, design standards and import bookkeeping records. None of them holds
 * logic.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Text.Json;
using Autodesk.Revit.DB.Structure;

namespace RevitApiDLL
{
    /// <summary>
    /// The values are set explicitly, so integers cast to this enum stay bound to the same members.
    /// The Description text is only reachable through reflection.
    /// </summary>
    public enum VersionEnum
    {
        [System.ComponentModel.Description("X7 - X7R2")]
        AxisX7ToX7R2 = 1701,
        [System.ComponentModel.Description("X7R3+")]
        AxisX7R3AndNewer = 1703
    }

    /// <summary>
    /// No values are given, so Line is 0 and default(eCurveType) reads as Line, not Invalid. Code
    /// that treats Invalid as the unset state must assign it.
    /// </summary>
    internal enum eCurveType
    {
        Line,
        Arc,
        Ellipse,
        Bezier,
        Invalid
    }

    public enum eEdgeType
    {
        EtPoint,
        EtLine,
        EtCircleArc,
        EtEllipse
    }

    public enum LineType
    {
        Linear,
        Circular,
        Other
    }

    internal enum Direction
    {
        dRightToLeft,
        dLeftToRight
    }

    /// <summary>
    /// Enumerates Different special directional settings
    /// </summary>
    [Flags]
    public enum SpecialDirection
    {
        /// <summary>
        /// Each member owns one bit, so values combine with |, for example X | ZNeg is 0b00100001,
        /// which is 33. Nothing is bit 64 rather than 0, so HasFlag(Nothing) is true only when that
        /// bit is set.
        /// </summary>
        X = 0b00000001,
        Y = 0b00000010,
        Z = 0b00000100,
        Xneg = 0b00001000,
        YNeg = 0b00010000,
        ZNeg = 0b00100000,
        Nothing = 0b01000000,
    }

    /// <summary>
    /// These are powers of two without [Flags]. Unchanged, New and Modify share their values with
    /// WorkFlowType, so a cast between the two keeps those names. WorkFlowType.Delete is 8, which
    /// has no member here.
    /// </summary>
    public enum SelectAfter
    {
        Unchanged = 1,
        New = 2,
        Modify = 4,
        Ambiguous = 16,
        Nothing = 32,
    }

    public enum ActionType
    {
        eatPoint = 0,
        eatLine = 1,
        eatArea = 2,
    }

    public enum LoadType
    {
        eltAction = 0,
        eltLoadCase = 1,
        eltLoadCombination = 2,
    }


    /// <summary>
    /// The explicit ids 0 to 8 keep each language's integer fixed even if members are reordered.
    /// </summary>
    public enum ELanguageId
    {
        elHun = 0,
        elGer = 1,
        elEn = 2,
        elFr = 3,
        elIt = 4,
        elPl = 5,
        elBr = 6,
        elRo = 7,
        elNl = 8
    }

    public enum eImportType
    {
        EimpOverWrite = 0,
        EimpRefresh = 1,
        EimpCreateNew = 2
    }

    public enum PolyType
    {
        ptSubject,
        ptClip
    }

    public enum PolyFillType
    {
        pftEvenOdd,
        pftNonZero,
        pftPositive,
        pftNegative
    }

    public enum ClipType
    {
        ctIntersection,
        ctUnion,
        ctDifference,
        ctXor
    }
    public enum JoinType
    {
        jtSquare,
        jtRound,
        jtMiter
    }
    public enum EndType
    {
        etClosedPolygon,
        etClosedLine,
        etOpenButt,
        etOpenSquare,
        etOpenRound
    }

    public enum CompareResult
    {
        Equal,
        Different,
        DontKnow
    }

    public enum StoreChangeType
    {
        Create,
        Insert,
        Delete,
        Update,
        Drop
    }

    public enum WorkFlowType
    {
        Unchanged = 1,
        New = 2,
        Modify = 4,
        Delete = 8
    };

    public enum WorkFlowCompareType
    {
        Geometry, // Compare only global geometry of elements
        GeometryAndMaterial // Also Compare local material settings
    };

    public enum eElementType
    {
        Linear,
        Region,
        VirtualBeam
    };

    public enum AmbiguityReason
    {
        UnknownError,
        NoRevitMaterial,
        UnImplementedFrameType,
        TaperedLinearElemenent,
        ImproperOrMissingSection,
        CurvedWall,
        SectionFromAxis
    };

    public enum NotFoundElementTask
    {
        LeavUnchanged,
        DeletThem
    };

    public enum TaskAtAmbiguousCase
    {
        ImportNew,
        KeepOld
    };

    /// <summary>
    /// WorkFlowType starts at 1, so in default(JobAfterImport) Jobtype is 0, which matches no
    /// member, and WorkFlowGuid is null.
    /// </summary>
    public struct JobAfterImport
    {
        internal WorkFlowType Jobtype;
        internal bool Szerkelem;
        internal int Importindex;
        internal string WorkFlowGuid;
    };

    public struct AmbiguousElementRec
    {
        internal JobAfterImport Element;
        internal AmbiguityReason Reason;
    };

    public struct TChamfer
    {
        public double RoundingRadius;
    }

    public enum EWorkFlowElementType
    {
        Domain,
        Member,
        NodeSupport,
        EdgeSupport,
        DomainSupport,
        None
    }

    public enum CsukloTip
    {
        Fix,
        Szabad,
        Felmerev,
        Keplekeny,
        PushOver
    }

    /// <summary>
    /// amtReinforcementbar is 100, apart from the 0 to 6 run, so range checks over material types
    /// cannot assume contiguous values.
    /// </summary>
    public enum AxisMaterialType
    {
        amtMisc = 0,
        amtSteel = 1,
        amtConcrete = 2,
        amtWood = 3,
        amtAluminium = 4,
        amtBrick = 5,
        amtSoil = 6,
        amtReinforcementbar = 100
    }

    public enum ESupportType
    {
        estNodal = 0,
        estLinear = 1,
        estSurface = 2,
    };                  

    public enum AxisStandard
    {
        easEC = 0,
        easDIN = 1,
        easMSZ = 2,
        easSTAS = 3,
        easNEN = 4,
        easSIA = 5,
        easITA = 6,
        easEC_A = 7,
        easEC_D = 8,
        easEC_UK = 9,
        easEC_NL = 10,
        easEC_B = 11,
        easEC_FIN = 12,
        easEC_HU = 13,
        easEC_RO = 14,
        easEC_CZ = 15,
        easEC_SK = 16,
        easEC_PL = 17,
        easEC_DK = 18,
        easEC_S = 19,
        easUS = 20,
        easCA_NBCC1995 = 21,
        easCA_NBCC_2010 = 22,
        easCA_CSA_S6_06 = 23,
        easEC_LV = 24,
        easEC_NO = 25,               
        easEC_GR = 26,               
        easEC_NP = 27,               
        easEC_UNE = 28,                         
    }

    /// <summary>
    /// This is a mutable struct, so assignment copies all three ints and changing a copy leaves the
    /// original unchanged.
    /// </summary>
    public struct Vector3I
    {
        public int x;
        public int y;
        public int z;
    };
}
