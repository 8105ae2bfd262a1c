/*
 * Builds the presenter that edits a section mapping item, chosen by the item's mapping type. The
 * public switch hands each type to a private builder. Each builder first checks that the item's
 * analysis result is the kind its presenter needs. If it is not, the builder returns a
 * TypeMismatchPresenter carrying a localized message instead of throwing. Views, repositories and
 * services are resolved from the injected service provider on every call, so each call yields a
 * newly constructed presenter.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using AXISVM_SectionLibraryExporter.Models;
using RevitApiDLL.AxisvmSectionLibrary.Interfaces;
using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Profiles;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Models.Enums;
using RevitApiDLL.SectionMapping.Presentation.Presenters.MappingTypePresenters;

namespace RevitApiDLL.SectionMapping.Presentation.Presenters
{
    /// <summary>
    /// Factory for creating appropriate mapping type presenters based on mapping strategy.
    /// Enforces abstraction requirements along with dependency injection.
    /// </summary>
    public class MappingTypePresenterFactory : IMappingTypePresenterFactory
    {
        /// <summary>
        /// Container used at creation time; GetRequiredService throws when an interface is not
        /// registered, so every interface requested below must be registered before any presenter
        /// is built.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;

        public MappingTypePresenterFactory(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Creates the appropriate presenter based on mapping type and analysis result type.
        /// </summary>
        /// <param name="type">The mapping type (Axis library, manual, automatic, brep, or none)</param>
        /// <param name="mappingItem">The section mapping item containing analysis and mapping result</param>
        /// <returns>
        /// The appropriate presenter implementation for the specified type,
        /// null for no mapping, or TypeMismatchPresenter if the analysis result type does not match.
        /// </returns>
        public IMappingTypePresenter? CreateMappingTypePresenter(SectionMappingType type, SectionMappingItem mappingItem)
        {
            // Callers must handle a null presenter for None. Brep gets a skip presenter without
            // any analysis-result check; any other enum value throws NotSupportedException.
            return type switch
            {
                SectionMappingType.Brep => new SkipMappingTypePresenter(mappingItem),
                SectionMappingType.AutomaticParametricMapping => CreateAutoParametricPresenter(mappingItem),
                SectionMappingType.ManualParametricMapping => CreateManualParametricPresenter(mappingItem),
                SectionMappingType.FromAxisSectionLibrary => CreateFromAxisvmLibMappingTypePresenter(mappingItem),
                SectionMappingType.None=> null,
                _ => throw new NotSupportedException($"Mapping type {type.GetType().FullName} is not supported."),
            };
        }

        private IMappingTypePresenter CreateManualParametricPresenter(SectionMappingItem mappingItem)
        {
            // Manual mapping accepts any successful SectionData analysis regardless of profile
            // shape; a failed result becomes a feedback presenter so the view can show why mapping
            // is unavailable.
            if (mappingItem.AnalysisResult is not ISuccessAnalysisResult<SectionData> successAnalysis)
                return new TypeMismatchPresenter(strings.SecMap_FeedbackMsg_RequiresSuccessResult);

            return new ManualParametricMappingTypePresenter(
                _serviceProvider.GetRequiredService<IManualParametricMappingView>(),
                _serviceProvider.GetRequiredService<IAxisParamSectionDefinitionRepo>(),
                _serviceProvider.GetRequiredService<IParameterAssignmentSuggester>(),
                successAnalysis,
                mappingItem.MappingResult);
        }

        private IMappingTypePresenter CreateAutoParametricPresenter(SectionMappingItem mappingItem)
        {
            // Stricter than the manual case: only the concrete StructuralAnalysisResult qualifies,
            // so a different successful result still yields the mismatch presenter, with its own
            // message.
            if (mappingItem.AnalysisResult is not StructuralAnalysisResult structuralAnalysis)
                return new TypeMismatchPresenter(strings.SecMap_FeedbackMsg_AutoRequiresStructural);
            
            return new AutoParametricMappingTypePresenter(
                _serviceProvider.GetRequiredService<IAutoParametricMappingView>(),
                _serviceProvider.GetRequiredService<IAxisParamSectionDefinitionRepo>(),
                _serviceProvider.GetRequiredService<IAutoParametricMappingService>(),
                structuralAnalysis,
                mappingItem.MappingResult);
        }

        private IMappingTypePresenter CreateFromAxisvmLibMappingTypePresenter(SectionMappingItem mappingItem)
        {            
            if (mappingItem.AnalysisResult is not ISuccessAnalysisResult<SectionData> successAnalysis)
                return new TypeMismatchPresenter(strings.SecMap_FeedbackMsg_RequiresSuccessResult);

            // Tapered is tested before uniform, so a profile implementing both interfaces gets the
            // tapered presenter; the tapered presenter receives two detail views from two separate
            // resolutions, and any other profile kind throws.
            return successAnalysis.Profile switch
            {
                ITaperedProfile<SectionData> taperedProfile => new TaperedFromAxisvmLibMappingTypePresenter(
                _serviceProvider.GetRequiredService<IFromAxisvmLibMappingView>(),
                _serviceProvider.GetRequiredService<ISectionLibraryRepository>(),
                successAnalysis,
                mappingItem.MappingResult,
                _serviceProvider.GetRequiredService<IAxisvmCrossSectionDetailView>(),
                _serviceProvider.GetRequiredService<IAxisvmCrossSectionDetailView>()),
                IUniformProfile<SectionData> nonTaperedProfile => new NonTaperedFromAxisvmLibMappingTypePresenter(
                _serviceProvider.GetRequiredService<IFromAxisvmLibMappingView>(),
                _serviceProvider.GetRequiredService<ISectionLibraryRepository>(),
                successAnalysis,
                mappingItem.MappingResult,
                _serviceProvider.GetRequiredService<IAxisvmCrossSectionDetailView>()),
                _ => throw new NotSupportedException($"Profile type {successAnalysis.Profile.GetType().FullName} is not supported."),
            };
        }
    }
}
