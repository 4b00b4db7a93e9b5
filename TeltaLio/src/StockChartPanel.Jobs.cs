using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using M4;
using M4.DataServer;
using Nevron.UI.WinForm.Controls;

// The chart's callbacks: history of a request, indicator menu, overlay alerts, import source, and advisors.
public sealed partial class StockChartPanel
{
    /// <summary>
    /// Advisor names are unique per chart, so adding a name that is already present does nothing.
    /// </summary>
    public void AddAdvisor(ExpertAdvisor advisor)
    {
        if (HasAdvisor(advisor.Name))
        {
            return;
        }
        AdvisorSlot slot = new AdvisorSlot();
        slot.Advisor = advisor;
        // Slot is the list position at the time of adding; RemoveAdvisor does not renumber the
        // remaining slots.
        slot.Slot = Advisors.Count;
        slot.LongAlert = CreateAlert(advisor.Name, advisor.BuyScript);
        slot.ShortAlert = CreateAlert(advisor.Name, advisor.SellScript);
        // The buy script raises OnEntryAlert and the sell script raises OnExitAlert.
        slot.LongAlert.Alert += OnEntryAlert;
        slot.ShortAlert.Alert += OnExitAlert;
        Advisors.Add(slot);
        advisorButton.Visible = true;
    }

    // An alert of the advisor's script over the chart's bars; OnBarReceived keeps it up to date.
    private TradeScriptLib.Alert CreateAlert(string name, string script)
    {
        TradeScriptLib.Alert alert = new TradeScriptLib.AlertClass();
        alert.AlertName = name;
        // Seeds the alert with every bar the chart holds now, in record order, before the script
        // is assigned.
        foreach (Bar bar in GetBars())
        {
            // Volume is cast to int, which drops any fraction.
            alert.AppendHistoryRecord(ToJulianDate(bar.Date), bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
        }
        alert.AlertScript = script;
        return alert;
    }

    // What a chart read from a file shows: its symbol, the period from the spacing of its last two bars, its length.
    private SubscriptionRequest ContextFromChart()
    {
        // Defaults to one daily bar per record. Only a file with at least two records has its
        // period guessed from bar spacing.
        SubscriptionRequest request = new SubscriptionRequest();
        request.source = new AlertData { Symbol = StockChart.Symbol };
        request.length = StockChart.RecordCount;
        request.period = M4.DataServer.Periodicity.Daily;
        request.interval = 1;
        int count = StockChart.RecordCount;
        if (count >= 2)
        {
            string close = StockChart.Symbol + StringTable.DecodeString(-1737398546);
            // Spacing of the last two records in days. Example: 5 minutes is 5/1440, about 0.00347
            // days. That is under 1/24, so the period is Minutely with interval round(0.00347 ×
            // 1440) = 5.
            double days = StockChart.GetJDate(close, count) - StockChart.GetJDate(close, count - 1);
            if (days < 1d / 24)
            {
                request.period = M4.DataServer.Periodicity.Minutely;
                // Math.Max keeps the interval at least 1. A 20-second spacing rounds to 0 minutes
                // and becomes 1.
                request.interval = Math.Max(1, (int)Math.Round(days * 1440));
            }
            else if (days < 1)
            {
                request.period = M4.DataServer.Periodicity.Hourly;
                // Example: a 4-hour spacing is 0.1667 days, giving Hourly with interval 4.
                request.interval = Math.Max(1, (int)Math.Round(days * 24));
            }
            else if (days >= 28)
            {
                request.period = M4.DataServer.Periodicity.Monthly;
            }
            else if (days >= 7)
            {
                request.period = M4.DataServer.Periodicity.Weekly;
            }
        }
        return request;
    }

    private sealed partial class PeriodicityRequest
    {
        // The bars of the new period replace the old ones; style, indicators and drawings are put back.
        public void OnHistoryReceived(MarketDataView.HistoryResult result)
        {
            // A failure or fewer than two bars leaves the old bars, period and interval untouched.
            if (result.Failed || result.Bars.Count < 2)
            {
                return;
            }
            // The chart and docking documents are changed through BeginInvoke, so the callback's
            // thread does not matter.
            Owner.BeginInvoke(new Action(() =>
            {
                // Context changes only once data has arrived, so the title and OnBarReceived's
                // period filter match the bars drawn.
                Owner.Context.period = Periodicity;
                Owner.Context.interval = Interval;
                Owner.StockChart.RemoveAllSeries();
                Owner.DisplayBars(result.Bars, result.Bars.Count);
                // Style was read before the request; it is put back here because RemoveAllSeries
                // rebuilt the series.
                ChartStyleSettings.ApplyToChart(Owner, Style);
                Owner.UpdateRangeSlider();
                // Retitles whichever document hosts this chart.
                foreach (NUIDocument document in TradingSession.Instance.dockManager.DocumentManager.Documents)
                {
                    if (document.Client == Owner)
                    {
                        document.Text = Owner.GetChartTitle();
                    }
                }
            }));
        }
    }

    private sealed partial class ProgressCallbackState
    {
        public void OnHistoryReceived(MarketDataView.HistoryResult result)
        {
            Owner.BeginInvoke(new Action(() =>
            {
                // The callback always runs, with false on failure. Fewer than two bars skips
                // drawing but still reports success.
                if (!result.Failed && result.Bars.Count >= 2)
                {
                    Owner.DisplayBars(result.Bars, result.Bars.Count);
                }
                Callback(!result.Failed);
            }));
        }
    }

    private sealed partial class HistoryLoadState
    {
        public void LoadBars()
        {
            // Runs on the UI thread; OnHistoryLoaded posts it with BeginInvoke only when at least
            // two bars arrived.
            Owner.DisplayBars(Bars, Bars.Count);
        }
    }

    private sealed partial class IndicatorEventState
    {
        // The chart menu's Indicators > name: adds that indicator.
        public void OnCommandClick(object sender, CommandEventArgs e)
        {
            string name = Helpers.TranslateCodeToName(Event.indicatorName);
            // Falls back to the raw indicator code when translation gives an empty name.
            Owner.AddIndicator(name.Length > 0 ? name : Event.indicatorName, Event.indicatorID);
        }
    }

    private sealed partial class OverlayAlertState
    {
        // The price where the alert was placed (the mouse price when it was asked for)
        public double Price;

        // The order of the alert panel: a horizontal line at the price, watched for the close crossing it.
        public void OnRecordSelected(ProductRecord record)
        {
            AxSTOCKCHARTXLib.AxStockChartX chart = Owner.StockChart;
            bool isLong = record.Side == ProductRecord.Dimensions.Buy;
            // 1-based number of this alert, used in its label and matched by the marker name
            // OnTrendLinePenetration builds from index + 1.
            int number = Owner.penetrations.Count + 1;
            record.Price = Price;
            PenetrationRecord penetration = new PenetrationRecord();
            penetration.Signal = record;
            // The current last record; OnTrendLinePenetration places the marker at this bar's x.
            penetration.BarIndex = chart.RecordCount;
            // The Ticks suffix keeps line names distinct between alerts.
            penetration.TrendLineName = StringTable.DecodeString(-1737392730) + DateTime.Now.Ticks;
            penetration.LabelName = (isLong ? StringTable.DecodeString(-1737394232) : StringTable.DecodeString(-1737394246)) + number + StringTable.DecodeString(-1737394678);
            // Flat line on panel 0 at Price, from record 1 to the last record.
            chart.DrawTrendLine(0, Price, 1, Price, chart.RecordCount, penetration.TrendLineName);
            chart.set_ObjectColor(penetration.TrendLineName, (uint)ColorTranslator.ToOle(isLong ? Color.Green : Color.Red));
            // Watched against the same series OnBarReceived fills with bar.Close;
            // OnTrendLinePenetration ignores crossings of any other series.
            chart.AddTrendLineWatch(penetration.TrendLineName, chart.Symbol + StringTable.DecodeString(-1737398546));
            string text = (isLong ? StringTable.DecodeString(-1737394014) : StringTable.DecodeString(-1737394027)) + Price;
            chart.AddStaticText(0, text, penetration.LabelName, (uint)ColorTranslator.ToOle(isLong ? Color.Green : Color.Red), false,
                chart.GetXPixel(chart.LastVisibleRecord - chart.FirstVisibleRecord) - 80, chart.GetYPixel(0, Price) - 14);
            Owner.penetrations.Add(penetration);
            chart.Update();
            // Removes and disposes the order panel once the alert is placed.
            OnClosed();
        }

        public void OnClosed()
        {
            Owner.Controls.Remove(Panel);
            Panel.Dispose();
        }
    }

    private sealed partial class PriceAnnotationState
    {
        // Import Source: the bars of the file (FilePath, named Caption) drawn over the chart in Color as the
        // "Overlay" open and close lines, the last file bar on the last chart bar, scaled to the chart's last close.
        public void ShowContent(PopupContent content)
        {
            content.SetCaption(Caption);
            content.SetMessage(FilePath);
            List<double[]> rows = new List<double[]>();
            try
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    // Comma, semicolon or tab separate fields. Field 0 is the date, field 1 the
                    // open and field 4 the close.
                    string[] fields = line.Split(',', ';', '\t');
                    double open;
                    double close;
                    DateTime date;
                    // Lines failing any parse, such as a header row, are skipped without notice.
                    if (fields.Length >= 5 && DateTime.TryParse(fields[0], out date)
                        && double.TryParse(fields[1], NumberStyles.Float, CultureInfo.CurrentCulture, out open)
                        && double.TryParse(fields[4], NumberStyles.Float, CultureInfo.CurrentCulture, out close))
                    {
                        rows.Add(new[] { open, close });
                    }
                }
            }
            catch (Exception ex)
            {
                // A read error shows its message and draws nothing.
                System.Windows.Forms.MessageBox.Show(ex.Message, Caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }
            // ohlcvData must already be loaded (ImportChartSource calls LoadOhlcvData first),
            // since its last entry sets the scale.
            if (rows.Count == 0 || Owner.ohlcvData.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show(StringTable.DecodeString(-1737393236), Caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }
            AxSTOCKCHARTXLib.AxStockChartX chart = Owner.StockChart;
            Owner.AddOverlaySeries(Caption, Color);
            // Example: ohlcvData's last close 50 and the file's last close 25 give scale 2, so
            // every file value is doubled. A zero file close keeps scale 1 rather than dividing by
            // zero.
            double scale = rows[rows.Count - 1][1] == 0 ? 1 : Owner.ohlcvData[Owner.ohlcvData.Count - 1].Close / rows[rows.Count - 1][1];
            // Only as many bars as both sources hold; older surplus rows on either side are left
            // alone.
            int count = Math.Min(rows.Count, chart.RecordCount);
            content.SetRange(0, count);
            // Stops early when the popup is cancelled; bars written so far stay on the chart.
            for (int step = 0; step < count && !content.IsCancelled(); step++)
            {
                // Walks backward. Step 0 pairs the last file row with the last chart record, and
                // step 1 pairs the second-last with the record before it.
                int record = chart.RecordCount - step;
                double[] row = rows[rows.Count - 1 - step];
                double jdate = chart.GetJDate(chart.Symbol + StringTable.DecodeString(-1737398546), record);
                // Edits the empty points AddOverlaySeries appended at each record's date.
                chart.EditValue(StringTable.DecodeString(-1737394508), jdate, row[0] * scale);
                chart.EditValue(StringTable.DecodeString(-1737394494), jdate, row[1] * scale);
                content.SetProgress(step + 1);
            }
            chart.Update();
        }
    }
}
