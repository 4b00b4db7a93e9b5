/*
 * Checks charts and the ticker against the market-data feed. FeedCloses asks the feed directly
 * over TCP for the same history the chart asked for, so the bar counts and closes can be compared
 * with what the chart loaded. The chart is read through ProgramFixture.Chart, always on the UI
 * thread via Run. Live ticks are awaited with WaitFor, since they arrive on the feed's own
 * schedule.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using M4.DataServer;
using Xunit;

namespace TeltaLio.Tests
{
    // Charts filled through the market-data view (monitor) from the stand-in feed.
    [Collection("Program")]
    public class MarketDataTests
    {
        /// <summary>
        /// The shared program, passed in by xUnit for the collection.
        /// </summary>
        private readonly ProgramFixture program;

        public MarketDataTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>The feed's own answer to a history request: the closes of the bars.</summary>
        private static double[] FeedCloses(string symbol, Periodicity period, int interval, int count)
        {
            using (var client = new TcpClient("127.0.0.1", 19101))
            using (var reader = new StreamReader(client.GetStream()))
            using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" })
            {
                writer.WriteLine(string.Join("\t", "HISTORY", "t", symbol, period, interval, count));
                string line;
                while (!(line = reader.ReadLine()).StartsWith("HISTORY"))
                {
                }
                return line.Split('\t').Skip(2).Select(bar => double.Parse(bar.Split(',')[4], System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            }
        }

        private double LastClose(StockChartPanel chart)
        {
            // The chart's records are numbered from 1, so RecordCount addresses the last bar.
            return program.Run(() => ProgramFixture.Chart(chart).GetValue(ProgramFixture.Chart(chart).Symbol + ".close", ProgramFixture.Chart(chart).RecordCount));
        }

        [Fact]
        public void ChartGetsTheFeedsBarsAndTicksMoveTheLastBar()
        {
            var chart = program.Open("YM", Periodicity.Daily, 1, 100);
            double[] closes = FeedCloses("YM", Periodicity.Daily, 1, 100);

            Assert.Equal(100, program.Run(() => ProgramFixture.Chart(chart).RecordCount));
            Assert.Equal(closes.Length, program.Run(() => ProgramFixture.Chart(chart).RecordCount));
            // Record 99 of 100 is closes[98], the next-to-last bar. The last bar is left out
            // because a tick may already have moved it.
            Assert.Equal(closes[closes.Length - 2], program.Run(() => ProgramFixture.Chart(chart).GetValue("YM.close", 99)));
            Assert.False(program.Run(() => ProgramFixture.Chart(chart).RealTimeXLabels));

            double last = LastClose(chart);
            // Every tick must update the last bar in place: the count below stays at 100.
            ProgramFixture.WaitFor(() => LastClose(chart) != last, "a tick to move the last bar", 20);
            Assert.Equal(100, program.Run(() => ProgramFixture.Chart(chart).RecordCount));
        }

        [Fact]
        public void PeriodButtonReloadsTheActiveChart()
        {
            var chart = program.Open("BRN", Periodicity.Daily, 1, 100);

            program.Click("OnPeriodWeeklyClick");

            StockChartPanel weekly = null;
            // Waits until the active document is a different panel set to weekly, because the
            // button loads a new chart instead of reloading the open one.
            ProgramFixture.WaitFor(() => (weekly = program.Run(() => program.Documents.ActiveDocument.Client as StockChartPanel)) != chart && weekly != null && weekly.Context.period == Periodicity.Weekly, "the weekly chart");
            Assert.Equal("BRN", weekly.Context.source.Symbol);
            // Compared with the feed's answer to a 200-bar weekly request for the same symbol.
            ProgramFixture.WaitFor(() => program.Run(() => ProgramFixture.Chart(weekly).RecordCount) == FeedCloses("BRN", Periodicity.Weekly, 1, 200).Length, "the weekly bars");
        }

        [Fact]
        public void TickerReloadsItsQuotesAndSplitsEachPriceIntoWholeAndPips()
        {
            program.Click("OnTickerClick");
            ProgramFixture.WaitFor(() => program.Run(() => program.Session.Ticker != null && program.Session.Ticker.Tiles.Count > 0), "the ticker tiles");
            TickerPanel ticker = program.Run(() => program.Session.Ticker);
            // Joins the four price labels of a tile as "ask whole|ask fraction|bid whole|bid
            // fraction".
            Func<QuoteTile, string> shown = tile => string.Join("|", new[] { "AskWhole", "AskFraction", "BidWhole", "BidFraction" }.Select(name => ProgramFixture.Field<Label>(tile, name).Text));

            var result = program.Run(() =>
            {
                // Builds one quote row per existing tile with fixed prices, so the reload must
                // reuse the tiles rather than add more.
                var rows = ticker.Tiles.Select(tile => new MarketDataView.QuoteRow { Symbol = ProgramFixture.Field<Label>(tile, "SymbolLabel").Text, AskPrice = 5m, BidPrice = 143.76m, High = 150m, Low = 140m }).ToList();
                ticker.SetQuotes(rows);
                string symbol = rows[0].Symbol;
                string loaded = shown(ticker.FindTile(symbol));
                // A price with a third decimal, 2585.057, shows up as "2585 05" with fraction
                // "70". The tick's Sell goes to the Ask labels and its Buy to the Bid labels.
                ticker.UpdateTick(symbol, new Tick { Symbol = new AlertData { Symbol = symbol }, Sell = 2585.057, Buy = 2585.1, High = 2590, Low = 2580 });
                return (rows: rows.Count, tiles: ticker.Tiles.Count, controls: ticker.Controls.Count, loaded, ticked: shown(ticker.FindTile(symbol)));
            });

            Assert.Equal(result.rows, result.tiles);
            // Tiles and child controls must both equal the rows, so the reload leaves no extra
            // controls behind.
            Assert.Equal(result.rows, result.controls);
            Assert.Equal("5 00|00|143 76|00", result.loaded);
            Assert.Equal("2585 05|70|2585 10|00", result.ticked);
        }
    }
}
