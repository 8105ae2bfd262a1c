/*
 * Keeps one slot for each mapping kind (auto parametric, manual parametric, library, skip/BREP)
 * together with ActiveType, which selects the slot that IsValid and WriteData use. Update fills
 * the matching slot and makes it active. ActivateMappingType only switches the selection, so
 * earlier data in other slots is kept and comes back when its type is activated again. With no
 * active slot, or an empty one, IsValid is false and WriteData throws.
 */
using RevitApiDLL.SectionAnalysis.Models.Parameters;
using RevitApiDLL.SectionMapping.Models.Enums;
using System;
using System.IO;

namespace RevitApiDLL.SectionMapping.Models
{
    /// <summary>
    /// Result container for section mapping stores all possible mapping variants and which one is currently selected
    /// </summary>
    public class SectionMappingResult
    {
        public AutoParametricMappingData   AutoParametricData { get; private set; } = null;
        public ManualParametricMappingData ManualParametricData { get; private set; } = null;
        public LibraryMappingData          LibraryData { get; private set; } = null;
        public BrepMappingData             SkipData { get; private set; } = null;

        public SectionMappingType ActiveType { get; private set; } = SectionMappingType.None;

        /// <summary>
        /// IsValid is false when ActiveType is None or when the selected slot is still null.
        /// Otherwise the data object's own validation decides.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool IsValid => ActiveMappingData?.IsValid ?? false;

        [Newtonsoft.Json.JsonIgnore]
        private IMappingData ActiveMappingData
        {
            get
            {
                // Maps ActiveType to its slot. None, or any value not listed here, gives null.
                return ActiveType switch
                {
                    SectionMappingType.AutomaticParametricMapping => (AutoParametricData),
                    SectionMappingType.ManualParametricMapping    => (ManualParametricData),
                    SectionMappingType.FromAxisSectionLibrary     => (LibraryData),
                    SectionMappingType.Brep                       => (SkipData),

                    _ => null
                };
            }
        }

        /// <summary>
        /// Starts with no mapping: ActiveType is None and every slot is null.
        /// </summary>
        public SectionMappingResult() { }

        /// <summary>
        /// Restores every slot, including inactive ones, so data from variants the user left still
        /// survives a save and reload.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public SectionMappingResult(
            SectionMappingType activeType,
            AutoParametricMappingData autoParametricData,
            ManualParametricMappingData manualParametricData,
            LibraryMappingData libraryData,
            BrepMappingData skipData)
        {
            ActiveType = activeType;
            AutoParametricData = autoParametricData;
            ManualParametricData = manualParametricData;
            LibraryData = libraryData;
            SkipData = skipData;
        }


        public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
        {
            // Each data class's WriteData validates again and throws if the data is invalid.
            // Invalid data therefore never reaches the writer.
            if (ActiveMappingData != null && IsValid)
            {
                ActiveMappingData.WriteData(writer, fileVersion, prefix);
            }
            else
            {
                throw new InvalidOperationException("Trying to export invalid or not mapped element!");
            }
        }

        /// <summary>Updates the mapping data for the specified type. Also sets the active mapping type to the data's type.</summary>
        public void Update(IMappingData data)
        {
            // A null argument throws before any slot or ActiveType changes.
            ArgumentNullException.ThrowIfNull(data);

            switch (data)
            {
                case AutoParametricMappingData autoData:
                    AutoParametricData = autoData;
                    ActiveType = SectionMappingType.AutomaticParametricMapping;
                    break;

                case ManualParametricMappingData manualData:
                    ManualParametricData = manualData;
                    ActiveType = SectionMappingType.ManualParametricMapping;
                    break;

                case LibraryMappingData libraryData:
                    LibraryData = libraryData;
                    ActiveType = SectionMappingType.FromAxisSectionLibrary;
                    break;

                case BrepMappingData brepData:
                    SkipData = brepData;
                    ActiveType = SectionMappingType.Brep;
                    break;

                // Any other IMappingData implementation throws here, leaving both the slots and
                // ActiveType unchanged.
                default:
                    throw new ArgumentException("Unknown mapping data type: " + data.GetType().Name);
            }
        }

        /// <summary>Sets the active mapping type. Does not update the mapping data itself.</summary>
        public void ActivateMappingType(SectionMappingType type)
        {
            // The data is not checked. For example, activating FromAxisSectionLibrary while
            // LibraryData is null makes IsValid false, and WriteData then throws.
            ActiveType = type;
        }
    }
}
