/*
 * Runs automatic parametric recognition of a structural section and shows the result. Initialize
 * first pushes the Revit start-section parameters to the view. It then asks the mapping service
 * for an automatic mapping of the analysis result. A null result hides the view and raises error
 * feedback. Otherwise the output mapping is updated and listeners are notified, and the recognized
 * shape is looked up in the section repository so its name, parameters and drawing can be shown.
 * No view events are handled, so the view only displays data.
 */
using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Presentation.Presenters;
using RevitApiDLL.SectionMapping.Services;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;
using RevitApiDLL.Resources;
using RevitApiDLL.SectionMapping.Models.Enums;
using System.Linq;
using System;

namespace RevitApiDLL.SectionMapping.Presentation.Presenters.MappingTypePresenters
{
    public class AutoParametricMappingTypePresenter : MappingPresenterBase<StructuralAnalysisResult>
    {
        private readonly IAutoParametricMappingView _view;
        private readonly IAxisParamSectionDefinitionRepo _axisParamSecRepo;
        private readonly IAutoParametricMappingService _autoMappingService;

        public AutoParametricMappingTypePresenter(
            IAutoParametricMappingView view, // Inject the abstraction
            IAxisParamSectionDefinitionRepo axisParamSecRepo,
            IAutoParametricMappingService autoMappingService,
            StructuralAnalysisResult analysis,
            SectionMappingResult output) : base(analysis, output)
        {
            // Only the view is null-checked; a null repository or service fails later, when
            // recognition or display first uses it.
            _view = view ?? throw new ArgumentNullException(nameof(view), "The view parameter cannot be null for this mapping presenter!");
            _axisParamSecRepo = axisParamSecRepo;
            _autoMappingService = autoMappingService;
        }

        public override System.Windows.Forms.UserControl GetView() => _view.GetControl();

        public override void Initialize()
        {
            // The Revit parameters are set before recognition, so the view holds them even when
            // recognition fails and the view is hidden.
            SetRevitParameters();
            RunSectionRecognition();
        }

        /// <summary>
        /// Intentionally empty: this presenter reacts to no user input.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
        }

        private void SetRevitParameters()
        {
            var revitSecParams = AnalysisResult.StartDimensions.Parameters.ToViewModels(dimensionsOnly: false);
            _view.RevitSectionParameters = revitSecParams;
        }

        private void RunSectionRecognition()
        {
            AutoParametricMappingData sectionData = _autoMappingService.GenerateAutoMapping(AnalysisResult);

            // A null result means the service could not map this shape, and OutputData is left
            // unchanged.
            if (sectionData == null)
            {
                DisplayNotSupportedSectionError();
                return;
            }

            // The output is updated before the change event is raised, so listeners read the new
            // mapping.
            OutputData.Update(sectionData);
            RaiseMappingItemChanged();

            // The displayed shape comes from the analysis result's Shape, not from the mapping
            // data.
            DisplayRecognizedSection(AnalysisResult.Shape);
        }

        private void DisplayRecognizedSection(StructuralSectionShape recognizedSectionType)
        {
            _view.ShowView();
            var shapeViewModels = _axisParamSecRepo.GetAvailableShapes();
            // First throws InvalidOperationException if the repository does not offer the
            // recognized shape.
            var shapeVm = shapeViewModels.First(t => t.Value == recognizedSectionType);
            _view.RecognizedParametricSectionType = shapeVm.DisplayText;
            _view.RecognizedSectionParameters = _axisParamSecRepo.GetSectionParameters(shapeVm.Value);

            DrawSection(recognizedSectionType, true);
            // Feedback of type None with an empty message clears any earlier error.
            RaiseFeedbackChanged(FeedbackType.None, string.Empty);
        }

        private void DisplayNotSupportedSectionError()
        {
            _view.HideView();
            RaiseFeedbackChanged(FeedbackType.Error, strings.SecMap_FeedBackMsg_AutoMappingNotSupportedShape);
        }

        private void DrawSection(StructuralSectionShape sectionType, bool isValid)
        {
            // Drawing is deferred: the view calls the lambda with its graphics object g when it
            // paints, and the repository draws the shape onto it.
            _view.DrawSection(g => _axisParamSecRepo.DrawSection(sectionType, g, isValid));
        }
    }
}
