/*
 * Parses header lines, skipping the first, into index-aligned lists of parameter names and flags
 * marking length-type parameters, matching the headerData and validParams inputs of
 * SectionParameters.
 */
namespace RevitApiDLL.SectionAnalysis.Models.SectionDataBase;


using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

public class FileHeader
{
	public FileHeader(IEnumerable<string> data)
	{
		string[] separators = ["##"];

		NeededParams = [];
		ParamNames = [];
		foreach (var item in data.Skip(1))
		{
			// "H##Length" gives name H and flag true; a line without ## or with another type token
			// gives false.
			var splitted = item.Split(separators, StringSplitOptions.None);
			ParamNames.Add(splitted[0]);
			bool isNeeded = splitted.Length >= 2 && IsLengthParameter(splitted[1]);
			NeededParams.Add(isNeeded);
		}
	}

	private const string axisvmSectionParamLength = "SECTION_PROPERTY";

	private static readonly HashSet<string> LengthParameterTypes = new(StringComparer.OrdinalIgnoreCase)
	{
		"length",
		axisvmSectionParamLength,
	};

	public List<bool> NeededParams;
	public List<string> ParamNames;

	public static bool IsLengthParameter(string parameterTypeToken)
		=> !string.IsNullOrWhiteSpace(parameterTypeToken) && LengthParameterTypes.Contains(parameterTypeToken.Trim());
}
