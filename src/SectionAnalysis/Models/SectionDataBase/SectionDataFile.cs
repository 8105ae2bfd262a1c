namespace RevitApiDLL.SectionAnalysis.Models.SectionDataBase;

using System.Collections.Generic;
using System.Linq;

using RevitApiDLL.SectionAnalysis;
using RevitApiDLL.SectionAnalysis.Models.Parameters;

public class SectionDataFile(string fileName, FileHeader header)
{
	/// <summary>
	/// The name of the file (which also acts as the key in the database).
	/// </summary>
	public string Filename = fileName;

	/// <summary>
	/// The header from the file.
	/// </summary>
	public FileHeader Header = header;

	/// <summary>
	/// A list of sections in the file.
	/// </summary>
	public List<SectionParameters> Records;

	/// <summary>
	/// Records is created on first use. RecCount and the indexer treat a null list as empty.
	/// Returns the zero-based index of the added section.
	/// </summary>
	public int AddSection(SectionParameters section)
	{
		Records ??= [];
		Records.Add(section);
		return Records.Count - 1;
	}

	public int RecCount => Records?.Count ?? 0;

	/// <summary>
	/// First record whose section name matches exactly, or null.
	/// </summary>
	public SectionParameters this[string name] => Records?.FirstOrDefault(par => par.SectionName == name);
}
