// The data types of the M4 DataServer client library (bars, ticks, periodicities and the
// responses of the market-data feed), as the project uses them.
using System;

namespace M4.DataServer
{
    // intraday periods are below 4 (StockChartPanel shows times on their x axis)
    public enum Periodicity
    {
        /// <summary>
        /// Starts at 1, so values run 1 to 7. DataFeedClient sends the member name, so renaming a
        /// member changes what the server receives.
        /// </summary>
        Secondly = 1,
        Minutely,
        Hourly,
        Daily,
        Weekly,
        Monthly,
        Yearly
    }

    /// <summary>
    /// Starts at 0, unlike Periodicity. Placeholder.ToPeriod and ToInterval turn each member into a
    /// period and an interval.
    /// </summary>
    public enum HistoryPeriodicity
    {
        h1Minute,
        h5Minutes,
        h15Minutes,
        h30Minutes,
        h1Hour,
        h4Hours,
        h1Day,
        h1Week,
        h1Month
    }

    public class Bar
    {
        public DateTime Date;
        public double Open;
        public double High;
        public double Low;
        public double Close;
        public double Volume;
    }

    /// <summary>
    /// A trade on the feed: last price and cumulative volume at Time, with the best bid (Buy) and ask (Sell)
    /// and the session's high and low.
    /// </summary>
    public class Tick
    {
        public AlertData Symbol;
        public DateTime Time;
        public double Price;
        /// <summary>
        /// Whole units here, while Bar.Volume is a double.
        /// </summary>
        public long Volume;
        public double Buy;
        public double Sell;
        public double High;
        public double Low;
    }

    public class DataFeed
    {
        public string Name;
        public string[] Symbols;
    }

    public class ResponseMessage
    {
    }

    public class DataFeedListResponse : ResponseMessage
    {
        public DataFeed[] DataFeeds;
    }

    public class HistoryResponse : ResponseMessage
    {
        public string ID;
        public Bar[] Bars;
    }

    public class NewTickResponse : ResponseMessage
    {
        /// <summary>
        /// Holds an array despite the singular name. DataFeedClient always puts exactly one tick in
        /// it.
        /// </summary>
        public Tick[] Tick;
    }

    /// <summary>
    /// Receives what the feed sends, on the feed's reader thread.
    /// </summary>
    public interface IWCFConnectionCallback
    {
        void OnResponse(ResponseMessage response);
    }
}
