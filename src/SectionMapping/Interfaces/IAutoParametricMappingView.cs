/*
 * View for automatic parametric mapping. It takes write-only inputs for the recognized section
 * type, the Revit parameters and the recognized parameters, and it can draw the section and be
 * hidden or shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RevitApiDLL.SectionAnalysis.Utilities;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface IAutoParametricMappingView : IMappingView
{
    string RecognizedParametricSectionType { set; }
    List<SectionParameterViewModel> RevitSectionParameters { set; }
    List<ParamNameOrderRec> RecognizedSectionParameters { set; }
    /// <summary>
    /// Takes a callback that receives the Graphics on which to paint the section.
    /// </summary>
    void DrawSection(Action<Graphics> drawSectionAction);
    void HideView();
    void ShowView();
}
