/*
 * Turns a structural analysis result into auto-mapping data, but only for shapes the injected
 * section repository reports as supported; an unsupported shape gives null instead of an error. A
 * uniform profile contributes one set of section dimensions, a tapered profile contributes its
 * start and end dimensions, and any other profile kind throws.
 */
using System.IO;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Profiles;
using RevitApiDLL.SectionMapping.Interfaces;
using RevitApiDLL.SectionMapping.Models;

namespace RevitApiDLL.SectionMapping.Services;

public class AutoParametricMappingService : IAutoParametricMappingService
{
    private readonly IAxisParamSectionDefinitionRepo _axisParamSecRepo;

    public AutoParametricMappingService(IAxisParamSectionDefinitionRepo axisParamSecRepo)
    {
        _axisParamSecRepo = axisParamSecRepo;
    }

    public AutoParametricMappingData? GenerateAutoMapping(StructuralAnalysisResult analysisResult)
    {
        if (!_axisParamSecRepo.IsShapeSupported(analysisResult.Shape))
        {
            return null;
        }

        // The uniform pattern is tested first, so a profile implementing both interfaces is
        // treated as uniform; the shape check above runs earlier, so an unsupported shape never
        // reaches the throw.
        var autoMappingData = analysisResult.Profile switch
        {
            IUniformProfile<SectionData> uProf => new AutoParametricMappingData(analysisResult.RevitSectionName,
                analysisResult.Shape,
                uProf.Section.Dimensions),
            ITaperedProfile<SectionData> tProf => new AutoParametricMappingData(analysisResult.RevitSectionName,
                analysisResult.Shape,
                tProf.StartSection.Dimensions,
                tProf.EndSection.Dimensions),
            _ => throw new InvalidDataException("Invalid profile type " + analysisResult.Profile.GetType().FullName)
        };

        return autoMappingData;
    }
}
