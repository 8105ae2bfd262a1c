/*
 * Record for one drawing segment: either a straight line between two points or a circular arc with
 * a center and start and sweep angles.
 */
namespace RevitApiDLL.SectionAnalysis.Utilities;

using System;
using System.Drawing;

public class DrawLineGeomRec
{
	public PointF SP;
	public PointF EP;
	public PointF CP;
	public double StartAngle;
	public double SweepAngle;
	public LineType Type;

	public DrawLineGeomRec(PointF _SP,
		PointF _EP,
		PointF _CP,
		double _Start,
		double _Sweep)
	{
		SP.X = _SP.X;
		SP.Y = _SP.Y;
		EP.X = _EP.X;
		EP.Y = _EP.Y;

		CP.X = _CP.X;
		CP.Y = _CP.Y;
		StartAngle = _Start;
		SweepAngle = _Sweep;
		Type = LineType.Circular;
	}

	public DrawLineGeomRec(PointF _SP,
		PointF _EP)
	{
		SP.X = _SP.X;
		SP.Y = _SP.Y;
		EP.X = _EP.X;
		EP.Y = _EP.Y;

		Type = LineType.Linear;
	}

	public float Radius()
	{
		// Radius is the distance from start point to center, e.g. SP (3, 4) and CP (0, 0) give 5;
		// linear segments return 0.
		if (Type == LineType.Circular)
		{
			var dx = SP.X - CP.X;
			var dy = SP.Y - CP.Y;
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}
		return 0;
	}
}
