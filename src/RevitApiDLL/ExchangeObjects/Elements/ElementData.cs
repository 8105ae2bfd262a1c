using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace RevitApiDLL;

/// <summary>
/// A Revit element exported with its statical model: its material and the ids of its points in the point list.
/// Without a usable sketch or location the element goes as its faces (Brep).
/// </summary>
public abstract class ElementData : ExportData
{
    public MaterialRec staticalmodelmaterial;

    public MaterialData materials;

    public List<LoopRec> Faces = new List<LoopRec>();

    public List<int> RevitPointIDList = new List<int>();

    public AnalyticalElement AnalyticalRepresentation { get; set; }

    public bool HasBrep { get; set; }

    protected ElementData(Element element, ExportToAxis exportObj) : base(exportObj)
    {
        FElem     = element;
        FId       = element.UniqueId;
        // The element must have a category; a null Category throws here.
        Category  = (BuiltInCategory)element.Category.Id.Value;
        LevelId   = element.LevelId;
        materials = new MaterialData(this);
    }

    public abstract void StorePoints();

    public bool HasMaterial()
    {
        return staticalmodelmaterial != null && staticalmodelmaterial.HasMaterialData;
    }

    public bool TryGetMaterial(out Material material)
    {
        // Takes the first non-null entry; a null list or a list of nulls gives false.
        material = materials.fMaterials?.FirstOrDefault(m => m != null);
        return material != null;
    }

    /// <summary>
    /// The loops of the element's faces in project coordinates (a face's first loop is its boundary, the others holes).
    /// </summary>
    public void GetFaces()
    {
        // The list is replaced on every call, so repeated calls do not pile up loops.
        Faces = new List<LoopRec>();
        var transform = FElem.Document.GetProjectLocationTransform();
        var geometry  = FElem.get_Geometry(new Options());

        if (geometry != null)
        {
            // Takes solids at the top level and those inside geometry instances.
            // GetInstanceGeometry returns the latter already placed in model coordinates.
            foreach (Solid solid in geometry.OfType<Solid>().Concat(geometry.OfType<GeometryInstance>().SelectMany(gi => gi.GetInstanceGeometry().OfType<Solid>())))
            {
                foreach (Face face in solid.Faces)
                {
                    IList<CurveLoop> loops = face.GetEdgesAsCurveLoops();

                    for (var i = 0; loops.Count > i; i++)
                    {
                        // Loop 0 of a face is its boundary and later loops are holes. Each loop is
                        // moved into project coordinates.
                        LoopRec loopRec = LoopRec.Create(CurveLoop.CreateViaTransform(loops[i], transform), i > 0);
                        loopRec.IsPlanar = face is PlanarFace;
                        Faces.Add(loopRec);
                    }
                }
            }
        }

        // HasBrep is true only if at least one loop was found.
        HasBrep = Faces.Count > 0;
    }

    /// <summary>
    /// The points of a curve: the end points of a line, the tessellation of any other curve.
    /// </summary>
    public static IList<XYZ> GetCurvePoints(Curve curve, bool asMeter)
    {
        // A line is stored exactly by its two ends; any other curve is approximated by its
        // tessellation points.
        IList<XYZ> points = curve is Line ? new List<XYZ> { curve.GetEndPoint(0), curve.GetEndPoint(1) } : curve.Tessellate();

        return asMeter ? points.Select(p => p.AsMeter()).ToList() : points;
    }

    public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
    {
        base.WriteData(writer, fileVersion, prefix);

        // Without a material, a single false flag is still written so that the reader finds the
        // same field at this position.
        if (staticalmodelmaterial != null)
            staticalmodelmaterial.WriteToStream(writer, fileVersion, prefix + ".Material");
        else
            writer.WriteBoolean(false, prefix + ".Material", "HasMaterialData");

        // The count comes before the ids so the reader knows how many Int32 values follow.
        writer.WriteInt32(RevitPointIDList.Count, prefix, "RevitPointIDList.Count");

        for (var i = 0; RevitPointIDList.Count > i; i++)
            writer.WriteInt32(RevitPointIDList[i], prefix, $"RevitPointIDList[{i}]");
    }
}
