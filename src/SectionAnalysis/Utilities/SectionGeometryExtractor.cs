/*
 * Builds the 2D cross-section outline of a linear element as loops of Revit curves. Structural
 * sections give four centered lines for rectangles, two half arcs for rounds, and for other shapes
 * a cut of the element's first solid normal to its axis start. Sweeps supply their profile loops
 * and other elements throw.
 */
namespace RevitApiDLL.SectionAnalysis.Utilities;

using System;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;

public static class SectionGeometryExtractor
{
	/// <summary>   Get the 2d geometric representation of the element. All units are in the units of the document.</summary>
	/// <remarks>   The item is assumed to be linear in nature. </remarks>
	/// <param name="element"> The element to extract the section points from.</param>
	/// <param name="document">   The document the element is in..</param>
	/// <returns>   The section points from the element.</returns>
	public static CurveArrArray GetSectionPoints(Element element, Document document)
	{
		// Stays empty when a branch finds nothing usable, including family instances without a
		// structural section.
		var boundingBoxes = new CurveArrArray();

		if (element is FamilyInstance familyInstance)
		{
			if (familyInstance.Symbol is FamilySymbol familySymbol)
			{
				// Check if hard-coded
				var structuralSection = familySymbol.GetStructuralSection();
				if (structuralSection is not null)
				{
					switch (structuralSection.StructuralSectionShape)
					{
						case StructuralSectionShape.Rectangular:
						case StructuralSectionShape.Square:
							var rect = structuralSection as StructuralSectionRectangular;
							if (rect is not null)
							{
								// The loop runs counterclockwise around the origin; a 200 by 100
								// section gives corners (±100, ±50).
								double halfWidth = rect.Width / 2.0;
								double halfHeight = rect.Height / 2.0;

								var curves = new CurveArray();
								curves.Append(Line.CreateBound(new XYZ(-halfWidth, -halfHeight, 0), new XYZ(halfWidth, -halfHeight, 0)));
								curves.Append(Line.CreateBound(new XYZ(halfWidth, -halfHeight, 0), new XYZ(halfWidth, halfHeight, 0)));
								curves.Append(Line.CreateBound(new XYZ(halfWidth, halfHeight, 0), new XYZ(-halfWidth, halfHeight, 0)));
								curves.Append(Line.CreateBound(new XYZ(-halfWidth, halfHeight, 0), new XYZ(-halfWidth, -halfHeight, 0)));

								boundingBoxes.Append(curves);
							}
							break;

						case StructuralSectionShape.Round:
						case StructuralSectionShape.Standard_Pipe:
							var round = structuralSection as StructuralSectionRound;
							if (round is not null)
							{
								// Upper arc from (r, 0) to (-r, 0) through (0, r), then the lower
								// arc back; a diameter of 100 gives r = 50.
								double r = round.Diameter / 2.0;
								var roundCurves = new CurveArray();
								roundCurves.Append(Arc.Create(new XYZ(r, 0, 0), new XYZ(-r, 0, 0), new XYZ(0, r, 0)));
								roundCurves.Append(Arc.Create(new XYZ(-r, 0, 0), new XYZ(r, 0, 0), new XYZ(0, -r, 0)));
								boundingBoxes.Append(roundCurves);
							}
							break;
						default:
							// Custom/unknown: use geometry
							var locationLine = familyInstance.Location as LocationCurve;
							// Without a location curve there is no axis to cut across, so the
							// result stays empty.
							if (locationLine is null) break;

							var opt = new Options { View = document.ActiveView, DetailLevel = ViewDetailLevel.Fine };
							var geomElem = element.get_Geometry(opt);
							if (geomElem is null) break;

							// Top-level solids come before those nested in geometry instances.
							var solid = geomElem.OfType<Solid>().Concat(geomElem.OfType<GeometryInstance>().SelectMany(gi => gi.GetInstanceGeometry().OfType<Solid>())).FirstOrDefault();
							if (solid is null) break;

							XYZ direction;
							XYZ origin;

							if (locationLine.Curve is Line line)
							{
								direction = line.Direction.Normalize();
								origin = line.GetEndPoint(0);
							}
							else
							{
								// For curved axes the start tangent, from normalized derivatives
								// at parameter 0, is the plane normal.
								direction = locationLine.Curve.ComputeDerivatives(0, true).BasisX.Normalize();
								origin = locationLine.Curve.GetEndPoint(0);
							}

							var plane = Plane.CreateByNormalAndOrigin(direction, origin);

							boundingBoxes = GetIntersectionCurves(solid, plane);
							break;
					}
				}
			}
		}
		else if (element is Sweep sweep) // Linear elements
		{
			// Each sketch profile loop is taken unchanged.
			foreach (CurveArray curveArray in sweep.ProfileSketch.Profile)
			{
				boundingBoxes.Append(curveArray);
			}
		}
		else
		{
			throw new Exception("Not supported linear elemnet or not linear?");
		}

		return boundingBoxes;
	}

	private static CurveArrArray GetIntersectionCurves(Solid solid, Plane plane)
	{
		var result = new CurveArrArray();

		// Get the profile by cutting
		var cut = BooleanOperationsUtils.CutWithHalfSpace(solid, plane);

		XYZ referenceNormal = plane.Normal;
		XYZ referenceOrigin = plane.Origin;

		// CutWithHalfSpace keeps the solid on the side the plane normal points to, so the cut face
		// lies on the plane.
		foreach (Face face in cut.Faces)
		{
			if (face is not PlanarFace planarFace)
				continue;

			XYZ faceNormal = planarFace.FaceNormal;
			XYZ faceOrigin = planarFace.Origin;

			// Check if face is parallel to the cutting plane
			var normalsMatch = faceNormal.CrossProduct(plane.Normal).GetLength() < 1e-3;

			// A cross product shorter than 1e-3 accepts normals pointing either way.
			if (!normalsMatch)
				continue;

			// Parallel faces farther than 1e-3 from the plane are rejected.
			double distance = Math.Abs(plane.Normal.DotProduct(faceOrigin - referenceOrigin));

			// Also make sure it's on the same plane (within tolerance)
			if (distance >= 1e-3)
				continue;

			foreach (CurveLoop loop in face.GetEdgesAsCurveLoops())
			{
				var curveArray = new CurveArray();
				foreach (Curve crv in loop)
				{
					curveArray.Append(crv);
				}

				if (!curveArray.IsEmpty)
					result.Append(curveArray);
			}
		}

		return result;
	}
}
