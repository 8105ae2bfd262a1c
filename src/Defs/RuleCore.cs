/*
 * Holds the fixed strings used across the add-in, plus two string helpers. StringConst groups
 * parameter names, file extensions, folder names, captions, language names with their culture
 * codes and a registry path. It also holds family and template names that are built on each read
 * by appending the Year value to a prefix. StringExtension.F wraps string.Format so that a bad
 * format string is logged and returned marked instead of throwing. The T overloads look up a
 * translation in a shared table by culture and fall back step by step to the input text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RevitApiDLL
{
	/// <summary>
	/// The const members are compiled into callers. The Year-based names are properties, so they
	/// are rebuilt on every read.
	/// </summary>
	public static class StringConst
	{
		/// <summary>
		/// Parameter names come in a plain form and in _1 and _2 suffixed forms, used as they
		/// stand.
		/// </summary>
		public const string axisParamList = "AxisParamsList";
		public const string axisParamList_1 = "AxisParamsList_1";
		public const string axisParamList_2 = "AxisParamsList_2";

		public const string importedFromAxis = "ImportedFromAxis";
		public const string axisSectionName = "AxisSectionName";
		public const string axisSectionName_1 = "AxisSectionName_1";
		public const string axisSectionName_2 = "AxisSectionName_2";
		public const string taperingElement = "TaperingElement";
		public const string axisSectionType = "AxisSectionType";
		public const string axisSectionType_1 = "AxisSectionType_1";
		public const string axisSectionType_2 = "AxisSectionType_2";
		public const string axisAx = "Ax";
		public const string axisIx = "Ix";
		public const string axisIy = "Iy";
		public const string axisIz = "Iz";
		public const string axisAx_1 = "Ax_1";
		public const string axisIx_1 = "Ix_1";
		public const string axisIy_1 = "Iy_1";
		public const string axisIz_1 = "Iz_1";
		public const string axisAx_2 = "Ax_2";
		public const string axisIx_2 = "Ix_2";
		public const string axisIy_2 = "Iy_2";
		public const string axisIz_2 = "Iz_2";

		public const string refLevel = "Ref. Level";
		public const string col = "_col";
		public const string beam = "_beam";
		public const string createStrucElem = "Create structural linear element";
		public const string createFootingElem = "Create structural footing element";
		/// <summary>
		/// Folder names start with a backslash, so they can be appended straight to a base path
		/// with no extra separator.
		/// </summary>
		public const string templatesFolder = @"\Templates";
		public const string protoTypesFolder = @"\Prototypes";

		public const string element = "Element";

		public const string axisVmRevitExport = "AxisVM_Revit_Export";
		public const string revitAxisVmExport = "Revit_AxisVM_Export";

		public const string materialSettingsForm = "MaterialSettingsForm.json";

		public const string extRfa = ".rfa";
		public const string extRft = ".rft";
		public const string extRvt = ".rvt";
		public const string extJson = ".json";

		/// <summary>
		/// comError1 carries a {0} placeholder for the error code and needs F or string.Format to
		/// fill it.
		/// </summary>
		public const string comError1 = "AxisVM COM server error. Error code: {0}";
		public const string comError2 = "COM server error";
		public const string sikeresImport = "Sikeres import";

		/// <summary>
		/// Language display names line up by position with the culture codes below. Each short code
		/// is a culture name that .NET accepts, so it can be passed to the T(string) overload.
		/// </summary>
		public const string englishLang = "English";
		public const string germanLang = "German";
		public const string italianLang = "Italian";
		public const string hungarianLang = "Hungarian";
		public const string frenchLang = "French";
		public const string polishLang = "Polish";
		public const string brazilianLang = "Brazilian";
		public const string rumanianLang = "Rumanian";
		public const string dutchLang = "Dutch";
		public const string englishShort = "en-GB";
		public const string germanShort = "de-DE";
		public const string italianShort = "it-IT";
		public const string hungarianShort = "hu-HU";
		public const string frenchShort = "fr-FR";
		public const string polishShort = "pl-PL";
		public const string brazilianShort = "pt-BR";
		public const string rumanianShort = "ro-RO";
		public const string dutchShort = "nl-NL";
		public const string info = "Info";
		/// <summary>
		/// Registry subkey path, written verbatim so its backslashes stay literal; prefLang is a
		/// value name.
		/// </summary>
		public const string revitAddInRegKey = @"SOFTWARE\AXISVM\REVITADDIN";
		public const string prefLang = "PREFLANG";

		public const string matCreatedBasedOnAxis = "Material is created based on imported data from AxisVM";
		public const string isoTropic = "Isotropic";
		public const string falseStr = "false";
		public const string materialStr = "Material_";
		public const string allWithStatic = "All items with statical models";
		public const string geomItems = "Geometric items";
		public const string linearItems = "Linear elements";
		public const string Columns = "Columns";
		public const string Beams = "Beams";
		public const string SurfaceElements = "Surface elements";
		public const string Walls = "Walls";
		public const string Floors = "Floors";
		public const string Supports = "Supports";
		public const string Reinforcements = "Reinforcements";
		public const string AxisVM = "AxisVM";
		public const string Empty = "empty";
		public const string clearProject = "Clear project";
		public const string baseLevel = "BaseLevel";
		public const string structFloorFromAxis = "Structural floor from AxisVM";
		public const string structWallFromAxis = "Structural wall from AxisVM";
		public const string structFoundationSlabFromAxis = "Structural FoundationSlab from AxisVM";
		public const string foundationSlabFromAxis = "Foundation slab from AxisVM";
		public const string foundationFromAxis = "Foundation from AxisVM";
		public const string suppportWallFromAxis = "Support wall from AxisVM";
		public const string structuralWallFromAxis = "Structural wall from AxisVM";
		public const string defGenWallFromAxis = "Default generated support from AxisVM";
		public const string defFoundation = "def_foundation_";
		public const string importingElements = "Importing elements";
		public const string importingHoles = "Importing holes";
		public const string importingSupportElements = "Importing support elements";
		public const string importingHolesToFSlabs = "Importing holes into floor slabs";
		public const string importingWorkFlowGuid = "Importing WorkFlowGuids";
		public const string length = "length";
		public const string defSupportFile = "DefSupportParams.json";
		public const string twopointsneeded = "2 points are expected for a line";
		public const string threepointsneeded = "3 points are expected for a circular arc";
		public const string unhandledcase = "Unhandled case";
		public const string unhandledloadtype = "Unhandled load type";
		public const string unknownnature = "Unknown nature";

		public const string workflowparameter = "AxisRevitWorkflowID";
		public const string workflowgroup = "Axis_WorkFlow";
		public const string sharedParametersFileName = "SharedParameters";
		public const string extTxt = ".txt";
		public const string injectProjectParams = "Injecting project parameters";
		public const string injectWorkFlowParams = "Injecting workflow parameters";
		public const string workFlowParameterGuid = "f40c8803-b270-4587-8fea-8a3388d2315f";
		public const string deletingObjects = "Deleting objects from project";

		/// <summary>
		/// Single source of the suffix that every family and template name below appends. Changing
		/// it renames all of them at once.
		/// </summary>
		private static int Year { get { return 2025; } }

		// Axis TemplateProject paraméterek
		
		public static string ColTemplate { get { return "col_" + Year; } }
		/// <summary>
		/// Each name is a prefix plus Year; BeamTemplate, for example, yields "beam_" followed by
		/// the Year value.
		/// </summary>
		public static string BeamTemplate { get { return "beam_" + Year; } }
		public static string WallTemplate { get { return "wall_" + Year; } } // Pillér fal falvég
		public static string FoundTemplate { get { return "found_" + Year; } }
		public static string DomainTemplate { get { return "domain_" + Year; } }
		
		// Prefabrikált család paraméterek

		public static string ColPreRect { get { return "rect_col_" + Year; } }
		/// <summary>
		/// Prefabricated family names follow one pattern: section shape, then col or beam, then
		/// optional tags such as r0, ri0, ro0 or reqt, then Year.
		/// </summary>
		public static string BeamPreRect { get { return "rect_beam_" + Year; } }

		public static string ColPreI { get { return "I_col_" + Year; } }
		public static string BeamPreI { get { return "I_beam_" + Year; } }
		public static string ColPreI_R0 { get { return "I_col_r0_" + Year; } }
		public static string BeamPreI_R0 { get { return "I_beam_r0_" + Year; } }

		public static string ColPreT { get { return "T_col_" + Year; } }
		public static string BeamPreT { get { return "T_beam_" + Year; } }
		public static string ColPreT_R0 { get { return "T_col_r0_" + Year; } }
		public static string BeamPreT_R0 { get { return "T_beam_r0_" + Year; } }

		public static string ColPreRhss { get { return "RHSS_col_" + Year; } }
		public static string BeamPreRhss { get { return "RHSS_beam_" + Year; } }
		public static string ColPreRhss_Reqt { get { return "RHSS_col_reqt_" + Year; } }
		public static string BeamPreRhss_Reqt { get { return "RHSS_beam_reqt_" + Year; } }
		public static string ColPreRhss_R0 { get { return "RHSS_col_r0_" + Year; } }
		public static string BeamPreRhss_R0 { get { return "RHSS_beam_r0_" + Year; } }
		
		public static string ColPreO { get { return "O_col_" + Year; } }
		public static string BeamPreO { get { return "O_beam_" + Year; } }

		public static string ColPreL { get { return "L_col_" + Year; } }
		public static string BeamPreL { get { return "L_beam_" + Year; } }
		public static string ColPreL_Ri0 { get { return "L_col_ri0_" + Year; } }
		public static string BeamPreL_Ri0 { get { return "L_beam_ri0_" + Year; } }
		public static string ColPreL_Ri0_Ro0 { get { return "L_col_ri0_ro0_" + Year; } }
		public static string BeamPreL_Ri0_Ro0 { get { return "L_beam_ri0_ro0_" + Year; } }
		public static string ColPreL_Ro0 { get { return "L_col_ro0_" + Year; } }
		public static string BeamPreL_Ro0 { get { return "L_beam_ro0_" + Year; } }

		public static string ColPrePipe { get { return "Pipe_col_" + Year; } }
		public static string BeamPrePipe { get { return "Pipe_beam_" + Year; } }

		/// <summary>
		/// Unlike the names above, this parameter name has no Year suffix.
		/// </summary>
		public static string DomainTemplateMaterialParam { get { return "StructuralMaterial"; } }

	}

	public static class StringExtension
	{
		/// <summary>
		/// Logger channel at warning level; F reports format failures through it.
		/// </summary>
		private static Logger Log = Logger.GetChannel("StringExtension", eLogLevel.Warning);
		/// <summary>
		/// Translation table. The outer key is the source text; the inner key is a full culture
		/// name, a two-letter language code or "en". Only T reads it.
		/// </summary>
		private static Dictionary<string, Dictionary<string, string>> Dic = new Dictionary<string, Dictionary<string, string>>();

		/// <summary>
		/// Formats with string.Format. On any exception, such as the FormatException from "{1}"
		/// given one argument, it logs the text and returns it prefixed with "!!Format!! " instead
		/// of throwing.
		/// </summary>
		public static string F(this string str, params object[] args)
		{
			try
			{
				return string.Format(str, args);
			}
			catch (Exception ex)
			{
				Log.Exception("Format error:" + str, ex);
				return "!!Format!! " + str;
			}
		}

		public static bool LoadTextDictionary(string filename)
		{
			return true;
		}

		/// <summary>
		/// Null falls back to the current culture. Lookup tries the full culture name, then the
		/// two-letter code, then "en", then returns the input itself. For de-AT that means "de-AT",
		/// then "de", then "en"; text absent from the table comes back unchanged.
		/// </summary>
		public static string T(this string str, CultureInfo resourceCulture = null)
		{
			if (resourceCulture == null)
				resourceCulture = CultureInfo.CurrentCulture;

			if (Dic.ContainsKey(str))
			{
				Dictionary<string, string> translations = Dic[str];
				if (translations.ContainsKey(resourceCulture.Name))
					return translations[resourceCulture.Name];
				if (translations.ContainsKey(resourceCulture.TwoLetterISOLanguageName))
					return translations[resourceCulture.TwoLetterISOLanguageName];
				if (translations.ContainsKey("en"))
					return translations["en"];
			}
			return str;
		}

		/// <summary>
		/// Builds a CultureInfo from the code. If the constructor rejects the name, the current
		/// culture is used instead.
		/// </summary>
		public static string T(this string str, string langXX)
		{
			try
			{
				return T(str, new CultureInfo(langXX));
			}
			catch
			{
				// The cast selects the CultureInfo overload; a bare null would be ambiguous
				// between the two overloads and would not compile.
				return T(str, (CultureInfo)null);
			}
		}
	}
}
