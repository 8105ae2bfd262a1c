/*
 * Provides shared, ready-made comparators for lengths and angles, each built once as a static
 * property.
 */
using Autodesk.Revit.DB;
using System;
using System.Text;

namespace RevitApiDLL.DomainCreation.Utils.Comparison;

public static class Comparators
{
    #region Thresholds

    private const double ToleranceMM = 0.1;    // 0.1 mm
    private const double ToleranceDegree = 0.01;   // 0.01 °

    #endregion

    #region Length

    public static IComparator LengthMM { get; } = new AbsoluteComparator(ToleranceMM);
    /// <summary>
    /// Revit's internal length unit is feet, so the 0.1 mm tolerance is converted, to about
    /// 0.000328 ft.
    /// </summary>
    public static IComparator LengthFeet { get; } = new AbsoluteComparator(UnitUtils.Convert(ToleranceMM, UnitTypeId.Millimeters, UnitTypeId.Feet));

    #endregion

    #region Angles

    public static IComparator AngleDegree { get; } = new CircularComparator(ToleranceDegree, 360);
    /// <summary>
    /// The 0.01° tolerance becomes about 0.000175 rad, with a full turn of 2π as the period.
    /// </summary>
    public static IComparator AngleRadian { get; } = new CircularComparator(UnitUtils.Convert(ToleranceDegree, UnitTypeId.Degrees, UnitTypeId.Radians), 2.0 * Math.PI);

    #endregion
}
