/*
 * Returns a file's entire content as a single string, given its path.
 */
namespace RevitApiDLL.AxisvmSectionLibrary.Interfaces;

public interface IFileReader
{
    string ReadAllText(string filePath);
}
