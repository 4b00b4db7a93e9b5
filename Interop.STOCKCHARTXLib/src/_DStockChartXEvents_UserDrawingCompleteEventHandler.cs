/*
 * Handler for UserDrawingComplete; x positions arrive as int and y values as double, and all
 * thirteen parameters keep the interface's order.
 */
namespace STOCKCHARTXLib {
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void _DStockChartXEvents_UserDrawingCompleteEventHandler([MarshalAs(UnmanagedType.BStr)] string Name, DrawingType DrawingType, int Panel, int x1, double y1, int x2, double y2, bool Selectable, [MarshalAs(UnmanagedType.BStr)] string Text, int Color, int lineStyle, int lineWidth, ZOrder ZOrder);
}
