// Stand-in for Autodesk Revit API: application services (Application: new documents, family templates, shared parameter files).
using Autodesk.Revit.DB;
namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>The session: documents saved in it stay in memory by path; the active UI document is the session's.</summary>
    public class Application
    {
        internal readonly Dictionary<string, Document> FDocuments = new Dictionary<string, Document>(StringComparer.OrdinalIgnoreCase);
        internal Autodesk.Revit.UI.UIDocument FActiveUIDocument;
        private int FProjectCount, FFamilyCount;

        public Autodesk.Revit.Creation.Application Create { get; } = new Autodesk.Revit.Creation.Application();
        public string DefaultProjectTemplate { get; set; } = "DefaultMetric.rte";
        public string SharedParametersFilename { get; set; } = "";

        /// <summary>No template is read: an empty project with the default types (see Document.NewProject).</summary>
        public Document NewProjectDocument(string templateFileName) => Document.NewProject(this, "Project" + ++FProjectCount);

        /// <summary>Reads the family template (format: FamilyFile in DB_Families.cs).</summary>
        public Document NewFamilyDocument(string templateFileName) => FamilyFile.Read(this, templateFileName, "Family" + ++FFamilyCount);

        /// <summary>
        /// Reads Revit's shared parameter text file (tab separated: "GROUP id name" and "PARAM guid name datatype
        /// datacategory groupid ..." lines); null when SharedParametersFilename names no file.
        /// </summary>
        public DefinitionFile OpenSharedParameterFile()
        {
            if (!File.Exists(SharedParametersFilename))
                return null;
            var file = new DefinitionFile();
            var groups = new Dictionary<string, DefinitionGroup>();
            foreach (var fields in File.ReadAllLines(SharedParametersFilename).Select(l => l.Split('\t')))
            {
                if (fields[0] == "GROUP")
                    file.Groups.FItems.Add(groups[fields[1]] = new DefinitionGroup(fields[2]));
                else if (fields[0] == "PARAM")
                    groups[fields[5]].Definitions.FItems.Add(new Definition(fields[2], DataType(fields[3])) { FGuid = new Guid(fields[1]) });
            }
            return file;
        }

        private static ForgeTypeId DataType(string dataType)
        {
            switch (dataType)
            {
                case "TEXT": return SpecTypeId.String.Text;
                case "INTEGER": return SpecTypeId.Int.Integer;
                case "YESNO": return SpecTypeId.Boolean.YesNo;
                case "LENGTH": return SpecTypeId.Length;
                case "NUMBER": return SpecTypeId.Number;
                case "MATERIAL": return null;
                default: return new ForgeTypeId(dataType);
            }
        }
    }
}
