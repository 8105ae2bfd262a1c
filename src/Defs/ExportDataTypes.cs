/*
 * Builds support records for point, line and area supports from Revit elements and writes them to
 * a binary export stream. Each constructor reads the element's geometry when the record is
 * created, and WriteData later writes it out. Every record writes the support type and owner id
 * first, then the base ExportData fields, then its own fields, so a reader must follow that order.
 * Point coordinates go through the project location transform and are converted with AsMeter. A
 * linear support takes its curve from an associated analytical member, or else from a wall found
 * through its ContFootingWrapper.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace RevitApiDLL
{
    /// <summary>
    /// Pairs a footing with its owner id and a wall. The wall may be null, and LinearSupportData
    /// fills it in when it finds a dependent wall.
    /// </summary>
    public class ContFootingWrapper
    {
        public string OwnerId;
        public Wall FWall;
        public Element Footing;

        public ContFootingWrapper(string ownerId, Wall wall, Element footing)
        {
            OwnerId = ownerId;
            FWall = wall;
            Footing = footing;
        }
    }

    public abstract class SupportData : ExportData
    {
        protected string FOwnerId;
        protected ESupportType Ftype;

        protected SupportData(Element elem, string ownerid, ExportToAxis exportObj)
        : base(exportObj)
        {
            FElem = elem;
            FId = FElem.UniqueId;
            FOwnerId = ownerid;
            FHasData = false;
            Category = (BuiltInCategory)FElem.Category.Id.Value;
            LevelId = FElem.LevelId;
        }

        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            // Type and owner id come before the base fields, and subclasses append their fields
            // after base.WriteData.
            writer.WriteInt32((int)Ftype, prefix, "Ftype");
            writer.WriteString(FOwnerId, prefix, "FOwnerId");
            base.WriteData(writer, fileVersion, prefix);
        }
    }

    public class NodalSupportData : SupportData
    {
        public XYZ FPoint;
        public BoundingBoxXYZ FBoundingBox;
        public bool HasSubComponents;
        public bool IsSubComponent;

        public NodalSupportData(Element elem, string id, ExportToAxis exportObj) : base(elem, id, exportObj)
        {
            /// extracting attributes
            Ftype = ESupportType.estNodal;
            FamilyInstance fi = elem as FamilyInstance;

            // Converts internal coordinates to project-located ones. FPoint stays null unless the
            // element is a family instance with a point location.
            Transform trans = elem.Document.GetProjectLocationTransform();

            if (fi != null)
            {
                if (fi.Location is LocationPoint loc)
                {
                    FPoint = trans.OfPoint(loc.Point).AsMeter();
                }
            }

            Document doc = ExportObj.ActiveDocument.Document;
            // Uses the active view of ExportObj's document, not necessarily elem.Document. The box
            // can be null, and WriteData handles that case.
            FBoundingBox = elem.get_BoundingBox(doc.ActiveView);

            /// handling sub-components and let the main element export them
            if (fi is not null && fi.SuperComponent is null)
            {
                System.Collections.Generic.ICollection<ElementId> subComponentIds = fi.GetSubComponentIds();
                if (subComponentIds.Count != 0)
                {
                    HasSubComponents = true;
                }
            }
            else
            {
                // Reached both for nested family instances and for elements that are not family
                // instances.
                IsSubComponent = true;
            }
        }

        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);
            writer.WriteXYZ(FPoint, prefix, "FPoint");
            writer.WriteBoolean(HasSubComponents, prefix, "HasSubComponents");
            writer.WriteBoolean(IsSubComponent, prefix, "IsSubComponent");

            // A boolean flag comes before the box, and nothing follows when it is false. Min, Max
            // and origin are transformed as points and converted to meters. The basis vectors are
            // only rotated and are not scaled.
            if (FBoundingBox != null)
            {
                writer.WriteBoolean(true, prefix, "FBoundingBox");
                Transform trans = FElem.Document.GetProjectLocationTransform();
                writer.WriteXYZ(trans.OfPoint(FBoundingBox.Min).AsMeter(), prefix, "wMin");
                writer.WriteXYZ(trans.OfPoint(FBoundingBox.Max).AsMeter(), prefix, "wMax");
                writer.WriteXYZ(trans.OfVector(FBoundingBox.Transform.BasisX), prefix, "xVec");
                writer.WriteXYZ(trans.OfVector(FBoundingBox.Transform.BasisY), prefix, "yVec");
                writer.WriteXYZ(trans.OfVector(FBoundingBox.Transform.BasisZ), prefix, "zVec");
                writer.WriteXYZ(trans.OfPoint(FBoundingBox.Transform.Origin).AsMeter(), prefix, "origo");
            }
            else
            {
                writer.WriteBoolean(false, prefix, "FBoundingBox");
            }
        }
    }

	public class LinearSupportData : SupportData
	{
		public IList<Curve> FCurves;
		public Wall FWall;

		public LinearSupportData(ContFootingWrapper wrapper, ExportToAxis exportObj)
		: base(wrapper.Footing, wrapper.OwnerId, exportObj)
		{
			Ftype = ESupportType.estLinear;
			var doc = wrapper.Footing.Document;
			// The analytical association is tried first, and its curve is used only when the
			// associated element is an AnalyticalMember.
			var itm = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(doc).GetAssociatedElementId(wrapper.Footing.Id);
			if (itm != null)
			{
				var anMember = doc.GetElement(itm) as AnalyticalMember;
				if (anMember != null)
				{
					FCurves = new List<Curve> { anMember.GetCurve() };
				}
			}
			if (FCurves == null)
			{
				if (wrapper.FWall == null)
				{
					// Falls back to the footing's first dependent Wall and stores it on the
					// wrapper, so the caller's wrapper sees it afterwards.
					var filter = new ElementClassFilter(typeof(Wall));
					var wallId = wrapper.Footing.GetDependentElements(filter).FirstOrDefault();
					var fw = wallId != null ? doc.GetElement(wallId) as Wall : null;

					if (fw != null)
					{
						wrapper.FWall = fw;
					}
				}
				if (wrapper.FWall != null)
				{
					FCurves = new List<Curve> { (wrapper.FWall.Location as LocationCurve).Curve };
				}
			}
		}

		public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
		{
			base.WriteData(writer, fileVersion, prefix);
			// FCurves may still be null here when neither an analytical member nor a wall was
			// found.
			RevitCurveExtension.WriteToStream(FCurves, writer, prefix + ".FCurves");
		}
	}

	/// <summary>
	/// Sets only the support type and adds no fields beyond SupportData.
	/// </summary>
	public class AreaSupportData : SupportData
	{
		public AreaSupportData(Element elem, string id, ExportToAxis exportObj)
			:base(elem, id, exportObj)
		{
			Ftype = ESupportType.estSurface;
		}
	}
}
