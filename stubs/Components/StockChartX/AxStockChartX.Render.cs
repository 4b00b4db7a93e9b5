// Part of the AxStockChartX stand-in (StockChartX ActiveX chart): plain drawing of the data model, pixel and
// value conversions, the mouse (item right-click, interactive placement of drawings, user zoom), and the
// bitmap and printed copies, which are drawn by the same code as the screen.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using STOCKCHARTXLib;

namespace AxSTOCKCHARTXLib
{
    public partial class AxStockChartX
    {
        private const int ScaleWidth = 64;     // the value scale on the right
        private const int AxisHeight = 20;     // the date labels at the bottom

        private static readonly Color[] Palette = { Color.Blue, Color.DarkOrange, Color.Purple, Color.Teal, Color.Brown, Color.Magenta };
        private static readonly double[] FibonacciLevels = { 0, 0.236, 0.382, 0.5, 0.618, 1 };
        private static readonly double[] QuarterLevels = { 0, 0.25, 0.5, 0.75, 1 };

        private enum Placement { None, Line, Text, Symbol, Zoom }

        private Placement placing;
        private DrawingType placeType;
        private string placeKey;
        private string placeText;
        private Point? dragStart;
        private Point dragNow;

        // the value axis of one panel
        private sealed class Scale
        {
            public double Low;
            public double High;
            public bool Log;
            public float Top;
            public float Bottom;

            public float Y(double value)
            {
                double t = Log ? Math.Log10(Math.Max(value, 1e-12)) : value;
                double y = Bottom - (t - Low) / (High - Low) * Math.Max(1, Bottom - Top);
                return (float)Math.Max(-100000, Math.Min(100000, y));
            }

            public double Value(float y)
            {
                double t = Low + (Bottom - y) / Math.Max(1, Bottom - Top) * (High - Low);
                return Log ? Math.Pow(10, t) : t;
            }
        }

        public bool UserEditing => placing != Placement.None;

        private Size Area => ClientSize.Width > ScaleWidth && ClientSize.Height > AxisHeight ? ClientSize : new Size(640, 400);
        private int PlotHeight => Area.Height - AxisHeight;
        private int PlotWidth => Area.Width - ScaleWidth;
        private double RecordWidth => PlotWidth / (double)Math.Max(1, LastVisibleRecord - FirstVisibleRecord + 1);

        private static Color DefaultColor(int indexInPanel)
        {
            return Palette[indexInPanel % Palette.Length];
        }

        private float X(int record)
        {
            return (float)((record - FirstVisibleRecord + 0.5) * RecordWidth);
        }

        private int RecordAt(int x)
        {
            return FirstVisibleRecord + (int)Math.Floor(x / RecordWidth);
        }

        private int PanelAt(int y)
        {
            for (int panel = 0; panel < PanelCount - 1; panel++)
            {
                if (y < panelBounds[panel + 1] * PlotHeight)
                {
                    return panel;
                }
            }
            return Math.Max(0, PanelCount - 1);
        }

        private Scale ScaleOf(int panel)
        {
            double low = double.MaxValue;
            double high = double.MinValue;
            int first = FirstVisibleRecord;
            int last = LastVisibleRecord;
            foreach (Series item in series.Where(item => item.Panel == panel))
            {
                if (item.Type == SeriesType.stVolumeChart || item.Type == SeriesType.CHART_SERIES_BARS)
                {
                    low = Math.Min(low, 0);
                    high = Math.Max(high, 0);
                }
                for (int record = first; record <= last; record++)
                {
                    double value = item.Values[record - 1];
                    if (value != EmptyValue)
                    {
                        low = Math.Min(low, value);
                        high = Math.Max(high, value);
                    }
                }
            }
            if (low > high)
            {
                low = 0;
                high = 1;
            }
            Scale scale = new Scale { Log = ScaleType == ScaleType.stSemiLogScale && low > 0 };
            scale.Low = scale.Log ? Math.Log10(low) : low;
            scale.High = scale.Log ? Math.Log10(high) : high;
            double margin = scale.High > scale.Low ? (scale.High - scale.Low) * 0.06 : Math.Max(Math.Abs(scale.High) * 0.01, 0.5);
            scale.Low -= margin;
            scale.High += margin;
            bool valid = panel >= 0 && panel < PanelCount;
            scale.Top = valid ? (float)(panelBounds[panel] * PlotHeight) : 0;
            scale.Bottom = valid ? (float)(panelBounds[panel + 1] * PlotHeight) : PlotHeight;
            return scale;
        }

        // x of a record counted from the first visible one
        public int GetXPixel(int record)
        {
            return (int)((record + 0.5) * RecordWidth);
        }

        public int GetYPixel(int panel, double value)
        {
            return (int)ScaleOf(panel).Y(value);
        }

        public double GetYValueByPixel(int y)
        {
            return ScaleOf(PanelAt(y)).Value(y);
        }

        // ---- drawing ----

        protected override void OnPaint(PaintEventArgs e)
        {
            RenderChart(e.Graphics);
            PaintEvent?.Invoke(this, new _DStockChartXEvents_PaintEvent(0));
            DrawLastTick(e.Graphics);
        }

        private void RenderChart(Graphics g)
        {
            Rectangle area = new Rectangle(Point.Empty, Area);
            if (BackGradientTop.ToArgb() != BackGradientBottom.ToArgb())
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(area, BackGradientTop, BackGradientBottom, 90f))
                {
                    g.FillRectangle(brush, area);
                }
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(ChartBackColor))
                {
                    g.FillRectangle(brush, area);
                }
            }
            int first = FirstVisibleRecord;
            int last = LastVisibleRecord;
            using (Pen fore = new Pen(ChartForeColor))
            using (Pen grid = new Pen(Gridcolor))
            using (SolidBrush text = new SolidBrush(ChartForeColor))
            {
                g.DrawLine(fore, 0, PlotHeight, area.Width, PlotHeight);
                g.DrawLine(fore, PlotWidth, 0, PlotWidth, PlotHeight);
                if (RecordCount > 0)
                {
                    int step = Math.Max(1, (int)Math.Ceiling(90 / RecordWidth));
                    for (int record = first; record <= last; record += step)
                    {
                        float x = X(record);
                        g.DrawLine(fore, x, PlotHeight, x, PlotHeight + 3);
                        if (XGrid)
                        {
                            g.DrawLine(grid, x, 0, x, PlotHeight);
                        }
                        DateTime date = JulianDate.ToDateTime(jdates[record - 1]);
                        g.DrawString(date.ToString(RealTimeXLabels ? "t" : "d"), Font, text, x - 2, PlotHeight + 4);
                    }
                }
                for (int panel = 0; panel < PanelCount; panel++)
                {
                    Scale scale = ScaleOf(panel);
                    for (int tick = 1; tick <= 3; tick++)
                    {
                        float y = scale.Top + (scale.Bottom - scale.Top) * tick / 4;
                        if (YGrid)
                        {
                            g.DrawLine(grid, 0, y, PlotWidth, y);
                        }
                        g.DrawLine(fore, PlotWidth, y, PlotWidth + 3, y);
                        g.DrawString(FormatValue(scale.Value(y)), Font, text, PlotWidth + 4, y - Font.Height / 2);
                    }
                    if (panel > 0 && HorizontalSeparators)
                    {
                        g.DrawLine(fore, 0, scale.Top, area.Width, scale.Top);
                    }
                    g.SetClip(new RectangleF(0, scale.Top, PlotWidth, scale.Bottom - scale.Top));
                    foreach (ChartObject item in objects.Where(item => item.Panel == panel && item.ZOrder == ZOrder.zoBehindSeries))
                    {
                        DrawObject(g, item, scale);
                    }
                    DrawPanelSeries(g, panel, scale, first, last);
                    foreach (ChartObject item in objects.Where(item => item.Panel == panel && item.ZOrder != ZOrder.zoBehindSeries))
                    {
                        DrawObject(g, item, scale);
                    }
                    if (DisplayTitles)
                    {
                        float x = 4;
                        foreach (Series item in series.Where(item => item.Panel == panel))
                        {
                            string title = panel == 0 && item.Name.StartsWith(Symbol + ".") && Symbol.Length > 0 ? null : item.Name;
                            if (title != null)
                            {
                                using (SolidBrush brush = new SolidBrush(ColorTranslator.FromOle(item.Color)))
                                {
                                    g.DrawString(title, Font, brush, x, scale.Top + 2);
                                }
                                x += g.MeasureString(title, Font).Width + 8;
                            }
                        }
                        if (panel == 0 && Symbol.Length > 0)
                        {
                            g.DrawString(Symbol, Font, text, x, scale.Top + 2);
                        }
                    }
                    g.ResetClip();
                }
                if (dragStart != null)
                {
                    using (Pen pen = new Pen(ChartForeColor) { DashStyle = DashStyle.Dash })
                    {
                        if (placing == Placement.Zoom)
                        {
                            g.DrawRectangle(pen, Math.Min(dragStart.Value.X, dragNow.X), 0, Math.Abs(dragNow.X - dragStart.Value.X), PlotHeight);
                        }
                        else
                        {
                            g.DrawLine(pen, dragStart.Value, dragNow);
                        }
                    }
                }
            }
        }

        private static string FormatValue(double value)
        {
            return Math.Abs(value) >= 100000 ? value.ToString("#,0") : value.ToString("0.####");
        }

        private void DrawLastTick(Graphics g)
        {
            Series item = lastTickSeries == null ? null : Find(lastTickSeries);
            if (item == null || lastTickValue == EmptyValue)
            {
                return;
            }
            float y = ScaleOf(item.Panel).Y(lastTickValue);
            string label = FormatValue(lastTickValue);
            using (SolidBrush back = new SolidBrush(ColorTranslator.FromOle(item.Color)))
            using (SolidBrush fore = new SolidBrush(ChartBackColor))
            {
                g.FillRectangle(back, PlotWidth + 1, y - Font.Height / 2, ScaleWidth - 1, Font.Height);
                g.DrawString(label, Font, fore, PlotWidth + 4, y - Font.Height / 2);
            }
        }

        private void DrawPanelSeries(Graphics g, int panel, Scale scale, int first, int last)
        {
            Series[] price = { Find(Symbol + ".open"), Find(Symbol + ".high"), Find(Symbol + ".low"), Find(Symbol + ".close") };
            bool ohlc = panel == 0 && price.All(item => item != null && item.Panel == 0);
            if (ohlc)
            {
                DrawPrice(g, scale, price, first, last);
            }
            foreach (Series item in series.Where(item => item.Panel == panel && !(ohlc && price.Contains(item))))
            {
                DrawSeries(g, scale, item, first, last);
            }
        }

        // the price series by price style: a line of closes, bars, or candles (Heikin-Ashi candles for that style)
        private void DrawPrice(Graphics g, Scale scale, Series[] price, int first, int last)
        {
            SeriesType type = price[3].Type;
            if (PriceStyle == PriceStyle.psPointAndFigure || PriceStyle == PriceStyle.psRenko || PriceStyle == PriceStyle.psKagi
                || PriceStyle == PriceStyle.psThreeLineBreak || (PriceStyle == PriceStyle.psStandard && type == SeriesType.stLineChart))
            {
                DrawSeries(g, scale, price[3], first, last);
                return;
            }
            bool candles = PriceStyle != PriceStyle.psStandard || type != SeriesType.stStockBarChart;
            float half = (float)Math.Max(1, RecordWidth * 0.35);
            double previousOpen = EmptyValue;
            double previousClose = EmptyValue;
            using (Pen up = new Pen(UpColor))
            using (Pen down = new Pen(DownColor))
            using (SolidBrush upFill = new SolidBrush(UpColor))
            using (SolidBrush downFill = new SolidBrush(DownColor))
            {
                for (int record = PriceStyle == PriceStyle.psHeikinAshi ? 1 : first; record <= last; record++)
                {
                    double open = price[0].Values[record - 1];
                    double high = price[1].Values[record - 1];
                    double low = price[2].Values[record - 1];
                    double close = price[3].Values[record - 1];
                    if (open == EmptyValue || high == EmptyValue || low == EmptyValue || close == EmptyValue)
                    {
                        continue;
                    }
                    if (PriceStyle == PriceStyle.psHeikinAshi)
                    {
                        double averageClose = (open + high + low + close) / 4;
                        open = previousOpen == EmptyValue ? (open + close) / 2 : (previousOpen + previousClose) / 2;
                        close = averageClose;
                        high = Math.Max(high, Math.Max(open, close));
                        low = Math.Min(low, Math.Min(open, close));
                        previousOpen = open;
                        previousClose = close;
                        if (record < first)
                        {
                            continue;
                        }
                    }
                    bool rising = close >= open;
                    float x = X(record);
                    float yOpen = scale.Y(open);
                    float yClose = scale.Y(close);
                    g.DrawLine(rising ? up : down, x, scale.Y(high), x, scale.Y(low));
                    if (candles)
                    {
                        g.FillRectangle(rising ? upFill : downFill, x - half, Math.Min(yOpen, yClose), 2 * half, Math.Max(1, Math.Abs(yOpen - yClose)));
                    }
                    else
                    {
                        g.DrawLine(rising ? up : down, x - half, yOpen, x, yOpen);
                        g.DrawLine(rising ? up : down, x, yClose, x + half, yClose);
                    }
                }
            }
        }

        // volume and bar series as bars from zero, all others as lines broken at empty values
        private void DrawSeries(Graphics g, Scale scale, Series item, int first, int last)
        {
            Color color = ColorTranslator.FromOle(item.Color);
            if (item.Type == SeriesType.stVolumeChart || item.Type == SeriesType.CHART_SERIES_BARS)
            {
                float zero = Math.Max(scale.Top, Math.Min(scale.Bottom, scale.Y(0)));
                float half = (float)Math.Max(0.5, RecordWidth * 0.35);
                using (SolidBrush brush = new SolidBrush(color))
                {
                    for (int record = first; record <= last; record++)
                    {
                        double value = item.Values[record - 1];
                        if (value != EmptyValue)
                        {
                            float y = scale.Y(value);
                            g.FillRectangle(brush, X(record) - half, Math.Min(y, zero), 2 * half, Math.Max(1, Math.Abs(y - zero)));
                        }
                    }
                }
                return;
            }
            using (Pen pen = new Pen(color, Math.Max(1, item.Weight)) { DashStyle = (DashStyle)Math.Max(0, Math.Min(4, item.Style)) })
            {
                List<PointF> run = new List<PointF>();
                for (int record = first; record <= last + 1; record++)
                {
                    double value = record <= last ? item.Values[record - 1] : EmptyValue;
                    if (value != EmptyValue)
                    {
                        run.Add(new PointF(X(record), scale.Y(value)));
                        continue;
                    }
                    if (run.Count > 1)
                    {
                        g.DrawLines(pen, run.ToArray());
                    }
                    else if (run.Count == 1)
                    {
                        g.DrawRectangle(pen, run[0].X - 1, run[0].Y - 1, 2, 2);
                    }
                    run.Clear();
                }
            }
        }

        private void DrawObject(Graphics g, ChartObject item, Scale scale)
        {
            Color color = item.Color != -1 ? ColorTranslator.FromOle(item.Color)
                : item.Type == DrawingType.dtBuySymbol ? UpColor : item.Type == DrawingType.dtSellSymbol ? DownColor : ChartForeColor;
            PointF a = item.Pixel ? new PointF(item.X1, item.X2) : new PointF(X(item.X1), scale.Y(item.Y1));
            PointF b = new PointF(X(item.X2), scale.Y(item.Y2));
            float right = PlotWidth;
            using (Pen pen = new Pen(color, Math.Max(1, item.LineWidth)) { DashStyle = (DashStyle)Math.Max(0, Math.Min(4, item.LineStyle)) })
            using (SolidBrush brush = new SolidBrush(color))
            {
                switch (item.Type)
                {
                    case DrawingType.dtText:
                        g.DrawString(item.Text, Font, brush, a);
                        break;
                    case DrawingType.dtBuySymbol:
                        g.FillPolygon(brush, new[] { new PointF(a.X, a.Y + 2), new PointF(a.X - 5, a.Y + 11), new PointF(a.X + 5, a.Y + 11) });
                        g.DrawString(item.Text, Font, brush, a.X - 5, a.Y + 12);
                        break;
                    case DrawingType.dtSellSymbol:
                        g.FillPolygon(brush, new[] { new PointF(a.X, a.Y - 2), new PointF(a.X - 5, a.Y - 11), new PointF(a.X + 5, a.Y - 11) });
                        g.DrawString(item.Text, Font, brush, a.X - 5, a.Y - 12 - Font.Height);
                        break;
                    case DrawingType.dtExitSymbol:
                        g.DrawRectangle(pen, a.X - 4, a.Y - 4, 8, 8);
                        g.DrawString(item.Text, Font, brush, a.X + 6, a.Y - Font.Height / 2);
                        break;
                    case DrawingType.dtSignalSymbol:
                        g.DrawString(item.Text, Font, brush, a.X - 4, Math.Max(scale.Top + 2, Math.Min(scale.Bottom - Font.Height - 2, a.Y)));
                        break;
                    case DrawingType.dtEllipse:
                    case DrawingType.dtRectangle:
                        RectangleF box = RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
                        if (item.Type == DrawingType.dtEllipse)
                        {
                            g.DrawEllipse(pen, box);
                        }
                        else
                        {
                            g.DrawRectangle(pen, box.X, box.Y, box.Width, box.Height);
                        }
                        break;
                    case DrawingType.dtFibonacciRetracements:
                    case DrawingType.dtTironeLevels:
                    case DrawingType.dtQuadrantLines:
                        foreach (double level in item.Type == DrawingType.dtFibonacciRetracements ? FibonacciLevels : QuarterLevels)
                        {
                            float y = a.Y + (float)level * (b.Y - a.Y);
                            g.DrawLine(pen, Math.Min(a.X, b.X), y, Math.Max(a.X, b.X), y);
                        }
                        break;
                    case DrawingType.dtFibonacciTimeZones:
                        for (int previous = 0, step = 1; a.X + step * RecordWidth < right; step += previous, previous = step - previous)
                        {
                            float x = a.X + (float)(step * RecordWidth);
                            g.DrawLine(pen, x, scale.Top, x, scale.Bottom);
                        }
                        break;
                    case DrawingType.dtSpeedLines:
                    case DrawingType.dtFibonacciFan:
                        foreach (double level in item.Type == DrawingType.dtSpeedLines ? new[] { 1 / 3.0, 2 / 3.0, 1 } : new[] { 0.382, 0.5, 0.618, 1 })
                        {
                            float y = a.Y + (float)level * (b.Y - a.Y);
                            float slope = b.X == a.X ? 0 : (y - a.Y) / (b.X - a.X);
                            g.DrawLine(pen, a.X, a.Y, right, a.Y + slope * (right - a.X));
                        }
                        break;
                    default:
                        if (item.Y1 == EmptyValue || item.Y2 == EmptyValue)
                        {
                            g.DrawLine(pen, a.X, scale.Top, a.X, scale.Bottom);
                        }
                        else
                        {
                            g.DrawLine(pen, a, b);
                        }
                        break;
                }
                if (item.Key == SelectedKey && !item.Pixel)
                {
                    g.FillRectangle(brush, a.X - 3, a.Y - 3, 6, 6);
                    g.FillRectangle(brush, b.X - 3, b.Y - 3, 6, 6);
                }
            }
        }

        // ---- mouse ----

        private void BeginPlacement(Placement kind, DrawingType type, string key, string text)
        {
            placing = kind;
            placeType = type;
            placeKey = key;
            placeText = text ?? string.Empty;
            dragStart = null;
            Cursor = Cursors.Cross;
        }

        private void EndPlacement()
        {
            placing = Placement.None;
            dragStart = null;
            Cursor = Cursors.Default;
            Invalidate();
        }

        // interactive placement: the user drags a line or study, clicks a symbol or text into place
        public void AddUserTrendLine(string key)
        {
            BeginPlacement(Placement.Line, DrawingType.dtTrendLine, key, null);
        }

        public void DrawLineStudy(StudyType type, string key)
        {
            BeginPlacement(Placement.Line, (DrawingType)(int)type, key, null);
        }

        public void AddUserDefinedText(string key)
        {
            BeginPlacement(Placement.Text, DrawingType.dtText, key, null);
        }

        public void AddUserSymbolObject(SymbolType type, string key, string text)
        {
            BeginPlacement(Placement.Symbol, SymbolDrawing(type), key, text);
        }

        // the user drags over the records to show
        public void ZoomUserDefined()
        {
            BeginPlacement(Placement.Zoom, DrawingType.dtRectangle, null, null);
        }

        private void Place(Point from, Point to, string text)
        {
            int panel = PanelAt(from.Y);
            Scale scale = ScaleOf(panel);
            ChartObject item = new ChartObject
            {
                Key = placeKey, Type = placeType, Panel = panel, X1 = RecordAt(from.X), Y1 = scale.Value(from.Y),
                X2 = RecordAt(to.X), Y2 = scale.Value(to.Y), Text = text ?? string.Empty
            };
            if (KindOf(placeType) != ObjectType.otBuySymbolObject && KindOf(placeType) != ObjectType.otSellSymbolObject)
            {
                item.Color = ColorTranslator.ToOle(ChartForeColor);
            }
            EndPlacement();
            AddObject(item);
            Changed = true;
            UserDrawingComplete?.Invoke(this, new _DStockChartXEvents_UserDrawingCompleteEvent(item.Key, item.Type, item.Panel, item.X1, item.Y1,
                item.X2, item.Y2, item.Selectable, item.Text, item.Color, item.LineStyle, item.LineWidth, item.ZOrder));
        }

        private void AskText(Point at)
        {
            TextBox box = new TextBox { Location = at, Width = 160 };
            bool done = false;
            Action commit = () =>
            {
                if (done)
                {
                    return;
                }
                done = true;
                string text = box.Text.Trim();
                box.Visible = false;
                BeginInvoke((Action)(() =>
                {
                    Controls.Remove(box);
                    box.Dispose();
                }));
                if (text.Length > 0)
                {
                    Place(at, at, text);
                }
                else
                {
                    EndPlacement();
                }
            };
            box.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                {
                    box.Text = string.Empty;
                }
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
                {
                    e.SuppressKeyPress = true;
                    commit();
                }
            };
            box.LostFocus += (sender, e) => commit();
            Controls.Add(box);
            box.Focus();
        }

        private static double Distance(PointF point, PointF a, PointF b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            double t = dx == 0 && dy == 0 ? 0 : Math.Max(0, Math.Min(1, ((point.X - a.X) * dx + (point.Y - a.Y) * dy) / (dx * dx + dy * dy)));
            return Math.Sqrt(Math.Pow(point.X - a.X - t * dx, 2) + Math.Pow(point.Y - a.Y - t * dy, 2));
        }

        // the selectable object or the series under a point
        private string HitTest(Point at, out DrawingType type)
        {
            int panel = PanelAt(at.Y);
            Scale scale = ScaleOf(panel);
            for (int index = objects.Count - 1; index >= 0; index--)
            {
                ChartObject item = objects[index];
                if (item.Panel != panel || !item.Selectable)
                {
                    continue;
                }
                PointF a = item.Pixel ? new PointF(item.X1, item.X2) : new PointF(X(item.X1), scale.Y(item.Y1));
                PointF b = item.Pixel ? a : new PointF(X(item.X2), scale.Y(item.Y2));
                if (item.Y1 == EmptyValue || item.Y2 == EmptyValue)
                {
                    a.Y = scale.Top;
                    b.Y = scale.Bottom;
                }
                if (Distance(at, a, b) <= (a == b ? 12 : 5))
                {
                    type = item.Type;
                    return item.Key;
                }
            }
            type = DrawingType.dtSeries;
            int record = RecordAt(at.X);
            if (record < 1 || record > RecordCount)
            {
                return null;
            }
            foreach (Series item in series.Where(item => item.Panel == panel))
            {
                double value = item.Values[record - 1];
                if (value != EmptyValue && Math.Abs(scale.Y(value) - at.Y) <= 5)
                {
                    return item.Name;
                }
            }
            Series high = Find(Symbol + ".high");
            Series low = Find(Symbol + ".low");
            if (panel == 0 && high != null && low != null && high.Values[record - 1] != EmptyValue && low.Values[record - 1] != EmptyValue
                && at.Y >= scale.Y(high.Values[record - 1]) - 2 && at.Y <= scale.Y(low.Values[record - 1]) + 2)
            {
                return Symbol + ".close";
            }
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            CurrentPanel = PanelAt(e.Y);
            DrawingType type;
            if (e.Button == MouseButtons.Right)
            {
                OnRButtonDown?.Invoke(this, EventArgs.Empty);
                if (placing != Placement.None)
                {
                    EndPlacement();
                    return;
                }
                SelectedKey = HitTest(e.Location, out type) ?? string.Empty;
                Invalidate();
                if (SelectedKey.Length > 0)
                {
                    ItemRightClick?.Invoke(this, new _DStockChartXEvents_ItemRightClickEvent(type, SelectedKey, e.X, e.Y));
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                OnLButtonDown?.Invoke(this, EventArgs.Empty);
                switch (placing)
                {
                    case Placement.Line:
                    case Placement.Zoom:
                        dragStart = e.Location;
                        dragNow = e.Location;
                        break;
                    case Placement.Symbol:
                        Place(e.Location, e.Location, placeText);
                        break;
                    case Placement.Text:
                        AskText(e.Location);
                        break;
                    default:
                        SelectedKey = HitTest(e.Location, out type) ?? string.Empty;
                        Invalidate();
                        break;
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragStart != null)
            {
                dragNow = e.Location;
                Invalidate();
            }
            int record = Math.Max(Math.Min(1, RecordCount), Math.Min(RecordCount, RecordAt(e.X)));
            MouseMoveEvent?.Invoke(this, new _DStockChartXEvents_MouseMoveEvent(e.X, e.Y, record));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right)
            {
                OnRButtonUp?.Invoke(this, EventArgs.Empty);
                return;
            }
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            if (dragStart != null)
            {
                Point start = dragStart.Value;
                dragStart = null;
                if (placing == Placement.Zoom)
                {
                    int first = Math.Max(1, RecordAt(Math.Min(start.X, e.X)));
                    int last = Math.Min(RecordCount, RecordAt(Math.Max(start.X, e.X)));
                    EndPlacement();
                    if (last > first)
                    {
                        firstVisible = first;
                        lastVisible = last;
                        Zoom?.Invoke(this, EventArgs.Empty);
                    }
                }
                else if (start != e.Location)
                {
                    Place(start, e.Location, string.Empty);
                }
            }
            OnLButtonUp?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ClickEvent?.Invoke(this, e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape && placing != Placement.None)
            {
                EndPlacement();
            }
        }

        // ---- copies ----

        private Bitmap RenderBitmap()
        {
            Bitmap bitmap = new Bitmap(Area.Width, Area.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                RenderChart(g);
                DrawLastTick(g);
            }
            return bitmap;
        }

        public void SaveChartBitmap(string path)
        {
            using (Bitmap bitmap = RenderBitmap())
            {
                bitmap.Save(path, ImageFormat.Bmp);
            }
        }

        public void PrintChart()
        {
            using (Bitmap bitmap = RenderBitmap())
            using (PrintDocument document = new PrintDocument())
            using (PrintDialog dialog = new PrintDialog { Document = document, UseEXDialog = true })
            {
                document.DocumentName = Symbol;
                document.DefaultPageSettings.Landscape = true;
                document.PrintPage += (sender, e) =>
                {
                    Rectangle bounds = e.MarginBounds;
                    float zoom = Math.Min(bounds.Width / (float)bitmap.Width, bounds.Height / (float)bitmap.Height);
                    e.Graphics.DrawImage(bitmap, bounds.Left, bounds.Top, bitmap.Width * zoom, bitmap.Height * zoom);
                };
                try
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        document.Print();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, Symbol, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
    }
}
