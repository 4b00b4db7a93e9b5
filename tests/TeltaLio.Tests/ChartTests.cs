/*
 * Opens chart documents through ProgramFixture.Open and drives saving and loading, export,
 * indicators, toolbar toggles, templates, workspaces, drawing, ticks and the result gauge. The
 * tests work through TradingSession command handlers (program.Click), StockChartPanel methods
 * (private ones by reflection) and protected mouse handlers of the AxStockChartX control. Every
 * read of the control goes through OnChart so it runs on the UI thread. Calls that open a question
 * or a file or colour dialog are posted, or are followed by AnswerFileDialog or AnswerColorDialog,
 * so the test thread can answer them. Charts from earlier tests in the collection stay open, so
 * counts are always taken relative to a starting value.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using M4.DataServer;
using Xunit;

namespace TeltaLio.Tests
{
    // The chart jobs, through TradingSession's command handlers or StockChartPanel's own methods.
    [Collection("Program")]
    public class ChartTests
    {
        private readonly ProgramFixture program;

        public ChartTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>
        /// Runs the reader against the panel's AxStockChartX on the UI thread and hands back its
        /// result.
        /// </summary>
        private T OnChart<T>(StockChartPanel chart, Func<AxSTOCKCHARTXLib.AxStockChartX, T> read)
        {
            return program.Run(() => read(ProgramFixture.Chart(chart)));
        }

        [Fact]
        public void ChartFileIsSavedAndOpenedBack()
        {
            var chart = program.Open("USDJPY", Periodicity.Daily, 1, 50);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".chart");
            // The chart's values are read with 1-based record indices, so this takes the closes of
            // records 1 through 40.
            double[] closes = OnChart(chart, c => Enumerable.Range(1, 40).Select(i => c.GetValue("USDJPY.close", i)).ToArray());

            program.Run(() => chart.SaveChartFile(path));
            // The new panel is built and loaded on the UI thread but is never added to the
            // documents. The file alone must restore symbol, record count and closes.
            var opened = program.Run(() =>
            {
                var panel = new StockChartPanel();
                panel.LoadChartFile(path);
                return panel;
            });

            Assert.Equal("USDJPY", OnChart(opened, c => c.Symbol));
            Assert.Equal(OnChart(chart, c => c.RecordCount), OnChart(opened, c => c.RecordCount));
            Assert.Equal(closes, OnChart(opened, c => Enumerable.Range(1, 40).Select(i => c.GetValue("USDJPY.close", i)).ToArray()));
        }

        [Fact]
        public void ExportWritesTheChartsDatesAndPrices()
        {
            var chart = program.Open("USDJPY", Periodicity.Daily, 1, 50);
            int bare = OnChart(chart, c => c.SeriesCount);
            // The second argument gives the panel, so RSI sits in panel 4, away from the prices.
            program.Run(() => { chart.AddIndicator("Simple MA", 0); chart.AddIndicator("RSI", 4); });
            // Waiting for more than bare + 1 series means both indicators have been added.
            ProgramFixture.WaitFor(() => OnChart(chart, c => c.SeriesCount) > bare + 1, "the indicators");
            // Indicator names are kept in the chart's series order, which the export's header is
            // expected to follow.
            string[] indicators = program.Run(() => chart.EnumerateSeries()).Where(name => !name.StartsWith("USDJPY.")).ToArray();

            program.Run(() => chart.ExportChartData());

            // The export writes to Exported under the startup folder, in a file named after the
            // symbol.
            string[] lines = File.ReadAllLines(Path.Combine(Application.StartupPath + "/Exported/", "USDJPY.csv"));
            // an indicator in its own panel is written too, and the volume only once
            Assert.Equal("Date,USDJPY_O,USDJPY_H,USDJPY_L,USDJPY_C,USDJPY_V," + string.Join(",", indicators), lines[0]);
            // The last column of the last line must be the second indicator's value at the last
            // record, equal to 8 decimal places.
            Assert.Equal(OnChart(chart, c => c.GetValue(indicators[1], c.RecordCount)), double.Parse(lines.Last().Split(',').Last()), 8);
            // One header line plus one line per record.
            Assert.Equal(OnChart(chart, c => c.RecordCount), lines.Length - 1);
            string[] first = lines[1].Split(',');
            // Columns 1 and 4 of the first data line hold record 1's open and close.
            Assert.Equal(OnChart(chart, c => c.GetValue("USDJPY.open", 1)), double.Parse(first[1]));
            Assert.Equal(OnChart(chart, c => c.GetValue("USDJPY.close", 1)), double.Parse(first[4]));
        }

        [Fact]
        public void IndicatorFromTheToolbarGetsComputedValues()
        {
            var chart = program.Open("USDJPY", Periodicity.Daily, 1, 50);
            int before = OnChart(chart, c => c.SeriesCount);

            // Index 0 of the toolbar's indicator combo is chosen before the toolbar handler runs,
            // so the handler adds that entry to the chart.
            program.Run(() => ((ComboBox)program.Session.commandIndicatorCombo.HostedControl).SelectedIndex = 0);
            program.Click("OnIndicatorComboClick");

            ProgramFixture.WaitFor(() => OnChart(chart, c => c.SeriesCount) > before, "the indicator series");
            var names = program.Run(() => chart.EnumerateSeries());
            string indicator = names.First(name => !name.StartsWith("USDJPY."));
            // The assert passes if any record of the new series is positive and not -987654321d.
            Assert.Contains(OnChart(chart, c => Enumerable.Range(1, c.RecordCount).Select(i => c.GetValue(indicator, i)).ToArray()), value => value != -987654321d && value > 0);
        }

        [Fact]
        public void TogglesZoomAndScrollChangeTheChart()
        {
            var chart = program.Open("USDJPY", Periodicity.Daily, 1, 100);
            bool grid = OnChart(chart, c => c.XGrid);

            program.Click("OnXGridClick");
            ProgramFixture.WaitFor(() => OnChart(chart, c => c.XGrid) != grid, "the X grid toggle");

            // Starting at record 51, one scroll left must give records 50 to 99, so the view moves
            // by one record and keeps its width.
            program.Run(() => ProgramFixture.Chart(chart).FirstVisibleRecord = 51);
            program.Click("OnScrollLeftClick");
            ProgramFixture.WaitFor(() => OnChart(chart, c => c.FirstVisibleRecord == 50 && c.LastVisibleRecord == 99), "the scroll");
            program.Click("OnZoomResetClick");
            // Zoom reset must show every record, from 1 to RecordCount.
            ProgramFixture.WaitFor(() => OnChart(chart, c => c.FirstVisibleRecord == 1 && c.LastVisibleRecord == c.RecordCount), "the zoom reset");

            program.Run(() => chart.ApplyPriceStyle("Heikin Ashi"));
            Assert.Equal(STOCKCHARTXLib.PriceStyle.psHeikinAshi, OnChart(chart, c => c.PriceStyle));

            program.Click("OnBackColorClick");
            // The colour dialog is answered with RGB 12, 34, 56, and colours are compared as ARGB
            // ints.
            program.AnswerColorDialog(System.Drawing.Color.FromArgb(12, 34, 56));
            ProgramFixture.WaitFor(() => OnChart(chart, c => c.ChartBackColor.ToArgb()) == System.Drawing.Color.FromArgb(12, 34, 56).ToArgb(), "the back colour");
        }

        [Fact]
        public void ResetChartRemovesTheIndicators()
        {
            var chart = program.Open("USDJPY", Periodicity.Daily, 1, 50);
            int bare = OnChart(chart, c => c.SeriesCount);
            program.Run(() => chart.AddIndicator("Simple Moving Average", 0));
            ProgramFixture.WaitFor(() => OnChart(chart, c => c.SeriesCount) > bare, "the indicator");

            // ResetChart asks a question first, so it is posted and the question form is found by
            // its title.
            program.Session.BeginInvoke((Action)chart.ResetChart);
            var question = program.WaitForForm<Form>(form => form.Text == StringTable.DecodeString(-1737392679));
            program.Run(() => question.DialogResult = DialogResult.Yes);

            // The reset must bring the series count back to what it was before the indicator.
            ProgramFixture.WaitFor(() => OnChart(chart, c => c.SeriesCount) == bare, "the reset");
        }

        [Fact]
        public void ImageIsSavedAsPng()
        {
            var chart = program.Open("USDJPY", Periodicity.Daily, 1, 50);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");

            // SaveChartImage shows a file dialog, so it is posted and the dialog is answered with
            // the temp path.
            program.Session.BeginInvoke((Action)chart.SaveChartImage);
            program.AnswerFileDialog(path);

            ProgramFixture.WaitFor(() => File.Exists(path), "the image file");
            // The file can exist before it is fully written. An IOException while it is still
            // being written counts as not yet, and the check then looks for the first four bytes
            // of the PNG signature.
            ProgramFixture.WaitFor(() => { try { return File.ReadAllBytes(path).Take(4).SequenceEqual(new byte[] { 0x89, 0x50, 0x4E, 0x47 }); } catch (IOException) { return false; } }, "a PNG");
        }

        [Fact]
        public void TemplateIsSavedAndLoadedBack()
        {
            var chart = program.Open("YM", Periodicity.Daily, 1, 50);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tpl");
            // The navy back colour and the indicator are the style the template must carry to
            // another chart.
            program.Run(() => ProgramFixture.Chart(chart).ChartBackColor = System.Drawing.Color.Navy);
            program.Run(() => chart.AddIndicator("Bollinger Bands", 3));
            program.Click("OnSaveTemplateClick");
            program.AnswerFileDialog(path);
            ProgramFixture.WaitFor(() => File.Exists(path), "the template file");

            var other = program.Open("GC", Periodicity.Daily, 1, 50);
            program.Click("OnLoadTemplateClick");
            program.AnswerFileDialog(path);

            ProgramFixture.WaitFor(() => OnChart(other, c => c.ChartBackColor.ToArgb()) == System.Drawing.Color.Navy.ToArgb(), "the template's style");
            // The loaded indicator's first parameter must name GC's close, not YM's, so it is
            // rebound to the chart it is loaded into.
            Assert.Equal("GC.close", program.Run(() => other.GetIndicatorRecords().Single(state => state.Title == "Bollinger Bands").Parameters[0]));
            // The middle band at the last record is compared with the mean of the last 20 closes;
            // with 50 records that is records 31 to 50.
            var middle = OnChart(other, c => new[] { c.GetValue("Bollinger Bands", c.RecordCount), Enumerable.Range(c.RecordCount - 19, 20).Average(i => c.GetValue("GC.close", i)) });
            Assert.Equal(middle[1], middle[0], 6);
        }

        [Fact]
        public void WorkspaceReopensItsCharts()
        {
            program.Open("YM", Periodicity.Daily, 1, 60);
            program.Open("BRN", Periodicity.Weekly, 1, 30);
            Func<StockChartPanel[]> charts = () => program.Run(() => program.Documents.Documents.Select(document => document.Client).OfType<StockChartPanel>().ToArray());
            // Counted after both opens, so before includes charts left open by earlier tests.
            int before = charts().Length;
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wsp");

            program.Click("OnSaveWorkspaceClick");
            program.AnswerFileDialog(path);
            ProgramFixture.WaitFor(() => File.Exists(path), "the workspace file");
            program.Click("OnOpenWorkspaceClick");
            program.AnswerFileDialog(path);

            // The count doubles only if the workspace held every open chart and reopening adds all
            // of them again, appended after the existing ones.
            ProgramFixture.WaitFor(() => charts().Length == 2 * before, "the reopened charts");
            // Each entry is the symbol and the period's enum name, for example "BRN Weekly".
            var reopened = charts().Skip(before).Select(chart => chart.Context.source.Symbol + " " + chart.Context.period).ToList();
            Assert.Contains("YM Daily", reopened);
            Assert.Contains("BRN Weekly", reopened);
        }

        private void Mouse(StockChartPanel chart, string method, MouseButtons button, int x, int y)
        {
            // Calls Control's protected mouse handler on the AxStockChartX with one click and no
            // wheel delta, on the UI thread, without any real input.
            var handler = typeof(Control).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            program.Run(() => handler.Invoke(ProgramFixture.Chart(chart), new object[] { new MouseEventArgs(button, 1, x, y, 0) }));
        }

        [Fact]
        public void RemovedIndicatorIsNotPutBackByAPeriodChange()
        {
            var chart = program.Open("USDJPY", Periodicity.Daily, 1, 50);
            int bare = OnChart(chart, c => c.SeriesCount);
            program.Run(() => chart.AddIndicator("Simple MA", 0));
            // A new chart starts with no indicator records, so a count of 1 is the average just
            // added.
            ProgramFixture.WaitFor(() => program.Run(() => chart.GetIndicatorRecords().Count) == 1, "the indicator");
            string average = program.Run(() => chart.GetIndicatorRecords()[0].Title);

            // a point of the average's line, on the record where it lies farthest from the prices
            var at = OnChart(chart, c => Enumerable.Range(c.FirstVisibleRecord + 20, c.LastVisibleRecord - c.FirstVisibleRecord - 20)
                .OrderByDescending(r => new[] { ".open", ".high", ".low", ".close" }.Min(field => Math.Abs(c.GetValue(average, r) - c.GetValue("USDJPY" + field, r))))
                .Select(r => new System.Drawing.Point(c.GetXPixel(r - c.FirstVisibleRecord), c.GetYPixel(0, c.GetValue(average, r)))).First());
            // The right press and release at the average's line come before the remove handler,
            // which must then remove that series.
            Mouse(chart, "OnMouseDown", MouseButtons.Right, at.X, at.Y);
            Mouse(chart, "OnMouseUp", MouseButtons.Right, at.X, at.Y);
            var remove = typeof(StockChartPanel).GetMethod("OnRemoveSeriesClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // The remove asks a question, so the call is posted and the question is answered Yes.
            program.Session.BeginInvoke((Action)(() => remove.Invoke(chart, new object[] { null, null })));
            var question = program.WaitForForm<Form>(form => form.Text == StringTable.DecodeString(-1737392679));
            program.Run(() => question.DialogResult = DialogResult.Yes);
            ProgramFixture.WaitFor(() => OnChart(chart, c => c.SeriesCount) == bare, "the removal");

            var weekly = typeof(StockChartPanel).GetMethod("OnOneWeekClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // OnOneWeekClick reloads the chart as weekly bars, which must not bring the removed
            // average back.
            program.Run(() => weekly.Invoke(chart, new object[] { null, null }));
            ProgramFixture.WaitFor(() => program.Run(() => chart.Context.period) == Periodicity.Weekly, "the weekly bars");
            Assert.Equal(bare, OnChart(chart, c => c.SeriesCount));
        }

        [Fact]
        public void FailedSaveKeepsTheChangedChartOpen()
        {
            var chart = program.Open("YM", Periodicity.Daily, 1, 50);
            program.Run(() => chart.AddIndicator("Simple Moving Average", 0));
            // Changed is polled because the indicator is added asynchronously to the flag being
            // set.
            ProgramFixture.WaitFor(() => OnChart(chart, c => c.Changed), "the change");

            // ConfirmSaveChanges returns whether the chart may close. It is posted so its question
            // and dialogs can be answered, and its result is read later through EndInvoke.
            IAsyncResult closing = program.Session.BeginInvoke((Func<bool>)chart.ConfirmSaveChanges);
            var question = program.WaitForForm<Form>(form => form.Text == StringTable.DecodeString(-1737399646));
            program.Run(() => question.DialogResult = DialogResult.Yes);
            // a file name longer than the file system takes
            program.AnswerFileDialog(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N").PadRight(300, 'x') + ".chart"));
            var error = program.WaitForForm<Form>(form => form.Text == StringTable.DecodeString(-1737396207));
            // Closing the error lets ConfirmSaveChanges return; false means the chart stays open
            // with its changes.
            program.Run(() => error.Close());

            Assert.False((bool)program.Session.EndInvoke(closing));
        }

        [Fact]
        public void ClosedChartIsDisposed()
        {
            var chart = program.Open("GC", Periodicity.Daily, 1, 50);
            var host = program.Documents.DocumentViewHost;
            // The tab control's non-public CloseRequested delegate is read and called with the
            // selected tab's index, as a close from the tab would do. The just-opened chart is
            // expected to be the selected tab.
            var close = (Action<int>)typeof(Nevron.UI.WinForm.Controls.NTabControl).GetField("CloseRequested", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(host);

            program.Run(() => close(host.SelectedIndex));

            // A closed chart must be disposed and must no longer hold a window handle.
            Assert.True(program.Run(() => chart.IsDisposed && !chart.IsHandleCreated));
        }

        [Fact]
        public void TicksMoveTheLastBarOfWeeklyAndMonthlyCharts()
        {
            foreach (var chart in new[] { program.Open("BRN", Periodicity.Weekly, 2, 30), program.Open("GC", Periodicity.Monthly, 1, 30) })
            {
                string close = chart.Context.source.Symbol + ".close";
                int count = OnChart(chart, c => c.RecordCount);
                double last = OnChart(chart, c => c.GetValue(close, c.RecordCount));
                // The wait limit is raised to 20 for ticks.
                ProgramFixture.WaitFor(() => OnChart(chart, c => c.GetValue(close, c.RecordCount)) != last, "a tick on the " + chart.Context.period + " chart", 20);
                // the feed's clock stays in the week and month of the last bar
                Assert.Equal(count, OnChart(chart, c => c.RecordCount));
            }
        }

        [Fact]
        public void TicksAndBarsReachAChartBesideASeriesWithNoBars()
        {
            var chart = program.Open("USDJPY", Periodicity.Daily, 1, 50);
            // The session's private market-data view is used to push a tick and a bar directly.
            var monitor = ProgramFixture.Field<MarketDataView>(program.Session, "monitor");
            Func<double> lastClose = () => ProgramFixture.Chart(chart).GetValue("USDJPY.close", ProgramFixture.Chart(chart).RecordCount);
            // The last record's date is taken from the chart's Julian date for the close series,
            // so the tick and the bar fall on that record.
            DateTime day = OnChart(chart, c => DateTime.Parse(c.FromJulianDate(c.GetJDate("USDJPY.close", c.RecordCount))));
            // A weekly USDJPY series is added beside the chart's daily one, and the finally block
            // removes it again so it does not reach later tests.
            program.Run(() => monitor.AddSeries("USDJPY", chart, Periodicity.Weekly, 1));
            try
            {
                var tick = program.Run(() =>
                {
                    // The price is 0.1% above the last close, rounded to 3 places; a close of
                    // 150.000 gives 150.150. It is read back in the same UI call.
                    double price = Math.Round(lastClose() * 1.001, 3);
                    monitor.AggregateTick("USDJPY", day, price, 0, false, true);
                    return new[] { price, lastClose() };
                });
                Assert.Equal(tick[0], tick[1]);

                var bar = program.Run(() =>
                {
                    // A flat bar 0.1% below, for example 149.850, must replace the last close in
                    // the same way.
                    double price = Math.Round(lastClose() * 0.999, 3);
                    monitor.AggregateBar("USDJPY", new Bar { Date = day, Open = price, High = price, Low = price, Close = price });
                    return new[] { price, lastClose() };
                });
                Assert.Equal(bar[0], bar[1]);
            }
            finally
            {
                program.Run(() => monitor.RemoveSeries("USDJPY", chart));
            }
        }

        [Fact]
        public void GaugeDrawsARangeAndACaptionSetThroughTheirIndex()
        {
            var chart = program.Open("USDJPY", Periodicity.Daily, 1, 50);
            // The gauge is reached through a private field of the chart panel.
            var gauge = ProgramFixture.Field<OverlayChart>(chart, "resultGauge");

            var image = program.Run(() =>
            {
                // The range and the caption are both set through index 2, so the properties that
                // follow apply to that slot.
                gauge.RangeIndex = 2;
                gauge.RangeEnabled = true;
                gauge.RangeColor = System.Drawing.Color.Blue;
                gauge.RangeStartValue = 0f;
                gauge.RangeEndValue = 100f;
                gauge.RangeInnerRadius = 40;
                gauge.RangeOuterRadius = 60;
                gauge.CapIndex = 2;
                gauge.CapText = "Signal";
                gauge.CapPosition = new System.Drawing.Point(40, 20);
                var bitmap = new System.Drawing.Bitmap(gauge.Width, gauge.Height);
                // Drawing into a bitmap on the UI thread lets the pixels be checked without
                // showing the gauge.
                gauge.DrawToBitmap(bitmap, new System.Drawing.Rectangle(System.Drawing.Point.Empty, gauge.Size));
                return bitmap;
            });

            // the value 50 lies at 337.5 degrees, the middle of the range's band at a radius of 50
            Assert.Equal(System.Drawing.Color.Blue.ToArgb(), image.GetPixel(gauge.Center.X + 46, gauge.Center.Y - 19).ToArgb());
            // The caption is expected to draw dark text within x 40 to 99 and y 20 to 35, starting
            // at its position (40, 20).
            Assert.Contains(from x in Enumerable.Range(40, 60) from y in Enumerable.Range(20, 16) select image.GetPixel(x, y), pixel => pixel.GetBrightness() < 0.3f);
        }

        [Fact]
        public void TrendLineIsDrawnAndRemoved()
        {
            var chart = program.Open("USDJPY", Periodicity.Daily, 1, 50);
            int drawings = program.Run(() => chart.GetDrawingRecords().Count);

            program.Click("OnAddTrendLineClick");
            // The trend-line command is done once the chart reports it is in user editing mode.
            ProgramFixture.WaitFor(() => program.Run(() => chart.IsUserEditing), "the trend-line mode");
            // A press, move and release draw the line from (100, 100) to (200, 140).
            Mouse(chart, "OnMouseDown", MouseButtons.Left, 100, 100);
            Mouse(chart, "OnMouseMove", MouseButtons.Left, 200, 140);
            Mouse(chart, "OnMouseUp", MouseButtons.Left, 200, 140);
            ProgramFixture.WaitFor(() => program.Run(() => chart.GetDrawingRecords().Count) == drawings + 1, "the drawn trend line");

            // (150, 120) is the line's midpoint, so the right click falls on the drawing.
            Mouse(chart, "OnMouseDown", MouseButtons.Right, 150, 120);
            Mouse(chart, "OnMouseUp", MouseButtons.Right, 150, 120);
            var remove = typeof(StockChartPanel).GetMethod("OnRemoveDrawingClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // The remove handler runs through Run rather than being posted, so it must finish
            // without asking a question.
            program.Run(() => remove.Invoke(chart, new object[] { null, null }));

            Assert.Equal(drawings, program.Run(() => chart.GetDrawingRecords().Count));
        }
    }
}
