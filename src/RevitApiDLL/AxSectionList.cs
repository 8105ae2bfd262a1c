/*
 * Declares a DataList specialised to hold AxSection items.
 */
namespace RevitApiDLL
{
    public class AxSectionList : DataList<AxSection>
    {
        #region Construction
        public AxSectionList() { }
        #endregion
    }
}
