using Autodesk.Revit.DB;
using REX.ContentGeneratorLT.JsonCacheManagement;

namespace RevitApiDLL;

public class RoofRegionData : RegionData
{
    public RoofRegionData(Element roof, ExportToAxis _ExportObj) : base(roof, _ExportObj) { }
}
