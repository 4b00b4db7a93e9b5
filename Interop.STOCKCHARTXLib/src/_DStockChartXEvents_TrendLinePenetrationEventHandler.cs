/*
 * Handler for TrendLinePenetration, receiving the trend line and series names as BSTRs and a
 * 16-bit Direction value.
 */
namespace STOCKCHARTXLib {
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void _DStockChartXEvents_TrendLinePenetrationEventHandler([MarshalAs(UnmanagedType.BStr)] string TrendLineName, [MarshalAs(UnmanagedType.BStr)] string SeriesName, short Direction);
}
