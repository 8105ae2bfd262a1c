using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Presentation.Presenters;
using RevitApiDLL.SectionMapping.Presentation.Presenters.ModeStrategies;

namespace RevitApiDLL.SectionMapping.Presentation.Presenters;

/// <summary>
/// Factory for creating <see cref="SectionMappingPresenter"/> instances configured for different execution modes.
/// </summary>
/// <remarks>
/// This factory abstracts the complexity of dependency injection and ensures that presenters
/// are created with the correct strategy and dependencies for each use case.
/// </remarks>
public class SectionMappingPresenterFactory(IServiceProvider serviceProvider) : ISectionMappingPresenterFactory
{
    /// <summary>
    /// Services are resolved on each Create call, not in the constructor.
    /// </summary>
    private readonly IServiceProvider _serviceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));

    /// <summary>
    /// Creates a presenter configured to export section mappings from Revit linear elements to AxisVM formats.
    /// </summary>
    /// <param name="linearElements">The Revit linear elements (beams, columns, etc.) to be mapped and exported.</param>
    /// <returns>A <see cref="SectionMappingPresenter"/> configured for export mode.</returns>
    /// <exception cref="ArgumentNullException">Thrown when <paramref name="linearElements"/> is null.</exception>
    /// <exception cref="InvalidOperationException">Thrown when required services cannot be resolved from the DI container.</exception>
    public SectionMappingPresenter CreateForExportMode(List<LinearElementData> linearElements)
    {
        // Checked here as well as in the strategy so the caller gets a message about export mode.
        if (linearElements == null)
            throw new ArgumentNullException(nameof(linearElements), "Linear elements are required for export mode");

        // GetRequiredService throws InvalidOperationException when a service is not registered.
        // Whether the view and panel are new or shared depends on their registered lifetime; the
        // presenter subscribes to view events in its constructor, so a shared view gets handlers
        // from every presenter created.
        var jsonService = _serviceProvider.GetRequiredService<ISectionMappingJsonService>();
        var view = _serviceProvider.GetRequiredService<ISectionMappingView>();
        var presenterFactory = _serviceProvider.GetRequiredService<IMappingTypePresenterFactory>();
        var feedbackPanel = _serviceProvider.GetRequiredService<IFeedbackPanel>();
        var autoMappingService = _serviceProvider.GetRequiredService<IAutoMappingCoordinator>();
        var viewFactory = _serviceProvider.GetRequiredService<IViewFactory>();

        // The strategy is built here rather than resolved from the container because it needs the
        // caller's element list.
        var exportModeStrategy = new ExportModeStrategy(jsonService, linearElements);

        return new SectionMappingPresenter(
            view,
            exportModeStrategy,
            presenterFactory,
            feedbackPanel,
            autoMappingService,
            viewFactory
        );
    }

    /// <summary>
    /// Creates a presenter configured to manage section mapping preferences stored as JSON.
    /// </summary>
    /// <returns>A <see cref="SectionMappingPresenter"/> configured for preferences mode.</returns>
    public SectionMappingPresenter CreateForPreferencesMode()
    {
        var jsonService = _serviceProvider.GetRequiredService<ISectionMappingJsonService>();
        var view = _serviceProvider.GetRequiredService<ISectionMappingView>();
        var presenterFactory = _serviceProvider.GetRequiredService<IMappingTypePresenterFactory>();
        var feedbackPanel = _serviceProvider.GetRequiredService<IFeedbackPanel>();
        var autoMappingService = _serviceProvider.GetRequiredService<IAutoMappingCoordinator>();
        var viewFactory = _serviceProvider.GetRequiredService<IViewFactory>();

        // No element list is needed; this mode reads and writes only the JSON preferences.
        var preferencesModeStrategy = new PreferencesModeStrategy(jsonService);

        return new SectionMappingPresenter(
            view,
            preferencesModeStrategy,
            presenterFactory,
            feedbackPanel,
            autoMappingService,
            viewFactory
        );
    }
}
