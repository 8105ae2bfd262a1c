using AXISVM_SectionLibraryExporter.Models;
using RevitApiDLL.AxisvmSectionLibrary.Interfaces;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;

namespace RevitApiDLL.SectionMapping.Presentation.Presenters.MappingTypePresenters
{
    /// <summary>
    /// Presenter for non-tapered mapping type.
    /// Controls single-section selection from a section library.
    /// </summary>
    public class NonTaperedFromAxisvmLibMappingTypePresenter
        : FromAxisvmLibMappingTypePresenterBase
    {
        private readonly IAxisvmCrossSectionDetailView _detailView;

        public NonTaperedFromAxisvmLibMappingTypePresenter(
          IFromAxisvmLibMappingView view,
          ISectionLibraryRepository sectionRepository,
          ISuccessAnalysisResult<SectionData> analysisData,
          SectionMappingResult outputData,
          IAxisvmCrossSectionDetailView detailView)
          : base(view, sectionRepository, analysisData, outputData)
        {
            _detailView = detailView;
        }

        /// <inheritdoc />
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            _detailView.CrossSectionSelectionChanged += OnSectionSelectionChanged;
        }

        /// <summary>
        /// Updates the detail view with cross-sections belonging to the selected library table.
        /// </summary>
        protected override void OnTableSelectionChanged(object? sender, SectionTable table)
        {
            _detailView.CrossSections = GetCrossSectionViewModels(table.TableFileName);
        }

        #region Event handlers

        /// <summary>
        /// Updates output data and detail view when a cross-section is selected.
        /// </summary>
        private void OnSectionSelectionChanged(object? sender, CrossSection crossSection)
        {
            UpdateOutputDataStartSection(crossSection);
            _detailView.SectionDetails = GetCrossSectionDetailViewModel(crossSection);
        }

        #endregion

        #region Abstract method implementations

        /// <inheritdoc />
        protected override void ConfigureViewLayout()
        {
            _mainView.ShowNonTaperedLayout(_detailView);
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
                out var shapeGroup,
                out var table,
                out var section
                ))
            {
                return false;
            }
            if (shapeGroup == null || table == null || section == null)
            {
                return false;
            }
            SetViewDataAndSelection(_detailView, shapeGroup.Shape, table, section,false);
            return true;
        }

        /// <inheritdoc />
        protected override void LoadDefaultMapping(
         CrossSectionShape defaultShape, SectionTable defaultTable, CrossSection defaultSection)
        {
            SetViewDataAndSelection(_detailView, defaultShape, defaultTable, defaultSection,false);
            UpdateOutputDataStartSection(defaultSection);
        }

        #endregion
    }
}
