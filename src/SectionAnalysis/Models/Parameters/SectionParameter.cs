/*
 * Mutable value type for one named section value, with its number, whether it counts as a
 * dimension, and whether it is the entry holding the section name.
 */
namespace RevitApiDLL.SectionAnalysis.Models.Parameters;

using System.IO;

public struct SectionParameter
{
	public string Name { get; set; }
	public double Value { get; set; }
	public bool Valid { get; set; }
	public bool IsSectionName { get; set; }

	public void Create(string name, double value, bool valid, bool isSectionName)
	{
		Name = name;
		Value = value;
		Valid = valid;
		IsSectionName = isSectionName;
	}

	public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
	{
		// Fields are written in declaration order, each tagged with the prefix and its own name.
		writer.WriteString(Name, prefix, nameof(Name));
		writer.WriteDouble(Value, prefix, nameof(Value));
		writer.WriteBoolean(Valid, prefix, nameof(Valid));
		writer.WriteBoolean(IsSectionName, prefix, nameof(IsSectionName));
	}
}
