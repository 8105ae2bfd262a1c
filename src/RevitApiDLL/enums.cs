namespace RevitApiDLL
{
    /// <summary>
    /// Every enum in this file gives its members explicit numbers, so the integer for a member does
    /// not change when members are reordered.
    /// </summary>
    public enum eNemEgyertelmuViselkedes
    {
        eneLeszeges = 0,
        eneKihagyas = 1
    }
    public enum eLeszegesTipus
    {
        eltHajtu = 0,
        eltAtlogatas = 1,
        eltVinkli = 2,
        eltSemmi = 3
    }
    public enum eTamaszTipus
    {
        CsptGlob = 0,
        CsptRudlok = 1,
        CsptElrelativ = 2,
        CsptReferencia = 3,
        CsptTrieder = 4,
        ElmentiGlob = 5,
        ElmentiLok = 6,
        ElmentiRef = 7,
        RudAgyazas = 8,
        FeluletAgyazas = 9,
        /// <summary>
        /// Izolator has the highest value, 10, so a new member would take 11.
        /// </summary>
        Izolator = 10
    }

    public enum eTamaszParamTipus
    {
        TptCsomoponti = 0,
        TptVonalmenti = 1
    }

    public enum eUregTipus
    {
        UtKor = 0,
        UtTeglalap = 1,
        UtEgyedi = 2
    }

    public enum eTartomanyVastagsagValtozas
    {
        VvNincs = 0,
        VvEgyiranyu = 1,
        VvKetiranyu = 2,
        /// <summary>
        /// VvNone is 3 and is a separate member from VvNincs at 0, so a switch has to handle the
        /// two as distinct cases.
        /// </summary>
        VvNone = 3,
    }
    public enum eTartomanyExcentricitas
    {
        ExcNincs = 0,
        ExcAllando = 1,
        ExcEgyiranyu = 2,
        ExcKetiranyu = 3,
        ExcFelsoSik = 4,
        ExcAlsoSik = 5,
        /// <summary>
        /// ExcNone is 6 and is a separate member from ExcNincs at 0.
        /// </summary>
        ExcNone = 6,
    }

    public enum eVonalGeomTip
    {
        VgtEgyenes = 0,
        VgtIv = 1,
        VgtEllipszis = 2,
        VgtBezier = 3,
        /// <summary>
        /// VgtInvalid is the last member, at 4.
        /// </summary>
        VgtInvalid = 4,
    }

    public enum eReferenciaTipus
    {
        RefPont = 0,
        RefVektor = 1,
        RefTengely = 2,
        RefSik = 3,
        RefBeta = 4,
        /// <summary>
        /// RefNincs is the last member, at 5.
        /// </summary>
        RefNincs = 5
    }

    public enum eRudExcTip
    {
        RexNone = 0,
        Rexfeluletborda = 1,
        Rexlocal = 2,
        Rexreloffs = 3,
        Rexgroup = 4,
        Rexref = 5
    }

    public enum eRebarProfilType
    {
        AnyRebar = 0,
        Hairpin = 1,
        Stirrup = 2,
        OpeningExtraRebar = 3,
        AreaRebar = 4,
        ExtraRebar = 5
    }

    public enum eRebarRole
    {
        Main = 0,
        Shear = 1,
        Ligature = 2,
        Stud = 3,
        Punching = 4,
        Edge = 5,
        Ring = 6,
        UserDefined = 7,
        /// <summary>
        /// NotDefined (8) and Unset (9) are distinct values, even though they sit next to each
        /// other.
        /// </summary>
        NotDefined = 8,
        Unset = 9
    }

    public enum eRebarSurface
    {
        Plain = 0,
        Textured = 1,
        /// <summary>
        /// Unset is the last member, at 2.
        /// </summary>
        Unset = 2
    }

    public enum eRebarType
    {
        Ribbed = 0,
        Welded = 1,
        Plain = 2
    }

    /// <summary>
    /// Ordered from most to least severe, from 0 to 3. All is 4, which is above every real level.
    /// </summary>
    public enum eLogLevel
    {
        Critical = 0,
        Warning = 1,
        Info = 2,
        Debug = 3,
        All = 4
    }

    /// <summary>
    /// The numbers run without gaps from 100 to 145. SzAlak_Egyedi alone is 0.
    /// </summary>
    public enum eSzelvenyAlak
    {
        // Alapértelmezett vagy nem ismert alak
        SzAlak_Egyedi = 0,

        // Acélszelvények (Steel profiles) - 100-tól
        SzAlak_I = 100,             // I szelvény (I profile)
        SzAlak_U = 101,             // Nyitott U szelvény (C-profile)
        SzAlak_L = 102,             // Szögacél (Angle-profile)
        SzAlak_Gyuru = 103,         // Nyitott gyűrű szelvény
        SzAlak_Kor = 104,           // Tömör kör szelvény (Annular bar in AxisVM)
        SzAlak_Teglalap = 105,      // Tömör, téglalap alakú szelvény
        SzAlak_C = 106,             // C szelvény
        SzAlak_Z = 107,             // Z szelvény
        SzAlak_S = 108,             // S szelvény (Unsymmetrical I)
        SzAlak_J = 109,             // J szelvény (Omega)
        SzAlak_T = 110,             // T szelvény
        SzAlak_Zart = 111,          // zárt négyszögprofil vagy kereszt (Rectangular or non-circular pipe)
        SzAlak_2L = 112,            // Keresztbe tett szögacél (2L)
        SzAlak_FelKor = 113,        // Félkör szelvény
        SzAlak_KiekeltI = 114,      // Kiékelt öv I gerinccel (Tapered flange I)
        SzAlak_VFSokszog = 115,     // VFShape
        SzAlak_NemSzimmI = 116,     // Nem szimmetrikus I szelvény (Non-symmetric I-profile)
        SzAlak_2U_Opened = 117,     // Hátátfordított két U szelvény, gerinc nélkül
        SzAlak_2I = 118,            // Négy öves szelvény (2I)
        SzAlak_Doboz = 119,         // doboz szelvény (BOX)
        SzAlak_2U_Closed = 120,     // Hátátfordított két U szelvény (2U), gerinccel
        SzAlak_2L_Flange = 121,     // TwoAngles with Flange

        // Betonszelvények (Concrete profiles)
        SzAlak_KerekitettTegla = 122,   // Kerekített sarkú téglalap (Concrete-RoundedRectangular)
        SzAlak_TomorTeglaZart = 123,    // Tömör, zárt négyszög vagy kereszt alakú szelvény
        SzAlak_TomorIHid = 124,         // Tömör I szelvény
        SzAlak_TomorTV = 125,           // Tömör T szelvény
        SzAlak_TomorTHid = 126,         // Tömör T szelvény
        SzAlak_TomorCso = 127,          // Tömör cső szelvény
        SzAlak_TomorTrapez = 128,       // Zárt trapéz szelvény
        /// <summary>
        /// Concrete shapes take 122 to 129, and the next group starts at 130.
        /// </summary>
        SzAlak_2LX = 129,

        // Vasalószelvények (Rebar profiles)
        SzAlak_4L = 130,
        SzAlak_Kereszt = 131,           // Kereszt vas (Cross Rebar)
        SzAlak_KompCso = 132,           // Compound tube
        SzAlak_KompZart = 133,          // Compound enclosed section
        SzAlak_KompKor = 134,           // Composite circle
        SzAlak_KompTegla = 135,         // Composite rectangle
        SzAlak_KiekeltI2 = 136,         // Wedged I-section
        SzAlak_HSQ = 137,
        SzAlak_HSQA = 138,
        SzAlak_2IX = 139,               // 2I crossbar
        SzAlak_Komp2IX = 140,           // Composite 2I crossbar
        SzAlak_IFB = 141,
        SzAlak_SFB = 142,
        SzAlak_2L_Closed = 143,
        SzAlak_SFBA = 144,
        /// <summary>
        /// This is the last member, at 145, so the next new shape would get 146.
        /// </summary>
        SzAlak_VPoli = 145	            // Vasalo VPoli
    }
}
namespace RevitApiDLL.SectionMapping.Models.Enums
{
    /// <summary>
    /// None is the first member, so default(FeedbackType) is None.
    /// </summary>
    public enum FeedbackType
    {
        None,
        Info,
        Error
    }
}
