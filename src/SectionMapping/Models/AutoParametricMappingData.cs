using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionAnalysis.Models.Parameters;
using System;
using System.IO;

namespace RevitApiDLL.SectionMapping.Models
{
    /// <summary>
    /// Pure data container for section mapping data.
    /// Contains only properties and basic data validation. 
    /// 
    /// Data for all mapping types are extracted from the same section analysis result, as these are all parametric objects.
    /// An imported object will have the same set of parameters.
    /// 
    /// By default, we consider the section as non-tapered, and the start parameters as reference values.
    /// If wed add a second parameter set for the end of an element, we consider it as tapered.
    /// </summary>
    public class AutoParametricMappingData : IMappingData
    {
        /// <summary>
        /// Name of the section in the model
        /// </summary>
        public string      RevitSectionName { get; }

        /// <summary>
        /// Shape of the extracted (the target) section
        /// </summary>
        public StructuralSectionShape  SectionShape { get; }

        /// <summary>
        /// Reference parameters for the section, used to extract parameter values from the section analysis result.
        /// If it is a tapered section, this is the parameter set for the start of the element
        /// </summary>
        public SectionParameters     StartParameters { get; }

        /// <summary>
        /// Flag to indicate whether the section is tapered or not
        /// </summary>
        public   bool  IsTapered { get; }

        /// <summary>
        /// If the section is tapered, makes sense to have a set of parameters for the end of the element
        /// </summary>
        public SectionParameters       EndParameters { get; }

        /// <summary>
        /// Computed on every read and kept out of JSON, so a stored flag can never disagree with
        /// the data.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool IsValid => Validate();

        /// <summary>
        /// Convenience constructor: a non-null endParameters makes the section tapered, so
        /// IsTapered and EndParameters cannot disagree here.
        /// </summary>
        public AutoParametricMappingData(
            string               revitSectionName,
            StructuralSectionShape sectionShape,
            SectionParameters     startParameters,
            SectionParameters      endParameters = null)
        {
            RevitSectionName = revitSectionName;
            SectionShape     = sectionShape;
            StartParameters  = startParameters;

            IsTapered        = endParameters != null;
            EndParameters    = endParameters;
        }

        /// <summary>
        /// Used when loading JSON. IsTapered is taken as stored, not derived, so a stored true with
        /// null end parameters loads and is only caught by Validate.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public AutoParametricMappingData(
            string               revitSectionName,
            StructuralSectionShape sectionShape,
            SectionParameters      startParameters,
            bool                   isTapered,
            SectionParameters      endParameters)
        {
            RevitSectionName = revitSectionName;
            SectionShape     = sectionShape;
            StartParameters  = startParameters;

            IsTapered        = isTapered;
            EndParameters    = endParameters;
        }

        /// <summary>
        /// Field order is part of the binary format. The end-parameter block is present only when
        /// the tapered flag written just before it is true.
        /// </summary>
        public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            if (!Validate())
            {
                throw new InvalidOperationException( "Invalid AutoParametricMappingData state.");
            }

            // Recognition type 0 marks an automatic parametric record; the library and BREP
            // records write 1 and 3 here.
            writer.WriteInt32(0, prefix, "RecognitionType");
            writer.WriteString(RevitSectionName, prefix, nameof(RevitSectionName));
            writer.WriteInt32((int)SectionShape, prefix, "SectionType");
            writer.WriteBoolean(IsTapered, prefix, "Tapered");

            StartParameters.WriteData(writer, fileVersion, prefix + ".FileAnalysisResultStart");

            if (IsTapered)
            {
                EndParameters.WriteData(writer, fileVersion,	prefix + ".FileAnalysisResultEnd");
            }
        }

        private bool Validate()
        {
            // Compared to 0 as well as NotDefined, so a default-initialised shape is also
            // rejected.
            if (SectionShape == StructuralSectionShape.NotDefined || SectionShape == 0)
            {
                return false; // Invalid section shape
            }

            if (StartParameters == null)
            {
                return false; // Must have start values
            }

            if (IsTapered && EndParameters == null)
            {
                return false; // Tapered sections must have end values
            }

            return true;
        }
    }
}
