/*
 * Registers the section mapping services, auto-mapping services, presenters, views and feedback
 * panel with a Microsoft dependency injection container, then adds a view factory that pairs each
 * displayable data type with a view type. Most entries are transient, so every resolution creates
 * a fresh object. The JSON service and the presenter factories are singletons, shared for the
 * provider's lifetime. The concrete view classes are registered by their own type, so the view
 * factory can resolve them from the same provider. Callers chain this extension onto their service
 * collection before building the provider.
 */
using Microsoft.Extensions.DependencyInjection;

using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Parameters;
using RevitApiDLL.SectionAnalysis.Models.Profiles;

using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Presentation.Presenters;
using RevitApiDLL.SectionMapping.Presentation.Views;
using RevitApiDLL.SectionMapping.Presentation.Views.AnalysisResultViews;
using RevitApiDLL.SectionMapping.Services;
using RevitApiDLL.SectionMapping.Views;

namespace RevitApiDLL.SectionMapping.Infrastructure.DependencyInjection
{
    public static class SectionMappingServiceExtensions
    {
        public static IServiceCollection AddSectionMappingServices(this IServiceCollection services)
        {

            // Use case
            services.AddTransient<ISectionMappingService, SectionMappingService>();

            // Section data read/write in Json format
            services.AddSingleton<ISectionMappingJsonService, SectionMappingJsonService>();

            // Axis parameter repo
            services.AddTransient<IAxisParamSectionDefinitionRepo, AxisParamSectionDefinitionRepo>();

            // Auto-mapping services
            services.AddTransient<IAutoParametricMappingService, AutoParametricMappingService>();
            services.AddTransient<IParameterAssignmentSuggester, ParameterAssignmentSuggester>();
            services.AddTransient<IAutoLibraryMappingService, AutoLibraryMappingService>();
            services.AddTransient<IAutoMappingCoordinator, AutoMappingCoordinator>();

            // Presenters and factories
            services.AddTransient<ISectionMappingView, SectionMappingFrom>();
            // These factories are singletons, so one instance is shared by every consumer that
            // resolves them.
            services.AddSingleton<ISectionMappingPresenterFactory, SectionMappingPresenterFactory>();
            services.AddSingleton<IMappingTypePresenterFactory, MappingTypePresenterFactory>();

            // Mapping type views
            services.AddTransient<IManualParametricMappingView, ManualParametricMappingView>();
            services.AddTransient<IAutoParametricMappingView, AutoParametricMappingView>();	
            services.AddTransient<IFromAxisvmLibMappingView, FromAxisvmLibMappingView>();

            // Feedback panel
            services.AddTransient<IFeedbackPanel, FeedbackPanel>();


            // AnalysisResult data view
            services.AddTransient<IAxisvmCrossSectionDetailView, AxisvmCrossSectionDetailView>();
            // Concrete view types are registered by their own class rather than through an
            // interface, which lets the view factory resolve each one by type.
            services.AddTransient<SectionParametersDataGridView>();
            services.AddTransient<SectionDataView>();
            services.AddTransient<AxisvmSectionDataView>();
            services.AddTransient<AxisvmSectionPropertiesView>();

            // Polymorphic view registration
            services.AddTransient<AxisvmSectionPropertiesView>();
            services.AddTransient<UniformProfileView>();
            services.AddTransient<TaperedProfileView>();
            services.AddTransient<StructuralAnalysisResultView>();
            services.AddTransient<SuccessAnalysisResultView>();
            services.AddTransient<SectionAnalysisResultView>();

            // This runs last so the singleton view factory sits in the same collection as the
            // concrete view types it creates.
            services.AddViewFactory();

            // Registered as its own concrete type, so consumers must request
            // RevitVersionAgnosticBinder directly.
            services.AddTransient<RevitVersionAgnosticBinder>();

            // Returns the same collection so further registrations can be chained.
            return services;
        }

        private static IServiceCollection AddViewFactory(this IServiceCollection services)
        {
            // The lambda runs lazily, once, on the first resolution of IViewFactory, and it
            // receives the provider that resolves the view types.
            services.AddSingleton<IViewFactory>(sp =>
            {
                var factory = new ViewFactory(sp);

                // Each call pairs a data type with the view that shows it. Every view named here
                // is registered as transient above.
                factory.RegisterView<SectionParameters, SectionParametersDataGridView>();
                factory.RegisterView<AxisvmSectionData, AxisvmSectionDataView>();
                factory.RegisterView<SectionData, SectionDataView>();
                factory.RegisterView<AxisvmSectionProperties, AxisvmSectionPropertiesView>(); 

                // Interface and generic types can also serve as data keys, alongside the concrete
                // data classes.
                factory.RegisterView<IUniformProfile<SectionData>, UniformProfileView>(); 
                factory.RegisterView<ITaperedProfile<SectionData>, TaperedProfileView>();
                factory.RegisterView<StructuralAnalysisResult, StructuralAnalysisResultView>();
                factory.RegisterView<ISuccessAnalysisResult<SectionData>, SuccessAnalysisResultView>(); 
                factory.RegisterView<ISectionAnalysisResult, SectionAnalysisResultView>();

                return factory;
            });

            return services;
        }
    }
}
