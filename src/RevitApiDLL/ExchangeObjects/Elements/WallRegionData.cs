/*
 * Turns a Revit wall into an exported region with a thickness and a statical material, and writes
 * the wall-specific part of its record. The constructor drops non-bearing walls and walls without
 * base data. It takes the thickness from a compound type's structural layer or from the wall
 * width, and the material from the element, falling back to the walls category material. WriteData
 * adds the WALL_KEY_REF_PARAM value and the layer thicknesses, and for compound walls also a
 * horizontal wall normal in project coordinates and the flip state.
 */
using System;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace RevitApiDLL;

public class WallRegionData : RegionData
{
    public WallRegionData(Element region, ExportToAxis exportObj) : base(region, exportObj)
    {
        if (region is Wall wall)
        {
            // Walls without base data or with non-bearing usage stop here with FHasData false, so
            // no thickness or material is gathered for them.
            if (HasData == false || wall.StructuralUsage == StructuralWallUsage.NonBearing)
            {
                Log.Info($"Skip Wall (ElementId:{wall.Id}) NonBearing");
                FHasData = false;
                return;
            }

            var cs     = wall.WallType.GetCompoundStructure();
            IsCompound = cs != null;

            Thickness = ExportData.AsMeter(wall.Width );

            if (IsCompound)
            {
                GetLayers(cs);
                IsVerticallyCompound = cs.IsVerticallyCompound;
                // Unlike floors, a vertically compound wall type still uses its structural layer
                // width when one is found.
                if(GetStructuralLayer(cs))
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
                Thickness = ExportData.AsMeter(wall.Width);

                if (TryGetMaterial(out var mat))
                {
                    staticalmodelmaterial = new MaterialRec(mat, FElem.Document);
                    var d = 0;
                    if(exportObj != null && exportObj.MaterialRecognitionUserPrefs.HasMaterial(mat.Id.Value,ref d) == false)
                    {
                        var materialRecognition = new MaterialRecognition(mat.Id.Value, mat.Name);
                        exportObj.MaterialRecognitionUserPrefs.AddData(materialRecognition);
                    }
                }
            }

            // When neither branch produced a material, the element's material is tried again, then
            // the walls category material; a wall with neither is logged and loses its data below.
            if(staticalmodelmaterial == null)
            {
                if (TryGetMaterial(out var mat))
                {
                    staticalmodelmaterial = new MaterialRec(mat, wall.Document);
                }
                else
                {
                    mat = wall.Document.Settings.Categories[BuiltInCategory.OST_Walls].Material;

                    if (mat == null)
                    {
                        Log.Warning($"Skip Wall (ElementId:{wall.Id}). Material of the wall is missing.");
                    }

                    if (mat != null)
                    {
                        Log.Info($"Use default wall material(ElementId:{wall.Id}). Material of the wall is 'by Category'.");
                        staticalmodelmaterial = new MaterialRec(mat, wall.Document);
                    }
                }
            }

            if(Thickness <= 0.0)
            {
                Log.Warning($"Skip Wall (ElementId:{wall.Id}). Width of the wall is zero.");
            }

            // Export needs both a positive thickness and a material; either one missing drops the
            // wall even when loops exist.
            FHasData = Thickness > 0.0 && staticalmodelmaterial != null;
        }
        else
        {
            Log.Critical($"Skip unknown walltype:{region} ElementID:{region.Id}");
            FHasData = false;
        }
    }

    public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
    {
        base.WriteData(writer, fileVersion, prefix);

        XYZ P2 = null, P1 = null;

        // The wall direction comes from the location curve's end points. For a point-located
        // element it is the X axis rotated by the element's rotation and added to the point.
        if (FElem.Location is LocationCurve)
        {
            var lc = FElem.Location as LocationCurve;
            P1 = lc.Curve.GetEndPoint(0);
            P2 = lc.Curve.GetEndPoint(1);
        }
        else if (FElem.Location is LocationPoint)
        {
            var lp = FElem.Location as LocationPoint;
            P1 = lp.Point;
            P2 = XYZ.BasisX;
            P2 = P2.Rotate(XYZ.Zero, XYZ.BasisZ, lp.Rotation);
            P2 = P1.Add(P2);
        }

        var xwall = P2.Subtract(P1).Normalize();
        var zwall = XYZ.BasisZ;

        // Crossing the horizontal direction with Z gives the horizontal normal: a wall along +X
        // yields (0, -1, 0). OfVector applies only the rotation of the project transform, not its
        // translation.
        var ywall = xwall.CrossProduct(zwall);

        var TransProj = FElem.Document.GetProjectLocationTransform();
        ywall = TransProj.OfVector(ywall);

        // 0 is written when WALL_KEY_REF_PARAM is missing or has no value.
        int wallAssignment = 0;

        var wallAssignmentParameter = FElem.get_Parameter(BuiltInParameter.WALL_KEY_REF_PARAM);

        if (wallAssignmentParameter != null && wallAssignmentParameter.HasValue)
        {
            wallAssignment = wallAssignmentParameter.AsInteger();
        }

        writer.WriteInt32(wallAssignment, prefix, "eltolas"); // Eltolas Offset

        // Only compound walls write thicknesses, structural index (-1 when none), the normal as
        // ZVec and the flip flag; others write just a zero count.
        if (CompoundLayerThicknesses != null)
        {
            writer.WriteInt32(CompoundLayerThicknesses.Length, prefix, $"{nameof(CompoundLayerThicknesses)}.Length");
            var i = 0;
            foreach (double t in CompoundLayerThicknesses)
            {
                writer.WriteDouble(t, prefix, $"compoundLayerThickness[{i++}]");
            }

            writer.WriteInt32(StructuralLayerIndex, prefix, nameof(StructuralLayerIndex));
            ywall.WriteXYZ(writer, prefix, "ZVec");
            writer.WriteBoolean((FElem as Wall).Flipped, prefix, "Flipped");
        }
        else
        {
            writer.WriteInt32(0, prefix, $"{nameof(CompoundLayerThicknesses)}.Length");
        }
    }

}
