using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using M4.DataServer;
using Xunit;

namespace TeltaLio.Tests
{
    // Charts filled through the market-data view (monitor) from the stand-in feed.
    [Collection("Program")]
    public class MarketDataTests
    {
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
            return program.Run(() => ProgramFixture.Chart(chart).GetValue(ProgramFixture.Chart(chart).Symbol + ".close", ProgramFixture.Chart(chart).RecordCount));
        }

        [Fact]
        public void ChartGetsTheFeedsBarsAndTicksMoveTheLastBar()
        {
            var chart = program.Open("YM", Periodicity.Daily, 1, 100);
            double[] closes = FeedCloses("YM", Periodicity.Daily, 1, 100);

            Assert.Equal(100, program.Run(() => ProgramFixture.Chart(chart).RecordCount));
            Assert.Equal(closes.Length, program.Run(() => ProgramFixture.Chart(chart).RecordCount));
            Assert.Equal(closes[closes.Length - 2], program.Run(() => ProgramFixture.Chart(chart).GetValue("YM.close", 99)));
            Assert.False(program.Run(() => ProgramFixture.Chart(chart).RealTimeXLabels));

            double last = LastClose(chart);
            ProgramFixture.WaitFor(() => LastClose(chart) != last, "a tick to move the last bar", 20);
            Assert.Equal(100, program.Run(() => ProgramFixture.Chart(chart).RecordCount));
        }

        [Fact]
        public void PeriodButtonReloadsTheActiveChart()
        {
            var chart = program.Open("BRN", Periodicity.Daily, 1, 100);

            program.Click("OnPeriodWeeklyClick");

            StockChartPanel weekly = null;
            ProgramFixture.WaitFor(() => (weekly = program.Run(() => program.Documents.ActiveDocument.Client as StockChartPanel)) != chart && weekly != null && weekly.Context.period == Periodicity.Weekly, "the weekly chart");
            Assert.Equal("BRN", weekly.Context.source.Symbol);
            ProgramFixture.WaitFor(() => program.Run(() => ProgramFixture.Chart(weekly).RecordCount) == FeedCloses("BRN", Periodicity.Weekly, 1, 200).Length, "the weekly bars");
        }
    }
}
