using RevitApiDLL.SectionAnalysis.Models.Parameters;
using RevitApiDLL.Resources;
using RevitApiDLL.SectionMapping.Infrastructure.Attributes;
using RevitApiDLL.SectionMapping.Services;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;

namespace RevitApiDLL.SectionMapping.Presentation.ViewModels
{
    /// <summary>
    /// ViewModel for displaying section parameters with localized display values.
    /// Provides a UI-friendly interface to Axis section parameters with appropriate formatting.
    /// </summary>
    public class SectionParameterViewModel
    {
        /// <summary>
        /// The underlying parameter being displayed.
        /// </summary>
        private readonly SectionParameter _parameter;
                
        public SectionParameterViewModel(SectionParameter parameter)
        {
            _parameter = parameter;
        }

        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        [LocalizedDisplayName(nameof(strings.SecMap_SecParamVM_ParamName))]
        public string Name => _parameter.Name;
                
        /// <summary>
        /// Gets the display value of the parameter with proper formatting.
        /// For section name parameters, returns the parameter name.
        /// For other parameters, returns formatted numeric value or "N/A" if the value is not valid.
        /// </summary>
        [LocalizedDisplayName(nameof(strings.SecMap_SecParamVM_Value))]
        public string Value
        {
            get
            {
                // For section-name parameters the name itself fills the value column, and Valid
                // and Value are not read.
                if (_parameter.IsSectionName)
                    return _parameter.Name;

                // Invalid parameters show the literal N/A, which is not localized. Valid values
                // are treated as millimeters and formatted without scaling.
                return _parameter.Valid ? UnitFormatter.MillimetersToMillimetersString(_parameter.Value) : "N/A";
            }
        }
        public SectionParameter GetParameter() => _parameter;
    }
}
