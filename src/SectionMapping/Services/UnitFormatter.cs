/*
 * Turns metre-based SI values into millimetre display strings in the current culture's number
 * format. Lengths and areas are rounded to two decimals with trailing zeros dropped, so 0.1234 m
 * gives "123.4".
 */
using System;

namespace RevitApiDLL.SectionMapping.Services;

public static class UnitFormatter
{
    public static string MillimetersToMillimetersString(this double valueInMM) =>
        Math.Round(valueInMM, 2).ToString("0.##");

    public static string MetersToMillimetersString(this double valueInM)
    {
        double valueInMm = valueInM * 1000;
        return Math.Round(valueInMm, 2).ToString("0.##");
    }

    public static string SqrMetersToSqrMillimetersString(this double valueInSqrM)
    {
        double valueInMm2 = valueInSqrM * 1_000_000;
        return Math.Round(valueInMm2, 2).ToString("0.##");
    }

    public static string Meters4ToMillimeters4String(this double valueInM4)
    {
        double valueInMM4 = valueInM4 * 1e12;
        
        if (valueInMM4 == 0)
            return "0";
        
        // Large or tiny values switch to scientific notation, so 8.33e-6 m4 gives 8.33e6 mm4,
        // shown as "8.33E+6". Negative values are below 0.01, so they take this branch too.
        if (valueInMM4 >= 1e6 || valueInMM4 < 0.01)
            return valueInMM4.ToString("0.###E+0");
        
        return Math.Round(valueInMM4, 3).ToString("0.###");
    }
}
