/*
 * Query contract over a section library. It lists cross-section shapes and gives their localized
 * names. It returns the tables for a shape and the cross sections for a table file name or for a
 * section name.
 */
using System.Collections.Generic;
using AXISVM_SectionLibraryExporter.Models;
using AXISVM_SectionLibraryExporter.Models.Enums;

namespace RevitApiDLL.AxisvmSectionLibrary.Interfaces;

public interface ISectionLibraryRepository
{
    IEnumerable<CrossSectionShape> GetAvailableShapes();
    string GetLocalizedShapeName(CrossSectionShape shape, SupportedLanguage currentLanguage);
    IEnumerable<SectionTable> GetTablesForShape(CrossSectionShape shape);
    /// <summary>
    /// The nullable return means a table file name can produce no table.
    /// </summary>
    SectionTable? GetTableByTableFileName(string tableFileName);
    IEnumerable<CrossSection> GetCrossSectionsForTableFileName(string tableFileName);
    /// <summary>
    /// Try-pattern lookup that needs both the section name and its parent table file name. The bool
    /// result says whether the shape, table and section out values were filled.
    /// </summary>
    bool TryGetDataFromCrossSectionName(string sectionName, string parentTableFileName, out SectionShapeGroup shape, out SectionTable table, out CrossSection section);
    IEnumerable<CrossSection> GetCrossSectionsByName(string sectionName);
}
