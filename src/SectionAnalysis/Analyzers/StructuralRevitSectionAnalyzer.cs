/*
 * Reads the structural section definition that Revit keeps on a family instance's type and turns
 * its dimensions into a named parameter set measured in millimeters. Analyze follows the instance
 * to its type symbol and then to the type's StructuralSection, and it returns null at the first
 * link that is missing. CreateSectionParameters switches on the section's shape, checks that the
 * section object is the subclass that shape implies, and copies each needed dimension under a
 * short key. Instance overrides are applied to the finished set, which is then wrapped as a single
 * SectionData inside a uniform profile and returned with the instance name and shape.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure.StructuralSections;
using RevitApiDLL.SectionAnalysis.Analyzers;
using RevitApiDLL.SectionAnalysis.Interfaces;
using RevitApiDLL.SectionAnalysis.Models.AnalysisResults;
using RevitApiDLL.SectionAnalysis.Models.CrossSectionData;
using RevitApiDLL.SectionAnalysis.Models.Parameters;
using RevitApiDLL.SectionAnalysis.Models.Profiles;

namespace RevitApiDLL.SectionAnalysis.Analyzers
{
    /// <summary>
    /// Implements ISectionAnalyzer from the section data stored on the family type alone, without
    /// reading any element geometry. A null result from Analyze means the element cannot be
    /// described this way.
    /// </summary>
    public class StructuralRevitSectionAnalyzer : ISectionAnalyzer
    {
        /// <summary>
        /// Receives a Debug message at each early exit and one Info message when an analysis
        /// succeeds.
        /// </summary>
        private readonly Logger _logger;
        /// <summary>
        /// Called once per analysis, and only after extraction has produced a non-null parameter
        /// set.
        /// </summary>
        private readonly IParameterOverrideService _overrideService;

        /// <summary>
        /// Both dependencies are stored exactly as passed. There is no null check, so a null
        /// argument only shows up when Analyze first uses it.
        /// </summary>
        public StructuralRevitSectionAnalyzer(Logger logger, IParameterOverrideService overrideService)
        {
            _logger = logger;
            _overrideService = overrideService;
        }

        /// <summary>
        /// Returns null in three cases: the instance has no type symbol, the type has no
        /// StructuralSection, or CreateSectionParameters rejects the shape or the section's class.
        /// Otherwise the result carries familyInstance.Name, the native shape and a profile that
        /// holds one SectionData.
        /// </summary>
        public ISectionAnalysisResult? Analyze(FamilyInstance familyInstance)
        {
            // Pairs the name with the element id and is used only in log text, so instances that
            // share a name can still be told apart in the log.
            string logInstanceName = $"{familyInstance.Name} [ID: {familyInstance.Id}]";
            _logger.Debug($"Starting Native analysis for: {logInstanceName}");

            // Dimensions are read from the type, so every instance of one symbol starts from the
            // same base values until overrides are applied.
            FamilySymbol? familySymbol = familyInstance.Symbol;
            if (familySymbol == null)
            {
                _logger.Debug($"FamilySymbol is null for {logInstanceName}. Cannot proceed with Native analysis.");
                return null;
            }

            // Families whose type has no structural section definition end here. They are logged
            // at Debug level, not as errors.
            StructuralSection? structuralSection = familySymbol.GetStructuralSection();
            if (structuralSection == null)
            {
                _logger.Debug($"Native StructuralSection definition not found for {logInstanceName}. Cannot proceed with Native analysis.");
                return null;
            }

            // The shape chooses which subclass CreateSectionParameters expects the section object
            // to be, and it is also stored on the returned result.
            StructuralSectionShape sectionShape = structuralSection.StructuralSectionShape;
            _logger.Debug($"Identified StructuralSectionShape: {sectionShape} for {logInstanceName}");

            // The instance name, not the symbol name, becomes the section-name entry in the set.
            var sectionParameters = CreateSectionParameters(structuralSection, sectionShape, familyInstance.Name);

            // Null here covers two cases: shapes that have no case in the switch, and sections
            // whose runtime class does not match their shape.
            if (sectionParameters == null)
            {
                _logger.Debug($"Failed to extract parameters from StructuralSection for {logInstanceName}. Shape {sectionShape} might be unsupported or malformed.");
                return null;
            }

            // Runs only on a fully built set. The entries it receives are already converted to
            // millimeters, and the name entry comes first.
            _overrideService.ApplyInstanceOverrides(sectionParameters, familyInstance);

            _logger.Info($"Native analysis successfully completed for {logInstanceName}.");

            // UniformProfile wraps this one SectionData. No data per position along the member is
            // built here, because a type-level section has a single set of dimensions.
            var sectionData = new SectionData(sectionParameters);
            var profile = new UniformProfile<SectionData>(sectionData);
            // The instance name and the native shape enum are kept next to the profile, so they
            // can be read from the result.
            return new StructuralAnalysisResult(familyInstance.Name, sectionShape, profile);
        }
        /// <summary>
        /// Builds the set in a fixed order: the section-name entry first, then the shape's
        /// dimensions in the order its case adds them. Every length is converted from Revit's
        /// internal feet to millimeters; an internal Height of 1.0 becomes 304.8 and 0.5 becomes
        /// 152.4. Returns null for any shape without a case, and whenever the object is not the
        /// subclass its shape implies. In both cases the partly filled set is discarded.
        /// </summary>
        private SectionParameters? CreateSectionParameters(
            StructuralSection structuralSection,
            StructuralSectionShape sectionShape,
            string sectionName)
        {
            // The name entry keeps its text in Name with IsSectionName set. Its Value is fixed at
            // 0, so it holds no dimension, and dimension entries are told apart by IsSectionName
            // being false.
            SectionParameters sectionParams = new SectionParameters();

            // Set section name
            sectionParams.Parameters.Add(new SectionParameter
            {
                IsSectionName = true,
                Name = sectionName,
                Valid = true,
                Value = 0
            });

            // Each case follows the same pattern: match the section against one class, convert
            // each needed property, then add one entry per key. Where H and B appear they always
            // hold Height and Width. Fillet keys differ between cases: r, r1 and r2 map to
            // different properties depending on the shape.
            switch (sectionShape)
            {
                // Both circular shapes share this branch and must be StructuralSectionRound. Only
                // the diameter is stored, under D, and no wall thickness is stored. An internal
                // Diameter of 1.0 gives D = 304.8.
                case StructuralSectionShape.Circular:
                case StructuralSectionShape.HSSCircular:
                    if (structuralSection is StructuralSectionRound circular)
                    {
                        double diameter = UnitUtils.ConvertFromInternalUnits(circular.Diameter, UnitTypeId.Millimeters);
                        // Valid is set true for every dimension without looking at the value, here
                        // and in every later case, so a zero converted length is stored as 0.
                        sectionParams.Parameters.Add(new SectionParameter
                        {
                            IsSectionName = false,
                            Name = "D",
                            Value = diameter,
                            Valid = true
                        });
                    }
                    else return null;
                    break;

                // The plain, concrete and precast rectangular shapes and the precast square all
                // share one branch. All of them must be StructuralSectionRectangular, and they
                // yield only H and B.
                case StructuralSectionShape.Rectangular:
                case StructuralSectionShape.Concrete_Rectangular:
                case StructuralSectionShape.Precast_Rectangular:
                case StructuralSectionShape.Precast_Square:
                    // A precast square still gets two separate entries, H from Height and B from
                    // Width, even when the two are equal.
                    if (structuralSection is StructuralSectionRectangular rectangular)
                    {
                        double height = UnitUtils.ConvertFromInternalUnits(rectangular.Height, UnitTypeId.Millimeters);
                        double width = UnitUtils.ConvertFromInternalUnits(rectangular.Width, UnitTypeId.Millimeters);
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Value = height, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B", Value = width, Valid = true });
                    }
                    else return null;
                    break;

                // RectangleHSS is matched against StructuralSectionGeneralH. Any other runtime
                // class makes the whole method return null.
                case StructuralSectionShape.RectangleHSS:
                    if (structuralSection is StructuralSectionGeneralH hssRect)
                    {
                        double height = UnitUtils.ConvertFromInternalUnits(hssRect.Height, UnitTypeId.Millimeters);
                        double width = UnitUtils.ConvertFromInternalUnits(hssRect.Width, UnitTypeId.Millimeters);
                        double thickness = UnitUtils.ConvertFromInternalUnits(hssRect.WallDesignThickness, UnitTypeId.Millimeters);
                        // Here r1 gets InnerFillet and r2 gets OuterFillet. This differs from the
                        // sloped-flange cases, where r1 is the flange fillet and r2 the web
                        // fillet.
                        double innerFillet = UnitUtils.ConvertFromInternalUnits(hssRect.InnerFillet, UnitTypeId.Millimeters);
                        double outerFillet = UnitUtils.ConvertFromInternalUnits(hssRect.OuterFillet, UnitTypeId.Millimeters);

                        // Five entries are added in the order H, B, tw, r1, r2.
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Value = height, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B", Value = width, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tw", Value = thickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r1", Value = innerFillet, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r2", Value = outerFillet, Valid = true });
                    }
                    else return null;
                    break;

                // PipeStandard stores D from Diameter and t from WallDesignThickness. Its wall key
                // is t, not the tw used for the rectangular HSS wall.
                case StructuralSectionShape.PipeStandard:
                    if (structuralSection is StructuralSectionPipeStandard pipe)
                    {
                        double diameter = UnitUtils.ConvertFromInternalUnits(pipe.Diameter, UnitTypeId.Millimeters);
                        double thickness = UnitUtils.ConvertFromInternalUnits(pipe.WallDesignThickness, UnitTypeId.Millimeters);
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "D", Value = diameter, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "t", Value = thickness, Valid = true });
                    }
                    else return null;
                    break;

                // Produces the same two keys, D and t, as PipeStandard, but the section must be
                // StructuralSectionRoundHSS.
                case StructuralSectionShape.RoundHSS:
                    if (structuralSection is StructuralSectionRoundHSS hssRound)
                    {
                        double diameter = UnitUtils.ConvertFromInternalUnits(hssRound.Diameter, UnitTypeId.Millimeters);
                        double thickness = UnitUtils.ConvertFromInternalUnits(hssRound.WallDesignThickness, UnitTypeId.Millimeters);
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "D", Value = diameter, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "t", Value = thickness, Valid = true });
                    }
                    else return null;
                    break;
                case StructuralSectionShape.IParallelFlange:
                    if (structuralSection is StructuralSectionIParallelFlange iSection)
                    {
                        double depth = UnitUtils.ConvertFromInternalUnits(iSection.Height, UnitTypeId.Millimeters);
                        double width = UnitUtils.ConvertFromInternalUnits(iSection.Width, UnitTypeId.Millimeters);
                        double flangeThickness = UnitUtils.ConvertFromInternalUnits(iSection.FlangeThickness, UnitTypeId.Millimeters);
                        double webThickness = UnitUtils.ConvertFromInternalUnits(iSection.WebThickness, UnitTypeId.Millimeters);
                        double filletRadius = UnitUtils.ConvertFromInternalUnits(iSection.WebFillet, UnitTypeId.Millimeters);

                        // Five entries are added in the order H, B, tf, tw, r.
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Value = depth, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B", Value = width, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r", Value = filletRadius, Valid = true });
                    }
                    else return null;
                    break;

                case StructuralSectionShape.ISlopedFlange:
                    if (structuralSection is StructuralSectionISlopedFlange iSlopedFlange)
                    {
                        double height = UnitUtils.ConvertFromInternalUnits(iSlopedFlange.Height, UnitTypeId.Millimeters);
                        double width = UnitUtils.ConvertFromInternalUnits(iSlopedFlange.Width, UnitTypeId.Millimeters);
                        double flangeThickness = UnitUtils.ConvertFromInternalUnits(iSlopedFlange.FlangeThickness, UnitTypeId.Millimeters);
                        double webThickness = UnitUtils.ConvertFromInternalUnits(iSlopedFlange.WebThickness, UnitTypeId.Millimeters);
                        double flangeFillet = UnitUtils.ConvertFromInternalUnits(iSlopedFlange.FlangeFillet, UnitTypeId.Millimeters);
                        double webFillet = UnitUtils.ConvertFromInternalUnits(iSlopedFlange.WebFillet, UnitTypeId.Millimeters);

                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Value = height, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B", Value = width, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r1", Value = flangeFillet, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r2", Value = webFillet, Valid = true });
                    }
                    else return null;
                    break;

                // The wide-flange output matches IParallelFlange key for key: H, B, tf, tw and r,
                // with r taken from WebFillet and no flange fillet.
                case StructuralSectionShape.IWideFlange:
                    if (structuralSection is StructuralSectionIWideFlange iWideFlange)
                    {
                        double height = UnitUtils.ConvertFromInternalUnits(iWideFlange.Height, UnitTypeId.Millimeters);
                        double width = UnitUtils.ConvertFromInternalUnits(iWideFlange.Width, UnitTypeId.Millimeters);
                        double flangeThickness = UnitUtils.ConvertFromInternalUnits(iWideFlange.FlangeThickness, UnitTypeId.Millimeters);
                        double webThickness = UnitUtils.ConvertFromInternalUnits(iWideFlange.WebThickness, UnitTypeId.Millimeters);
                        double filletRadius = UnitUtils.ConvertFromInternalUnits(iWideFlange.WebFillet, UnitTypeId.Millimeters);

                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Value = height, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B", Value = width, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r", Value = filletRadius, Valid = true });
                    }
                    else return null;
                    break;

                case StructuralSectionShape.IWelded:
                    if (structuralSection is StructuralSectionIWelded iWelded)
                    {
                        double height = UnitUtils.ConvertFromInternalUnits(iWelded.Height, UnitTypeId.Millimeters);
                        double width1 = UnitUtils.ConvertFromInternalUnits(iWelded.TopFlangeWidth, UnitTypeId.Millimeters);
                        double width2 = UnitUtils.ConvertFromInternalUnits(iWelded.BottomFlangeWidth, UnitTypeId.Millimeters);
                        double webThickness = UnitUtils.ConvertFromInternalUnits(iWelded.WebThickness, UnitTypeId.Millimeters);
                        double flangeThickness1 = UnitUtils.ConvertFromInternalUnits(iWelded.TopFlangeThickness, UnitTypeId.Millimeters);
                        double flangeThickness2 = UnitUtils.ConvertFromInternalUnits(iWelded.BottomFlangeThickness, UnitTypeId.Millimeters);

                        // Entries are added in the order H, B1, B2, tw, tf1, tf2, so the widths
                        // come before the thicknesses, unlike the other cases.
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Value = height, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B1", Value = width1, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B2", Value = width2, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tf1", Value = flangeThickness1, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tf2", Value = flangeThickness2, Valid = true });
                    }
                    else return null;
                    break;

                // Structural tees follow the sloped-flange layout: six entries, with r1 from
                // FlangeFillet and r2 from WebFillet.
                case StructuralSectionShape.StructuralTees:
                    if (structuralSection is StructuralSectionStructuralTees teeSection)
                    {
                        double height = UnitUtils.ConvertFromInternalUnits(teeSection.Height, UnitTypeId.Millimeters);
                        double width = UnitUtils.ConvertFromInternalUnits(teeSection.Width, UnitTypeId.Millimeters);
                        double flangeThickness = UnitUtils.ConvertFromInternalUnits(teeSection.FlangeThickness, UnitTypeId.Millimeters);
                        double webThickness = UnitUtils.ConvertFromInternalUnits(teeSection.WebThickness, UnitTypeId.Millimeters);
                        double flangeFillet = UnitUtils.ConvertFromInternalUnits(teeSection.FlangeFillet, UnitTypeId.Millimeters);
                        double webFillet = UnitUtils.ConvertFromInternalUnits(teeSection.WebFillet, UnitTypeId.Millimeters);

                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Value = height, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B", Value = width, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r1", Value = flangeFillet, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r2", Value = webFillet, Valid = true });
                    }
                    else return null;
                    break;

                // WTee is matched against StructuralSectionGeneralW and yields the same six keys
                // in the same order as StructuralTees.
                case StructuralSectionShape.WTee:
                    if (structuralSection is StructuralSectionGeneralW wTee)
                    {
                        double height = UnitUtils.ConvertFromInternalUnits(wTee.Height, UnitTypeId.Millimeters);
                        double width = UnitUtils.ConvertFromInternalUnits(wTee.Width, UnitTypeId.Millimeters);
                        double flangeThickness = UnitUtils.ConvertFromInternalUnits(wTee.FlangeThickness, UnitTypeId.Millimeters);
                        double webThickness = UnitUtils.ConvertFromInternalUnits(wTee.WebThickness, UnitTypeId.Millimeters);
                        double filletRadius1 = UnitUtils.ConvertFromInternalUnits(wTee.FlangeFillet, UnitTypeId.Millimeters);
                        double filletRadius2 = UnitUtils.ConvertFromInternalUnits(wTee.WebFillet, UnitTypeId.Millimeters);

                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Value = height, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B", Value = width, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r1", Value = filletRadius1, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r2", Value = filletRadius2, Valid = true });
                    }
                    else return null;
                    break;

                // The parallel-flange channel mirrors the parallel-flange I: five entries ending
                // in r, which comes from WebFillet.
                case StructuralSectionShape.CParallelFlange:
                    if (structuralSection is StructuralSectionCParallelFlange cTee)
                    {
                        double height = UnitUtils.ConvertFromInternalUnits(cTee.Height, UnitTypeId.Millimeters);
                        double width = UnitUtils.ConvertFromInternalUnits(cTee.Width, UnitTypeId.Millimeters);
                        double flangeThickness = UnitUtils.ConvertFromInternalUnits(cTee.FlangeThickness, UnitTypeId.Millimeters);
                        double webThickness = UnitUtils.ConvertFromInternalUnits(cTee.WebThickness, UnitTypeId.Millimeters);
                        double filletRadius = UnitUtils.ConvertFromInternalUnits(cTee.WebFillet, UnitTypeId.Millimeters);

                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Value = height, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B", Value = width, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r", Value = filletRadius, Valid = true });
                    }
                    else return null;
                    break;

                // The sloped-flange channel mirrors the sloped-flange I: six entries, with r1 from
                // FlangeFillet and r2 from WebFillet.
                case StructuralSectionShape.CSlopedFlange:
                    if (structuralSection is StructuralSectionCSlopedFlange cSlopedFlange)
                    {
                        double height = UnitUtils.ConvertFromInternalUnits(cSlopedFlange.Height, UnitTypeId.Millimeters);
                        double width = UnitUtils.ConvertFromInternalUnits(cSlopedFlange.Width, UnitTypeId.Millimeters);
                        double flangeThickness = UnitUtils.ConvertFromInternalUnits(cSlopedFlange.FlangeThickness, UnitTypeId.Millimeters);
                        double webThickness = UnitUtils.ConvertFromInternalUnits(cSlopedFlange.WebThickness, UnitTypeId.Millimeters);
                        double flangeFillet = UnitUtils.ConvertFromInternalUnits(cSlopedFlange.FlangeFillet, UnitTypeId.Millimeters);
                        double webFillet = UnitUtils.ConvertFromInternalUnits(cSlopedFlange.WebFillet, UnitTypeId.Millimeters);

                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Value = height, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B", Value = width, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r1", Value = flangeFillet, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r2", Value = webFillet, Valid = true });
                    }
                    else return null;
                    break;

                case StructuralSectionShape.ISplitParallelFlange:
                    if (structuralSection is StructuralSectionISplitParallelFlange iSplitParallelFlange)
                    {
                        double height = UnitUtils.ConvertFromInternalUnits(iSplitParallelFlange.Height, UnitTypeId.Millimeters);
                        double width = UnitUtils.ConvertFromInternalUnits(iSplitParallelFlange.Width, UnitTypeId.Millimeters);
                        double flangeThickness = UnitUtils.ConvertFromInternalUnits(iSplitParallelFlange.FlangeThickness, UnitTypeId.Millimeters);
                        double webThickness = UnitUtils.ConvertFromInternalUnits(iSplitParallelFlange.WebThickness, UnitTypeId.Millimeters);
                        double filletRadius = UnitUtils.ConvertFromInternalUnits(iSplitParallelFlange.WebFillet, UnitTypeId.Millimeters);

                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Value = height, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B", Value = width, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r", Value = filletRadius, Valid = true });
                    }
                    else return null;
                    break;

                case StructuralSectionShape.ISplitSlopedFlange:
                    if (structuralSection is StructuralSectionISplitSlopedFlange iSplitSlopedFlange)
                    {
                        double height = UnitUtils.ConvertFromInternalUnits(iSplitSlopedFlange.Height, UnitTypeId.Millimeters);
                        double width = UnitUtils.ConvertFromInternalUnits(iSplitSlopedFlange.Width, UnitTypeId.Millimeters);
                        double flangeThickness = UnitUtils.ConvertFromInternalUnits(iSplitSlopedFlange.FlangeThickness, UnitTypeId.Millimeters);
                        double webThickness = UnitUtils.ConvertFromInternalUnits(iSplitSlopedFlange.WebThickness, UnitTypeId.Millimeters);
                        double flangeFillet = UnitUtils.ConvertFromInternalUnits(iSplitSlopedFlange.FlangeFillet, UnitTypeId.Millimeters);
                        double webFillet = UnitUtils.ConvertFromInternalUnits(iSplitSlopedFlange.WebFillet, UnitTypeId.Millimeters);

                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "H", Value = height, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "B", Value = width, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tf", Value = flangeThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "tw", Value = webThickness, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r1", Value = flangeFillet, Valid = true });
                        sectionParams.Parameters.Add(new SectionParameter { IsSectionName = false, Name = "r2", Value = webFillet, Valid = true });
                    }
                    else return null;
                    break;

                // Any shape value not listed above ends extraction with null, which Analyze logs
                // as unsupported or malformed.
                default:
                    return null;
            }

            // Reached only after a matched case has added its entries. The returned set therefore
            // always holds the name entry plus at least one dimension, and no key appears twice.
            return sectionParams;
        }


    }
}
