/*
 * Detail view for AxisVM cross sections. It receives the section list, the selection and the
 * details, and raises events when the selection changes or the detailed view is displayed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AXISVM_SectionLibraryExporter.Models;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface IAxisvmCrossSectionDetailView
{
    List<CrossSectionViewModel> CrossSections { set; }
    CrossSection SelectedSection { set; }
    CrossSectionDetailViewModel SectionDetails { set; }
    /// <summary>
    /// The event argument is the newly selected CrossSection.
    /// </summary>
    event EventHandler<CrossSection> CrossSectionSelectionChanged;
    UserControl GetControl();
    void SetTabPageBackgroundColor();
    event EventHandler DetailedViewDisplayed;
}
