/*
 * Sort orders for file lists; values run 0 to 5 in declaration order, pairing each key with both
 * directions.
 */
namespace Microsoft.WindowsMobile.Forms {
    /// <summary>
    /// Sort file lists.
    /// </summary>
    public enum SortOrder {
        DateAscending,
        DateDescending,
        NameAscending,
        NameDescending,
        SizeAscending,
        SizeDescending
    }
}
