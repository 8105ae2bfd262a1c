// Stand-in for the AxisVM program's COM side as the add-in drives it on the direct-export path
// (ExportToAxis.Export without a file name): start AxisVM, import the written file with its settings, show it.
// AxisVM is not installed here: OpenAxisVM reports no running program (0), so the path writes nothing.
namespace RevitApiDLL
{
    public class AxisVMModelBuilder
    {
        public AxisVMModelBuilder(ExportToAxis exportObj)
        {
        }

        /// <summary> Starts (or attaches to) AxisVM; a positive value on success. </summary>
        public int OpenAxisVM(int retryCount) => 0;

        /// <summary> Names of the temporary exchange file and its import-settings JSON. </summary>
        public void CreateTmpFilenames(ref string tmpFile, ref string tmpFileSettings)
        {
            string name = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            tmpFile = System.IO.Path.ChangeExtension(name, "rae");
            tmpFileSettings = System.IO.Path.ChangeExtension(name, "json");
        }

        /// <summary> Lets AxisVM import the file; a positive value on success. </summary>
        public int ImportFile(string fileName, string settingsFileName) => 0;

        public void ShowAxisVM()
        {
        }
    }
}
