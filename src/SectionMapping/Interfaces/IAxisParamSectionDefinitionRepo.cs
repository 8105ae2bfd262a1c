/*
 * Catalog of parametric section definitions keyed by Revit StructuralSectionShape. It covers a
 * support check, the list of available shapes, the section parameters and the drawing of a shape.
 */
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionAnalysis.Utilities;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;

namespace RevitApiDLL.SectionMapping.Interfaces;

public interface IAxisParamSectionDefinitionRepo
{
    bool IsShapeSupported(StructuralSectionShape sectionShape);
    List<EnumDisplayViewModel<StructuralSectionShape>> GetAvailableShapes();
    List<ParamNameOrderRec> GetSectionParameters(StructuralSectionShape sectionShape);
    /// <summary>
    /// The enabled argument is optional and defaults to true.
    /// </summary>
    void DrawSection(StructuralSectionShape sectionShape, Graphics graphics, bool enabled = true);
}
