/*
 * Handler for ItemLeftClick, with the drawing kind, the item name as a BSTR, and X and Y pixel
 * positions.
 */
namespace STOCKCHARTXLib {
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void _DStockChartXEvents_ItemLeftClickEventHandler(DrawingType DrawingType, [MarshalAs(UnmanagedType.BStr)] string Name, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int X, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int Y);
}
