/*
 * Handler for SeriesMoved, receiving the series name and the source and target panel numbers.
 */
namespace STOCKCHARTXLib {
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void _DStockChartXEvents_SeriesMovedEventHandler([MarshalAs(UnmanagedType.BStr)] string Name, int FromPanel, int ToPanel);
}
