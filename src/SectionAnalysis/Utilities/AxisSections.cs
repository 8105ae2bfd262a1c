/*
 * Loads Axissections.xml from the folder of the executing assembly into an XmlDocument when
 * constructed; if the file is absent, fData stays null.
 */
namespace RevitApiDLL.SectionAnalysis.Utilities;

using System.IO;
using System.Reflection;
using System.Xml;

public class AxisSections
{
	private string filename = "";
	public XmlDocument fData;

	public AxisSections()
	{
		string exeFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		filename = Path.Combine(exeFolder, "Axissections.xml");

		LoadFromXML();
	}

	private void LoadFromXML()
	{
		if (!File.Exists(filename))
		{
			return;
		}

		fData = new XmlDocument();
		fData.Load(filename);
	}
}
