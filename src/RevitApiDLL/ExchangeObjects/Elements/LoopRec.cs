using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitApiDLL;

/// <summary>
/// One closed loop of a region's contour or of a face, in project coordinates (feet); written in metres.
/// </summary>
public class LoopRec
{
    public CurveLoop Loop;

    public bool IsPlanar = true;

    public bool IsHole;

    public bool IsCylindrical;

    public double Radius_Cyl;

    public XYZ Axis = XYZ.BasisZ;

    public XYZ Origin = XYZ.Zero;

    public static LoopRec Create(CurveLoop loop, bool isHole)
    {
        return new LoopRec { Loop = loop, IsHole = isHole };
    }

    /// <summary>
    /// The corner points of the loop in metres, each once.
    /// </summary>
    public IList<XYZ> GetPoints()
    {
        var points = new List<XYZ>();

        foreach (Curve curve in Loop)
        {
            IList<XYZ> curvePoints = ElementData.GetCurvePoints(curve, true);
            points.AddRange(curvePoints.Take(curvePoints.Count - 1));
        }

        return points;
    }

    public void WriteToStream(BinaryWriter writer, VersionRec fileVersion, string prefix)
    {
        writer.WriteBoolean(IsHole,        prefix, nameof(IsHole));
        writer.WriteBoolean(IsPlanar,      prefix, nameof(IsPlanar));
        writer.WriteBoolean(IsCylindrical, prefix, nameof(IsCylindrical));

        if (IsCylindrical)
        {
            writer.WriteDouble(Radius_Cyl.AsMeter(), prefix, "Radius_Cyl[m]");
            writer.WriteXYZ(Axis,             prefix, nameof(Axis));
            writer.WriteXYZ(Origin.AsMeter(), prefix, "Origin[m]");
        }

        Loop.ToList().WriteToStream(writer, prefix + ".Loop");
    }
}
