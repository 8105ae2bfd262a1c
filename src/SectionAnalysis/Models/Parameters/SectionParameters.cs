/*
 * Ordered parameter list parsed from one comma-separated record: the first entry carries the
 * section name, the rest are numbers paired by index with header names and validity flags. It can
 * also produce a copy with a chosen set of valid dimensions and write itself to a binary stream.
 */
namespace RevitApiDLL.SectionAnalysis.Models.Parameters;

using System.Collections.Generic;
using System.IO;
using System.Linq;

using Newtonsoft.Json;

using RevitApiDLL.Resources;
using RevitApiDLL.SectionAnalysis.Models.SectionDataBase;


public class SectionParameters
{
	public List<SectionParameter> Parameters { get; set; }

	public SectionParameters()
	{
		Parameters = [];
	}

	public SectionParameters(IReadOnlyList<bool> validParams, IReadOnlyList<string> headerData, string data)
		: this()
	{
		// Leaves the parameters empty if validParams or headerData is null, or data is null or empty
		if (validParams is null || headerData is null || string.IsNullOrEmpty(data))
			return;

		// With headerData [H, B], validParams [true, false] and data "IPE100, 100, 55", the list
		// becomes IPE100 (name entry, value 0), H = 100 valid and B = 55 invalid; any count
		// mismatch leaves it empty.
		var values = data.Split([',']);
		if (values.Length != validParams.Count + 1)
			return;

		// validParams and headerData must have the same length.
		if (headerData.Count != validParams.Count)
			return;

		SectionParameter section = new();
		section.Create(values[0].Trim(), 0, true, true);
		Parameters.Add(section);

		for (int i = 0; i < validParams.Count; i++)
		{
			// Unparseable numbers become 0.0; the invariant culture makes a dot the decimal
			// separator.
			double value = double.TryParse(values[i + 1].Trim(), System.Globalization.NumberStyles.Float,
				System.Globalization.CultureInfo.InvariantCulture, out double parsed)
				? parsed
				: 0.0;

			SectionParameter parameter = new();
			parameter.Create(headerData[i], value, validParams[i], false);
			Parameters.Add(parameter);
		}
	}

	[JsonIgnore]
	public string SectionName => Parameters.Count > 0 ? Parameters[0].Name : string.Empty;

	[JsonIgnore]
	public int DimensionCount => Parameters.Count(p => p.Valid && !p.IsSectionName);

	public SectionParameters WithSelectedDimensions(IEnumerable<string> selectedNames)
	{
		HashSet<string> selectedSet = new(selectedNames, System.StringComparer.Ordinal);
		SectionParameters filtered = new();

		foreach (var param in Parameters)
		{
			// The struct copy lets Valid change without touching this list; names match ordinally
			// and case-sensitively, and the name entry keeps its flag.
			var copy = param;
			if (!copy.IsSectionName)
				copy.Valid = selectedSet.Contains(copy.Name);
			filtered.Parameters.Add(copy);
		}
		return filtered;
	}

	public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
	{
		writer.WriteInt32(Parameters.Count, prefix, "Parameters.Count");
		int i = 0;
		foreach (var item in Parameters)
		{
			item.WriteData(writer, fileVersion, prefix + $"Param[{i}]");
			i++;
		}
	}
}
