/*
 * Represents a Revit load combination and resolves each of its components to the index of an
 * exported load case. The constructor copies the name, type and state as enum strings and then
 * collects the components, flagging every matched case as part of a combination. WriteData writes
 * the header, then the usage entries, then the index and factor pairs.
 */
namespace RevitApiDLL
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;

    public class LoadCombination : LoadData
    {
        /// <summary>
        /// Count of usage entries; WriteData writes this many fixed strings after it.
        /// </summary>
        public int UsageNumber;
        public string Name = "";
        public string CombinationState = "";
        public string CombinationType = "";
        public List<LoadCombElement> CombItems = new List<LoadCombElement>();

        public LoadCombination(Element loadcombination, ExportToAxis exportObj)
            : base(loadcombination, exportObj)
        {
            LType = LoadType.eltLoadCombination;

            if (FElem is Autodesk.Revit.DB.Structure.LoadCombination loadcombination1)
            {
                Name = loadcombination1.Name;
                CombinationType = loadcombination1.Type.ToString();
                CombinationState = loadcombination1.State.ToString();
            }

            CollectLoadCases();
        }

        private void CollectLoadCases()
        {
            if (FElem is not Autodesk.Revit.DB.Structure.LoadCombination loadcombination1)
                return;
            
            var components = loadcombination1.GetComponents();
            foreach (var comp in components)
            {
                LoadCase loadCase = null;
                // The returned index, not a Revit id, is stored, so it refers to the export
                // object's ordering of load cases.
                var caseIndex = ExportObj.IndexOfLoadCase(comp.LoadCaseOrCombinationId, ref loadCase);
                // Components whose id matches no exported load case are dropped; for example,
                // factors 1.35 and 1.5 where only the first component resolves yield a single
                // item.
                if (caseIndex == -1)
                    continue;
                
                loadCase.PartOfCombination = true;
                var combElem = new LoadCombElement(caseIndex, comp.Factor);

                CombItems.Add(combElem);
            }
        }

        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);

            writer.WriteString(Name, prefix, "Name");
            writer.WriteString(CombinationState, prefix, "CombinationState");
            writer.WriteString(CombinationType, prefix, "CombinationType");

            writer.WriteInt32(UsageNumber, prefix, "UsageNumber");

            for (var usageIdx = 0; usageIdx < UsageNumber; usageIdx++)
            {
                writer.WriteString("Not avaliable", prefix, $"ws[{usageIdx}]");
            }

            var combiItemCount = CombItems.Count();
            writer.WriteInt32(combiItemCount, prefix, "combItemsCount");
            for (var usageIdx = 0; combiItemCount > usageIdx; usageIdx++)
            {
                var combiItem = CombItems[usageIdx];
                var filter = prefix + $"CombItems[{usageIdx}]";

                // Each item is written as an int index followed by a double factor.
                writer.WriteInt32(combiItem.LoadCaseId, filter, "LoadCaseId");
                writer.WriteDouble(combiItem.Factor, filter, "Factor");
            }
        }
    }
}
