// Stand-in for Autodesk Revit API: Autodesk.Revit.DB.Structure.StructuralSections (family structural sections).
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI;
namespace Autodesk.Revit.DB.Structure.StructuralSections
{
    public class StructuralSection
    {
        public StructuralSectionShape StructuralSectionShape { get; set; }
    }

    public class StructuralSectionCParallelFlange : StructuralSectionGeneralU
    {
    }

    public class StructuralSectionCSlopedFlange : StructuralSectionGeneralU
    {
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
    }

    public class StructuralSectionISlopedFlange : StructuralSectionGeneralI
    {
    }

    public class StructuralSectionISplitParallelFlange : StructuralSectionGeneralT
    {
    }

    public class StructuralSectionISplitSlopedFlange : StructuralSectionGeneralT
    {
    }

    public class StructuralSectionIWelded : StructuralSectionRectangular
    {
        public double BottomFlangeThickness { get; set; }
        public double BottomFlangeWidth { get; set; }
        public double TopFlangeThickness { get; set; }
        public double TopFlangeWidth { get; set; }
        public double WebThickness { get; set; }
    }

    public class StructuralSectionIWideFlange : StructuralSectionGeneralI
    {
    }

    public class StructuralSectionPipeStandard : StructuralSectionGeneralR
    {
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
    }

    public enum StructuralSectionShape
    {
        Bisymmetrical_I,
        CParFlane,
        CParallelFlange,
        CSlopedFlange,
        Channel,
        Circular,
        Circular_Pipe,
        Circular_Solid,
        Concrete_Rectangular,
        Cross,
        Generic,
        HSSCircular,
        IParFlange,
        IParallelFlange,
        ISLopeFlange,
        ISlopedFlange,
        ISplitParFlange,
        ISplitParallelFlange,
        ISplitSlopeFlange,
        ISplitSlopedFlange,
        IWelded,
        IWideFlange,
        L,
        LAngle,
        None,
        NotDefined,
        Other,
        Pipe,
        PipeStandard,
        Precast_Rectangular,
        Precast_Square,
        RectBar,
        RectHSS,
        RectPar,
        RectangleHSS,
        Rectangular,
        RectangularHSS,
        Rectangular_Solid,
        Round,
        RoundBar,
        RoundHSS,
        SplitISplitParallelFlange,
        SplitSlopedFlange,
        Square,
        Standard_Pipe,
        StructuralTees,
        T,
        Tee,
        WTee,
        Z,
    }

    public class StructuralSectionStructuralTees : StructuralSectionGeneralT
    {
    }

}