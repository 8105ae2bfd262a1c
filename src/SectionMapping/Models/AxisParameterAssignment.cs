namespace RevitApiDLL.SectionMapping.Models
{
    /// <summary>
    /// One user-chosen pairing of a discovered axis parameter to a Revit section parameter.
    /// </summary>
    public sealed class AxisParameterAssignment
    {
        /// <summary>
        /// An axis parameter found by the analysis engine — one of the dimensions
        /// extracted from the structural analysis.
        /// </summary>
        public string AxisParameterName { get; }

        /// <summary>
        /// The Revit section parameter chosen to carry that dimension.
        /// </summary>
        public string RevitParameterName { get; }

        /// <summary>
        /// JSON rebuilds the read-only properties through this constructor by matching parameter
        /// names to property names.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public AxisParameterAssignment(string axisParameterName, string revitParameterName)
        {
            AxisParameterName = axisParameterName;
            RevitParameterName = revitParameterName;
        }

        /// <summary>Returns a copy of this assignment with another Revit parameter.</summary>
        public AxisParameterAssignment WithRevitParameter(string revitParameterName)
        {
            // Instances are immutable, so changing the Revit side yields a new object that keeps
            // the same axis parameter name.
            return new AxisParameterAssignment(AxisParameterName, revitParameterName);
        }
    }
}
