/*
 * Applies the object's captions when SetCaptions is called.
 */
namespace RevitApiDLL.SectionMapping.Interfaces;

public interface ILocalizable
{
    void SetCaptions();
}
