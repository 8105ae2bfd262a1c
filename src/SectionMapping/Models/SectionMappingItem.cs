using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionMapping.Models.Enums;

namespace RevitApiDLL.SectionMapping.Models
{
    /// <summary>
    /// UI model for section mapping. 
    /// Contains the original analysis result, the user preferences about the section mapping and properties for UI.
    /// </summary>
    public class SectionMappingItem
    {
        /// <summary>Original analysis result, source of truth for the mapping</summary>
        private readonly ISectionAnalysisResult _analysisResult;

        /// <summary>Section mapping result, contains reference to the data and the mapping type.
        /// If not provided to the constructor, will be initialized to default (no mapping), good for new mappings.
        /// </summary> 
        private SectionMappingResult _mappingResult = new();

        /// <summary>Original analysis result, that can't be modified</summary>
        public ISectionAnalysisResult AnalysisResult => _analysisResult;

        /// <summary>
        /// Section mapping result, that can be modified: the reference to the actual data, and the mapping type (auto parametric, manual parametric, library, BREP)
        /// </summary>
        public SectionMappingResult MappingResult => _mappingResult;

        /// <summary>
        /// Not serialized; it is read from the analysis result every time.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string RevitSectionName => AnalysisResult.RevitSectionName;

        [Newtonsoft.Json.JsonIgnore]
        public bool IsValid => MappingResult.IsValid;

        [Newtonsoft.Json.JsonIgnore]
        public SectionMappingType ActiveSectionMappingType => MappingResult.ActiveType;

        /// <summary>
        /// JSON path: a null stored mapping result becomes an empty one, so MappingResult is not
        /// null after loading.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public SectionMappingItem(ISectionAnalysisResult analysisResult, SectionMappingResult mappingResult)
        {
            _analysisResult = analysisResult;
            _mappingResult = mappingResult ?? new SectionMappingResult();
        }

        /// <summary>Constructor, to use when creating a new SectionMappingItem from a fresh analysis result, without any existing mapping preferences.</summary>
        public SectionMappingItem(ISectionAnalysisResult analysisResult)
        {
            // The field initialiser has already set an empty mapping result, so a new item starts
            // unmapped and invalid.
            _analysisResult = analysisResult;
        }

        /// <summary>
        /// Replaces the result outright. Passing null leaves MappingResult null, and IsValid and
        /// ActiveSectionMappingType then throw on access.
        /// </summary>
        public void RestoreMappingResultPreferences(SectionMappingResult savedResult)
        {
            // No additional checks here, as this is a loaded default object anyway.
            _mappingResult = savedResult;
        }
    }
}
