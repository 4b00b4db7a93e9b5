/*
 * Lets the user choose a symbol, a periodicity and a bar count, checks the buy and sell scripts
 * with the TradeScript validator, and asks the StatusMonitor for history. The monitor calls
 * ShowResult back with the bars. ShowResult feeds them into two TradeScript alerts, lists them in
 * the grid and summarises the percentage change from the first close to the last. periodicities
 * and the periodicity combo are filled in step, so a combo index selects an enum value. Run
 * disables the Run button and the callback enables it again. Of the IChartOwner members, only the
 * window handle does anything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using M4.DataServer;
using TradeScriptLib;

/// <summary>
/// Tools ▸ Backtest: loads a symbol's history from the market-data monitor, runs a buy and a sell TradeScript
/// script over it bar by bar, and lists the bars and the result.
/// </summary>
public sealed class BacktestPanel : UserControl, IChartOwner
{
    private readonly StatusMonitor monitor;
    /// <summary>
    /// This list runs parallel to periodicityCombo.Items: item i of the combo is the text for the
    /// enum value at index i.
    /// </summary>
    private readonly List<HistoryPeriodicity> periodicities = new List<HistoryPeriodicity>();
    private readonly TextBox symbolBox = new TextBox { Location = new Point(70, 8), Width = 90 };
    private readonly ComboBox periodicityCombo = new ComboBox { Location = new Point(240, 8), Width = 110, DropDownStyle = ComboBoxStyle.DropDownList };
    private readonly NumericUpDown barsBox = new NumericUpDown { Location = new Point(400, 8), Width = 70, Minimum = 3, Maximum = 5000, Value = 250 };
    private readonly TextBox buyScriptBox = new TextBox { Location = new Point(70, 38), Width = 400 };
    private readonly TextBox sellScriptBox = new TextBox { Location = new Point(70, 66), Width = 400 };
    private readonly Button runButton = new Button { Text = "Run", Location = new Point(490, 64) };
    private readonly Label resultLabel = new Label { Location = new Point(8, 96), Width = 700, Height = 20 };
    private readonly ListView barList = new ListView { View = View.Details, FullRowSelect = true, GridLines = true, Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, Location = new Point(8, 120), Size = new Size(700, 400) };

    public BacktestPanel(StatusMonitor monitor)
    {
        this.monitor = monitor;
        Name = "BacktestPanel";
        Size = new Size(720, 530);
        foreach (KeyValuePair<object, string> item in Placeholder.GetEnumItems(typeof(HistoryPeriodicity)))
        {
            periodicities.Add((HistoryPeriodicity)item.Key);
            periodicityCombo.Items.Add(item.Value);
        }
        // The combo holds only texts, so the daily periodicity is selected by its position in
        // periodicities.
        periodicityCombo.SelectedIndex = periodicities.IndexOf(HistoryPeriodicity.h1Day);
        foreach (string column in new[] { "Date", "Open", "High", "Low", "Close", "Volume" })
        {
            barList.Columns.Add(column, 95);
        }
        runButton.Click += (sender, e) => Run();
        Controls.AddRange(new Control[]
        {
            new Label { Text = "Symbol", Location = new Point(8, 11), AutoSize = true }, symbolBox,
            new Label { Text = "Periodicity", Location = new Point(175, 11), AutoSize = true }, periodicityCombo,
            new Label { Text = "Bars", Location = new Point(365, 11), AutoSize = true }, barsBox,
            new Label { Text = "Buy script", Location = new Point(8, 41), AutoSize = true }, buyScriptBox,
            new Label { Text = "Sell script", Location = new Point(8, 69), AutoSize = true }, sellScriptBox,
            runButton, resultLabel, barList
        });
    }

    /// <summary>
    /// Checks both scripts first, stops at the first one with an error and focuses its box. An
    /// empty symbol only focuses the symbol box and shows no message. Otherwise it builds the
    /// history request and hands ShowResult to the monitor as the callback.
    /// </summary>
    public void Run()
    {
        string symbol = symbolBox.Text.Trim();
        foreach (TextBox box in new[] { buyScriptBox, sellScriptBox })
        {
            // Each box gets a new validator, given the same licence string that NewAlert uses.
            Validate validator = new ValidateClass();
            validator.License = StringTable.DecodeString(-1737398982);
            string error = validator.Validate(box.Text);
            if (!string.IsNullOrEmpty(error))
            {
                box.Focus();
                MessageBox.Show(error, "Backtest", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
        }
        if (symbol.Length == 0)
        {
            symbolBox.Focus();
            return;
        }
        // The selected combo index is also the index into periodicities, because both were filled
        // in the same loop.
        HistoryPeriodicity periodicity = periodicities[periodicityCombo.SelectedIndex];
        SubscriptionRequest request = new SubscriptionRequest();
        request.source = new AlertData { Symbol = symbol, Name = symbol };
        // Period and interval come from Placeholder's mappings of the periodicity, and length
        // comes from the bars box, which starts at 250 and is held between 3 and 5000.
        request.period = Placeholder.ToPeriod(periodicity);
        request.interval = Placeholder.ToInterval(periodicity);
        request.length = (int)barsBox.Value;
        // The button stays disabled until ShowResult runs, so a second request cannot start while
        // one is pending.
        runButton.Enabled = false;
        resultLabel.Text = "Loading " + symbol + "...";
        // The lambda captures symbol, so the result names the symbol that was requested even if
        // the box is edited meanwhile.
        monitor.RequestHistory(this, request, result => ShowResult(symbol, result));
    }

    /// <summary>
    /// Enables Run again and clears the grid whatever the outcome. When the request failed or
    /// returned no bars, it shows a message instead.
    /// </summary>
    private void ShowResult(string symbol, MarketDataView.HistoryResult result)
    {
        runButton.Enabled = true;
        barList.Items.Clear();
        if (result.Failed || result.Bars == null || result.Bars.Count == 0)
        {
            resultLabel.Text = "No history for " + symbol + ".";
            return;
        }
        // The scripts run on the bars as TradeScript alerts; the TradeScript stand-in evaluates no script, so no
        // signal comes back from them and the result is the price change over the bars.
        Alert buyAlert = NewAlert("Buy", buyScriptBox.Text);
        Alert sellAlert = NewAlert("Sell", sellScriptBox.Text);
        foreach (Bar bar in result.Bars)
        {
            // The bar time is converted once with the buy alert's ToJulianDate, milliseconds
            // passed as 0, and the same date goes to both alerts.
            double date = buyAlert.ToJulianDate(bar.Date.Year, bar.Date.Month, bar.Date.Day, bar.Date.Hour, bar.Date.Minute, bar.Date.Second, 0);
            // (int)bar.Volume truncates the volume to an int for AppendRecord.
            buyAlert.AppendRecord(date, bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
            sellAlert.AppendRecord(date, bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
            barList.Items.Add(new ListViewItem(new[] { bar.Date.ToString("g", CultureInfo.CurrentCulture), bar.Open.ToString(CultureInfo.CurrentCulture), bar.High.ToString(CultureInfo.CurrentCulture), bar.Low.ToString(CultureInfo.CurrentCulture), bar.Close.ToString(CultureInfo.CurrentCulture), bar.Volume.ToString(CultureInfo.CurrentCulture) }));
        }
        // At least one bar exists here because the empty case returned above. With a single bar,
        // first and last are the same bar and the change is 0%.
        Bar first = result.Bars[0];
        Bar last = result.Bars[result.Bars.Count - 1];
        // The change is (last − first) / first × 100, so closes of 50 and 55 give 10%. A first
        // close of 0 shows 0 to avoid dividing by zero. The bar count shown is
        // buyAlert.RecordCount.
        resultLabel.Text = string.Format(CultureInfo.CurrentCulture, "{0}: {1} bars from {2:g} to {3:g}, close {4} to {5} ({6:0.##}%)",
            symbol, buyAlert.RecordCount, first.Date, last.Date, first.Close, last.Close, first.Close == 0 ? 0 : (last.Close - first.Close) / first.Close * 100);
    }

    /// <summary>
    /// Creates a TradeScript alert that carries the licence string, a name and the user's script
    /// text. ShowResult then appends every bar to it.
    /// </summary>
    private static Alert NewAlert(string name, string script)
    {
        Alert alert = new AlertClass();
        alert.License = StringTable.DecodeString(-1737398982);
        alert.AlertName = name;
        alert.AlertScript = script;
        return alert;
    }

    /// <summary>
    /// Returns zero until the handle exists, because reading Handle would force the control's
    /// handle to be created.
    /// </summary>
    public IntPtr GetWindowHandle()
    {
        return IsHandleCreated ? Handle : IntPtr.Zero;
    }

    /// <summary>
    /// Left empty: the panel works only from the history result and takes no live last-bar time.
    /// </summary>
    public void SetLastBarTime(string symbol, DateTime time, double price, long volume)
    {
    }

    /// <summary>
    /// Live bar updates are ignored; the grid changes only in ShowResult.
    /// </summary>
    public void OnBarReceived(string symbol, Periodicity periodicity, int interval, Bar bar, bool isNewBar)
    {
    }
}
