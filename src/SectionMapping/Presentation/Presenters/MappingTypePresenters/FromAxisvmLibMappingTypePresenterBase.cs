/*
 * Shared presenter logic for picking a library cross-section as the mapping of a Revit section,
 * through a shape, then table, then cross-section cascade. Initialize lets the subclass lay out
 * the view, fills the shape list once, and then either restores an existing mapping through the
 * subclass or takes the first table and first section of the default shape and hands them to
 * LoadDefaultMapping. SetViewDataAndSelection fills the table and section lists and sets the
 * selection. It can park the section selection per detail view until
 * ApplyPendingCrossSectionSelection runs. The two update methods write LibraryMappingData into
 * OutputData and raise the change event; the start section must be written before the end section.
 */
using AXISVM_SectionLibraryExporter.Models;
using AXISVM_SectionLibraryExporter.Models.Enums;
using RevitApiDLL.AxisvmSectionLibrary.Interfaces;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Profiles;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Models.Enums;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;
using RevitApiDLL.SectionMapping.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RevitApiDLL.SectionMapping.Presentation.Presenters.MappingTypePresenters
{
    public abstract class FromAxisvmLibMappingTypePresenterBase : MappingPresenterBase<ISuccessAnalysisResult<SectionData>>
    {
        protected readonly IFromAxisvmLibMappingView _mainView;
        protected readonly ISectionLibraryRepository _sectionRepository;
        /// <summary>
        /// Resolved once in the constructor; every shape, table and detail view model is localized
        /// with this language.
        /// </summary>
        protected readonly SupportedLanguage _currentLanguage;
        protected readonly CrossSectionShape _defaultShape;

        // State to hold pending selection for the detail view
        private readonly Dictionary<IAxisvmCrossSectionDetailView, CrossSection> _pendingSelections = new Dictionary<IAxisvmCrossSectionDetailView, CrossSection>();

        protected FromAxisvmLibMappingTypePresenterBase(
            IFromAxisvmLibMappingView view,
            ISectionLibraryRepository sectionRepository,
            ISuccessAnalysisResult<SectionData> analysisData,
            SectionMappingResult outputData)
            : base(analysisData, outputData)
        {
            _mainView = view;
            _sectionRepository = sectionRepository;
            _currentLanguage = CurrentLanguageResolver.GetCurrentAppLanguage();
        }

        public override System.Windows.Forms.UserControl GetView() => _mainView.GetControl();

        public override void Initialize()
        {
            ConfigureViewLayout();
            LoadExistingMappingOrSetDefault();
        }

        public override void SubscribeToViewEvents()
        {
            // Table selection is left to the subclass. Calling this twice would attach each
            // handler twice.
            _mainView.ShapeSelectionChanged += OnShapeSelectionChanged;
            _mainView.TableSelectionChanged += OnTableSelectionChanged;
        }

        protected abstract void ConfigureViewLayout();
        protected abstract bool TryLoadExistingMapping(SectionMappingResult mappingResult);

        protected void LoadExistingMappingOrSetDefault()
        {
            //Each data in the view to be set only once
            _mainView.Shapes = GetSupportedShapeViewModels();

            // When the subclass restores an existing mapping, the defaults are skipped; the shape
            // list is set in both cases.
            if (TryLoadExistingMapping(OutputData)) return;

            // The shape of this presenter is always set to the _defaultShape
            var defaultShape = _defaultShape;
            // First throws if the shape has no tables or the first table has no cross-sections.
            var defaultTable = _sectionRepository.GetTablesForShape(defaultShape).First();
            var defaultSection = _sectionRepository.GetCrossSectionsForTableFileName(defaultTable.TableFileName).First();

            LoadDefaultMapping(defaultShape, defaultTable, defaultSection);
        }

        protected void SetViewDataAndSelection(
            IAxisvmCrossSectionDetailView detailView,
            CrossSectionShape shape,
            SectionTable table,
            CrossSection section,
            bool deferSelection = false)
        {
            // Both lists are replaced before the selection is set, so the selected shape, table
            // and section are chosen from freshly loaded data.
            _mainView.Tables = GetSectionTableViewModels(shape);
            detailView.CrossSections = GetCrossSectionViewModels(table.TableFileName);

            _mainView.SelectedShape = shape;
            _mainView.SelectedTable = table;

            if (deferSelection)
            {
                // Overwrites any earlier pending section for this detail view, so only the last
                // deferred selection is kept.
                _pendingSelections[detailView] = section;
            }
            else
            {
                SetCrossSectionSelection(detailView, section);
            }
        }

        /// <summary>
        /// Applies the pending selection to the detail view, intended for use when making the DetailView visible
        /// This is because the updating of the DetailViews IsVisible property changes the DetailView's DetailView.SelectedItem and HighlightedItem
        /// which would cause the DetailViews data to be changed with the onSelectionChanged events from /AnalysisResultPreview.xaml/
        /// </summary>
        /// <param name="detailView"></param>
        protected void ApplyPendingCrossSectionSelection(IAxisvmCrossSectionDetailView detailView)
        {
            // Does nothing when no selection is pending. The entry is removed after it is applied,
            // so it takes effect once.
            if (_pendingSelections.TryGetValue(detailView, out var section))
            {
                SetCrossSectionSelection(detailView, section);
                _pendingSelections.Remove(detailView);
            }
        }

        private void SetCrossSectionSelection(
            IAxisvmCrossSectionDetailView detailView,
            CrossSection section)
        {
            detailView.SelectedSection = section;
            // The details are rebuilt from the section, including its parent table, each time the
            // selection is set.
            detailView.SectionDetails = GetCrossSectionDetailViewModel(section);
        }

        #region GetViewModels

        /// <summary>
        /// Builds one view model per available shape, in repository order, each labelled with its
        /// localized name.
        /// </summary>
        protected List<EnumDisplayViewModel<CrossSectionShape>> GetSupportedShapeViewModels()
        {
            var viewModels = new List<EnumDisplayViewModel<CrossSectionShape>>();
            var shapes = _sectionRepository.GetAvailableShapes();
            foreach (var shape in shapes)
            {
                var shapeName = _sectionRepository.GetLocalizedShapeName(shape, _currentLanguage);
                var vm = new EnumDisplayViewModel<CrossSectionShape>(shape, shapeName);
                viewModels.Add(vm);
            }
            return viewModels;
        }

        protected List<SectionTableViewModel> GetSectionTableViewModels(CrossSectionShape shape)
        {
            var viewModels = new List<SectionTableViewModel>();
            var tables = _sectionRepository.GetTablesForShape(shape);
            foreach (var table in tables)
            {
                viewModels.Add(new SectionTableViewModel(table, _currentLanguage));
            }
            return viewModels;
        }

        protected List<CrossSectionViewModel> GetCrossSectionViewModels(string tableFileName)
        {
            var viewModels = new List<CrossSectionViewModel>();
            var sections = _sectionRepository.GetCrossSectionsForTableFileName(tableFileName);
            foreach (var section in sections)
            {
                viewModels.Add(new CrossSectionViewModel(section));
            }
            return viewModels;
        }

        protected CrossSectionDetailViewModel GetCrossSectionDetailViewModel(CrossSection section)
        {
            // The parent table is looked up by the section's table file name so the details can
            // show table information.
            return new CrossSectionDetailViewModel(
                section,
                _sectionRepository.GetTableByTableFileName(section.ParentTableFileName),
                _currentLanguage);
        }
        #endregion

        #region UpdateData
        protected void UpdateOutputDataStartSection(CrossSection startSection)
        {
            string sectionNameEnd;
            // The profile type decides the end section name; the start name and table always come
            // from startSection.
            switch (AnalysisResult.Profile)
            {
                case IUniformProfile<SectionData> uniformProfile:
                    // For a uniform profile both ends use the same section, so choosing A as the
                    // start gives A at start and end.
                    sectionNameEnd = startSection.Name;
                    break;
                case ITaperedProfile<SectionData> taperedProfile:
                    // For a tapered profile the current end name is kept if library data exists.
                    // On the first selection the end falls back to the start name until an end
                    // section is chosen.
                    sectionNameEnd = OutputData.LibraryData?.SectionNameEnd ?? startSection.Name;
                    break;
                default:
                    // Any other profile type cannot be mapped here and stops the update before
                    // OutputData changes.
                    throw new NotSupportedException($"Profile type '{AnalysisResult.Profile.GetType().FullName}' is not supported by the {nameof(FromAxisvmLibMappingTypePresenterBase)}.");
            }

            var newLibData = new LibraryMappingData(
                AnalysisResult.RevitSectionName,
                startSection.ParentTableFileName,
                startSection.Name,
                sectionNameEnd);

            OutputData.Update(newLibData);
            RaiseMappingItemChanged();
        }

        protected void UpdateOutputDataEndSection(CrossSection endSection)
        {
            // The table and start name are kept from the current data; only the end name is
            // replaced.
            var existingStartData = OutputData.LibraryData;
            if (existingStartData == null)
            {
                // Without start data there is no table or start name to carry over.
                throw new InvalidOperationException("Start section must be selected before end section. This indicates an unexpected state in the UI.");
            }

            var newLibData = new LibraryMappingData(
                AnalysisResult.RevitSectionName,
                existingStartData.TableFileName,
                existingStartData.SectionNameStart,
                endSection.Name);

            OutputData.Update(newLibData);
            RaiseMappingItemChanged();
        }

        #endregion

        protected void OnShapeSelectionChanged(object sender, CrossSectionShape shape)
        {
            // A shape change only reloads the table list; the selection and output data are left
            // for the subclass's table handler.
            _mainView.Tables = GetSectionTableViewModels(shape);
        }

        protected abstract void LoadDefaultMapping(CrossSectionShape defaultShape, SectionTable defaultTable, CrossSection defaultSection);
        /// <summary>
        /// Receives the table picked in the main view; the subclass decides how the section lists
        /// and output react.
        /// </summary>
        protected abstract void OnTableSelectionChanged(object sender, SectionTable e);
    }
}
