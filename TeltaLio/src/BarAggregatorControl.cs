/*
 * Keeps per-key tick state, per-symbol bar series and running counters for a chart control, and
 * offers time helpers that align or shift a DateTime by a periodicity. ProcessTick throttles
 * incoming times and then replays every stored threshold state into AggregateTick, filtering out
 * triggered ones outside a daytime window. AddSeries registers an empty series, AppendBar fills
 * its first bar, and RemoveSeries drops entries by symbol and chart window handle. ComputeDelta
 * and UpdateThreshold create an entry on the first sighting of a key and update it on later calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using M4.DataServer;

public partial class BarAggregatorControl : UserControl
{
    /// <summary>
    /// Public time field; no method in this control reads or writes it.
    /// </summary>
    public DateTime currentTime;
    private readonly List<ThresholdState> thresholdStates = new List<ThresholdState>();
    private readonly List<SeriesEntry> seriesList = new List<SeriesEntry>();
    private readonly List<CounterState> counters = new List<CounterState>();
    private DateTime lastThrottleTime = DateTime.MinValue;
    private System.ComponentModel.IContainer components = null;

    public BarAggregatorControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Appends one line to "&lt;fileName&gt;.log" in the application's startup folder; any I/O
    /// exception is swallowed, so a failed write loses the line silently.
    /// </summary>
    private static void WriteLog(string text, string fileName)
    {
        try
        {
            StreamWriter writer = File.AppendText(Application.StartupPath + "\\" + fileName + ".log");
            writer.WriteLine(text);
            writer.Close();
        }
        catch
        {
        }
    }

    #region Public Methods

    /// <summary>
    /// Runs at most once per 15 seconds of tick time, and lastThrottleTime starts at
    /// DateTime.MinValue, so the first call always passes; e.g. accepted at 10:00:00, ignored at
    /// 10:00:10, accepted again at 10:00:15.
    /// </summary>
    public void ProcessTick(DateTime time)
    {
        TimeSpan elapsed = time - lastThrottleTime;
        if (elapsed.TotalSeconds < 15d) return;

        lastThrottleTime = time;

        for (var i = 0; i < thresholdStates.Count; i++)
        {
            var state = thresholdStates[i];

            // Triggered states go through only from 09:00:00 to 16:00:00 inclusive; untriggered
            // states are replayed at any hour.
            if (state.triggered)
            {
                if (time.Hour == 16 && !(time.Minute == 0 && time.Second == 0)) continue;
                if (time.Hour > 16 || time.Hour < 9) continue;
            }

            // Passes the stored key, price, volume and flag with the current tick time, plus a
            // constant true.
            AggregateTick(state.key, time, state.price, state.volume, state.triggered, true);
        }
    }

    /// <summary>
    /// Copies the update's bar field by field into the first series for that symbol whose bar list
    /// is still empty; at most one series gains a bar per call.
    /// </summary>
    public void AppendBar(BarUpdate update)
    {
        for (var i = 0; i < seriesList.Count; i++)
        {
            // Series that already hold a bar are skipped, so a later update for the same symbol
            // only reaches another, still empty entry.
            if (seriesList[i].symbol != update.symbol || seriesList[i].bars.Count != 0) continue;

            seriesList[i].bars.Add(new Bar
                {
                    Date = update.bar.Date,
                    Open = update.bar.Open,
                    High = update.bar.High,
                    Low = update.bar.Low,
                    Close = update.bar.Close,
                    Volume = update.bar.Volume
                });
            break;
        }
    }

    /// <summary>
    /// Zeroes every component below the periodicity, e.g. 10:37:42.5 Minutely gives 10:37:00; a
    /// periodicity not listed returns default(DateTime), and the rebuilt value loses the input's
    /// Kind.
    /// </summary>
    public DateTime TruncateTime(DateTime aDt, Periodicity aP)
    {
        var result = default(DateTime);

        switch (aP)
        {
            case Periodicity.Secondly: result = new DateTime(aDt.Year, aDt.Month, aDt.Day, aDt.Hour, aDt.Minute, aDt.Second); break;
            case Periodicity.Minutely: result = new DateTime(aDt.Year, aDt.Month, aDt.Day, aDt.Hour, aDt.Minute, 0); break;
            case Periodicity.Hourly: result = new DateTime(aDt.Year, aDt.Month, aDt.Day, aDt.Hour, 0, 0); break;
            case Periodicity.Daily: result = new DateTime(aDt.Year, aDt.Month, aDt.Day, 0, 0, 0); break;
        }

        return result;
    }

    /// <summary>
    /// Moves the time by aI whole units of the periodicity, backwards when aI is negative; any
    /// other periodicity throws.
    /// </summary>
    public DateTime OffsetTime(DateTime aDt, int aI, Periodicity aP)
    {
        DateTime result;

        switch (aP)
        {
            case Periodicity.Secondly: result = aDt.AddSeconds(aI); break;
            case Periodicity.Minutely: result = aDt.AddMinutes(aI); break;
            case Periodicity.Hourly: result = aDt.AddHours(aI); break;
            case Periodicity.Daily: result = aDt.AddDays(aI); break;
            default: throw new InvalidOperationException();
        }

        return result;
    }

    /// <summary>
    /// A null chart is ignored without error; duplicate symbol/chart pairs are added as separate
    /// entries.
    /// </summary>
    public void AddSeries(string symbol, IChartOwner chart, Periodicity aP, int aCount)
    {
        if (chart == null)
        {
            return;
        }

        seriesList.Add(new SeriesEntry
            {
                symbol = symbol,
                periodicity = aP,
                count = aCount,
                source = chart,
                bars = new List<Bar>()
            });
    }

    /// <summary>
    /// Removes every entry for the symbol whose chart has the same window handle, stepping i back
    /// after each removal so the element shifted into that slot is still checked; returns true if
    /// anything was removed.
    /// </summary>
    public bool RemoveSeries(string symbol, IChartOwner chart)
    {
        var b = false;

        for (var i = 0; i < seriesList.Count; i++)
        {
            if (seriesList[i].symbol != symbol || seriesList[i].source == null) continue;
            if (seriesList[i].source.GetWindowHandle() == chart.GetWindowHandle())
            {
                seriesList.RemoveAt(i);
                i--;
                b = true;
            }
        }

        return b;
    }

    /// <summary>
    /// True for any entry with this symbol, whichever chart owns it.
    /// </summary>
    public bool HasSeries(string symbol)
    {
        return seriesList.Any(w => w.symbol == symbol);
    }

    #endregion

    /// <summary>
    /// First sighting of a key registers it and returns 0. Afterwards delta is refreshed only when
    /// both the stored and new values are positive, otherwise the previous delta is reused, and
    /// negatives are clamped: 1000 then 1250 gives 250, then 1200 gives 0.
    /// </summary>
    private long ComputeDelta(string key, long value)
    {
        foreach (var counter in counters)
        {
            if (counter.key != key) continue;

            if (counter.lastValue > 0 && value > 0)
            {
                counter.delta = value - counter.lastValue;
            }

            counter.lastValue = value;
            return Math.Max(counter.delta, 0L);
        }

        counters.Add(new CounterState { key = key });
        return 0L;
    }

    /// <summary>
    /// Always overwrites the triggered flag, price and volume; returns true only when the key
    /// already existed with the same price and volume, and false for a new key.
    /// </summary>
    private bool UpdateThreshold(string key, double price, long volume, bool triggered)
    {
        foreach (var state in thresholdStates)
        {
            if (state.key != key) continue;

            state.triggered = triggered;
            var unchanged = state.price == price && state.volume == volume;
            state.price = price;
            state.volume = volume;
            return unchanged;
        }

        thresholdStates.Add(new ThresholdState(key, price, volume, triggered));
        return false;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    }

    /// <summary>
    /// Carries one bar for a symbol into AppendBar, which reads only symbol and bar.
    /// </summary>
    public sealed class BarUpdate
    {
        public string symbol;
        public Periodicity periodicity;
        public long volume;
        public Bar previousBar;
        public Bar bar;
        public DateTime date;
    }

    internal sealed class ThresholdState
    {
        internal string key;
        internal double price;
        internal long volume;
        internal bool triggered = false;

        public ThresholdState(string _key, double _price, long _volume, bool _triggered)
        {
            key = _key;
            price = _price;
            volume = _volume;
            triggered = _triggered;
        }
    }

    /// <summary>
    /// One chart's registration for a symbol; bars starts empty so AppendBar can fill it.
    /// </summary>
    private sealed class SeriesEntry
    {
        public string symbol;
        public Periodicity periodicity;
        public int count;
        public IChartOwner source;
        public List<Bar> bars;
        public bool isNewBar;
    }

    /// <summary>
    /// Last value seen for a key and the last delta computed from it.
    /// </summary>
    private sealed class CounterState
    {
        public string key;
        public long lastValue;
        public long delta;
    }
}
