using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Parameters;
using RevitApiDLL.SectionAnalysis.Utilities;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Models.Enums;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;

namespace RevitApiDLL.SectionMapping.Presentation.Presenters.MappingTypePresenters
{
    /// <summary>
    /// Presenter for manual type mapping.
    /// Controls the parametric section mapping workflow from AxisVM to predefined Revit shapes.
    /// </summary>
    public class ManualParametricMappingTypePresenter : MappingPresenterBase<ISuccessAnalysisResult<SectionData>>
    {
        private readonly IManualParametricMappingView _view;
        private readonly IAxisParamSectionDefinitionRepo _axisParamSecRepo;
        private readonly IParameterAssignmentSuggester _suggester;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManualParametricMappingTypePresenter"/> class.
        /// </summary>
        /// <param name="view">The view implementing <see cref="IManualParametricMappingView"/> used to display and interact with parameter mappings.</param>
        /// <param name="axisParamSecRepo">The repository providing AxisVM parametric section definitions and Revit shape metadata.</param>
        /// <param name="suggester">The component responsible for suggesting candidate parameter assignments between AxisVM and Revit.</param>
        /// <param name="analysis">The successful crosssection analysis result containing detected section and dimension information.</param>
        /// <param name="output">The section mapping result into which this presenter writes the manual parametric mapping output.</param>
        public ManualParametricMappingTypePresenter(
            IManualParametricMappingView view,
            IAxisParamSectionDefinitionRepo axisParamSecRepo,
            IParameterAssignmentSuggester suggester,
            ISuccessAnalysisResult<SectionData> analysis,
            SectionMappingResult output)
            : base(analysis, output)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view),
                 "The view parameter cannot be null for this mapping presenter!");
            _axisParamSecRepo = axisParamSecRepo ?? throw new ArgumentNullException(nameof(axisParamSecRepo));
            _suggester = suggester ?? throw new ArgumentNullException(nameof(suggester));
        }

        /// <inheritdoc />
        public override UserControl GetView()
        {
            return _view.GetControl();
        }

        /// <inheritdoc />
        public override void Initialize()
        {
            // The shape list is filled before a saved shape is selected, so the selection has a
            // matching entry.
            SetAvailableParametricSectionTypes();
            LoadExistingMappingOrSetDefault();
        }

        /// <inheritdoc />
        public override void SubscribeToViewEvents()
        {
            _view.SelectedParametricSectionTypChanged += OnSelectedParametricSectionTypChanged;
            _view.AssignmentChanged += OnAssignmentChanged;
        }

        /// <summary>
        /// Populates the view’s list of available Revit parametric section shapes, replacing any existing entries.
        /// </summary>
        private void SetAvailableParametricSectionTypes()
        {
            // NotDefined is listed first so the user can clear the choice. IsShapeSelected treats
            // it as no shape.
            var availableShapes = new List<EnumDisplayViewModel<StructuralSectionShape>>
            {
                new EnumDisplayViewModel<StructuralSectionShape>
                    (StructuralSectionShape.NotDefined,strings.SecMap_AssignVM_NotAssigned)
            };
            availableShapes.AddRange(_axisParamSecRepo.GetAvailableShapes());
            //e.g. I-Shape, C-Shape, T-Shape, etc.
            _view.AvailableParametricSectionTypes = availableShapes;
        }

        /// <summary>
        /// Determines whether a parametric Revit section shape is currently selected.
        /// Returns false for <c>None</c> or invalid sentinel values.
        /// </summary>
        private bool IsShapeSelected()
        {
            StructuralSectionShape type = _view.SelectedParametricSectionType;
            return type != StructuralSectionShape.NotDefined && type != (StructuralSectionShape)(-1);
        }

        /// <summary>
        /// Summary:
        /// Retrieves all valid Revit dimensions of the selected (parametric) section type,
        /// excluding the section name metadata, for use in assignment suggestion and mapping UI.
        /// </summary>
        private List<SectionParameter> Dimensions()
        {
            // Only valid dimensions, excluding the name, can be suggested or assigned.
            return AnalysisResult.StartDimensions.Parameters
                .Where(p => !p.IsSectionName && p.Valid)
                .ToList();
        }

        /// <summary>
        /// Retrieves the ordered list of AxisVM parameter names that correspond
        /// to the section shape currently selected by the user.
        /// The list is sorted by the parameter's index, allowing assignments
        /// to be suggested in the same logical order as the AxisVM definition.
        /// </summary>
        private List<string> AxisParameterNames()
        {
            return _axisParamSecRepo.GetSectionParameters(_view.SelectedParametricSectionType)
                .OrderBy(p => p.Index)
                .Select(p => p.Name)
                .ToList();
        }

        /// <summary>
        /// Suggests assignments if shape is selected.
        /// Uses an empty assignment list when no shape is selected.
        /// </summary>
        private void SuggestAssignmentsForSelectedShape()
        {

            // With no shape selected, an empty list still goes through UpdateOutputData. The
            // stored mapping then fails validation because it has no assignments.
            IReadOnlyList<AxisParameterAssignment> assignments = IsShapeSelected()
                ? _suggester.Suggest(AxisParameterNames(), Dimensions().Select(p => p.Name).ToList())
                : Array.Empty<AxisParameterAssignment>();
            UpdateOutputData(assignments);
            RefreshView(assignments);
        }

        /// <summary>
        /// Updates the mapping view with the current section shape, dimensions, and parameter assignments.
        /// </summary>
        private void RefreshView(IReadOnlyList<AxisParameterAssignment> assignments)
        {
            var dimensions = Dimensions();
            // Dimension names must be unique, because ToDictionary throws on a repeated key.
            var dimensionValues = dimensions.ToDictionary(
                p => p.Name,
                p => p.Value,
                StringComparer.Ordinal);
            _view.AvailableRevitDimensions = dimensions.Select(p => p.Name).ToList();
            _view.Assignments = assignments.Select
                (a => new ParameterAssignmentViewModel(a.AxisParameterName, a.RevitParameterName, dimensionValues)
                ).ToList();
        }

        /// <summary>
        /// Summary:
        /// Draws the currently selected crosssection shape in the view, but only when the
        /// selected shape is not "None" and the analysis result is valid for drawing.
        /// </summary>
        private void DrawSelectedSection(bool isValidSection)
        {
            if (!IsShapeSelected())
            {
                // An empty callback clears the preview instead of leaving the previous shape
                // visible.
                _view.DrawSection(g => { });
                return;
            }
            // The shape is copied to a local so the deferred callback draws the shape selected
            // now.
            StructuralSectionShape sectionShape = _view.SelectedParametricSectionType;
            _view.DrawSection(g => _axisParamSecRepo.DrawSection(sectionShape, g, isValidSection));
        }

        /// <summary>
        /// Updates the shared <see cref="SectionMappingResult"/> with the current parametric assignments,
        /// selected shape and start dimensions, then notifies subscribers of the change.
        /// </summary>
        private void UpdateOutputData(IReadOnlyList<AxisParameterAssignment> assignments)
        {
            // The end set is always null here, so mappings made by this presenter are never
            // tapered.
            var mappingData = new ManualParametricMappingData(
                AnalysisResult.RevitSectionName,
                _view.SelectedParametricSectionType,
                AnalysisResult.StartDimensions,
                assignments.ToList(),
                null);
            // The output is updated before the event is raised, so subscribers read the new data.
            OutputData.Update(mappingData);
            RaiseMappingItemChanged();
        }

        /// <summary>
        /// Specifies whether feedback changed and the presenter should assign mapping data and the view should show the assignments.
        /// Message is determined by the state of the presenter and the mapping data.
        /// </summary>
        private void ShowAssignmentFeedback(IReadOnlyList<AxisParameterAssignment>? assignments)
        {
            // The checks run in order and only the first failure is reported: unassigned before
            // duplicates. Empty names never reach the duplicate grouping.
            if (assignments == null || assignments.Count == 0)
            {
                RaiseFeedbackChanged(FeedbackType.Info, strings.SecMap_FeedBackMsg_ParametricMappingInstructions);
                return;
            }
            int unassignedCount = assignments.Count(a => string.IsNullOrEmpty(a.RevitParameterName));
            if (unassignedCount > 0)
            {
                RaiseFeedbackChanged(FeedbackType.Error,
                    string.Format(strings.SecMap_FeedBackMsg_UnassignedParameters, unassignedCount));
                return;
            }
            var duplicate = assignments
            .GroupBy(a => a.RevitParameterName, StringComparer.Ordinal)
            .FirstOrDefault(g => g.Count() > 1);
            if (duplicate != null)
            {
                RaiseFeedbackChanged(FeedbackType.Error,
                    string.Format(strings.SecMap_FeedBackMsg_DuplicateAssignment, duplicate.Key));
                return;
            }
            RaiseFeedbackChanged(FeedbackType.Info, strings.SecMap_FeedBackMsg_ParametricMappingInstructions);
        }

        /// <summary>
        /// Loads an existing parametric section mapping if one exists and restores the view state;
        /// otherwise resets the view to a clean default state.
        /// </summary>
        private void LoadExistingMappingOrSetDefault()
        {
            ManualParametricMappingData? existingData = OutputData.ManualParametricData;
            // A saved mapping that is invalid is treated as absent and replaced by defaults.
            if (existingData != null && existingData.IsValid)
            {
                // Existing section: restore shape selection and assignments
                var availableShapes = _axisParamSecRepo.GetAvailableShapes();
                if (availableShapes.Any(s => s.Value == existingData.SectionShape))
                {
                    _view.SelectedParametricSectionType = existingData.SectionShape;
                    // Saved assignments are shown as stored, with no new suggestion, so the user's
                    // edits are kept.
                    RefreshView(existingData.Assignments);
                    DrawSelectedSection(OutputData.IsValid);
                    ShowAssignmentFeedback(existingData.Assignments);
                }
                else
                {
                    // Throws when the saved shape is no longer offered by the repository.
                    throw new InvalidOperationException($"Saved SectionTypeManualParamMapping '{existingData.SectionShape}' " +
                         $"is not supported.");
                }
            }
            else
            {
                // No existing mapping: reset to default
                _view.SelectedParametricSectionType = StructuralSectionShape.NotDefined;
                // With NotDefined selected, this stores and shows an empty assignment list.
                SuggestAssignmentsForSelectedShape();
                DrawSelectedSection(OutputData.IsValid);
                // The data now holds no assignments, so the instructions message is shown.
                ShowAssignmentFeedback(OutputData.ManualParametricData?.Assignments);
            }
        }

        #region Event handlers

        /// <summary>
        /// Handles changes of the selected parametric section shape in the mapping view.
        /// Resets assignment suggestions for the selected shape, redraws the preview section,
        /// and updates the user feedback based on the current mapping validity.
        /// </summary>
        private void OnSelectedParametricSectionTypChanged(object? sender, EventArgs e)
        {
            SuggestAssignmentsForSelectedShape();
            DrawSelectedSection(OutputData.IsValid);
            ShowAssignmentFeedback(OutputData.ManualParametricData?.Assignments);
        }

        /// <summary>
        /// Handles changes of the parameter assignments in the mapping view.
        /// Converts the edited assignment view models into model-level assignments,
        /// propagates them to the shared <see cref="OutputData"/>, redraws the current section,
        /// and updates the user feedback based on the validity of the new mapping.
        /// </summary>
        private void OnAssignmentChanged(object? sender, EventArgs e)
        {
            // Rebuilt from the view on every edit. Names may be empty, and validation and feedback
            // report them.
            List<AxisParameterAssignment> assignments = _view.Assignments
                .Select(vm => new AxisParameterAssignment(vm.AxisParameterName, vm.RevitParameterName))
                .ToList();
            UpdateOutputData(assignments);
            DrawSelectedSection(OutputData.IsValid);
            // Feedback uses the edited list directly, not the stored copy.
            ShowAssignmentFeedback(assignments);
        }

        #endregion
    }
}
