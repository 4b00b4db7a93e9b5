/*
 * Handler for EnumSeries, receiving a series name, its panel number and its SeriesType value.
 */
namespace STOCKCHARTXLib {
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void _DStockChartXEvents_EnumSeriesEventHandler([MarshalAs(UnmanagedType.BStr)] string Name, int Panel, SeriesType TypeOfSeries);
}
