using AXISVM_SectionLibraryExporter.Models.Enums;

namespace AXISVM_SectionLibraryExporter.Models
{
    /// <summary>
    /// One cross-section of a section table. Dimensions in m, area in m², second moments of area in m⁴
    /// (Ix torsional, Iy about the strong axis, Iz about the weak axis).
    /// </summary>
    public class CrossSection
    {
        /// <summary>
        /// GetCrossSectionsByName matches this name ignoring case, while
        /// TryGetDataFromCrossSectionName needs an exact, case-sensitive match.
        /// </summary>
        public string Name { get; set; }
        public string ParentTableFileName { get; set; }
        public ManufacturingProcess ManufacturingProcess { get; set; }
        public double Height { get; set; }
        public double Width { get; set; }
        public double WebThickness { get; set; }
        public double FlangeThickness { get; set; }
        public double Ax { get; set; }
        public double Ix { get; set; }
        public double Iy { get; set; }
        public double Iz { get; set; }
    }
}
