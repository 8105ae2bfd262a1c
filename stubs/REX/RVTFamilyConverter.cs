// Stand-in for Autodesk REX (the extension framework of Autodesk's host): the one type the add-in names,
// the type of ExportToAxis.RexSectionConverter, a field nothing reads or writes.
namespace REX.ContentGenerator.Converters
{
    public class RVTFamilyConverter
    {
    }
}
