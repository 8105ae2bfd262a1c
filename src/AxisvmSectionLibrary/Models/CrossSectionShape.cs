/*
 * Shapes that tag each SectionShapeGroup and each SectionTable of the AxisVM section library, so
 * tables can be grouped and selected by cross-section shape.
 */
namespace AXISVM_SectionLibraryExporter.Models
{
    /// <summary>
    /// Cross-section shapes of the AxisVM section library.
    /// </summary>
    public enum CrossSectionShape
    {
        Rectangular,
        Box,
        Circle,
        Pipe,
        I_shape,
        WedgedI,
        T_shape,
        L_shape,
        DoubleL,
        U_shape,
        DoubleUClosed,
        DoubleUOpened,
        C_shape,
        J_shape,
        S_shape,
        Z_shape,
        HSQ,
        SFB,
        IFB
    }
}
