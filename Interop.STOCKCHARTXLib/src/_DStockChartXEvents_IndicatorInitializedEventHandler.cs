/*
 * Handler for IndicatorInitialized; both object parameters are VARIANTs passed by reference, so
 * values assigned to them return to the control.
 */
namespace STOCKCHARTXLib {
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void _DStockChartXEvents_IndicatorInitializedEventHandler([MarshalAs(UnmanagedType.BStr)] string IndicatorID, [MarshalAs(UnmanagedType.Struct)] ref object seriesNames, [MarshalAs(UnmanagedType.Struct)] ref object parametersTypes);
}
