/*
 * Replays each advisor's buy and sell scripts over the last bars of a chart, one bar per step, and
 * records the time of every alert the scripts raise. It then turns those times into a text report
 * and a score. Analyze drives the run: it resets the shared state and calls RunAdvisor count + 1
 * times for each advisor. RunAdvisor builds the two script engines on the first step and feeds
 * them one more bar on each later step. The engines' alert events come back through RecordAlert,
 * which files each alert under its advisor's record. BuildResult then summarises the records.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using M4;

internal sealed partial class AlertTracker : AdvisorBase
{
    /// <summary>
    /// Called after each advisor finishes, with the advisor total and the number done so far; a
    /// handler can set cancel to true to stop the run.
    /// </summary>
    public ProgressHandler progress;
    /// <summary>
    /// The count given to the latest Analyze call, stamped into each record created during that
    /// run.
    /// </summary>
    private int currentNumber = 0;
    private StockChartPanel chartPanel = null;
    /// <summary>
    /// Script engine for the current advisor's buy script. RunAdvisor drops it at step 0, and
    /// RecordAlert reads the fired bar from it.
    /// </summary>
    private TradeScriptLib.Alert longAlert = null;
    private TradeScriptLib.Alert shortAlert = null;
    /// <summary>
    /// Alerts recorded since the last Analyze, counted across all advisors.
    /// </summary>
    private int recordCount = 0;
    /// <summary>
    /// Set through the progress handler's ref argument; Analyze stops before the next advisor, and
    /// RecordAlert ignores any later alerts.
    /// </summary>
    private bool cancelled = false;
    public List<ExpertAdvisor> Advisors = new List<ExpertAdvisor>();
    /// <summary>
    /// Holds at most one record per advisor name, created when that advisor's first alert arrives.
    /// </summary>
    private List<AlertRecord> records = new List<AlertRecord>();

    private static readonly CultureInfo _cultureInfo = new CultureInfo("en-us");

    public AlertTracker()
    {
    }

    public int GetRecordCount()
    {
        return recordCount;
    }

    /// <summary>
    /// Builds the report text from StringTable pieces: one block per record, then its long and
    /// short alert times. The score is the mean of each record's signed long/short imbalance.
    /// </summary>
    private void BuildResult(int count, ref string result, ref double score)
    {
        string text = StringTable.DecodeString(-1737398687);
        // No alerts at all gives a score of 0 and a message that includes only count.
        if (records.Count == 0)
        {
            result = text + StringTable.DecodeString(-1737398294) + count + StringTable.DecodeString(-1737398466);
            score = 0d;
            return;
        }

        score = 0d;
        foreach (AlertRecord record in records)
        {
            // A record with no times adds nothing to the score but still counts in the divisor at
            // the end.
            if (record.longTimes.Count == 0 && record.shortTimes.Count == 0)
            {
                text = text + StringTable.DecodeString(-1737398453) + record.advisor.Name + StringTable.DecodeString(-1737398441) + count + StringTable.DecodeString(-1737399146);
                continue;
            }

            // Worked example: 3 long and 1 short gives 1 - 1/3 = 0.667. Equal counts give 0, and
            // one-sided counts give 1.
            double balance = 1 - (double)Math.Min(record.longTimes.Count, record.shortTimes.Count) / Math.Max(record.longTimes.Count, record.shortTimes.Count);
            // The sign shows which side won: 1 long and 4 short gives 1 - 1/4 = 0.75, negated to
            // -0.75.
            if (record.longTimes.Count < record.shortTimes.Count)
            {
                balance *= -1d;
            }
            score = score + balance;

            // A different StringTable entry is chosen when the count is exactly one.
            if (record.longTimes.Count == 1)
                text = text + StringTable.DecodeString(-1737398453) + record.advisor.Name + StringTable.DecodeString(-1737399114) + record.longTimes.Count + StringTable.DecodeString(-1737399084);
            else
                text = text + StringTable.DecodeString(-1737398453) + record.advisor.Name + StringTable.DecodeString(-1737399114) + record.longTimes.Count + StringTable.DecodeString(-1737399042);

            if (record.shortTimes.Count == 1)
                text = text + StringTable.DecodeString(-1737399289) + record.shortTimes.Count + StringTable.DecodeString(-1737399269) + count + StringTable.DecodeString(-1737399248);
            else
                text = text + StringTable.DecodeString(-1737399289) + record.shortTimes.Count + StringTable.DecodeString(-1737399216) + count + StringTable.DecodeString(-1737399248);

            foreach (string time in record.longTimes)
                text = text + StringTable.DecodeString(-1737398908) + time + StringTable.DecodeString(-1737398851);
            foreach (string time in record.shortTimes)
                text = text + StringTable.DecodeString(-1737398863) + time + StringTable.DecodeString(-1737398851);

            text += StringTable.DecodeString(-1737398806);
        }

        text += StringTable.DecodeString(-1737399006);
        // records.Count is nonzero here because of the early return above, so the average lies
        // between -1 and 1.
        score = score / records.Count;
        result = text;
    }

    /// <summary>
    /// Returns null when there is no chart. Otherwise it clears the previous run's records and
    /// counters before replaying every advisor.
    /// </summary>
    public AlertSummary Analyze(StockChartPanel chart, int count)
    {
        if (chart == null)
            return null;

        chartPanel = chart;
        cancelled = false;
        currentNumber = count;
        records.Clear();
        recordCount = 0;
        int done = 0;

        foreach (ExpertAdvisor advisor in Advisors)
        {
            if (cancelled)
                break;
            // Index runs from 0 to count inclusive, so the scripts see count + 1 successive end
            // bars, the last being the chart's final bar.
            for (int index = 0; index < count + 1; index++)
            {
                RunAdvisor(advisor, index, count);
            }
            done++;
            // Progress is reported only between advisors, so cancelling takes effect after the
            // current advisor completes.
            if (progress != null)
                progress(this, Advisors.Count, done, ref cancelled);
        }

        AlertSummary summary = new AlertSummary();
        double score = 0d;
        string text = string.Empty;
        BuildResult(count, ref text, ref score);
        summary.score = score;
        summary.text = text;
        return summary;
    }

    /// <summary>
    /// Runs the advisor's buy and sell scripts on the chart's bars, up to the bar that lies count - index bars
    /// before the last one; their alerts come back through OnLongAlert and OnShortAlert.
    /// </summary>
    private void RunAdvisor(ExpertAdvisor advisor, int index, int count)
    {
        // Step 0 starts a new advisor, so the engines left over from the previous advisor are
        // dropped and rebuilt below.
        if (index == 0)
        {
            longAlert = null;
            shortAlert = null;
        }
        M4.DataServer.Bar[] bars = chartPanel.GetBars();
        // Example: with 100 bars and count 10, index 0 gives end 90 and loads bars 0 to 89. Index
        // 10 gives end 100 and appends bars[99].
        int end = bars.Length - count + index;
        // This happens when count reaches the bar total plus index. Those steps are skipped, and
        // the first step with end of at least 1 builds the engines, because longAlert is still
        // null.
        if (end < 1)
        {
            return;
        }
        // Both engines are always built together, so checking longAlert alone covers shortAlert.
        if (longAlert == null)
        {
            longAlert = CreateAlert(advisor.Name, advisor.BuyScript, bars, end, new TradeScriptLib.AlertEventHandler(OnLongAlert));
            shortAlert = CreateAlert(advisor.Name, advisor.SellScript, bars, end, new TradeScriptLib.AlertEventHandler(OnShortAlert));
        }
        else
        {
            AppendBar(longAlert, bars[end - 1]);
            AppendBar(shortAlert, bars[end - 1]);
        }
    }

    /// <summary>
    /// Creates a script engine with the licence string and the alert handler. It loads bars 0 to
    /// end - 1 as history, then sets the alert name and script.
    /// </summary>
    private static TradeScriptLib.Alert CreateAlert(string name, string script, M4.DataServer.Bar[] bars, int end, TradeScriptLib.AlertEventHandler handler)
    {
        TradeScriptLib.Alert alert = new TradeScriptLib.AlertClass();
        alert.License = StringTable.DecodeString(-1737398982);
        alert.Alert += handler;
        for (int index = 0; index < end; index++)
        {
            M4.DataServer.Bar bar = bars[index];
            // Bar dates become Julian dates with zero milliseconds. Volume is cast to int,
            // dropping any fraction.
            alert.AppendHistoryRecord(alert.ToJulianDate(bar.Date.Year, bar.Date.Month, bar.Date.Day, bar.Date.Hour, bar.Date.Minute, bar.Date.Second, 0), bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
        }
        alert.AlertName = name;
        alert.AlertScript = script;
        return alert;
    }

    private static void AppendBar(TradeScriptLib.Alert alert, M4.DataServer.Bar bar)
    {
        alert.AppendRecord(alert.ToJulianDate(bar.Date.Year, bar.Date.Month, bar.Date.Day, bar.Date.Hour, bar.Date.Minute, bar.Date.Second, 0), bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
    }

    private void OnLongAlert(string source, string name)
    {
        RecordAlert(name, AlertDirection.Long);
    }

    private void OnShortAlert(string source, string name)
    {
        RecordAlert(name, AlertDirection.Short);
    }

    /// <summary>
    /// Files one alert: it finds the advisor and its record by the alert name, then stores the time
    /// of the engine's bar at index RecordCount.
    /// </summary>
    private void RecordAlert(string name, AlertDirection direction)
    {
        AdvisorNameFilter filter = new AdvisorNameFilter();
        filter.name = name;
        if (cancelled)
            return;

        // Alerts whose name matches no advisor in the list are dropped.
        ExpertAdvisor advisor = Advisors.Find(new Predicate<ExpertAdvisor>(filter.Matches));
        if (advisor == null)
            return;

        AlertRecord record = records.Find(new Predicate<AlertRecord>(filter.Matches));
        // Both branches create the same record; the alert direction only decides which list gets
        // the time below.
        if (record == null)
        {
            if (direction == AlertDirection.Long)
            {
                record = new AlertRecord();
                record.advisor = advisor;
                record.number = currentNumber;
                records.Add(record);
            }
            else if (direction == AlertDirection.Short)
            {
                record = new AlertRecord();
                record.advisor = advisor;
                record.number = currentNumber;
                records.Add(record);
            }
        }

        double date = 0d;
        double open = 0d;
        double high = 0d;
        double low = 0d;
        double close = 0d;
        int volume = 0;
        if (direction == AlertDirection.Long)
        {
            // The Julian date read here is turned into a string by the chart's FromJulianDate and
            // stored as the alert time.
            longAlert.GetRecordByIndex(longAlert.RecordCount, ref date, ref open, ref high, ref low, ref close, ref volume);
            record.longTimes.Add(chartPanel.StockChart.FromJulianDate(date));
        }
        else if (direction == AlertDirection.Short)
        {
            shortAlert.GetRecordByIndex(shortAlert.RecordCount, ref date, ref open, ref high, ref low, ref close, ref volume);
            record.shortTimes.Add(chartPanel.StockChart.FromJulianDate(date));
        }
        recordCount++;
    }

    public void ClearAdvisors()
    {
        Advisors.Clear();
    }

    /// <summary>
    /// Removing first keeps each advisor in the list once and moves a re-added advisor to the end.
    /// </summary>
    public void AddAdvisor(ExpertAdvisor advisor)
    {
        Advisors.Remove(advisor);
        Advisors.Add(advisor);
    }

    /// <summary>
    /// True when any advisor's Name equals name.
    /// </summary>
    public bool HasAdvisor(string name)
    {
        AdvisorIdFilter filter = new AdvisorIdFilter();
        filter.name = name;
        return Advisors.Find(new Predicate<ExpertAdvisor>(filter.Matches)) != null;
    }

    private sealed partial class AdvisorNameFilter
    {
        public string name;

        /// <summary>
        /// Used as a predicate both on advisors and, through the overload below, on records, so
        /// RecordAlert matches both by the same alert name.
        /// </summary>
        public bool Matches(ExpertAdvisor advisor)
        {
            return advisor.Name == name;
        }

        public bool Matches(AlertRecord record)
        {
            return record.advisor.Name == name;
        }
    }

    private sealed partial class AdvisorIdFilter
    {
        public string name;

        public bool Matches(ExpertAdvisor advisor)
        {
            return advisor.Name == name;
        }
    }

    public sealed class AlertSummary
    {
        public string text = string.Empty;
        public double score = 0d;
    }

    private sealed class AlertRecord
    {
        public ExpertAdvisor advisor = null;
        /// <summary>
        /// The count from the Analyze call that created this record.
        /// </summary>
        public int number = 0;
        public List<string> longTimes = new List<string>();
        public List<string> shortTimes = new List<string>();
    }

    private enum AlertDirection
    {
        Long = 1,
        Short = 2
    }

    /// <summary>
    /// The handler receives cancel by reference; setting it to true ends Analyze's advisor loop.
    /// </summary>
    public delegate void ProgressHandler(object sender, int total, int done, ref bool cancel);
}
