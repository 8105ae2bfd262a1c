/*
 * In-memory lookup of section data files keyed by file name; adding a file whose name is already
 * present is ignored, so the first one stays.
 */
namespace RevitApiDLL.SectionAnalysis.Models.SectionDataBase;

using System.Collections.Generic;

using RevitApiDLL.SectionAnalysis;

public class SectionDataBase
{
	/// <summary>
	/// Key = Filename.
	/// Value = SectionDataFile instance.
	/// </summary>
	private readonly Dictionary<string, SectionDataFile> _db = [];

	public void Add(SectionDataFile data)
	{
		if (!_db.ContainsKey(data.Filename))
			_db.Add(data.Filename, data);
	}

	public bool HasItem(string fileName, out SectionDataFile data)
	{
		return _db.TryGetValue(fileName, out data);
	}
}
