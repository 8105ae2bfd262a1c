using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionMapping.Infrastructure.Attributes;
using RevitApiDLL.SectionMapping.Models.Enums;
using RevitApiDLL.SectionAnalysis.Models.Parameters;
using System;
using System.IO;

namespace RevitApiDLL.SectionMapping.Models
{
    /// <summary>
    /// Pure data container indicating that a section should be skipped during mapping.
    /// This could for example be a BREP element, or an element that doesn't
    /// need to be mapped because the correct section type already exists in the Revit project.
    /// </summary>
    public class BrepMappingData : IMappingData
    {
        /// <summary>
        /// Name of the section in the model
        /// </summary>
        public string RevitSectionName { get; }

        [Newtonsoft.Json.JsonIgnore]
        public bool IsValid => Validate();

        /// <summary>
        /// Also the JSON constructor. A null or blank name is accepted here and rejected only by
        /// IsValid or when written.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public BrepMappingData(string revitSectionName)
        {
            RevitSectionName = revitSectionName;
        }

        public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            if (!Validate())
            {
                throw new InvalidOperationException("Invalid SkipMappingData state.");
            }

            // Recognition type 3 marks a skipped or BREP section; only the name follows, with no
            // shape or parameters.
            writer.WriteInt32( 3, prefix, "RecognitionType");
            writer.WriteString(RevitSectionName, prefix, nameof(RevitSectionName));
        }

        private bool Validate()
        {
            if (string.IsNullOrWhiteSpace(RevitSectionName))
            {
                return false; // Must have a valid section name
            }

            return true;
        }
    }
}
