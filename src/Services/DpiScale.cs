/*
 * Extension methods that convert sizes designed at 96 DPI into the DPI of the control's current
 * device.
 */
using System;
using System.Windows.Forms;

namespace RevitApiDLL.Services;

public static class DpiScaler
{
    private const float DESIGN_TIME_DPI = 96f;

    /// <summary>
    /// The value is multiplied by DeviceDpi divided by 96. For example, 10f at 144 DPI gives 15f.
    /// </summary>
    public static float ScaleToDpi(this float designTimeValue, Control control)
    {
        if (control == null)
            throw new ArgumentNullException(nameof(control));

        float currentDpi = control.DeviceDpi;
        float scale = currentDpi / DESIGN_TIME_DPI;
        return designTimeValue * scale;
    }

    public static int ScaleToDpi(this int designTimeValue, Control control)
    {
        if (control == null)
            throw new ArgumentNullException(nameof(control));

        float currentDpi = control.DeviceDpi;
        float scale = currentDpi / DESIGN_TIME_DPI;
        // Math.Round rounds midpoints to even: 3 at 144 DPI gives 4.5, which becomes 4, and 1
        // gives 1.5, which becomes 2.
        return (int)Math.Round(designTimeValue * scale);
    }
}
