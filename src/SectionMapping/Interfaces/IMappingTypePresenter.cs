/*
 * Presenter for one mapping type. It provides its view, initializes, subscribes to view events,
 * and raises events for item changes and feedback.
 */
using System;
using System.Windows.Forms;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface IMappingTypePresenter
{
    UserControl GetView();
    void Initialize();
    void SubscribeToViewEvents();
    event EventHandler MappingItemChanged;
    event EventHandler<FeedbackEventArgs> FeedbackChanged;
}
