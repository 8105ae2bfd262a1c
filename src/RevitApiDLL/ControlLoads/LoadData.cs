/*
 * Base for exported load objects: sets the element, unique id and level from the Revit element,
 * and prefixes the stream with the load type before the shared export fields.
 */
namespace RevitApiDLL
{
    using Autodesk.Revit.DB;

    public abstract class LoadData : ExportData
    {
        /// <summary>
        /// Subclasses assign this in their constructors; it is written before everything else.
        /// </summary>
        protected LoadType LType;

        protected LoadData(Element load, ExportToAxis exportObj)
            : base(exportObj)
        {
            FElem = load;
            FId = FElem.UniqueId;
            FHasData = false;

            if (FElem.Category != null)
            {
                Category = (BuiltInCategory)FElem.Category.Id.Value;
            }

            LevelId = load.LevelId;
        }

        public override void WriteData(System.IO.BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            writer.WriteInt32((int)LType, prefix, "LType");
            base.WriteData(writer, fileVersion, prefix);
        }
    }
}
