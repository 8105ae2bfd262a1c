/*
 * View for mapping from the AxisVM section library. It holds lists of shapes and tables, each with
 * a selection and a change event. It shows either a tapered layout with start and end detail views
 * or a layout with a single detail view.
 */
using System;
using System.Collections.Generic;
using AXISVM_SectionLibraryExporter.Models;
using AXISVM_SectionLibraryExporter.Models.Enums;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface IFromAxisvmLibMappingView : IMappingView
{
    List<EnumDisplayViewModel<CrossSectionShape>> Shapes { set; }
    CrossSectionShape SelectedShape { set; }
    event EventHandler<CrossSectionShape> ShapeSelectionChanged;
    List<SectionTableViewModel> Tables { set; }
    SectionTable SelectedTable { set; }
    event EventHandler<SectionTable> TableSelectionChanged;
    /// <summary>
    /// Tapered sections get two IAxisvmCrossSectionDetailView instances, one for the start and one
    /// for the end.
    /// </summary>
    void ShowTaperedLayout(IAxisvmCrossSectionDetailView startView, IAxisvmCrossSectionDetailView endView);
    void ShowNonTaperedLayout(IAxisvmCrossSectionDetailView detailView);
}
