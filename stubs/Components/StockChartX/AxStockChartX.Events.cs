// Stand-in for the event delegates and event-argument classes of AxSTOCKCHARTXLib (the AxImp wrapper of
// the StockChartX ActiveX control): the events AxStockChartX raises, with the fields of the COM events.
using STOCKCHARTXLib;

namespace AxSTOCKCHARTXLib
{
    public delegate void _DStockChartXEvents_MouseMoveEventHandler(object sender, _DStockChartXEvents_MouseMoveEvent e);
    public delegate void _DStockChartXEvents_PaintEventHandler(object sender, _DStockChartXEvents_PaintEvent e);
    public delegate void _DStockChartXEvents_ItemRightClickEventHandler(object sender, _DStockChartXEvents_ItemRightClickEvent e);
    public delegate void _DStockChartXEvents_EnumIndicatorEventHandler(object sender, _DStockChartXEvents_EnumIndicatorEvent e);
    public delegate void _DStockChartXEvents_EnumSeriesEventHandler(object sender, _DStockChartXEvents_EnumSeriesEvent e);
    public delegate void _DStockChartXEvents_SeriesMovedEventHandler(object sender, _DStockChartXEvents_SeriesMovedEvent e);
    public delegate void _DStockChartXEvents_UserDrawingCompleteEventHandler(object sender, _DStockChartXEvents_UserDrawingCompleteEvent e);
    public delegate void _DStockChartXEvents_TrendLinePenetrationEventHandler(object sender, _DStockChartXEvents_TrendLinePenetrationEvent e);
    public delegate void _DStockChartXEvents_IndicatorInitializedEventHandler(object sender, _DStockChartXEvents_IndicatorInitializedEvent e);

    public class _DStockChartXEvents_MouseMoveEvent
    {
        public int x;
        public int y;
        public int record;

        public _DStockChartXEvents_MouseMoveEvent(int x, int y, int record)
        {
            this.x = x;
            this.y = y;
            this.record = record;
        }
    }

    public class _DStockChartXEvents_PaintEvent
    {
        public int panel;

        public _DStockChartXEvents_PaintEvent(int panel)
        {
            this.panel = panel;
        }
    }

    public class _DStockChartXEvents_ItemRightClickEvent
    {
        public DrawingType drawingType;
        public string name;
        public int x;
        public int y;

        public _DStockChartXEvents_ItemRightClickEvent(DrawingType drawingType, string name, int x, int y)
        {
            this.drawingType = drawingType;
            this.name = name;
            this.x = x;
            this.y = y;
        }
    }

    public class _DStockChartXEvents_EnumIndicatorEvent
    {
        public string indicatorName;
        public int indicatorID;

        public _DStockChartXEvents_EnumIndicatorEvent(string indicatorName, int indicatorID)
        {
            this.indicatorName = indicatorName;
            this.indicatorID = indicatorID;
        }
    }

    public class _DStockChartXEvents_EnumSeriesEvent
    {
        public string name;
        public int panel;
        public SeriesType typeOfSeries;

        public _DStockChartXEvents_EnumSeriesEvent(string name, int panel, SeriesType typeOfSeries)
        {
            this.name = name;
            this.panel = panel;
            this.typeOfSeries = typeOfSeries;
        }
    }

    public class _DStockChartXEvents_SeriesMovedEvent
    {
        public string name;
        public int fromPanel;
        public int toPanel;

        public _DStockChartXEvents_SeriesMovedEvent(string name, int fromPanel, int toPanel)
        {
            this.name = name;
            this.fromPanel = fromPanel;
            this.toPanel = toPanel;
        }
    }

    public class _DStockChartXEvents_UserDrawingCompleteEvent
    {
        public string name;
        public DrawingType drawingType;
        public int panel;
        public int x1;
        public double y1;
        public int x2;
        public double y2;
        public bool selectable;
        public string text;
        public int color;
        public int lineStyle;
        public int lineWidth;
        public ZOrder zOrder;

        public _DStockChartXEvents_UserDrawingCompleteEvent(string name, DrawingType drawingType, int panel, int x1, double y1, int x2, double y2,
            bool selectable, string text, int color, int lineStyle, int lineWidth, ZOrder zOrder)
        {
            this.name = name;
            this.drawingType = drawingType;
            this.panel = panel;
            this.x1 = x1;
            this.y1 = y1;
            this.x2 = x2;
            this.y2 = y2;
            this.selectable = selectable;
            this.text = text;
            this.color = color;
            this.lineStyle = lineStyle;
            this.lineWidth = lineWidth;
            this.zOrder = zOrder;
        }
    }

    public class _DStockChartXEvents_TrendLinePenetrationEvent
    {
        public string trendLineName;
        public string seriesName;
        public short direction;

        public _DStockChartXEvents_TrendLinePenetrationEvent(string trendLineName, string seriesName, short direction)
        {
            this.trendLineName = trendLineName;
            this.seriesName = seriesName;
            this.direction = direction;
        }
    }

    public class _DStockChartXEvents_IndicatorInitializedEvent
    {
        public string indicatorID;
        public object seriesNames;
        public object parametersTypes;

        public _DStockChartXEvents_IndicatorInitializedEvent(string indicatorID, object seriesNames, object parametersTypes)
        {
            this.indicatorID = indicatorID;
            this.seriesNames = seriesNames;
            this.parametersTypes = parametersTypes;
        }
    }
}
