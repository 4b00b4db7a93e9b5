// Stand-in for Microsoft.Office.Interop.Excel: the interfaces and members the project uses to read a cell
// range from a running Excel. Excel is a host program, not rebuilt; the project gets it with
// Marshal.GetActiveObject, so nothing here implements these interfaces.
namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        object ActiveSheet { get; }
        bool Visible { get; set; }
        object InputBox(object Prompt, object Title, object Default, object Left, object Top, object HelpFile, object HelpContextID, object Type);
    }

    public interface Worksheet
    {
        string Name { get; }
        Range Cells { get; }
    }

    public interface Range
    {
        object this[object RowIndex, object ColumnIndex] { get; }
        int Row { get; }
        int Column { get; }
        Range Rows { get; }
        Range Columns { get; }
        int Count { get; }
        object get_Value(object RangeValueDataType);
        Range get_Offset(object RowOffset, object ColumnOffset);
    }
}
