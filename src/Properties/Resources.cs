using System.Drawing;

namespace RevitApiDLL.Properties
{
    /// <summary>
    /// The main window's button images (blank placeholders).
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Each access creates a new 16×16 bitmap instead of returning a shared one.
        /// </summary>
        internal static Bitmap folder => new Bitmap(16, 16);

        internal static Bitmap layers => new Bitmap(16, 16);

        internal static Bitmap section => new Bitmap(16, 16);
    }
}
