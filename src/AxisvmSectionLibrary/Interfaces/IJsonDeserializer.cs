/*
 * Turns a JSON string into an instance of a type T chosen by the caller.
 */
namespace RevitApiDLL.AxisvmSectionLibrary.Interfaces;

public interface IJsonDeserializer
{
    T Deserialize<T>(string json);
}
