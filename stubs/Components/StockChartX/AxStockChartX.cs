// Stand-in for AxSTOCKCHARTXLib.AxStockChartX, the Windows Forms wrapper of the StockChartX ActiveX chart
// (ModulusFE), which is not rebuilt here. A UserControl (Mono's AxHost cannot host a control off Windows)
// that keeps a real data model: named series on one 1-based record axis keyed by Julian date, panels,
// indicators, drawing objects and style, saved to and loaded from its own file format; it draws plainly
// (AxStockChartX.Render.cs) and computes a small set of indicators (AxStockChartX.Indicators.cs).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using STOCKCHARTXLib;

namespace AxSTOCKCHARTXLib
{
    public partial class AxStockChartX : UserControl, ISupportInitialize
    {
        private const double EmptyValue = -987654321;
        private const string FileMagic = "StockChartX stand-in chart 1";

        private sealed class Series
        {
            public string Name;
            public SeriesType Type;
            public int Panel;
            public int Color;
            public int Style;
            public int Weight = 1;
            public List<double> Values = new List<double>();
        }

        private sealed class ChartObject
        {
            public string Key;
            public DrawingType Type;
            public int Panel;
            public int X1;
            public double Y1;
            public int X2;
            public double Y2;
            public string Text = string.Empty;
            public int Color = -1;              // OLE colour, -1 = the default for the kind
            public int LineStyle;
            public int LineWidth = 1;
            public bool Selectable = true;
            public bool Pixel;                  // static text placed at pixel (X1, X2) instead of (record, value)
            public ZOrder ZOrder = ZOrder.zoInFrontOfSeries;
        }

        private sealed class Watch
        {
            public string Line;
            public string Series;
            public int Side;
        }

        private readonly List<double> jdates = new List<double>();
        private readonly List<Series> series = new List<Series>();
        private readonly List<double> panelBounds = new List<double> { 0 };
        private readonly List<ChartObject> objects = new List<ChartObject>();
        private readonly List<Watch> watches = new List<Watch>();
        private readonly double[] priceStyleParams = new double[3];
        private int firstVisible = 1;
        private int lastVisible;                // 0 = up to the last record
        private bool frozen;
        private string lastTickSeries;
        private double lastTickValue = EmptyValue;

        public AxStockChartX()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            ChartForeColor = Color.Black;
            ChartBackColor = Color.White;
            Gridcolor = Color.Gainsboro;
            UpColor = Color.Green;
            DownColor = Color.Red;
            BackGradientTop = Color.White;
            BackGradientBottom = Color.White;
            YGrid = true;
            HorizontalSeparators = true;
            DisplayTitles = true;
        }

        public event _DStockChartXEvents_MouseMoveEventHandler MouseMoveEvent;
        public event _DStockChartXEvents_PaintEventHandler PaintEvent;
        public event _DStockChartXEvents_ItemRightClickEventHandler ItemRightClick;
        public event _DStockChartXEvents_EnumIndicatorEventHandler EnumIndicator;
        public event _DStockChartXEvents_EnumSeriesEventHandler EnumSeriesEvent;
        public event _DStockChartXEvents_SeriesMovedEventHandler SeriesMoved;
        public event _DStockChartXEvents_UserDrawingCompleteEventHandler UserDrawingComplete;
        public event _DStockChartXEvents_TrendLinePenetrationEventHandler TrendLinePenetration;
        public event _DStockChartXEvents_IndicatorInitializedEventHandler IndicatorInitialized;
        public new event EventHandler Scroll;
        public event EventHandler Zoom;
        public event EventHandler OnLButtonDown;
        public event EventHandler OnLButtonUp;
        public event EventHandler OnRButtonDown;
        public event EventHandler OnRButtonUp;
        public event EventHandler ShowDialog;
        public event EventHandler HideDialog;
        public event EventHandler ClickEvent;

        // the designer's persisted ActiveX state; kept, not used
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AxHost.State OcxState { get; set; }

        public string License { get; set; }
        public string Symbol { get; set; } = string.Empty;
        public PriceStyle PriceStyle { get; set; }
        public ScaleType ScaleType { get; set; }
        public bool XGrid { get; set; }
        public bool YGrid { get; set; }
        public bool HorizontalSeparators { get; set; }
        public bool DarvasBoxes { get; set; }
        public bool ThreeDStyle { get; set; }
        public bool DisplayTitles { get; set; }
        public bool RealTimeXLabels { get; set; }
        public double YScaleMinTick { get; set; }
        public Color ChartForeColor { get; set; }
        public Color ChartBackColor { get; set; }
        public Color Gridcolor { get; set; }
        public Color UpColor { get; set; }
        public Color DownColor { get; set; }
        public Color BackGradientTop { get; set; }
        public Color BackGradientBottom { get; set; }
        public bool Changed { get; private set; }
        public string SelectedKey { get; private set; } = string.Empty;
        public int CurrentPanel { get; private set; }

        public int RecordCount => jdates.Count;
        public int SeriesCount => series.Count;
        public int PanelCount => panelBounds.Count - 1;
        public int RightDrawingSpacePixels => ScaleWidth;

        public int FirstVisibleRecord
        {
            get { return Math.Max(1, Math.Min(firstVisible, LastVisibleRecord)); }
            set { firstVisible = value; }
        }

        public int LastVisibleRecord
        {
            get { return lastVisible <= 0 || lastVisible > RecordCount ? RecordCount : lastVisible; }
            set { lastVisible = value; }
        }

        public int VisibleRecordCount => LastVisibleRecord - FirstVisibleRecord;

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub. An AxImp-generated wrapper derives from
        /// AxHost instead, and AxHost uses the end of initialization to go on with creating the
        /// hosted ActiveX control that was held back while the designer code ran; this UserControl
        /// builds everything in its constructor and has no such step.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        // ---- series and data ----

        private Series Find(string name)
        {
            return series.FirstOrDefault(item => item.Name == name);
        }

        public int AddChartPanel()
        {
            // a new panel takes the bottom quarter (all of it when it is the first)
            int count = PanelCount;
            for (int index = 1; index <= count; index++)
            {
                panelBounds[index] *= 0.75;
            }
            panelBounds.Add(1);
            return count;
        }

        public void AddSeries(string name, SeriesType type, int panel)
        {
            if (Find(name) != null)
            {
                return;
            }
            while (PanelCount <= panel)
            {
                AddChartPanel();
            }
            Series item = new Series { Name = name, Type = type, Panel = panel };
            item.Color = ColorTranslator.ToOle(DefaultColor(series.Count(other => other.Panel == panel)));
            item.Values.AddRange(Enumerable.Repeat(EmptyValue, jdates.Count));
            series.Add(item);
        }

        public void RemoveSeries(string name)
        {
            Study study = studies.FirstOrDefault(item => item.Key == name || item.Outputs.Contains(name));
            if (study != null)
            {
                studies.Remove(study);
                series.RemoveAll(item => study.Outputs.Contains(item.Name));
            }
            else
            {
                series.RemoveAll(item => item.Name == name);
            }
            watches.RemoveAll(item => item.Series == name);
            // panels other than the price panel go when nothing is left in them
            for (int panel = PanelCount - 1; panel > 0; panel--)
            {
                if (!series.Any(item => item.Panel == panel))
                {
                    RemovePanel(panel);
                }
            }
            if (SelectedKey == name)
            {
                SelectedKey = string.Empty;
            }
            Changed = true;
            Invalidate();
        }

        private void RemovePanel(int panel)
        {
            // the panels below move up into its space, then all are stretched back to the full height
            double height = panelBounds[panel + 1] - panelBounds[panel];
            panelBounds.RemoveAt(panel + 1);
            for (int index = 0; index < panelBounds.Count; index++)
            {
                panelBounds[index] = (index > panel ? panelBounds[index] - height : panelBounds[index]) / Math.Max(1 - height, 1e-6);
            }
            panelBounds[panelBounds.Count - 1] = 1;
            objects.RemoveAll(item => item.Panel == panel);
            foreach (Series item in series.Where(item => item.Panel > panel))
            {
                item.Panel--;
            }
            foreach (Study item in studies.Where(item => item.Panel > panel))
            {
                item.Panel--;
            }
            foreach (ChartObject item in objects.Where(item => item.Panel > panel))
            {
                item.Panel--;
            }
        }

        public void RemoveAllSeries()
        {
            series.Clear();
            studies.Clear();
            jdates.Clear();
            objects.Clear();
            watches.Clear();
            panelBounds.RemoveRange(1, panelBounds.Count - 1);
            firstVisible = 1;
            lastVisible = 0;
            SelectedKey = string.Empty;
            Invalidate();
        }

        // the record with this date, or the negative insertion point (~index) when there is none
        private int RecordIndex(double jdate)
        {
            if (jdates.Count > 0 && jdates[jdates.Count - 1] == jdate)
            {
                return jdates.Count - 1;
            }
            return jdates.BinarySearch(jdate);
        }

        public void AppendValue(string name, double jdate, double value)
        {
            Series target = Find(name);
            if (target == null)
            {
                return;
            }
            int index = RecordIndex(jdate);
            if (index < 0)
            {
                index = ~index;
                // a window that ends at the last record moves on with a new last record
                bool atEnd = index == jdates.Count && LastVisibleRecord == jdates.Count;
                jdates.Insert(index, jdate);
                foreach (Series item in series)
                {
                    item.Values.Insert(index, EmptyValue);
                }
                if (atEnd && lastVisible > 0)
                {
                    lastVisible++;
                }
                if (atEnd && firstVisible > 1)
                {
                    firstVisible++;
                }
            }
            target.Values[index] = value;
        }

        public void EditValue(string name, double jdate, double value)
        {
            Series target = Find(name);
            int index = RecordIndex(jdate);
            if (target != null && index >= 0)
            {
                target.Values[index] = value;
            }
        }

        public void EditJDate(int record, double jdate)
        {
            if (record >= 1 && record <= jdates.Count)
            {
                jdates[record - 1] = jdate;
            }
        }

        public double GetValue(string name, int record)
        {
            Series target = Find(name);
            return target != null && record >= 1 && record <= jdates.Count ? target.Values[record - 1] : EmptyValue;
        }

        // the date of a record on the shared axis
        public double GetJDate(string name, int record)
        {
            return record >= 1 && record <= jdates.Count ? jdates[record - 1] : 0;
        }

        public double GetMinValue(string name)
        {
            Series target = Find(name);
            List<double> values = target == null ? new List<double>() : target.Values.Where(value => value != EmptyValue).ToList();
            return values.Count == 0 ? EmptyValue : values.Min();
        }

        public double GetMaxValue(string name)
        {
            Series target = Find(name);
            List<double> values = target == null ? new List<double>() : target.Values.Where(value => value != EmptyValue).ToList();
            return values.Count == 0 ? EmptyValue : values.Max();
        }

        // bulk load: creates the price series (panel 0) and the volume series (own panel) when missing
        public void AddOHLCV(string symbol, object jdates, object opens, object highs, object lows, object closes, object volumes, int count)
        {
            Symbol = symbol;
            string[] suffixes = { ".open", ".high", ".low", ".close", ".volume" };
            Array[] columns = { (Array)opens, (Array)highs, (Array)lows, (Array)closes, (Array)volumes };
            if (PanelCount == 0)
            {
                AddChartPanel();
            }
            for (int column = 0; column < 4; column++)
            {
                AddSeries(symbol + suffixes[column], SeriesType.stCandleChart, 0);
            }
            if (Find(symbol + suffixes[4]) == null)
            {
                AddSeries(symbol + suffixes[4], SeriesType.stVolumeChart, AddChartPanel());
            }
            Array dates = (Array)jdates;
            for (int index = 0; index < count && index < dates.Length; index++)
            {
                double jdate = Convert.ToDouble(dates.GetValue(index), CultureInfo.InvariantCulture);
                for (int column = 0; column < 5; column++)
                {
                    if (columns[column] != null && index < columns[column].Length)
                    {
                        AppendValue(symbol + suffixes[column], jdate, Convert.ToDouble(columns[column].GetValue(index), CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        public double ToJulianDate(int year, int month, int day, int hour, int minute, int second)
        {
            return JulianDate.From(year, month, day, hour, minute, second, 0);
        }

        // "<date> <time>" in the current culture, readable by DateTime.Parse
        public string FromJulianDate(double jdate)
        {
            return JulianDate.ToDateTime(jdate).ToString("G", CultureInfo.CurrentCulture);
        }

        public void EnumSeries()
        {
            // panel by panel: the price series and their overlays first, then the indicator panels, the volume series last
            foreach (Series item in series.OrderBy(item => item.Type == SeriesType.stVolumeChart).ThenBy(item => item.Panel).ToList())
            {
                EnumSeriesEvent?.Invoke(this, new _DStockChartXEvents_EnumSeriesEvent(item.Name, item.Panel, item.Type));
            }
        }

        public int GetPanelBySeriesName(string name)
        {
            Series target = Find(name);
            return target == null ? -1 : target.Panel;
        }

        // ---- per-series and per-panel properties ----

        public SeriesType get_SeriesType(string name) => Find(name)?.Type ?? SeriesType.stLineChart;
        public int get_SeriesColor(string name) => Find(name)?.Color ?? 0;
        public int get_SeriesStyle(string name) => Find(name)?.Style ?? 0;
        public int get_SeriesWeight(string name) => Find(name)?.Weight ?? 0;

        public void set_SeriesType(string name, SeriesType value)
        {
            Series target = Find(name);
            if (target != null)
            {
                target.Type = value;
            }
        }

        public void set_SeriesColor(string name, int oleColor)
        {
            Series target = Find(name);
            if (target != null)
            {
                target.Color = oleColor;
            }
        }

        public void set_SeriesStyle(string name, int style)
        {
            Series target = Find(name);
            if (target != null)
            {
                target.Style = style;
            }
        }

        public void set_SeriesWeight(string name, int weight)
        {
            Series target = Find(name);
            if (target != null)
            {
                target.Weight = weight;
            }
        }

        public double get_PriceStyleParam(int index) => index >= 0 && index < priceStyleParams.Length ? priceStyleParams[index] : 0;

        public void set_PriceStyleParam(int index, double value)
        {
            if (index >= 0 && index < priceStyleParams.Length)
            {
                priceStyleParams[index] = value;
            }
        }

        // panel top and bottom in pixels of the drawing area (the control's height less the x-axis row)
        public int get_PanelY1(int panel) => panel >= 0 && panel < PanelCount ? (int)Math.Round(panelBounds[panel] * PlotHeight) : 0;
        public int get_PanelY2(int panel) => panel >= 0 && panel < PanelCount ? (int)Math.Round(panelBounds[panel + 1] * PlotHeight) : 0;

        public void set_PanelY1(int panel, int y)
        {
            SetBound(panel, y);
        }

        public void set_PanelY2(int panel, int y)
        {
            SetBound(panel + 1, y);
        }

        private void SetBound(int bound, int y)
        {
            // the outer edges stay at the top and bottom; an inner edge moves between its neighbours
            if (bound > 0 && bound < panelBounds.Count - 1)
            {
                panelBounds[bound] = Math.Max(panelBounds[bound - 1], Math.Min(panelBounds[bound + 1], (double)y / PlotHeight));
                Invalidate();
            }
        }

        // ---- drawing objects ----

        private static ObjectType KindOf(DrawingType type)
        {
            switch (type)
            {
                case DrawingType.dtBuySymbol: return ObjectType.otBuySymbolObject;
                case DrawingType.dtSellSymbol: return ObjectType.otSellSymbolObject;
                case DrawingType.dtExitSymbol: return ObjectType.otExitSymbolObject;
                case DrawingType.dtSignalSymbol: return ObjectType.otSignalSymbolObject;
                case DrawingType.dtTrendLine: return ObjectType.otTrendLineObject;
                case DrawingType.dtText: return ObjectType.otTextObject;
                default: return ObjectType.otLineStudyObject;
            }
        }

        private static DrawingType SymbolDrawing(SymbolType type)
        {
            switch (type)
            {
                case SymbolType.soBuySymbolObject: return DrawingType.dtBuySymbol;
                case SymbolType.soSellSymbolObject: return DrawingType.dtSellSymbol;
                case SymbolType.soExitSymbolObject: return DrawingType.dtExitSymbol;
                default: return DrawingType.dtSignalSymbol;
            }
        }

        private void AddObject(ChartObject item)
        {
            objects.RemoveAll(other => other.Key == item.Key && other.Type == item.Type);
            objects.Add(item);
            Invalidate();
        }

        public int GetObjectCount(ObjectType type)
        {
            return (int)type == -1 ? objects.Count : objects.Count(item => KindOf(item.Type) == type);
        }

        public void RemoveObject(DrawingType type, string key)
        {
            if (objects.RemoveAll(item => item.Key == key && item.Type == type) > 0)
            {
                if (SelectedKey == key)
                {
                    SelectedKey = string.Empty;
                }
                watches.RemoveAll(item => item.Line == key);
                Changed = true;
                Invalidate();
            }
        }

        public void ClearDrawings()
        {
            objects.Clear();
            watches.Clear();
            Changed = true;
            Invalidate();
        }

        public void RemoveHorizontalLine(int panel, double value)
        {
            objects.RemoveAll(item => item.Panel == panel && item.Type == DrawingType.dtTrendLine && item.Y1 == value && item.Y2 == value);
            Invalidate();
        }

        // a line from (leftRecord, leftValue) to (rightRecord, rightValue); values of EmptyValue make it vertical
        public void DrawTrendLine(int panel, double leftValue, int leftRecord, double rightValue, int rightRecord, string key)
        {
            AddObject(new ChartObject { Key = key, Type = DrawingType.dtTrendLine, Panel = panel, X1 = leftRecord, Y1 = leftValue, X2 = rightRecord, Y2 = rightValue });
        }

        public void AddTrendLineWatch(string trendLineKey, string seriesName)
        {
            Watch watch = new Watch { Line = trendLineKey, Series = seriesName };
            watch.Side = SideOfLine(watch);
            watches.Add(watch);
        }

        public void AddSymbolObject(int panel, double value, int record, SymbolType type, string key, string text)
        {
            AddObject(new ChartObject { Key = key, Type = SymbolDrawing(type), Panel = panel, X1 = record, Y1 = value, X2 = record, Y2 = value, Text = text ?? string.Empty });
        }

        public void AddStaticText(int panel, string text, string key, uint oleColor, bool selectable, int x, int y)
        {
            AddObject(new ChartObject { Key = key, Type = DrawingType.dtText, Panel = panel, X1 = x, X2 = y, Text = text ?? string.Empty, Color = (int)oleColor, Selectable = selectable, Pixel = true });
        }

        public void CreateLineStudy(string key, int panel, int type, int x1, double y1, int x2, double y2, bool selectable, string text, int oleColor, int lineStyle, int lineWidth, ZOrder zOrder)
        {
            AddObject(new ChartObject
            {
                Key = key, Type = (DrawingType)type, Panel = panel, X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, Selectable = selectable,
                Text = text ?? string.Empty, Color = oleColor, LineStyle = lineStyle, LineWidth = lineWidth, ZOrder = zOrder
            });
        }

        public void set_ObjectColor(string key, uint oleColor)
        {
            foreach (ChartObject item in objects.Where(item => item.Key == key))
            {
                item.Color = (int)oleColor;
            }
            Invalidate();
        }

        public void set_ObjectSelectable(ObjectType type, string key, bool selectable)
        {
            foreach (ChartObject item in objects.Where(item => item.Key == key && ((int)type == -1 || KindOf(item.Type) == type)))
            {
                item.Selectable = selectable;
            }
        }

        // -1 or 1 for the side of the watched line the series' last value is on, 0 when unknown
        private int SideOfLine(Watch watch)
        {
            ChartObject line = objects.FirstOrDefault(item => item.Key == watch.Line);
            double value = GetValue(watch.Series, RecordCount);
            if (line == null || value == EmptyValue || line.Y1 == EmptyValue || line.Y2 == EmptyValue)
            {
                return 0;
            }
            double level = line.X2 == line.X1 ? line.Y2 : line.Y1 + (line.Y2 - line.Y1) * (RecordCount - line.X1) / (line.X2 - line.X1);
            return value > level ? 1 : value < level ? -1 : 0;
        }

        private void CheckWatches()
        {
            foreach (Watch watch in watches.ToList())
            {
                int side = SideOfLine(watch);
                if (side != 0 && watch.Side != 0 && side != watch.Side)
                {
                    TrendLinePenetration?.Invoke(this, new _DStockChartXEvents_TrendLinePenetrationEvent(watch.Line, watch.Series, (short)side));
                }
                if (side != 0)
                {
                    watch.Side = side;
                }
            }
        }

        public void ShowLastTick(string seriesName, double value)
        {
            lastTickSeries = seriesName;
            lastTickValue = value;
        }

        // ---- view ----

        // recalculates the indicators, checks the watched trend lines and repaints
        public new void Update()
        {
            RecalculateIndicators();
            CheckWatches();
            if (!frozen)
            {
                Invalidate();
                base.Update();
            }
        }

        public void ForcePaint()
        {
            Invalidate();
            base.Update();
        }

        public void Freeze(bool freeze)
        {
            frozen = freeze;
            if (!freeze)
            {
                Invalidate();
            }
        }

        public void ResetZoom()
        {
            firstVisible = 1;
            lastVisible = 0;
            Invalidate();
            Zoom?.Invoke(this, EventArgs.Empty);
        }

        public void ScrollLeft(int records)
        {
            ScrollBy(-records);
        }

        public void ScrollRight(int records)
        {
            ScrollBy(records);
        }

        private void ScrollBy(int records)
        {
            int first = FirstVisibleRecord;
            int last = LastVisibleRecord;
            records = Math.Max(1 - first, Math.Min(RecordCount - last, records));
            firstVisible = first + records;
            lastVisible = last + records;
            Invalidate();
            Scroll?.Invoke(this, EventArgs.Empty);
        }

        // ---- files ----

        public void SaveFile(string path)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(FileMagic);
                WriteStyle(writer);
                writer.Write(Symbol ?? string.Empty);
                writer.Write(firstVisible);
                writer.Write(lastVisible);
                writer.Write(panelBounds.Count);
                panelBounds.ForEach(writer.Write);
                writer.Write(jdates.Count);
                jdates.ForEach(writer.Write);
                writer.Write(series.Count);
                foreach (Series item in series)
                {
                    writer.Write(item.Name);
                    writer.Write((int)item.Type);
                    writer.Write(item.Panel);
                    writer.Write(item.Color);
                    writer.Write(item.Style);
                    writer.Write(item.Weight);
                    item.Values.ForEach(writer.Write);
                }
                WriteStudies(writer);
                writer.Write(objects.Count);
                foreach (ChartObject item in objects)
                {
                    writer.Write(item.Key);
                    writer.Write((int)item.Type);
                    writer.Write(item.Panel);
                    writer.Write(item.X1);
                    writer.Write(item.Y1);
                    writer.Write(item.X2);
                    writer.Write(item.Y2);
                    writer.Write(item.Text);
                    writer.Write(item.Color);
                    writer.Write(item.LineStyle);
                    writer.Write(item.LineWidth);
                    writer.Write(item.Selectable);
                    writer.Write(item.Pixel);
                    writer.Write((int)item.ZOrder);
                }
            }
            Changed = false;
        }

        public void LoadFile(string path)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                if (reader.ReadString() != FileMagic)
                {
                    throw new InvalidDataException(path + ": not a chart file");
                }
                RemoveAllSeries();
                ReadStyle(reader);
                Symbol = reader.ReadString();
                firstVisible = reader.ReadInt32();
                lastVisible = reader.ReadInt32();
                panelBounds.Clear();
                for (int count = reader.ReadInt32(); count > 0; count--)
                {
                    panelBounds.Add(reader.ReadDouble());
                }
                for (int count = reader.ReadInt32(); count > 0; count--)
                {
                    jdates.Add(reader.ReadDouble());
                }
                for (int count = reader.ReadInt32(); count > 0; count--)
                {
                    Series item = new Series { Name = reader.ReadString(), Type = (SeriesType)reader.ReadInt32(), Panel = reader.ReadInt32() };
                    item.Color = reader.ReadInt32();
                    item.Style = reader.ReadInt32();
                    item.Weight = reader.ReadInt32();
                    for (int index = 0; index < jdates.Count; index++)
                    {
                        item.Values.Add(reader.ReadDouble());
                    }
                    series.Add(item);
                }
                ReadStudies(reader, Symbol);
                for (int count = reader.ReadInt32(); count > 0; count--)
                {
                    objects.Add(new ChartObject
                    {
                        Key = reader.ReadString(), Type = (DrawingType)reader.ReadInt32(), Panel = reader.ReadInt32(),
                        X1 = reader.ReadInt32(), Y1 = reader.ReadDouble(), X2 = reader.ReadInt32(), Y2 = reader.ReadDouble(),
                        Text = reader.ReadString(), Color = reader.ReadInt32(), LineStyle = reader.ReadInt32(), LineWidth = reader.ReadInt32(),
                        Selectable = reader.ReadBoolean(), Pixel = reader.ReadBoolean(), ZOrder = (ZOrder)reader.ReadInt32()
                    });
                }
            }
            Changed = false;
            Invalidate();
        }

        public void SaveGeneralTemplate(string path)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(FileMagic + " template");
                WriteStyle(writer);
                writer.Write(Symbol ?? string.Empty);
                WriteStudies(writer);
            }
        }

        public void LoadGeneralTemplate(string path)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                if (reader.ReadString() != FileMagic + " template")
                {
                    throw new InvalidDataException(path + ": not a chart template");
                }
                ReadStyle(reader);
                ReadStudies(reader, reader.ReadString());
            }
            Update();
        }

        private void WriteStyle(BinaryWriter writer)
        {
            foreach (Color color in new[] { ChartForeColor, ChartBackColor, Gridcolor, UpColor, DownColor, BackGradientTop, BackGradientBottom })
            {
                writer.Write(color.ToArgb());
            }
            writer.Write((int)PriceStyle);
            writer.Write((int)ScaleType);
            foreach (bool flag in new[] { XGrid, YGrid, HorizontalSeparators, DarvasBoxes, ThreeDStyle, DisplayTitles, RealTimeXLabels })
            {
                writer.Write(flag);
            }
            foreach (double value in priceStyleParams)
            {
                writer.Write(value);
            }
            writer.Write(YScaleMinTick);
        }

        private void ReadStyle(BinaryReader reader)
        {
            ChartForeColor = Color.FromArgb(reader.ReadInt32());
            ChartBackColor = Color.FromArgb(reader.ReadInt32());
            Gridcolor = Color.FromArgb(reader.ReadInt32());
            UpColor = Color.FromArgb(reader.ReadInt32());
            DownColor = Color.FromArgb(reader.ReadInt32());
            BackGradientTop = Color.FromArgb(reader.ReadInt32());
            BackGradientBottom = Color.FromArgb(reader.ReadInt32());
            PriceStyle = (PriceStyle)reader.ReadInt32();
            ScaleType = (ScaleType)reader.ReadInt32();
            XGrid = reader.ReadBoolean();
            YGrid = reader.ReadBoolean();
            HorizontalSeparators = reader.ReadBoolean();
            DarvasBoxes = reader.ReadBoolean();
            ThreeDStyle = reader.ReadBoolean();
            DisplayTitles = reader.ReadBoolean();
            RealTimeXLabels = reader.ReadBoolean();
            for (int index = 0; index < priceStyleParams.Length; index++)
            {
                priceStyleParams[index] = reader.ReadDouble();
            }
            YScaleMinTick = reader.ReadDouble();
        }
    }
}
