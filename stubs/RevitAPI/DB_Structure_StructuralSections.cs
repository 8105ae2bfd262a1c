// Stand-in for Autodesk Revit API: Autodesk.Revit.DB.Structure.StructuralSections (family structural sections).
namespace Autodesk.Revit.DB.Structure.StructuralSections
{
    /// <summary>Sections are plain value holders; each concrete section class reports its own shape.</summary>
    public class StructuralSection
    {
        /// <summary>
        /// Only the classes with constructors below set this; general and base classes such as
        /// StructuralSectionRectangular or StructuralSectionGeneralI keep NotDefined. Revit's
        /// StructuralSection also exposes computed section values such as SectionArea, which this
        /// stub lacks.
        /// </summary>
        public StructuralSectionShape StructuralSectionShape { get; internal set; } = StructuralSectionShape.NotDefined;
    }

    public class StructuralSectionCParallelFlange : StructuralSectionGeneralU
    {
        public StructuralSectionCParallelFlange() { StructuralSectionShape = StructuralSectionShape.CParallelFlange; }
    }

    public class StructuralSectionCSlopedFlange : StructuralSectionGeneralU
    {
        public StructuralSectionCSlopedFlange() { StructuralSectionShape = StructuralSectionShape.CSlopedFlange; }
    }

    public class StructuralSectionGeneralH : StructuralSectionRectangular
    {
        public double InnerFillet { get; set; }
        public double OuterFillet { get; set; }
        public double WallDesignThickness { get; set; }
    }

    public class StructuralSectionGeneralI : StructuralSectionHotRolled
    {
        public double FlangeFillet { get; set; }
    }

    public class StructuralSectionGeneralR : StructuralSectionRound
    {
        public double WallDesignThickness { get; set; }
    }

    public class StructuralSectionGeneralT : StructuralSectionHotRolled
    {
        public double FlangeFillet { get; set; }
    }

    public class StructuralSectionGeneralU : StructuralSectionHotRolled
    {
        public double FlangeFillet { get; set; }
    }

    public class StructuralSectionGeneralW : StructuralSectionHotRolled
    {
        public double FlangeFillet { get; set; }
    }

    public class StructuralSectionHotRolled : StructuralSectionRectangular
    {
        public double FlangeThickness { get; set; }
        public double WebFillet { get; set; }
        public double WebThickness { get; set; }
    }

    public class StructuralSectionIParallelFlange : StructuralSectionGeneralI
    {
        public StructuralSectionIParallelFlange() { StructuralSectionShape = StructuralSectionShape.IParallelFlange; }
    }

    public class StructuralSectionISlopedFlange : StructuralSectionGeneralI
    {
        public StructuralSectionISlopedFlange() { StructuralSectionShape = StructuralSectionShape.ISlopedFlange; }
    }

    public class StructuralSectionISplitParallelFlange : StructuralSectionGeneralT
    {
        public StructuralSectionISplitParallelFlange() { StructuralSectionShape = StructuralSectionShape.ISplitParallelFlange; }
    }

    public class StructuralSectionISplitSlopedFlange : StructuralSectionGeneralT
    {
        public StructuralSectionISplitSlopedFlange() { StructuralSectionShape = StructuralSectionShape.ISplitSlopedFlange; }
    }

    public class StructuralSectionIWelded : StructuralSectionRectangular
    {
        public StructuralSectionIWelded() { StructuralSectionShape = StructuralSectionShape.IWelded; }
        public double BottomFlangeThickness { get; set; }
        public double BottomFlangeWidth { get; set; }
        public double TopFlangeThickness { get; set; }
        public double TopFlangeWidth { get; set; }
        public double WebThickness { get; set; }
    }

    public class StructuralSectionIWideFlange : StructuralSectionGeneralI
    {
        public StructuralSectionIWideFlange() { StructuralSectionShape = StructuralSectionShape.IWideFlange; }
    }

    public class StructuralSectionPipeStandard : StructuralSectionGeneralR
    {
        public StructuralSectionPipeStandard() { StructuralSectionShape = StructuralSectionShape.PipeStandard; }
    }

    public class StructuralSectionRectangular : StructuralSection
    {
        public double Height { get; set; }
        public double Width { get; set; }
    }

    public class StructuralSectionRound : StructuralSection
    {
        public double Diameter { get; set; }
    }

    public class StructuralSectionRoundHSS : StructuralSectionGeneralR
    {
        public StructuralSectionRoundHSS() { StructuralSectionShape = StructuralSectionShape.RoundHSS; }
    }

    /// <summary>
    /// Revit's numbers for Revit's names. The code also uses names Revit lacks: those that are clearly spellings of a
    /// Revit shape share its number (CParFlane, IParFlange, ISLopeFlange, ISplitParFlange, SplitISplitParallelFlange,
    /// ISplitSlopeFlange, SplitSlopedFlange, RectHSS, RectangularHSS, RectBar, RectPar, Pipe, Standard_Pipe, Round,
    /// Concrete_Rectangular, None); the others have numbers of their own from 100 up.
    /// </summary>
    public enum StructuralSectionShape
    {
        NotDefined = 0,
        RectPar = 2,
        PipeStandard = 5,
        IParallelFlange = 6,
        ISlopedFlange = 7,
        IWideFlange = 8,
        CParallelFlange = 9,
        CSlopedFlange = 10,
        LAngle = 11,
        RectBar = 12,
        RoundBar = 13,
        RectangleHSS = 14,
        RoundHSS = 15,
        IWelded = 16,
        ISplitParallelFlange = 17,
        ISplitSlopedFlange = 18,
        StructuralTees = 19,
        Concrete_Rectangular = 31,
        /// <summary>
        /// Because these names share numbers, .NET's Enum.ToString may give either name for a
        /// shared value (IParallelFlange may print as IParFlange), whereas Revit's enum has one
        /// name per value.
        /// </summary>
        None = NotDefined,
        CParFlane = CParallelFlange,
        IParFlange = IParallelFlange,
        ISLopeFlange = ISlopedFlange,
        ISplitParFlange = ISplitParallelFlange,
        SplitISplitParallelFlange = ISplitParallelFlange,
        ISplitSlopeFlange = ISplitSlopedFlange,
        SplitSlopedFlange = ISplitSlopedFlange,
        RectHSS = RectangleHSS,
        RectangularHSS = RectangleHSS,
        Pipe = PipeStandard,
        Standard_Pipe = PipeStandard,
        Round = RoundBar,
        Bisymmetrical_I = 100,
        Channel = 101,
        Circular = 102,
        Circular_Pipe = 103,
        Circular_Solid = 104,
        Cross = 105,
        Generic = 106,
        HSSCircular = 107,
        L = 108,
        Other = 109,
        Precast_Rectangular = 110,
        Precast_Square = 111,
        Rectangular = 112,
        Rectangular_Solid = 113,
        Square = 114,
        T = 115,
        Tee = 116,
        WTee = 117,
        Z = 118,
    }

    public class StructuralSectionStructuralTees : StructuralSectionGeneralT
    {
        public StructuralSectionStructuralTees() { StructuralSectionShape = StructuralSectionShape.StructuralTees; }
    }

}
