/*
 * Picks the order for SortableList.Sort: Descending negates each comparison result.
 */
namespace Utils.Collections
{
    public enum SortDirection
    {
        Ascending,
        Descending
    }
}
