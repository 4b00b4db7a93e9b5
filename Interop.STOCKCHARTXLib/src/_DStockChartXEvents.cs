/*
 * Declares the IDispatch-only callback interface through which the chart COM control raises its
 * notifications. These cover series, drawings, mouse and keyboard input, dialogs, zoom and scroll,
 * enumeration results and indicator setup. Each member is matched to the control's call by its
 * DispId, not by its name or its place in the list. Every member has a same-named handler delegate
 * in this namespace with the same parameters.
 */
namespace STOCKCHARTXLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// InterfaceIsIDispatch means the control reaches these members only through IDispatch::Invoke,
    /// so each call is found by its DispId. The Guid must equal the event interface ID in the
    /// control's type library for the connection to be found.
    /// </summary>
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [ComImport()]
    [Guid("6005828E-C667-45E2-B533-71090FEA9B7A")]
    public interface _DStockChartXEvents {
        
        /// <summary>
        /// DispIds run 1 to 32 plus one stock ID; changing or swapping any of them sends the
        /// control's call to the wrong member.
        /// </summary>
        [DispId(1)]
        void SelectSeries([MarshalAs(UnmanagedType.BStr)] string Name);
        
        [DispId(2)]
        void DeleteSeries([MarshalAs(UnmanagedType.BStr)] string Name);
        
        /// <summary>
        /// X and Y are int pixel positions carrying the stdole pixel alias types; Record follows as
        /// a plain int.
        /// </summary>
        [DispId(3)]
        void MouseMove([ComAliasName("stdole.OLE_XPOS_PIXELS")] int X, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int Y, int Record);
        
        [DispId(4)]
        void Paint(int Panel);
        
        [DispId(5)]
        void Scroll();
        
        /// <summary>
        /// The four Item events share one parameter list: drawing kind, item name as a BSTR, and an
        /// X and Y pixel position.
        /// </summary>
        [DispId(6)]
        void ItemRightClick(DrawingType DrawingType, [MarshalAs(UnmanagedType.BStr)] string Name, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int X, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int Y);
        
        [DispId(7)]
        void ItemLeftClick(DrawingType DrawingType, [MarshalAs(UnmanagedType.BStr)] string Name, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int X, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int Y);
        
        [DispId(8)]
        void ItemDoubleClick(DrawingType DrawingType, [MarshalAs(UnmanagedType.BStr)] string Name, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int X, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int Y);
        
        [DispId(9)]
        void ItemMouseMove(DrawingType DrawingType, [MarshalAs(UnmanagedType.BStr)] string Name, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int X, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int Y);
        
        [DispId(10)]
        void OnError([MarshalAs(UnmanagedType.BStr)] string Description);
        
        [DispId(11)]
        void MouseEnter();
        
        [DispId(12)]
        void MouseExit();
        
        [DispId(13)]
        void ShowInfoPanel();
        
        [DispId(14)]
        void Zoom();
        
        [DispId(15)]
        void OnLButtonDown();
        
        [DispId(16)]
        void OnLButtonUp();
        
        [DispId(17)]
        void ShowDialog();
        
        [DispId(18)]
        void HideDialog();
        
        [DispId(19)]
        void EnumIndicator([MarshalAs(UnmanagedType.BStr)] string IndicatorName, int IndicatorID);
        
        [DispId(20)]
        void EnumPriceStyle([MarshalAs(UnmanagedType.BStr)] string PriceStyleName, int PriceStyleID);
        
        /// <summary>
        /// -600 is the standard OLE stock Click dispatch ID; it sits between 20 and 21 because
        /// IDispatch calls match by ID, not by declaration order.
        /// </summary>
        [DispId(-600)]
        void Click();
        
        [DispId(21)]
        void OnRButtonDown();
        
        [DispId(22)]
        void OnRButtonUp();
        
        /// <summary>
        /// OnChar and OnKeyUp pass all three values as 16-bit shorts, so the handler's parameter
        /// types must stay short.
        /// </summary>
        [DispId(23)]
        void OnChar(short nChar, short nRepCnt, short nFlags);
        
        [DispId(24)]
        void OnKeyUp(short nChar, short nRepCnt, short nFlags);
        
        [DispId(25)]
        void EnumSeries([MarshalAs(UnmanagedType.BStr)] string Name, int Panel, SeriesType TypeOfSeries);
        
        [DispId(26)]
        void DialogCancel();
        
        [DispId(27)]
        void SeriesMoved([MarshalAs(UnmanagedType.BStr)] string Name, int FromPanel, int ToPanel);
        
        [DispId(28)]
        void DoubleClick();
        
        /// <summary>
        /// The x positions arrive as int while the y values arrive as double; all thirteen
        /// parameters must keep this order and these types.
        /// </summary>
        [DispId(29)]
        void UserDrawingComplete([MarshalAs(UnmanagedType.BStr)] string Name, DrawingType DrawingType, int Panel, int x1, double y1, int x2, double y2, bool Selectable, [MarshalAs(UnmanagedType.BStr)] string Text, int Color, int lineStyle, int lineWidth, ZOrder ZOrder);
        
        [DispId(30)]
        void CustomIndicatorNeedData([MarshalAs(UnmanagedType.BStr)] string IndicatorName);
        
        [DispId(31)]
        void TrendLinePenetration([MarshalAs(UnmanagedType.BStr)] string TrendLineName, [MarshalAs(UnmanagedType.BStr)] string SeriesName, short Direction);
        
        /// <summary>
        /// Both ref object parameters are VARIANTs passed by reference, so a value the handler
        /// assigns to them is returned to the control.
        /// </summary>
        [DispId(32)]
        void IndicatorInitialized([MarshalAs(UnmanagedType.BStr)] string IndicatorID, [MarshalAs(UnmanagedType.Struct)] ref object seriesNames, [MarshalAs(UnmanagedType.Struct)] ref object parametersTypes);
    }
}
