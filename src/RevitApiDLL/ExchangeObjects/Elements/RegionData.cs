using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace RevitApiDLL;

public abstract class RegionData : ElementData
{
    public List<LoopRec> Loops;

    public double Thickness;

    protected bool IsCompound;

    protected bool IsVerticallyCompound;

    protected CompoundStructureLayer StructuralLayer;

    public bool IsFoundation;

    protected double[] CompoundLayerThicknesses;
    protected int      StructuralLayerIndex;

    protected RegionData(Element Region, ExportToAxis _ExportObj) : base(Region, _ExportObj)
    {
        StructuralLayerIndex = -1;

        if (FElem is HostObject)
        {
            LogElementParams();
            var    sketch    = ElementId.InvalidElementId;
            var    doc       = FElem.Document;
            var    transform = doc.GetProjectLocationTransform();
            Loops = new List<LoopRec>();
#if REVIT2023 || REVIT2024 || REVIT2025
            if(ExportObj.UseRevitAnalyticalLines )
            {
                if(AnalyticalRepresentation == null)
                    AnalyticalRepresentation = doc.GetElement(AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(doc).GetAssociatedElementId(FElem.Id)) as AnalyticalPanel;

                if(AnalyticalRepresentation is AnalyticalPanel panel)
                {
                    var curveLoop = panel.GetOuterContour();
                    curveLoop.Transform(transform);
                    Loops.Add(LoopRec.Create(curveLoop, false));

                    foreach(var openingId in panel.GetAnalyticalOpeningsIds())
                    {
                        var opening = doc.GetElement(openingId) as AnalyticalOpening;
                        curveLoop = opening.GetOuterContour();
                        curveLoop.Transform(transform);
                        Loops.Add(LoopRec.Create(curveLoop, true));
                    }
                }
            }
#endif
            if(Loops.Count < 1)
            {
                switch (FElem)
                {
                case Wall wall:
                    if(wall.CanHaveProfileSketch() == true)
                    {
                        sketch = wall.SketchId;

                        if(sketch.Value < 0)
                        {
                            try
                            {
                                FElem.Document.InTransaction(_ => { wall.CreateProfileSketch(); });
                            }
                            catch (System.Exception e)
                            {
                                Log.Critical($"Problem at creating sketchId for wall:{e}");
                            }

                            sketch = wall.SketchId;
                        }
                    }

                    break;

                case Floor floor:
                    sketch = floor.SketchId;

                    if(sketch.Value <0)
                    {
                        try
                        {
                            floor.Document.InTransaction(_ => { floor.GetSlabShapeEditor().Enable(); });
                        }
                        catch (System.Exception e)
                        {
                            Log.Exception($"Problem at floor.SlabShapeEditor.Enable for floor:{floor.Id}", e);
                        }

                        sketch = floor.SketchId;
                    }

                    if(sketch.Value <0)
                    {
                        Log.Critical($"Problem at creating sketchId for floor:{floor.Id}");
                    }

                    break;
                }

                if(sketch.Value < 0)
                    Log.Critical($"Problem at creating sketchId for {FElem.GetType().Name}:{FElem.Id}");
                else
                {
                    try
                    {
                        FElem.Document.InSketchEdit(sketch, (doc, sketch) =>
                                                            {
                                                                bool IsArcWall = FElem.Location is LocationCurve && (FElem.Location as LocationCurve).Curve is Arc;
                                                                var  i         = 0;

                                                                foreach(CurveArray current in sketch.Profile)
                                                                {
                                                                    var curveLoop = current.AxisVM_AsCurveLoop();
                                                                    curveLoop.Transform(transform);
                                                                    Log.LogCurve(curveLoop, $"CurveLoop[{i++}]");

                                                                    LoopRec loopRec = LoopRec.Create(curveLoop, Loops.Count > 0);
                                                                    loopRec.Loop      = curveLoop;
                                                                    loopRec.IsPlanar  = !IsArcWall;

                                                                    if(!loopRec.IsPlanar)
                                                                    {
                                                                        foreach(Curve crv in curveLoop)
                                                                        {
                                                                            if(crv is Arc arc)
                                                                            {
                                                                                loopRec.IsCylindrical = true;
                                                                                loopRec.Radius_Cyl    = arc.Radius;
                                                                                loopRec.Axis          = arc.Normal;
                                                                                loopRec.Origin        = arc.Center;

                                                                                break;
                                                                            }
                                                                        }
                                                                    }

                                                                    loopRec.IsHole = Loops.Count > 0;
                                                                    Loops.Add(loopRec);
                                                                }
                                                            }, "SketchEdit");
                    }
                    catch (System.Exception e)
                    {
                        Log.Critical($"Failed to get loops from {FElem.GetType().Name}[Id:{FElem.Id}]  Detail:{e}");
                    }
                }
            }

            FHasData = Loops.Count > 0;
        }
        else if (FElem is FamilyInstance)
            FHasData = false;
        else
        {
            FHasData   = false;
            IsFoundation = true;
            HasBrep = false;
        }

        if (FHasData == false && IsFoundation == false)
        {
            GetFaces();
        }
    }

    protected void GetLayers(CompoundStructure cs)
    {
        CompoundLayerThicknesses = cs.GetLayers().Select(s => MathUtils.ConvFeetToMetres(s.Width)).ToArray();
    }

    public override void StorePoints()
    {
        if(FHasData)
        {
            RevitPointIDList = new List<int>();

            foreach(LoopRec loop in Loops)
            {
                var pointArray = loop.GetPoints();

                foreach(XYZ point in pointArray)
                {
                    var p = new Vector3
                            {
                                x = point.X,
                                y = point.Y,
                                z = point.Z
                            };
                    var v = -1;

                    ExportObj.Points.AddVector(p, ExportObj.Points.Count(), out v);
                    RevitPointIDList.Add(v);
                }
            }
        }
        else if(HasBrep)
        {
            RevitPointIDList = new List<int>();

            foreach(LoopRec face in Faces)
            {
                var pointArray = face.GetPoints();

                foreach(XYZ point in pointArray)
                {
                    var p = new Vector3
                            {
                                x = point.X,
                                y = point.Y,
                                z = point.Z
                            };
                    var v = -1;

                    ExportObj.Points.AddVector(p, ExportObj.Points.Count(), out v);
                    RevitPointIDList.Add(v);
                }
            }
        }
    }

    protected bool GetStructuralLayer(CompoundStructure CS)
    {
        int                  LayerIndex               = CS.LayerCount;
        int                  strutcuraMaterialIndex   = CS.StructuralMaterialIndex;
        IList<CompoundStructureLayer> layers = CS.GetLayers();

        if(strutcuraMaterialIndex != -1)
        {
            LayerIndex = 0;

            foreach(CompoundStructureLayer layer in layers)
            {
                if(layer.Function == MaterialFunctionAssignment.Structure && strutcuraMaterialIndex == LayerIndex)
                {
                    StructuralLayerIndex = LayerIndex;
                    StructuralLayer      = layer;

                    return true;
                }

                LayerIndex += 1;
            }

            return false;
        }

        StructuralLayerIndex = -1;
        LayerIndex           = 0;
        var thickness = -1.0;

        foreach(CompoundStructureLayer layer in layers)
        {
            if(layer.Function == MaterialFunctionAssignment.Structure && thickness < layer.Width)
            {
                thickness            = layer.Width;
                StructuralLayerIndex = LayerIndex;
                StructuralLayer      = layer;
            }

            LayerIndex += 1;
        }

        return StructuralLayerIndex >= 0;
    }

    public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
    {
        base.WriteData(writer, fileVersion, prefix);

        if (FHasData)
        {
            writer.WriteDouble(Thickness, prefix, nameof(Thickness));
            int loopCount = Loops.Count();
            writer.WriteInt32(loopCount, prefix, "LoopCount");

            for(var i = 0; loopCount > i; i++)
                Loops[i].WriteToStream(writer, fileVersion, $"{prefix}.Loop[{i}]");
        }
        else if(HasBrep)
        {
            writer.WriteInt64(0,prefix, "Dummy64");
            var faceCount = Faces.Count();
            writer.WriteInt32(faceCount, prefix, nameof(faceCount));

            for(var i = 0; faceCount > i; i++)
                Faces[i].WriteToStream(writer, fileVersion, $"{prefix}.Face[{i}]");
        }
        else
        {
            writer.WriteBoolean(IsFoundation, prefix, nameof(IsFoundation));
            writer.WriteInt32(0,              prefix, "Dummy");
            writer.WriteInt32(0,              prefix, "Dummy");
        }
    }
}
