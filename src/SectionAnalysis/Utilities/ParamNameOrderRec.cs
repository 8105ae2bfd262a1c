/*
 * Data-contract pair of a parameter name and index, defaulting to empty and -1, written as name
 * then index.
 */
namespace RevitApiDLL.SectionAnalysis.Utilities;

using System.IO;
using System.Runtime.Serialization;

[DataContract]
public class ParamNameOrderRec
{
	[DataMember]
	public string Name { get; set; } = "";

	[DataMember]
	public int Index { get; set; } = -1;

	public void WriteData(BinaryWriter writer, VersionRec fileVersion, string prefix)
	{
		writer.WriteString(Name, prefix, nameof(Name));
		writer.WriteInt32(Index, prefix, nameof(Index));
	}
}
