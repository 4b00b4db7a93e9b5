/*
 * Handler for EnumIndicator, receiving an indicator name as a BSTR and its int ID.
 */
namespace STOCKCHARTXLib {
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void _DStockChartXEvents_EnumIndicatorEventHandler([MarshalAs(UnmanagedType.BStr)] string IndicatorName, int IndicatorID);
}
