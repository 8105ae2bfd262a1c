using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionMapping.Infrastructure.Attributes;
using RevitApiDLL.SectionMapping.Models.Enums;
using RevitApiDLL.SectionAnalysis.Models.Parameters;
using System;
using System.IO;

namespace RevitApiDLL.SectionMapping.Models
{
    /// <summary>
    /// Pure data container for library mapping data.
    /// Contains only the properties needed to specify a mapping using the AXIS-VM section library.
    /// Also contains so called "AxisSectionNameStart" and "AxisSectionNameEnd" parameter values needed to export the mapping data.
    /// </summary>
    public class LibraryMappingData : IMappingData
    {
        /// <summary>
        /// Name of the section in the model
        /// </summary>
        public string RevitSectionName { get; }

        /// <summary>
        /// Name of the table file in the AXIS-VM library
        /// </summary>
        public string  TableFileName { get; }

        /// <summary>
        /// Name of the section in the AXIS-VM library
        /// </summary>
        public string  SectionNameStart { get; }

        /// <summary>
        /// Name of the section in the AXIS-VM library for the end of a tapered section
        /// </summary>
        public string  SectionNameEnd { get; }

        /// <summary>
        /// Flag to indicate whether the section is tapered or not
        /// </summary>
        public bool IsTapered { get; }

        [Newtonsoft.Json.JsonIgnore]
        public bool IsValid => Validate();

        public LibraryMappingData(
            string revitSectionName,
            string tableFileName, string sectionNameStart,
            string sectionNameEnd)
        {
            RevitSectionName = revitSectionName;

            TableFileName = tableFileName;
            SectionNameStart = sectionNameStart;
            SectionNameEnd = sectionNameEnd;
            // Derived by ordinal string comparison: equal names give a uniform section, while
            // names differing only in case count as tapered. A null end name with a set start name
            // counts as tapered and then fails Validate.
            IsTapered = sectionNameEnd != sectionNameStart;
        }

        /// <summary>
        /// Used when loading JSON, with IsTapered taken as stored. Validate rejects a non-tapered
        /// record whose names differ, but accepts a tapered flag with equal names.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public LibraryMappingData(
            string revitSectionName,
            string tableFileName, string sectionNameStart,
            string sectionNameEnd, bool isTapered)
        {
            RevitSectionName = revitSectionName;
            TableFileName = tableFileName;
            SectionNameStart = sectionNameStart;
            SectionNameEnd = sectionNameEnd;
            IsTapered = isTapered;
        }

        public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            if (!Validate())
            {
                throw new InvalidOperationException("Invalid LibraryMappingData state.");
            }

            // Recognition type 1 marks a library record. AxisType is always 0, and the table file
            // name goes under the AxisSubType key.
            writer.WriteInt32(1, prefix, "RecognitionType");
            writer.WriteString(RevitSectionName, prefix, nameof(RevitSectionName));
            writer.WriteBoolean(IsTapered, prefix,	"Tapered");
            writer.WriteInt32(0, prefix, "AxisType");
            writer.WriteString(TableFileName, prefix, "AxisSubType");
            writer.WriteString(SectionNameStart, prefix, "AxisSectionNameStart");
            // The end name is written even for uniform sections, where Validate guarantees it
            // equals the start name.
            writer.WriteString(SectionNameEnd, prefix, "AxisSectionNameEnd");
        }

        private bool Validate()
        {
            if (string.IsNullOrWhiteSpace(TableFileName))
            {
                return false; // Must specify a library file
            }
   
            if (string.IsNullOrWhiteSpace(SectionNameStart))
            {
                return false; // Must specify a section name
            }

            if (string.IsNullOrWhiteSpace(SectionNameEnd))
            {
                return false; // Must specify a section name
            }

            if (!IsTapered && SectionNameStart != SectionNameEnd)
            {
                return false; // For non-tapered sections, start and end names must match
            }

            return true;
        }
    }
}
