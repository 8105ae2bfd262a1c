namespace RevitApiDLL.AxisvmSectionLibrary.Services
{
    /// <summary>
    /// Service for reading the contents of text files.
    /// </summary>
    public class FileReader : Interfaces.IFileReader
    {
        /// <summary>
        /// Reads the whole content of a file as text.
        /// </summary>
        /// <param name="filePath">The path to the file.</param>
        /// <returns>The text content of the file.</returns>
        public string ReadAllText(string filePath)
        {
            // The whole file is read into memory at once, and I/O exceptions from System.IO pass
            // through unchanged.
            return System.IO.File.ReadAllText(filePath);
        }
    }
}
