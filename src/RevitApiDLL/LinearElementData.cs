/*
 * Builds the exported geometry of a linear structural member and writes it in one of three stream
 * layouts. For family instances, the constructor takes the axes from the instance transform,
 * registers the material and records the section shape. It then picks one center curve by
 * priority: the analytical member curve, then the swept profile driving curve, then the location
 * curve. Axes, offsets and curves are then moved into project coordinates, and elements without a
 * curve fall back to faces. WriteData needs MappingResult set beforehand and chooses curve, brep
 * or empty output from FHasData and the faces.
 */
namespace RevitApiDLL
{
	using System.Collections.Generic;
	using System.Linq;

	using Autodesk.Revit.DB;
	using Autodesk.Revit.DB.Structure;
	using Autodesk.Revit.DB.Structure.StructuralSections;
	using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
	using RevitApiDLL.SectionMapping.Models;
	using RevitApiDLL.SectionMapping.Models.Enums;

	public class LinearElementData : ElementData
	{
		public ISectionAnalysisResult AnalysisResult { get; set; }

		/// <summary>
		/// Must be assigned before WriteData, which otherwise throws InvalidOperationException; a
		/// Brep mapping forces face output.
		/// </summary>
		public SectionMappingResult MappingResult { get; set; }

		/// <summary>
		/// Swept profile cross section, null when the instance has none; it is written as a flag
		/// followed by its curves.
		/// </summary>
		public Profile FProfile;
        /// <summary>
        /// NotDefined when the family cannot carry a structural section.
        /// </summary>
        protected StructuralSectionShape FSectionType;

        //Location line data
        public IList<Curve> FCurves;

        //Local cordination system
        public XYZ XVec;
        /// <summary>
        /// Together with XVec these are direction vectors, so ConvertToGlobal rotates them without
        /// translation and WriteData writes them unscaled.
        /// </summary>
        public XYZ YVec;
        public XYZ ZVec;
        /// <summary>
        /// A point, so it is transformed with translation and written in metres.
        /// </summary>
        public XYZ Origo;

        /// <summary>
        /// Offsets from the chosen center curve's endpoints to the swept driving curve's endpoints;
        /// they are zero when the driving or location curve itself is used. Example: a driving
        /// start at (0,0,10) and an analytical start at (0,0,9) give StartDiff (0,0,1).
        /// </summary>
        protected XYZ StartDiff;
        protected XYZ EndDiff;

        /// <summary>
        /// Holds the YZ justification, which is read only when a curve was found.
        /// </summary>
        public JustificationParams Justification;

        public LinearElementData(Element inst, ExportToAxis exportObj)
            : base(inst, exportObj)
        {
            Justification = new JustificationParams();

            FHasData = false;

            // Non-instances get identity axes with null FCurves and null diffs; ConvertToGlobal
            // replaces the null diffs with zero vectors and then returns before touching the
            // curves, and faces are gathered instead.
            if (FElem is not FamilyInstance elemInst)
            {
                XVec = XYZ.BasisX;
                YVec = XYZ.BasisY;
                ZVec = XYZ.BasisZ;
                Origo = XYZ.Zero;
                ConvertToGlobal();
                GetFaces();
                return;
            }
            
            LogElementParams();

            var transform = elemInst.GetTransform();

            XVec = transform.BasisX;
            YVec = transform.BasisY;
            ZVec = transform.BasisZ;
            Origo = transform.Origin;

            // The material is added to the user recognition list only when its id is not already
            // there, so repeated members share one entry.
            if (TryGetMaterial(out var material))
            {
                var i = 0;
                staticalmodelmaterial = new MaterialRec(material, FElem.Document);
                if (exportObj != null && !exportObj.MaterialRecognitionUserPrefs.HasMaterial(material.Id.Value, ref i))
                {
                    exportObj.MaterialRecognitionUserPrefs.AddData(new MaterialRecognition(material.Id.Value, material.Name, null));
                }
            }

            if (elemInst.Symbol.Family.CanHaveStructuralSection())
            {
                FSectionType = elemInst.Symbol.Family.StructuralSectionShape;
            }
            else
            {
                FSectionType = StructuralSectionShape.NotDefined;
            }

            FCurves = new List<Curve>();

            StartDiff = new XYZ(0.0, 0.0, 0.0);
            EndDiff = new XYZ(0.0, 0.0, 0.0);

            var doc = FElem.Document;

            // With analytical lines enabled, the curve of the physical element's associated
            // analytical member becomes the first candidate.
            if (exportObj.UseRevitAnalyticalLines)
            {
                //if the member have analytical forms then we store them
                var mapMan = Autodesk.Revit.DB.Structure.AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(doc);

                var aId = mapMan.GetAssociatedElementId(FElem.Id);

                // A null or non-positive id means there is no associated analytical element.
                if (aId != null && aId.Value > 0)
                {
                    if (doc.GetElement(aId) is AnalyticalMember analytical)
                    {
                        var memberCurve = analytical.GetCurve();
                        if (memberCurve != null)
                        {
                            FCurves.Add(analytical.GetCurve());
                        }
                    }
                }
            }

            //Else we take sweptprofile to get them
            if (elemInst.HasSweptProfile())
            {
                var swProfile = elemInst.GetSweptProfile();
                if (swProfile != null)
                {
                    FProfile = swProfile.GetSweptProfile();
                    var drivingCurve = swProfile.GetDrivingCurve();

                    if (drivingCurve != null)
                    {
                        // The driving curve replaces the list when nothing analytical was found or
                        // analytical lines are off, leaving the list with only that curve.
                        if (FCurves.Count == 0 || !exportObj.UseRevitAnalyticalLines)
                        {
                            FCurves.Clear();
                            FCurves.Add(drivingCurve);
                        }

                        if (FCurves.Count > 0)
                        {
                            // When the driving curve was just stored, both subtractions give zero.
                            StartDiff = drivingCurve.GetEndPoint(0).Subtract(FCurves[0].GetEndPoint(0));
                            EndDiff = drivingCurve.GetEndPoint(1).Subtract(FCurves[FCurves.Count - 1].GetEndPoint(1));
                        }
                    }
                }
            }

            //Finally we store the location line as the last possibility

            if (FCurves.Count == 0)
            {
                // Only curve-based locations qualify; point-located instances stay without curves.
                if (FElem.Location is LocationCurve locCurve)
                {
                    var curve = locCurve.Curve;
                    FCurves.Add(curve);
                    StartDiff = new XYZ(0.0, 0.0, 0.0);
                    EndDiff = new XYZ(0.0, 0.0, 0.0);
                }
            }

            //True if we found sth:
            FHasData = FCurves is List<Curve> && FCurves.Count > 0;

            // The parameter is read as an integer and cast to the YZ justification enum; when it
            // is absent, the default stays.
            if (FHasData && elemInst.get_Parameter(BuiltInParameter.YZ_JUSTIFICATION) != null)
            {
                Justification.YzJustification = (YZJustificationOption)elemInst.get_Parameter(BuiltInParameter.YZ_JUSTIFICATION).AsInteger();
            }

            // Must run only once: a second call would apply the project transform again.
            ConvertToGlobal();

            if (!FHasData)
            {
                GetFaces();
            }
        }

        /// <summary>
        /// Each point of each curve is offered to the shared point list with the current count as
        /// the proposed id; the id it reports is recorded in order, so RevitPointIDList lines up
        /// with the curves' points.
        /// </summary>
        public override void StorePoints()
        {
            // Non-instance elements have no curves and leave RevitPointIDList untouched.
            if (FCurves == null)
                return;
            
            RevitPointIDList = new List<int>();
            foreach (var pts in FCurves.Select(curve => GetCurvePoints(curve, true)))
            {
                foreach (var coord in pts.Select(p => new Vector3() { x = p.X, y = p.Y, z = p.Z }))
                {
                    int id;
                    ExportObj.Points.AddVector(coord, ExportObj.Points.Count(), out id);
                    RevitPointIDList.Add(id);
                }
            }
        }

        /// <summary>
        /// Converts all local data from model to project coordinates using the document's project
        /// location transform.
        /// </summary>
        private void ConvertToGlobal()
        {
            var transformation = Utils.GetProjectLocationTransform(FElem.Document);

            //Matrix
            XVec = transformation.OfVector(XVec);
            YVec = transformation.OfVector(YVec);
            ZVec = transformation.OfVector(ZVec);

            Origo = transformation.OfPoint(Origo);

            if (StartDiff != null)
            {
                StartDiff = transformation.OfVector(StartDiff);
            }
            else
            {
                StartDiff = new XYZ(0.0, 0.0, 0.0);
                StartDiff = transformation.OfVector(StartDiff);
            }

            if (EndDiff != null)
            {
                EndDiff = transformation.OfVector(EndDiff);
            }
            else
            {
                EndDiff = new XYZ(0.0, 0.0, 0.0);
                EndDiff = transformation.OfVector(EndDiff);
            }

            if (FCurves == null)
            {
                return;
            }
            
            // Transformed copies are made rather than editing the curves in place, and the list is
            // then replaced by the new one.
            var transformed = FCurves.Select(curve => curve.CreateTransformed(transformation)).ToList();

            FCurves.Clear();
            FCurves = transformed;
        }

        public override void WriteData(System.IO.BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            if (MappingResult == null)
            {
                throw new System.InvalidOperationException("Trying to Export an element without any mapping data present!");
            }

            // Brep mapping discards the curve data for this write: faces are gathered and FHasData
            // is cleared, and the flag stays false afterwards.
            if (MappingResult.ActiveType == SectionMappingType.Brep)
            {
                GetFaces();
                FHasData = false;
            }

            // The base fields come first in every layout.
            base.WriteData(writer, fileVersion, prefix);

            if (FHasData)
            {
                XVec.WriteXYZ(writer, prefix, "XVec");
                YVec.WriteXYZ(writer, prefix, "YVec");
                ZVec.WriteXYZ(writer, prefix, "ZVec");
                Origo.AsMeter().WriteXYZ(writer, prefix, "Origo[m]");  //Matrix
                FCurves.WriteToStream(writer, prefix + ".FCurves");
                StartDiff.AsMeter().WriteXYZ(writer, prefix, "StartDiff[m]");
                EndDiff.AsMeter().WriteXYZ(writer, prefix, "EndDiff[m]");

                //Statics Connections
                writer.WriteInt32(0, prefix, "fStartConnectivity.Xtype");
                // Each of the six components at the start and at the end is written as an int type
                // 0 and the same double value; nothing here is read from the element.
                writer.WriteDouble(100000000.0, prefix, "fStartConnectivity.Xvalue");
                writer.WriteInt32(0, prefix, "fStartConnectivity.Ytype");
                writer.WriteDouble(100000000.0, prefix, "fStartConnectivity.Yvalue");
                writer.WriteInt32(0, prefix, "fStartConnectivity.Ztype");
                writer.WriteDouble(100000000.0, prefix, "fStartConnectivity.Zvalue");
                writer.WriteInt32(0, prefix, "fStartConnectivity.XXtype");
                writer.WriteDouble(100000000.0, prefix, "fStartConnectivity.XXvalue");
                writer.WriteInt32(0, prefix, "fStartConnectivity.YYtype");
                writer.WriteDouble(100000000.0, prefix, "fStartConnectivity.YYvalue");
                writer.WriteInt32(0, prefix, "fStartConnectivity.ZZtype");
                writer.WriteDouble(100000000.0, prefix, "fStartConnectivity.ZZvalue");

                writer.WriteInt32(0, prefix, "fEndConnectivity.Xtype");
                writer.WriteDouble(100000000.0, prefix, "fEndConnectivity.Xvalue");
                writer.WriteInt32(0, prefix, "fEndConnectivity.Ytype");
                writer.WriteDouble(100000000.0, prefix, "fEndConnectivity.Yvalue");
                writer.WriteInt32(0, prefix, "fEndConnectivity.Ztype");
                writer.WriteDouble(100000000.0, prefix, "fEndConnectivity.Zvalue");
                writer.WriteInt32(0, prefix, "fEndConnectivity.XXtype");
                writer.WriteDouble(100000000.0, prefix, "fEndConnectivity.XXvalue");
                writer.WriteInt32(0, prefix, "fEndConnectivity.YYtype");
                writer.WriteDouble(100000000.0, prefix, "fEndConnectivity.YYvalue");
                writer.WriteInt32(0, prefix, "fEndConnectivity.ZZtype");
                writer.WriteDouble(100000000.0, prefix, "fEndConnectivity.ZZvalue");

                //SectionType
                writer.WriteInt32((int)FSectionType, prefix, "FSectionType");
                // A flag comes before the profile curves, so a reader knows whether a curve list
                // follows.
                if (FProfile != null)
                {
                    writer.WriteBoolean(true, prefix, "FProfile");
                    var curves = new List<Curve>();
                    foreach (Curve crv in FProfile.Curves)
                    {
                        curves.Add(crv);
                    }
                    curves.WriteToStream(writer, prefix);
                }
                else
                {
                    writer.WriteBoolean(false, prefix, "FProfile");
                }

                // Mapping data follows the section shape, and then justification ends the curve
                // layout.
                MappingResult.WriteData(writer, fileVersion, prefix + ".SectionData");

                Justification.WriteData(writer, fileVersion, prefix + ".Justification");
            }
            else if (HasBrep)
            {
                // Brep layout: axes, origin in metres, face count, each face under an indexed
                // prefix, justification, then the curves or a zero count.
                XVec.WriteXYZ(writer, prefix, "Brep.XVec");
                YVec.WriteXYZ(writer, prefix, "Brep.YVec");
                ZVec.WriteXYZ(writer, prefix, "Brep.ZVec");
                Origo.AsMeter().WriteXYZ(writer, prefix, "Brep.Origo"); //Matrix

                //faceCount
                int faceCount = Faces.Count();
                writer.WriteInt32(faceCount, prefix, "faceCount");

                int faceIdx = 0;
                foreach (var rec in Faces)
                {
                    rec.WriteToStream(writer, fileVersion, $"{prefix}.Face[{faceIdx++}]");
                }

                Justification.WriteData(writer, fileVersion, prefix + ".Justification");

                // FCurves can still hold curves here when Brep mapping forced this branch.
                if (FCurves != null)
                {
                    FCurves.WriteToStream(writer, prefix + "FCurves");
                }
                else
                {
                    writer.WriteInt32(0, prefix);
                }
            }
            else
            {
                // With neither curves nor faces, only two zero ints follow the base fields.
                writer.WriteInt32(0, prefix);
                writer.WriteInt32(0, prefix);
            }
        }
    }
}
