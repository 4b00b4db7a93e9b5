/*
 * Hosts an ActiveX stock chart inside a user control and keeps it in step with the shared
 * TradingSession toolbar. Price records come from three places: a history request to the market
 * data view, a saved chart file, or a range the user selects in a running Excel sheet. Once a
 * chart is showing, live bars either append a record or rewrite the last one. Bars that arrive
 * while the user is editing the chart are queued and replayed in order later. Chart events keep
 * lists of indicator and drawing records that callers read back to save and restore a layout, and
 * a range slider mirrors the visible records in both directions. Side panels show expert-advisor
 * results and a tweet timeline with a PIN-based sign-in, and only one of them is laid out next to
 * the chart at a time.
 */
using M4;
using M4.DataServer;
using ModulusFE.APR;
using Nevron.GraphicsCore;
using Nevron.UI;
using Nevron.UI.WinForm.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using Excel = Microsoft.Office.Interop.Excel;

public sealed partial class StockChartPanel : UserControl, IChartOwner, AdvisorBase, IDisposable
{
    /// <summary>
    /// Marker value for a record that has no value. Blank extra Excel cells, pre-filled overlay
    /// records and new rows of the line-study series are all stored as this number, and the export
    /// compares against it to detect gaps.
    /// </summary>
    private const double EmptyValue = -9.87654321e+08;

    /// <summary>
    /// The chart control that every method reads and writes. Series are addressed by name, usually
    /// the symbol followed by a field suffix, and records are numbered from 1 through RecordCount.
    /// </summary>
    internal AxSTOCKCHARTXLib.AxStockChartX StockChart;
    internal NContextMenu DrawingContextMenu;
    internal NCommand RemoveDrawingCommand;
    internal NContextMenu ItemContextMenu;
    internal NCommand IndicatorDialogCommand;
    internal NCommand RemoveSeriesCommand;
    /// <summary>
    /// Started when the left button is released or the background menu opens. Its tick ends the
    /// editing state unless a chart dialog is open, and that is what lets queued live bars be drawn
    /// again.
    /// </summary>
    internal Timer EditEndTimer;
    internal NContextMenu RightClickMenu;
    private Button advisorButton;
    private ImageList popupImages;
    private Panel tweetPanel;
    internal NButton TweetRefreshButton;
    internal NButton TweetCloseButton;
    private PictureBox tweetLogo;
    private Panel tweetFooterPanel;
    private Label tweetUserLabel;
    private PictureBox tweetUserPicture;
    private FlowLayoutPanel tweetListPanel;
    private CheckBox tweetTradesCheckBox;
    private TextBox tweetTextBox;
    internal NButton TweetPostButton;
    private Label tweetCounterLabel;
    /// <summary>
    /// Enabled from construction with a 700 ms interval. Each tick flips the visibility of the
    /// arrow beside the PIN box, so the arrow blinks while the PIN panel is shown.
    /// </summary>
    private Timer pinBlinkTimer;
    private Panel pinPanel;
    private Label pinLabel;
    private Button pinSubmitButton;
    private TextBox pinTextBox;
    private PictureBox pinArrow;
    /// <summary>
    /// Hidden browser that is placed over the chart area during sign-in. Every page it finishes
    /// loading is scanned for a PIN.
    /// </summary>
    private WebBrowser authBrowser;
    private NCommand indicatorsCommand;
    private NCommand periodicityCommand;
    private NCommand oneMinuteCommand;
    private NCommand fifteenMinutesCommand;
    private NCommand thirtyMinutesCommand;
    private NCommand oneHourCommand;
    private NCommand fourHoursCommand;
    private NCommand oneDayCommand;
    private NCommand oneWeekCommand;
    private NCommand oneMonthCommand;
    private NCommand fiveMinutesCommand;
    private TableLayoutPanel chartLayout;
    /// <summary>
    /// Mirrors the chart's visible records. UpdateRangeSlider pushes the chart state into the
    /// slider, and ApplySliderRange pushes a slider change back into the chart.
    /// </summary>
    private NHRangeSlider rangeSlider;
    private NCommand scrollToStartCommand;
    private NCommand scrollToEndCommand;
    private Panel resultPanel;
    internal NButton refreshResultButton;
    internal NButton closeResultButton;
    /// <summary>
    /// Dial running from -100 to 100, with a red range below zero and a green range above it.
    /// RunAdvisors sets it to the analysis score times 100.
    /// </summary>
    private OverlayChart resultGauge;
    private NRichTextBox resultTextBox;
    /// <summary>
    /// Source of history requests, chart titles, submit dialogs and the status log. It is null when
    /// the parameterless constructor was used.
    /// </summary>
    private MarketDataView dataView;
    public int ScriptPanelCount;
    private Color defaultBackColor;
    /// <summary>
    /// True while a mouse button is down on the chart or a chart dialog is open. While this flag or
    /// the control's own UserEditing flag is set, OnBarReceived queues live bars instead of drawing
    /// them.
    /// </summary>
    public bool IsUserEditing;
    /// <summary>
    /// Keeps OnEditEndTimerTick from clearing IsUserEditing and stopping the timer while a dialog
    /// opened by the chart control is still showing.
    /// </summary>
    private bool dialogOpen;
    /// <summary>
    /// Set when an item or drawing menu opens, so the right-button-up that follows does not also
    /// open the background menu. It is reset on every right-button-down.
    /// </summary>
    private bool itemMenuShown;
    /// <summary>
    /// Price at the pixel row of the last mouse move. New trend lines and alert submit panels use
    /// it as their anchor price.
    /// </summary>
    private double mousePrice;
    /// <summary>
    /// Record under the last mouse move. It anchors vertical lines and sets the horizontal position
    /// of alert submit panels.
    /// </summary>
    private int mouseRecord;
    /// <summary>
    /// Name of the item last right-clicked. The remove commands on both the item menu and the
    /// drawing menu act on this name.
    /// </summary>
    private string selectedItemName;
    /// <summary>
    /// Drawing type reported for that item. It is passed back to RemoveObject when the drawing is
    /// deleted.
    /// </summary>
    private int selectedItemType;
    /// <summary>
    /// Static, so the flag is shared by every chart panel in the process. While any panel replays
    /// its queue, other panels skip their own replay and every panel skips its per-bar slider sync
    /// and redraw.
    /// </summary>
    private static bool isFlushing;
    /// <summary>
    /// Created in InitializeChart. RunAdvisors and StartAdvisor send their control updates through
    /// it with SendAction, and RunAdvisors reports errors through PostAction.
    /// </summary>
    private AsyncOperation asyncOperation;
    /// <summary>
    /// While locked, SetChartControlsEnabled keeps every shared command enabled, whatever state the
    /// caller asks for.
    /// </summary>
    private bool chartLocked;
    /// <summary>
    /// The chart's object count taken at the moment of locking. OnEditEndTimerTick unlocks the
    /// chart as soon as the current count differs from it.
    /// </summary>
    private int lockedObjectCount;
    private bool disposed;
    private bool scanRunning;
    private IContainer components = null;
    /// <summary>
    /// Names of the two line series that AddOverlaySeries places on the price panel. Each new live
    /// bar appends an empty value to both, so they keep the same record count as the price series.
    /// </summary>
    private readonly List<string> overlaySeries = new List<string>();
    /// <summary>
    /// Request token taken from the query string of the authorization link. OnPinSubmitClick later
    /// exchanges it, together with the entered PIN, for an access token.
    /// </summary>
    private string requestToken = string.Empty;
    /// <summary>
    /// Set by Close and by Dispose. Once it is true, live bars are dropped, a replay in progress
    /// stops and advisor popups are no longer shown.
    /// </summary>
    public bool IsClosing = false;
    /// <summary>
    /// Source, period, interval and length of the data on the chart. Live bars whose period or
    /// interval differ from it are dropped, and every history request is built from it.
    /// </summary>
    public SubscriptionRequest Context = null;
    /// <summary>
    /// When false, OnBarReceived drops every live bar without queuing it.
    /// </summary>
    public bool RealtimeEnabled = true;
    /// <summary>
    /// Filled by OnEnumSeries while EnumerateSeries or ExportChartData wait for its count to reach
    /// the chart's SeriesCount.
    /// </summary>
    private List<string> seriesNames = new List<string>();
    /// <summary>
    /// Each entry keeps the panel and price of a horizontal line, so that ResetChart can remove
    /// every line from the chart.
    /// </summary>
    private readonly List<HorizontalLineRecord> horizontalLines = new List<HorizontalLineRecord>();
    /// <summary>
    /// Live bars received during user editing. The next OnBarReceived call made outside editing
    /// replays them in arrival order.
    /// </summary>
    private readonly List<QueuedBarUpdate> pendingBars = new List<QueuedBarUpdate>();
    private DateTime lastUpdate = DateTime.MinValue;
    /// <summary>
    /// Trend lines watched for a price crossing. OnTrendLinePenetration marks each one at most
    /// once, and ClearPenetrationMarkers removes the objects drawn for each.
    /// </summary>
    private List<PenetrationRecord> penetrations = new List<PenetrationRecord>();
    private M4.modulusfe.platform.Service platformService = new M4.modulusfe.platform.Service();
    /// <summary>
    /// One record per indicator series. It is kept current from the IndicatorInitialized and
    /// SeriesMoved events, and GetIndicatorRecords returns this list itself.
    /// </summary>
    private List<IndicatorState> indicators = new List<IndicatorState>();
    /// <summary>
    /// One record per user drawing, filled from UserDrawingComplete events. GetDrawingRecords
    /// returns a copy of the list, but the records inside are the same objects.
    /// </summary>
    private List<DrawingSettings> drawings = new List<DrawingSettings>();
    private readonly List<string> overlayNames = new List<string>();
    /// <summary>
    /// Snapshot of the chart's price records, taken by LoadOhlcvData before an imported source is
    /// shown.
    /// </summary>
    private readonly List<Ohlcv> ohlcvData = new List<Ohlcv>();
    /// <summary>
    /// Advisors attached to this chart. Each live bar is forwarded to every slot's long alert and
    /// short alert.
    /// </summary>
    public List<AdvisorSlot> Advisors = new List<AdvisorSlot>();
    private ExpertAdvisorListForm advisorListForm = null;
    /// <summary>
    /// StartAdvisor refuses to start a second run while this is set, and RunAdvisors clears it in
    /// its finally block.
    /// </summary>
    private bool isAnalyzing = false;
    /// <summary>
    /// Set once StartAdvisor has started a run. The refresh button only reruns the analysis after
    /// that.
    /// </summary>
    private bool hasResults = false;
    /// <summary>
    /// Advisors chosen for the last run. StartAdvisor reuses them when it is called with showList
    /// false.
    /// </summary>
    private List<ExpertAdvisor> selectedAdvisors = null;
    /// <summary>
    /// A new tracker is created for each run. RunAdvisors subscribes to its progress event and
    /// calls Analyze on it.
    /// </summary>
    private AlertTracker alertTracker = null;

    /// <summary>
    /// Status-monitor form of the panel. The monitor becomes the data view, the context starts with
    /// an empty AlertData source, and the chart is filled at once from a range the user picks in
    /// Excel. If Excel is not running, a message is shown and the chart stays empty.
    /// </summary>
    public StockChartPanel(StatusMonitor monitor)
    {
        this.InitializeComponent();
        InitializeChart();
        dataView = monitor;
        Context = new SubscriptionRequest();
        Context.source = new AlertData();
        ApplyCandleColors(TradingSession.Instance.CurrentStyle);
        ImportFromExcel();
        WireCommands();
    }

    /// <summary>
    /// Subscription form of the panel. When deferLoad is false, history is requested at once and
    /// the item menu commands are wired. When it is true, neither happens here, so the indicator
    /// and remove menu items have no click handlers until a caller runs WireCommands.
    /// </summary>
    public StockChartPanel(MarketDataView view, SubscriptionRequest request, bool deferLoad)
    {
        dataView = view;
        this.InitializeComponent();
        InitializeChart();
        // Hides the chart and disables the toolbar until history arrives; DisplayBars shows the
        // chart and enables the toolbar again.
        ResetChartControls();
        Context = request;
        if (!deferLoad)
        {
            LoadHistory();
            WireCommands();
        }
        ApplyCandleColors(TradingSession.Instance.CurrentStyle);
    }

    /// <summary>
    /// Form of the panel with no data view and no context. Context stays null until LoadChartFile
    /// builds one from the loaded chart.
    /// </summary>
    public StockChartPanel()
    {
        this.InitializeComponent();
        InitializeChart();
        ResetChartControls();
        WireCommands();
    }

    private static System.Globalization.CultureInfo chartCulture = new System.Globalization.CultureInfo(StringTable.DecodeString(-1737398675));

    /// <summary>
    /// Creates and lays out every child control and subscribes every event handler. The chart's
    /// OcxState, the slider's range and the popup close-button images come from the resource file.
    /// Layout is suspended around the whole setup, so nothing is laid out until the final
    /// ResumeLayout calls.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StockChartPanel));
        DrawingContextMenu = new NContextMenu();
        RemoveDrawingCommand = new NCommand();
        ItemContextMenu = new NContextMenu();
        IndicatorDialogCommand = new NCommand();
        RemoveSeriesCommand = new NCommand();
        EditEndTimer = new Timer(components);
        RightClickMenu = new NContextMenu();
        indicatorsCommand = new NCommand();
        periodicityCommand = new NCommand();
        oneMinuteCommand = new NCommand();
        fiveMinutesCommand = new NCommand();
        fifteenMinutesCommand = new NCommand();
        thirtyMinutesCommand = new NCommand();
        oneHourCommand = new NCommand();
        fourHoursCommand = new NCommand();
        oneDayCommand = new NCommand();
        oneWeekCommand = new NCommand();
        oneMonthCommand = new NCommand();
        scrollToStartCommand = new NCommand();
        scrollToEndCommand = new NCommand();
        popupImages = new ImageList(components);
        tweetPanel = new Panel();
        tweetListPanel = new FlowLayoutPanel();
        tweetUserLabel = new Label();
        tweetUserPicture = new PictureBox();
        tweetFooterPanel = new Panel();
        tweetCounterLabel = new Label();
        TweetPostButton = new NButton();
        tweetTextBox = new TextBox();
        tweetTradesCheckBox = new CheckBox();
        TweetCloseButton = new NButton();
        tweetLogo = new PictureBox();
        TweetRefreshButton = new NButton();
        pinBlinkTimer = new Timer(components);
        pinPanel = new Panel();
        pinLabel = new Label();
        pinSubmitButton = new Button();
        pinTextBox = new TextBox();
        pinArrow = new PictureBox();
        authBrowser = new WebBrowser();
        advisorButton = new Button();
        StockChart = new AxSTOCKCHARTXLib.AxStockChartX();
        chartLayout = new TableLayoutPanel();
        rangeSlider = new NHRangeSlider();
        resultPanel = new Panel();
        refreshResultButton = new NButton();
        closeResultButton = new NButton();
        resultGauge = new OverlayChart();
        resultTextBox = new NRichTextBox();
        tweetPanel.SuspendLayout();
        ((ISupportInitialize)tweetUserPicture).BeginInit();
        tweetFooterPanel.SuspendLayout();
        ((ISupportInitialize)tweetLogo).BeginInit();
        pinPanel.SuspendLayout();
        ((ISupportInitialize)pinArrow).BeginInit();
        ((ISupportInitialize)StockChart).BeginInit();
        chartLayout.SuspendLayout();
        resultPanel.SuspendLayout();
        this.SuspendLayout();
        DrawingContextMenu.Commands.AddRange(new NCommand[] { RemoveDrawingCommand });
        RemoveDrawingCommand.Properties.Text = StringTable.DecodeString(-1737394324);
        ItemContextMenu.Commands.AddRange(new NCommand[] { IndicatorDialogCommand, RemoveSeriesCommand });
        IndicatorDialogCommand.Properties.Text = StringTable.DecodeString(-1737394312);
        RemoveSeriesCommand.Properties.Text = StringTable.DecodeString(-1737395066);
        EditEndTimer.Tick += new EventHandler(OnEditEndTimerTick);
        RightClickMenu.Commands.AddRange(new NCommand[] { indicatorsCommand, periodicityCommand, scrollToStartCommand, scrollToEndCommand });
        indicatorsCommand.Properties.Text = StringTable.DecodeString(-1737395054);
        periodicityCommand.Commands.AddRange(new NCommand[] { oneMinuteCommand, fiveMinutesCommand, fifteenMinutesCommand, thirtyMinutesCommand, oneHourCommand, fourHoursCommand, oneDayCommand, oneWeekCommand, oneMonthCommand });
        periodicityCommand.Properties.Text = StringTable.DecodeString(-1737395037);
        oneMinuteCommand.Properties.Text = StringTable.DecodeString(-1737395020);
        oneMinuteCommand.Click += new CommandEventHandler(OnOneMinuteClick);
        fiveMinutesCommand.Properties.Text = StringTable.DecodeString(-1737395003);
        fiveMinutesCommand.Click += new CommandEventHandler(OnFiveMinutesClick);
        fifteenMinutesCommand.Properties.Text = StringTable.DecodeString(-1737394987);
        fifteenMinutesCommand.Click += new CommandEventHandler(OnFifteenMinutesClick);
        thirtyMinutesCommand.Properties.Text = StringTable.DecodeString(-1737394972);
        thirtyMinutesCommand.Click += new CommandEventHandler(OnThirtyMinutesClick);
        oneHourCommand.Properties.Text = StringTable.DecodeString(-1737394957);
        oneHourCommand.Click += new CommandEventHandler(OnOneHourClick);
        fourHoursCommand.Properties.Text = StringTable.DecodeString(-1737395194);
        fourHoursCommand.Click += new CommandEventHandler(OnFourHoursClick);
        oneDayCommand.Properties.Text = StringTable.DecodeString(-1737395176);
        oneDayCommand.Click += new CommandEventHandler(OnOneDayClick);
        oneWeekCommand.Properties.Text = StringTable.DecodeString(-1737395156);
        oneWeekCommand.Click += new CommandEventHandler(OnOneWeekClick);
        oneMonthCommand.Properties.Text = StringTable.DecodeString(-1737395137);
        oneMonthCommand.Click += new CommandEventHandler(OnOneMonthClick);
        scrollToStartCommand.Properties.Text = StringTable.DecodeString(-1737395151);
        scrollToStartCommand.Click += new CommandEventHandler(OnScrollToStartClick);
        scrollToEndCommand.Properties.Text = StringTable.DecodeString(-1737395134);
        scrollToEndCommand.Click += new CommandEventHandler(OnScrollToEndClick);
        popupImages.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.DecodeString(-1737395117));
        popupImages.TransparentColor = Color.Transparent;
        popupImages.Images.SetKeyName(0, StringTable.DecodeString(-1737395082));
        popupImages.Images.SetKeyName(1, StringTable.DecodeString(-1737394785));
        popupImages.Images.SetKeyName(2, StringTable.DecodeString(-1737394774));
        tweetPanel.BackColor = Color.White;
        tweetPanel.BorderStyle = BorderStyle.FixedSingle;
        tweetPanel.Controls.Add(tweetListPanel);
        tweetPanel.Controls.Add(tweetUserLabel);
        tweetPanel.Controls.Add(tweetUserPicture);
        tweetPanel.Controls.Add(tweetFooterPanel);
        tweetPanel.Location = new Point(835, 0);
        tweetPanel.Name = StringTable.DecodeString(-1737394763);
        tweetPanel.Size = new Size(376, 476);
        tweetPanel.TabIndex = 64;
        tweetPanel.Visible = false;
        tweetListPanel.AutoScroll = true;
        tweetListPanel.BackColor = Color.White;
        tweetListPanel.BorderStyle = BorderStyle.FixedSingle;
        tweetListPanel.Location = new Point(13, 71);
        tweetListPanel.Name = StringTable.DecodeString(-1737394748);
        tweetListPanel.Size = new Size(347, 180);
        tweetListPanel.TabIndex = 19;
        tweetUserLabel.AutoSize = true;
        tweetUserLabel.Font = new Font(StringTable.DecodeString(-1737396810), 10f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        tweetUserLabel.Location = new Point(73, 28);
        tweetUserLabel.Name = StringTable.DecodeString(-1737394713);
        tweetUserLabel.Size = new Size(242, 17);
        tweetUserLabel.TabIndex = 18;
        tweetUserLabel.Text = StringTable.DecodeString(-1737394701);
        tweetUserPicture.Location = new Point(16, 12);
        tweetUserPicture.Name = StringTable.DecodeString(-1737394900);
        tweetUserPicture.Size = new Size(51, 47);
        tweetUserPicture.TabIndex = 17;
        tweetUserPicture.TabStop = false;
        tweetFooterPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        tweetFooterPanel.Controls.Add(tweetCounterLabel);
        tweetFooterPanel.Controls.Add(TweetPostButton);
        tweetFooterPanel.Controls.Add(tweetTextBox);
        tweetFooterPanel.Controls.Add(tweetTradesCheckBox);
        tweetFooterPanel.Controls.Add(TweetCloseButton);
        tweetFooterPanel.Controls.Add(tweetLogo);
        tweetFooterPanel.Controls.Add(TweetRefreshButton);
        tweetFooterPanel.Location = new Point(3, 268);
        tweetFooterPanel.Name = StringTable.DecodeString(-1737394889);
        tweetFooterPanel.Size = new Size(368, 204);
        tweetFooterPanel.TabIndex = 4;
        tweetCounterLabel.AutoSize = true;
        tweetCounterLabel.ForeColor = Color.FromArgb(0, 0, 192);
        tweetCounterLabel.Location = new Point(13, 52);
        tweetCounterLabel.Name = StringTable.DecodeString(-1737394850);
        tweetCounterLabel.Size = new Size(0, 12);
        tweetCounterLabel.TabIndex = 21;
        TweetPostButton.Anchor = AnchorStyles.None;
        TweetPostButton.Enabled = false;
        TweetPostButton.Location = new Point(302, 15);
        TweetPostButton.Name = StringTable.DecodeString(-1737394837);
        TweetPostButton.Palette.Scheme = (ColorScheme)1;
        TweetPostButton.Size = new Size(55, 19);
        TweetPostButton.TabIndex = 9;
        TweetPostButton.Text = StringTable.DecodeString(-1737394820);
        TweetPostButton.UseVisualStyleBackColor = false;
        TweetPostButton.Click += new EventHandler(OnTweetPostClick);
        tweetTextBox.Location = new Point(10, 3);
        tweetTextBox.MaxLength = 140;
        tweetTextBox.Multiline = true;
        tweetTextBox.Name = StringTable.DecodeString(-1737394832);
        tweetTextBox.Size = new Size(285, 44);
        tweetTextBox.TabIndex = 8;
        tweetTextBox.TextChanged += new EventHandler(OnTweetTextChanged);
        tweetTradesCheckBox.AutoSize = true;
        tweetTradesCheckBox.CheckAlign = ContentAlignment.MiddleRight;
        tweetTradesCheckBox.Location = new Point(110, 52);
        tweetTradesCheckBox.Name = StringTable.DecodeString(-1737395583);
        tweetTradesCheckBox.Size = new Size(210, 16);
        tweetTradesCheckBox.TabIndex = 12;
        tweetTradesCheckBox.Text = StringTable.DecodeString(-1737395568);
        tweetTradesCheckBox.UseVisualStyleBackColor = true;
        tweetTradesCheckBox.CheckedChanged += new EventHandler(OnTweetTradesChanged);
        TweetCloseButton.Anchor = AnchorStyles.None;
        TweetCloseButton.Location = new Point(178, 152);
        TweetCloseButton.Name = StringTable.DecodeString(-1737395510);
        TweetCloseButton.Palette.Scheme = (ColorScheme)1;
        TweetCloseButton.Size = new Size(66, 19);
        TweetCloseButton.TabIndex = 13;
        TweetCloseButton.Text = StringTable.DecodeString(-1737395499);
        TweetCloseButton.UseVisualStyleBackColor = false;
        TweetCloseButton.Click += new EventHandler(OnTweetCloseClick);
        tweetLogo.Anchor = AnchorStyles.None;
        tweetLogo.Image = ImageResources.TwitterLogo();
        tweetLogo.Location = new Point(9, 135);
        tweetLogo.Name = StringTable.DecodeString(-1737395478);
        tweetLogo.Size = new Size(100, 66);
        tweetLogo.TabIndex = 3;
        tweetLogo.TabStop = false;
        TweetRefreshButton.Anchor = AnchorStyles.None;
        TweetRefreshButton.Location = new Point(252, 152);
        TweetRefreshButton.Name = StringTable.DecodeString(-1737395464);
        TweetRefreshButton.Palette.Scheme = (ColorScheme)1;
        TweetRefreshButton.Size = new Size(66, 19);
        TweetRefreshButton.TabIndex = 14;
        TweetRefreshButton.Text = StringTable.DecodeString(-1737395712);
        TweetRefreshButton.UseVisualStyleBackColor = false;
        TweetRefreshButton.Click += new EventHandler(OnTweetRefreshClick);
        pinBlinkTimer.Enabled = true;
        pinBlinkTimer.Interval = 700;
        pinBlinkTimer.Tick += new EventHandler(OnBlinkTimerTick);
        pinPanel.BackColor = Color.FromArgb(192, 222, 237);
        pinPanel.Controls.Add(pinLabel);
        pinPanel.Controls.Add(pinSubmitButton);
        pinPanel.Controls.Add(pinTextBox);
        pinPanel.Controls.Add(pinArrow);
        pinPanel.Location = new Point(291, 337);
        pinPanel.Name = StringTable.DecodeString(-1737395694);
        pinPanel.Size = new Size(306, 51);
        pinPanel.TabIndex = 68;
        pinPanel.Visible = false;
        pinLabel.AutoSize = true;
        pinLabel.BackColor = Color.Transparent;
        pinLabel.ForeColor = Color.Black;
        pinLabel.Location = new Point(45, 21);
        pinLabel.Name = StringTable.DecodeString(-1737395656);
        pinLabel.Size = new Size(23, 12);
        pinLabel.TabIndex = 16;
        pinLabel.Text = StringTable.DecodeString(-1737395637);
        pinSubmitButton.Location = new Point(186, 18);
        pinSubmitButton.Name = StringTable.DecodeString(-1737396747);
        pinSubmitButton.Size = new Size(74, 18);
        pinSubmitButton.TabIndex = 15;
        pinSubmitButton.Text = StringTable.DecodeString(-1737395647);
        pinSubmitButton.UseVisualStyleBackColor = true;
        pinSubmitButton.Click += new EventHandler(OnPinSubmitClick);
        pinTextBox.Location = new Point(75, 18);
        pinTextBox.Name = StringTable.DecodeString(-1737395631);
        pinTextBox.Size = new Size(103, 21);
        pinTextBox.TabIndex = 14;
        pinArrow.Image = ImageResources.PinArrow();
        pinArrow.Location = new Point(32, 6);
        pinArrow.Name = StringTable.DecodeString(-1737395612);
        pinArrow.Size = new Size(243, 42);
        pinArrow.TabIndex = 17;
        pinArrow.TabStop = false;
        pinArrow.Visible = false;
        authBrowser.Location = new Point(4, 2);
        authBrowser.MinimumSize = new Size(20, 18);
        authBrowser.Name = StringTable.DecodeString(-1737395599);
        authBrowser.ScrollBarsEnabled = false;
        authBrowser.Size = new Size(77, 58);
        authBrowser.TabIndex = 69;
        authBrowser.Visible = false;
        authBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(OnAuthDocumentCompleted);
        advisorButton.BackgroundImage = ImageResources.AdvisorButton();
        advisorButton.BackgroundImageLayout = ImageLayout.Zoom;
        advisorButton.FlatAppearance.BorderSize = 2;
        advisorButton.ForeColor = Color.FromArgb(255, 255, 192);
        advisorButton.Location = new Point(331, 15);
        advisorButton.Name = StringTable.DecodeString(-1737395297);
        advisorButton.Size = new Size(57, 45);
        advisorButton.TabIndex = 62;
        advisorButton.UseVisualStyleBackColor = true;
        advisorButton.Visible = false;
        advisorButton.Click += new EventHandler(OnAdvisorButtonClick);
        StockChart.Enabled = true;
        StockChart.Location = new Point(162, 31);
        StockChart.Name = StringTable.DecodeString(-1737395310);
        StockChart.OcxState = (AxHost.State)resources.GetObject(StringTable.DecodeString(-1737395265));
        StockChart.Size = new Size(194, 114);
        StockChart.TabIndex = 1;
        StockChart.MouseMoveEvent += new AxSTOCKCHARTXLib._DStockChartXEvents_MouseMoveEventHandler(OnChartMouseMove);
        StockChart.PaintEvent += new AxSTOCKCHARTXLib._DStockChartXEvents_PaintEventHandler(OnChartPaint);
        StockChart.Scroll += new EventHandler(OnChartScroll);
        StockChart.ItemRightClick += new AxSTOCKCHARTXLib._DStockChartXEvents_ItemRightClickEventHandler(OnItemRightClick);
        StockChart.Zoom += new EventHandler(OnChartZoom);
        StockChart.OnLButtonDown += new EventHandler(OnLeftButtonDown);
        StockChart.OnLButtonUp += new EventHandler(OnLeftButtonUp);
        StockChart.ShowDialog += new EventHandler(OnShowDialog);
        StockChart.HideDialog += new EventHandler(OnHideDialog);
        StockChart.EnumIndicator += new AxSTOCKCHARTXLib._DStockChartXEvents_EnumIndicatorEventHandler(OnEnumIndicator);
        StockChart.ClickEvent += new EventHandler(OnChartClick);
        StockChart.OnRButtonDown += new EventHandler(OnRightButtonDown);
        StockChart.OnRButtonUp += new EventHandler(OnRightButtonUp);
        StockChart.EnumSeriesEvent += new AxSTOCKCHARTXLib._DStockChartXEvents_EnumSeriesEventHandler(OnEnumSeries);
        StockChart.SeriesMoved += new AxSTOCKCHARTXLib._DStockChartXEvents_SeriesMovedEventHandler(OnSeriesMoved);
        StockChart.UserDrawingComplete += new AxSTOCKCHARTXLib._DStockChartXEvents_UserDrawingCompleteEventHandler(OnUserDrawingComplete);
        StockChart.TrendLinePenetration += new AxSTOCKCHARTXLib._DStockChartXEvents_TrendLinePenetrationEventHandler(OnTrendLinePenetration);
        StockChart.IndicatorInitialized += new AxSTOCKCHARTXLib._DStockChartXEvents_IndicatorInitializedEventHandler(OnIndicatorInitialized);
        chartLayout.ColumnCount = 1;
        chartLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
        chartLayout.Controls.Add(rangeSlider, 0, 1);
        chartLayout.Location = new Point(16, 114);
        chartLayout.Name = StringTable.DecodeString(-1737395261);
        chartLayout.RowCount = 2;
        chartLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        chartLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 18f));
        chartLayout.Size = new Size(471, 316);
        chartLayout.TabIndex = 70;
        chartLayout.Resize += new EventHandler(OnChartLayoutResize);
        rangeSlider.Dock = DockStyle.Fill;
        rangeSlider.LargeChange = 10.0;
        rangeSlider.Location = new Point(3, 301);
        rangeSlider.Maximum = 100.0;
        rangeSlider.Minimum = 0.0;
        rangeSlider.MinimumSize = new Size(40, 17);
        rangeSlider.Name = StringTable.DecodeString(-1737395244);
        rangeSlider.Palette.BlendStyle = (BlendStyle)4;
        rangeSlider.Palette.Scheme = (ColorScheme)5;
        rangeSlider.Range = (NRange1DD)resources.GetObject(StringTable.DecodeString(-1737395227));
        rangeSlider.Size = new Size(465, 17);
        rangeSlider.SmallChange = 1.0;
        rangeSlider.TabIndex = 73;
        rangeSlider.Text = StringTable.DecodeString(-1737395216);
        rangeSlider.Value = 0.0;
        rangeSlider.ValueChanged += new RangeSliderEventHandler(OnRangeValueChanged);
        rangeSlider.RangeChanged += new RangeSliderEventHandler(OnRangeChanged);
        resultPanel.Controls.Add(refreshResultButton);
        resultPanel.Controls.Add(closeResultButton);
        resultPanel.Controls.Add(resultGauge);
        resultPanel.Controls.Add(resultTextBox);
        resultPanel.Location = new Point(422, 4);
        resultPanel.Name = StringTable.DecodeString(-1737395429);
        resultPanel.Size = new Size(376, 476);
        resultPanel.TabIndex = 71;
        resultPanel.Visible = false;
        refreshResultButton.Location = new Point(188, 249);
        refreshResultButton.Name = StringTable.DecodeString(-1737395416);
        refreshResultButton.Palette.Scheme = (ColorScheme)1;
        refreshResultButton.Size = new Size(66, 19);
        refreshResultButton.TabIndex = 2;
        refreshResultButton.Text = StringTable.DecodeString(-1737395712);
        refreshResultButton.UseVisualStyleBackColor = false;
        refreshResultButton.Visible = false;
        refreshResultButton.Click += new EventHandler(OnRefreshResultClick);
        closeResultButton.Location = new Point(114, 249);
        closeResultButton.Name = StringTable.DecodeString(-1737395401);
        closeResultButton.Palette.Scheme = (ColorScheme)1;
        closeResultButton.Size = new Size(66, 19);
        closeResultButton.TabIndex = 0;
        closeResultButton.Text = StringTable.DecodeString(-1737395499);
        closeResultButton.UseVisualStyleBackColor = false;
        closeResultButton.Visible = false;
        closeResultButton.Click += new EventHandler(OnCloseResultClick);
        resultGauge.BaseArcColor = Color.Gray;
        resultGauge.BaseArcRadius = 130;
        resultGauge.BaseArcStart = 135;
        resultGauge.BaseArcSweep = 270;
        resultGauge.BaseArcWidth = 2;
        resultGauge.CapIndex = 0;
        resultGauge.CapColors = new Color[] { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black };
        resultGauge.CapPosition = new Point(115, 90);
        resultGauge.CapsPositions = new Point[] { new Point(115, 90), new Point(100, 200), new Point(10, 10), new Point(10, 10), new Point(10, 10) };
        resultGauge.CapsTexts = new string[] { StringTable.DecodeString(-1737395383), StringTable.DecodeString(-1737395349), string.Empty, string.Empty, string.Empty };
        resultGauge.CapText = StringTable.DecodeString(-1737395383);
        resultGauge.Center = new Point(170, 170);
        resultGauge.Font = new Font(StringTable.DecodeString(-1737396810), 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        resultGauge.Location = new Point(15, -3);
        resultGauge.MaxValue = 100f;
        resultGauge.MinValue = -100f;
        resultGauge.Name = StringTable.DecodeString(-1737396084);
        resultGauge.NeedleColor1 = OverlayChart.NeedleColorKind.Yellow;
        resultGauge.NeedleColor2 = Color.Gold;
        resultGauge.NeedleRadius = 130;
        resultGauge.NeedleType = 0;
        resultGauge.NeedleWidth = 4;
        resultGauge.RangeIndex = 1;
        resultGauge.RangeColor = Color.LimeGreen;
        resultGauge.RangeEnabled = true;
        resultGauge.RangeEndValue = 100f;
        resultGauge.RangeInnerRadius = 100;
        resultGauge.RangeOuterRadius = 130;
        resultGauge.RangesColors = new Color[] { Color.FromArgb(255, 72, 72), Color.LimeGreen, SystemColors.Control, SystemColors.Control, SystemColors.Control };
        resultGauge.RangesEnabled = new bool[] { true, true, false, false, false };
        resultGauge.RangesEndValues = new float[] { 0f, 100f, 0f, 0f, 0f };
        resultGauge.RangesInnerRadii = new int[] { 100, 100, 70, 70, 70 };
        resultGauge.RangesOuterRadii = new int[] { 130, 130, 80, 80, 80 };
        resultGauge.RangesStartValues = new float[] { -100f, 0f, 0f, 0f, 0f };
        resultGauge.RangeStartValue = 0f;
        resultGauge.ScaleLinesInterColor = Color.Black;
        resultGauge.ScaleLinesInterInnerRadius = 130;
        resultGauge.ScaleLinesInterOuterRadius = 140;
        resultGauge.ScaleLinesInterWidth = 2;
        resultGauge.ScaleLinesMajorColor = Color.Black;
        resultGauge.ScaleLinesMajorInnerRadius = 130;
        resultGauge.ScaleLinesMajorOuterRadius = 142;
        resultGauge.ScaleLinesMajorStepValue = 50f;
        resultGauge.ScaleLinesMajorWidth = 3;
        resultGauge.ScaleLinesMinorColor = Color.Gray;
        resultGauge.ScaleLinesMinorInnerRadius = 130;
        resultGauge.ScaleLinesMinorCount = 9;
        resultGauge.ScaleLinesMinorOuterRadius = 140;
        resultGauge.ScaleLinesMinorWidth = 1;
        resultGauge.ScaleNumbersColor = Color.Black;
        resultGauge.ScaleNumbersFormat = null;
        resultGauge.ScaleNumbersRadius = 160;
        resultGauge.ScaleNumbersRotation = 0;
        resultGauge.ScaleNumbersStartScaleLine = 0;
        resultGauge.ScaleNumbersStepScaleLines = 1;
        resultGauge.Size = new Size(347, 272);
        resultGauge.TabIndex = 22;
        resultGauge.Text = StringTable.DecodeString(-1737396065);
        resultGauge.Value = 0f;
        resultGauge.Visible = false;
        resultTextBox.Location = new Point(3, 287);
        resultTextBox.Name = StringTable.DecodeString(-1737396080);
        resultTextBox.Size = new Size(370, 133);
        resultTextBox.TabIndex = 2;
        this.AutoScaleDimensions = new SizeF(6f, 12f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(resultPanel);
        this.Controls.Add(advisorButton);
        this.Controls.Add(pinPanel);
        this.Controls.Add(authBrowser);
        this.Controls.Add(tweetPanel);
        // The chart lies over the empty upper row of chartLayout (OnChartLayoutResize), so it comes first.
        this.Controls.Add(StockChart);
        this.Controls.Add(chartLayout);
        this.Name = StringTable.DecodeString(-1737396035);
        this.Size = new Size(1220, 484);
        this.Resize += new EventHandler(OnPanelResize);
        tweetPanel.ResumeLayout(false);
        tweetPanel.PerformLayout();
        ((ISupportInitialize)tweetUserPicture).EndInit();
        tweetFooterPanel.ResumeLayout(false);
        tweetFooterPanel.PerformLayout();
        ((ISupportInitialize)tweetLogo).EndInit();
        pinPanel.ResumeLayout(false);
        pinPanel.PerformLayout();
        ((ISupportInitialize)pinArrow).EndInit();
        ((ISupportInitialize)StockChart).EndInit();
        chartLayout.ResumeLayout(false);
        resultPanel.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    public bool IsChartLocked()
    {
        return chartLocked;
    }

    /// <summary>
    /// chartLocked is assigned first, so the call below finds the lock and turns the shared
    /// commands on rather than off. The object count stored at the same time is what
    /// OnEditEndTimerTick compares against to unlock the chart.
    /// </summary>
    public void SetChartLocked(bool locked)
    {
        chartLocked = locked;
        if (locked)
        {
            SetChartControlsEnabled(false);
            lockedObjectCount = StockChart.GetObjectCount(unchecked((STOCKCHARTXLib.ObjectType)(-1)));
        }
        else
        {
            SetChartControlsEnabled(true);
        }
    }

    /// <summary>
    /// Every constructor runs this right after InitializeComponent, so the license is applied and
    /// asyncOperation exists before any other chart call is made.
    /// </summary>
    private void InitializeChart()
    {
        StockChart.License = StringTable.DecodeString(-1737396018);
        asyncOperation = AsyncOperationExtensions.CreateOperation();
    }

    /// <summary>
    /// Adds handlers and never removes them, so calling this twice makes each menu click run its
    /// action twice.
    /// </summary>
    public void WireCommands()
    {
        IndicatorDialogCommand.Click += new CommandEventHandler(OnIndicatorDialogClick);
        RemoveDrawingCommand.Click += new CommandEventHandler(OnRemoveDrawingClick);
        RemoveSeriesCommand.Click += new CommandEventHandler(OnRemoveSeriesClick);
    }

    /// <summary>
    /// Returns the shared toolbar to its no-data state: default price style, grid, separator and
    /// 3-D checks on, chart hidden and commands disabled. The indicator combo is cleared before
    /// EnumIndicators refills it through OnEnumIndicator, and DoEvents then lets pending window
    /// messages run.
    /// </summary>
    private void ResetChartControls()
    {
        ((NComboBox)TradingSession.Instance.commandPriceStyleCombo.HostedControl).SelectedIndex = 0;
        TradingSession.Instance.commandYGrid.Checked = true;
        TradingSession.Instance.commandSeparators.Checked = true;
        TradingSession.Instance.commandThreeD.Checked = true;
        ((Control)StockChart).Visible = false;
        SetChartControlsEnabled(false);
        TradingSession.Instance.commandPriceStyle.Enabled = false;
        TradingSession.Instance.commandNewChart.Enabled = true;
        TradingSession.Instance.commandIndicatorCombo.Items.Clear();
        StockChart.EnumIndicators();
        ((NComboBox)TradingSession.Instance.commandIndicatorCombo.HostedControl).SelectedIndex = 0;
        Application.DoEvents();
    }

    /// <summary>
    /// IsClosing is set before disposal, so live bars that arrive during teardown are dropped.
    /// </summary>
    public void Close()
    {
        IsClosing = true;
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The chart and the component container are disposed at most once, and only when disposing is
    /// true. The finalizer passes false, so on that path it only marks the panel closed and
    /// disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        IsClosing = true;
        if (!disposed)
        {
            if (disposing)
            {
                StockChart.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            disposed = true;
        }
        base.Dispose(disposing);
    }

    ~StockChartPanel()
    {
        Dispose(false);
    }

    /// <summary>
    /// Loads a saved chart and copies the file's display settings into the toolbar checks. A
    /// context is built from the chart only when none was supplied.
    /// </summary>
    public void LoadChartFile(string path)
    {
        StockChart.LoadFile(path);
        if (Context == null)
        {
            Context = ContextFromChart();
        }
        StockChart.ForcePaint();
        SetChartControlsEnabled(true);
        TradingSession.Instance.commandDarvasBoxes.Checked = StockChart.DarvasBoxes;
        TradingSession.Instance.commandSeparators.Checked = StockChart.HorizontalSeparators;
        TradingSession.Instance.commandThreeD.Checked = StockChart.ThreeDStyle;
        TradingSession.Instance.commandLogScale.Checked = StockChart.ScaleType == STOCKCHARTXLib.ScaleType.stSemiLogScale;
        TradingSession.Instance.commandXGrid.Checked = StockChart.XGrid;
        TradingSession.Instance.commandYGrid.Checked = StockChart.YGrid;
        ((Control)StockChart).Visible = true;
        SetChartControlsEnabled(true);
        // Log scale is unchecked and disabled when the smallest value of the symbol's series with
        // this suffix is below 1. For example, a minimum of 0.5 disables it and a minimum of 1.0
        // leaves it enabled. The same rule appears in ImportFromExcel and DisplayBars.
        if (StockChart.GetMinValue(StockChart.Symbol + StringTable.DecodeString(-1737398938)) < 1D)
        {
            TradingSession.Instance.commandLogScale.Checked = false;
            TradingSession.Instance.commandLogScale.Enabled = false;
        }
        else
        {
            TradingSession.Instance.commandLogScale.Enabled = true;
        }
    }

    /// <summary>
    /// When penetration markers exist, the user is first asked whether to clear them; if the
    /// question is declined, the markers are saved with the chart.
    /// </summary>
    public void SaveChartFile(string path)
    {
        if (penetrations.Count > 0)
        {
            ClearPenetrationMarkers();
        }
        // An empty path opens the save dialog. A cancelled dialog returns an empty name, and then
        // nothing is saved.
        if (path.Length == 0)
        {
            path = PromptSaveFile();
        }
        if (path != string.Empty)
        {
            StockChart.SaveFile(path);
        }
    }

    /// <summary>
    /// Writes the chart's records to a CSV file under the startup folder and then opens it. At
    /// least 3 records are needed; otherwise an error box is shown.
    /// </summary>
    public void ExportChartData()
    {
        if (StockChart.RecordCount < 3)
        {
            MessageBox.Show(StringTable.DecodeString(-1737395991), StringTable.DecodeString(-1737396207), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        else
        {
            TradingSession.Instance.SetStatusText(StringTable.DecodeString(-1737396187) + StockChart.Symbol + StringTable.DecodeString(-1737396172));
            this.Cursor = Cursors.WaitCursor;
            seriesNames.Clear();
            // Blocks here while the series names arrive through OnEnumSeries, sleeping 100 ms and
            // pumping messages between checks.
            StockChart.EnumSeries();
            while (seriesNames.Count < StockChart.SeriesCount)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }
            string separator = StringTable.DecodeString(-1737395827);
            string csv = StringTable.DecodeString(-1737396150);
            // The header starts with five columns, each built from the symbol plus a field suffix.
            // The loop that follows adds the series from index 4 through Count-2; for example,
            // with 8 series the names at indexes 4, 5 and 6 become extra columns.
            csv = csv + StockChart.Symbol + StringTable.DecodeString(-1737396130);
            csv = csv + StockChart.Symbol + StringTable.DecodeString(-1737396140);
            csv = csv + StockChart.Symbol + StringTable.DecodeString(-1737396118);
            csv = csv + StockChart.Symbol + StringTable.DecodeString(-1737396128);
            csv = csv + StockChart.Symbol + StringTable.DecodeString(-1737396106);
            for (int index = 4; index <= seriesNames.Count - 2; index++)
            {
                csv = csv + separator + seriesNames[index];
            }
            csv += StringTable.DecodeString(-1737397666);
            string security = Context.source.Symbol;
            for (int record = 1; record <= StockChart.RecordCount; record++)
            {
                string date = StockChart.FromJulianDate(StockChart.GetJDate(security + StringTable.DecodeString(-1737398546), record));
                /// <summary>
                /// When the chart title contains this marker, each date is cut at the first
                /// occurrence of the separator string, and only the text before it is kept.
                /// </summary>
                if (GetChartTitle().IndexOf(StringTable.DecodeString(-1737395835)) > 0)
                {
                    date = date.Substring(0, date.IndexOf(StringTable.DecodeString(-1737394451)));
                }
                csv = csv + date + separator;
                csv = csv + Convert.ToString(StockChart.GetValue(security + StringTable.DecodeString(-1737398946), record)) + separator;
                csv = csv + Convert.ToString(StockChart.GetValue(security + StringTable.DecodeString(-1737398958), record)) + separator;
                csv = csv + Convert.ToString(StockChart.GetValue(security + StringTable.DecodeString(-1737398938), record)) + separator;
                csv = csv + Convert.ToString(StockChart.GetValue(security + StringTable.DecodeString(-1737398546), record)) + separator;
                csv += Convert.ToString(StockChart.GetValue(security + StringTable.DecodeString(-1737398917), record));
                for (int index = 4; index <= seriesNames.Count - 2; index++)
                {
                    double value = StockChart.GetValue(seriesNames[index], record);
                    if (value == EmptyValue)
                    {
                        value = 0D;
                    }
                    csv = value != EmptyValue ? csv + separator + Convert.ToString(value) : csv + StringTable.DecodeString(-1737395815);
                }
                csv += StringTable.DecodeString(-1737397666);
            }
            string folder = Application.StartupPath + StringTable.DecodeString(-1737395795);
            string filePath = folder + StockChart.Symbol + StringTable.DecodeString(-1737395780);
            Directory.CreateDirectory(folder);
            // If the old file cannot be deleted, for example because another program has it open,
            // the current Ticks value is added to the name so the export still gets written.
            if (File.Exists(filePath))
            {
                try
                {
                    File.Delete(filePath);
                }
                catch (Exception)
                {
                    filePath = string.Concat(folder, StockChart.Symbol, StringTable.DecodeString(-1737395791), Convert.ToString(DateTime.Now.Ticks), StringTable.DecodeString(-1737395780));
                }
            }
            StreamWriter writer = new StreamWriter(filePath);
            writer.Write(csv);
            writer.Close();
            try
            {
                Process.Start(filePath);
            }
            catch (Exception)
            {
                // No program opens .csv files here; the file stays where it was written.
            }
            this.Cursor = Cursors.Arrow;
            TradingSession.Instance.SetStatusText(string.Empty);
        }
    }

    /// <summary>
    /// Parses the value's text with the current culture. A null value throws when ToString is
    /// called on it.
    /// </summary>
    public bool IsDateValue(object value)
    {
        DateTime date;
        return DateTime.TryParse(value.ToString(), out date);
    }

    /// <summary>
    /// Reads a cell relative to the selection's top-left corner, using 1-based offsets: offsets
    /// (1,1) address the corner itself and (2,1) the cell below it. Any failure, including an empty
    /// cell whose value is null, yields an empty string.
    /// </summary>
    private static string GetCellText(Excel.Worksheet sheet, int row, int column, int rowOffset, int columnOffset)
    {
        string text = string.Empty;
        try
        {
            Excel.Range cell = (Excel.Range)sheet.Cells[row + rowOffset - 1, column + columnOffset - 1];
            text = cell.get_Value(Type.Missing).ToString();
        }
        catch
        {
        }
        return text;
    }

    /// <summary>
    /// Fills the chart from a range the user selects in a running Excel instance. The active
    /// sheet's name becomes the symbol, with one marker string removed from it and the name
    /// shortened at a separator.
    /// </summary>
    public void ImportFromExcel()
    {
        Excel.Application excel;
        try
        {
            excel = (Excel.Application)Marshal.GetActiveObject(StringTable.DecodeString(-1737395767));
        }
        catch (Exception)
        {
            MessageBox.Show(StringTable.DecodeString(-1737395759), StringTable.DecodeString(-1737396207), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        if (excel == null)
        {
            MessageBox.Show(StringTable.DecodeString(-1737395719), StringTable.DecodeString(-1737396207), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
        }
        Excel.Worksheet sheet = (Excel.Worksheet)excel.ActiveSheet;
        if (sheet == null)
        {
            MessageBox.Show(StringTable.DecodeString(-1737395895), StringTable.DecodeString(-1737396207), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
        }
        StockChart.Symbol = sheet.Name;
        StockChart.Symbol = StockChart.Symbol.Replace(StringTable.DecodeString(-1737392478), string.Empty);
        int separatorIndex = StockChart.Symbol.IndexOf(StringTable.DecodeString(-1737395791));
        if (separatorIndex > -1)
        {
            StockChart.Symbol = StockChart.Symbol.Substring(0, separatorIndex - 1);
        }
        excel.Visible = true;
        // The input box result is cast to a Range. Anything else, such as a cancelled box, becomes
        // null and ends the import before the chart is touched.
        Excel.Range selection = excel.InputBox(StringTable.DecodeString(-1737392454), StringTable.DecodeString(-1737396282), Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, 8) as Excel.Range;
        if (selection == null)
        {
            return;
        }
        int firstRow = selection.get_Offset(Type.Missing, Type.Missing).Row;
        int firstColumn = selection.get_Offset(Type.Missing, Type.Missing).Column;
        Excel.Range firstCell = (Excel.Range)sheet.Cells[firstRow, firstColumn];
        string cellText = firstCell.get_Value(Type.Missing).ToString();
        // The range must start with a date and have at least 4 columns. Otherwise the chart is
        // hidden and the import stops.
        if (!this.IsDateValue(cellText))
        {
            ((Control)StockChart).Visible = false;
            MessageBox.Show(StringTable.DecodeString(-1737392550), StringTable.DecodeString(-1737392229), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
        }
        if (selection.Columns.Count < 4)
        {
            ((Control)StockChart).Visible = false;
            MessageBox.Show(StringTable.DecodeString(-1737392221), StringTable.DecodeString(-1737392229), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
        }
        SetChartControlsEnabled(false);
        ((Control)StockChart).Visible = false;
        // The four price series share one panel. A sixth column adds a separate volume panel, and
        // the first panel's lower edge is then pinned at 80% of the control's height.
        StockChart.RemoveAllSeries();
        int panel = StockChart.AddChartPanel();
        StockChart.AddSeries(StockChart.Symbol + StringTable.DecodeString(-1737398946), STOCKCHARTXLib.SeriesType.stCandleChart, panel);
        StockChart.AddSeries(StockChart.Symbol + StringTable.DecodeString(-1737398958), STOCKCHARTXLib.SeriesType.stCandleChart, panel);
        StockChart.AddSeries(StockChart.Symbol + StringTable.DecodeString(-1737398938), STOCKCHARTXLib.SeriesType.stCandleChart, panel);
        StockChart.AddSeries(StockChart.Symbol + StringTable.DecodeString(-1737398546), STOCKCHARTXLib.SeriesType.stCandleChart, panel);
        StockChart.set_SeriesColor(StockChart.Symbol + StringTable.DecodeString(-1737398546), ColorTranslator.ToOle(Color.Green));
        if (selection.Columns.Count == 6)
        {
            panel = StockChart.AddChartPanel();
            StockChart.AddSeries(StockChart.Symbol + StringTable.DecodeString(-1737398917), STOCKCHARTXLib.SeriesType.stVolumeChart, panel);
            StockChart.set_SeriesColor(StockChart.Symbol + StringTable.DecodeString(-1737398917), ColorTranslator.ToOle(Color.Blue));
            StockChart.set_SeriesWeight(StockChart.Symbol + StringTable.DecodeString(-1737398917), 3);
            StockChart.set_PanelY1(1, (int)(((Control)StockChart).Height * 0.8));
        }
        // Each column past the sixth gets its own line-series panel, named with a prefix plus the
        // column number. For example, 8 columns create the series with suffixes 7 and 8; with 5
        // columns the count is -1 and the loop does not run.
        int extraColumns = selection.Columns.Count - 6;
        for (int index = 1; index <= extraColumns; index++)
        {
            int extraPanel = StockChart.AddChartPanel();
            StockChart.AddSeries(StringTable.DecodeString(-1737392140) + (index + 6), STOCKCHARTXLib.SeriesType.stLineChart, extraPanel);
        }
        double julianDate = 0D;
        this.Cursor = Cursors.WaitCursor;
        TradingSession.Instance.SetStatusText(StringTable.DecodeString(-1737392378) + StockChart.Symbol + StringTable.DecodeString(-1737396172));
        Application.DoEvents();
        DateTime firstDate;
        DateTime.TryParse(GetCellText(sheet, firstRow, firstColumn, 1, 1), out firstDate);
        DateTime secondDate;
        DateTime.TryParse(GetCellText(sheet, firstRow, firstColumn, 2, 1), out secondDate);
        int rowCount = selection.get_Offset(Type.Missing, Type.Missing).Rows.Count;
        int columnCount = selection.get_Offset(Type.Missing, Type.Missing).Columns.Count;
        // The reading direction comes from the first two dates. If the second date is later, rows
        // are read top to bottom; otherwise bottom to top. Either way, rows sorted in either
        // direction are appended oldest first. With 3 descending rows, step 0 reads row 3 and step
        // 2 reads row 1.
        bool ascending = secondDate > firstDate;
        for (int step = 0; step < rowCount; step++)
        {
            int row = ascending ? step + 1 : rowCount - step;
            for (int column = 1; column <= columnCount; column++)
            {
                if (column == 1)
                {
                    DateTime date;
                    DateTime.TryParse(GetCellText(sheet, firstRow, firstColumn, row, 1), out date);
                    int hour = date.Hour;
                    int minute = date.Minute;
                    int second = date.Second;
                    // Any time within hour 0 is moved to 12:00:00. A date-only cell, or one such
                    // as 00:30, therefore lands at midday.
                    if (date.Hour == 0)
                    {
                        hour = 12;
                        minute = 0;
                        second = 0;
                    }
                    julianDate = StockChart.ToJulianDate(date.Year, date.Month, date.Day, hour, minute, second);
                }
                else
                {
                    double value;
                    // A cell that cannot be parsed, or is empty, stores 0 for columns 2 to 6. Only
                    // the extra columns turn an empty cell into EmptyValue.
                    double.TryParse(GetCellText(sheet, firstRow, firstColumn, row, column), out value);
                    switch (column)
                    {
                        case 2:
                            StockChart.AppendValue(StockChart.Symbol + StringTable.DecodeString(-1737398946), julianDate, value);
                            break;
                        case 3:
                            StockChart.AppendValue(StockChart.Symbol + StringTable.DecodeString(-1737398958), julianDate, value);
                            break;
                        case 4:
                            StockChart.AppendValue(StockChart.Symbol + StringTable.DecodeString(-1737398938), julianDate, value);
                            break;
                        case 5:
                            StockChart.AppendValue(StockChart.Symbol + StringTable.DecodeString(-1737398546), julianDate, value);
                            break;
                        case 6:
                            StockChart.AppendValue(StockChart.Symbol + StringTable.DecodeString(-1737398917), julianDate, value);
                            break;
                        default:
                            if (string.IsNullOrEmpty(GetCellText(sheet, firstRow, firstColumn, row, column)))
                            {
                                value = EmptyValue;
                            }
                            StockChart.AppendValue(StringTable.DecodeString(-1737392140) + column, julianDate, value);
                            break;
                    }
                }
            }
        }
        TradingSession.Instance.SetStatusText(string.Empty);
        this.Cursor = Cursors.Arrow;
        SetChartControlsEnabled(true);
        StockChart.ThreeDStyle = true;
        StockChart.UpColor = Color.Green;
        StockChart.DownColor = Color.Red;
        StockChart.DisplayTitles = true;
        StockChart.Update();
        if (StockChart.GetMinValue(StockChart.Symbol + StringTable.DecodeString(-1737398938)) < 1D)
        {
            TradingSession.Instance.commandLogScale.Checked = false;
            TradingSession.Instance.commandLogScale.Enabled = false;
        }
        else
        {
            TradingSession.Instance.commandLogScale.Enabled = true;
        }
        ((Control)StockChart).Visible = true;
        // After the import the panel's window is brought forward: it is shown if hidden, sent a
        // system message if iconic, and then made the foreground window.
        if (!ShellLauncher.IsWindowVisible(this.Handle))
        {
            ShellLauncher.ShowWindow(this.Handle, 5);
        }
        if (ShellLauncher.IsIconic(this.Handle))
        {
            ShellLauncher.SendMessage(this.Handle, 274, 61728, IntPtr.Zero);
        }
        ShellLauncher.SetForegroundWindow(this.Handle);
    }

    /// <summary>
    /// Does nothing unless the chart has more than 2 records. A repeated indicator type gets an
    /// ordinal suffix: with one instance already on the chart, the new title is the name plus a
    /// separator plus 2.
    /// </summary>
    public void AddIndicator(string name, int indicatorType)
    {
        if (StockChart.RecordCount > 2)
        {
            string suffix = string.Empty;
            int count = StockChart.GetIndicatorCountByType((STOCKCHARTXLib.Indicator)indicatorType);
            if (count > 0)
            {
                suffix = StringTable.DecodeString(-1737394451) + (count + 1);
            }
            // Overlay indicators go on panel 0 with the prices. Every other indicator gets a new
            // panel of its own.
            int panel = IsOverlayIndicator(name) ? 0 : StockChart.AddChartPanel();
            StockChart.AddIndicatorSeries((STOCKCHARTXLib.Indicator)indicatorType, name + suffix, panel, true);
            StockChart.Update();
        }
    }

    /// <summary>
    /// Exact, case-sensitive comparison against a fixed list of indicator names.
    /// </summary>
    private bool IsOverlayIndicator(string name)
    {
        string[] overlays = {
            StringTable.DecodeString(-1737392363),
            StringTable.DecodeString(-1737392347),
            StringTable.DecodeString(-1737392326),
            StringTable.DecodeString(-1737392309),
            StringTable.DecodeString(-1737392293),
            StringTable.DecodeString(-1737392282),
            StringTable.DecodeString(-1737392270),
            StringTable.DecodeString(-1737392995),
            StringTable.DecodeString(-1737392982),
            StringTable.DecodeString(-1737392966),
            StringTable.DecodeString(-1737392950),
            StringTable.DecodeString(-1737392939)
        };
        return overlays.Any(overlay => overlay == name);
    }

    /// <summary>
    /// Returns the live list, not a copy, so changes made by the caller change this panel's records
    /// too.
    /// </summary>
    public List<IndicatorState> GetIndicatorRecords()
    {
        return indicators;
    }

    /// <summary>
    /// Rebuilds an indicator from a saved record. Parameters are applied by position, with property
    /// number equal to list index plus 1, and the setter is chosen by the boxed type (string, short
    /// or double); values of any other type are skipped.
    /// </summary>
    public void RestoreIndicator(IndicatorState state)
    {
        try
        {
            StockChart.AddIndicatorSeries(state.Indicator, state.Title, state.Panel, false);
            for (int index = 0; index < state.Parameters.Count; index++)
            {
                if (state.Parameters[index] is string)
                {
                    // A placeholder in string parameters is replaced with the current symbol, so
                    // saved settings refer to the symbol now on the chart.
                    StockChart.set_IndPropStr(state.Title, (short)(index + 1), ((string)state.Parameters[index]).Replace(StringTable.DecodeString(-1737392919), StockChart.Symbol));
                }
                else if (state.Parameters[index] is short)
                {
                    StockChart.set_IndPropInt(state.Title, (short)(index + 1), (short)state.Parameters[index]);
                }
                else if (state.Parameters[index] is double)
                {
                    StockChart.set_IndPropDbl(state.Title, (short)(index + 1), (double)state.Parameters[index]);
                }
            }
            // Series colour, style and weight are applied after Update. Any failure in the method
            // is swallowed, which can leave the indicator partly restored.
            StockChart.Update();
            foreach (ResourceInfo series in state.Series)
            {
                StockChart.set_SeriesColor(series.Name, series.Color);
                StockChart.set_SeriesStyle(series.Name, series.Style);
                StockChart.set_SeriesWeight(series.Name, series.Weight);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Removes each series from the chart while iterating over a copy of the list. The records
    /// themselves stay; ResetChart clears them separately.
    /// </summary>
    public void RemoveAllIndicators()
    {
        foreach (IndicatorState state in indicators.ToList<IndicatorState>())
        {
            StockChart.RemoveSeries(state.Title);
        }
    }

    /// <summary>
    /// Keeps the saved record for an indicator in step with the chart control. For a title already
    /// in the list, every stored parameter and series style is re-read from the control, keeping
    /// each parameter's existing type.
    /// </summary>
    private void OnIndicatorInitialized(object sender, AxSTOCKCHARTXLib._DStockChartXEvents_IndicatorInitializedEvent e)
    {
        IndicatorState state = indicators.FirstOrDefault(item => item.Title == e.indicatorID);
        if (state != null)
        {
            for (int index = 0; index < state.Parameters.Count; index++)
            {
                if (state.Parameters[index] is string)
                {
                    state.Parameters[index] = StockChart.get_IndPropStr(e.indicatorID, (short)(index + 1));
                }
                else if (state.Parameters[index] is short)
                {
                    state.Parameters[index] = StockChart.get_IndPropInt(e.indicatorID, (short)(index + 1));
                }
                else if (state.Parameters[index] is double)
                {
                    state.Parameters[index] = StockChart.get_IndPropDbl(e.indicatorID, (short)(index + 1));
                }
            }
            for (int index = 0; index < state.Series.Count; index++)
            {
                state.Series[index].Color = StockChart.get_SeriesColor(state.Series[index].Name);
                state.Series[index].Style = StockChart.get_SeriesStyle(state.Series[index].Name);
                state.Series[index].Weight = StockChart.get_SeriesWeight(state.Series[index].Name);
            }
        }
        else
        {
            // An unseen title creates a new record. Its panel is taken from the panel that holds
            // the series with this name.
            state = new IndicatorState();
            state.Title = e.indicatorID;
            state.Indicator = StockChart.GetIndicatorType(e.indicatorID);
            state.Panel = StockChart.GetPanelBySeriesName(e.indicatorID);
            int parameter = 0;
            foreach (object parameterType in (Array)e.parametersTypes)
            {
                // Type codes 2 to 7 are read as strings; 25 to 30, 32 and 33 as doubles; the other
                // listed codes as shorts. An unlisted code adds no value but still moves the
                // position forward.
                switch ((int)parameterType)
                {
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        state.Parameters.Add(StockChart.get_IndPropStr(e.indicatorID, (short)(parameter + 1)));
                        break;
                    case 0:
                    case 1:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                    case 15:
                    case 16:
                    case 17:
                    case 18:
                    case 19:
                    case 20:
                    case 21:
                    case 22:
                    case 23:
                    case 24:
                    case 31:
                    case 34:
                    case 35:
                        state.Parameters.Add(StockChart.get_IndPropInt(e.indicatorID, (short)(parameter + 1)));
                        break;
                    case 25:
                    case 26:
                    case 27:
                    case 28:
                    case 29:
                    case 30:
                    case 32:
                    case 33:
                        state.Parameters.Add(StockChart.get_IndPropDbl(e.indicatorID, (short)(parameter + 1)));
                        break;
                }
                parameter++;
            }
            foreach (object seriesName in (Array)e.seriesNames)
            {
                ResourceInfo series = new ResourceInfo();
                series.Name = (string)seriesName;
                series.Color = StockChart.get_SeriesColor((string)seriesName);
                series.Style = StockChart.get_SeriesStyle((string)seriesName);
                series.Weight = StockChart.get_SeriesWeight((string)seriesName);
                state.Series.Add(series);
            }
            indicators.Add(state);
        }
    }

    /// <summary>
    /// Keeps the saved panel number in step when the user drags an indicator to another panel.
    /// </summary>
    private void OnSeriesMoved(object sender, AxSTOCKCHARTXLib._DStockChartXEvents_SeriesMovedEvent e)
    {
        IndicatorState state = indicators.FirstOrDefault(item => item.Title == e.name);
        if (state != null)
        {
            state.Panel = e.toPanel;
        }
    }

    /// <summary>
    /// Recreates a line study from a saved record. Errors are swallowed, so a bad record is skipped
    /// without stopping the caller's loop over the others.
    /// </summary>
    public void RestoreDrawing(DrawingSettings drawing)
    {
        try
        {
            StockChart.CreateLineStudy(drawing.Name, drawing.Panel, (int)drawing.DrawType, drawing.X1, drawing.Y1, drawing.X2, drawing.Y2, drawing.Selectable, drawing.Text, drawing.OleColor, drawing.LineStyle, drawing.LineWidth, drawing.Layer);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Removes every recorded drawing from the chart, using a copy of the list. The records
    /// themselves are kept.
    /// </summary>
    public void RemoveAllDrawings()
    {
        foreach (DrawingSettings drawing in drawings.ToList<DrawingSettings>())
        {
            StockChart.RemoveObject(drawing.DrawType, drawing.Name);
        }
    }

    public List<DrawingSettings> GetDrawingRecords()
    {
        return drawings.ToList<DrawingSettings>();
    }

    /// <summary>
    /// For a name already in the list, only the end points are updated, so moving a drawing keeps
    /// its other saved settings. A new name records every property from the event.
    /// </summary>
    private void OnUserDrawingComplete(object sender, AxSTOCKCHARTXLib._DStockChartXEvents_UserDrawingCompleteEvent e)
    {
        DrawingSettings drawing = drawings.FirstOrDefault(item => item.Name == e.name);
        if (drawing != null)
        {
            drawing.X1 = e.x1;
            drawing.Y1 = e.y1;
            drawing.X2 = e.x2;
            drawing.Y2 = e.y2;
        }
        else
        {
            drawing = new DrawingSettings();
            drawing.Name = e.name;
            drawing.Panel = e.panel;
            drawing.DrawType = e.drawingType;
            drawing.X1 = e.x1;
            drawing.Y1 = e.y1;
            drawing.X2 = e.x2;
            drawing.Y2 = e.y2;
            drawing.Selectable = e.selectable;
            drawing.Text = e.text;
            drawing.OleColor = e.color;
            drawing.LineStyle = e.lineStyle;
            drawing.LineWidth = e.lineWidth;
            drawing.Layer = e.zOrder;
            drawings.Add(drawing);
        }
    }

    /// <summary>
    /// Each of the nine periodicity menu items passes its HistoryPeriodicity value to
    /// ChangePeriodicity.
    /// </summary>
    private void OnOneMinuteClick(object sender, CommandEventArgs e)
    {
        this.ChangePeriodicity(HistoryPeriodicity.h1Minute);
    }

    private void OnFiveMinutesClick(object sender, CommandEventArgs e)
    {
        this.ChangePeriodicity(HistoryPeriodicity.h5Minutes);
    }

    private void OnFifteenMinutesClick(object sender, CommandEventArgs e)
    {
        this.ChangePeriodicity(HistoryPeriodicity.h15Minutes);
    }

    private void OnThirtyMinutesClick(object sender, CommandEventArgs e)
    {
        this.ChangePeriodicity(HistoryPeriodicity.h30Minutes);
    }

    private void OnOneHourClick(object sender, CommandEventArgs e)
    {
        this.ChangePeriodicity(HistoryPeriodicity.h1Hour);
    }

    private void OnFourHoursClick(object sender, CommandEventArgs e)
    {
        this.ChangePeriodicity(HistoryPeriodicity.h4Hours);
    }

    private void OnOneDayClick(object sender, CommandEventArgs e)
    {
        this.ChangePeriodicity(HistoryPeriodicity.h1Day);
    }

    private void OnOneWeekClick(object sender, CommandEventArgs e)
    {
        this.ChangePeriodicity(HistoryPeriodicity.h1Week);
    }

    private void OnOneMonthClick(object sender, CommandEventArgs e)
    {
        this.ChangePeriodicity(HistoryPeriodicity.h1Month);
    }

    /// <summary>
    /// Maps the menu choice to a base period and an interval: for example h4Hours becomes Hourly
    /// with interval 4, and h1Week becomes Weekly with interval 1. A value not handled in the
    /// switch keeps the default of 1-minute.
    /// </summary>
    private void ChangePeriodicity(HistoryPeriodicity periodicity)
    {
        PeriodicityRequest request = new PeriodicityRequest();
        request.Owner = this;
        request.Periodicity = M4.DataServer.Periodicity.Minutely;
        request.Interval = 1;
        switch (periodicity)
        {
            case HistoryPeriodicity.h1Minute:
                request.Periodicity = M4.DataServer.Periodicity.Minutely;
                request.Interval = 1;
                break;
            case HistoryPeriodicity.h5Minutes:
                request.Periodicity = M4.DataServer.Periodicity.Minutely;
                request.Interval = 5;
                break;
            case HistoryPeriodicity.h15Minutes:
                request.Periodicity = M4.DataServer.Periodicity.Minutely;
                request.Interval = 15;
                break;
            case HistoryPeriodicity.h30Minutes:
                request.Periodicity = M4.DataServer.Periodicity.Minutely;
                request.Interval = 30;
                break;
            case HistoryPeriodicity.h1Hour:
                request.Periodicity = M4.DataServer.Periodicity.Hourly;
                request.Interval = 1;
                break;
            case HistoryPeriodicity.h4Hours:
                request.Periodicity = M4.DataServer.Periodicity.Hourly;
                request.Interval = 4;
                break;
            case HistoryPeriodicity.h1Day:
                request.Periodicity = M4.DataServer.Periodicity.Daily;
                request.Interval = 1;
                break;
            case HistoryPeriodicity.h1Week:
                request.Periodicity = M4.DataServer.Periodicity.Weekly;
                request.Interval = 1;
                break;
            case HistoryPeriodicity.h1Month:
                request.Periodicity = M4.DataServer.Periodicity.Monthly;
                request.Interval = 1;
                break;
        }
        // The current chart style is read and stored on the request, which is passed with the new
        // bars to the request's OnHistoryReceived.
        request.Style = ChartStyleSettings.ReadFromChart(this);
        // A new subscription is built rather than changing Context. It copies the source and
        // length, so only the period and interval differ from the chart's current request.
        SubscriptionRequest subscription = new SubscriptionRequest();
        subscription.source = Context.source;
        subscription.period = request.Periodicity;
        subscription.interval = request.Interval;
        subscription.length = Context.length;
        dataView.RequestHistory(this, subscription, new Action<MarketDataView.HistoryResult>(request.OnHistoryReceived));
    }

    /// <summary>
    /// Switches all four price series between bar and candle rendering together, and resets the
    /// price style to standard.
    /// </summary>
    private void ApplyBarStyle(bool bars)
    {
        string symbol = StockChart.Symbol;
        StockChart.PriceStyle = STOCKCHARTXLib.PriceStyle.psStandard;
        STOCKCHARTXLib.SeriesType type = bars ? STOCKCHARTXLib.SeriesType.stStockBarChart : STOCKCHARTXLib.SeriesType.stCandleChart;
        StockChart.set_SeriesType(symbol + StringTable.DecodeString(-1737398946), type);
        StockChart.set_SeriesType(symbol + StringTable.DecodeString(-1737398958), type);
        StockChart.set_SeriesType(symbol + StringTable.DecodeString(-1737398938), type);
        StockChart.set_SeriesType(symbol + StringTable.DecodeString(-1737398546), type);
        StockChart.Update();
    }

    /// <summary>
    /// The style name is compared with a list of names. The first two select bars or candles. Four
    /// styles enable the price-style command and open PriceStyleForm for their settings, and four
    /// only set PriceStyle. An unknown name leaves the chart unchanged with the price-style command
    /// disabled.
    /// </summary>
    public void ApplyPriceStyle(string style)
    {
        TradingSession.Instance.commandPriceStyle.Enabled = false;
        if (style == StringTable.DecodeString(-1737392900))
        {
            ApplyBarStyle(true);
        }
        else if (style == StringTable.DecodeString(-1737393140))
        {
            ApplyBarStyle(false);
        }
        else if (style == StringTable.DecodeString(-1737393127))
        {
            StockChart.PriceStyle = STOCKCHARTXLib.PriceStyle.psPointAndFigure;
            TradingSession.Instance.commandPriceStyle.Enabled = true;
            new PriceStyleForm().ShowFor(StockChart, ((Control)TradingSession.Instance.commandPriceStyleCombo.HostedControl).Text);
        }
        else if (style == StringTable.DecodeString(-1737393117))
        {
            StockChart.PriceStyle = STOCKCHARTXLib.PriceStyle.psRenko;
            TradingSession.Instance.commandPriceStyle.Enabled = true;
            new PriceStyleForm().ShowFor(StockChart, ((Control)TradingSession.Instance.commandPriceStyleCombo.HostedControl).Text);
        }
        else if (style == StringTable.DecodeString(-1737393097))
        {
            StockChart.PriceStyle = STOCKCHARTXLib.PriceStyle.psKagi;
            TradingSession.Instance.commandPriceStyle.Enabled = true;
            new PriceStyleForm().ShowFor(StockChart, ((Control)TradingSession.Instance.commandPriceStyleCombo.HostedControl).Text);
        }
        else if (style == StringTable.DecodeString(-1737393076))
        {
            StockChart.PriceStyle = STOCKCHARTXLib.PriceStyle.psThreeLineBreak;
            TradingSession.Instance.commandPriceStyle.Enabled = true;
            new PriceStyleForm().ShowFor(StockChart, ((Control)TradingSession.Instance.commandPriceStyleCombo.HostedControl).Text);
        }
        else if (style == StringTable.DecodeString(-1737393067))
        {
            StockChart.PriceStyle = STOCKCHARTXLib.PriceStyle.psEquiVolume;
        }
        else if (style == StringTable.DecodeString(-1737393052))
        {
            StockChart.PriceStyle = STOCKCHARTXLib.PriceStyle.psEquiVolumeShadow;
        }
        else if (style == StringTable.DecodeString(-1737392756))
        {
            StockChart.PriceStyle = STOCKCHARTXLib.PriceStyle.psCandleVolume;
        }
        else if (style == StringTable.DecodeString(-1737392744))
        {
            StockChart.PriceStyle = STOCKCHARTXLib.PriceStyle.psHeikinAshi;
        }
    }

    /// <summary>
    /// Draws a flat line at the mouse price from record 0 to the last record. The line is
    /// registered for penetration watching against the symbol's series with this suffix. The Ticks
    /// value in the name keeps each line's name distinct.
    /// </summary>
    private void OnAddTrendLineClick(object sender, CommandEventArgs e)
    {
        string name = StringTable.DecodeString(-1737392730) + DateTime.Now.Ticks;
        StockChart.DrawTrendLine((int)StockChart.CurrentPanel, mousePrice, 0, mousePrice, StockChart.RecordCount, name);
        StockChart.AddTrendLineWatch(name, StockChart.Symbol + StringTable.DecodeString(-1737398546));
        StockChart.set_ObjectColor(name, (uint)ColorTranslator.ToOle(StockChart.ChartForeColor));
        StockChart.Update();
    }

    /// <summary>
    /// Both prices are EmptyValue and both ends are the mouse record. The line is placed on the
    /// panel that holds the symbol's series with this suffix.
    /// </summary>
    private void OnAddVerticalLineClick(object sender, CommandEventArgs e)
    {
        string name = StringTable.DecodeString(-1737392710) + DateTime.Now.Ticks;
        StockChart.DrawTrendLine(StockChart.GetPanelBySeriesName(StockChart.Symbol + StringTable.DecodeString(-1737398917)), EmptyValue, mouseRecord, EmptyValue, mouseRecord, name);
        StockChart.set_ObjectColor(name, (uint)ColorTranslator.ToOle(StockChart.ChartForeColor));
    }

    /// <summary>
    /// Enables or disables the shared toolbar commands as one group, and every command is forced on
    /// while the chart is locked. Any exception is swallowed, so a failure part-way leaves the
    /// later commands as they were.
    /// </summary>
    public void SetChartControlsEnabled(bool enabled)
    {
        try
        {
            if (IsChartLocked())
            {
                enabled = true;
            }
            TradingSession.Instance.commandSaveChart.Enabled = enabled;
            ((NCommand)TradingSession.Instance.commandPriceStyleCombo).Enabled = enabled;
            ((NCommand)TradingSession.Instance.commandIndicatorCombo).Enabled = enabled;
            TradingSession.Instance.commandToolZoomIn.Enabled = enabled;
            TradingSession.Instance.commandToolZoomReset.Enabled = enabled;
            TradingSession.Instance.commandToolScrollLeft.Enabled = enabled;
            TradingSession.Instance.commandToolLoadTemplate.Enabled = enabled;
            TradingSession.Instance.commandToolScrollRight.Enabled = enabled;
            TradingSession.Instance.commandToolResetChart.Enabled = enabled;
            TradingSession.Instance.commandImportSource.Enabled = enabled;
            TradingSession.Instance.commandSaveTemplate.Enabled = enabled;
            TradingSession.Instance.commandExportData.Enabled = enabled;
            TradingSession.Instance.commandPrint.Enabled = enabled;
            TradingSession.Instance.commandThreeD.Enabled = enabled;
            TradingSession.Instance.commandLogScale.Enabled = enabled;
            TradingSession.Instance.commandSeparators.Enabled = enabled;
            TradingSession.Instance.commandXGrid.Enabled = enabled;
            TradingSession.Instance.commandYGrid.Enabled = enabled;
            TradingSession.Instance.commandDarvasBoxes.Enabled = enabled;
            TradingSession.Instance.commandColors.Enabled = enabled;
            TradingSession.Instance.commandDrawing.Enabled = enabled;
            TradingSession.Instance.commandZoomIn.Enabled = enabled;
            TradingSession.Instance.commandZoomReset.Enabled = enabled;
            TradingSession.Instance.commandLoadTemplate.Enabled = enabled;
            TradingSession.Instance.commandScrollLeft.Enabled = enabled;
            TradingSession.Instance.commandScrollRight.Enabled = enabled;
            // The price-style settings command is off under the standard price style, which has no
            // settings form in ApplyPriceStyle.
            if (StockChart.PriceStyle == STOCKCHARTXLib.PriceStyle.psStandard)
            {
                TradingSession.Instance.commandPriceStyle.Enabled = false;
            }
            else
            {
                TradingSession.Instance.commandPriceStyle.Enabled = enabled;
            }
            TradingSession.Instance.commandAdvisorList.Enabled = enabled;
            TradingSession.Instance.commandRunAdvisor.Enabled = enabled;
            TradingSession.Instance.commandPickItem.Enabled = enabled;
            TradingSession.Instance.commandChart.Enabled = enabled;
        }
        catch
        {
        }
    }

    private void OnIndicatorDialogClick(object sender, CommandEventArgs e)
    {
        StockChart.ShowIndicatorDialog(StockChart.SelectedKey);
    }

    /// <summary>
    /// The saved record is dropped before the chart object is removed, so a later save no longer
    /// lists the drawing.
    /// </summary>
    private void OnRemoveDrawingClick(object sender, CommandEventArgs e)
    {
        drawings.RemoveAll(drawing => drawing.Name == selectedItemName);
        StockChart.RemoveObject((STOCKCHARTXLib.DrawingType)selectedItemType, selectedItemName);
    }

    private void OnRemoveSeriesClick(object sender, CommandEventArgs e)
    {
        // Every answer except No removes the series. The record is dropped when the clicked name
        // is its title or one of its series, so removing any line of a multi-line indicator
        // forgets the whole indicator.
        DialogResult result = MessageBox.Show(StringTable.DecodeString(-1737392690), StringTable.DecodeString(-1737392679), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        if (result != DialogResult.No)
        {
            indicators.RemoveAll(state => state.Title == selectedItemName || state.Series.Exists(series => series.Name == selectedItemName));
            StockChart.RemoveSeries(selectedItemName);
        }
    }

    /// <summary>
    /// After a Yes answer, removes indicators, drawings, horizontal lines and the two overlay
    /// series, and clears their records so a later save starts empty. The price series stay.
    /// </summary>
    public void ResetChart()
    {
        DialogResult result = MessageBox.Show(StringTable.DecodeString(-1737392662), StringTable.DecodeString(-1737392679), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        if (result == DialogResult.Yes)
        {
            RemoveAllIndicators();
            drawings.Clear();
            indicators.Clear();
            StockChart.ClearDrawings();
            foreach (HorizontalLineRecord line in horizontalLines)
            {
                StockChart.RemoveHorizontalLine(line.PanelIndex, line.Price);
            }
            horizontalLines.Clear();
            StockChart.RemoveSeries(StringTable.DecodeString(-1737394508));
            StockChart.RemoveSeries(StringTable.DecodeString(-1737394494));
        }
    }

    /// <summary>
    /// The chart is not a child of chartLayout, so it is placed over the layout by hand. It is
    /// given the layout's bounds minus the slider's height, which leaves the slider row uncovered.
    /// </summary>
    private void OnChartLayoutResize(object sender, EventArgs e)
    {
        ((Control)StockChart).Left = chartLayout.Left;
        ((Control)StockChart).Top = chartLayout.Top;
        ((Control)StockChart).Width = chartLayout.Width;
        ((Control)StockChart).Height = chartLayout.Height - ((Control)rangeSlider).Height;
    }

    /// <summary>
    /// Lays out the chart area with a 2-pixel margin, and the visible side panel takes its width at
    /// the right edge; the result panel is checked first. For example, a width of 1220 with the
    /// 376-wide result panel gives chartLayout a width of 1220-376-4 = 840. That resize then moves
    /// the chart through OnChartLayoutResize.
    /// </summary>
    private void OnPanelResize(object sender, EventArgs e)
    {
        chartLayout.Top = 2;
        chartLayout.Left = 2;
        chartLayout.Height = this.Height - 4;
        if (resultPanel.Visible)
        {
            tweetPanel.Visible = false;
            resultPanel.Height = this.Height;
            resultPanel.Left = this.Width - resultPanel.Width;
            ((Control)resultTextBox).Height = this.Height - ((Control)resultTextBox).Top;
            chartLayout.Width = this.Width - resultPanel.Width - 4;
        }
        else if (tweetPanel.Visible)
        {
            resultPanel.Visible = false;
            tweetPanel.Height = this.Height;
            tweetPanel.Left = this.Width - tweetPanel.Width;
            tweetListPanel.Height = this.Height - tweetListPanel.Top - tweetFooterPanel.Height - 4;
            chartLayout.Width = this.Width - tweetPanel.Width - 4;
        }
        else
        {
            chartLayout.Width = this.Width - 4;
        }
        // Keeps the sign-in browser over the chart area and centres the PIN panel inside it. A
        // browser 840 wide and a pin panel 306 wide give a left of 420-153 = 267.
        if (authBrowser.Visible)
        {
            authBrowser.Top = chartLayout.Top;
            authBrowser.Left = chartLayout.Left;
            authBrowser.Width = chartLayout.Width;
            authBrowser.Height = chartLayout.Height;
            pinPanel.Left = authBrowser.Width / 2 - pinPanel.Width / 2;
        }
        PositionAdvisorButton();
    }

    /// <summary>
    /// Runs once for each indicator the control reports. It adds the translated name to the toolbar
    /// combo, using image 10 when the lower-cased code contains any of three marker strings and
    /// image 9 otherwise. It also adds a background-menu item whose click handler belongs to a
    /// separate state object, so each item keeps the event of its own indicator.
    /// </summary>
    private void OnEnumIndicator(object sender, AxSTOCKCHARTXLib._DStockChartXEvents_EnumIndicatorEvent e)
    {
        IndicatorEventState state = new IndicatorEventState();
        state.Event = e;
        state.Owner = this;
        TradingSession.Instance.commandIndicatorCombo.Items.Add(Helpers.TranslateCodeToName(state.Event.indicatorName));
        string name = state.Event.indicatorName.ToLower();
        bool isOther = name.IndexOf(StringTable.DecodeString(-1737392881)) == -1 && name.IndexOf(StringTable.DecodeString(-1737392893)) == -1 && name.IndexOf(StringTable.DecodeString(-1737392872)) == -1;
        int lastIndex = ((ListBox.ObjectCollection)TradingSession.Instance.commandIndicatorCombo.Items).Count - 1;
        if (!isOther)
        {
            TradingSession.Instance.commandIndicatorCombo.Items[lastIndex].ImageIndex = 10;
        }
        else
        {
            TradingSession.Instance.commandIndicatorCombo.Items[lastIndex].ImageIndex = 9;
        }
        NCommandProperties properties = new NCommandProperties();
        properties.Text = Helpers.TranslateCodeToName(state.Event.indicatorName);
        NCommand command = new NCommand(properties);
        command.Click += new CommandEventHandler(state.OnCommandClick);
        indicatorsCommand.Commands.Add(command);
    }

    /// <summary>
    /// Blocking wait: sleeps 100 ms and pumps messages until the enumeration events have delivered
    /// SeriesCount names. It returns the shared list itself, which the next enumeration clears.
    /// </summary>
    public List<string> EnumerateSeries()
    {
        seriesNames.Clear();
        StockChart.EnumSeries();
        while (seriesNames.Count < StockChart.SeriesCount)
        {
            System.Threading.Thread.Sleep(100);
            Application.DoEvents();
        }
        return seriesNames;
    }

    private void OnEnumSeries(object sender, AxSTOCKCHARTXLib._DStockChartXEvents_EnumSeriesEvent e)
    {
        seriesNames.Add(e.name);
    }

    /// <summary>
    /// The menu position is the cursor position shifted by the panel's own Left and Top.
    /// </summary>
    private void OnItemRightClick(object sender, AxSTOCKCHARTXLib._DStockChartXEvents_ItemRightClickEvent e)
    {
        Point position = new Point(Cursor.Position.X + this.Left, Cursor.Position.Y + this.Top);
        selectedItemName = e.name;
        selectedItemType = (int)e.drawingType;
        int drawingType = (int)e.drawingType;
        // Type 24 opens the item menu unless the name contains the symbol plus a marker string.
        // Types 0 to 23, except 16, open the drawing menu. Any other type opens no menu.
        if (drawingType == 24)
        {
            if (selectedItemName.IndexOf(StockChart.Symbol + StringTable.DecodeString(-1737392478)) <= -1)
            {
                itemMenuShown = true;
                ItemContextMenu.Show(this, position);
                StockChart.Update();
            }
        }
        else if (drawingType >= 0 && drawingType <= 23 && drawingType != 16)
        {
            itemMenuShown = true;
            DrawingContextMenu.Show(this, position);
        }
    }

    private void OnChartMouseMove(object sender, AxSTOCKCHARTXLib._DStockChartXEvents_MouseMoveEvent e)
    {
        mousePrice = StockChart.GetYValueByPixel(e.y);
        mouseRecord = e.@record;
    }

    /// <summary>
    /// Editing starts on the right-button-down, so live bars are queued while a menu is open.
    /// </summary>
    private void OnRightButtonDown(object sender, EventArgs e)
    {
        itemMenuShown = false;
        IsUserEditing = true;
    }

    /// <summary>
    /// The background menu opens only when no item menu was shown and nothing is selected. The
    /// timer started here later ends the editing state.
    /// </summary>
    private void OnRightButtonUp(object sender, EventArgs e)
    {
        if (!itemMenuShown && StockChart.SelectedKey == string.Empty)
        {
            Point position = new Point
            {
                X = Cursor.Position.X + this.Left,
                Y = Cursor.Position.Y + this.Top
            };
            RightClickMenu.Show(this, position);
            EditEndTimer.Enabled = true;
        }
    }

    private void OnChartClick(object sender, EventArgs e)
    {
        SyncDocumentBackColor();
    }

    public void OnTimeReceived(DateTime time)
    {
    }

    /// <summary>
    /// Without a data view the title is the symbol, interval and period separated by spaces, and
    /// Context must then be non-null.
    /// </summary>
    public string GetChartTitle()
    {
        return dataView != null ? dataView.BuildChartTitle(Context) : StockChart.Symbol + " " + Context.interval + " " + Context.period;
    }

    /// <summary>
    /// Returns false when closing should stop. The question is asked only when the chart has
    /// changed and is visible. Cancel returns false and No returns true. Yes opens the save dialog
    /// and returns true even if that dialog is cancelled. Any exception shows its message and
    /// returns false.
    /// </summary>
    public bool ConfirmSaveChanges()
    {
        try
        {
            if (StockChart.Changed && ((Control)StockChart).Visible)
            {
                string message;
                if (dataView != null)
                {
                    message = StringTable.DecodeString(-1737392836) + GetChartTitle() + StringTable.DecodeString(-1737392848);
                }
                else
                {
                    message = StringTable.DecodeString(-1737392830);
                }
                DialogResult result = MessageBox.Show(message, StringTable.DecodeString(-1737399646), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Cancel)
                {
                    return false;
                }
                if (result == DialogResult.No)
                {
                    return true;
                }
                string path = ShowSaveFileDialog(string.Empty);
                if (path != string.Empty)
                {
                    StockChart.SaveFile(path);
                }
                return true;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, StringTable.DecodeString(-1737396207), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return false;
        }
        return true;
    }

    /// <summary>
    /// The y-scale minimum tick depends on the spread between the highest value of one series and
    /// the lowest value of another. A spread under 1, for example 10.2 to 10.9, gives 0.05; a
    /// larger spread gives 0.25.
    /// </summary>
    private void SetScaleTick()
    {
        double high = StockChart.GetMaxValue(StockChart.Symbol + StringTable.DecodeString(-1737398958));
        double low = StockChart.GetMinValue(StockChart.Symbol + StringTable.DecodeString(-1737398938));
        StockChart.YScaleMinTick = high - low < 1D ? 0.05 : 0.25;
    }

    public void ApplyCandleColors(string scheme)
    {
        StockChart.UpColor = ColorTranslator.FromHtml(StringTable.DecodeString(-1737392795));
        StockChart.DownColor = ColorTranslator.FromHtml(StringTable.DecodeString(-1737392777));
    }

    public string PromptOpenFile()
    {
        return ShowOpenFileDialog(string.Empty);
    }

    /// <summary>
    /// Starts on the desktop and uses the default filter when none is given. A cancelled dialog
    /// returns an empty string, which callers test for.
    /// </summary>
    public string ShowOpenFileDialog(string filter)
    {
        OpenFileDialog dialog = new OpenFileDialog();
        dialog.Filter = string.IsNullOrEmpty(filter) ? StringTable.DecodeString(-1737393527) : filter;
        dialog.Title = StringTable.DecodeString(-1737393493);
        dialog.CheckFileExists = true;
        dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        dialog.ShowDialog();
        return dialog.FileName;
    }

    public string PromptSaveFile()
    {
        return ShowSaveFileDialog(string.Empty);
    }

    /// <summary>
    /// Same setup as the open dialog, but the chosen file does not have to exist yet.
    /// </summary>
    public string ShowSaveFileDialog(string filter)
    {
        SaveFileDialog dialog = new SaveFileDialog();
        dialog.Filter = string.IsNullOrEmpty(filter) ? StringTable.DecodeString(-1737393527) : filter;
        dialog.Title = StringTable.DecodeString(-1737393504);
        dialog.CheckFileExists = false;
        dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        dialog.ShowDialog();
        return dialog.FileName;
    }

    public Color PickColor()
    {
        ColorDialog dialog = new ColorDialog();
        dialog.ShowDialog();
        dialog.Dispose();
        return dialog.Color;
    }

    /// <summary>
    /// The chosen name's last four characters are replaced with the bitmap extension, the chart is
    /// saved there, and it is then converted to a PNG beside it. Names shorter than 4 characters,
    /// including the empty name from a cancelled dialog, stop here.
    /// </summary>
    public void SaveChartImage()
    {
        string bitmapPath = ShowSaveFileDialog(StringTable.DecodeString(-1737393483));
        if (bitmapPath.Length < 4)
        {
            return;
        }
        bitmapPath = bitmapPath.Substring(0, bitmapPath.Length - 4) + StringTable.DecodeString(-1737393442);
        StockChart.SaveChartBitmap(bitmapPath);
        string pngPath = bitmapPath.Substring(0, bitmapPath.Length - 4) + StringTable.DecodeString(-1737393453);
        ConvertToPng(bitmapPath, pngPath);
    }

    /// <summary>
    /// The bitmap is deleted only after the PNG has been saved. Any failure is ignored and leaves
    /// whatever files already exist.
    /// </summary>
    private static void ConvertToPng(string sourcePath, string targetPath)
    {
        try
        {
            Bitmap bitmap = new Bitmap(sourcePath);
            bitmap.Save(targetPath, ImageFormat.Png);
            bitmap.Dispose();
            File.Delete(sourcePath);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Reads records 1 through RecordCount into Bar objects. A record whose date or values throw is
    /// left out instead of failing the whole read.
    /// </summary>
    public Bar[] GetBars()
    {
        List<Bar> bars = new List<Bar>();
        string symbol = StockChart.Symbol;
        int count = StockChart.RecordCount;
        for (int record = 1; record <= count; record++)
        {
            try
            {
                Bar bar = new Bar();
                bar.Date = Convert.ToDateTime(StockChart.FromJulianDate(StockChart.GetJDate(symbol + StringTable.DecodeString(-1737399997), record)));
                bar.Open = StockChart.GetValue(symbol + StringTable.DecodeString(-1737399978), record);
                bar.High = StockChart.GetValue(symbol + StringTable.DecodeString(-1737399958), record);
                bar.Low = StockChart.GetValue(symbol + StringTable.DecodeString(-1737399938), record);
                bar.Close = StockChart.GetValue(symbol + StringTable.DecodeString(-1737399997), record);
                bar.Volume = StockChart.GetValue(symbol + StringTable.DecodeString(-1737399949), record);
                bars.Add(bar);
            }
            catch (Exception)
            {
            }
        }
        return bars.ToArray();
    }

    private double ToJulianDate(DateTime date)
    {
        return StockChart.ToJulianDate(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
    }

    /// <summary>
    /// Loads a whole history with one AddOHLCV call. Periods below Daily get real-time x labels.
    /// </summary>
    private void DisplayBars(IList<Bar> bars, int count)
    {
        List<double> dates = new List<double>();
        List<double> opens = new List<double>();
        List<double> highs = new List<double>();
        List<double> lows = new List<double>();
        List<double> closes = new List<double>();
        List<double> volumes = new List<double>();
        for (int index = 0; index < bars.Count; index++)
        {
            dates.Add(ToJulianDate(bars[index].Date));
            opens.Add(bars[index].Open);
            highs.Add(bars[index].High);
            lows.Add(bars[index].Low);
            closes.Add(bars[index].Close);
            volumes.Add(bars[index].Volume);
        }
        StockChart.AddOHLCV(Context.source.Symbol, dates.ToArray(), opens.ToArray(), highs.ToArray(), lows.ToArray(), closes.ToArray(), volumes.ToArray(), count);
        StockChart.RealTimeXLabels = Context.period < M4.DataServer.Periodicity.Daily;
        SetScaleTick();
        // With more than 100 records, only the last 100 are shown; for example, 250 records start
        // the view at record 150.
        if (StockChart.RecordCount > 100)
        {
            StockChart.FirstVisibleRecord = StockChart.RecordCount - 100;
        }
        UpdateRangeSlider();
        StockChart.Update();
        if (StockChart.GetMinValue(StockChart.Symbol + StringTable.DecodeString(-1737398938)) < 1D)
        {
            TradingSession.Instance.commandLogScale.Checked = false;
            TradingSession.Instance.commandLogScale.Enabled = false;
        }
        else
        {
            TradingSession.Instance.commandLogScale.Enabled = true;
        }
        // Day-change labels are added for every period except Daily and Weekly.
        if (Context.period != M4.DataServer.Periodicity.Daily && Context.period != M4.DataServer.Periodicity.Weekly)
        {
            this.AddDayLabels(bars);
        }
        ((Control)StockChart).Visible = true;
        SetChartControlsEnabled(true);
        StockChart.Update();
    }

    /// <summary>
    /// Requests history again for the current Context, and the state object passes the result to
    /// the callback. Without a data view nothing is requested and the callback never runs.
    /// </summary>
    public void ExecuteWithCallback(Action<bool> callback)
    {
        ProgressCallbackState state = new ProgressCallbackState();
        state.Callback = callback;
        state.Owner = this;
        if (dataView != null)
        {
            dataView.RequestHistory(this, Context, new Action<MarketDataView.HistoryResult>(state.OnHistoryReceived));
        }
    }

    private void LoadHistory()
    {
        if (dataView != null)
        {
            dataView.RequestHistory(this, Context, new Action<MarketDataView.HistoryResult>(this.OnHistoryLoaded));
        }
    }

    /// <summary>
    /// Adds a label at each bar index where the calendar day differs from the bar before it, using
    /// the day number as the text. For example, bars at 23:00 on the 3rd and 00:00 on the 4th put a
    /// label reading 4 at the second bar's index.
    /// </summary>
    private void AddDayLabels(IList<Bar> bars)
    {
        for (int index = 1; index < bars.Count; index++)
        {
            if (bars[index].Date.Day != bars[index - 1].Date.Day)
            {
                StockChart.AddSymbolObject(0, 0D, index, (STOCKCHARTXLib.SymbolType)7, Convert.ToString(bars[index].Date.Day), StringTable.DecodeString(-1737393432));
                StockChart.set_ObjectSelectable((STOCKCHARTXLib.ObjectType)7, Convert.ToString(bars[index].Date.Day), false);
            }
        }
    }

    /// <summary>
    /// Copies the four fields into a new request. The source object is shared with Context, not
    /// copied.
    /// </summary>
    public SubscriptionRequest CloneContext()
    {
        SubscriptionRequest copy = new SubscriptionRequest();
        copy.source = Context.source;
        copy.period = Context.period;
        copy.interval = Context.interval;
        copy.length = Context.length;
        return copy;
    }

    public void SetLastBarTime(string symbol, DateTime time, double price, long volume)
    {
    }

    /// <summary>
    /// Applies one live bar to the chart. The first check drops bars for another period or
    /// interval, bars that arrive after closing started, and every bar while real-time updates are
    /// off.
    /// </summary>
    public void OnBarReceived(string symbol, M4.DataServer.Periodicity periodicity, int interval, Bar bar, bool isNewBar)
    {
        if (!RealtimeEnabled || IsClosing || periodicity != Context.period || interval != Context.interval)
        {
            return;
        }
        // While the user edits, the bar is queued with its new-bar flag and nothing on the chart
        // changes until editing ends.
        if (StockChart.UserEditing || IsUserEditing)
        {
            QueuedBarUpdate update = new QueuedBarUpdate();
            update.Symbol = symbol;
            update.Periodicity = periodicity;
            update.Bar = bar;
            update.IsNewBar = isNewBar;
            pendingBars.Add(update);
            return;
        }
        // The first call made outside editing replays the queue in order before handling its own
        // bar. Each queued bar goes back through this method with isFlushing set, so the nested
        // calls neither start another replay nor redraw per bar. One Update follows the whole
        // replay.
        if (pendingBars.Count > 0)
        {
            lock (pendingBars)
            {
                if (!isFlushing)
                {
                    isFlushing = true;
                    foreach (QueuedBarUpdate update in pendingBars)
                    {
                        OnBarReceived(update.Symbol, update.Periodicity, interval, update.Bar, update.IsNewBar);
                        // If closing starts during the replay, the flag is released and the rest
                        // of the queue is left in place.
                        if (IsClosing)
                        {
                            isFlushing = false;
                            return;
                        }
                    }
                    pendingBars.Clear();
                    isFlushing = false;
                    StockChart.Update();
                }
            }
        }
        string security = Context.source.Symbol;
        double julianDate;
        // A new bar appends one record to each of the five price series. EmptyValue is appended to
        // the overlay series and the line-study series, so every series keeps the same record
        // count.
        if (isNewBar)
        {
            julianDate = ToJulianDate(bar.Date);
            StockChart.AppendValue(security + StringTable.DecodeString(-1737398946), julianDate, bar.Open);
            StockChart.AppendValue(security + StringTable.DecodeString(-1737398958), julianDate, bar.High);
            StockChart.AppendValue(security + StringTable.DecodeString(-1737398938), julianDate, bar.Low);
            StockChart.AppendValue(security + StringTable.DecodeString(-1737398546), julianDate, bar.Close);
            StockChart.AppendValue(security + StringTable.DecodeString(-1737398917), julianDate, bar.Volume);
            foreach (string series in overlaySeries)
            {
                StockChart.AppendValue(series, julianDate, EmptyValue);
            }
            StockChart.AppendValue(StringTable.DecodeString(-1737398589), julianDate, EmptyValue);
        }
        else
        {
            julianDate = StockChart.GetJDate(security + StringTable.DecodeString(-1737398546), StockChart.RecordCount);
            StockChart.EditValue(security + StringTable.DecodeString(-1737398946), julianDate, bar.Open);
            StockChart.EditValue(security + StringTable.DecodeString(-1737398958), julianDate, bar.High);
            StockChart.EditValue(security + StringTable.DecodeString(-1737398938), julianDate, bar.Low);
            StockChart.EditValue(security + StringTable.DecodeString(-1737398546), julianDate, bar.Close);
            StockChart.EditValue(security + StringTable.DecodeString(-1737398917), julianDate, bar.Volume);
            StockChart.EditJDate(StockChart.RecordCount, ToJulianDate(bar.Date));
        }
        if (!isFlushing)
        {
            UpdateRangeSlider();
            StockChart.Update();
        }
        // Every attached advisor's long and short alerts receive the same bar, so their data stays
        // in line with the chart.
        for (int index = 0; index < Advisors.Count; index++)
        {
            UpdateAlert(Advisors[index].LongAlert, bar, isNewBar);
            UpdateAlert(Advisors[index].ShortAlert, bar, isNewBar);
        }
    }

    /// <summary>
    /// Reads the alert's last record by its index. If there is one, a new bar appends a record and
    /// an update rewrites the record at that date. An alert with no readable last record is left
    /// unchanged. Volume is truncated to an int.
    /// </summary>
    private void UpdateAlert(TradeScriptLib.Alert alert, Bar bar, bool isNewBar)
    {
        double date = 0D;
        double open = 0D;
        double high = 0D;
        double low = 0D;
        double close = 0D;
        int volume = 0;
        TradeScriptLib.IAlert source = (TradeScriptLib.IAlert)alert;
        if (source.GetRecordByIndex(source.RecordCount, ref date, ref open, ref high, ref low, ref close, ref volume))
        {
            if (isNewBar)
            {
                source.AppendRecord(ToJulianDate(bar.Date), bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
            }
            else
            {
                source.EditRecord(date, bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
            }
        }
    }

    /// <summary>
    /// Returns zero before the handle exists, so calling this does not force the handle to be
    /// created.
    /// </summary>
    public IntPtr GetWindowHandle()
    {
        return this.IsHandleCreated ? this.Handle : IntPtr.Zero;
    }

    private void OnLeftButtonDown(object sender, EventArgs e)
    {
        IsUserEditing = true;
    }

    private void OnLeftButtonUp(object sender, EventArgs e)
    {
        EditEndTimer.Enabled = true;
    }

    private void OnHideDialog(object sender, EventArgs e)
    {
        IsUserEditing = false;
        dialogOpen = false;
    }

    private void OnShowDialog(object sender, EventArgs e)
    {
        IsUserEditing = true;
        dialogOpen = true;
    }

    /// <summary>
    /// Unlocks a locked chart once its object count differs from the count taken at lock time and
    /// the control is no longer editing. Editing ends and the timer stops only when no dialog is
    /// open; until OnHideDialog runs, the timer keeps ticking.
    /// </summary>
    private void OnEditEndTimerTick(object sender, EventArgs e)
    {
        if (IsChartLocked() && StockChart.GetObjectCount(unchecked((STOCKCHARTXLib.ObjectType)(-1))) != lockedObjectCount && !StockChart.UserEditing)
        {
            this.SetChartLocked(false);
        }
        if (!dialogOpen)
        {
            IsUserEditing = false;
            EditEndTimer.Enabled = false;
        }
    }

    /// <summary>
    /// Finds every document whose client has this panel's control name, gives it the main window's
    /// back colour and counts the visible ones. When more than one is visible, this panel's colour
    /// is set to defaultBackColor.
    /// </summary>
    public void SyncDocumentBackColor()
    {
        int visibleCount = 0;
        NUIDocument[] documents = TradingSession.Instance.dockManager.DocumentManager.Documents;
        foreach (NUIDocument document in documents)
        {
            if (document.Client.Name == StringTable.DecodeString(-1737396035))
            {
                StockChartPanel panel = (StockChartPanel)document.Client;
                panel.BackColor = ((Control)TradingSession.Instance).BackColor;
                if (panel.Visible)
                {
                    visibleCount++;
                }
            }
        }
        if (visibleCount > 1)
        {
            this.BackColor = defaultBackColor;
        }
    }

    /// <summary>
    /// Copies the chart's current display settings into the toolbar checks. Errors are ignored.
    /// </summary>
    public void SyncChartOptionChecks()
    {
        try
        {
            TradingSession.Instance.commandXGrid.Checked = StockChart.XGrid;
            TradingSession.Instance.commandYGrid.Checked = StockChart.YGrid;
            TradingSession.Instance.commandSeparators.Checked = StockChart.HorizontalSeparators;
            TradingSession.Instance.commandThreeD.Checked = StockChart.ThreeDStyle;
            TradingSession.Instance.commandDarvasBoxes.Checked = StockChart.DarvasBoxes;
            TradingSession.Instance.commandLogScale.Checked = StockChart.ScaleType == STOCKCHARTXLib.ScaleType.stSemiLogScale;
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// On each paint, marks the last value of the symbol's series with this suffix, using the value
    /// at RecordCount.
    /// </summary>
    private void OnChartPaint(object sender, AxSTOCKCHARTXLib._DStockChartXEvents_PaintEvent e)
    {
        StockChart.ShowLastTick(StockChart.Symbol + StringTable.DecodeString(-1737398546), StockChart.GetValue(StockChart.Symbol + StringTable.DecodeString(-1737398546), StockChart.RecordCount));
    }

    /// <summary>
    /// Records dates the parser cannot read as DateTime.MinValue. Returns false when nothing was
    /// read, which ImportChartSource reports as an error. The loop stops before RecordCount, so a
    /// chart with a single record returns false.
    /// </summary>
    private bool LoadOhlcvData()
    {
        ohlcvData.Clear();
        for (int record = 1; record < StockChart.RecordCount; record++)
        {
            double julianDate = StockChart.GetJDate(StockChart.Symbol + StringTable.DecodeString(-1737398546), record);
            DateTime date;
            DateTime.TryParse(StockChart.FromJulianDate(julianDate), out date);
            Ohlcv item = new Ohlcv();
            item.Date = date;
            item.Open = StockChart.GetValue(StockChart.Symbol + StringTable.DecodeString(-1737398946), record);
            item.High = StockChart.GetValue(StockChart.Symbol + StringTable.DecodeString(-1737398958), record);
            item.Low = StockChart.GetValue(StockChart.Symbol + StringTable.DecodeString(-1737398938), record);
            item.Close = StockChart.GetValue(StockChart.Symbol + StringTable.DecodeString(-1737398546), record);
            item.Volume = (int)StockChart.GetValue(StockChart.Symbol + StringTable.DecodeString(-1737398917), record);
            ohlcvData.Add(item);
        }
        return ohlcvData.Count > 0;
    }

    /// <summary>
    /// Opens a popup page whose content callback, on the state object, receives the file, caption
    /// and colour. An empty delegate is passed as the completion callback.
    /// </summary>
    private void ShowImportedSource(string filePath, string caption, Color color)
    {
        PriceAnnotationState state = new PriceAnnotationState();
        state.FilePath = filePath;
        state.Caption = caption;
        state.Color = color;
        state.Owner = this;
        PopupOptions options = new PopupOptions();
        options.Alignment = ContentAlignment.BottomLeft;
        options.CanClose = true;
        options.Owner = this;
        options.CanCancel = true;
        PageLoadHelper.LoadPageWithCompletion(options, new Action<PopupContent>(state.ShowContent), () => { });
    }

    /// <summary>
    /// Removes only the first entry equal to the name.
    /// </summary>
    private void RemoveOverlayName(string name)
    {
        for (int index = 0; index <= overlayNames.Count - 1; index++)
        {
            if (overlayNames[index] == name)
            {
                overlayNames.RemoveAt(index);
                break;
            }
        }
    }

    /// <summary>
    /// Replaces any earlier overlay. The old overlay series are removed and the drawings and zoom
    /// are reset. Two line series in the given colour are then added on panel 0 and filled with one
    /// empty value per existing record, so their dates line up with the price series.
    /// </summary>
    private void AddOverlaySeries(string name, Color color)
    {
        foreach (string series in overlaySeries)
        {
            StockChart.RemoveSeries(series);
        }
        StockChart.ClearDrawings();
        StockChart.ResetZoom();
        StockChart.ForcePaint();
        overlayNames.Clear();
        overlaySeries.Clear();
        overlaySeries.Add(StringTable.DecodeString(-1737394508));
        overlaySeries.Add(StringTable.DecodeString(-1737394494));
        overlayNames.Add(name);
        StockChart.AddSeries(StringTable.DecodeString(-1737394508), STOCKCHARTXLib.SeriesType.stLineChart, 0);
        StockChart.AddSeries(StringTable.DecodeString(-1737394494), STOCKCHARTXLib.SeriesType.stLineChart, 0);
        StockChart.set_SeriesColor(StringTable.DecodeString(-1737394508), ColorTranslator.ToOle(color));
        StockChart.set_SeriesColor(StringTable.DecodeString(-1737394494), ColorTranslator.ToOle(color));
        for (int record = 1; record <= StockChart.RecordCount; record++)
        {
            double julianDate = StockChart.GetJDate(StockChart.Symbol + StringTable.DecodeString(-1737398546), record);
            StockChart.AppendValue(StringTable.DecodeString(-1737394508), julianDate, EmptyValue);
            StockChart.AppendValue(StringTable.DecodeString(-1737394494), julianDate, EmptyValue);
        }
        StockChart.Update();
    }

    /// <summary>
    /// Refuses while a scan is running or when the chart holds more than 5000 records. The caption
    /// is the text after the last separator in the path, with one marker string removed.
    /// </summary>
    public void ImportChartSource()
    {
        if (scanRunning)
        {
            MessageBox.Show(StringTable.DecodeString(-1737393418), StringTable.DecodeString(-1737393623), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        else if (StockChart.RecordCount > 5000)
        {
            MessageBox.Show(StringTable.DecodeString(-1737393614), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        else
        {
            LauncherDialog dialog = new LauncherDialog();
            string path = dialog.ShowForSelection();
            if (path != string.Empty)
            {
                string name = path;
                short index = (short)path.LastIndexOf(StringTable.DecodeString(-1737393277));
                name = name.Substring(index + 1).Replace(StringTable.DecodeString(-1737393253), string.Empty);
                if (!LoadOhlcvData())
                {
                    MessageBox.Show(StringTable.DecodeString(-1737393236), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    this.ShowImportedSource(path, name, Color.Blue);
                }
            }
        }
    }

    /// <summary>
    /// The long and short menu handlers differ only in the side passed to ShowOverlayAlert.
    /// </summary>
    private void OnLongAlertClick(object sender, CommandEventArgs e)
    {
        this.ShowOverlayAlert(ProductRecord.Dimensions.Buy);
    }

    private void OnShortAlertClick(object sender, CommandEventArgs e)
    {
        this.ShowOverlayAlert(ProductRecord.Dimensions.Sell);
    }

    private void OnClearMarkersClick(object sender, CommandEventArgs e)
    {
        ClearPenetrationMarkers();
    }

    /// <summary>
    /// Works only under the standard price style. The submit panel is placed about 50 pixels left
    /// of and 20 pixels above the point under the mouse.
    /// </summary>
    private void ShowOverlayAlert(ProductRecord.Dimensions side)
    {
        if (StockChart.PriceStyle != STOCKCHARTXLib.PriceStyle.psStandard)
        {
            MessageBox.Show(StringTable.DecodeString(-1737393196), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        else
        {
            OverlayAlertState state = new OverlayAlertState();
            state.Owner = this;
            state.Price = mousePrice;
            state.Panel = dataView.CreateSubmitDialog();
            if (state.Panel != null)
            {
                state.Panel.OnDataReceived(Context.source, side);
                state.Panel.Left = StockChart.GetXPixel(mouseRecord - StockChart.FirstVisibleRecord) - 50;
                state.Panel.Top = StockChart.GetYPixel(0, mousePrice) - 20;
                // The panel is pulled back inside chartLayout's right and bottom edges. If the
                // layout ends at x = 840, a 300-wide panel computed at left 700 moves to 540.
                if (state.Panel.Left + state.Panel.Width > chartLayout.Left + chartLayout.Width)
                {
                    state.Panel.Left = chartLayout.Left + chartLayout.Width - state.Panel.Width;
                }
                if (state.Panel.Top + state.Panel.Height > chartLayout.Top + chartLayout.Height)
                {
                    state.Panel.Top = chartLayout.Top + chartLayout.Height - state.Panel.Height;
                }
                this.Controls.Add(state.Panel);
                state.Panel.Visible = true;
                state.Panel.BringToFront();
                // The state object gets the selected record and the close notice from the panel
                // through these two handlers.
                state.Panel.AddActionHandler(new Action<ProductRecord>(state.OnRecordSelected));
                state.Panel.AddActionHandler(new Action(state.OnClosed));
            }
        }
    }

    /// <summary>
    /// Asks first. On OK, removes each record's trend line and label, and removes the marker name
    /// under two drawing types, then empties the list.
    /// </summary>
    public void ClearPenetrationMarkers()
    {
        if (MessageBox.Show(StringTable.DecodeString(-1737393365), StringTable.DecodeString(-1737394043), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
        {
            foreach (PenetrationRecord record in penetrations)
            {
                StockChart.RemoveObject((STOCKCHARTXLib.DrawingType)2, record.TrendLineName);
                StockChart.RemoveObject((STOCKCHARTXLib.DrawingType)23, record.LabelName);
                StockChart.RemoveObject((STOCKCHARTXLib.DrawingType)17, record.MarkerName);
                StockChart.RemoveObject((STOCKCHARTXLib.DrawingType)18, record.MarkerName);
            }
            penetrations.Clear();
        }
    }

    /// <summary>
    /// Responds only when the symbol's series with this suffix crosses a watched line that has not
    /// been triggered yet, so each line reports once.
    /// </summary>
    private void OnTrendLinePenetration(object sender, AxSTOCKCHARTXLib._DStockChartXEvents_TrendLinePenetrationEvent e)
    {
        int index = -1;
        for (int i = 0; i <= penetrations.Count - 1; i++)
        {
            if (penetrations[i].TrendLineName == e.trendLineName)
            {
                index = i;
                break;
            }
        }
        if (e.seriesName == StockChart.Symbol + StringTable.DecodeString(-1737398546) && index != -1 && !penetrations[index].IsTriggered)
        {
            PenetrationRecord record = penetrations[index];
            record.IsTriggered = true;
            // Pixel coordinates for the replacement text come from the record's bar index,
            // relative to the first visible record, and from the signal price.
            int pixelX = StockChart.GetXPixel(record.BarIndex - StockChart.FirstVisibleRecord);
            int pixelY = StockChart.GetYPixel(0, record.Signal.Price);
            bool isLong = record.Signal.Side == ProductRecord.Dimensions.Buy;
            // The marker name is a side prefix plus the record's 1-based position in the list, for
            // example the prefix plus 3 for the third record.
            string markerName = (isLong ? StringTable.DecodeString(-1737394232) : StringTable.DecodeString(-1737394246)) + (index + 1).ToString();
            StockChart.AddSymbolObject(0, record.Signal.Price, StockChart.RecordCount, (STOCKCHARTXLib.SymbolType)1, markerName, (isLong ? StringTable.DecodeString(-1737394014) : StringTable.DecodeString(-1737394027)) + record.Signal.Price);
            StockChart.set_ObjectSelectable(isLong ? (STOCKCHARTXLib.ObjectType)1 : (STOCKCHARTXLib.ObjectType)2, markerName, false);
            record.MarkerName = markerName;
            StockChart.RemoveObject((STOCKCHARTXLib.DrawingType)23, record.LabelName);
            string text;
            if (!isLong)
            {
                // On the short side the text includes the quantity and the price rounded to 4
                // places, so 12.345678 is shown as 12.3457.
                text = string.Concat(StringTable.DecodeString(-1737394217), record.Signal.Quantity, StringTable.DecodeString(-1737394000), Math.Round(record.Signal.Price, 4));
            }
            else
            {
                text = StringTable.DecodeString(-1737394232);
            }
            StockChart.AddStaticText(0, text, StringTable.DecodeString(-1737394232) + (index + 1) + StringTable.DecodeString(-1737394678), (uint)ColorTranslator.ToOle(Color.Green), false, pixelX, pixelY);
        }
    }

    /// <summary>
    /// Places the button 4 pixels from the top, 5 pixels left of the chart's right drawing space.
    /// With a width of 1220, a spacing of 60 and the 57-wide button, its left is 1098. Errors are
    /// ignored.
    /// </summary>
    private void PositionAdvisorButton()
    {
        try
        {
            advisorButton.Top = 4;
            advisorButton.Left = this.Width - StockChart.RightDrawingSpacePixels - advisorButton.Width - 5;
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Removes the slot found by the advisor's name, and hides the button once no slots remain.
    /// </summary>
    public void RemoveAdvisor(ExpertAdvisor advisor)
    {
        AdvisorSlot slot = FindAdvisor(advisor.Name);
        if (slot != null)
        {
            Advisors.Remove(slot);
            advisorButton.Visible = Advisors.Count > 0;
        }
    }

    /// <summary>
    /// Limits entry alerts for each advisor: a popup and a sound appear only when 5 seconds have
    /// passed since the last one shown, or when none has been shown yet. Alerts at t=0 s and t=3 s
    /// give one popup, and a third at t=6 s gives another.
    /// </summary>
    private void OnEntryAlert(string alertName, string advisorName)
    {
        if (!IsClosing)
        {
            AdvisorSlot slot = FindAdvisor(advisorName);
            if (slot == null)
            {
                return;
            }
            if (DateTime.Now.Subtract(slot.LastEntryTime).TotalSeconds >= 5 || slot.LastEntryTime == DateTime.MinValue)
            {
                slot.LastEntryTime = DateTime.Now;
                ShowAdvisorPopup(slot.Advisor.Name, slot.Advisor.GetSignalMessage(ExpertAdvisor.OrderSide.Buy));
                try
                {
                    ShellLauncher.PlaySound(Application.StartupPath + StringTable.DecodeString(-1737393957), 0, 131073);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// Works like OnEntryAlert but with its own timestamp, so entry and exit alerts are limited
    /// independently.
    /// </summary>
    private void OnExitAlert(string alertName, string advisorName)
    {
        if (!IsClosing)
        {
            AdvisorSlot slot = FindAdvisor(advisorName);
            if (slot == null)
            {
                return;
            }
            if (DateTime.Now.Subtract(slot.LastExitTime).TotalSeconds >= 5 || slot.LastExitTime == DateTime.MinValue)
            {
                slot.LastExitTime = DateTime.Now;
                ShowAdvisorPopup(slot.Advisor.Name, slot.Advisor.GetSignalMessage(ExpertAdvisor.OrderSide.Sell));
                try
                {
                    ShellLauncher.PlaySound(Application.StartupPath + StringTable.DecodeString(-1737393930), 0, 131073);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// Writes the advisor's name and the message to the data view's status log as a warning.
    /// </summary>
    private void OnAdvisorError(string alertName, string advisorName, string message)
    {
        dataView.statusLog.Log(StringTable.DecodeString(-1737394160) + advisorName + StringTable.DecodeString(-1737394136) + message, Logging.LogSeverity.Warning);
    }

    /// <summary>
    /// Returns the first slot whose advisor name matches exactly, or null when none does.
    /// </summary>
    public AdvisorSlot FindAdvisor(string name)
    {
        return Advisors.Find(slot => slot.Advisor.Name == name);
    }

    public bool HasAdvisor(string name)
    {
        return FindAdvisor(name) != null;
    }

    public void ClearAdvisors()
    {
        Advisors.Clear();
        advisorButton.Visible = false;
    }

    /// <summary>
    /// Opens the advisor list for this chart as a modal dialog owned by the main window.
    /// </summary>
    private void OnAdvisorButtonClick(object sender, EventArgs e)
    {
        ExpertAdvisorListForm form = new ExpertAdvisorListForm(TradingSession.Instance.Advisors, this);
        form.ShowDialog((IWin32Window)TradingSession.Instance);
    }

    /// <summary>
    /// Builds a shaped notification and does nothing once closing has started. The embedded bitmap
    /// is copied into a new Bitmap before the stream is closed, and magenta pixels become
    /// transparent. Auto-hide is off and the visible span is 120000 ms.
    /// </summary>
    internal void ShowAdvisorPopup(string title, string message)
    {
        if (!IsClosing)
        {
            NPopupNotify popup = new NPopupNotify();
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            executingAssembly.GetManifestResourceNames();
            Stream stream = this.GetType().Assembly.GetManifestResourceStream(StringTable.DecodeString(-1737394084));
            Bitmap shape = new Bitmap(new Bitmap(stream));
            stream.Close();
            popup.Shape = shape;
            popup.PredefinedStyle = (PredefinedPopupStyle)3;
            popup.ShapeTransparentColor = Color.Magenta;
            popup.Caption.ButtonSize = new NSize(17, 17);
            // Caption, movable area and content bounds are laid out for a shape 366 pixels wide,
            // with the close button placed near its right edge.
            popup.Caption.ButtonsMargins = new NPadding(347, 2, 18, 363);
            popup.CaptionBounds = new Rectangle(0, 0, 366, 20);
            popup.MoveableBounds = new Rectangle(0, 0, 366, 20);
            popup.ContentBounds = new Rectangle(5, 24, 361, 150);
            NImageAndTextItem content = popup.Content;
            content.Text = string.Concat(new object[] {
                StringTable.DecodeString(-1737394059), title,
                StringTable.DecodeString(-1737393758), Context.source.Symbol,
                StringTable.DecodeString(-1737393741), DateTime.Now,
                StringTable.DecodeString(-1737393720), message });
            NUIItemImageSet closeButtonImages = popup.CloseButtonImageSet;
            closeButtonImages.NormalImage = popupImages.Images[0];
            closeButtonImages.HotImage = popupImages.Images[1];
            closeButtonImages.PressedImage = popupImages.Images[2];
            PopupAnimation animation = (PopupAnimation)0;
            animation |= (PopupAnimation)2;
            animation |= (PopupAnimation)1;
            popup.AutoHide = false;
            popup.VisibleSpan = 120000;
            popup.Opacity = 255;
            popup.Animation = animation;
            popup.AnimationDirection = (PopupAnimationDirection)0;
            popup.VisibleOnMouseOver = true;
            popup.FullOpacityOnMouseOver = true;
            popup.AnimationInterval = 10;
            popup.AnimationSteps = 20;
            popup.Palette.Copy(NUIManager.Palette);
            popup.Show();
        }
    }

    public void StartAdvisorRun()
    {
        StartAdvisor(true);
    }

    /// <summary>
    /// With showList true, a fresh tracker is handed to the advisor picker, which is shown through
    /// asyncOperation. With showList false, the tracker reuses the previous run's advisors. The
    /// analysis itself runs inside a popup page through RunAdvisors.
    /// </summary>
    public void StartAdvisor(bool showList)
    {
        if (isAnalyzing)
        {
            MessageBox.Show(StringTable.DecodeString(-1737393712), StringTable.DecodeString(-1737393893), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        else
        {
            alertTracker = new AlertTracker();
            if (showList)
            {
                advisorListForm = new ExpertAdvisorListForm(TradingSession.Instance.Advisors);
                advisorListForm.SetSelectionState(alertTracker);
                AsyncOperationExtensions.SendAction(asyncOperation, new Action(ShowAdvisorList));
            }
            else
            {
                alertTracker.Advisors = selectedAdvisors;
            }
            PopupOptions options = new PopupOptions();
            options.Alignment = ContentAlignment.BottomLeft;
            options.CanClose = true;
            options.Owner = this;
            options.CanCancel = true;
            PageLoadHelper.LoadPageAsync(options, new Action<PopupContent>(this.RunAdvisors), () => { });
            // The advisors are read back from the tracker, so a later refresh repeats the same
            // choice.
            selectedAdvisors = alertTracker.Advisors;
            hasResults = true;
        }
    }

    /// <summary>
    /// Clears the previous text and resets the gauge to 0 before rerunning with the same advisors.
    /// </summary>
    private void OnRefreshResultClick(object sender, EventArgs e)
    {
        if (hasResults)
        {
            ((Control)resultTextBox).Text = StringTable.DecodeString(-1737393883);
            resultGauge.Value = 0f;
            StartAdvisor(false);
        }
    }

    /// <summary>
    /// Hides the result panel and gives the chart the full width again.
    /// </summary>
    private void OnCloseResultClick(object sender, EventArgs e)
    {
        resultPanel.Visible = false;
        ((Control)closeResultButton).Visible = false;
        ((Control)refreshResultButton).Visible = false;
        resultGauge.Visible = false;
        chartLayout.Width = this.Width - 4;
    }

    /// <summary>
    /// Shows the tweet panel at the right edge. With a saved token it loads the display name and
    /// timeline.
    /// </summary>
    public void ShowTweetPanel()
    {
        Application.DoEvents();
        tweetTradesCheckBox.Checked = M4.Properties.Settings.Default.TweetTrades == StringTable.DecodeString(-1737393868);
        tweetPanel.Height = this.Height;
        tweetPanel.Left = this.Width - tweetPanel.Width;
        chartLayout.Width = this.Width - tweetPanel.Width - 4;
        tweetListPanel.Height = this.Height - tweetListPanel.Top - tweetFooterPanel.Height - 4;
        tweetFooterPanel.Top = this.Height - tweetFooterPanel.Height - 4;
        tweetPanel.Visible = true;
        if (!string.IsNullOrEmpty(M4.Properties.Settings.Default.oauth_token))
        {
            RefreshDisplayName();
            RefreshTimeline();
            authBrowser.Visible = false;
            pinPanel.Visible = false;
            ((Control)StockChart).Visible = true;
        }
        else
        {
            // Without a token it starts sign-in. The request token is taken from the authorization
            // link's query string, and a page containing the link is shown over the chart area.
            // Refresh and post stay disabled until a PIN is accepted.
            TwitterClient client = new TwitterClient();
            Uri authorizeUri = new Uri(client.GetAuthorizationLink());
            requestToken = HttpUtility.ParseQueryString(authorizeUri.Query)[StringTable.DecodeString(-1737393844)];
            authBrowser.DocumentText = StringTable.DecodeString(-1737393830) + authorizeUri.ToString() + StringTable.DecodeString(-1737406597);
            ((Control)TweetRefreshButton).Enabled = false;
            ((Control)TweetPostButton).Enabled = false;
            authBrowser.Top = chartLayout.Top;
            authBrowser.Left = chartLayout.Left;
            authBrowser.Width = chartLayout.Width;
            authBrowser.Height = chartLayout.Height;
            authBrowser.Visible = true;
            ((Control)StockChart).Visible = false;
        }
    }

    /// <summary>
    /// Takes the display name from the raw response as the text between two markers. Reading starts
    /// 13 characters past where the first marker begins and stops at the next second marker. A
    /// marker found at position 0 counts as not found, and a failed request leaves the stored name
    /// as it was.
    /// </summary>
    private void RefreshDisplayName()
    {
        TwitterClient client = new TwitterClient();
        client.SetToken(M4.Properties.Settings.Default.oauth_token);
        client.SetTokenSecret(M4.Properties.Settings.Default.oauth_secret);
        string url = StringTable.DecodeString(-1737407477);
        string response = string.Empty;
        try
        {
            response = client.SendRequest(TwitterClient.HttpMethod.GET, url, string.Empty);
        }
        catch (Exception)
        {
            return;
        }
        int index = response.IndexOf(StringTable.DecodeString(-1737407437));
        if (index > 0)
        {
            response = response.Substring(index + 13);
            index = response.IndexOf(StringTable.DecodeString(-1737407393));
            if (index > 0)
            {
                M4.Properties.Settings.Default.display_name = response.Substring(0, index).Trim();
                M4.Properties.Settings.Default.Save();
            }
        }
    }

    /// <summary>
    /// Returns null when there is no token, and raises the count to at least 1. The response is
    /// parsed as XML with the resolver set to null, so no external resources are fetched. Network
    /// and parse errors go up to the caller.
    /// </summary>
    private XmlDocument LoadTimeline(string userName, int count)
    {
        if (string.IsNullOrEmpty(M4.Properties.Settings.Default.oauth_token))
        {
            return null;
        }
        if (count < 1)
        {
            count = 1;
        }
        TwitterClient client = new TwitterClient();
        client.SetToken(M4.Properties.Settings.Default.oauth_token);
        client.SetTokenSecret(M4.Properties.Settings.Default.oauth_secret);
        string url = StringTable.DecodeString(-1737407382) + count.ToString() + StringTable.DecodeString(-1737407057) + userName;
        string response = client.SendRequest(TwitterClient.HttpMethod.GET, url, string.Empty);
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        document.LoadXml(response);
        return document;
    }

    private void OnTweetCloseClick(object sender, EventArgs e)
    {
        tweetPanel.Visible = false;
        ((Control)StockChart).Width = this.Width - 4;
        if (authBrowser.Visible)
        {
            authBrowser.Top = chartLayout.Top;
            authBrowser.Left = chartLayout.Left;
            authBrowser.Width = chartLayout.Width;
            authBrowser.Height = chartLayout.Height;
            pinPanel.Left = authBrowser.Width / 2 - pinPanel.Width / 2;
        }
    }

    private void OnTweetRefreshClick(object sender, EventArgs e)
    {
        RefreshTimeline();
    }

    /// <summary>
    /// Runs after every page load in the sign-in browser. The lower-cased page is searched for the
    /// first marker, and the text from 13 characters past it up to one character before the second
    /// marker becomes the PIN. The PIN box is filled and the PIN panel shown.
    /// </summary>
    private void OnAuthDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
    {
        string html = authBrowser.Document.Body.OuterHtml.ToLower();
        int index = html.IndexOf(StringTable.DecodeString(-1737407045));
        if (index > 0)
        {
            html = html.Substring(index + 13);
            index = html.IndexOf(StringTable.DecodeString(-1737407032));
            if (index > 0)
            {
                pinTextBox.Text = html.Substring(0, index - 1).Trim();
                pinArrow.Visible = true;
                pinPanel.Visible = true;
            }
        }
    }

    /// <summary>
    /// Exchanges the request token and the entered PIN for an access token. A non-empty secret
    /// means success: token and secret are saved to settings and the timeline loads. The browser
    /// and PIN panel close either way.
    /// </summary>
    private void OnPinSubmitClick(object sender, EventArgs e)
    {
        if (pinTextBox.Text.Trim().Length >= 1)
        {
            TwitterClient client = new TwitterClient();
            client.SetToken(requestToken);
            try
            {
                client.GetAccessToken(requestToken, pinTextBox.Text.Trim());
            }
            catch (Exception)
            {
                MessageBox.Show(StringTable.DecodeString(-1737407013), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (client.GetTokenSecret().Length > 0)
            {
                M4.Properties.Settings.Default.oauth_token = client.GetToken();
                M4.Properties.Settings.Default.oauth_secret = client.GetTokenSecret();
                M4.Properties.Settings.Default.Save();
                RefreshDisplayName();
                RefreshTimeline();
                pinPanel.Visible = false;
            }
            authBrowser.Visible = false;
            pinPanel.Visible = false;
            ((Control)StockChart).Visible = true;
            ((Control)TweetRefreshButton).Enabled = true;
            ((Control)TweetPostButton).Enabled = true;
        }
    }

    /// <summary>
    /// Reloads the display name, then requests that user's 20 latest statuses. The first node
    /// supplies the user name and picture, and each node adds one entry to the list. If loading
    /// fails, posting is disabled and the refresh button hidden.
    /// </summary>
    private void RefreshTimeline()
    {
        RefreshDisplayName();
        Application.DoEvents();
        ((Control)TweetPostButton).Enabled = true;
        ((Control)TweetRefreshButton).Visible = true;
        XmlDocument timeline;
        try
        {
            timeline = LoadTimeline(M4.Properties.Settings.Default.display_name, 20);
        }
        catch (Exception)
        {
            MessageBox.Show(StringTable.DecodeString(-1737406977), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            ((Control)TweetPostButton).Enabled = false;
            ((Control)TweetRefreshButton).Visible = false;
            return;
        }
        string text = string.Empty;
        string date = string.Empty;
        string userName = string.Empty;
        string imageUrl = string.Empty;
        bool isFirst = true;
        tweetListPanel.Controls.Clear();
        if (timeline == null)
        {
            return;
        }
        if (timeline.SelectNodes(StringTable.DecodeString(-1737407228)) == null)
        {
            return;
        }
        foreach (XmlNode node in timeline.SelectNodes(StringTable.DecodeString(-1737407228)))
        {
            if (isFirst)
            {
                userName = node.SelectNodes(StringTable.DecodeString(-1737407186)).Item(0).InnerText;
                imageUrl = node.SelectNodes(StringTable.DecodeString(-1737407165)).Item(0).InnerText;
                isFirst = false;
                tweetUserPicture.LoadAsync(imageUrl);
                tweetUserLabel.Text = userName + StringTable.DecodeString(-1737407130);
            }
            text = node.SelectNodes(StringTable.DecodeString(-1737407118)).Item(0).InnerText;
            date = node.SelectNodes(StringTable.DecodeString(-1737407871)).Item(0).InnerText;
            tweetListPanel.Controls.Add(new InfoPanel(text, date));
        }
        ((Control)TweetPostButton).Enabled = true;
    }

    /// <summary>
    /// Shows the characters left out of 140; for example, 25 typed characters show 115.
    /// </summary>
    private void OnTweetTextChanged(object sender, EventArgs e)
    {
        tweetCounterLabel.Text = (140 - tweetTextBox.Text.Length).ToString();
    }

    /// <summary>
    /// Stores the checkbox state as one of two setting strings. Nothing here saves the settings.
    /// </summary>
    private void OnTweetTradesChanged(object sender, EventArgs e)
    {
        M4.Properties.Settings.Default.TweetTrades = tweetTradesCheckBox.Checked ? StringTable.DecodeString(-1737393868) : StringTable.DecodeString(-1737407850);
    }

    private void OnTweetPostClick(object sender, EventArgs e)
    {
        TradingSession.Instance.PostTweet(tweetTextBox.Text);
        RefreshTimeline();
    }

    private void OnBlinkTimerTick(object sender, EventArgs e)
    {
        pinArrow.Visible = !pinArrow.Visible;
    }

    /// <summary>
    /// Detaches the slider handlers while Minimum and Maximum change, so that changing the bounds
    /// does not move the chart. The bounds become 1 to RecordCount. Range is set after the handlers
    /// are back, so ApplySliderRange runs, but it changes nothing when the range already matches
    /// the chart.
    /// </summary>
    private void UpdateRangeSlider()
    {
        ((NRangeSlider)rangeSlider).RangeChanged -= new RangeSliderEventHandler(OnRangeChanged);
        ((NRangeSlider)rangeSlider).ValueChanged -= new RangeSliderEventHandler(OnRangeValueChanged);
        ((NRangeSlider)rangeSlider).Minimum = 1D;
        ((NRangeSlider)rangeSlider).Maximum = StockChart.RecordCount;
        ((NRangeSlider)rangeSlider).RangeChanged += new RangeSliderEventHandler(OnRangeChanged);
        ((NRangeSlider)rangeSlider).ValueChanged += new RangeSliderEventHandler(OnRangeValueChanged);
        ((NRangeSlider)rangeSlider).Range = new NRange1DD(StockChart.FirstVisibleRecord, StockChart.LastVisibleRecord);
        ((Control)rangeSlider).Refresh();
    }

    private void OnRangeChanged(object sender, RangeSliderEventArgs e)
    {
        ApplySliderRange();
    }

    private void OnRangeValueChanged(object sender, RangeSliderEventArgs e)
    {
        ApplySliderRange();
    }

    /// <summary>
    /// Rounds the slider's ends to record numbers; for example, 120.4 to 219.6 becomes 120 to 220.
    /// They are applied only when they differ from the chart. The chart's zoom and scroll handlers
    /// are detached meanwhile, so the chart does not push the change back into the slider.
    /// </summary>
    private void ApplySliderRange()
    {
        int first = (int)Math.Round(((NRangeSlider)rangeSlider).Range.Begin);
        int last = (int)Math.Round(((NRangeSlider)rangeSlider).Range.End);
        if (first != StockChart.FirstVisibleRecord || last != StockChart.LastVisibleRecord)
        {
            StockChart.Zoom -= new EventHandler(OnChartZoom);
            StockChart.Scroll -= new EventHandler(OnChartScroll);
            StockChart.FirstVisibleRecord = first;
            StockChart.LastVisibleRecord = last;
            StockChart.ForcePaint();
            ((Control)rangeSlider).Refresh();
            StockChart.Zoom += new EventHandler(OnChartZoom);
            StockChart.Scroll += new EventHandler(OnChartScroll);
        }
    }

    private void OnChartZoom(object sender, EventArgs e)
    {
        UpdateRangeSlider();
    }

    private void OnChartScroll(object sender, EventArgs e)
    {
        UpdateRangeSlider();
    }

    /// <summary>
    /// Keeps the visible count: with 100 records visible, it shows records 1 through 101.
    /// </summary>
    private void OnScrollToStartClick(object sender, CommandEventArgs e)
    {
        int visibleCount = StockChart.VisibleRecordCount;
        StockChart.FirstVisibleRecord = 1;
        StockChart.LastVisibleRecord = visibleCount + 1;
        UpdateRangeSlider();
        StockChart.Update();
    }

    /// <summary>
    /// Ends the view at the last record and clamps the start to 1. With 500 records and 100 visible
    /// it shows 400 to 500; with 60 records it shows 1 to 60.
    /// </summary>
    private void OnScrollToEndClick(object sender, CommandEventArgs e)
    {
        int visibleCount = StockChart.VisibleRecordCount;
        StockChart.LastVisibleRecord = StockChart.RecordCount;
        StockChart.FirstVisibleRecord = StockChart.RecordCount - visibleCount <= 0 ? 1 : StockChart.RecordCount - visibleCount;
        UpdateRangeSlider();
        StockChart.Update();
    }

    /// <summary>
    /// Ignores failed requests and histories of fewer than 2 bars. Otherwise BeginInvoke queues
    /// LoadBars onto the control's own thread.
    /// </summary>
    private void OnHistoryLoaded(MarketDataView.HistoryResult result)
    {
        if (!result.Failed)
        {
            HistoryLoadState state = new HistoryLoadState();
            state.Owner = this;
            state.Bars = result.Bars;
            if (state.Bars.Count >= 2)
            {
                this.BeginInvoke(new Action(state.LoadBars));
            }
        }
    }

    private void ShowAdvisorList()
    {
        advisorListForm.ShowDialog((IWin32Window)TradingSession.Instance);
    }

    /// <summary>
    /// Runs the analysis inside the popup page. The first progress event sets the bar's range to
    /// the reported maximum. Each event updates the progress and copies the page's cancel state
    /// into the tracker's cancel flag.
    /// </summary>
    private void RunAdvisors(PopupContent content)
    {
        try
        {
            bool isFirstProgress = true;
            AlertTracker.AlertSummary summary = null;
            alertTracker.progress += (object sender, int maximum, int value, ref bool cancel) =>
            {
                if (isFirstProgress)
                {
                    isFirstProgress = false;
                    content.SetRange(0, maximum);
                }
                content.SetProgress(value);
                cancel = content.IsCancelled();
            };
            content.SetCaption(StringTable.DecodeString(-1737407826));
            content.SetMessage(StringTable.DecodeString(-1737407817));
            content.SetRange(0, alertTracker.GetRecordCount());
            // After Analyze returns, each control change is sent through asyncOperation one at a
            // time: the RTF result, the panel sized against the right edge, the chart narrowed and
            // the gauge shown.
            summary = alertTracker.Analyze(this, 10);
            AsyncOperationExtensions.SendAction(asyncOperation, () => resultTextBox.Rtf = summary.text);
            AsyncOperationExtensions.SendAction(asyncOperation, () => resultPanel.Height = this.Height);
            AsyncOperationExtensions.SendAction(asyncOperation, () => resultPanel.Left = this.Width - resultPanel.Width);
            AsyncOperationExtensions.SendAction(asyncOperation, () => chartLayout.Width = this.Width - resultPanel.Width - 4);
            AsyncOperationExtensions.SendAction(asyncOperation, () => ((Control)resultTextBox).Height = this.Height - ((Control)resultTextBox).Top);
            AsyncOperationExtensions.SendAction(asyncOperation, () => resultPanel.BackColor = ((Control)TradingSession.Instance).BackColor);
            AsyncOperationExtensions.SendAction(asyncOperation, () => ((TextBoxBase)resultTextBox).ReadOnly = true);
            AsyncOperationExtensions.SendAction(asyncOperation, () => resultPanel.Visible = true);
            AsyncOperationExtensions.SendAction(asyncOperation, () => tweetPanel.Visible = false);
            AsyncOperationExtensions.SendAction(asyncOperation, () => chartLayout.Left = 0);
            AsyncOperationExtensions.SendAction(asyncOperation, () => ((Control)closeResultButton).Visible = true);
            AsyncOperationExtensions.SendAction(asyncOperation, () => ((Control)refreshResultButton).Visible = true);
            AsyncOperationExtensions.SendAction(asyncOperation, () => resultGauge.Visible = true);
            // The score times 100 is truncated toward zero, so 0.456 gives 45 and -0.456 gives
            // -45.
            AsyncOperationExtensions.SendAction(asyncOperation, () => resultGauge.Value = (float)(int)(summary.score * 100d));
        }
        catch (Exception ex)
        {
            AsyncOperationExtensions.PostAction(asyncOperation, () => MessageBox.Show(StringTable.DecodeString(-1737394420) + Environment.NewLine + ex.Message, StringTable.DecodeString(-1737394359), MessageBoxButtons.OK, MessageBoxIcon.Hand));
        }
        finally
        {
            // Cleared even when the analysis throws, so a later StartAdvisor is not blocked.
            isAnalyzing = false;
        }
    }

    private sealed partial class PeriodicityRequest
    {
        /// <summary>
        /// Base period for the history request; ChangePeriodicity fills it together with Interval.
        /// </summary>
        public M4.DataServer.Periodicity Periodicity;

        public int Interval;

        /// <summary>
        /// Chart style read before the request, kept with the request object.
        /// </summary>
        public ChartStyleSettings Style;

        public StockChartPanel Owner;

        /// <summary>
        /// Pairs the request with the bars it received.
        /// </summary>
        internal sealed class BarHistoryState
        {
            public PeriodicityRequest Request;

            public List<Bar> Bars;
        }
    }

    private sealed partial class IndicatorEventState
    {
        public StockChartPanel Owner;

        /// <summary>
        /// The enumeration event kept for the menu item, so its click handler knows which indicator
        /// it stands for.
        /// </summary>
        public AxSTOCKCHARTXLib._DStockChartXEvents_EnumIndicatorEvent Event;
    }

    private sealed partial class HistoryLoadState
    {
        public List<Bar> Bars;

        public StockChartPanel Owner;
    }

    private sealed partial class ProgressCallbackState
    {
        public StockChartPanel Owner;

        /// <summary>
        /// Receives the outcome of the history request started by ExecuteWithCallback.
        /// </summary>
        public Action<bool> Callback;

        internal sealed class ProviderCallbackState
        {
            public ProgressCallbackState Parent;

            public MarketDataView.HistoryResult Result;
        }
    }

    private sealed partial class PriceAnnotationState
    {
        public StockChartPanel Owner;

        public string FilePath;

        public string Caption;

        public Color Color;

        internal sealed class AnnotationContent
        {
            public PopupContent Content;
        }

        internal sealed class AnnotationActionState
        {
            public AnnotationContent State;

            public PriceAnnotationState Parent;

            public bool Succeeded;
        }

        internal sealed class AnnotationErrorState
        {
            public AnnotationContent State;

            public PriceAnnotationState Parent;

            public Exception Error;
        }
    }

    private sealed partial class OverlayAlertState
    {
        public ObservableControl Panel;

        public StockChartPanel Owner;
    }

    /// <summary>
    /// Holds what OnBarReceived needs to replay a live bar. The interval is not stored because only
    /// bars matching Context.interval are ever queued.
    /// </summary>
    private sealed class QueuedBarUpdate
    {
        public Bar Bar;

        public M4.DataServer.Periodicity Periodicity;

        public string Symbol;

        public bool IsNewBar;
    }

    /// <summary>
    /// One watched trend line, the signal it was drawn for and the names of the objects drawn for
    /// it.
    /// </summary>
    private sealed class PenetrationRecord
    {
        public ProductRecord Signal;

        /// <summary>
        /// Record index of the signal's bar, used for the x pixel of the text placed when the line
        /// is crossed.
        /// </summary>
        public int BarIndex;

        public string TrendLineName;

        public string LabelName;

        public string MarkerName;

        /// <summary>
        /// Set on the first crossing, so each line reports only once.
        /// </summary>
        public bool IsTriggered;
    }

    /// <summary>
    /// One advisor attached to the chart, with the two alerts that receive live bars and the times
    /// of its last popups.
    /// </summary>
    public sealed class AdvisorSlot
    {
        public ExpertAdvisor Advisor = null;

        public TradeScriptLib.Alert LongAlert = null;

        public TradeScriptLib.Alert ShortAlert = null;

        public int Slot = 0;

        /// <summary>
        /// DateTime.MinValue means no entry popup has been shown yet, which lets the first alert
        /// through at once.
        /// </summary>
        public DateTime LastEntryTime = DateTime.MinValue;

        /// <summary>
        /// Separate from the entry time, so exit popups are limited independently of entry popups.
        /// </summary>
        public DateTime LastExitTime = DateTime.MinValue;
    }

    /// <summary>
    /// Panel and price of one horizontal line, the two values RemoveHorizontalLine needs.
    /// </summary>
    private sealed class HorizontalLineRecord
    {
        public int PanelIndex = 0;

        public double Price = 0D;
    }
}
