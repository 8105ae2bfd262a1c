using System;
using AXISVM_SectionLibraryExporter.Models;
using RevitApiDLL.AxisvmSectionLibrary.Interfaces;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;

namespace RevitApiDLL.SectionMapping.Presentation.Presenters.MappingTypePresenters
{
    /// <summary>
    /// Presenter for tapered mapping type.
    /// Controls two section selections (start/end) from a section library.
    /// </summary>
    public class TaperedFromAxisvmLibMappingTypePresenter
        : FromAxisvmLibMappingTypePresenterBase
    {
        private readonly IAxisvmCrossSectionDetailView _startDetailView;
        private readonly IAxisvmCrossSectionDetailView _endDetailView;

        public TaperedFromAxisvmLibMappingTypePresenter(
          IFromAxisvmLibMappingView view,
          ISectionLibraryRepository sectionRepository,
          ISuccessAnalysisResult<SectionData> analysisData,
          SectionMappingResult outputData,
          IAxisvmCrossSectionDetailView startDetailView,
          IAxisvmCrossSectionDetailView endDetailView)
          : base(view, sectionRepository, analysisData, outputData)
        {
            _startDetailView = startDetailView;
            _endDetailView = endDetailView;
        }

        /// <inheritdoc />
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            _startDetailView.DetailedViewDisplayed += OnStartDetailedViewDisplayed;
            _endDetailView.DetailedViewDisplayed += OnEndDetailedViewDisplayed;
        }

        /// <summary>
        /// Updates both detail views with cross-sections belonging to the selected library table.
        /// </summary>
        protected override void OnTableSelectionChanged(object? sender, SectionTable table)
        {
            var crossSections = GetCrossSectionViewModels(table.TableFileName);
            _startDetailView.CrossSections = crossSections;
            _endDetailView.CrossSections = crossSections;
        }

        #region Event handlers

        /// <summary>
        /// Updates output data and detail view when a cross-section is selected for the start.
        /// </summary>
        private void OnStartSectionSelectionChanged(object? sender, CrossSection crossSection)
        {
            UpdateOutputDataStartSection(crossSection);
            _startDetailView.SectionDetails = GetCrossSectionDetailViewModel(crossSection);
        }

        /// <summary>
        /// Updates output data and detail view when a cross-section is selected for the end.
        /// </summary>
        private void OnEndSectionSelectionChanged(object? sender, CrossSection crossSection)
        {
            UpdateOutputDataEndSection(crossSection);
            _endDetailView.SectionDetails = GetCrossSectionDetailViewModel(crossSection);
        }

        /// <summary>
        /// Applies pending cross-section selection for the start when the start view is fully rendered.
        /// </summary>
        private void OnStartDetailedViewDisplayed(object? sender, EventArgs e)
        {
            ApplyPendingCrossSectionSelection(_startDetailView);
            _startDetailView.CrossSectionSelectionChanged += OnStartSectionSelectionChanged;
        }

        /// <summary>
        /// Applies pending cross-section selection for the end when the end view is fully rendered.
        /// </summary>
        private void OnEndDetailedViewDisplayed(object? sender, EventArgs e)
        {
            ApplyPendingCrossSectionSelection(_endDetailView);
            _endDetailView.CrossSectionSelectionChanged += OnEndSectionSelectionChanged;
        }

        #endregion

        #region Abstract method implementations

        /// <inheritdoc />
        protected override void ConfigureViewLayout()
        {
            _mainView.ShowTaperedLayout(_startDetailView, _endDetailView);
        }

        /// <inheritdoc />
        protected override bool TryLoadExistingMapping(SectionMappingResult existingOutput)
        {

            if (existingOutput.LibraryData is null)
            {
                return false;
            }
            if (!existingOutput.LibraryData.IsValid)
            {
                return false;
            }

            if (!_sectionRepository.TryGetDataFromCrossSectionName(
                existingOutput.LibraryData.SectionNameStart,
                existingOutput.LibraryData.TableFileName,
                out var shapeGroupStart,
                out var tableStart,
                out var sectionStart
                ) ||
                !_sectionRepository.TryGetDataFromCrossSectionName(
                existingOutput.LibraryData.SectionNameEnd,
                existingOutput.LibraryData.TableFileName,
                out var shapeGroupEnd,
                out var tableEnd,
                out var sectionEnd
                ))
            {
                return false;
            }
            if (shapeGroupStart == null || tableStart == null || sectionStart == null)
            {
                return false;
            }
            if (shapeGroupEnd == null || tableEnd == null || sectionEnd == null)
            {
                return false;
            }
            SetViewDataAndSelection(_startDetailView,shapeGroupStart.Shape, tableStart, sectionStart,true);
            SetViewDataAndSelection(_endDetailView, shapeGroupEnd.Shape, tableEnd, sectionEnd,true);
            return true;
        }

        /// <inheritdoc />
        protected override void LoadDefaultMapping(
     CrossSectionShape defaultShape, SectionTable defaultTable, CrossSection defaultSection)
        {
            SetViewDataAndSelection(_startDetailView, defaultShape, defaultTable, defaultSection,true);
            SetViewDataAndSelection(_endDetailView, defaultShape, defaultTable, defaultSection,true);
            UpdateOutputDataStartSection(defaultSection);
            UpdateOutputDataEndSection(defaultSection);
        }

        #endregion
    }
}
