// The record search's names: the columns of its record tables and the keys of its paging request.
public static class ColumnNames
{
    /// <summary>
    /// These strings are the table column names and request keys. Renaming one renames it
    /// everywhere they are used.
    /// </summary>
    public const string Code = "Code";
    public const string Kind = "Kind";
    public const string Name = "Name";
    public const string Created = "Created";
    public const string Triggered = "Triggered";
    public const string Signal = "Signal";
    public const string PageSize = "PageSize";
    public const string FirstIndex = "FirstIndex";
}
