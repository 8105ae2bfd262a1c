/*
 * Builds an automatic library mapping for an AxisVM analysis result, but only when the profile's
 * sections refer to library sections taken from a single table file.
 */
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Profiles;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;
using System;

namespace RevitApiDLL.SectionMapping.Services
{
    public class AutoLibraryMappingService : IAutoLibraryMappingService
    {
        /// <summary>
        /// An unknown profile type throws. A missing library reference or differing table files
        /// give null instead. For example, a start section "A" and an end section "B" from file X
        /// give a mapping named after the Revit section, with start "A" and end "B". The same
        /// sections spread across files X and Y give null.
        /// </summary>
        LibraryMappingData? IAutoLibraryMappingService.GenerateAutoLibraryMapping(AxisvmAnalysisResult analysisResult)
        {
            var extracted = analysisResult.Profile switch
            {
                IUniformProfile<AxisvmSectionData> u => ExtractFromUniformProfile(u),
                ITaperedProfile<AxisvmSectionData> tu => ExtractFromTaperedProfile(tu),
                _ => throw new InvalidOperationException("Unknown ISectionProfile type: " + analysisResult.Profile.GetType().Name),
            };

            if (extracted is not { } values)
                return null;

            // The tuple order is start name, end name, start file, end file, and both extractors
            // follow it.
            var (start, end, startFile, endFile) = values;

            if (startFile != endFile)
                return null;
            else
                return new LibraryMappingData(analysisResult.RevitSectionName, startFile, start, end);
        }

        /// <summary>
        /// A uniform profile has one section, so its name and file are duplicated. Start therefore
        /// equals end, and the file check always passes.
        /// </summary>
        private (string, string, string, string)? ExtractFromUniformProfile(IUniformProfile<AxisvmSectionData> uniform)
        {
            if (uniform.Section.AxisReference is not AxisvmLibrarySectionProperties props)
                return null;

            var sourceFilePath = props.AxisTableFileName;
            var sectionName = props.AxisSectionName;
            return (sectionName, sectionName, sourceFilePath, sourceFilePath);
        }

        private (string, string, string, string)? ExtractFromTaperedProfile(ITaperedProfile<AxisvmSectionData> uniform)
        {
            // Both ends must be library references; if either is not, no mapping is produced.
            if (uniform.StartSection.AxisReference is not AxisvmLibrarySectionProperties propsS)
                return null;
            if (uniform.EndSection.AxisReference is not AxisvmLibrarySectionProperties propsE)
                return null;

            return (propsS.AxisSectionName, propsE.AxisSectionName, propsS.AxisTableFileName, propsE.AxisTableFileName);
        }
    }
}
