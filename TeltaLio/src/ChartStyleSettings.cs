/*
 * Captures a chart's price style, colors, grid flags and per-panel layout, with each panel's
 * indicators and drawings, into a plain settings object, and writes such an object back onto a
 * chart. ReadFromChart and ApplyToChart mirror each other. Style parameters go into a private list
 * whose length and order each apply branch checks. Panel bounds are stored as fractions of the
 * chart height minus 20 so they can be rescaled to the chart's height at apply time. The nested
 * PanelState holds the panel index that the indicator and drawing filters read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using STOCKCHARTXLib;

public sealed partial class ChartStyleSettings
{
    /// <summary>
    /// Series type codes read and written for the standard price style; ReadFromChart turns them
    /// into parameter values 2 and 1, and ApplyToChart turns those values back into codes.
    /// </summary>
    private const SeriesType DefaultSeriesType = (SeriesType)500;
    private const SeriesType AltSeriesType = (SeriesType)501;

    public PriceStyle ChartPriceStyle;
    public Color ForeColor = Color.White;
    public Color BackColor = Color.White;
    public Color GridColor = Color.White;
    public Color UpColor = Color.White;
    public Color DownColor = Color.White;
    public Color GradientTop = Color.White;
    public Color GradientBottom = Color.White;
    public bool LogScale = false;
    public bool ShowXGrid = true;
    public bool ShowYGrid = true;
    public bool ShowSeparators = true;
    public bool ShowDarvasBoxes = true;
    /// <summary>
    /// Extra values for the current price style, in get_PriceStyleParam order: one for standard
    /// (the series type value), Renko and three-line break, two for point-and-figure and Kagi, none
    /// for the rest.
    /// </summary>
    private List<double> priceStyleParams = new List<double>();
    /// <summary>
    /// One entry per chart panel, added in ascending panel index order by ReadFromChart.
    /// </summary>
    public List<SparklineData> Panels = new List<SparklineData>();

    public ChartStyleSettings()
    {
    }

    /// <summary>
    /// A price style not listed in the switch leaves ChartPriceStyle at its default value and adds
    /// no parameters.
    /// </summary>
    public static ChartStyleSettings ReadFromChart(StockChartPanel chart)
    {
        ChartStyleSettings settings = new ChartStyleSettings();

        switch (chart.StockChart.PriceStyle)
        {
            case PriceStyle.psStandard:
                settings.ChartPriceStyle = PriceStyle.psStandard;
                // Only the series named by the symbol plus one suffix is inspected; its type
                // becomes 1 for the alternate code, 2 for the default code and 0 for any other.
                SeriesType seriesType = chart.StockChart.get_SeriesType(string.Concat(chart.StockChart.Symbol, StringTable.DecodeString(-1737398946)));
                double seriesParam = 0d;
                if (seriesType == AltSeriesType)
                {
                    seriesParam = 1d;
                }
                else if (seriesType == DefaultSeriesType)
                {
                    seriesParam = 2d;
                }
                settings.priceStyleParams.Add(seriesParam);
                break;
            case PriceStyle.psPointAndFigure:
                settings.ChartPriceStyle = PriceStyle.psPointAndFigure;
                settings.priceStyleParams.Add(chart.StockChart.get_PriceStyleParam(1));
                settings.priceStyleParams.Add(chart.StockChart.get_PriceStyleParam(2));
                break;
            case PriceStyle.psRenko:
                settings.ChartPriceStyle = PriceStyle.psRenko;
                settings.priceStyleParams.Add(chart.StockChart.get_PriceStyleParam(1));
                break;
            case PriceStyle.psKagi:
                settings.ChartPriceStyle = PriceStyle.psKagi;
                settings.priceStyleParams.Add(chart.StockChart.get_PriceStyleParam(1));
                settings.priceStyleParams.Add(chart.StockChart.get_PriceStyleParam(2));
                break;
            case PriceStyle.psThreeLineBreak:
                settings.ChartPriceStyle = PriceStyle.psThreeLineBreak;
                settings.priceStyleParams.Add(chart.StockChart.get_PriceStyleParam(1));
                break;
            case PriceStyle.psEquiVolume:
                settings.ChartPriceStyle = PriceStyle.psEquiVolume;
                break;
            // The shadow variant is stored as plain EquiVolume, so applying these settings later
            // sets psEquiVolume.
            case PriceStyle.psEquiVolumeShadow:
                settings.ChartPriceStyle = PriceStyle.psEquiVolume;
                break;
            case PriceStyle.psCandleVolume:
                settings.ChartPriceStyle = PriceStyle.psCandleVolume;
                break;
            case PriceStyle.psHeikinAshi:
                settings.ChartPriceStyle = PriceStyle.psHeikinAshi;
                break;
        }

        List<IndicatorState> indicators = chart.GetIndicatorRecords();
        List<DrawingSettings> drawings = chart.GetDrawingRecords();
        PanelState state = new PanelState();
        // Both filters are bound to the same PanelState instance, so FindAll compares records
        // against whatever state.Index holds at the time of the call; the loop below advances that
        // field rather than a local variable.
        Predicate<IndicatorState> indicatorFilter = new Predicate<IndicatorState>(state.IsInPanel);
        Predicate<DrawingSettings> drawingFilter = new Predicate<DrawingSettings>(state.IsInPanel);

        for (state.Index = 0; state.Index < chart.StockChart.PanelCount; state.Index++)
        {
            SparklineData panel = new SparklineData();
            panel.Index = state.Index;
            // Bounds are stored as fractions of the height minus 20; for example PanelY1 = 190 on
            // a 400-high chart gives 190 / 380 = 0.5.
            panel.Top = (double)chart.StockChart.get_PanelY1(state.Index) / (double)(chart.StockChart.Height - 20);
            panel.Bottom = (double)chart.StockChart.get_PanelY2(state.Index) / (double)(chart.StockChart.Height - 20);
            panel.Indicators = indicators.FindAll(indicatorFilter);
            panel.Drawings = drawings.FindAll(drawingFilter);
            settings.Panels.Add(panel);
        }

        settings.ForeColor = chart.StockChart.ChartForeColor;
        settings.BackColor = chart.StockChart.ChartBackColor;
        settings.GridColor = chart.StockChart.Gridcolor;
        settings.UpColor = chart.StockChart.UpColor;
        settings.DownColor = chart.StockChart.DownColor;
        settings.GradientTop = chart.StockChart.BackGradientTop;
        settings.GradientBottom = chart.StockChart.BackGradientBottom;
        // Only semi-log counts as log scale; any other scale type is stored as false and restored
        // as linear.
        settings.LogScale = chart.StockChart.ScaleType == ScaleType.stSemiLogScale;
        settings.ShowXGrid = chart.StockChart.XGrid;
        settings.ShowYGrid = chart.StockChart.YGrid;
        settings.ShowSeparators = chart.StockChart.HorizontalSeparators;
        settings.ShowDarvasBoxes = chart.StockChart.DarvasBoxes;
        return settings;
    }

    /// <summary>
    /// Writes colors and flags first, then the price style, then rebuilds every panel's indicators
    /// and drawings from scratch, and refreshes the chart once at the end.
    /// </summary>
    public static void ApplyToChart(StockChartPanel chart, ChartStyleSettings settings)
    {
        chart.StockChart.ChartForeColor = settings.ForeColor;
        chart.StockChart.ChartBackColor = settings.BackColor;
        chart.StockChart.Gridcolor = settings.GridColor;
        chart.StockChart.UpColor = settings.UpColor;
        chart.StockChart.DownColor = settings.DownColor;
        chart.StockChart.BackGradientTop = settings.GradientTop;
        chart.StockChart.BackGradientBottom = settings.GradientBottom;
        chart.StockChart.ScaleType = settings.LogScale ? ScaleType.stSemiLogScale : ScaleType.stLinearScale;
        chart.StockChart.XGrid = settings.ShowXGrid;
        chart.StockChart.YGrid = settings.ShowYGrid;
        chart.StockChart.HorizontalSeparators = settings.ShowSeparators;
        chart.StockChart.DarvasBoxes = settings.ShowDarvasBoxes;

        // The style block runs only when the style differs, so stored parameters are not reapplied
        // to a chart already in that style. For the parameterized styles other than standard, a
        // parameter count that does not match leaves the chart's style unchanged.
        if (chart.StockChart.PriceStyle != settings.ChartPriceStyle)
        {
            switch (settings.ChartPriceStyle)
            {
                case PriceStyle.psStandard:
                    chart.StockChart.PriceStyle = PriceStyle.psStandard;
                    if (settings.priceStyleParams.Count == 1)
                    {
                        // A value of 1 selects the alternate code; any other value, including the
                        // 0 and 2 that ReadFromChart writes, selects the default code. The same
                        // type is set on four series named by the symbol plus different suffixes.
                        SeriesType seriesType = settings.priceStyleParams[0] == 1d ? AltSeriesType : DefaultSeriesType;
                        chart.StockChart.set_SeriesType(string.Concat(chart.StockChart.Symbol, StringTable.DecodeString(-1737398946)), seriesType);
                        chart.StockChart.set_SeriesType(string.Concat(chart.StockChart.Symbol, StringTable.DecodeString(-1737398958)), seriesType);
                        chart.StockChart.set_SeriesType(string.Concat(chart.StockChart.Symbol, StringTable.DecodeString(-1737398938)), seriesType);
                        chart.StockChart.set_SeriesType(string.Concat(chart.StockChart.Symbol, StringTable.DecodeString(-1737398546)), seriesType);
                    }
                    break;
                case PriceStyle.psPointAndFigure:
                    if (settings.priceStyleParams.Count == 2)
                    {
                        chart.StockChart.PriceStyle = PriceStyle.psPointAndFigure;
                        chart.StockChart.set_PriceStyleParam(1, settings.priceStyleParams[0]);
                        chart.StockChart.set_PriceStyleParam(2, settings.priceStyleParams[1]);
                    }
                    break;
                case PriceStyle.psRenko:
                    if (settings.priceStyleParams.Count == 1)
                    {
                        chart.StockChart.PriceStyle = PriceStyle.psRenko;
                        chart.StockChart.set_PriceStyleParam(1, settings.priceStyleParams[0]);
                    }
                    break;
                case PriceStyle.psKagi:
                    if (settings.priceStyleParams.Count == 2)
                    {
                        chart.StockChart.PriceStyle = PriceStyle.psKagi;
                        chart.StockChart.set_PriceStyleParam(1, settings.priceStyleParams[0]);
                        chart.StockChart.set_PriceStyleParam(2, settings.priceStyleParams[1]);
                    }
                    break;
                case PriceStyle.psThreeLineBreak:
                    if (settings.priceStyleParams.Count == 1)
                    {
                        chart.StockChart.PriceStyle = PriceStyle.psThreeLineBreak;
                        chart.StockChart.set_PriceStyleParam(1, settings.priceStyleParams[0]);
                    }
                    break;
                case PriceStyle.psEquiVolume:
                    chart.StockChart.PriceStyle = PriceStyle.psEquiVolume;
                    break;
                case PriceStyle.psEquiVolumeShadow:
                    chart.StockChart.PriceStyle = PriceStyle.psEquiVolume;
                    break;
                case PriceStyle.psCandleVolume:
                    chart.StockChart.PriceStyle = PriceStyle.psCandleVolume;
                    break;
                case PriceStyle.psHeikinAshi:
                    chart.StockChart.PriceStyle = PriceStyle.psHeikinAshi;
                    break;
            }
        }

        // Clearing first means records restored below are not added on top of the existing ones.
        chart.RemoveAllIndicators();
        chart.RemoveAllDrawings();
        foreach (SparklineData panel in settings.Panels)
        {
            // At most one panel is added per entry, so this depends on entries arriving in
            // ascending index order from 0, as ReadFromChart produces them.
            if (chart.StockChart.PanelCount < panel.Index + 1)
            {
                chart.StockChart.AddChartPanel();
            }
            foreach (IndicatorState indicator in panel.Indicators)
            {
                chart.RestoreIndicator(indicator);
            }
            foreach (DrawingSettings drawing in panel.Drawings)
            {
                chart.RestoreDrawing(drawing);
            }
            // Fractions are scaled against the current height minus 20 and truncated; 0.5 on a
            // 400-high chart gives 190. Bounds are set after the panel's records are restored.
            chart.StockChart.set_PanelY1(panel.Index, (int)(panel.Top * (chart.StockChart.Height - 20)));
            chart.StockChart.set_PanelY2(panel.Index, (int)(panel.Bottom * (chart.StockChart.Height - 20)));
        }
        chart.StockChart.Update();
    }

    private sealed partial class PanelState
    {
        /// <summary>
        /// Panel being filtered; set by ReadFromChart's loop and read by both IsInPanel overloads.
        /// </summary>
        public int Index;

        public PanelState()
        {
        }

        public bool IsInPanel(IndicatorState indicator)
        {
            return indicator.Panel == Index;
        }

        public bool IsInPanel(DrawingSettings drawing)
        {
            return drawing.Panel == Index;
        }
    }
}
