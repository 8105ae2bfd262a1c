/*
 * Gathers the export data a Revit floor needs on top of the region loops that RegionData collects:
 * a thickness, a statical material and, when the slab shape editor is enabled, its shape vertices
 * and creases. The constructor settles thickness and material first and reads the shape data only
 * if the floor still has data. WriteData appends all of this after the base record in a fixed
 * order. SlabVertex and SlabCrease write their own entries, moving each point by the project
 * location transform and converting it to meters.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;


namespace RevitApiDLL;

/// <summary>
/// Holds one shape-editor crease together with the project location transform, so coordinates are
/// converted only when the crease is written.
/// </summary>
public class SlabCrease
{
    private          Curve                       _Curve;
    private          List<SlabShapeVertex>       _EndPoints;
    private          Transform                   _TransForm;
    private readonly SlabShapeCreaseType         _CreaseType = SlabShapeCreaseType.Boundary;

    public SlabCrease(SlabShapeCrease Data, Transform Trans)
    {
        this._CreaseType = Data.CreaseType;

        // If reading Curve throws, the crease is kept with a null curve, and WriteToStream records
        // this through the wHasCurve flag.
        try
        {
            this._Curve = Data.Curve;
        }
        catch
        {
            this._Curve = null;
        }

        this._EndPoints = new List<SlabShapeVertex>();
        this._TransForm = Trans;

        foreach(SlabShapeVertex S in Data.EndPoints) { this._EndPoints.Add(S); }
    }

    /// <summary>
    /// Writes the crease type, a has-curve flag, the curve moved by the transform, the end-point
    /// count, then each end point transformed and converted to meters; a reader must expect exactly
    /// this order.
    /// </summary>
    public void WriteToStream(BinaryWriter writer, VersionRec Version, string prefix)
    {
        writer.WriteInt32((int)this._CreaseType, prefix, nameof(this._CreaseType));

        bool hasCurve = this._Curve != null;

        writer.WriteBoolean(hasCurve, prefix, "wHasCurve");

        if (hasCurve)
        {
            this._Curve.CreateTransformed(this._TransForm).WriteToStream(writer, prefix+"._Curve");
        }

        int pointCount = this._EndPoints.Count();
        writer.WriteInt32(pointCount, prefix, "pontCount");

        for(int i = 0, cnt = pointCount; cnt > i; i++)
        {
            XYZ P = this._TransForm.OfPoint(_EndPoints[i].Position);
            P.AsMeter().WriteXYZ(writer, prefix, $"P[{i}]");
        }
    }
}

/// <summary>
/// Holds one shape-editor vertex in model coordinates; WriteToStream applies the stored transform
/// and converts the point to meters.
/// </summary>
public class SlabVertex
{
    private          XYZ                     _Position;
    private readonly SlabShapeVertexType     _Type = SlabShapeVertexType.Corner;
    private          Transform               _TransForm;

    public SlabVertex(SlabShapeVertex V, Transform Trans)
    {
        this._Type      = V.VertexType;
        this._Position  = V.Position;
        this._TransForm = Trans;
    }

    public void WriteToStream(BinaryWriter writer, VersionRec Version, string prefix)
    {
        writer.WriteInt32((int)this._Type, prefix, nameof(this._Type));
        XYZ P =_TransForm.OfPoint(_Position).AsMeter();
        P.WriteXYZ(writer, prefix, "Vertex");
    }
}

public class FloorRegionData : RegionData
{
    private List<SlabCrease>    _Creases;
    private List<SlabVertex>    _Vertices;
    private bool                HasCreaseData;
    private bool                HasVariableThickness;
    private bool                Excentric;

    private bool VariableThickness(ref bool Excentric)
    {
        Excentric = false;

        return true;
    }

    /// <summary>
    /// Returns false when there is no shape editor or it isn't enabled, leaving both lists null.
    /// Otherwise it fills vertices and creases and returns true only if at least one crease exists,
    /// so a slab with vertices but no creases is written without shape data.
    /// </summary>
    private bool CheckForCreaseData()
    {
        HasVariableThickness = VariableThickness(ref Excentric);

        var slabShapeEditor = ((Floor) FElem).GetSlabShapeEditor();

        if (slabShapeEditor != null)
        {
            if (!slabShapeEditor.IsEnabled) return false;

            this._Creases  = new List<SlabCrease>();
            this._Vertices = new List<SlabVertex>();

            foreach (SlabShapeVertex V in slabShapeEditor.SlabShapeVertices)
            {
                SlabVertex NV = new SlabVertex(V, FElem.Document.GetProjectLocationTransform());
                this._Vertices.Add(NV);
            }

            foreach (SlabShapeCrease C in slabShapeEditor.SlabShapeCreases)
            {
                SlabCrease NC = new SlabCrease(C, FElem.Document.GetProjectLocationTransform());
                this._Creases.Add(NC);
            }

            return this._Creases.Count > 0;
        }

        return false;
    }

    /// <summary>
    /// Starts from the thickness parameter in meters. A compound type that isn't vertically
    /// compound replaces it with the structural layer width; a vertically compound type keeps the
    /// parameter. A non-compound floor may raise it from its materials. A chosen material is added
    /// to the export's recognition preferences when not already there.
    /// </summary>
    public FloorRegionData(Element region, ExportToAxis exportObj) : base(region, exportObj)
    {
        if (region is Floor floor)
        {
            var cs = floor.FloorType.GetCompoundStructure();
            IsCompound = cs != null;
            Thickness = ExportData.AsMeter(floor.get_Parameter(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM).AsDouble());

            if(IsCompound)
            {
                GetLayers(cs);
                IsVerticallyCompound = cs.IsVerticallyCompound;

                if(IsVerticallyCompound == false && GetStructuralLayer(cs))
                {
                    Thickness = ExportData.AsMeter(StructuralLayer.Width);
                    var description = "";
                    staticalmodelmaterial = materials.StructuralLayerMaterial(StructuralLayer.MaterialId, ref description);
                    var d = 0;
                    if(exportObj != null &&  exportObj.MaterialRecognitionUserPrefs.HasMaterial(StructuralLayer.MaterialId.Value,ref d) == false)
                    {
                        var materialRecognition = new MaterialRecognition(StructuralLayer.MaterialId.Value,description);
                        exportObj.MaterialRecognitionUserPrefs.AddData(materialRecognition);
                    }
                }
            }
            else
            {
                var materialIds = region.GetMaterialIds(false);
                // Volume over area gives each material's depth. Materials with area below 1e-4 are
                // skipped to avoid dividing by almost zero, and a depth is taken only if it is not
                // thinner than the current thickness. Example: a parameter of 0.20 m with
                // materials giving 0.25 m and 0.15 m ends at 0.25 m.
                if(materialIds.Count() > 0)
                {
                    foreach (var materialId in materialIds)
                    {
                        var mArea   = floor.GetMaterialArea(materialId, false); // a vonatkozó area(sq.ft)
                        var mVolume = floor.GetMaterialVolume(materialId);
                        if (mArea < 1e-4)
                        {
                            continue;
                        }

                        var t = ExportData.AsMeter(mVolume / mArea);
                        if (Thickness > t)
                        {
                            continue;
                        }

                        Thickness = t;

                        if(TryGetMaterial(out var mt))
                        {
                            staticalmodelmaterial = new MaterialRec(mt, FElem.Document);
                            var d = 0;
                            if(exportObj != null && exportObj.MaterialRecognitionUserPrefs.HasMaterial(mt.Id.Value, ref d) == false)
                            {
                                var materialRecognition = new MaterialRecognition(mt.Id.Value, mt.Name);
                                exportObj.MaterialRecognitionUserPrefs.AddData(materialRecognition);
                            }

                        }
                    }
                }
            }

            // The floor keeps its data only if the base class found loops and the thickness
            // exceeds 1e-4 m, and only then is shape data read.
            FHasData = FHasData && Thickness > 1e-4;

            if(FHasData)
            {
                HasCreaseData = CheckForCreaseData();
            }
            else
            {
                Log.Warning($"Skip floor (ElementId:{floor.Id}). Width of the floor is too thin.");
            }
        }
        else
        {
            Log.Critical($"Skip unknown floorltype:{region} ElementID:{region.Id}");
            FHasData = false;
        }
    }

    /// <summary>
    /// After the base record comes a crease flag. When it is set, the variable-thickness and
    /// eccentric flags follow, then the vertices and the creases, each list preceded by its count.
    /// The bottom elevation and layer thicknesses come last.
    /// </summary>
    public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
    {
        base.WriteData(writer, fileVersion, prefix);

        if (HasCreaseData)
        {
            writer.WriteBoolean(true, prefix, nameof(HasCreaseData));
            writer.WriteBoolean(HasVariableThickness, prefix, nameof(HasVariableThickness));
            writer.WriteBoolean(Excentric,            prefix, nameof(Excentric));

            int vertexCount = _Vertices.Count();
            writer.WriteInt32(vertexCount, prefix, "verticesCount");

            for(int i = 0, cnt = vertexCount; cnt > i; i++)
            {
                _Vertices[i].WriteToStream(writer, fileVersion, $"{prefix}.Vertic[{i}]");
            }

            int creaseCount = _Creases.Count();
            writer.WriteInt(creaseCount, prefix, nameof(creaseCount));

            for(int i = 0, cnt = creaseCount; cnt > i; i++)
            {
                _Creases[i].WriteToStream(writer, fileVersion, $"{prefix}.Crease[{i}]");
            }
        }
        else
        {
            writer.WriteBoolean(false, prefix, nameof(HasCreaseData));
        }

        // The height-above-level value is converted from feet to meters; 0 is written when the
        // parameter is missing or empty.
        var elevationAtBottom = 0.0;

        if(FElem.get_Parameter(BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM) is Parameter elevationParameter && elevationParameter.HasValue)
        {
            elevationAtBottom = MathUtils.ConvFeetToMetres(elevationParameter.AsDouble());
        }

        writer.WriteDouble(elevationAtBottom,prefix, "eltolas");  // eltolas is Offset

        // A compound floor writes its layer thicknesses and then the structural layer index, which
        // stays -1 when no layer was picked; a non-compound floor writes only a zero count.
        if (CompoundLayerThicknesses != null)
        {
            writer.WriteInt32(CompoundLayerThicknesses.Length, prefix, $"{nameof(CompoundLayerThicknesses)}.Length");

            var i = 0;
            foreach (var t in CompoundLayerThicknesses)
            {
                writer.WriteDouble(t, prefix, $"compoundLayerThickness[{i++}]");
            }

            writer.WriteInt(StructuralLayerIndex, prefix, nameof(StructuralLayerIndex));
        }
        else
            writer.WriteInt32(0, prefix, $"{nameof(CompoundLayerThicknesses)}.Length");
    }
}
