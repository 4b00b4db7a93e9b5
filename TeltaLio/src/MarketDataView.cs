/*
 * Keeps one DataFeedClient connection to the market-data feed and routes what it sends. OnResponse
 * queues each response on the feed's thread and calls DispatchResponses. A feed list chooses the
 * symbol list, history answers are matched to requests by a numeric id, and ticks are folded into
 * bars and passed to the tick, quote and ResultsForm handlers. Charts open as dock documents when
 * a TradingSession is set, or else in their own window. A loaded history starts a live series and
 * a subscription for its symbol. The subscription list outlives the connection and is sent again
 * on every reconnect.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using M4.DataServer;
using Nevron.UI.WinForm.Controls;
using Nevron.UI.WinForm.Docking;

/// <summary>
/// The market-data monitor: the connection to the feed, chart history, subscriptions, and live ticks folded into
/// the bars of every chart (BarAggregatorControl). The feed's address is read from the appSettings
/// MarketDataHost and MarketDataPort.
/// </summary>
public partial class MarketDataView
{
    /// <summary>
    /// OnResponse fills this queue on the feed's thread, and it is locked for each access, so
    /// responses cross threads in the order they arrive.
    /// </summary>
    private readonly Queue<ResponseMessage> responseQueue = new Queue<ResponseMessage>();
    /// <summary>
    /// History requests that are still waiting, keyed by the text of historyId. An entry leaves
    /// when its bars arrive or when StopSession clears the map, and bars for an unknown id are
    /// dropped.
    /// </summary>
    private readonly Dictionary<string, PendingHistory> pendingHistory = new Dictionary<string, PendingHistory>();
    /// <summary>
    /// Charts opened by OpenChartAsync with their callbacks; StartSeries calls a chart's callback
    /// and removes its entry once the history has been handled.
    /// </summary>
    private readonly Dictionary<StockChartPanel, Action<StockChartPanel>> pendingCharts = new Dictionary<StockChartPanel, Action<StockChartPanel>>();
    /// <summary>
    /// The symbols to subscribe on the feed, kept across reconnects. Its lock also guards
    /// symbolList and dataFeedName.
    /// </summary>
    private readonly List<string> subscriptions = new List<string>();
    private readonly List<TickHandler> tickHandlers = new List<TickHandler>();
    private readonly List<Action<QuoteUpdateArgs>> quoteHandlers = new List<Action<QuoteUpdateArgs>>();
    private readonly List<Action<TickEventArgs>> tickEventHandlers = new List<Action<TickEventArgs>>();
    /// <summary>
    /// The last quote of each symbol; OnTickReceived takes each row's Id and the price direction
    /// from it.
    /// </summary>
    private readonly Dictionary<string, QuoteUpdateArgs> lastQuotes = new Dictionary<string, QuoteUpdateArgs>();
    private DataFeedClient feed;
    private DataFeed[] dataFeeds = new DataFeed[0];
    private string dataFeedName = string.Empty;
    private List<string> symbolList = new List<string>();
    /// <summary>
    /// Incremented under the pendingHistory lock, so each request gets a new id, starting at 1.
    /// </summary>
    private int historyId;
    public StatusLog statusLog;
    protected TradingSession tradingPanel;

    public MarketDataView()
    {
        statusLog = new StatusLog { Dock = DockStyle.Fill };
        Controls.Add(statusLog);
        // The feed's thread posts to this control, so it needs its handle before it is shown.
        CreateHandle();
        // A failed connection is logged as a warning rather than thrown, so the view is still
        // created and the timer below tries again.
        Connect();
        // The feed comes back with the order server: once TradingSession's ReconnectLoop has logged in again.
        Timer reconnect = new Timer { Interval = 7000, Enabled = true };
        reconnect.Tick += (sender, e) =>
        {
            if (tradingPanel != null && tradingPanel.IsConnected)
            {
                Connect();
            }
        };
        // The timer is disposed with the view, so it does not call Connect on a disposed control.
        Disposed += (sender, e) => reconnect.Dispose();
    }

    public delegate void TickHandler(string symbol, Tick tick);

    /// <summary>
    /// True while the connection to the feed is up.
    /// </summary>
    public bool IsFeedConnected
    {
        get { return feed != null && feed.IsConnected; }
    }

    /// <summary>
    /// Unlike OpenChartAsync, done is called at once, before the chart's history has arrived.
    /// </summary>
    public void OpenChartDocument(SubscriptionRequest request, Action<StockChartPanel> done)
    {
        StockChartPanel chart = new StockChartPanel(this, request, false) { Dock = DockStyle.Fill };
        ShowChart(chart, request);
        done(chart);
    }

    /// <summary>
    /// Opens the chart as a document and calls done once its history is loaded.
    /// </summary>
    public void OpenChartAsync(SubscriptionRequest request, Action<StockChartPanel> done)
    {
        StockChartPanel chart = new StockChartPanel(this, request, false) { Dock = DockStyle.Fill };
        // StartSeries calls done and removes this entry once the chart's history has been
        // answered, even when it failed.
        pendingCharts[chart] = done;
        ShowChart(chart, request);
    }

    /// <summary>
    /// Shows the chart in the window of the active chart document, which it replaces (the period buttons), or in
    /// its own window when no chart document is active.
    /// </summary>
    public void OpenChartWindow(SubscriptionRequest request, Action<StockChartPanel> done)
    {
        StockChartPanel chart = new StockChartPanel(this, request, false) { Dock = DockStyle.Fill };
        NUIDocument active = tradingPanel == null ? null : tradingPanel.dockManager.DocumentManager.ActiveDocument;
        StockChartPanel previous = active == null ? null : active.Client as StockChartPanel;
        if (previous == null)
        {
            ShowChartWindow(chart, request);
        }
        else
        {
            ShowChart(chart, request);
            // The previous chart is closed only when it runs no scripts; otherwise both charts
            // stay open as documents.
            if (previous.ScriptPanelCount == 0)
            {
                // The chart is released before its document is removed, so its series is dropped,
                // and its symbol too when nothing else uses it.
                ReleaseChart(previous.Context.source, previous);
                tradingPanel.dockManager.DocumentManager.RemoveDocument(active);
                previous.Close();
            }
        }
        done(chart);
    }

    /// <summary>
    /// An interval below 1 is requested as 1. Without a connection, the request completes at once
    /// as failed with no bars. Otherwise it is stored under a new id and answered through
    /// OnBarsReceived.
    /// </summary>
    public void RequestHistory(IChartOwner owner, SubscriptionRequest request, Action<HistoryResult> done)
    {
        PendingHistory pending = new PendingHistory
        {
            Owner = owner,
            Symbol = request.source.Symbol,
            Periodicity = request.period,
            Interval = Math.Max(request.interval, 1),
            Done = done
        };
        if (!Connect())
        {
            CompleteHistory(pending, new HistoryResult { Bars = new List<Bar>(), Failed = true });
            return;
        }
        string id;
        lock (pendingHistory)
        {
            id = (++historyId).ToString();
            pendingHistory[id] = pending;
        }
        feed.RequestHistory(id, pending.Symbol, pending.Periodicity, pending.Interval, request.length);
        // The alert manager's scan (LoadAlerts) expects each symbol's history, and its row, before it goes on.
        while (owner is AlertManagerControl && !pending.Completed && IsFeedConnected && !IsDisposed)
        {
            // Pumps messages so the posted CompleteHistory can run. The loop also ends if the feed
            // drops or the view is disposed, and the history then stays pending.
            Application.DoEvents();
            System.Threading.Thread.Sleep(10);
        }
    }

    public string BuildChartTitle(SubscriptionRequest request)
    {
        // For example, interval 5 and Periodicity.Minutely give the mapped code followed by "5
        // Minutely".
        return CodeTranslator.MapToCode(request.source.Symbol) + " " + request.interval + " " + request.period;
    }

    public void ApplyGridStyle(string style)
    {
        // The dark style of TradingSession.ApplyStyle (Office 2007 black)
        bool dark = style == StringTable.DecodeString(-1737403076);
        foreach (ListView list in new ListView[] { statusLog.logListView, statusLog.alertsListView })
        {
            list.BackColor = dark ? Color.FromArgb(45, 45, 48) : SystemColors.Window;
            list.ForeColor = dark ? Color.Gainsboro : SystemColors.WindowText;
        }
    }

    public List<string> GetSymbolList()
    {
        // The list is copied under the lock, so callers can iterate without holding it and later
        // changes do not reach them.
        lock (subscriptions)
        {
            return new List<string>(symbolList);
        }
    }

    public List<string> GetSubscribedSymbols()
    {
        lock (subscriptions)
        {
            return new List<string>(subscriptions);
        }
    }

    /// <summary>
    /// A symbol left out of the new list stays subscribed while a series still uses it. Subscribe
    /// skips symbols that are already subscribed.
    /// </summary>
    public void ReplaceSubscriptions(List<string> symbols)
    {
        foreach (string symbol in GetSubscribedSymbols())
        {
            if (!symbols.Contains(symbol) && !HasSeries(symbol))
            {
                Unsubscribe(symbol);
            }
        }
        foreach (string symbol in symbols)
        {
            Subscribe(symbol);
        }
    }

    /// <summary>
    /// Called when a chart closes: stops its bars, and the symbol's ticks when nothing else uses them.
    /// </summary>
    public void ReleaseChart(AlertData source, StockChartPanel chart)
    {
        RemoveSeries(source.Symbol, chart);
        // While any tick handler is registered, every symbol stays subscribed, because
        // AddSymbolTicked subscribes the whole symbol list.
        if (!HasSeries(source.Symbol) && tickHandlers.Count == 0)
        {
            Unsubscribe(source.Symbol);
        }
    }

    /// <summary>
    /// Adds a receiver of every tick; the feed's symbols are subscribed for it.
    /// </summary>
    public void AddSymbolTicked(TickHandler handler)
    {
        // The symbols are subscribed now, and SelectDataFeed subscribes them again when a feed
        // list arrives later.
        tickHandlers.Add(handler);
        foreach (string symbol in GetSymbolList())
        {
            Subscribe(symbol);
        }
    }

    public void RemoveSymbolTicked(TickHandler handler)
    {
        // Removing a handler unsubscribes nothing.
        tickHandlers.Remove(handler);
    }

    public void AddQuoteUpdated(Action<QuoteUpdateArgs> handler)
    {
        quoteHandlers.Add(handler);
    }

    /// <summary>
    /// An overload chosen by the handler's type; the two kinds are kept in separate lists.
    /// </summary>
    public void AddQuoteUpdated(Action<TickEventArgs> handler)
    {
        tickEventHandlers.Add(handler);
    }

    public void StopSession()
    {
        // Dropping the client makes IsFeedConnected false and lets the next Connect open a new
        // one, and the subscriptions are kept for it. Pending history callbacks are thrown away
        // and never called.
        if (feed != null)
        {
            feed.Dispose();
            feed = null;
        }
        lock (pendingHistory)
        {
            pendingHistory.Clear();
        }
    }

    public EditableView CreateRecordEditForm()
    {
        return new RecordEditForm(this);
    }

    public M4.SettingsFormBase CreateSymbolPicker()
    {
        return new M4.SymbolPickerForm(GetSymbolList());
    }

    public ObservableControl CreateSubmitDialog()
    {
        return new SubmitDialog(GetSymbolList());
    }

    /// <summary>
    /// Runs on the feed's reader thread; the lock keeps the queue consistent with what
    /// DispatchResponses takes from it.
    /// </summary>
    void IWCFConnectionCallback.OnResponse(ResponseMessage response)
    {
        lock (responseQueue)
        {
            responseQueue.Enqueue(response);
        }
        DispatchResponses();
    }

    /// <summary>
    /// Returns true at once when connected. Otherwise it discards any dead client, opens a new one,
    /// asks for the feed list and subscribes every symbol in subscriptions again. A missing or bad
    /// port setting, or a failed connection, is logged as a warning and returns false.
    /// </summary>
    private bool Connect()
    {
        if (feed != null && feed.IsConnected)
        {
            return true;
        }
        string host = ConfigurationManager.AppSettings["MarketDataHost"];
        string port = ConfigurationManager.AppSettings["MarketDataPort"];
        if (feed != null)
        {
            feed.Dispose();
        }
        try
        {
            feed = new DataFeedClient(host, int.Parse(port), this);
        }
        catch (Exception ex)
        {
            feed = null;
            statusLog.Log("Market data: cannot connect to " + host + ":" + port + " (" + ex.Message + ")", Logging.LogSeverity.Warning);
            return false;
        }
        statusLog.Log("Market data: connected to " + host + ":" + port, Logging.LogSeverity.Info);
        feed.RequestDataFeeds();
        foreach (string symbol in GetSubscribedSymbols())
        {
            feed.Subscribe(symbol);
        }
        return true;
    }

    private void Subscribe(string symbol)
    {
        lock (subscriptions)
        {
            // A symbol that is already in the list returns early, with no call to the feed.
            if (subscriptions.Contains(symbol))
            {
                return;
            }
            // The symbol is added before connecting, so it is kept and sent on the next reconnect
            // even when this connection fails.
            subscriptions.Add(symbol);
        }
        if (Connect())
        {
            feed.Subscribe(symbol);
        }
    }

    private void Unsubscribe(string symbol)
    {
        lock (subscriptions)
        {
            subscriptions.Remove(symbol);
        }
        // While disconnected, the symbol is only removed from the list, which keeps it out of the
        // next reconnect.
        if (IsFeedConnected)
        {
            feed.Unsubscribe(symbol);
        }
    }

    private void ShowChart(StockChartPanel chart, SubscriptionRequest request)
    {
        // Without a TradingSession there is no document manager, so the chart gets its own window.
        if (tradingPanel == null)
        {
            ShowChartWindow(chart, request);
            return;
        }
        NDocumentManager manager = tradingPanel.dockManager.DocumentManager;
        NUIDocument document = new NUIDocument(BuildChartTitle(request), -1, chart);
        manager.AddDocument(document);
        manager.ActiveDocument = document;
    }

    private void ShowChartWindow(StockChartPanel chart, SubscriptionRequest request)
    {
        Form window = new Form { Text = BuildChartTitle(request), Size = new Size(800, 500) };
        window.Controls.Add(chart);
        // Closing the window releases the chart's series and, when nothing else uses it, its
        // subscription.
        window.FormClosed += (sender, e) =>
        {
            ReleaseChart(chart.Context.source, chart);
            chart.Close();
        };
        window.Show(tradingPanel);
    }

    private void OnDataFeedListReceived(DataFeedListResponse response)
    {
        dataFeeds = response.DataFeeds;
        // A single feed is chosen without asking. With several, the selection dialog is posted to
        // the UI thread. With none, the symbol list is left unchanged.
        if (dataFeeds.Length == 1)
        {
            SelectDataFeed(dataFeeds[0].Name);
        }
        else if (dataFeeds.Length > 1 && !IsDisposed)
        {
            BeginInvoke(new Action(() =>
            {
                using (M4.DataFeedSelectionForm form = new M4.DataFeedSelectionForm(response))
                {
                    form.ShowDialog(tradingPanel);
                    SelectDataFeed(form.SelectedFeedName);
                }
            }));
        }
    }

    private void SelectDataFeed(string name)
    {
        // A name that is not in the list leaves the current feed and symbols as they were.
        DataFeed selected = dataFeeds.FirstOrDefault(item => item.Name == name);
        if (selected == null)
        {
            return;
        }
        lock (subscriptions)
        {
            dataFeedName = selected.Name;
            symbolList = new List<string>(selected.Symbols);
        }
        statusLog.Log("Market data: feed " + selected.Name + ", " + selected.Symbols.Length + " symbols", Logging.LogSeverity.Info);
        // Tick handlers need every symbol, so the new feed's symbols are subscribed for them.
        if (tickHandlers.Count > 0)
        {
            foreach (string symbol in selected.Symbols)
            {
                Subscribe(symbol);
            }
        }
    }

    // On the feed's thread: hands the result to the UI thread.
    private void OnBarsReceived(string id, Bar[] bars)
    {
        PendingHistory pending;
        lock (pendingHistory)
        {
            // The id is looked up and removed under the lock, so each request completes at most
            // once, and answers that arrive after StopSession are ignored.
            if (!pendingHistory.TryGetValue(id, out pending))
            {
                return;
            }
            pendingHistory.Remove(id);
        }
        if (!IsDisposed)
        {
            // An empty answer counts as failed.
            HistoryResult result = new HistoryResult { Bars = new List<Bar>(bars), Failed = bars.Length == 0 };
            // Nothing is posted once the view is disposed, so the callback is then never called.
            BeginInvoke(new Action(() => CompleteHistory(pending, result)));
        }
    }

    private void CompleteHistory(PendingHistory pending, HistoryResult result)
    {
        if (result.Failed)
        {
            statusLog.Log("Market data: no history for " + pending.Symbol + " " + pending.Interval + " " + pending.Periodicity, Logging.LogSeverity.Warning);
        }
        pending.Done(result);
        // Completed is set after Done, so the waiting loop in RequestHistory ends only once the
        // owner has its bars.
        pending.Completed = true;
        // Posted, so that it runs after what the owner posts from its callback (a chart draws its bars that way).
        BeginInvoke(new Action(() => StartSeries(pending, result)));
    }

    // Starts the live bars of the owner from the last bar of its history.
    private void StartSeries(PendingHistory pending, HistoryResult result)
    {
        if (!result.Failed)
        {
            // Any earlier series of this owner for the symbol is removed first, so a reloaded
            // chart does not get two.
            RemoveSeries(pending.Symbol, pending.Owner);
            AddSeries(pending.Symbol, pending.Owner, pending.Periodicity, pending.Interval);
            // The last history bar is passed on so the live series continues from it.
            AppendBar(new BarUpdate { symbol = pending.Symbol, periodicity = pending.Periodicity, bar = result.Bars[result.Bars.Count - 1] });
            Subscribe(pending.Symbol);
        }
        StockChartPanel chart = pending.Owner as StockChartPanel;
        Action<StockChartPanel> done;
        // This runs whether or not the history failed, so a chart opened by OpenChartAsync gets
        // its callback once its history has been answered.
        if (chart != null && pendingCharts.TryGetValue(chart, out done))
        {
            pendingCharts.Remove(chart);
            done(chart);
        }
    }

    // On the UI thread (DispatchResponses posts it)
    private void OnTickReceived(Tick tick)
    {
        string symbol = tick.Symbol.Symbol;
        AggregateTick(symbol, tick.Time, tick.Price, tick.Volume, false, false);
        // Each handler list is copied before the loop, so a handler may add or remove handlers
        // without breaking the iteration.
        foreach (TickHandler handler in tickHandlers.ToArray())
        {
            handler(symbol, tick);
        }
        QuoteUpdateArgs last;
        lastQuotes.TryGetValue(symbol, out last);
        // A symbol's first quote gets the next Id (the count plus one) and later quotes reuse it.
        // For example, with two symbols already quoted, a new third symbol gets Id 3. The first
        // quote, or an equal price, is Unchanged, while 10.5 after 10.0 is Up. Volume is the
        // tick's long narrowed to int, and Turnover is price times volume, for example 10.5 × 200
        // = 2100.
        QuoteUpdateArgs quote = new QuoteUpdateArgs
        {
            Id = last == null ? lastQuotes.Count + 1 : last.Id,
            Symbol = symbol,
            DisplayCode = CodeTranslator.MapToCode(symbol),
            Feed = dataFeedName,
            Direction = last == null || tick.Price == last.Price ? "Unchanged" : tick.Price > last.Price ? "Up" : "Down",
            Category = string.Empty,
            Description = string.Empty,
            Volume = (int)tick.Volume,
            Price = tick.Price,
            Turnover = tick.Price * tick.Volume,
            Time = tick.Time,
            Note = string.Empty
        };
        lastQuotes[symbol] = quote;
        foreach (Action<QuoteUpdateArgs> handler in quoteHandlers.ToArray())
        {
            handler(quote);
        }
        // The ResultsForm tick uses the quote's Id and Direction, so both events address the same
        // row.
        TickEventArgs args = new TickEventArgs { Id = quote.Id, Bid = tick.Buy, Ask = tick.Sell, Volume = quote.Volume, Direction = quote.Direction };
        foreach (Action<TickEventArgs> handler in tickEventHandlers.ToArray())
        {
            handler(args);
        }
    }

    private sealed class PendingHistory
    {
        public IChartOwner Owner;
        public string Symbol;
        public Periodicity Periodicity;
        public int Interval;
        public Action<HistoryResult> Done;
        /// <summary>
        /// The waiting loop in RequestHistory reads this flag.
        /// </summary>
        public bool Completed;
    }

    /// <summary>
    /// The bars of a history request, or Failed when the feed has none.
    /// </summary>
    public sealed class HistoryResult
    {
        public List<Bar> Bars;
        /// <summary>
        /// Also set when the feed answers with no bars, and Bars is then empty.
        /// </summary>
        public bool Failed;
    }

    /// <summary>
    /// A quote of the ticker: bid and ask, and the session's high and low.
    /// </summary>
    public sealed class QuoteRow
    {
        public string Symbol;
        /// <summary>
        /// Prices here are decimal, unlike the double prices of Tick and QuoteUpdateArgs.
        /// </summary>
        public decimal BidPrice;
        public decimal AskPrice;
        public decimal High;
        public decimal Low;
        public DateTime Time;
    }

    /// <summary>
    /// A quote for a row of ResultsForm: id, symbol (code), display code (title), feed (venue), direction (status),
    /// category, description, cumulative volume (quantity), last price, turnover (total), time, note.
    /// </summary>
    public sealed class QuoteUpdateArgs : EventArgs
    {
        public int Id;
        public string Symbol;
        public string DisplayCode;
        public string Feed;
        public string Direction;
        public string Category;
        public string Description;
        /// <summary>
        /// Filled from the tick's cumulative volume, narrowed from long.
        /// </summary>
        public int Volume;
        public double Price;
        public double Turnover;
        public DateTime Time;
        public string Note;
    }

    /// <summary>
    /// A tick for a row of ResultsForm: row id, bid, ask, volume (count) and direction (status).
    /// </summary>
    public sealed class TickEventArgs : EventArgs
    {
        public int Id;
        public double Bid;
        public double Ask;
        public int Volume;
        public string Direction;
    }
}
