/*
 * View for manual parametric mapping. The user picks a Revit section shape and then assigns the
 * available Revit dimensions to its parameters. Events fire when the section type or an assignment
 * changes.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;
using System;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface IManualParametricMappingView : IMappingView
{
    List<EnumDisplayViewModel<StructuralSectionShape>> AvailableParametricSectionTypes { set; }
    /// <summary>
    /// Readable as well as writable, unlike the list inputs, so the current choice can be read
    /// back.
    /// </summary>
    StructuralSectionShape SelectedParametricSectionType { get; set; }
    event EventHandler SelectedParametricSectionTypChanged;
    IReadOnlyList<string> AvailableRevitDimensions { set; }
    /// <summary>
    /// Also readable, so the edited assignments can be collected.
    /// </summary>
    IReadOnlyList<ParameterAssignmentViewModel> Assignments { get; set; }
    event EventHandler AssignmentChanged;
    void DrawSection(Action<System.Drawing.Graphics> drawSectionAction);
}
