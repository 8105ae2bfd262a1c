using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionAnalysis.Models.Parameters;
using RevitApiDLL.SectionAnalysis.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RevitApiDLL.SectionMapping.Models
{
    /// <summary>Pure data container for manual parametric mapping data, including parameter assignments.</summary>
    public class ManualParametricMappingData : IMappingData
    {
        /// <summary>Name of the section in the model</summary>
        public string RevitSectionName { get; }

        /// <summary>Shape of the extracted (the target) section</summary>
        public StructuralSectionShape SectionShape { get; }

        /// <summary>Reference parameters for the section</summary>
        public SectionParameters StartParameters { get; }

        /// <summary>Flag to indicate whether the section is tapered or not</summary>
        public bool IsTapered { get; }

        /// <summary>Parameter set for the end of the element, if tapered</summary>
        public SectionParameters EndParameters { get; }

        /// <summary>User's parameter assignments for the section</summary>
        public List<AxisParameterAssignment> Assignments { get; }

        /// <summary>
        /// IsValid is re-evaluated on every read. JsonIgnore keeps it out of serialized data.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool IsValid => Validate();

        public ManualParametricMappingData(
			string revitSectionName,
            StructuralSectionShape sectionShape,
            SectionParameters startParameters,
            List<AxisParameterAssignment> assignments,
            SectionParameters endParameters = null)
        {
            RevitSectionName = revitSectionName;
            SectionShape = sectionShape;
            StartParameters = startParameters;
            Assignments = assignments;
            // In this constructor, tapering follows from whether an end set is given.
            IsTapered = endParameters != null;
            EndParameters = endParameters;
        }

        /// <summary>
        /// Deserialization restores IsTapered as stored, even when EndParameters is missing.
        /// Validate rejects that combination.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public ManualParametricMappingData(
			string revitSectionName,
            StructuralSectionShape sectionShape,
            SectionParameters startParameters,
            List<AxisParameterAssignment> assignments,
            bool isTapered,
            SectionParameters endParameters)
        {
            RevitSectionName = revitSectionName;
            SectionShape = sectionShape;
            StartParameters = startParameters;
            Assignments = assignments;
            IsTapered = isTapered;
            EndParameters = endParameters;
        }

        public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            // Validate guarantees that every assigned name exists in StartParameters. The position
            // lookup in OrderAssignmentsBySourcePosition would throw without that.
            if (!Validate())
            {
                throw new InvalidOperationException("Invalid ManualParametricMappingData state.");
            }

            List<AxisParameterAssignment> orderedAssignments = OrderAssignmentsBySourcePosition();

            // In the written start set, only the assigned dimensions remain Valid.
            var startParams = StartParameters.WithSelectedDimensions(orderedAssignments.Select(a => a.RevitParameterName));

            // The field order below is the binary record layout. The end set is written only when
            // Tapered is true.
            writer.WriteInt32(2, prefix, "RecognitionType");
            writer.WriteString(RevitSectionName, prefix, nameof(RevitSectionName));
            writer.WriteInt32((int)SectionShape, prefix, "SectionType");
            writer.WriteBoolean(IsTapered, prefix, "Tapered");

            startParams.WriteData(writer, fileVersion, prefix + ".FileAnalysisResultStart");
            if (IsTapered)
            {
                // The end set uses the same selection as the start set.
                EndParameters.WithSelectedDimensions(orderedAssignments.Select(a => a.RevitParameterName)).WriteData(writer, fileVersion, prefix + ".FileAnalysisResultEnd");
            }

            // ParamNamesOrdered: emitted in source order.
            writer.WriteInt32(orderedAssignments.Count, prefix, "ParamNamesOrdered.Count");
            for (int i = 0; i < orderedAssignments.Count; ++i)
            {
                // Index is the position after sorting. Example: assignments on Parameters[3] and
                // Parameters[1] get Index 0 for [1] and Index 1 for [3].
                var item = new ParamNameOrderRec { Name = orderedAssignments[i].AxisParameterName, Index = i };
                item.WriteData(writer, fileVersion, prefix + $"OrderBy[{i}]");
            }
        }

        /// <summary>
        /// Reorders the assignments by the source position of the parameter they assign
        /// (a position in Parameters, excluding the section name).
        /// </summary>
        private List<AxisParameterAssignment> OrderAssignmentsBySourcePosition()
        {
            var position = new Dictionary<string, int>(StringComparer.Ordinal);
            for (int i = 0; i < StartParameters.Parameters.Count; ++i)
            {
                var p = StartParameters.Parameters[i];
                if (!p.IsSectionName)
				{
					// Positions count the section-name slot, so the first dimension is at 1. Only
					// relative order matters here, and on a repeated name the later position wins.
					position[p.Name] = i;
				}
			}

			return Assignments.OrderBy( a => position[ a.RevitParameterName ] ).ToList();
        }

        private bool Validate()
        {
            if (SectionShape == StructuralSectionShape.NotDefined || SectionShape == 0)
            {
                return false; // Invalid section shape
            }

            if (StartParameters == null)
            {
                return false; // Must have start values
            }

            if (Assignments == null || Assignments.Count == 0)
            {
                return false; // Must have at least one assignment
            }

            if (IsTapered && EndParameters == null)
            {
                return false; // Tapered sections must have end values
            }

            var assignedRevitNames = Assignments.Select(a => a.RevitParameterName).ToList();

            // Each assignment must name a concrete Revit parameter.
            if (assignedRevitNames.Any(string.IsNullOrEmpty))
            {
                return false;
            }

            // No two axis parameters may be assigned to the same Revit parameter.
            if (assignedRevitNames.Distinct(StringComparer.Ordinal).Count() != assignedRevitNames.Count)
            {
                return false;
            }

            // Every assigned parameter must exist in the start values.
            var availableRevitNames = StartParameters.Parameters
                .Where(p => !p.IsSectionName)
                .Select(p => p.Name)
                .ToHashSet(StringComparer.Ordinal);

            // Name comparison is ordinal, so it is case-sensitive.
            return assignedRevitNames.All(revitName => availableRevitNames.Contains(revitName));
        }
    }
}
