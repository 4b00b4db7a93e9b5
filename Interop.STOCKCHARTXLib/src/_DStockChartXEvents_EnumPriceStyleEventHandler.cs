/*
 * Handler for EnumPriceStyle, receiving a price style name as a BSTR and its int ID.
 */
namespace STOCKCHARTXLib {
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void _DStockChartXEvents_EnumPriceStyleEventHandler([MarshalAs(UnmanagedType.BStr)] string PriceStyleName, int PriceStyleID);
}
