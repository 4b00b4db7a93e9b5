/*
 * Handler delegate for the parameterless Click event, kept hidden from COM.
 */
namespace STOCKCHARTXLib {
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void _DStockChartXEvents_ClickEventHandler();
}
