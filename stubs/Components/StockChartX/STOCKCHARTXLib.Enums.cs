// Stand-in for the enums of the StockChartX ActiveX type library (STOCKCHARTXLib); compiled into
// Interop.STOCKCHARTXLib (003), whose event interface uses them.
namespace STOCKCHARTXLib
{
    public enum DrawingType { }
    public enum SeriesType { }
    public enum ZOrder { }
}
