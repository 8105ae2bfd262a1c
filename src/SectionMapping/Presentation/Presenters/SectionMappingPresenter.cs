/*
 * Drives a modal section-mapping dialog. Run loads items through the mode strategy and lets the
 * auto-mapping coordinator process them. It then pushes them to the view and shows it, committing
 * through the mode strategy only when the dialog returns OK. View events become edits of the
 * shared _mappingItems list, followed by refreshes of the item list, detail panel, mapping-type
 * control and feedback row. Selecting an item or changing its type replaces the per-type
 * sub-presenter and rewires its events. The _isInitializing flag makes the selection and
 * type-change handlers ignore events raised while Run fills the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Models.Enums;
using RevitApiDLL.SectionMapping.Presentation.Presenters.ModeStrategies;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;
using RevitApiDLL.SectionMapping.Services;

namespace RevitApiDLL.SectionMapping.Presentation.Presenters;

/// <summary>
/// Main presenter that orchestrates the section mapping workflow
/// </summary>
public class SectionMappingPresenter
{
    private readonly ISectionMappingView _view;
    private readonly ISectionMappingMode _mappingMode;
    private readonly IMappingTypePresenterFactory _presenterFactory;
    private readonly IFeedbackPanel _feedbackPanel;
    private readonly IAutoMappingCoordinator _autoMappingService;
    private readonly IViewFactory _viewFactory;

    /// <summary>
    /// Sub-presenter for the selected item's active mapping type; null before any selection or when
    /// the factory returns none for that type.
    /// </summary>
    private IMappingTypePresenter? _currentMappingPresenter;
    /// <summary>
    /// True only during Run's setup block, so that setting view properties there does not rebuild
    /// sub-presenters through the selection or type-change handlers.
    /// </summary>
    private bool _isInitializing;
    private readonly List<EnumDisplayViewModel<SectionMappingType>> _availableMappingTypes = EnumExtensions.GetDisplayViewModels<SectionMappingType>();
    /// <summary>
    /// Working list shared by every handler; the view's list is rebuilt from it in the same order,
    /// and handlers use IndexOf on it as the row index to refresh.
    /// </summary>
    private List<SectionMappingItem> _mappingItems = [];

    public SectionMappingPresenter(
        ISectionMappingView view,
        ISectionMappingMode mappingMode,
        IMappingTypePresenterFactory presenterFactory,
        IFeedbackPanel feedbackPanel,
        IAutoMappingCoordinator autoMappingService,
        IViewFactory viewFactory)
    {
        _view = view;
        _mappingMode = mappingMode;
        _presenterFactory = presenterFactory;
        _feedbackPanel = feedbackPanel;
        _autoMappingService = autoMappingService;
        _viewFactory = viewFactory;

        // The panel is cast to UserControl, so an IFeedbackPanel implementation that is not a
        // UserControl makes this line throw InvalidCastException.
        _view.FeedbackPanel = (UserControl)_feedbackPanel;

        SubscribeToViewEvents();
    }

    /// <summary>
    /// Entry point to load data, configure the view and display it.
    /// </summary>
    public bool Run()
    {
        _isInitializing = true;

        // The finally clears the flag even when loading or view setup throws, so the exception
        // propagates without leaving the handlers disabled.
        try
        {
            _mappingItems = _mappingMode.LoadSectionMappingItems();
            // Runs on the freshly loaded list before any view model exists, so the view is built
            // from the auto-mapped state.
            _autoMappingService.ApplyAutoMappingsToUnmappedItems(_mappingItems);

            _view.Title = _mappingMode.GetTitle();
            _view.ShowDeleteButtons = _mappingMode.ShowDeleteAllButton;
            _view.AvailableMappingTypes = _availableMappingTypes;
            UpdateViewMappingItems();
            // Sets the type control from whatever selection the view now reports, disabling it
            // when there is none.
            UpdateMappingTypeControl();
            ClearDetailedView();
            HideFeedbackPanel();
        }
        finally
        {
            _isInitializing = false;
        }

        // Blocks until the dialog closes; the save handler closes with OK only when every item is
        // valid, and the discard handler closes with Cancel.
        var showDialogResult = _view.ShowViewAsDialog();
        if (showDialogResult == DialogResult.OK)
        {
            // Commits the list as edited, including deletions, so removed items are absent from
            // what the mode saves.
            _mappingMode.CommitChanges(_mappingItems);
            return true;
        }
        return false;
    }

    private void OnSelectedMappingItemChanged(object? sender, EventArgs e)
    {
        if (_isInitializing) return;

        var selectedViewModel = _view.SelectedMappingItem;

        // Deselection clears the detail panel and disables the type control but leaves the
        // previous sub-presenter and its mapping view in place.
        if (selectedViewModel == null)
        {
            ClearDetailedView();
            UpdateMappingTypeControl();
            return;
        }

        // Order matters: the detail panel is filled first, then the type control shows the item's
        // active type, then the sub-presenter is rebuilt for that type.
        UpdateDetailedView(selectedViewModel.GetItem());
        UpdateMappingTypeControl();
        UpdateMappingUI(selectedViewModel.GetItem());
    }

    private void OnMappingTypeChanged(object? sender, MappingTypeChangedEventArgs e)
    {
        if (_isInitializing) return;

        // Matched by RevitSectionName from the event's item; with duplicate names the first match
        // is the one changed.
        var item = _mappingItems.FirstOrDefault(item => item.RevitSectionName == e.MappingItem.RevitSectionName);
        if (item != null)
        {
            item.MappingResult.ActivateMappingType(e.NewMappingType);
            var selectedIndex = _mappingItems.IndexOf(item);
            if (selectedIndex >= 0)
            {
                // Refreshes only this row so its colour follows the new type, without rebuilding
                // the whole list.
                _view.RefreshAndRecolorMappingItem(selectedIndex);
            }
            UpdateMappingUI(item);
        }
    }
    /// <summary>
    /// Raised by the current sub-presenter when it edits the item; unlike the selection handlers it
    /// is not guarded by _isInitializing.
    /// </summary>
    private void OnMappingItemChanged(object? sender, EventArgs e)
    {
        var item = _view.SelectedMappingItem?.GetItem();
        if (item == null) return;

        var itemIndex = _mappingItems.IndexOf(item);
        if (itemIndex >= 0)
        {
            _view.RefreshAndRecolorMappingItem(itemIndex);
        }
    }

    private void OnFeedbackChanged(object? sender, FeedbackEventArgs e)
    {
        // A None type or a blank message hides the panel; UpdateMappingUI relies on this, passing
        // an empty message to clear old feedback.
        if (e.Type == FeedbackType.None || string.IsNullOrWhiteSpace(e.Message))
        {
            HideFeedbackPanel();
            return;
        }
        ShowFeedbackMessage(e.Type, e.Message);
    }

    private void OnAllMappingItemsDeletionRequested(object? sender, EventArgs e)
    {
        // In-memory only; nothing is written until Run commits after an OK close.
        _mappingItems.Clear();
        UpdateViewMappingItems();
        UpdateMappingTypeControl();
        ClearDetailedView();

        ShowFeedbackMessage(FeedbackType.Info, strings.SecMap_FeedBackMsg_AllPrefDeleted);
    }

    private void OnSelectedMappingItemDeletionRequested(object? sender, SectionMappingItem selectedItem)
    {
        var itemToRemove = _mappingItems.FirstOrDefault(x => x.RevitSectionName == selectedItem.RevitSectionName);
        if (itemToRemove == null)
        {
            // Thrown when the view passes an item whose name is no longer in the working list.
            throw new InvalidOperationException($"The item '{selectedItem.RevitSectionName}' does not exist in the saved preferences.");
        }

        _mappingItems.Remove(itemToRemove);
        UpdateViewMappingItems();
        UpdateMappingTypeControl();
        ClearDetailedView();

        ShowFeedbackMessage(FeedbackType.Info, strings.SecMap_FeedBackMsg_ItemDeletedFromPrefs + selectedItem.RevitSectionName);
    }

    private void OnCloseAndDiscardRequested(object? sender, EventArgs e)
    {
        // Confirmation dialog with No as default; only a result tagged DialogResult.Yes closes the
        // view with Cancel, so Run returns false and commits nothing. Any other result leaves the
        // view open.
        var dialog = new TaskDialogPage
        {
            Text = strings.SecMap_FeedBackMsg_AllChangesLostConfirm,
            Caption = strings.SecMap_FeedBackMsg_DiscardChanges,
            Icon = TaskDialogIcon.Warning,
            AllowCancel = true
        };
        var yesButton = new TaskDialogButton(strings.Common_Yes, true, true) { Tag = DialogResult.Yes };
        var noButton = new TaskDialogButton(strings.Common_No, true, true) { Tag = DialogResult.No };

        dialog.Buttons.Add(yesButton);    // Yes
        dialog.Buttons.Add(noButton);     // No

        dialog.DefaultButton = noButton;

        var result = TaskDialog.ShowDialog(dialog, TaskDialogStartupLocation.CenterOwner);

        if (
            result is TaskDialogControl { Tag: DialogResult.Yes }
        )
        {
            _view.CloseView(DialogResult.Cancel);
        }
    }

    private void OnCloseAndSaveRequested(object? sender, EventArgs e)
    {
        // Saving is refused while any item has IsValid false; with two invalid items named A and B
        // the names are joined as "A\nB" and formatted into the warning text.
        if (HasInvalidItem(_mappingItems))
        {
            var invalidNames = GetTheNamesOfInvalidItems(_mappingItems);
            var bulletedList = string.Join("\n", invalidNames);
            var message = string.Format(strings.SecMap_FeedBackMsg_CannotSaveInvalidItems, bulletedList);
            _ = MessageBox.Show(message, strings.SecMap_FeedBackMsg_InvalidItemsDetected, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        _view.CloseView(DialogResult.OK);
    }

    /// <summary>
    /// Updates the view model with current mapping items
    /// </summary>
    private void UpdateViewMappingItems()
    {
        // Wraps each item in a new view model in list order, replacing the view's whole list.
        var viewModels = _mappingItems
                .Select(item => new SectionMappingItemViewModel(item))
                .ToList();

        _view.MappingItems = viewModels;
    }

    /// <summary>
    /// Updates the detailed view panel with the analysis results of selected mapping item
    /// </summary>
    private void UpdateDetailedView(SectionMappingItem item)
    {
        // A new detail view is built for each selection from the item's AnalysisResult and
        // embedded in the view's panel.
        var detailedView = _viewFactory.CreateViewDisplayingData(item.AnalysisResult);

        detailedView.EmbedIn(_view.DetailedViewPanel);
    }

    /// <summary>
    /// Updates the mapping type control based on selection state and available options
    /// </summary>
    private void UpdateMappingTypeControl()
    {
        var selectedViewModel = _view.SelectedMappingItem;

        if (selectedViewModel != null)
        {
            _view.SelectedMappingType = selectedViewModel.GetItem().ActiveSectionMappingType;
            _view.MappingTypeEnabled = true;
        }
        else
        {
            _view.SelectedMappingType = null;
            _view.MappingTypeEnabled = false;
        }
    }

    /// <summary>
    /// Updates the UI based on the current mapping type
    /// </summary>
    private void UpdateMappingUI(SectionMappingItem mappingItem)
    {
        // Detaching the old sub-presenter's events first stops it from raising feedback or row
        // refreshes for an item that is no longer shown.
        if (_currentMappingPresenter != null)
        {
            _currentMappingPresenter.MappingItemChanged -= OnMappingItemChanged;
            _currentMappingPresenter.FeedbackChanged -= OnFeedbackChanged;
        }
        OnFeedbackChanged(this, new FeedbackEventArgs(FeedbackType.None, ""));

        // The factory may return null for a type; then the mapping view is cleared and an info
        // message takes its place.
        _currentMappingPresenter = _presenterFactory.CreateMappingTypePresenter(mappingItem.ActiveSectionMappingType, mappingItem);
        if (_currentMappingPresenter == null)
        {
            _view.MappingView = null;
            var noMappingTypeMessage = new FeedbackEventArgs(FeedbackType.Info, strings.SecMap_FeedBackMsg_NoMappingTypeSet);
            OnFeedbackChanged(this, noMappingTypeMessage);
            return;
        }

        // Events are attached before Initialize so feedback raised during initialization reaches
        // the panel; the view is embedded before the sub-presenter subscribes to its own view
        // events.
        _currentMappingPresenter.FeedbackChanged += OnFeedbackChanged;
        _currentMappingPresenter.MappingItemChanged += OnMappingItemChanged;
        _currentMappingPresenter.Initialize();
        _view.MappingView = _currentMappingPresenter.GetView();
        _currentMappingPresenter.SubscribeToViewEvents();

    }

    private void ClearDetailedView()
    {
        _view.DetailedViewPanel.Controls.Clear();
    }

    private void HideFeedbackPanel()
    {
        _feedbackPanel.Hide();
        // Hiding the panel and collapsing its row go together, mirrored in reverse by
        // ShowFeedbackMessage.
        _view.CollapseFeedbackRow = true;
    }

    private void ShowFeedbackMessage(FeedbackType Type, string Message)
    {
        _view.CollapseFeedbackRow = false;
        _feedbackPanel.ShowMessage(Type, Message);
    }

    private void SubscribeToViewEvents()
    {
        _view.SelectedMappingItemChanged += OnSelectedMappingItemChanged;
        _view.MappingTypeChanged += OnMappingTypeChanged;
        _view.AllMappingItemsDeletionRequested += OnAllMappingItemsDeletionRequested;
        _view.SelectedMappingItemDeletionRequested += OnSelectedMappingItemDeletionRequested;
        _view.CloseAndDiscardRequested += OnCloseAndDiscardRequested;
        _view.CloseAndSaveRequested += OnCloseAndSaveRequested;
    }

    private bool HasInvalidItem(IEnumerable<SectionMappingItem> mappingItems)
    {
        return mappingItems.Any(item => !item.IsValid);
    }

    private List<string> GetTheNamesOfInvalidItems(IEnumerable<SectionMappingItem> mappingItems)
    {
        // Same test as HasInvalidItem, collecting names in list order for the warning message.
        var invalidNames = new List<string>();
        foreach (var item in mappingItems)
        {
            if (!item.IsValid)
            {
                invalidNames.Add(item.RevitSectionName);
            }
        }
        return invalidNames;
    }
}
