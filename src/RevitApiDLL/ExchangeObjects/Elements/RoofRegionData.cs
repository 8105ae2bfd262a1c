/*
 * Exports a roof through the generic loop and thickness handling of RegionData.
 */
using Autodesk.Revit.DB;

namespace RevitApiDLL;

public class RoofRegionData : RegionData
{
    public RoofRegionData(Element roof, ExportToAxis _ExportObj) : base(roof, _ExportObj) { }
}
