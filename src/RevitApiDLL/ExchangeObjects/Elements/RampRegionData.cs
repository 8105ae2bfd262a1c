/*
 * Exports a ramp through the generic loop and thickness handling of RegionData.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL;

public class RampRegionData : RegionData
{
    public RampRegionData(Element ramp, ExportToAxis _ExportObj) : base(ramp, _ExportObj) { }
}
