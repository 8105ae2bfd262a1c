/*
 * Sorts list view rows by the text of one column, using ordinal comparison that can be reversed.
 */
namespace RevitApiDLL
{
    using System.Collections;
    using System.Windows.Forms;

    // Implements the manual sorting of items by columns.
    internal class ListViewItemStringComparer : IComparer
    {
        private readonly int _col;
        private readonly SortOrder _order;
        /// <summary>
        /// Defaults to the first column in ascending order.
        /// </summary>
        public ListViewItemStringComparer()
        {
            _col = 0;
            _order = SortOrder.Ascending;
        }
        public ListViewItemStringComparer(int column, SortOrder order)
        {
            _col = column;
            _order = order;
        }
        /// <summary>
        /// Arguments that are not ListViewItems, or a column missing from either row, compare as
        /// equal. Ordinal order compares char codes, so "B" sorts before "a"; any order other than
        /// Descending sorts ascending.
        /// </summary>
        public int Compare(object x, object y)
        {
            var returnVal = -1;
            if (x is not ListViewItem itemx ||
                y is not ListViewItem itemy)
            {
                return 0;
            }

            if (_col < 0 || _col >= itemx.SubItems.Count || _col >= itemy.SubItems.Count) return 0;
            
            returnVal = string.CompareOrdinal(itemx.SubItems[_col].Text, itemy.SubItems[_col].Text);

            // Determine whether the sort order is descending.
            if (_order == SortOrder.Descending)
                // Invert the value returned by String.Compare.
                returnVal *= -1;
            return returnVal;
        }
    }
}
