/*
 * Keeps one static table from section shape to a localized display name and a geometry object, and
 * answers each query from it: whether a shape is supported, the shape list for a picker, a shape's
 * ordered parameter names, and drawing a shape preview onto a Graphics surface. The table is
 * shared by all instances, and its geometry objects are created once and reused on every call. The
 * parameter and drawing lookups throw for a shape missing from the table, so callers can check
 * IsShapeSupported first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionAnalysis.Geometry;
using RevitApiDLL.SectionAnalysis.Utilities;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Presentation.ViewModels;
using RevitApiDLL.Resources;

namespace RevitApiDLL.SectionMapping.Services;

public class AxisParamSectionDefinitionRepo : IAxisParamSectionDefinitionRepo
{
    // All supported sections
    private static readonly Dictionary<StructuralSectionShape, (string, ParametricSectionGeometry)> SupportedShapes =
        new()
        {
            { StructuralSectionShape.CParFlane, (strings.CParFlane, new ParametricSectionGeometry_CParallel()) },
            { StructuralSectionShape.CSlopedFlange, (strings.CSlopedFlange, new ParametricSectionGeometry_CSloped()) },
            { StructuralSectionShape.IParFlange, (strings.IParFlange, new ParametricSectionGeometry_IParallel()) },
            { StructuralSectionShape.ISLopeFlange, (strings.ISLopeFlange, new ParametricSectionGeometry_ISloped()) },
            {
                StructuralSectionShape.ISplitParFlange,
                (strings.ISplitParFlange, new ParametricSectionGeometry_SplitParFlange())
            },
            {
                StructuralSectionShape.ISplitSlopeFlange,
                (strings.ISplitSlopeFlange, new ParametricSectionGeometry_SplitSlopedFlange())
            },
            { StructuralSectionShape.IWelded, (strings.IWelded, new ParametricSectionGeometry_IWelded()) },
            { StructuralSectionShape.IWideFlange, (strings.IWideFlange, new ParametricSectionGeometry_IWide()) },
            { StructuralSectionShape.LAngle, (strings.LAngle, new ParametricSectionGeometry_LAngle()) },
            { StructuralSectionShape.PipeStandard, (strings.PipeStandard, new ParametricSectionGeometry_Pipe()) },
            { StructuralSectionShape.RectHSS, (strings.RectHSS, new ParametricSectionGeometry_RectHSS()) },
            { StructuralSectionShape.RectPar, (strings.RectPar, new ParametricSectionGeometry_Rect()) },
            { StructuralSectionShape.RectBar, (strings.RectBar, new ParametricSectionGeometry_Rect()) },
            { StructuralSectionShape.RoundBar, (strings.RoundBar, new ParametricSectionGeometry_Round()) },
            { StructuralSectionShape.RoundHSS, (strings.RoundHSS, new ParametricSectionGeometry_RoundHSS()) },
            { StructuralSectionShape.StructuralTees, (strings.StructuralTees, new ParametricSectionGeometry_StructuralTees()) },
        };

    public bool IsShapeSupported(StructuralSectionShape sectionShape)
    {
        return SupportedShapes.ContainsKey(sectionShape);
    }

    public List<EnumDisplayViewModel<StructuralSectionShape>> GetAvailableShapes()
    {
        // Shapes come out in dictionary enumeration order, which for this insert-only dictionary
        // in practice follows the declaration order above, though Dictionary does not promise it.
        return SupportedShapes
            .Select(kvp => new EnumDisplayViewModel<StructuralSectionShape>(kvp.Key, kvp.Value.Item1)).ToList();
    }

    public List<ParamNameOrderRec> GetSectionParameters(StructuralSectionShape sectionShape)
    {
        if (!SupportedShapes.TryGetValue(sectionShape, out var a))
        {
            throw new InvalidOperationException($"The {sectionShape} is not supported!");
        }

        var secGeom = a.Item2;
        // The null-conditional check also catches a null geometry entry; a null parameter list is
        // treated as an error rather than being returned as empty.
        if (secGeom?.ParamNamesOrdered is null)
        {
            throw new InvalidOperationException($"The {secGeom} dose not contain parameter names!");
        }

        return secGeom.ParamNamesOrdered;
    }

    public void DrawSection(StructuralSectionShape sectionShape, Graphics graphics, bool enabled = true)
    {
        if (!SupportedShapes.TryGetValue(sectionShape, out var a))
        {
            throw new InvalidOperationException($"The {sectionShape} is not supported!");
        }

        var secGeom = a.Item2;
        // The enabled flag is passed through unchanged, so how a disabled preview looks is decided
        // by the geometry class.
        secGeom.Draw(graphics, enabled);
    }
}
