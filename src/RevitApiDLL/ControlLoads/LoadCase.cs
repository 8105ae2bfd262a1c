/*
 * Holds a Revit load case with its name, category and nature, plus the actions that attach
 * themselves to it. Actions fill the list through their own constructors, and combinations set
 * PartOfCombination, so both are built after this case is known to the export object. WriteData
 * emits the case header, followed by each action nested under an indexed prefix.
 */
namespace RevitApiDLL
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;

    public class LoadCase : LoadData
    {
        public LoadNature Nature;
        public string LoadCategory;
        public List<LoadAction> Actions = new();

        public string Name;
        public bool PartOfCombination;

        public LoadCase(Element loadcase, ExportToAxis exportObj)
            : base(loadcase, exportObj)
        {
            LType = LoadType.eltLoadCase;

            // Elements that are not Revit load cases keep FHasData false and a null Name.
            if (loadcase is not Autodesk.Revit.DB.Structure.LoadCase loadcase1)
                return;
            
            Name = loadcase.Name;
            var categoryId = loadcase1.SubcategoryId;
            if (categoryId != null)
            {
                LoadCategory = GetCategoryName(categoryId, ExportObj.LoadCaseCategories);
            }

            var loadCaseNatureId = loadcase1.NatureId;
            if (loadCaseNatureId != null)
            {
                Nature = FElem.Document.GetElement(loadCaseNatureId) as LoadNature;
            }

            FHasData = true;
        }

        /// <summary>
        /// Returns the name of the first category whose Id equals the given one, or an empty string
        /// when none matches.
        /// </summary>
        private static String GetCategoryName(ElementId loadCaseCategoryId, IEnumerable<Category> loadCaseCategories)
        {
            var retValue = "";

            foreach (var cat in loadCaseCategories.Where(cat => cat.Id.Equals(loadCaseCategoryId)))
            {
                retValue = cat.Name;

                break;
            }

            return retValue;
        }

        public override void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            base.WriteData(writer, fileVersion, prefix);

            writer.WriteString(Name, prefix, "Name");
            writer.WriteBoolean(PartOfCombination, prefix, "PartOfCombination");
            // A missing nature is written as fixed text instead of a name.
            writer.WriteString(Nature != null ? Nature.Name : "Unknown nature", prefix, "Nature.Name");
            writer.WriteString(LoadCategory, prefix, "LoadCategory");

            var actionCount = Actions.Count();
            writer.WriteInt32(actionCount, prefix, "actionCount");
            for (var actionIdx = 0; actionCount > actionIdx; actionIdx++)
            {
                Actions[actionIdx].WriteData(writer, fileVersion, $"{prefix}.Action[{actionIdx}]");
            }
        }
    }
}
