using System;
using System.Collections.Generic;
using System.ComponentModel;
using RevitApiDLL.Resources;
using RevitApiDLL.SectionMapping.Infrastructure.Attributes;
using RevitApiDLL.SectionMapping.Services;

namespace RevitApiDLL.SectionMapping.Presentation.ViewModels
{
    /// <summary>
    /// Represents a mapping between an axis section parameter (left column) and a revit parameter
    /// from a Revit structural section (right column). Used in the parameter mapping UI
    /// for displaying and editing parameter relationships.
    /// </summary>
    public class ParameterAssignmentViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The revit parameter name that is mapped to this Axis parameter.
        /// </summary>
        private string? _revitParameterName;

        /// <summary>
        /// Placeholder shown in the selector when no Revit parameter is mapped. Choosing it in the
        /// setter clears the mapping.
        /// </summary>
        public static string NotAssigned => strings.SecMap_AssignVM_NotAssigned;

        /// <summary>
        /// Holds all section parameters and their values 
        /// </summary>
        private readonly IReadOnlyDictionary<string, Double> _dimensionValues;

        /// <summary>
        /// Initializes a new instance of the ParameterAssignmentViewModel class.
        /// </summary>
        /// <param name="axisParameterName">The name of the Axis section parameter.</param>
        /// <param name="revitParameterName">
        /// The name of the mapped Revit parameter. If the parameter is not mapped to any Revit parameter,
        /// this should be empty.</param>                
        /// <param name="dimensionValues">
        /// Readonly dictionary for converting revit parameter names to their values.</param>                
        public ParameterAssignmentViewModel(string axisParameterName, string revitParameterName, IReadOnlyDictionary<string, Double> dimensionValues)
        {
            AxisParameterName = axisParameterName;
            _revitParameterName = revitParameterName;
            _dimensionValues = dimensionValues;

        }

        /// <summary>
        /// Gets the name of the Axis section parameter that is mapped to the Revit parameter.
        /// </summary>
        public string AxisParameterName { get; }

        /// <summary>
        /// Gets or sets the name of the Revit parameter that is mapped to the Axis parameter.
        /// </summary>
        public string SelectedDimension
        {
            get => _revitParameterName ?? NotAssigned;
            set
            {
                // Empty text and the localized placeholder both become null, so a cleared
                // selection is always stored as null in the field.
                string? newValue = string.IsNullOrEmpty(value) || value == NotAssigned ? null : value;
                // Skips notification when the stored name is unchanged, so bound views are not
                // refreshed needlessly.
                if (_revitParameterName == newValue)
                    return;

                _revitParameterName = newValue;
                OnPropertyChanged(nameof(SelectedDimension));
                // Value is derived from the selected name, so its change is raised too. Bound
                // views then re-read the formatted dimension.
                OnPropertyChanged(nameof(Value));
            }
        }

        [Browsable(false)]
        public string? RevitParameterName => _revitParameterName;

        /// <summary>
        /// Gets the value of the mapped Revit parameter.
        /// if not assigned, returns an empty string.
        /// </summary>
        public string Value
        {
            get
            {
                // An unassigned name, or one missing from the dictionary, shows a blank cell
                // instead of throwing.
                if (_revitParameterName == null || !_dimensionValues.TryGetValue(_revitParameterName, out double value))
                    return string.Empty;
                    
                // Dictionary values are already in millimeters and are formatted without scaling.
                return UnitFormatter.MillimetersToMillimetersString(value);
            }
        }

        // INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler? PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
