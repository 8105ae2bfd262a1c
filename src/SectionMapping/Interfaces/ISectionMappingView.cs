/*
 * Main section mapping dialog. It holds a list of mapping items, a mapping type selector, a slot
 * for the type-specific view and one for a feedback panel. It raises events for selection, type
 * change, deletion, and closing with or without saving.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RevitApiDLL.SectionMapping.Models;
using RevitApiDLL.SectionMapping.Models.Enums;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface ISectionMappingView
{
    List<SectionMappingItemViewModel> MappingItems { get; set; }
    /// <summary>
    /// Nullable, because no item may be selected.
    /// </summary>
    SectionMappingItemViewModel? SelectedMappingItem { get; }
    Panel DetailedViewPanel { get; }
    List<EnumDisplayViewModel<SectionMappingType>> AvailableMappingTypes { set; }
    /// <summary>
    /// Nullable, so the selector can hold no mapping type.
    /// </summary>
    SectionMappingType? SelectedMappingType { get; set; }
    bool MappingTypeEnabled { set; }
    /// <summary>
    /// Accepts null, as does FeedbackPanel below.
    /// </summary>
    UserControl? MappingView { set; }
    UserControl? FeedbackPanel { set; }
    bool ShowDeleteButtons { set; }
    string Title { set; }
    bool CollapseFeedbackRow { set; }
    event EventHandler SelectedMappingItemChanged;
    event EventHandler CloseAndDiscardRequested;
    event EventHandler CloseAndSaveRequested;
    event EventHandler<MappingTypeChangedEventArgs> MappingTypeChanged;
    event EventHandler AllMappingItemsDeletionRequested;
    event EventHandler<SectionMappingItem> SelectedMappingItemDeletionRequested;
    void CloseView(DialogResult dialogResult);
    /// <summary>
    /// Shows the view modally and returns its DialogResult.
    /// </summary>
    DialogResult ShowViewAsDialog();
    /// <summary>
    /// Takes a list index, so the index must refer to an entry in MappingItems.
    /// </summary>
    void RefreshAndRecolorMappingItem(int index);
}
