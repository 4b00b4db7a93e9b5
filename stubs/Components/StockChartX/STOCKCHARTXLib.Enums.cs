// Stand-in for the enums of the StockChartX ActiveX type library (STOCKCHARTXLib); compiled into
// Interop.STOCKCHARTXLib, whose event interface uses them. Only the numbers the project casts
// are fixed (DrawingType 2, 16..18, 23, 24; SeriesType 500, 501; ZOrder 1; ObjectType -1, 1, 2, 7;
// SymbolType 1, 2, 7; PriceStyle 0..8); the rest are this stand-in's choice.
namespace STOCKCHARTXLib
{
    // kind of an item on the chart: drawing objects 0..23 (the values of StudyType for line studies), 24 = a series
    public enum DrawingType
    {
        dtEllipse = 0, dtRectangle = 1, dtTrendLine = 2, dtSpeedLines = 3, dtFibonacciArcs = 4, dtFibonacciFan = 5,
        dtFibonacciRetracements = 6, dtFibonacciTimeZones = 7, dtTironeLevels = 8, dtQuadrantLines = 9,
        dtRaffRegression = 10, dtErrorChannel = 11, dtFreeHand = 12, dtPolyline = 13,
        dtSignalSymbol = 16, dtBuySymbol = 17, dtSellSymbol = 18, dtExitSymbol = 19, dtText = 23, dtSeries = 24
    }

    public enum SeriesType { stStockBarChart = 500, stCandleChart = 501, stLineChart = 502, CHART_SERIES_BARS = 503, stVolumeChart = 504 }

    public enum ZOrder { zoBehindSeries = 0, zoInFrontOfSeries = 1 }

    public enum PriceStyle { psStandard, psPointAndFigure, psRenko, psKagi, psThreeLineBreak, psEquiVolume, psEquiVolumeShadow, psCandleVolume, psHeikinAshi }

    public enum ScaleType { stLinearScale, stSemiLogScale }

    // the indicators AxStockChartX computes, in the order EnumIndicators reports them
    public enum Indicator
    {
        indSimpleMovingAverage, indExponentialMovingAverage, indWeightedMovingAverage, indBollingerBands,
        indRelativeStrengthIndex, indMACD, indMomentum
    }

    public enum ObjectType
    {
        otAllObjects = -1, otLineStudyObject = 0, otBuySymbolObject = 1, otSellSymbolObject = 2, otExitSymbolObject = 3,
        otTrendLineObject = 4, otTextObject = 5, otSignalSymbolObject = 7
    }

    public enum SymbolType { soBuySymbolObject = 1, soSellSymbolObject = 2, soExitSymbolObject = 3, soSignalSymbolObject = 7 }

    public enum StudyType
    {
        lsEllipse = 0, lsRectangle = 1, lsSpeedLines = 3, lsFibonacciArcs = 4, lsFibonacciFan = 5, lsFibonacciRetracements = 6,
        lsFibonacciTimeZones = 7, lsTironeLevels = 8, lsQuadrantLines = 9, lsRaffRegression = 10, lsErrorChannel = 11,
        lsFreeHand = 12, lsPolyline = 13
    }
}
