/*
 * Captures the fields shared by structural loads, registers the load with its named load case and
 * serializes it. The constructor reads the host, case, category, nature, work plane, orientation
 * and location from the Revit load. It then looks up the case on the shared export object and
 * appends itself to that case's action list. Subclasses set the action type and append their own
 * converted vectors after these fields in the stream.
 */
namespace RevitApiDLL
{
    using System.IO;

    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;

    //Base class for loads
    public class LoadAction : LoadData
    {
        /// <summary>
        /// Set by subclasses after this constructor has run; written first, ahead of the base
        /// LoadData fields.
        /// </summary>
        public ActionType AType;
        public string LoadCaseId;
        public string LoadCategory;
        public string LoadNatureName;
        public ElementId WorksOnElement;
        public ElementId WorkPlaneId;
        /// <summary>
        /// Resolved from WorkPlaneId in the constructor; when the id is not a sketch plane this is
        /// null, and WriteData writes only a false flag for it.
        /// </summary>
        private readonly SketchPlane _workPlane;
        public LoadOrientTo Orientation;
        public Location Location;

        /// <summary>
        /// Set only by AddToLoadCase, when this action has been appended to a case's list.
        /// </summary>
        public bool PartOfLoadCase;

        public LoadAction(Element load, ExportToAxis exportObj)
            : base(load, exportObj)
        {
            LType = LoadType.eltAction;
            if (load != null)
            {
                WorksOnElement = (load as LoadBase).HostElementId;
                LoadCaseId = (load as LoadBase).LoadCaseName;
                LoadCategory = (load as LoadBase).LoadCategoryName;
                LoadNatureName = (load as LoadBase).LoadNatureName;
                WorkPlaneId = (load as LoadBase).WorkPlaneId;
                _workPlane = FElem.Document.GetElement(WorkPlaneId) as SketchPlane;
                Orientation = (load as LoadBase).OrientTo;
                Location = (load as LoadBase).Location;
                FHasData = true;
            }
            // Runs after LoadCaseId is read, because the case is looked up by that name.
            AddToLoadCase();
        }

        private void AddToLoadCase()
        {
            LoadCase loadCase = null;
            var index = ExportObj.IndexOfLoadCaseName(LoadCaseId, ref loadCase);

            // An index of -1 means no case has that name; the Contains check stops the same action
            // from being listed twice.
            if (index == -1 || loadCase.Actions.Contains(this))
                return;

            loadCase.Actions.Add(this);
            PartOfLoadCase = true;
        }

        /// <summary>
        /// Picks a unit conversion from the action type and from whether v is a force component
        /// (true) or a moment component (false); combinations without a branch throw
        /// RevitAxisExportException.
        /// </summary>
        protected double ConvertValue(double v, ActionType type, bool force)
        {
            switch (type)
            {
                case ActionType.eatPoint:
                    return force ? MathUtils.ConvFeetToMetres(v) : MathUtils.ConvsquareFeetTosquareMetres(v);
                case ActionType.eatLine:
                    return force ? v : MathUtils.ConvFeetToMetres(v);
                case ActionType.eatArea:
                    if (force)
                    {
                        return MathUtils.ConvMToFoot(v);
                    }
                    throw new RevitAxisExportException("Unhandled load type");
                default:
                    throw new RevitAxisExportException("Unhandled load type");
            }
        }
        protected XYZ ConvertValue(XYZ v, ActionType type, bool force)
        {
            return new XYZ(this.ConvertValue(v.X, type, force),
                this.ConvertValue(v.Y, type, force),
                this.ConvertValue(v.Z, type, force));
        }

        /// <summary>
        /// The field order here is the stream layout: the action type comes before LType and the
        /// base fields, and the work plane block is a flag followed by its name and plane vectors
        /// only when a plane exists.
        /// </summary>
        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            writer.WriteInt32((int)AType, prefix, "AType");
            base.WriteData(writer, fileVersion, prefix);
            
            writer.WriteString(LoadCaseId, prefix, "LoadCaseId");
            writer.WriteString(LoadCategory, prefix, "LoadCategory");
            writer.WriteString(LoadNatureName, prefix, "LoadNatureName");
            writer.WriteString($"{WorksOnElement}", prefix, "WorksOnElement");
            writer.WriteString($"{WorkPlaneId}", prefix, "WorkPlaneId");
           
            if (_workPlane != null)
            {
                writer.WriteBoolean(true, prefix, "workPlane");
                writer.WriteString(_workPlane.Name, prefix, "_workPlane.Name");
                var plane = _workPlane.GetPlane();
                plane.Origin.AsMeter().WriteXYZ(writer, prefix, "workPlane.Origin");
                plane.Normal.WriteXYZ(writer, prefix, "workPlane.Normal");
                plane.XVec.WriteXYZ(writer, prefix, "workPlane.XVec");
                plane.YVec.WriteXYZ(writer, prefix, "workPlane.YVec");
            }
            else
            {
                writer.WriteBoolean(false, prefix, "workPlane");
            }
            writer.WriteInt32((int)Orientation, prefix, "Orientation");

            Location.WriteToStream(writer, fileVersion, FElem.Document, prefix);
            writer.WriteBoolean(PartOfLoadCase, prefix, "PartOfLoadCase");
        }
    }
}
