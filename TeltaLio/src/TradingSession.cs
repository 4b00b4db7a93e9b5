/*
 * Runs the main window of a trading and charting client: it builds the menus and toolbars, signs
 * the trader in, lays out docked panels, and routes chart commands to whichever chart document is
 * active. OnFormLoad drives startup in a fixed order: login dialog, theme, saved window bounds, a
 * docking layout with the status monitor on the left and three order views below, a default chart,
 * a saved layout snapshot, and then a ping chain and a reconnect thread. Network callbacks reach
 * the form through the IMainView members and the Handle methods, which move their work onto the UI
 * thread with PostToUi or BeginInvoke. CurrentChart, monitor and the static server and trader
 * fields are the shared state the handlers depend on. Closing asks for confirmation, saves window
 * settings, stops threads and timers, and then ends the process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using AutoUpdaterDotNET;
using MOMS.Comm.Common;
using MOMS.Comm.Server;
using MOMS.SampleClient.Presenters;
using MOMS.SampleClient.Views;
using M4;
using M4.DataServer;
using Nevron.Serialization;
using Nevron.UI;
using Nevron.UI.WinForm.Controls;
using Nevron.UI.WinForm.Docking;

/// <summary>
/// Communication with the server happens through the message protocol.
/// The client sends Query messages and servers sends back Answer messages.
/// Most client messages have the corresponded Answer message, although 
/// there are some msg types where Answer is not required. It depends on the workflow logic.
/// The workflow logic of the client has to do with the IMainView interface.
/// This interface is implemented by a Form/UserControl. Whenever Message Processor 
/// receives an Answer from the server it calls the corresponded IMainView method.
/// </summary>
public sealed partial class TradingSession : NForm, IMainView
{
  /// <summary>
  /// Owns the image lists, command bars manager, dock manager and heartbeat timer created in
  /// InitializeComponent; Dispose releases them through it.
  /// </summary>
  private System.ComponentModel.IContainer components;
  internal System.Windows.Forms.ImageList imageList1;
  internal System.Windows.Forms.ImageList imageList2;
  internal System.Windows.Forms.ImageList imageList3;
  internal System.Windows.Forms.ImageList imageList4;
  /// <summary>
  /// Plays sound sequences off the UI thread through OnPlaySoundsDoWork. PlaySounds waits for it to
  /// be idle before each run, because a BackgroundWorker accepts only one run at a time.
  /// </summary>
  internal System.ComponentModel.BackgroundWorker backgroundWorker1;
  private NCommandBarsManager commandBarsManager;
  private NMenuBar menuBar;
  private NCommand commandFile;
  private NCommand commandView;
  private NCommand commandTools;
  public NCommand commandChart;
  public NCommand commandDrawing;
  private NCommand commandHelp;
  private NCommand commandOpenWorkspace;
  public NCommand commandOpenChartFile;
  public NCommand commandNewChart;
  private NCommand commandLookup;
  public NCommand commandSaveChart;
  public NCommand commandSaveImage;
  public NCommand commandExportData;
  public NCommand commandPrint;
  private NCommand commandExit;
  public NCommand commandColors;
  private NCommand commandForeColor;
  private NCommand commandBackColor;
  private NCommand commandGridColor;
  private NCommand commandUpColor;
  private NCommand commandStyle;
  public NCommand commandLogScale;
  public NCommand commandXGrid;
  public NCommand commandYGrid;
  public NCommand commandSeparators;
  public NCommand commandThreeD;
  public NCommand commandDarvasBoxes;
  private NCommand commandWebsite;
  private NCommand commandTicker;
  private NCommand commandNews;
  private NCommand commandDownColor;
  private NCommand commandGradientTop;
  private NCommand commandGradientBottom;
  private NCommand commandStyle1;
  private NCommand commandStyle2;
  private NCommand commandStyle3;
  private NCommand commandStyle4;
  private NCommand commandChartSettings;
  private NCommand commandAlertScript;
  private NCommand commandBacktest;
  public NCommand commandZoomIn;
  public NCommand commandZoomReset;
  public NCommand commandScrollLeft;
  public NCommand commandScrollRight;
  public NCommand commandLoadTemplate;
  public NCommand commandPriceStyle;
  private NCommand commandAddText;
  private NCommand commandAddBuySymbol;
  private NCommand commandAddSellSymbol;
  private NCommand commandAddExitSymbol;
  private NCommand commandAddTrendLine;
  private NCommand commandEllipse;
  private NCommand commandFibonacciArcs;
  private NCommand commandFibonacciRetracements;
  private NCommand commandFibonacciFan;
  private NCommand commandTironeLevels;
  private NCommand commandFibonacciTimeZones;
  private NCommand commandQuadrantLines;
  private NCommand commandRaffRegression;
  private NCommand commandErrorChannel;
  private NCommand commandRectangle;
  private NCommand commandFreehand;
  private NCommand commandSpeedLines;
  private NCommand commandHelpContents;
  private NCommand commandAbout;
  private NStatusBar statusBar;
  private NDockingToolbar localToolBar;
  private NCommand commandPriceStyleLabel;
  public NComboBoxCommand commandPriceStyleCombo;
  private NCommand commandIndicatorLabel;
  public NComboBoxCommand commandIndicatorCombo;
  private NDockingToolbar mainToolBar;
  public NCommand commandToolZoomIn;
  public NCommand commandToolZoomReset;
  public NCommand commandToolScrollLeft;
  public NCommand commandToolScrollRight;
  public NCommand commandToolLoadTemplate;
  public NCommand commandToolResetChart;
  public NCommand commandSaveWorkspace;
  public NCommand commandSaveTemplate;
  public NStatusBarPanel panelStatus;
  private NCommand commandAlertManager;
  private NCommand commandPolyline;
  private NStatusBarPanel panelInfo;
  public NCommand commandAdvisors;
  private System.Windows.Forms.ImageList scriptImageList;
  public NCommand commandAdvisorList;
  private NCommand commandAdvisorDetails;
  private NCommand commandAdvisorSelect;
  private NRichTextLabel helpLabel;
  internal NDockManager dockManager;
  private NCommand commandHelpOnline;
  public NCommand commandRunAdvisor;
  private NCalculatorDropDown calculatorDropDown;
  public NCommand commandPickItem;
  public NCommand commandImportSource;
  private NCommand commandTweet;
  private NCommand commandDetachChart;
  /// <summary>
  /// Enabled in InitializeComponent, so it fires every 5000 ms from construction and calls
  /// OnHeartbeatTick, which reports the trader as active while a socket exists.
  /// </summary>
  internal System.Windows.Forms.Timer heartbeatTimer;
  private NCommand commandResetLayout;
  private NCommand commandTrade;
  private NCommand commandPlaceOrder;
  private NCommand commandPages;
  private NCommand commandReports;
  private NCommand commandLinks;
  private NCommand commandPage1;
  private NCommand commandPage2;
  private NCommand commandPage3;
  private NCommand commandPage4;
  private NCommand commandTradeReport;
  private NCommand commandLink1;
  private NCommand commandLink2;
  private NCommand commandSearch;
  private NCommand commandRecordSearch;
  private NCommand commandPeriod1Minute;
  private NCommand commandPeriod5Minutes;
  private NCommand commandPeriod15Minutes;
  private NCommand commandPeriod30Minutes;
  private NCommand commandPeriodHourly;
  private NCommand commandPeriodDaily;
  private NCommand commandPeriodWeekly;
  private NCommand commandPeriodMonthly;
  private NCommand commandChangePassword;

  /// <summary>
  /// These are static, so the server endpoint and trader credentials are shared by every instance
  /// and reachable from static code. The properties and Set methods further down are the
  /// instance-side accessors.
  /// </summary>
  public static IPAddress serverAddress;
  public static int serverPort;
  public static string traderId;
  public static string traderPassword;
  /// <summary>
  /// Created in the constructor with this form as its view; it sends the connection, order,
  /// heartbeat and password requests.
  /// </summary>
  public readonly MainPresenter Presenter;
  /// <summary>
  /// Captures the synchronization context that is current when the constructor runs; PostToUi posts
  /// through it so that network callbacks do their UI work on that context.
  /// </summary>
  public readonly System.ComponentModel.AsyncOperation SyncOperation;
  /// <summary>
  /// PingText is rebuilt after each ping reply and passed, together with StatusText, to
  /// UpdateConnectionStatus.
  /// </summary>
  public static string StatusText;
  public static string PingText;
  /// <summary>
  /// Holds the docking layout saved at the end of OnFormLoad; OnResetLayoutClick reloads it from
  /// layoutFile.
  /// </summary>
  private NDockingFrameworkState layoutState;
  private string layoutFile;
  public OrdersView ordersView;
  public OrdersView ordersView2;
  public OrdersView3 ordersView3;
  /// <summary>
  /// Set in the constructor. ShowLogin also fills it if it is still null and uses it as the login
  /// dialog's owner.
  /// </summary>
  public static TradingSession Instance;
  public static string AppTitle;
  public static NPalette CurrentPalette;
  public ColorScheme CurrentScheme;
  public string CurrentStyle;
  public List<M4.ExpertAdvisor> Advisors;
  /// <summary>
  /// The chart panel that the chart commands act on. It stays null until a chart document is
  /// activated, and the chart handlers return early while it is null.
  /// </summary>
  public StockChartPanel CurrentChart;
  private NDocumentManager documentManager;
  /// <summary>
  /// Client name of the previously active document; OnActiveDocumentChanged compares against it to
  /// decide whether to disable the chart commands.
  /// </summary>
  private string lastDocumentName;
  /// <summary>
  /// Set when a document is inserted and when one is activated right after a close;
  /// RemoveLastDocument removes whatever it holds.
  /// </summary>
  private NUIDocument lastDocument;
  /// <summary>
  /// Raised by OnDocumentClosing so that only the next OnDocumentActivated event updates
  /// CurrentChart and lastDocument. That handler then lowers it again.
  /// </summary>
  private bool pendingActivation;
  /// <summary>
  /// Created in OnFormLoad and handed to charts, order views and tool panels. It is null before
  /// load, which is why several entry points check it.
  /// </summary>
  private StatusMonitor monitor;
  private System.ComponentModel.AsyncOperation dispatchOperation;
  public TickerPanel Ticker;
  private NDockingPanel monitorPanel;
  private NDockingPanel extraPanel1;
  private NDockingPanel ordersPanel;
  private NDockingPanel ordersPanel2;
  private NDockingPanel ordersPanel3;
  private NDockingPanel extraPanel2;
  private NDockingPanel extraPanel3;
  /// <summary>
  /// Static so that SendPing and OnFormClosing can read the server fields and the reconnect timer
  /// of the dialog created by the latest ShowLogin call.
  /// </summary>
  public static LoginForm LoginDialog;
  /// <summary>
  /// Runs SendPing once at startup; each later ping is queued to the thread pool from
  /// OnPingCompleted.
  /// </summary>
  private Thread pingThread;
  /// <summary>
  /// ShowError starts a new thread here for each error, and that thread only marshals
  /// ShowErrorMessage onto the UI thread.
  /// </summary>
  private Thread messageThread;
  /// <summary>
  /// Written by ShowError on the calling thread and read later by ShowErrorMessage on the UI
  /// thread.
  /// </summary>
  private string errorMessage;
  private string errorCode;
  /// <summary>
  /// The last confirmation dialog shown by ShowOrderConfirmation; ShowOrderFilled updates it when
  /// the fill arrives.
  /// </summary>
  private ConfirmationDialog confirmationDialog;
  /// <summary>
  /// Copy of the order details from the latest LogInfoOrder call; ShowOrderConfirmation reads it to
  /// choose the dialog mode.
  /// </summary>
  private PlaceOrderAnswer lastOrderAnswer;
  private Thread orderThread;
  public NUIDocument ActiveChartDocument;

  /// <summary>
  /// Passed as the user state of each SendAsync call and set again in OnPingCompleted.
  /// </summary>
  private AutoResetEvent pingWaitHandle = new AutoResetEvent(false);
  /// <summary>
  /// One Ping instance serves the whole chain. Ping.SendAsync refuses a new request while one is in
  /// flight, so the next ping is sent only after the previous one completes.
  /// </summary>
  private Ping ping = new Ping();
  /// <summary>
  /// Starts false so that ReconnectLoop attempts a connection on its first pass; OnAuthenticated
  /// and OnConnectionLost flip it.
  /// </summary>
  public bool IsConnected = false;
  /// <summary>
  /// Lets OnFormLoad start only one reconnect thread, and keeps that thread's loop running while it
  /// is true.
  /// </summary>
  private bool reconnectRunning = false;
  /// <summary>
  /// The last and average round-trip texts that go into PingText.
  /// </summary>
  private string pingLast = StringTable.DecodeString(-1737407850);
  private string pingAverage = StringTable.DecodeString(-1737407850);
  /// <summary>
  /// Ping statistics are kept as text. pingTotals must hold a sum and a count that split on '|'
  /// into two longs, and the first space-separated word of pingLoss must hold the lost/sent counts.
  /// OnPingCompleted parses and rewrites both on every reply.
  /// </summary>
  private string pingLoss = StringTable.DecodeString(-1737414643);
  private string pingTotals = StringTable.DecodeString(-1737414626);
  /// <summary>
  /// Counts consecutive failed pings. A successful reply resets it to 0, and 12 failures in a row
  /// make IsOnline false.
  /// </summary>
  public int DroppedPings = 0;
  public bool IsOnline = true;

  public static string ResourceText1 = StringTable.DecodeString(-1737414636);
  public static string ResourceText2 = StringTable.DecodeString(-1737414614);
  public static string ResourceText3 = StringTable.DecodeString(-1737414597);
  /// <summary>
  /// OnWebsiteClick opens this address in a browser tab.
  /// </summary>
  public static string WebsiteUrl = StringTable.DecodeString(-1737414606);

  /// <summary>
  /// InitializeComponent must run before dockManager is touched, because it creates the dock
  /// manager whose DocumentManager is cached and hooked here. The form is kept hidden during
  /// construction, and OnFormLoad later uses Opacity to reveal it once the panels are built.
  /// </summary>
  public TradingSession()
  {
    dispatchOperation = AsyncOperationExtensions.CreateOperation();
    this.InitializeComponent();

    this.Visible = false;

    documentManager = dockManager.DocumentManager;
    Instance = this;
    dockManager.DocumentStyle.TabAlign = TabAlign.Top;
    dockManager.DocumentStyle.StripButtons = DocumentStripButtons.VisibleDocuments | DocumentStripButtons.Scroll;

    // These four handlers keep CurrentChart, the chart command states and lastDocument in step
    // with the tabs.
    documentManager.ActiveDocumentChanged += OnActiveDocumentChanged;
    documentManager.DocumentActivated += OnDocumentActivated;
    documentManager.DocumentClosing += OnDocumentClosing;
    documentManager.DocumentInserted += OnDocumentInserted;
    this.Presenter = new MainPresenter(this);
    SyncOperation = AsyncOperationManager.CreateOperation(null);
  }

  /// <summary>
  /// Standard disposal: components releases everything registered with it in InitializeComponent
  /// before the base form disposes its controls.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  /// <summary>
  /// Builds the command tree for the menu bar, the local toolbar with the price style and indicator
  /// combos, and the main toolbar with the zoom, scroll, template, reset and period buttons, wiring
  /// each command's Click to a handler below. Labels and images come from the form's resources,
  /// keyed by names from the string table. Many commands start hidden, including whole menus such
  /// as tools, advisors and links. The heartbeat timer is enabled here, so it ticks from
  /// construction onward. BeginInit and EndInit bracket the components that support batched
  /// initialization.
  /// </summary>
  private void InitializeComponent()
  {
    components = new System.ComponentModel.Container();
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TradingSession));
    imageList1 = new System.Windows.Forms.ImageList(components);
    imageList2 = new System.Windows.Forms.ImageList(components);
    imageList3 = new System.Windows.Forms.ImageList(components);
    imageList4 = new System.Windows.Forms.ImageList(components);
    backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
    commandBarsManager = new NCommandBarsManager(components);
    menuBar = new NMenuBar();
    this.commandFile = new NCommand();
    this.commandOpenWorkspace = new NCommand();
    this.commandOpenChartFile = new NCommand();
    this.commandNewChart = new NCommand();
    this.commandLookup = new NCommand();
    this.commandSaveWorkspace = new NCommand();
    this.commandSaveChart = new NCommand();
    this.commandSaveImage = new NCommand();
    this.commandSaveTemplate = new NCommand();
    this.commandResetLayout = new NCommand();
    this.commandExportData = new NCommand();
    this.commandPrint = new NCommand();
    this.commandChangePassword = new NCommand();
    this.commandExit = new NCommand();
    this.commandView = new NCommand();
    this.commandColors = new NCommand();
    this.commandForeColor = new NCommand();
    this.commandBackColor = new NCommand();
    this.commandGridColor = new NCommand();
    this.commandUpColor = new NCommand();
    this.commandDownColor = new NCommand();
    this.commandGradientTop = new NCommand();
    this.commandGradientBottom = new NCommand();
    this.commandStyle = new NCommand();
    this.commandStyle1 = new NCommand();
    this.commandStyle2 = new NCommand();
    this.commandStyle3 = new NCommand();
    this.commandStyle4 = new NCommand();
    this.commandLogScale = new NCommand();
    this.commandXGrid = new NCommand();
    this.commandYGrid = new NCommand();
    this.commandSeparators = new NCommand();
    this.commandThreeD = new NCommand();
    this.commandDarvasBoxes = new NCommand();
    this.commandWebsite = new NCommand();
    this.commandTicker = new NCommand();
    this.commandNews = new NCommand();
    this.commandTools = new NCommand();
    this.commandChartSettings = new NCommand();
    this.commandAlertScript = new NCommand();
    this.commandBacktest = new NCommand();
    this.commandAlertManager = new NCommand();
    this.commandChart = new NCommand();
    this.commandZoomIn = new NCommand();
    this.commandZoomReset = new NCommand();
    this.commandScrollLeft = new NCommand();
    this.commandScrollRight = new NCommand();
    this.commandLoadTemplate = new NCommand();
    this.commandPriceStyle = new NCommand();
    this.commandTweet = new NCommand();
    this.commandDetachChart = new NCommand();
    this.commandDrawing = new NCommand();
    this.commandAddText = new NCommand();
    this.commandAddBuySymbol = new NCommand();
    this.commandAddSellSymbol = new NCommand();
    this.commandAddExitSymbol = new NCommand();
    this.commandAddTrendLine = new NCommand();
    this.scriptImageList = new System.Windows.Forms.ImageList(components);
    this.commandEllipse = new NCommand();
    this.commandFibonacciArcs = new NCommand();
    this.commandFibonacciRetracements = new NCommand();
    this.commandFibonacciFan = new NCommand();
    this.commandTironeLevels = new NCommand();
    this.commandFibonacciTimeZones = new NCommand();
    this.commandQuadrantLines = new NCommand();
    this.commandRaffRegression = new NCommand();
    this.commandErrorChannel = new NCommand();
    this.commandRectangle = new NCommand();
    this.commandFreehand = new NCommand();
    this.commandSpeedLines = new NCommand();
    this.commandPolyline = new NCommand();
    this.commandAdvisors = new NCommand();
    this.commandAdvisorList = new NCommand();
    this.commandAdvisorDetails = new NCommand();
    this.commandAdvisorSelect = new NCommand();
    this.commandRunAdvisor = new NCommand();
    this.commandPickItem = new NCommand();
    this.commandImportSource = new NCommand();
    this.commandTrade = new NCommand();
    this.commandPlaceOrder = new NCommand();
    this.commandPages = new NCommand();
    this.commandPage1 = new NCommand();
    this.commandPage2 = new NCommand();
    this.commandPage3 = new NCommand();
    this.commandPage4 = new NCommand();
    this.commandReports = new NCommand();
    this.commandTradeReport = new NCommand();
    this.commandLinks = new NCommand();
    this.commandLink1 = new NCommand();
    this.commandLink2 = new NCommand();
    this.commandSearch = new NCommand();
    this.commandRecordSearch = new NCommand();
    this.commandHelp = new NCommand();
    this.commandHelpContents = new NCommand();
    this.commandHelpOnline = new NCommand();
    this.commandAbout = new NCommand();
    this.localToolBar = new NDockingToolbar();
    this.commandPriceStyleLabel = new NCommand();
    this.commandPriceStyleCombo = new NComboBoxCommand();
    this.commandIndicatorLabel = new NCommand();
    this.commandIndicatorCombo = new NComboBoxCommand();
    this.mainToolBar = new NDockingToolbar();
    this.commandToolZoomIn = new NCommand();
    this.commandToolZoomReset = new NCommand();
    this.commandToolScrollLeft = new NCommand();
    this.commandToolScrollRight = new NCommand();
    this.commandToolLoadTemplate = new NCommand();
    this.commandToolResetChart = new NCommand();
    this.commandPeriod1Minute = new NCommand();
    this.commandPeriod5Minutes = new NCommand();
    this.commandPeriod15Minutes = new NCommand();
    this.commandPeriod30Minutes = new NCommand();
    this.commandPeriodHourly = new NCommand();
    this.commandPeriodDaily = new NCommand();
    this.commandPeriodWeekly = new NCommand();
    this.commandPeriodMonthly = new NCommand();
    this.calculatorDropDown = new NCalculatorDropDown();
    this.statusBar = new NStatusBar();
    this.panelStatus = new NStatusBarPanel();
    this.panelInfo = new NStatusBarPanel();
    this.helpLabel = new NRichTextLabel();
    this.dockManager = new NDockManager(components);
    this.heartbeatTimer = new System.Windows.Forms.Timer(this.components);
    ((System.ComponentModel.ISupportInitialize)(this.commandBarsManager)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.calculatorDropDown.Calculator)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.panelStatus)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.panelInfo)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.helpLabel)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
    this.SuspendLayout();
    // 
    // imageList1
    // 
    this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.DecodeString(-1737396485))));
    this.imageList1.TransparentColor = System.Drawing.Color.White;
    this.imageList1.Images.SetKeyName(0, StringTable.DecodeString(-1737414573));
    this.imageList1.Images.SetKeyName(1, StringTable.DecodeString(-1737414538));
    this.imageList1.Images.SetKeyName(2, StringTable.DecodeString(-1737414245));
    this.imageList1.Images.SetKeyName(3, StringTable.DecodeString(-1737414233));
    // 
    // imageList2
    // 
    this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.DecodeString(-1737414217))));
    this.imageList2.TransparentColor = System.Drawing.Color.Fuchsia;
    this.imageList2.Images.SetKeyName(0, StringTable.DecodeString(-1737414233));
    this.imageList2.Images.SetKeyName(1, StringTable.DecodeString(-1737414182));
    this.imageList2.Images.SetKeyName(2, StringTable.DecodeString(-1737414165));
    this.imageList2.Images.SetKeyName(3, StringTable.DecodeString(-1737414148));
    this.imageList2.Images.SetKeyName(4, StringTable.DecodeString(-1737414390));
    this.imageList2.Images.SetKeyName(5, StringTable.DecodeString(-1737414374));
    this.imageList2.Images.SetKeyName(6, StringTable.DecodeString(-1737414364));
    this.imageList2.Images.SetKeyName(7, StringTable.DecodeString(-1737414348));
    this.imageList2.Images.SetKeyName(8, StringTable.DecodeString(-1737414331));
    this.imageList2.Images.SetKeyName(9, StringTable.DecodeString(-1737414314));
    // 
    // imageList3
    // 
    this.imageList3.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.DecodeString(-1737414298))));
    this.imageList3.TransparentColor = System.Drawing.Color.Fuchsia;
    this.imageList3.Images.SetKeyName(0, StringTable.DecodeString(-1737414331));
    this.imageList3.Images.SetKeyName(1, StringTable.DecodeString(-1737410935));
    this.imageList3.Images.SetKeyName(2, StringTable.DecodeString(-1737410928));
    this.imageList3.Images.SetKeyName(3, StringTable.DecodeString(-1737410912));
    this.imageList3.Images.SetKeyName(4, StringTable.DecodeString(-1737410873));
    this.imageList3.Images.SetKeyName(5, StringTable.DecodeString(-1737410859));
    this.imageList3.Images.SetKeyName(6, StringTable.DecodeString(-1737410818));
    this.imageList3.Images.SetKeyName(7, StringTable.DecodeString(-1737411063));
    this.imageList3.Images.SetKeyName(8, StringTable.DecodeString(-1737411026));
    this.imageList3.Images.SetKeyName(9, StringTable.DecodeString(-1737411009));
    this.imageList3.Images.SetKeyName(10, StringTable.DecodeString(-1737410997));
    // 
    // imageList4
    // 
    this.imageList4.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.DecodeString(-1737410981))));
    this.imageList4.TransparentColor = System.Drawing.Color.Fuchsia;
    this.imageList4.Images.SetKeyName(0, StringTable.DecodeString(-1737410946));
    this.imageList4.Images.SetKeyName(1, StringTable.DecodeString(-1737410673));
    this.imageList4.Images.SetKeyName(2, StringTable.DecodeString(-1737410659));
    this.imageList4.Images.SetKeyName(3, StringTable.DecodeString(-1737410642));
    this.imageList4.Images.SetKeyName(4, StringTable.DecodeString(-1737410626));
    this.imageList4.Images.SetKeyName(5, StringTable.DecodeString(-1737410613));
    this.imageList4.Images.SetKeyName(6, StringTable.DecodeString(-1737414348));
    this.imageList4.Images.SetKeyName(7, StringTable.DecodeString(-1737410602));
    this.imageList4.Images.SetKeyName(8, StringTable.DecodeString(-1737414331));
    this.imageList4.Images.SetKeyName(9, StringTable.DecodeString(-1737410587));
    this.imageList4.Images.SetKeyName(10, StringTable.DecodeString(-1737410808));
    this.imageList4.Images.SetKeyName(11, StringTable.DecodeString(-1737410794));
    this.imageList4.Images.SetKeyName(12, StringTable.DecodeString(-1737410781));
    this.imageList4.Images.SetKeyName(13, StringTable.DecodeString(-1737410738));
    this.imageList4.Images.SetKeyName(14, StringTable.DecodeString(-1737410727));
    this.imageList4.Images.SetKeyName(15, StringTable.DecodeString(-1737410717));
    this.imageList4.Images.SetKeyName(16, StringTable.DecodeString(-1737411441));
    this.imageList4.Images.SetKeyName(17, StringTable.DecodeString(-1737411431));
    this.imageList4.Images.SetKeyName(18, StringTable.DecodeString(-1737411416));
    this.imageList4.Images.SetKeyName(19, StringTable.DecodeString(-1737411401));
    this.imageList4.Images.SetKeyName(20, StringTable.DecodeString(-1737411387));
    this.imageList4.Images.SetKeyName(21, StringTable.DecodeString(-1737411373));
    this.imageList4.Images.SetKeyName(22, StringTable.DecodeString(-1737411359));
    this.imageList4.Images.SetKeyName(23, StringTable.DecodeString(-1737411570));
    this.imageList4.Images.SetKeyName(24, StringTable.DecodeString(-1737411558));
    // 
    // backgroundWorker1
    // 
    this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.OnPlaySoundsDoWork);
    // 
    // commandBarsManager
    // 
    commandBarsManager.ImageList = this.imageList1;
    commandBarsManager.ParentControl = this;
    commandBarsManager.Toolbars.Add(this.menuBar);
    commandBarsManager.Toolbars.Add(this.localToolBar);
    commandBarsManager.Toolbars.Add(this.mainToolBar);
    // 
    // menuBar
    // 
    resources.ApplyResources(this.menuBar, StringTable.DecodeString(-1737411547));
    this.menuBar.AutoDropDownDelay = false;
    this.menuBar.BackgroundType = BackgroundType.Solid;
    this.menuBar.Commands.AddRange(new NCommand[] {
          this.commandFile,
          this.commandView,
          this.commandTools,
          this.commandChart,
          this.commandDrawing,
          this.commandAdvisors,
          this.commandTrade,
          this.commandPages,
          this.commandReports,
          this.commandLinks,
          this.commandSearch,
          this.commandHelp});
    this.menuBar.DefaultCommandStyle = CommandStyle.TextOnly;
    this.menuBar.DefaultLocation = new System.Drawing.Point(0, 0);
    this.menuBar.HasPendantCommand = false;
    this.menuBar.Name = StringTable.DecodeString(-1737411547);
    this.menuBar.PrefferedRowIndex = 0;
    this.menuBar.RowIndex = 0;
    this.menuBar.ShowTooltips = false;
    // 
    // commandFile
    // 
    this.commandFile.Commands.AddRange(new NCommand[] {
          this.commandOpenWorkspace,
          this.commandOpenChartFile,
          this.commandNewChart,
          this.commandLookup,
          this.commandSaveWorkspace,
          this.commandSaveChart,
          this.commandSaveImage,
          this.commandSaveTemplate,
          this.commandResetLayout,
          this.commandExportData,
          this.commandPrint,
          this.commandChangePassword,
          this.commandExit});
    this.commandFile.Properties.ImageList = this.imageList2;
    this.commandFile.Properties.ShowArrowStyle = ShowArrowStyle.Always;
    this.commandFile.Properties.Text = resources.GetString(StringTable.DecodeString(-1737411531));
    this.commandFile.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737411489));
    // 
    // commandOpenWorkspace
    // 
    this.commandOpenWorkspace.Properties.ImageIndex = 2;
    this.commandOpenWorkspace.Properties.ImageList = this.imageList2;
    this.commandOpenWorkspace.Properties.Text = resources.GetString(StringTable.DecodeString(-1737411486));
    this.commandOpenWorkspace.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737411186));
    this.commandOpenWorkspace.Properties.Visible = false;
    this.commandOpenWorkspace.Click += new CommandEventHandler(this.OnOpenWorkspaceClick);
    // 
    // commandOpenChartFile
    // 
    this.commandOpenChartFile.Properties.ImageIndex = 33;
    this.commandOpenChartFile.Properties.ImageList = this.imageList2;
    this.commandOpenChartFile.Properties.Text = resources.GetString(StringTable.DecodeString(-1737411181));
    this.commandOpenChartFile.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737411138));
    this.commandOpenChartFile.Properties.Visible = false;
    this.commandOpenChartFile.Click += new CommandEventHandler(this.OnOpenChartFileClick);
    // 
    // commandNewChart
    // 
    this.commandNewChart.Properties.ImageIndex = 5;
    this.commandNewChart.Properties.ImageList = this.imageList2;
    this.commandNewChart.Properties.Text = resources.GetString(StringTable.DecodeString(-1737411134));
    this.commandNewChart.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737411091));
    this.commandNewChart.Properties.Visible = false;
    this.commandNewChart.Click += new CommandEventHandler(this.OnNewChartClick);
    // 
    // commandLookup
    // 
    this.commandLookup.Properties.Text = resources.GetString(StringTable.DecodeString(-1737411087));
    this.commandLookup.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737411300));
    this.commandLookup.Properties.Visible = false;
    this.commandLookup.Click += new CommandEventHandler(this.OnLookupClick);
    // 
    // commandSaveWorkspace
    // 
    this.commandSaveWorkspace.Properties.BeginGroup = true;
    this.commandSaveWorkspace.Properties.ImageIndex = 1;
    this.commandSaveWorkspace.Properties.ImageList = this.imageList2;
    this.commandSaveWorkspace.Properties.Text = resources.GetString(StringTable.DecodeString(-1737411296));
    this.commandSaveWorkspace.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737411253));
    this.commandSaveWorkspace.Properties.Visible = false;
    this.commandSaveWorkspace.Click += new CommandEventHandler(this.OnSaveWorkspaceClick);
    // 
    // commandSaveChart
    // 
    this.commandSaveChart.Properties.ImageList = this.imageList2;
    this.commandSaveChart.Properties.Text = resources.GetString(StringTable.DecodeString(-1737411217));
    this.commandSaveChart.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737411206));
    this.commandSaveChart.Properties.Visible = false;
    this.commandSaveChart.Click += new CommandEventHandler(this.OnSaveChartClick);
    // 
    // commandSaveImage
    // 
    this.commandSaveImage.Properties.Text = resources.GetString(StringTable.DecodeString(-1737411938));
    this.commandSaveImage.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737411927));
    this.commandSaveImage.Properties.Visible = false;
    this.commandSaveImage.Click += new CommandEventHandler(this.OnSaveImageClick);
    // 
    // commandSaveTemplate
    // 
    this.commandSaveTemplate.Properties.Text = resources.GetString(StringTable.DecodeString(-1737411891));
    this.commandSaveTemplate.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737411880));
    this.commandSaveTemplate.Properties.Visible = false;
    this.commandSaveTemplate.Click += new CommandEventHandler(this.OnSaveTemplateClick);
    // 
    // commandResetLayout
    // 
    this.commandResetLayout.Properties.Text = resources.GetString(StringTable.DecodeString(-1737411844));
    this.commandResetLayout.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737412089));
    this.commandResetLayout.Click += new CommandEventHandler(this.OnResetLayoutClick);
    // 
    // commandExportData
    // 
    this.commandExportData.Properties.BeginGroup = true;
    this.commandExportData.Properties.ImageIndex = 4;
    this.commandExportData.Properties.ImageList = this.imageList2;
    this.commandExportData.Properties.Text = resources.GetString(StringTable.DecodeString(-1737412053));
    this.commandExportData.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737412042));
    this.commandExportData.Click += new CommandEventHandler(this.OnExportDataClick);
    // 
    // commandPrint
    // 
    this.commandPrint.Properties.BeginGroup = true;
    this.commandPrint.Properties.ImageIndex = 0;
    this.commandPrint.Properties.ImageList = this.imageList2;
    this.commandPrint.Properties.Text = resources.GetString(StringTable.DecodeString(-1737412006));
    this.commandPrint.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737411996));
    this.commandPrint.Click += new CommandEventHandler(this.OnPrintClick);
    // 
    // commandChangePassword
    // 
    this.commandChangePassword.Properties.BeginGroup = true;
    this.commandChangePassword.Properties.Text = resources.GetString(StringTable.DecodeString(-1737411705));
    this.commandChangePassword.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737411695));
    this.commandChangePassword.Click += new CommandEventHandler(this.OnChangePasswordClick);
    // 
    // commandExit
    // 
    this.commandExit.Properties.BeginGroup = true;
    this.commandExit.Properties.Text = resources.GetString(StringTable.DecodeString(-1737411660));
    this.commandExit.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737411618));
    this.commandExit.Click += new CommandEventHandler(this.OnExitClick);
    // 
    // commandView
    // 
    this.commandView.Commands.AddRange(new NCommand[] {
          this.commandColors,
          this.commandStyle,
          this.commandLogScale,
          this.commandXGrid,
          this.commandYGrid,
          this.commandSeparators,
          this.commandThreeD,
          this.commandDarvasBoxes,
          this.commandWebsite,
          this.commandTicker,
          this.commandNews});
    this.commandView.Properties.ShowArrowStyle = ShowArrowStyle.Always;
    this.commandView.Properties.Text = resources.GetString(StringTable.DecodeString(-1737411615));
    this.commandView.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737411829));
    // 
    // commandColors
    // 
    this.commandColors.Commands.AddRange(new NCommand[] {
          this.commandForeColor,
          this.commandBackColor,
          this.commandGridColor,
          this.commandUpColor,
          this.commandDownColor,
          this.commandGradientTop,
          this.commandGradientBottom});
    this.commandColors.Properties.Text = resources.GetString(StringTable.DecodeString(-1737411794));
    this.commandColors.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737411784));
    // 
    // commandForeColor
    // 
    this.commandForeColor.Properties.Text = resources.GetString(StringTable.DecodeString(-1737411749));
    this.commandForeColor.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737411739));
    this.commandForeColor.Click += new CommandEventHandler(this.OnForeColorClick);
    // 
    // commandBackColor
    // 
    this.commandBackColor.Properties.Text = resources.GetString(StringTable.DecodeString(-1737412472));
    this.commandBackColor.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737412462));
    this.commandBackColor.Click += new CommandEventHandler(this.OnBackColorClick);
    // 
    // commandGridColor
    // 
    this.commandGridColor.Properties.Text = resources.GetString(StringTable.DecodeString(-1737412427));
    this.commandGridColor.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737412385));
    this.commandGridColor.Click += new CommandEventHandler(this.OnGridColorClick);
    // 
    // commandUpColor
    // 
    this.commandUpColor.Properties.Text = resources.GetString(StringTable.DecodeString(-1737412382));
    this.commandUpColor.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737412596));
    this.commandUpColor.Click += new CommandEventHandler(this.OnUpColorClick);
    // 
    // commandDownColor
    // 
    this.commandDownColor.Properties.Text = resources.GetString(StringTable.DecodeString(-1737412561));
    this.commandDownColor.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737412551));
    this.commandDownColor.Click += new CommandEventHandler(this.OnDownColorClick);
    // 
    // commandGradientTop
    // 
    this.commandGradientTop.Properties.Text = resources.GetString(StringTable.DecodeString(-1737412516));
    this.commandGradientTop.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737412506));
    this.commandGradientTop.Click += new CommandEventHandler(this.OnGradientTopClick);
    // 
    // commandGradientBottom
    // 
    this.commandGradientBottom.Properties.Text = resources.GetString(StringTable.DecodeString(-1737412215));
    this.commandGradientBottom.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737412205));
    this.commandGradientBottom.Click += new CommandEventHandler(this.OnGradientBottomClick);
    // 
    // commandStyle
    // 
    this.commandStyle.Commands.AddRange(new NCommand[] {
          this.commandStyle1,
          this.commandStyle2,
          this.commandStyle3,
          this.commandStyle4});
    this.commandStyle.Properties.BeginGroup = true;
    this.commandStyle.Properties.Text = resources.GetString(StringTable.DecodeString(-1737412170));
    this.commandStyle.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737412160));
    this.commandStyle.Properties.Visible = false;
    // 
    // commandStyle1
    // 
    this.commandStyle1.Checked = true;
    this.commandStyle1.Properties.Text = resources.GetString(StringTable.DecodeString(-1737412125));
    this.commandStyle1.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737412339));
    this.commandStyle1.Click += new CommandEventHandler(this.OnStyle1Click);
    // 
    // commandStyle2
    // 
    this.commandStyle2.Properties.Text = resources.GetString(StringTable.DecodeString(-1737412336));
    this.commandStyle2.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737412294));
    this.commandStyle2.Click += new CommandEventHandler(this.OnStyle2Click);
    // 
    // commandStyle3
    // 
    this.commandStyle3.Properties.Text = resources.GetString(StringTable.DecodeString(-1737412259));
    this.commandStyle3.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737412249));
    this.commandStyle3.Click += new CommandEventHandler(this.OnStyle3Click);
    // 
    // commandStyle4
    // 
    this.commandStyle4.Properties.Text = resources.GetString(StringTable.DecodeString(-1737408886));
    this.commandStyle4.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737408876));
    this.commandStyle4.Click += new CommandEventHandler(this.OnStyle4Click);
    // 
    // commandLogScale
    // 
    this.commandLogScale.Properties.BeginGroup = true;
    this.commandLogScale.Properties.Text = resources.GetString(StringTable.DecodeString(-1737408841));
    this.commandLogScale.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737408831));
    this.commandLogScale.Properties.Visible = false;
    this.commandLogScale.Click += new CommandEventHandler(this.OnLogScaleClick);
    // 
    // commandXGrid
    // 
    this.commandXGrid.Properties.Text = resources.GetString(StringTable.DecodeString(-1737408796));
    this.commandXGrid.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409010));
    this.commandXGrid.Click += new CommandEventHandler(this.OnXGridClick);
    // 
    // commandYGrid
    // 
    this.commandYGrid.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409007));
    this.commandYGrid.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737408965));
    this.commandYGrid.Click += new CommandEventHandler(this.OnYGridClick);
    // 
    // commandSeparators
    // 
    this.commandSeparators.Properties.Text = resources.GetString(StringTable.DecodeString(-1737408930));
    this.commandSeparators.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737408920));
    this.commandSeparators.Properties.Visible = false;
    this.commandSeparators.Click += new CommandEventHandler(this.OnSeparatorsClick);
    // 
    // commandThreeD
    // 
    this.commandThreeD.Properties.BeginGroup = true;
    this.commandThreeD.Properties.Text = resources.GetString(StringTable.DecodeString(-1737408629));
    this.commandThreeD.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737408619));
    this.commandThreeD.Click += new CommandEventHandler(this.OnThreeDClick);
    // 
    // commandDarvasBoxes
    // 
    this.commandDarvasBoxes.Properties.Text = resources.GetString(StringTable.DecodeString(-1737408584));
    this.commandDarvasBoxes.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737408574));
    this.commandDarvasBoxes.Click += new CommandEventHandler(this.OnDarvasBoxesClick);
    // 
    // commandWebsite
    // 
    this.commandWebsite.Properties.BeginGroup = true;
    this.commandWebsite.Properties.Text = resources.GetString(StringTable.DecodeString(-1737408539));
    this.commandWebsite.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737408753));
    this.commandWebsite.Properties.Visible = false;
    this.commandWebsite.Click += new CommandEventHandler(this.OnWebsiteClick);
    // 
    // commandTicker
    // 
    this.commandTicker.Properties.BeginGroup = true;
    this.commandTicker.Properties.Text = resources.GetString(StringTable.DecodeString(-1737408750));
    this.commandTicker.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737408708));
    this.commandTicker.Properties.Visible = false;
    this.commandTicker.Click += new CommandEventHandler(this.OnTickerClick);
    // 
    // commandNews
    // 
    this.commandNews.Properties.Text = "News";
    this.commandNews.Properties.TooltipText = "Market news headlines";
    this.commandNews.Click += new CommandEventHandler(this.OnNewsClick);
    // 
    // commandTools
    // 
    this.commandTools.Commands.AddRange(new NCommand[] {
          this.commandChartSettings,
          this.commandAlertScript,
          this.commandBacktest,
          this.commandAlertManager});
    this.commandTools.Properties.ShowArrowStyle = ShowArrowStyle.Always;
    this.commandTools.Properties.Text = resources.GetString(StringTable.DecodeString(-1737408673));
    this.commandTools.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737408663));
    this.commandTools.Properties.Visible = false;
    // 
    // commandChartSettings
    // 
    this.commandChartSettings.Properties.ImageIndex = 8;
    this.commandChartSettings.Properties.ImageList = this.imageList2;
    this.commandChartSettings.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409396));
    this.commandChartSettings.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409386));
    this.commandChartSettings.Click += new CommandEventHandler(this.OnChartSettingsClick);
    // 
    // commandAlertScript
    // 
    this.commandAlertScript.Properties.ImageIndex = 9;
    this.commandAlertScript.Properties.ImageList = this.imageList2;
    this.commandAlertScript.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409351));
    this.commandAlertScript.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409341));
    this.commandAlertScript.Click += new CommandEventHandler(this.OnAlertScriptClick);
    // 
    // commandBacktest
    // 
    this.commandBacktest.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409306));
    this.commandBacktest.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409296));
    this.commandBacktest.Click += new CommandEventHandler(this.OnBacktestClick);
    // 
    // commandAlertManager
    // 
    this.commandAlertManager.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409517));
    this.commandAlertManager.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409475));
    this.commandAlertManager.Click += new CommandEventHandler(this.OnAlertManagerClick);
    // 
    // commandChart
    // 
    this.commandChart.Commands.AddRange(new NCommand[] {
          this.commandZoomIn,
          this.commandZoomReset,
          this.commandScrollLeft,
          this.commandScrollRight,
          this.commandLoadTemplate,
          this.commandPriceStyle,
          this.commandTweet,
          this.commandDetachChart});
    this.commandChart.Properties.ShowArrowStyle = ShowArrowStyle.Always;
    this.commandChart.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409472));
    this.commandChart.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409430));
    // 
    // commandZoomIn
    // 
    this.commandZoomIn.Properties.ImageIndex = 0;
    this.commandZoomIn.Properties.ImageList = this.imageList4;
    this.commandZoomIn.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409139));
    this.commandZoomIn.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409129));
    this.commandZoomIn.Click += new CommandEventHandler(this.OnZoomInClick);
    // 
    // commandZoomReset
    // 
    this.commandZoomReset.Properties.ImageIndex = 1;
    this.commandZoomReset.Properties.ImageList = this.imageList4;
    this.commandZoomReset.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409094));
    this.commandZoomReset.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409084));
    this.commandZoomReset.Click += new CommandEventHandler(this.OnZoomResetClick);
    // 
    // commandScrollLeft
    // 
    this.commandScrollLeft.Properties.BeginGroup = true;
    this.commandScrollLeft.Properties.ImageIndex = 2;
    this.commandScrollLeft.Properties.ImageList = this.imageList4;
    this.commandScrollLeft.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409049));
    this.commandScrollLeft.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409039));
    this.commandScrollLeft.Click += new CommandEventHandler(this.OnScrollLeftClick);
    // 
    // commandScrollRight
    // 
    this.commandScrollRight.Properties.ImageIndex = 3;
    this.commandScrollRight.Properties.ImageList = this.imageList4;
    this.commandScrollRight.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409260));
    this.commandScrollRight.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409218));
    this.commandScrollRight.Click += new CommandEventHandler(this.OnScrollRightClick);
    // 
    // commandLoadTemplate
    // 
    this.commandLoadTemplate.Properties.BeginGroup = true;
    this.commandLoadTemplate.Properties.ImageIndex = 4;
    this.commandLoadTemplate.Properties.ImageList = this.imageList4;
    this.commandLoadTemplate.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409215));
    this.commandLoadTemplate.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409173));
    this.commandLoadTemplate.Properties.Visible = false;
    this.commandLoadTemplate.Click += new CommandEventHandler(this.OnLoadTemplateClick);
    // 
    // commandPriceStyle
    // 
    this.commandPriceStyle.Properties.BeginGroup = true;
    this.commandPriceStyle.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409906));
    this.commandPriceStyle.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409896));
    this.commandPriceStyle.Properties.Visible = false;
    this.commandPriceStyle.Click += new CommandEventHandler(this.OnPriceStyleClick);
    // 
    // commandTweet
    // 
    this.commandTweet.Properties.BeginGroup = true;
    this.commandTweet.Properties.ImageIndex = 10;
    this.commandTweet.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409861));
    this.commandTweet.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409851));
    this.commandTweet.Properties.Visible = false;
    this.commandTweet.Click += new CommandEventHandler(this.OnTweetClick);
    // 
    // commandDetachChart
    // 
    this.commandDetachChart.Properties.BeginGroup = true;
    this.commandDetachChart.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409816));
    this.commandDetachChart.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409806));
    this.commandDetachChart.Click += new CommandEventHandler(this.OnDetachChartClick);
    // 
    // commandDrawing
    // 
    this.commandDrawing.Commands.AddRange(new NCommand[] {
          this.commandAddText,
          this.commandAddBuySymbol,
          this.commandAddSellSymbol,
          this.commandAddExitSymbol,
          this.commandAddTrendLine,
          this.commandEllipse,
          this.commandFibonacciArcs,
          this.commandFibonacciRetracements,
          this.commandFibonacciFan,
          this.commandTironeLevels,
          this.commandFibonacciTimeZones,
          this.commandQuadrantLines,
          this.commandRaffRegression,
          this.commandErrorChannel,
          this.commandRectangle,
          this.commandFreehand,
          this.commandSpeedLines,
          this.commandPolyline});
    this.commandDrawing.Properties.ShowArrowStyle = ShowArrowStyle.Always;
    this.commandDrawing.Properties.Text = resources.GetString(StringTable.DecodeString(-1737410027));
    this.commandDrawing.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409985));
    // 
    // commandAddText
    // 
    this.commandAddText.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409982));
    this.commandAddText.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409940));
    this.commandAddText.Properties.Visible = false;
    this.commandAddText.Click += new CommandEventHandler(this.OnAddTextClick);
    // 
    // commandAddBuySymbol
    // 
    this.commandAddBuySymbol.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409649));
    this.commandAddBuySymbol.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409639));
    this.commandAddBuySymbol.Properties.Visible = false;
    this.commandAddBuySymbol.Click += new CommandEventHandler(this.OnAddBuySymbolClick);
    // 
    // commandAddSellSymbol
    // 
    this.commandAddSellSymbol.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409604));
    this.commandAddSellSymbol.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409594));
    this.commandAddSellSymbol.Properties.Visible = false;
    this.commandAddSellSymbol.Click += new CommandEventHandler(this.OnAddSellSymbolClick);
    // 
    // commandAddExitSymbol
    // 
    this.commandAddExitSymbol.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409559));
    this.commandAddExitSymbol.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409549));
    this.commandAddExitSymbol.Properties.Visible = false;
    this.commandAddExitSymbol.Click += new CommandEventHandler(this.OnAddExitSymbolClick);
    // 
    // commandAddTrendLine
    // 
    this.commandAddTrendLine.Properties.ImageIndex = 0;
    this.commandAddTrendLine.Properties.ImageList = this.scriptImageList;
    this.commandAddTrendLine.Properties.Text = resources.GetString(StringTable.DecodeString(-1737409770));
    this.commandAddTrendLine.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737409760));
    this.commandAddTrendLine.Click += new CommandEventHandler(this.OnAddTrendLineClick);
    // 
    // scriptImageList
    // 
    this.scriptImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.DecodeString(-1737409725))));
    this.scriptImageList.TransparentColor = System.Drawing.Color.Transparent;
    this.scriptImageList.Images.SetKeyName(0, StringTable.DecodeString(-1737409692));
    this.scriptImageList.Images.SetKeyName(1, StringTable.DecodeString(-1737410428));
    this.scriptImageList.Images.SetKeyName(2, StringTable.DecodeString(-1737410394));
    this.scriptImageList.Images.SetKeyName(3, StringTable.DecodeString(-1737410366));
    this.scriptImageList.Images.SetKeyName(4, StringTable.DecodeString(-1737410332));
    this.scriptImageList.Images.SetKeyName(5, StringTable.DecodeString(-1737410553));
    this.scriptImageList.Images.SetKeyName(6, StringTable.DecodeString(-1737410527));
    this.scriptImageList.Images.SetKeyName(7, StringTable.DecodeString(-1737410466));
    this.scriptImageList.Images.SetKeyName(8, StringTable.DecodeString(-1737410464));
    this.scriptImageList.Images.SetKeyName(9, StringTable.DecodeString(-1737410176));
    this.scriptImageList.Images.SetKeyName(10, StringTable.DecodeString(-1737410117));
    this.scriptImageList.Images.SetKeyName(11, StringTable.DecodeString(-1737410086));
    // 
    // commandEllipse
    // 
    this.commandEllipse.Properties.ImageIndex = 1;
    this.commandEllipse.Properties.ImageList = this.scriptImageList;
    this.commandEllipse.Properties.Text = resources.GetString(StringTable.DecodeString(-1737410051));
    this.commandEllipse.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737410297));
    this.commandEllipse.Click += new CommandEventHandler(this.OnEllipseClick);
    // 
    // commandFibonacciArcs
    // 
    this.commandFibonacciArcs.Properties.ImageIndex = 10;
    this.commandFibonacciArcs.Properties.ImageList = this.scriptImageList;
    this.commandFibonacciArcs.Properties.Text = resources.GetString(StringTable.DecodeString(-1737410262));
    this.commandFibonacciArcs.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737410252));
    this.commandFibonacciArcs.Click += new CommandEventHandler(this.OnFibonacciArcsClick);
    // 
    // commandFibonacciRetracements
    // 
    this.commandFibonacciRetracements.Properties.ImageIndex = 4;
    this.commandFibonacciRetracements.Properties.ImageList = this.scriptImageList;
    this.commandFibonacciRetracements.Properties.Text = resources.GetString(StringTable.DecodeString(-1737410217));
    this.commandFibonacciRetracements.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737410207));
    this.commandFibonacciRetracements.Click += new CommandEventHandler(this.OnFibonacciRetracementsClick);
    // 
    // commandFibonacciFan
    // 
    this.commandFibonacciFan.Properties.ImageIndex = 3;
    this.commandFibonacciFan.Properties.ImageList = this.scriptImageList;
    this.commandFibonacciFan.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423228));
    this.commandFibonacciFan.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423186));
    this.commandFibonacciFan.Click += new CommandEventHandler(this.OnFibonacciFanClick);
    // 
    // commandTironeLevels
    // 
    this.commandTironeLevels.Properties.ImageIndex = 5;
    this.commandTironeLevels.Properties.ImageList = this.scriptImageList;
    this.commandTironeLevels.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423183));
    this.commandTironeLevels.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423141));
    this.commandTironeLevels.Click += new CommandEventHandler(this.OnTironeLevelsClick);
    // 
    // commandFibonacciTimeZones
    // 
    this.commandFibonacciTimeZones.Properties.ImageIndex = 10;
    this.commandFibonacciTimeZones.Properties.ImageList = this.scriptImageList;
    this.commandFibonacciTimeZones.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423106));
    this.commandFibonacciTimeZones.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423352));
    this.commandFibonacciTimeZones.Click += new CommandEventHandler(this.OnFibonacciTimeZonesClick);
    // 
    // commandQuadrantLines
    // 
    this.commandQuadrantLines.Properties.ImageIndex = 6;
    this.commandQuadrantLines.Properties.ImageList = this.scriptImageList;
    this.commandQuadrantLines.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423317));
    this.commandQuadrantLines.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423307));
    this.commandQuadrantLines.Click += new CommandEventHandler(this.OnQuadrantLinesClick);
    // 
    // commandRaffRegression
    // 
    this.commandRaffRegression.Properties.ImageIndex = 11;
    this.commandRaffRegression.Properties.ImageList = this.scriptImageList;
    this.commandRaffRegression.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423272));
    this.commandRaffRegression.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423262));
    this.commandRaffRegression.Click += new CommandEventHandler(this.OnRaffRegressionClick);
    // 
    // commandErrorChannel
    // 
    this.commandErrorChannel.Properties.ImageIndex = 8;
    this.commandErrorChannel.Properties.ImageList = this.scriptImageList;
    this.commandErrorChannel.Properties.Text = resources.GetString(StringTable.DecodeString(-1737422971));
    this.commandErrorChannel.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737422929));
    this.commandErrorChannel.Click += new CommandEventHandler(this.OnErrorChannelClick);
    // 
    // commandRectangle
    // 
    this.commandRectangle.Properties.ImageIndex = 9;
    this.commandRectangle.Properties.ImageList = this.scriptImageList;
    this.commandRectangle.Properties.Text = resources.GetString(StringTable.DecodeString(-1737422926));
    this.commandRectangle.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737422884));
    this.commandRectangle.Click += new CommandEventHandler(this.OnRectangleClick);
    // 
    // commandFreehand
    // 
    this.commandFreehand.Properties.ImageIndex = 11;
    this.commandFreehand.Properties.ImageList = this.scriptImageList;
    this.commandFreehand.Properties.Text = resources.GetString(StringTable.DecodeString(-1737422849));
    this.commandFreehand.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423095));
    this.commandFreehand.Click += new CommandEventHandler(this.OnFreehandClick);
    // 
    // commandSpeedLines
    // 
    this.commandSpeedLines.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423060));
    this.commandSpeedLines.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423050));
    this.commandSpeedLines.Click += new CommandEventHandler(this.OnSpeedLinesClick);
    // 
    // commandPolyline
    // 
    this.commandPolyline.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423015));
    this.commandPolyline.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423005));
    this.commandPolyline.Click += new CommandEventHandler(this.OnPolylineClick);
    // 
    // commandAdvisors
    // 
    this.commandAdvisors.Commands.AddRange(new NCommand[] {
          this.commandAdvisorList,
          this.commandAdvisorDetails,
          this.commandAdvisorSelect,
          this.commandRunAdvisor,
          this.commandPickItem,
          this.commandImportSource});
    this.commandAdvisors.Properties.ShowArrowStyle = ShowArrowStyle.Always;
    this.commandAdvisors.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423738));
    this.commandAdvisors.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423728));
    this.commandAdvisors.Properties.Visible = false;
    // 
    // commandAdvisorList
    // 
    this.commandAdvisorList.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423693));
    this.commandAdvisorList.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423651));
    this.commandAdvisorList.Click += new CommandEventHandler(this.OnAdvisorListClick);
    // 
    // commandAdvisorDetails
    // 
    this.commandAdvisorDetails.Properties.BeginGroup = true;
    this.commandAdvisorDetails.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423648));
    this.commandAdvisorDetails.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423862));
    this.commandAdvisorDetails.Click += new CommandEventHandler(this.OnAdvisorDetailsClick);
    // 
    // commandAdvisorSelect
    // 
    this.commandAdvisorSelect.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423827));
    this.commandAdvisorSelect.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423817));
    this.commandAdvisorSelect.Click += new CommandEventHandler(this.OnAdvisorSelectClick);
    // 
    // commandRunAdvisor
    // 
    this.commandRunAdvisor.Properties.BeginGroup = true;
    this.commandRunAdvisor.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423782));
    this.commandRunAdvisor.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423772));
    this.commandRunAdvisor.Click += new CommandEventHandler(this.OnRunAdvisorClick);
    // 
    // commandPickItem
    // 
    this.commandPickItem.Properties.BeginGroup = true;
    this.commandPickItem.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423481));
    this.commandPickItem.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423471));
    this.commandPickItem.Click += new CommandEventHandler(this.OnPickItemClick);
    // 
    // commandImportSource
    // 
    this.commandImportSource.Properties.BeginGroup = true;
    this.commandImportSource.Properties.ImageIndex = 9;
    this.commandImportSource.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423436));
    this.commandImportSource.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423394));
    this.commandImportSource.Click += new CommandEventHandler(this.OnImportSourceClick);
    // 
    // commandTrade
    // 
    this.commandTrade.Commands.AddRange(new NCommand[] {
          this.commandPlaceOrder});
    this.commandTrade.Properties.ShowArrowStyle = ShowArrowStyle.Always;
    this.commandTrade.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423391));
    this.commandTrade.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423605));
    // 
    // commandPlaceOrder
    // 
    this.commandPlaceOrder.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423570));
    this.commandPlaceOrder.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423560));
    this.commandPlaceOrder.Click += new CommandEventHandler(this.OnPlaceOrderClick);
    // 
    // commandPages
    // 
    this.commandPages.Commands.AddRange(new NCommand[] {
          this.commandPage1,
          this.commandPage2,
          this.commandPage3,
          this.commandPage4});
    this.commandPages.Properties.ShowArrowStyle = ShowArrowStyle.Always;
    this.commandPages.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423525));
    this.commandPages.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423515));
    // 
    // commandPage1
    // 
    this.commandPage1.Properties.Text = resources.GetString(StringTable.DecodeString(-1737424248));
    this.commandPage1.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737424238));
    this.commandPage1.Click += new CommandEventHandler(this.OnPage1Click);
    // 
    // commandPage2
    // 
    this.commandPage2.Properties.Text = resources.GetString(StringTable.DecodeString(-1737424203));
    this.commandPage2.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737424161));
    this.commandPage2.Click += new CommandEventHandler(this.OnPage2Click);
    // 
    // commandPage3
    // 
    this.commandPage3.Properties.Text = resources.GetString(StringTable.DecodeString(-1737424158));
    this.commandPage3.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737424372));
    this.commandPage3.Click += new CommandEventHandler(this.OnPage3Click);
    // 
    // commandPage4
    // 
    this.commandPage4.Properties.Text = resources.GetString(StringTable.DecodeString(-1737424337));
    this.commandPage4.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737424327));
    this.commandPage4.Click += new CommandEventHandler(this.OnPage4Click);
    // 
    // commandReports
    // 
    this.commandReports.Commands.AddRange(new NCommand[] {
          this.commandTradeReport});
    this.commandReports.Properties.ShowArrowStyle = ShowArrowStyle.Always;
    this.commandReports.Properties.Text = resources.GetString(StringTable.DecodeString(-1737424292));
    this.commandReports.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737424282));
    // 
    // commandTradeReport
    // 
    this.commandTradeReport.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423991));
    this.commandTradeReport.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423981));
    this.commandTradeReport.Click += new CommandEventHandler(this.OnTradeReportClick);
    // 
    // commandLinks
    // 
    this.commandLinks.Commands.AddRange(new NCommand[] {
          this.commandLink1,
          this.commandLink2});
    this.commandLinks.Properties.ShowArrowStyle = ShowArrowStyle.Always;
    this.commandLinks.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423946));
    this.commandLinks.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737423936));
    this.commandLinks.Properties.Visible = false;
    // 
    // commandLink1
    // 
    this.commandLink1.Properties.Text = resources.GetString(StringTable.DecodeString(-1737423901));
    this.commandLink1.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737424115));
    this.commandLink1.Click += new CommandEventHandler(this.OnLink1Click);
    // 
    // commandLink2
    // 
    this.commandLink2.Properties.Text = resources.GetString(StringTable.DecodeString(-1737424112));
    this.commandLink2.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737424070));
    this.commandLink2.Click += new CommandEventHandler(this.OnLink2Click);
    // 
    // commandSearch
    // 
    this.commandSearch.Commands.AddRange(new NCommand[] {
          this.commandRecordSearch});
    this.commandSearch.Properties.ShowArrowStyle = ShowArrowStyle.Always;
    this.commandSearch.Properties.Text = resources.GetString(StringTable.DecodeString(-1737424035));
    this.commandSearch.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737424025));
    // 
    // commandRecordSearch
    // 
    this.commandRecordSearch.Properties.Text = resources.GetString(StringTable.DecodeString(-1737424758));
    this.commandRecordSearch.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737424748));
    this.commandRecordSearch.Click += new CommandEventHandler(this.OnRecordSearchClick);
    // 
    // commandHelp
    // 
    this.commandHelp.Commands.AddRange(new NCommand[] {
          this.commandHelpContents,
          this.commandHelpOnline,
          this.commandAbout});
    this.commandHelp.Properties.ImageList = this.imageList2;
    this.commandHelp.Properties.ShowArrowStyle = ShowArrowStyle.Always;
    this.commandHelp.Properties.Text = resources.GetString(StringTable.DecodeString(-1737424713));
    this.commandHelp.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737424703));
    // 
    // commandHelpContents
    // 
    this.commandHelpContents.Properties.ImageIndex = 6;
    this.commandHelpContents.Properties.ImageList = this.imageList4;
    this.commandHelpContents.Properties.Text = resources.GetString(StringTable.DecodeString(-1737424668));
    this.commandHelpContents.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737424882));
    this.commandHelpContents.Properties.Visible = false;
    this.commandHelpContents.Click += new CommandEventHandler(this.OnHelpContentsClick);
    // 
    // commandHelpOnline
    // 
    this.commandHelpOnline.Properties.Text = resources.GetString(StringTable.DecodeString(-1737424879));
    this.commandHelpOnline.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737424837));
    this.commandHelpOnline.Properties.Visible = false;
    this.commandHelpOnline.Click += new CommandEventHandler(this.OnHelpOnlineClick);
    // 
    // commandAbout
    // 
    this.commandAbout.Properties.Text = resources.GetString(StringTable.DecodeString(-1737424802));
    this.commandAbout.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737424792));
    this.commandAbout.Click += new CommandEventHandler(this.OnAboutClick);
    // 
    // localToolBar
    // 
    resources.ApplyResources(this.localToolBar, StringTable.DecodeString(-1737424501));
    this.localToolBar.Commands.AddRange(new NCommand[] {
          this.commandPriceStyleLabel,
          this.commandPriceStyleCombo,
          this.commandIndicatorLabel,
          this.commandIndicatorCombo});
    this.localToolBar.DefaultLocation = new System.Drawing.Point(0, 26);
    this.localToolBar.Name = StringTable.DecodeString(-1737424501);
    this.localToolBar.PrefferedRowIndex = 1;
    this.localToolBar.RowIndex = 1;
    // 
    // commandPriceStyleLabel
    // 
    this.commandPriceStyleLabel.Properties.Selectable = false;
    this.commandPriceStyleLabel.Properties.Style = CommandStyle.TextOnly;
    this.commandPriceStyleLabel.Properties.Text = resources.GetString(StringTable.DecodeString(-1737424492));
    this.commandPriceStyleLabel.Properties.TooltipHeading = false;
    this.commandPriceStyleLabel.Properties.TooltipImage = false;
    this.commandPriceStyleLabel.Properties.TooltipShortcut = false;
    this.commandPriceStyleLabel.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737424450));
    // 
    // commandPriceStyleCombo
    // 
    this.commandPriceStyleCombo.ControlText = string.Empty;
    this.commandPriceStyleCombo.Items.AddRange(new object[] {
          new NListBoxItem(StringTable.DecodeString(-1737424447), 4, false, 0, new System.Drawing.Size(0, 0)),
          new NListBoxItem(StringTable.DecodeString(-1737424428), 0, false, 0, new System.Drawing.Size(0, 0)),
          new NListBoxItem(StringTable.DecodeString(-1737424409), 1, false, 0, new System.Drawing.Size(0, 0)),
          new NListBoxItem(StringTable.DecodeString(-1737424390), 2, false, 0, new System.Drawing.Size(0, 0)),
          new NListBoxItem(StringTable.DecodeString(-1737424627), 8, false, 0, new System.Drawing.Size(0, 0)),
          new NListBoxItem(StringTable.DecodeString(-1737424612), 3, false, 0, new System.Drawing.Size(0, 0)),
          new NListBoxItem(StringTable.DecodeString(-1737424605), 4, false, 0, new System.Drawing.Size(0, 0))});
    this.commandPriceStyleCombo.ListProperties.ColumnOnLeft = false;
    this.commandPriceStyleCombo.PrefferedWidth = 165;
    this.commandPriceStyleCombo.Properties.ImageList = this.imageList3;
    this.commandPriceStyleCombo.Properties.ShowArrowStyle = ShowArrowStyle.Always;
    this.commandPriceStyleCombo.Properties.Text = resources.GetString(StringTable.DecodeString(-1737411486));
    this.commandPriceStyleCombo.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737411186));
    this.commandPriceStyleCombo.Click += new CommandEventHandler(this.OnPriceStyleComboClick);
    // 
    // commandIndicatorLabel
    // 
    this.commandIndicatorLabel.Properties.Selectable = false;
    this.commandIndicatorLabel.Properties.Style = CommandStyle.TextOnly;
    this.commandIndicatorLabel.Properties.Text = resources.GetString(StringTable.DecodeString(-1737424568));
    this.commandIndicatorLabel.Properties.TooltipHeading = false;
    this.commandIndicatorLabel.Properties.TooltipImage = false;
    this.commandIndicatorLabel.Properties.TooltipShortcut = false;
    this.commandIndicatorLabel.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737424558));
    // 
    // commandIndicatorCombo
    // 
    this.commandIndicatorCombo.ControlText = string.Empty;
    this.commandIndicatorCombo.ListProperties.ColumnOnLeft = false;
    this.commandIndicatorCombo.PrefferedWidth = 220;
    this.commandIndicatorCombo.Properties.ImageList = this.imageList3;
    this.commandIndicatorCombo.Properties.ShowArrowStyle = ShowArrowStyle.Always;
    this.commandIndicatorCombo.Properties.Text = resources.GetString(StringTable.DecodeString(-1737411181));
    this.commandIndicatorCombo.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737411138));
    this.commandIndicatorCombo.Click += new CommandEventHandler(this.OnIndicatorComboClick);
    // 
    // mainToolBar
    // 
    resources.ApplyResources(this.mainToolBar, StringTable.DecodeString(-1737424523));
    this.mainToolBar.Commands.AddRange(new NCommand[] {
          this.commandToolZoomIn,
          this.commandToolZoomReset,
          this.commandToolScrollLeft,
          this.commandToolScrollRight,
          this.commandToolLoadTemplate,
          this.commandToolResetChart,
          this.commandPeriod1Minute,
          this.commandPeriod5Minutes,
          this.commandPeriod15Minutes,
          this.commandPeriod30Minutes,
          this.commandPeriodHourly,
          this.commandPeriodDaily,
          this.commandPeriodWeekly,
          this.commandPeriodMonthly});
    this.mainToolBar.DefaultLocation = new System.Drawing.Point(544, 26);
    this.mainToolBar.ImageList = this.imageList4;
    this.mainToolBar.Name = StringTable.DecodeString(-1737424523);
    this.mainToolBar.PrefferedRowIndex = 1;
    this.mainToolBar.RowIndex = 1;
    // 
    // commandToolZoomIn
    // 
    this.commandToolZoomIn.Properties.ImageIndex = 11;
    this.commandToolZoomIn.Properties.Text = resources.GetString(StringTable.DecodeString(-1737421154));
    this.commandToolZoomIn.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737421144));
    this.commandToolZoomIn.Click += new CommandEventHandler(this.OnToolZoomInClick);
    // 
    // commandToolZoomReset
    // 
    this.commandToolZoomReset.Properties.ImageIndex = 12;
    this.commandToolZoomReset.Properties.Text = resources.GetString(StringTable.DecodeString(-1737421109));
    this.commandToolZoomReset.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737421099));
    this.commandToolZoomReset.Click += new CommandEventHandler(this.OnToolZoomResetClick);
    // 
    // commandToolScrollLeft
    // 
    this.commandToolScrollLeft.Properties.BeginGroup = true;
    this.commandToolScrollLeft.Properties.ImageIndex = 13;
    this.commandToolScrollLeft.Properties.Text = resources.GetString(StringTable.DecodeString(-1737421064));
    this.commandToolScrollLeft.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737421311));
    this.commandToolScrollLeft.Click += new CommandEventHandler(this.OnToolScrollLeftClick);
    // 
    // commandToolScrollRight
    // 
    this.commandToolScrollRight.Properties.ImageIndex = 14;
    this.commandToolScrollRight.Properties.Text = resources.GetString(StringTable.DecodeString(-1737421277));
    this.commandToolScrollRight.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737421236));
    this.commandToolScrollRight.Click += new CommandEventHandler(this.OnToolScrollRightClick);
    // 
    // commandToolLoadTemplate
    // 
    this.commandToolLoadTemplate.Properties.BeginGroup = true;
    this.commandToolLoadTemplate.Properties.ImageIndex = 15;
    this.commandToolLoadTemplate.Properties.Text = resources.GetString(StringTable.DecodeString(-1737421202));
    this.commandToolLoadTemplate.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737421193));
    this.commandToolLoadTemplate.Click += new CommandEventHandler(this.OnToolLoadTemplateClick);
    // 
    // commandToolResetChart
    // 
    this.commandToolResetChart.Properties.BeginGroup = true;
    this.commandToolResetChart.Properties.ImageIndex = 16;
    this.commandToolResetChart.Properties.Text = resources.GetString(StringTable.DecodeString(-1737420903));
    this.commandToolResetChart.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737420894));
    this.commandToolResetChart.Click += new CommandEventHandler(this.OnToolResetChartClick);
    // 
    // commandPeriod1Minute
    // 
    this.commandPeriod1Minute.Properties.BeginGroup = true;
    this.commandPeriod1Minute.Properties.ImageIndex = 17;
    this.commandPeriod1Minute.Properties.Text = resources.GetString(StringTable.DecodeString(-1737420860));
    this.commandPeriod1Minute.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737420819));
    this.commandPeriod1Minute.Click += new CommandEventHandler(this.OnPeriod1MinuteClick);
    // 
    // commandPeriod5Minutes
    // 
    this.commandPeriod5Minutes.Properties.ImageIndex = 18;
    this.commandPeriod5Minutes.Properties.Text = resources.GetString(StringTable.DecodeString(-1737421041));
    this.commandPeriod5Minutes.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737421032));
    this.commandPeriod5Minutes.Click += new CommandEventHandler(this.OnPeriod5MinutesClick);
    // 
    // commandPeriod15Minutes
    // 
    this.commandPeriod15Minutes.Properties.ImageIndex = 19;
    this.commandPeriod15Minutes.Properties.Text = resources.GetString(StringTable.DecodeString(-1737420998));
    this.commandPeriod15Minutes.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737420989));
    this.commandPeriod15Minutes.Click += new CommandEventHandler(this.OnPeriod15MinutesClick);
    // 
    // commandPeriod30Minutes
    // 
    this.commandPeriod30Minutes.Properties.ImageIndex = 20;
    this.commandPeriod30Minutes.Properties.Text = resources.GetString(StringTable.DecodeString(-1737420955));
    this.commandPeriod30Minutes.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737421682));
    this.commandPeriod30Minutes.Click += new CommandEventHandler(this.OnPeriod30MinutesClick);
    // 
    // commandPeriodHourly
    // 
    this.commandPeriodHourly.Properties.ImageIndex = 21;
    this.commandPeriodHourly.Properties.Text = resources.GetString(StringTable.DecodeString(-1737421680));
    this.commandPeriodHourly.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737421639));
    this.commandPeriodHourly.Click += new CommandEventHandler(this.OnPeriodHourlyClick);
    // 
    // commandPeriodDaily
    // 
    this.commandPeriodDaily.Properties.ImageIndex = 22;
    this.commandPeriodDaily.Properties.Text = resources.GetString(StringTable.DecodeString(-1737421605));
    this.commandPeriodDaily.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737421596));
    this.commandPeriodDaily.Click += new CommandEventHandler(this.OnPeriodDailyClick);
    // 
    // commandPeriodWeekly
    // 
    this.commandPeriodWeekly.Properties.ImageIndex = 23;
    this.commandPeriodWeekly.Properties.Text = resources.GetString(StringTable.DecodeString(-1737421818));
    this.commandPeriodWeekly.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737421777));
    this.commandPeriodWeekly.Click += new CommandEventHandler(this.OnPeriodWeeklyClick);
    // 
    // commandPeriodMonthly
    // 
    this.commandPeriodMonthly.Properties.ImageIndex = 24;
    this.commandPeriodMonthly.Properties.Text = resources.GetString(StringTable.DecodeString(-1737421775));
    this.commandPeriodMonthly.Properties.TooltipText = resources.GetString(StringTable.DecodeString(-1737421734));
    this.commandPeriodMonthly.Click += new CommandEventHandler(this.OnPeriodMonthlyClick);
    // 
    // calculatorDropDown
    // 
    resources.ApplyResources(this.calculatorDropDown, StringTable.DecodeString(-1737421700));
    this.calculatorDropDown.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
    // 
    // calculatorDropDown.Calculator
    // 
    this.calculatorDropDown.Calculator.AccessibleDescription = resources.GetString(StringTable.DecodeString(-1737421432));
    this.calculatorDropDown.Calculator.AccessibleName = resources.GetString(StringTable.DecodeString(-1737421389));
    this.calculatorDropDown.Calculator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject(StringTable.DecodeString(-1737421339))));
    this.calculatorDropDown.Calculator.BackColor = System.Drawing.Color.Transparent;
    this.calculatorDropDown.Calculator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(StringTable.DecodeString(-1737421537))));
    this.calculatorDropDown.Calculator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject(StringTable.DecodeString(-1737421520))));
    this.calculatorDropDown.Calculator.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject(StringTable.DecodeString(-1737421445))));
    this.calculatorDropDown.Calculator.Font = ((System.Drawing.Font)(resources.GetObject(StringTable.DecodeString(-1737422185))));
    this.calculatorDropDown.Calculator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject(StringTable.DecodeString(-1737422157))));
    this.calculatorDropDown.Calculator.Location = ((System.Drawing.Point)(resources.GetObject(StringTable.DecodeString(-1737422100))));
    this.calculatorDropDown.Calculator.MaximumSize = ((System.Drawing.Size)(resources.GetObject(StringTable.DecodeString(-1737422332))));
    this.calculatorDropDown.Calculator.Name = string.Empty;
    this.calculatorDropDown.Calculator.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject(StringTable.DecodeString(-1737422279))));
    this.calculatorDropDown.Calculator.ShowDisplay = false;
    this.calculatorDropDown.Calculator.TabIndex = ((int)(resources.GetObject(StringTable.DecodeString(-1737422226))));
    this.calculatorDropDown.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
    this.calculatorDropDown.Label.ContentAlign = System.Drawing.ContentAlignment.MiddleRight;
    this.calculatorDropDown.Label.Padding = new Nevron.UI.NPadding(2, 2, 2, 4);
    this.calculatorDropDown.Label.Style.FontInfo = new Nevron.UI.NThemeFontInfo(StringTable.DecodeString(-1737396810), 8.25F, Nevron.GraphicsCore.FontStyleEx.Regular);
    this.calculatorDropDown.Label.Style.TextRenderMode = Nevron.UI.TextRenderMode.Default;
    this.calculatorDropDown.Label.Text = resources.GetString(StringTable.DecodeString(-1737421946));
    this.calculatorDropDown.Name = StringTable.DecodeString(-1737421700);
    this.calculatorDropDown.Popup.ActivateOnDisplay = true;
    this.calculatorDropDown.Popup.HostedControl = this.calculatorDropDown.Calculator;
    this.calculatorDropDown.Popup.Location = new System.Drawing.Point(0, 0);
    this.calculatorDropDown.Popup.Padding = new Nevron.UI.NPadding(2);
    this.calculatorDropDown.Popup.Size = new Nevron.GraphicsCore.NSize(240, 220);
    this.calculatorDropDown.Popup.SizeStyle = Nevron.UI.PopupSizeStyle.Content;
    // 
    // statusBar
    // 
    resources.ApplyResources(this.statusBar, StringTable.DecodeString(-1737421913));
    this.statusBar.Name = StringTable.DecodeString(-1737421913);
    this.statusBar.Panels.AddRange(new NStatusBarPanel[] {
          this.panelStatus,
          this.panelInfo});
    this.statusBar.ShowPanels = true;
    // 
    // panelStatus
    // 
    resources.ApplyResources(this.panelStatus, StringTable.DecodeString(-1737421899));
    this.panelStatus.BorderStyle = Nevron.UI.BorderStyle3D.Etched;
    // 
    // panelInfo
    // 
    resources.ApplyResources(this.panelInfo, StringTable.DecodeString(-1737421858));
    this.panelInfo.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
    this.panelInfo.BorderStyle = Nevron.UI.BorderStyle3D.Etched;
    // 
    // helpLabel
    // 
    resources.ApplyResources(this.helpLabel, StringTable.DecodeString(-1737421849));
    this.helpLabel.BackColor = System.Drawing.Color.Transparent;
    this.helpLabel.FillInfo.Color = System.Drawing.Color.FromArgb(255, 255, 255);
    this.helpLabel.FillInfo.FillStyle = Nevron.UI.WinForm.Controls.FillStyle.Solid;
    this.helpLabel.Item.ContentAlign = System.Drawing.ContentAlignment.MiddleCenter;
    this.helpLabel.Name = StringTable.DecodeString(-1737421849);
    this.helpLabel.ShadowInfo.Draw = false;
    this.helpLabel.SizeToContent = true;
    this.helpLabel.StrokeInfo.PenWidth = 3;
    this.helpLabel.StrokeInfo.Rounding = 5;
    // 
    // dockManager
    // 
    this.dockManager.Form = this;
    this.dockManager.GroupBorderStyle = Nevron.UI.BorderStyle3D.Raised;
    this.dockManager.Palette.Scheme = ColorScheme.Office2010Silver;
    this.dockManager.RootContainerZIndex = 0;
    this.dockManager.UndockToleranceSize = 2;
    this.dockManager.RootContainer.RootZone.Orientation = System.Windows.Forms.Orientation.Horizontal;
    // 
    // heartbeatTimer
    // 
    this.heartbeatTimer.Enabled = true;
    this.heartbeatTimer.Interval = 5000;
    this.heartbeatTimer.Tick += new System.EventHandler(this.OnHeartbeatTick);
    // 
    // TradingSession
    // 
    resources.ApplyResources(this, StringTable.DecodeString(-1737407904));
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this.statusBar);
    this.Name = StringTable.DecodeString(-1737421839);
    this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
    this.Load += new System.EventHandler(this.OnFormLoad);
    ((System.ComponentModel.ISupportInitialize)(this.commandBarsManager)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.calculatorDropDown.Calculator)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.panelStatus)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.panelInfo)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.helpLabel)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
    this.ResumeLayout(false);
  }

  /// <summary>
  /// Reads the static serverAddress, so every instance sees the value last passed to
  /// SetServerAddress.
  /// </summary>
  public IPAddress ServerAddress
  {
    get { return serverAddress; }
  }

  public void SetServerAddress(IPAddress address)
  {
    serverAddress = address;
  }

  /// <summary>
  /// Like ServerAddress, this reads a static field that is set through SetServerPort.
  /// </summary>
  public int ServerPort
  {
    get { return serverPort; }
  }

  public void SetServerPort(int port)
  {
    serverPort = port;
  }

  /// <summary>
  /// Backed by the static traderId; OnHeartbeatTick and OnChangePasswordClick send this value to
  /// the server.
  /// </summary>
  public string TraderId
  {
    get { return traderId; }
  }

  public void SetTraderId(string id)
  {
    traderId = id;
  }

  /// <summary>
  /// Backed by the static traderPassword, which SetTraderPassword replaces.
  /// </summary>
  public string TraderPassword
  {
    get { return traderPassword; }
  }

  public void SetTraderPassword(string password)
  {
    traderPassword = password;
  }

  /// <summary>
  /// Asks for confirmation and cancels the close on any answer but OK. On OK it saves the window
  /// state, stops the status monitor session, the helper threads and the timers, and then ends the
  /// process directly rather than letting the form finish closing.
  /// </summary>
  private void OnFormClosing(object sender, FormClosingEventArgs e)
  {
    DialogResult result = MessageBox.Show(StringTable.DecodeString(-1737422077), StringTable.DecodeString(-1737422044), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
    if (result != DialogResult.OK)
    {
      e.Cancel = true;
      return;
    }
    M4.Properties.Settings.Default.WindowState = this.WindowState;
    // Bounds are stored only for a normal window, so closing while maximized or minimized keeps
    // the last normal position and size. OnFormLoad restores from these values.
    if (this.WindowState == FormWindowState.Normal)
    {
      M4.Properties.Settings.Default.LastPos = this.Location;
      M4.Properties.Settings.Default.LastSize = this.Size;
    }
    M4.Properties.Settings.Default.Save();
    if (ordersView != null)
    {
      ordersView.ResetState();
    }
    if (monitor != null)
    {
      monitor.StopSession();
      monitor = null;
    }
    // Settings are saved a second time, after the monitor session has stopped.
    M4.Properties.Settings.Default.Save();
    if (pingThread != null)
    {
      pingThread.Abort();
    }
    if (messageThread != null)
    {
      messageThread.Abort();
    }
    if (orderThread != null)
    {
      orderThread.Abort();
    }
    if (ordersView != null && ordersView.RefreshTimer != null)
    {
      ordersView.RefreshTimer.Stop();
    }
    // LoginDialog is the static dialog from ShowLogin; its reconnect timer is stopped here as
    // well.
    if (LoginDialog.ReconnectTimer != null)
    {
      LoginDialog.ReconnectTimer.Stop();
    }
    System.Diagnostics.Process.GetCurrentProcess().Kill();
    Helpers.KillOwnProcess();
    System.Environment.Exit(0);
  }

  /// <summary>
  /// Enables or disables, as one group, the commands that need an active chart.
  /// Application.DoEvents lets pending messages, such as command repaints, be processed before the
  /// caller continues. OnFormLoad calls this with false and then re-enables the open chart command,
  /// which belongs to the group.
  /// </summary>
  private void SetChartCommandsEnabled(bool enabled)
  {
    commandPickItem.Enabled = enabled;
    commandRunAdvisor.Enabled = enabled;
    commandChart.Enabled = enabled;
    commandAdvisorList.Enabled = enabled;
    commandSaveChart.Enabled = enabled;
    commandPriceStyleCombo.Enabled = enabled;
    commandIndicatorCombo.Enabled = enabled;
    commandToolZoomIn.Enabled = enabled;
    commandToolZoomReset.Enabled = enabled;
    commandToolScrollLeft.Enabled = enabled;
    commandToolLoadTemplate.Enabled = enabled;
    commandToolScrollRight.Enabled = enabled;
    commandToolResetChart.Enabled = enabled;
    commandOpenChartFile.Enabled = enabled;
    commandSaveImage.Enabled = enabled;
    commandSaveTemplate.Enabled = enabled;
    commandExportData.Enabled = enabled;
    commandPrint.Enabled = enabled;
    commandThreeD.Enabled = enabled;
    commandLogScale.Enabled = enabled;
    commandSeparators.Enabled = enabled;
    commandXGrid.Enabled = enabled;
    commandYGrid.Enabled = enabled;
    commandDarvasBoxes.Enabled = enabled;
    commandColors.Enabled = enabled;
    commandDrawing.Enabled = enabled;
    commandZoomIn.Enabled = enabled;
    commandZoomReset.Enabled = enabled;
    commandLoadTemplate.Enabled = enabled;
    commandScrollLeft.Enabled = enabled;
    commandScrollRight.Enabled = enabled;
    commandPriceStyle.Enabled = enabled;
    commandImportSource.Enabled = enabled;
    Application.DoEvents();
  }

  /// <summary>
  /// Shows an open dialog with the default filter and the desktop as the start folder.
  /// </summary>
  private static string OpenFile()
  {
    return OpenFile(string.Empty, string.Empty);
  }

  /// <summary>
  /// An empty filter or directory falls back to the default filter and the desktop. The return
  /// value is the chosen path, or the dialog's empty FileName when the user cancels, so callers
  /// test it with File.Exists or string.IsNullOrEmpty.
  /// </summary>
  private static string OpenFile(string filter, string directory)
  {
    OpenFileDialog dialog = new OpenFileDialog();
    dialog.Filter = string.IsNullOrEmpty(filter) ? StringTable.DecodeString(-1737393527) : filter;
    dialog.InitialDirectory = string.IsNullOrEmpty(directory) ? System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory) : directory;
    dialog.Title = StringTable.DecodeString(-1737393493);
    dialog.CheckFileExists = true;
    dialog.ShowDialog();
    return dialog.FileName;
  }

  /// <summary>
  /// Always starts in the desktop folder and allows a new file name. On cancel it returns the empty
  /// FileName; SaveWorkspace checks for that before writing, while OnSaveTemplateClick passes it
  /// straight on.
  /// </summary>
  private static string SaveFile(string filter)
  {
    SaveFileDialog dialog = new SaveFileDialog();
    dialog.Filter = string.IsNullOrEmpty(filter) ? StringTable.DecodeString(-1737393527) : filter;
    dialog.Title = StringTable.DecodeString(-1737393504);
    dialog.CheckFileExists = false;
    dialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
    dialog.ShowDialog();
    return dialog.FileName;
  }

  /// <summary>
  /// Spins with Application.DoEvents until the worker is free, because RunWorkerAsync throws while
  /// a run is in progress; the UI stays responsive meanwhile. Any exception is swallowed, so a
  /// failed start plays nothing and reports nothing.
  /// </summary>
  public void PlaySounds(string argument)
  {
    try
    {
      while (backgroundWorker1.IsBusy)
      {
        Application.DoEvents();
      }
      backgroundWorker1.RunWorkerAsync(argument);
    }
    catch
    {
    }
  }

  /// <summary>
  /// Treats the argument as a comma-separated list and plays one or more sound files per item, in
  /// order, on the worker thread. previous holds the last item after any trimming, so the choice
  /// made for a marked item depends on the item before it.
  /// </summary>
  private void OnPlaySoundsDoWork(object sender, DoWorkEventArgs e)
  {
    string[] items = e.Argument.ToString().Split(new char[] { ',' });
    string previous = string.Empty;
    foreach (string text in items)
    {
      string item = text;
      // An item containing the marker string loses its first and last characters, so an item of
      // length 4 keeps its two middle characters. If what remains is longer than one character and
      // the previous item is none of the three listed values, one fixed sound file plays;
      // otherwise each remaining character is played as its own file.
      if (item.IndexOf(StringTable.DecodeString(-1737415015)) != -1)
      {
        item = item.Substring(1, item.Length - 2);
        if (item.Length > 1 && previous != StringTable.DecodeString(-1737392919) && previous != StringTable.DecodeString(-1737422023) && previous != StringTable.DecodeString(-1737422008))
        {
          ShellLauncher.PlaySound(Application.StartupPath + StringTable.DecodeString(-1737421994), 0, 131072);
        }
        else
        {
          for (int j = 0; j < item.Length; j++)
          {
            // The file path is the startup folder, a prefix, the single character and then a
            // suffix, so a two-character item plays two files in sequence.
            ShellLauncher.PlaySound(Application.StartupPath + StringTable.DecodeString(-1737421954) + item[j] + StringTable.DecodeString(-1737421966), 0, 131072);
          }
        }
      }
      else
      {
        // An unmarked item is used whole as the middle part of the file path.
        ShellLauncher.PlaySound(Application.StartupPath + StringTable.DecodeString(-1737421954) + item + StringTable.DecodeString(-1737421966), 0, 131072);
      }
      previous = item;
    }
  }

  /// <summary>
  /// Signs the request with the token and secret stored in the application settings and posts the
  /// URL-encoded message. Any failure is reported in a message box rather than thrown.
  /// </summary>
  public void PostTweet(string message)
  {
    TwitterClient client = new TwitterClient();
    client.SetToken(M4.Properties.Settings.Default.oauth_token);
    client.SetTokenSecret(M4.Properties.Settings.Default.oauth_secret);
    try
    {
      client.SendRequest(TwitterClient.HttpMethod.POST, StringTable.DecodeString(-1737422713), StringTable.DecodeString(-1737422662) + client.UrlEncode(message));
    }
    catch (Exception ex)
    {
      MessageBox.Show(string.Format(StringTable.DecodeString(-1737422644), ex.Message), StringTable.DecodeString(-1737422612), MessageBoxButtons.OK, MessageBoxIcon.Hand);
    }
  }

  /// <summary>
  /// Replaces Advisors with everything AdvisorStore loads. On an InstallException the previous list
  /// stays as it was and the message is shown; other exceptions propagate to the caller.
  /// </summary>
  public void LoadAdvisors()
  {
    try
    {
      Advisors = new AdvisorStore().LoadAll();
    }
    catch (InstallException ex)
    {
      MessageBox.Show(ex.Message, StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }
  }

  /// <summary>
  /// Close raises FormClosing, so the confirmation and shutdown in OnFormClosing apply here too.
  /// </summary>
  private void OnExitClick(object sender, CommandEventArgs e)
  {
    Close();
  }

  /// <summary>
  /// Like the other chart handlers, this does nothing until a chart document has made CurrentChart
  /// non-null.
  /// </summary>
  private void OnPrintClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.StockChart.PrintChart();
  }

  private void OnSaveImageClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.SaveChartImage();
  }

  private void OnOpenChartFileClick(object sender, CommandEventArgs e)
  {
    this.OpenChartFile();
  }

  /// <summary>
  /// Opens a chart saved to a file as a new document; a cancelled dialog or a missing file leaves
  /// everything unchanged. Unlike OnNewChartClick, the panel is created without the status monitor.
  /// The tab's placeholder title is replaced by the loaded chart's symbol once LoadChartFile
  /// returns.
  /// </summary>
  private void OpenChartFile()
  {
    string fileName = OpenFile();
    if (!File.Exists(fileName))
    {
      return;
    }

    StockChartPanel chart = new StockChartPanel();
    chart.Dock = System.Windows.Forms.DockStyle.Fill;

    NUIDocument document = new NUIDocument(StringTable.DecodeString(-1737403553), -1, chart);

    this.dockManager.DocumentManager.AddDocument(document);

    chart.LoadChartFile(fileName);
    document.Text = chart.StockChart.Symbol;
  }

  /// <summary>
  /// An empty file name is passed here, whereas SaveWorkspace passes a full path.
  /// </summary>
  private void OnSaveChartClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.SaveChartFile(string.Empty);
  }

  /// <summary>
  /// Toggles from the chart's own state rather than from the menu check, so each click brings the
  /// check mark back in line with the chart. The grid, separator and 3D handlers follow the same
  /// pattern.
  /// </summary>
  private void OnDarvasBoxesClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    bool shown = this.CurrentChart.StockChart.DarvasBoxes;
    this.commandDarvasBoxes.Checked = !shown;
    this.CurrentChart.StockChart.DarvasBoxes = this.commandDarvasBoxes.Checked;
  }

  private void OnLogScaleClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    // Only the semi-log scale counts as logarithmic: from semi-log the chart goes to linear, and
    // from any other scale type it goes to semi-log.
    bool logarithmic = this.CurrentChart.StockChart.ScaleType == STOCKCHARTXLib.ScaleType.stSemiLogScale;
    this.commandLogScale.Checked = !logarithmic;
    this.CurrentChart.StockChart.ScaleType = !logarithmic ? STOCKCHARTXLib.ScaleType.stSemiLogScale : STOCKCHARTXLib.ScaleType.stLinearScale;
  }

  private void OnXGridClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    bool shown = !this.CurrentChart.StockChart.XGrid;
    this.commandXGrid.Checked = shown;
    this.CurrentChart.StockChart.XGrid = shown;
  }

  private void OnYGridClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    bool shown = !this.CurrentChart.StockChart.YGrid;
    this.commandYGrid.Checked = shown;
    this.CurrentChart.StockChart.YGrid = shown;
  }

  private void OnSeparatorsClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    bool shown = !this.CurrentChart.StockChart.HorizontalSeparators;
    this.commandSeparators.Checked = shown;
    this.CurrentChart.StockChart.HorizontalSeparators = shown;
  }

  private void OnAddTextClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    // Every drawing handler sets IsUserEditing before asking the chart to start the object.
    this.CurrentChart.IsUserEditing = true;
    this.CurrentChart.StockChart.AddUserDefinedText(StringTable.DecodeString(-1737422601));
    this.CurrentChart.StockChart.Focus();
  }

  private void OnAddBuySymbolClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.IsUserEditing = true;
    // The object name is a fixed prefix plus the current count of buy symbols, so with two already
    // on the chart the new name ends in 2. Sell and exit symbols use their own prefixes and
    // counts.
    this.CurrentChart.StockChart.AddUserSymbolObject(STOCKCHARTXLib.SymbolType.soBuySymbolObject, StringTable.DecodeString(-1737422839) + System.Convert.ToString(this.CurrentChart.StockChart.GetObjectCount(STOCKCHARTXLib.ObjectType.otBuySymbolObject)), string.Empty);
  }

  private void OnAddSellSymbolClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.IsUserEditing = true;
    this.CurrentChart.StockChart.AddUserSymbolObject(STOCKCHARTXLib.SymbolType.soSellSymbolObject, StringTable.DecodeString(-1737422818) + System.Convert.ToString(this.CurrentChart.StockChart.GetObjectCount(STOCKCHARTXLib.ObjectType.otSellSymbolObject)), string.Empty);
  }

  private void OnAddExitSymbolClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.IsUserEditing = true;
    this.CurrentChart.StockChart.AddUserSymbolObject(STOCKCHARTXLib.SymbolType.soExitSymbolObject, StringTable.DecodeString(-1737422830) + System.Convert.ToString(this.CurrentChart.StockChart.GetObjectCount(STOCKCHARTXLib.ObjectType.otExitSymbolObject)), string.Empty);
  }

  private void OnAddTrendLineClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.IsUserEditing = true;
    // Trend lines and line studies also lock the chart with SetChartLocked(true); the text and
    // symbol handlers do not.
    this.CurrentChart.SetChartLocked(true);
    // The line's name is the current time converted to text.
    this.CurrentChart.StockChart.AddUserTrendLine(System.Convert.ToString(System.DateTime.Now));
  }

  /// <summary>
  /// Shared by the line-study menu handlers below, each of which only chooses the study type. It
  /// returns early without a chart, marks a user edit, locks the chart and names the study after
  /// the current time.
  /// </summary>
  private void DrawStudy(STOCKCHARTXLib.StudyType studyType)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.IsUserEditing = true;
    this.CurrentChart.SetChartLocked(true);
    this.CurrentChart.StockChart.DrawLineStudy(studyType, System.Convert.ToString(System.DateTime.Now));
  }

  private void OnEllipseClick(object sender, CommandEventArgs e)
  {
    DrawStudy(STOCKCHARTXLib.StudyType.lsEllipse);
  }

  private void OnFibonacciArcsClick(object sender, CommandEventArgs e)
  {
    DrawStudy(STOCKCHARTXLib.StudyType.lsFibonacciArcs);
  }

  private void OnFibonacciRetracementsClick(object sender, CommandEventArgs e)
  {
    DrawStudy(STOCKCHARTXLib.StudyType.lsFibonacciRetracements);
  }

  private void OnTironeLevelsClick(object sender, CommandEventArgs e)
  {
    DrawStudy(STOCKCHARTXLib.StudyType.lsTironeLevels);
  }

  private void OnFibonacciFanClick(object sender, CommandEventArgs e)
  {
    DrawStudy(STOCKCHARTXLib.StudyType.lsFibonacciFan);
  }

  private void OnFibonacciTimeZonesClick(object sender, CommandEventArgs e)
  {
    DrawStudy(STOCKCHARTXLib.StudyType.lsFibonacciTimeZones);
  }

  private void OnQuadrantLinesClick(object sender, CommandEventArgs e)
  {
    DrawStudy(STOCKCHARTXLib.StudyType.lsQuadrantLines);
  }

  private void OnRaffRegressionClick(object sender, CommandEventArgs e)
  {
    DrawStudy(STOCKCHARTXLib.StudyType.lsRaffRegression);
  }

  private void OnErrorChannelClick(object sender, CommandEventArgs e)
  {
    DrawStudy(STOCKCHARTXLib.StudyType.lsErrorChannel);
  }

  private void OnRectangleClick(object sender, CommandEventArgs e)
  {
    DrawStudy(STOCKCHARTXLib.StudyType.lsRectangle);
  }

  private void OnFreehandClick(object sender, CommandEventArgs e)
  {
    DrawStudy(STOCKCHARTXLib.StudyType.lsFreeHand);
  }

  private void OnSpeedLinesClick(object sender, CommandEventArgs e)
  {
    DrawStudy(STOCKCHARTXLib.StudyType.lsSpeedLines);
  }

  private void OnPolylineClick(object sender, CommandEventArgs e)
  {
    DrawStudy(STOCKCHARTXLib.StudyType.lsPolyline);
  }

  private void OnExportDataClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.ExportChartData();
  }

  /// <summary>
  /// Creates an empty chart panel bound to the status monitor in a new tab with a placeholder
  /// title; no data is requested here.
  /// </summary>
  private void OnNewChartClick(object sender, CommandEventArgs e)
  {
    NDocumentManager manager = this.dockManager.DocumentManager;
    StockChartPanel chart = new StockChartPanel(monitor);
    chart.Dock = System.Windows.Forms.DockStyle.Fill;
    manager.AddDocument(new NUIDocument(StringTable.DecodeString(-1737422810), -1, chart));
  }

  /// <summary>
  /// change the chart foreground color
  /// </summary>
  private void OnForeColorClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    // The current color seeds the picker, and the picker's result is assigned straight back to the
    // chart; the other color handlers work the same way.
    this.CurrentChart.StockChart.ChartForeColor = new ColorPickerDialog().PickColor(this.CurrentChart.StockChart.ChartForeColor);
  }

  /// <summary>
  /// change the chart background color
  /// </summary>
  private void OnBackColorClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.StockChart.ChartBackColor = new ColorPickerDialog().PickColor(this.CurrentChart.StockChart.ChartBackColor);
  }

  /// <summary>
  /// Change the chart grid color
  /// </summary>
  private void OnGridColorClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.StockChart.Gridcolor = new ColorPickerDialog().PickColor(this.CurrentChart.StockChart.Gridcolor);
  }

  /// <summary>
  /// Change the chart bar color if trend is up
  /// </summary>
  private void OnUpColorClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.StockChart.UpColor = new ColorPickerDialog().PickColor(this.CurrentChart.StockChart.UpColor);
  }

  /// <summary>
  /// Change the bar down color
  /// </summary>
  private void OnDownColorClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.StockChart.DownColor = new ColorPickerDialog().PickColor(this.CurrentChart.StockChart.DownColor);
  }

  /// <summary>
  /// Change the chart gradient top color
  /// </summary>
  private void OnGradientTopClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.StockChart.BackGradientTop = new ColorPickerDialog().PickColor(this.CurrentChart.StockChart.BackGradientTop);
    // The gradient handlers call Update to repaint the chart after the change; the other color
    // handlers do not.
    this.CurrentChart.StockChart.Update();
  }

  /// <summary>
  /// Change the chart gradient bottom color
  /// </summary>
  private void OnGradientBottomClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.StockChart.BackGradientBottom = new ColorPickerDialog().PickColor(this.CurrentChart.StockChart.BackGradientBottom);
    this.CurrentChart.StockChart.Update();
  }

  /// <summary>
  /// Maps the combo's visible text through Helpers.LookupShortCode and applies the result to the
  /// chart. Any exception from the lookup or the chart is swallowed, so a failed selection shows no
  /// message.
  /// </summary>
  private void OnPriceStyleComboClick(object sender, CommandEventArgs e)
  {
    try
    {
      if (this.CurrentChart == null)
      {
        return;
      }
      this.CurrentChart.ApplyPriceStyle(Helpers.LookupShortCode(this.commandPriceStyleCombo.HostedControl.Text));
    }
    catch (Exception)
    {
    }
  }

  private void OnThreeDClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    bool threeD = !this.CurrentChart.StockChart.ThreeDStyle;
    this.commandThreeD.Checked = threeD;
    this.CurrentChart.StockChart.ThreeDStyle = threeD;
  }

  private void OnIndicatorComboClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    // Passes both the item text and its index in the combo, so the chart panel receives the item's
    // position as well as its name.
    this.CurrentChart.AddIndicator(this.commandIndicatorCombo.HostedControl.Text, ((NComboBox)this.commandIndicatorCombo.HostedControl).SelectedIndex);
  }

  /// <summary>
  /// Template save failures, including those from a cancelled dialog's empty path, end silently in
  /// the empty catch.
  /// </summary>
  private void OnSaveTemplateClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    try
    {
      this.CurrentChart.StockChart.SaveGeneralTemplate(SaveFile(StringTable.DecodeString(-1737422796)));
    }
    catch
    {
    }
  }

  /// <summary>
  /// Shares its filter and start folder with OnLoadTemplateClick and behaves the same way; an empty
  /// path from a cancelled dialog loads nothing.
  /// </summary>
  private void OnToolLoadTemplateClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    string text = OpenFile(StringTable.DecodeString(-1737422796), StringTable.DecodeString(-1737422759));
    if (!string.IsNullOrEmpty(text))
    {
      this.CurrentChart.StockChart.LoadGeneralTemplate(text);
    }
  }

  private void OnLoadTemplateClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    string text = OpenFile(StringTable.DecodeString(-1737422796), StringTable.DecodeString(-1737422759));
    if (!string.IsNullOrEmpty(text))
    {
      this.CurrentChart.StockChart.LoadGeneralTemplate(text);
    }
  }

  /// <summary>
  /// The toolbar and menu versions of zoom and scroll call the same chart methods, and scrolling
  /// moves by 1 per click.
  /// </summary>
  private void OnToolZoomInClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.StockChart.ZoomUserDefined();
  }

  private void OnToolZoomResetClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.StockChart.ResetZoom();
  }

  private void OnZoomInClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.StockChart.ZoomUserDefined();
  }

  private void OnZoomResetClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.StockChart.ResetZoom();
  }

  private void OnScrollLeftClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.StockChart.ScrollLeft(1);
  }

  private void OnScrollRightClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.StockChart.ScrollRight(1);
  }

  private void OnToolScrollLeftClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.StockChart.ScrollLeft(1);
  }

  private void OnToolScrollRightClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.StockChart.ScrollRight(1);
  }

  private void OnImportSourceClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.ImportChartSource();
  }

  private void OnToolResetChartClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.ResetChart();
  }

  private void OnLookupClick(object sender, CommandEventArgs e)
  {
    new LookupForm().PromptForValue();
  }

  /// <summary>
  /// Opens the price style form for the active chart, passing the combo's current text as the
  /// starting style.
  /// </summary>
  private void OnPriceStyleClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    new PriceStyleForm().ShowFor(this.CurrentChart.StockChart, this.commandPriceStyleCombo.HostedControl.Text);
  }

  private void OnHelpContentsClick(object sender, CommandEventArgs e)
  {
    ShowHelp();
  }

  /// <summary>
  /// Opens the local help file from the application folder in a browser tab, reusing an existing
  /// tab with the same reference.
  /// </summary>
  private void ShowHelp()
  {
    OpenBrowser(Application.StartupPath + StringTable.DecodeString(-1737422737), StringTable.DecodeString(-1737422725));
  }

  private void OnAboutClick(object sender, CommandEventArgs e)
  {
    new AboutForm().ShowDialog();
  }

  /// <summary>
  /// Each style command writes its style name into the settings and lets ApplyStyle read it back.
  /// The setting reaches disk when the settings are saved on close.
  /// </summary>
  private void OnStyle1Click(object sender, CommandEventArgs e)
  {
    M4.Properties.Settings.Default.Style = StringTable.DecodeString(-1737403119);
    ApplyStyle();
  }

  private void OnStyle2Click(object sender, CommandEventArgs e)
  {
    M4.Properties.Settings.Default.Style = StringTable.DecodeString(-1737403076);
    ApplyStyle();
  }

  private void OnStyle3Click(object sender, CommandEventArgs e)
  {
    M4.Properties.Settings.Default.Style = StringTable.DecodeString(-1737403067);
    ApplyStyle();
  }

  private void OnStyle4Click(object sender, CommandEventArgs e)
  {
    M4.Properties.Settings.Default.Style = StringTable.DecodeString(-1737422455);
    ApplyStyle();
  }

  /// <summary>
  /// OpenChart(null) resets the saved symbol to the default and shows the chart settings dialog.
  /// </summary>
  private void OnChartSettingsClick(object sender, CommandEventArgs e)
  {
    this.OpenChart(null);
  }

  /// <summary>
  /// Each click adds a fresh alert script document bound to the monitor; unlike news, an existing
  /// one is not reused. The backtest and alert manager commands behave the same way.
  /// </summary>
  private void OnAlertScriptClick(object sender, CommandEventArgs e)
  {
    NDocumentManager manager = this.dockManager.DocumentManager;
    AlertScriptPanel panel = new AlertScriptPanel(monitor);
    panel.Dock = System.Windows.Forms.DockStyle.Fill;
    manager.AddDocument(new NUIDocument(StringTable.DecodeString(-1737422444), -1, panel));
  }

  /// <summary>
  /// Documents are matched by their client control's Name. If a news list is already open it is
  /// activated and no second one is created.
  /// </summary>
  private void OnNewsClick(object sender, CommandEventArgs e)
  {
    foreach (NUIDocument document in documentManager.Documents)
    {
      if (document.Client.Name == StringTable.DecodeString(-1737422536))
      {
        documentManager.ActiveDocument = document;
        return;
      }
    }
    NewsListForm news = new NewsListForm();
    news.Dock = System.Windows.Forms.DockStyle.Fill;
    this.dockManager.DocumentManager.AddDocument(new NUIDocument(StringTable.DecodeString(-1737367483), -1, news));
  }

  private void OnBacktestClick(object sender, CommandEventArgs e)
  {
    NDocumentManager manager = this.dockManager.DocumentManager;
    BacktestPanel panel = new BacktestPanel(monitor);
    panel.Dock = System.Windows.Forms.DockStyle.Fill;
    manager.AddDocument(new NUIDocument(StringTable.DecodeString(-1737398201), -1, panel));
  }

  private void OnAlertManagerClick(object sender, CommandEventArgs e)
  {
    NDocumentManager manager = this.dockManager.DocumentManager;
    AlertManagerControl control = new AlertManagerControl(this, monitor);
    control.Dock = System.Windows.Forms.DockStyle.Fill;
    manager.AddDocument(new NUIDocument(StringTable.DecodeString(-1737422428), -1, control));
  }

  /// <summary>
  /// A null request means the user should choose: the saved symbol is reset to the default and the
  /// chart settings dialog decides. Otherwise only requests of up to 2000 bars are opened
  /// asynchronously. A length of 200 opens a chart, while 2500 does nothing and logs nothing. The
  /// completion callback is empty.
  /// </summary>
  public void OpenChart(SubscriptionRequest request)
  {
    if (request == null)
    {
      M4.Properties.Settings.Default.Symbol = AppConfig.DefaultSymbol;
      ShowChartSettings();
      return;
    }
    if (request.length <= 2000)
    {
      monitor.statusLog.Log(StringTable.DecodeString(-1737422414) + monitor.BuildChartTitle(request) + StringTable.DecodeString(-1737396172), Logging.LogSeverity.Chart);
      monitor.OpenChartAsync(request, chart => { });
    }
  }

  /// <summary>
  /// Opens a request in a chart window through the monitor, and does nothing when there is no
  /// monitor or no symbol. Above 2000 bars the request is not opened: the refusal is logged and the
  /// document whose client has the fixed name checked below is brought to the front.
  /// </summary>
  public void OpenChartWindow(SubscriptionRequest request)
  {
    if (monitor == null)
    {
      return;
    }
    if (string.IsNullOrEmpty(request.source.Symbol))
    {
      return;
    }
    if (request.length > 2000)
    {
      monitor.statusLog.Log(StringTable.DecodeString(-1737422397) + request.source.Symbol + StringTable.DecodeString(-1737422346), Logging.LogSeverity.Chart);
      foreach (NUIDocument document in documentManager.Documents)
      {
        if (document.Client.Name == StringTable.DecodeString(-1737407725))
        {
          this.dockManager.DocumentManager.ActiveDocument = document;
          break;
        }
      }
    }
    else
    {
      monitor.statusLog.Log(StringTable.DecodeString(-1737422414) + request.source.Symbol + StringTable.DecodeString(-1737396172), Logging.LogSeverity.Chart);
      monitor.OpenChartWindow(request, chart => { });
    }
  }

  /// <summary>
  /// Follows the same rules as OpenChartWindow but opens a chart document. The symbol goes through
  /// CodeTranslator.MapToCode only for the log text; the request keeps its original symbol.
  /// </summary>
  public void OpenChartDocument(SubscriptionRequest request)
  {
    if (monitor == null)
    {
      return;
    }
    if (string.IsNullOrEmpty(request.source.Symbol))
    {
      return;
    }
    if (request.length > 2000)
    {
      monitor.statusLog.Log(StringTable.DecodeString(-1737422397) + CodeTranslator.MapToCode(request.source.Symbol) + StringTable.DecodeString(-1737422346), Logging.LogSeverity.Chart);
      foreach (NUIDocument document in documentManager.Documents)
      {
        if (document.Client.Name == StringTable.DecodeString(-1737407725))
        {
          this.dockManager.DocumentManager.ActiveDocument = document;
          break;
        }
      }
    }
    else
    {
      monitor.statusLog.Log(StringTable.DecodeString(-1737422414) + CodeTranslator.MapToCode(request.source.Symbol) + StringTable.DecodeString(-1737396172), Logging.LogSeverity.Chart);
      monitor.OpenChartDocument(request, chart => { });
    }
  }

  /// <summary>
  /// Delivers the text to the first FormBase document found and activates only that one; with none
  /// open, the text is dropped.
  /// </summary>
  public void BroadcastText(string text)
  {
    foreach (NUIDocument document in documentManager.Documents)
    {
      if (document.Client is FormBase)
      {
        (document.Client as FormBase).SetMessage(text);
        documentManager.ActiveDocument = document;
        break;
      }
    }
  }

  /// <summary>
  /// Reuses a browser tab whose reference matches, and that tab navigates to the address it was
  /// created with, so the address argument matters only when a new tab is made. Tabs are filtered
  /// first by the browser panel's client name, then by reference.
  /// </summary>
  public void OpenBrowser(string address, string reference)
  {
    foreach (NUIDocument document in documentManager.Documents)
    {
      if (document.Client.Name != StringTable.DecodeString(-1737401558))
      {
        continue;
      }
      BrowserPanel browser = (BrowserPanel)document.Client;
      if (browser.reference != reference)
      {
        continue;
      }
      browser.Browser.Navigate(browser.address);
      documentManager.ActiveDocument = document;
      return;
    }

    BrowserPanel page = new BrowserPanel(address, reference, this);
    page.Dock = System.Windows.Forms.DockStyle.Fill;
    NUIDocument pageDocument = new NUIDocument(reference, -1, page);
    this.dockManager.DocumentManager.AddDocument(pageDocument);
  }

  /// <summary>
  /// Reads the style name from the settings, falling back to the third style when it is empty, and
  /// sets the matching check mark and color scheme. It then pushes the scheme to the docking
  /// framework, the toolbars, the menu, the form and the global palette before theming each open
  /// document.
  /// </summary>
  public void ApplyStyle()
  {
    CurrentStyle = string.IsNullOrEmpty(M4.Properties.Settings.Default.Style) ? StringTable.DecodeString(-1737403067) : M4.Properties.Settings.Default.Style;
    commandStyle2.Checked = false;
    commandStyle3.Checked = false;
    commandStyle4.Checked = false;
    commandStyle1.Checked = false;
    // If the name matches none of the four styles, all checks stay cleared and CurrentScheme keeps
    // whatever value it had before.
    if (CurrentStyle == StringTable.DecodeString(-1737403119))
    {
      CurrentScheme = ColorScheme.WindowsVista;
      NUIManager.SetPredefinedFrame(PredefinedFrame.Vista);
      commandStyle1.Checked = true;
    }
    else if (CurrentStyle == StringTable.DecodeString(-1737403076))
    {
      CurrentScheme = ColorScheme.Office2007Black;
      NUIManager.SetPredefinedFrame(PredefinedFrame.Office2007Black);
      commandStyle2.Checked = true;
    }
    else if (CurrentStyle == StringTable.DecodeString(-1737422455))
    {
      CurrentScheme = ColorScheme.Aqua;
      NUIManager.SetPredefinedFrame(PredefinedFrame.XP);
      commandStyle4.Checked = true;
    }
    else if (CurrentStyle == StringTable.DecodeString(-1737403067))
    {
      CurrentScheme = ColorScheme.Office2007Aqua;
      NUIManager.SetPredefinedFrame(PredefinedFrame.Office2007Blue);
      commandStyle3.Checked = true;
    }
    dockManager.Palette.Scheme = CurrentScheme;
    localToolBar.Palette.Scheme = CurrentScheme;
    mainToolBar.Palette.Scheme = CurrentScheme;
    menuBar.Palette.Scheme = CurrentScheme;
    this.Palette.Scheme = CurrentScheme;
    NUIManager.Palette.Scheme = CurrentScheme;
    NUIManager.ApplyPalette();
    // The type tests run in order, so a client that is a StockChartPanel never reaches the
    // MarketDataView or FormBase branches; other client types are left alone.
    foreach (NUIDocument document in documentManager.Documents)
    {
      if (document.Client is StockChartPanel)
      {
        ((StockChartPanel)document.Client).ApplyCandleColors(CurrentStyle);
      }
      else if (document.Client is MarketDataView)
      {
        ((MarketDataView)document.Client).ApplyGridStyle(CurrentStyle);
      }
      else if (document.Client is FormBase)
      {
        ((FormBase)document.Client).ApplyTheme(CurrentStyle);
      }
    }
    CurrentPalette = NUIManager.Palette;
  }

  /// <summary>
  /// Panel 0 is panelStatus, the first panel added to the status bar in InitializeComponent.
  /// </summary>
  public void SetStatusText(string text)
  {
    statusBar.Panels[0].Text = text;
  }

  private void OnWebsiteClick(object sender, CommandEventArgs e)
  {
    OpenBrowser(WebsiteUrl, StringTable.DecodeString(-1737422571));
  }

  /// <summary>
  /// Registered with the monitor when the ticker document opens; ticks are ignored while no ticker
  /// panel exists.
  /// </summary>
  private void OnSymbolTick(string symbol, Tick tick)
  {
    if (this.Ticker != null)
    {
      this.Ticker.UpdateTick(symbol, tick);
    }
  }

  /// <summary>
  /// Opens the ticker only once: if a document with the ticker's client name exists, the click does
  /// nothing. Otherwise the quote table is seeded from Helpers.FetchRecordLines before the panel
  /// starts receiving live ticks.
  /// </summary>
  private void OnTickerClick(object sender, CommandEventArgs e)
  {
    foreach (NUIDocument document in documentManager.Documents)
    {
      if (document.Client.Name == StringTable.DecodeString(-1737407707))
      {
        return;
      }
    }
    List<MarketDataView.QuoteRow> rows = new List<MarketDataView.QuoteRow>();
    string[] lines = Helpers.FetchRecordLines();
    for (int i = 0; i < lines.Length; i++)
    {
      MarketDataView.QuoteRow row = new MarketDataView.QuoteRow();
      // Each line must hold six '|'-separated fields: symbol, bid, ask, high, low and time. A line
      // like A|1.10|1.12|1.15|1.05|<time> yields bid 1.10 and ask 1.12, with the symbol mapped
      // through CodeTranslator. Parsing uses the current culture, and a short or malformed line
      // throws before the ticker is created.
      string[] parts = lines[i].Split(new char[] { '|' });
      row.Symbol = CodeTranslator.MapToCode(parts[0]);
      row.BidPrice = decimal.Parse(parts[1]);
      row.AskPrice = decimal.Parse(parts[2]);
      row.High = decimal.Parse(parts[3]);
      row.Low = decimal.Parse(parts[4]);
      row.Time = DateTime.Parse(parts[5]);
      rows.Add(row);
    }
    Ticker = new TickerPanel(this);
    Ticker.SetQuotes(rows);
    // The handler is added here and removed in OnDocumentClosing with a new delegate for the same
    // method and instance, which compares equal to this one.
    monitor.AddSymbolTicked(new MarketDataView.TickHandler(this.OnSymbolTick));
    Ticker.Dock = System.Windows.Forms.DockStyle.Fill;
    NUIDocument tickerDocument = new NUIDocument(StringTable.DecodeString(-1737422556), -1, Ticker);
    this.dockManager.DocumentManager.AddDocument(tickerDocument);
  }

  private void OnHelpOnlineClick(object sender, CommandEventArgs e)
  {
    OpenBrowser(StringTable.DecodeString(-1737400210), StringTable.DecodeString(-1737399917));
  }

  private void OnTweetClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.ShowTweetPanel();
  }

  private void OnRunAdvisorClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    this.CurrentChart.StartAdvisorRun();
  }

  private void OnPickItemClick(object sender, CommandEventArgs e)
  {
    new ItemPickerForm().ShowDialog();
  }

  /// <summary>
  /// Moves the chart control into a separate host window; the host records the original parent, and
  /// the control's parent becomes the host.
  /// </summary>
  private void OnDetachChartClick(object sender, CommandEventArgs e)
  {
    if (this.CurrentChart == null)
    {
      return;
    }
    DockHostForm host = new DockHostForm();
    host.ParentControl = CurrentChart.Parent;
    host.Text = CurrentChart.GetChartTitle();
    CurrentChart.Parent = host;
    host.Show();
  }

  private void OnAdvisorListClick(object sender, CommandEventArgs e)
  {
    // Both the shared Advisors list and CurrentChart, which may still be null, are handed to the
    // list form.
    new ExpertAdvisorListForm(Advisors, CurrentChart).ShowDialog(this);
  }

  /// <summary>
  /// Advisors are reloaded after the dialog closes so the list reflects the store again;
  /// OnAdvisorSelectClick does the same.
  /// </summary>
  private void OnAdvisorDetailsClick(object sender, CommandEventArgs e)
  {
    new ExpertDetailsForm(Advisors).ShowDialog(this);
    this.LoadAdvisors();
  }

  private void OnAdvisorSelectClick(object sender, CommandEventArgs e)
  {
    ExpertAdvisorListForm form = new ExpertAdvisorListForm(Advisors, CurrentChart);
    form.SetCheckMode(true);
    form.ShowDialog(this);
    this.LoadAdvisors();
  }

  /// <summary>
  /// Chart documents are recognized by their client's Name and then cast. Commands are disabled
  /// only when the client name differs from the previous one. Switching between two charts, which
  /// share that name, keeps the commands enabled and resyncs the new chart's back color, option
  /// checks and controls.
  /// </summary>
  private void OnActiveDocumentChanged(object sender, DocumentEventArgs e)
  {
    bool sameDocument = true;
    if (this.lastDocumentName != e.Document.Client.Name)
    {
      sameDocument = false;
    }
    if (!sameDocument)
    {
      this.SetChartCommandsEnabled(false);
    }
    if (e.Document.Client.Name == StringTable.DecodeString(-1737396035))
    {
      this.CurrentChart = (StockChartPanel)e.Document.Client;
      this.CurrentChart.SyncDocumentBackColor();
      this.CurrentChart.SyncChartOptionChecks();
      this.CurrentChart.SetChartControlsEnabled(true);
    }

    // The status bar text is cleared on every switch.
    this.SetStatusText(string.Empty);
    this.lastDocumentName = e.Document.Client.Name;
  }

  /// <summary>
  /// Acts only on the first activation after a close, when pendingActivation is set. The document
  /// that replaces a closed tab then becomes CurrentChart if it is a chart.
  /// </summary>
  private void OnDocumentActivated(object sender, DocumentEventArgs e)
  {
    if (this.pendingActivation)
    {
      this.pendingActivation = false;

      if (e.Document.Client.Name == StringTable.DecodeString(-1737396035))
      {
        this.CurrentChart = (StockChartPanel)e.Document.Client;
        this.CurrentChart.SetChartControlsEnabled(true);
      }

      this.lastDocument = e.Document;
    }
  }

  /// <summary>
  /// Disables the chart commands first, then handles the closing tab by its client name. Charts
  /// with script panels refuse to close, and other charts are released from the monitor and closed.
  /// Two fixed document kinds always cancel. Alert scripts detach and save, news saves its layout,
  /// and the ticker unsubscribes. pendingActivation is raised afterwards so the next activation
  /// resyncs CurrentChart.
  /// </summary>
  private void OnDocumentClosing(object sender, DocumentCancelEventArgs e)
  {
    this.SetChartCommandsEnabled(false);
    string name = e.Document.Client.Name;
    if (name != null)
    {
      if (name == StringTable.DecodeString(-1737396035))
      {
        StockChartPanel chart = (StockChartPanel)e.Document.Client;

        // A chart with at least one script panel shows a message and cancels the close; this early
        // return also skips raising pendingActivation.
        if (chart.ScriptPanelCount > 0)
        {
          MessageBox.Show(StringTable.DecodeString(-1737422507), StringTable.DecodeString(-1737396207), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          e.Cancel = true;
          return;
        }
        monitor.ReleaseChart(chart.Context.source, chart);
        chart.Close();
      }
      else if (name == StringTable.DecodeString(-1737407725))
      {
        // These two documents cannot be closed by the user; their close is always cancelled.
        e.Cancel = true;
      }
      else if (name == StringTable.DecodeString(-1737406007))
      {
        e.Cancel = true;
      }
      else if (name == StringTable.DecodeString(-1737399391))
      {
        AlertScriptPanel panel = (AlertScriptPanel)e.Document.Client;
        panel.DetachSeries();
        // The script is detached from its series before it is saved.
        panel.SaveScript(true);
      }
      else if (name == StringTable.DecodeString(-1737422536))
      {
        NewsListForm news = (NewsListForm)e.Document.Client;
        news.SaveLayout();
      }
      else if (name == StringTable.DecodeString(-1737407707))
      {
        monitor.RemoveSymbolTicked(new MarketDataView.TickHandler(this.OnSymbolTick));
      }
    }
    this.pendingActivation = true;
  }

  /// <summary>
  /// Removes the document that was last inserted or last activated after a close; does nothing when
  /// none has been recorded.
  /// </summary>
  public void RemoveLastDocument()
  {
    if (this.lastDocument != null)
    {
      this.dockManager.DocumentManager.RemoveDocument(this.lastDocument);
    }
  }

  private void OnDocumentInserted(object sender, DocumentEventArgs e)
  {
    this.lastDocument = e.Document;
  }

  private void OnOpenWorkspaceClick(object sender, CommandEventArgs e)
  {
    LoadWorkspace();
  }

  /// <summary>
  /// Reads a workspace text file section by section, with header lines switching the section. Lines
  /// in section 1 are symbols and lines in section 2 are chart file paths; section 3 and any lines
  /// before the first header are ignored. After reading, one fixed document is activated if
  /// present, and the monitor's subscriptions are replaced with the collected symbols.
  /// </summary>
  public void LoadWorkspace()
  {
    string fileName = OpenFile(StringTable.DecodeString(-1737422480), string.Empty);
    if (!File.Exists(fileName))
    {
      return;
    }
    List<string> symbols = new List<string>();
    StreamReader reader = new StreamReader(fileName);
    int section = -1;
    while (!reader.EndOfStream)
    {
      string line = reader.ReadLine();
      if (line != null)
      {
        if (line == StringTable.DecodeString(-1737402270))
        {
          section = 1;
          continue;
        }
        if (line == StringTable.DecodeString(-1737419117))
        {
          section = 2;
          continue;
        }
        if (line == StringTable.DecodeString(-1737419098))
        {
          section = 3;
          continue;
        }
      }
      switch (section)
      {
        case 1:
          line = line.Trim();
          // Symbols are trimmed, and empty lines and repeats are skipped, so a file that lists a
          // symbol twice subscribes it once.
          if (line.Length > 0 & symbols.IndexOf(line) == -1)
          {
            symbols.Add(line);
          }
          break;
        case 2:
          // Backslashes become '/' so that Path.GetFileName strips the folder part whichever
          // separator the file used. The name must split on '_' into exactly four parts: symbol,
          // period name, interval, and length plus suffix. For SYM_P_5_200 followed by the suffix,
          // interval is 5 and length is 200 once the suffix is removed. Other names are skipped.
          string[] parts = Path.GetFileName(line.Replace('\\', '/')).Split(new char[] { '_' });
          if (parts.Length == 4)
          {
            SubscriptionRequest request = new SubscriptionRequest();
            string[] pathParts = parts[0].Split(new char[] { '\\' });
            request.source = new AlertData { Symbol = pathParts[pathParts.Length - 1] };
            request.interval = System.Convert.ToInt32(parts[2]);
            parts[3] = parts[3].Replace(StringTable.DecodeString(-1737419082), string.Empty);
            request.length = System.Convert.ToInt32(parts[3]);
            string period = parts[1];
            // A period name that matches none of the four known names leaves the request's period
            // at its default value.
            if (period != null)
            {
              if (period == StringTable.DecodeString(-1737400575))
              {
                request.period = Periodicity.Minutely;
              }
              else if (period == StringTable.DecodeString(-1737400558))
              {
                request.period = Periodicity.Hourly;
              }
              else if (period == StringTable.DecodeString(-1737395835))
              {
                request.period = Periodicity.Daily;
              }
              else if (period == StringTable.DecodeString(-1737400539))
              {
                request.period = Periodicity.Weekly;
              }
            }
            // Goes through OpenChart, so charts longer than 2000 bars are not reopened.
            this.OpenChart(request);
          }
          break;
      }
    }
    reader.Close();
    NUIDocument document = documentManager.GetDocumentByText(StringTable.DecodeString(-1737419063));
    if (document != null)
    {
      documentManager.ActiveDocument = document;
    }
    monitor.ReplaceSubscriptions(symbols);
  }

  /// <summary>
  /// Writes the subscribed symbols and one chart file per open chart, using the section headers
  /// LoadWorkspace expects. Each chart is saved under the startup folder with a name built from
  /// symbol, period, interval and length joined by the same separator and ending with the suffix
  /// LoadWorkspace strips. These files are written before the user picks the workspace target, so
  /// they remain even if that dialog is cancelled.
  /// </summary>
  public void SaveWorkspace()
  {
    string content = StringTable.DecodeString(-1737419050);
    List<string> symbols = monitor.GetSubscribedSymbols();
    for (int i = 0; i < symbols.Count; i++)
    {
      content = content + symbols[i] + StringTable.DecodeString(-1737397666);
    }
    content += StringTable.DecodeString(-1737419034);
    string folder = Application.StartupPath + StringTable.DecodeString(-1737419017);
    Directory.CreateDirectory(folder);
    for (int i = 0; i < documentManager.Documents.Length; i++)
    {
      if (documentManager.Documents[i].Client.Name == StringTable.DecodeString(-1737396035))
      {
        StockChartPanel chart = (StockChartPanel)documentManager.Documents[i].Client;
        SubscriptionRequest request = chart.CloneContext();
        string chartFile = string.Concat(new object[]
        {
          request.source.Symbol,
          StringTable.DecodeString(-1737419256),
          request.period,
          StringTable.DecodeString(-1737419256),
          System.Convert.ToString(request.interval),
          StringTable.DecodeString(-1737419256),
          System.Convert.ToString(request.length),
          StringTable.DecodeString(-1737419082)
        });
        chart.SaveChartFile(folder + chartFile);
        content = content + folder + chartFile + StringTable.DecodeString(-1737397666);
      }
    }
    string target = SaveFile(StringTable.DecodeString(-1737422480));
    // An empty target from a cancelled dialog skips writing the workspace file.
    if (target != string.Empty)
    {
      StreamWriter writer = new StreamWriter(target);
      writer.Write(content);
      writer.Close();
    }
  }

  private void OnSaveWorkspaceClick(object sender, CommandEventArgs e)
  {
    SaveWorkspace();
  }

  /// <summary>
  /// Shows the login dialog modally with the main form as owner and stores it in the static
  /// LoginDialog. An Abort result exits the application.
  /// </summary>
  public void ShowLogin(bool reconnect)
  {
    if (Instance == null)
    {
      Instance = this;
    }
    LoginDialog = new LoginForm(reconnect, Instance);
    DialogResult result = LoginDialog.ShowDialog(Instance);
    // Mono gives back the forms a dialog disabled only when the dialog closes; this one is hidden (OnAuthenticated)
    Instance.Enabled = true;
    if (result == DialogResult.Abort)
    {
      Application.Exit();
    }
  }

  /// <summary>
  /// Runs the startup sequence, whose order matters. Login comes first. The monitor must exist
  /// before the order views and the default chart that receive it. The layout snapshot is saved
  /// only after the default layout and chart are in place. Any exception stops the rest of the
  /// sequence and is shown in a message box.
  /// </summary>
  private void OnFormLoad(object sender, EventArgs e)
  {
    commandPages.Properties.Visible = false;
    try
    {
      ErrorReporter.Install();
      try
      {
        // Server and API settings come from the application config. An empty API URL skips the
        // update check, and any exception in this block is swallowed so startup continues without
        // it.
        AppConfig.ServerAddress = ConfigurationManager.AppSettings[StringTable.DecodeString(-1737419264)];
        AppConfig.ServerPort = ConfigurationManager.AppSettings[StringTable.DecodeString(-1737419245)];
        AppConfig.ApiUrl = ConfigurationManager.AppSettings[StringTable.DecodeString(-1737419224)];
        string apiUrl = AppConfig.ApiUrl;
        if (apiUrl != string.Empty)
        {
          string updateUrl = string.Format(StringTable.DecodeString(-1737419202), apiUrl);
          AutoUpdater.Start(updateUrl);
        }
      }
      catch (Exception)
      {
      }
      // The login dialog runs modally before anything else is built. Opacity 0 then keeps the
      // window invisible until Opacity returns to 1 after the layout is saved.
      this.ShowLogin(false);
      this.Opacity = 0d;
      ErrorReporter.Start();
      ((NComboBox)commandPriceStyleCombo.HostedControl).SelectedIndex = 0;
      commandYGrid.Checked = true;
      commandSeparators.Checked = true;
      commandThreeD.Checked = true;
      // Chart commands start disabled until a chart document is activated; opening a chart file
      // and creating a new chart stay available.
      this.SetChartCommandsEnabled(false);
      commandPriceStyle.Enabled = false;
      commandOpenChartFile.Enabled = true;
      commandNewChart.Enabled = true;
      ((NComboBox)commandIndicatorCombo.HostedControl).SelectedIndex = 0;
      ErrorReporter.GetProgress().Update(StringTable.DecodeString(-1737419171));
      ApplyStyle();
      if (!M4.Properties.Settings.Default.LastPos.IsEmpty)
      {
        this.Location = M4.Properties.Settings.Default.LastPos;
        this.Size = M4.Properties.Settings.Default.LastSize;
        // A restored window is enlarged to at least 800 by 550.
        if (this.Width < 800)
        {
          this.Width = 800;
        }
        if (this.Height < 550)
        {
          this.Height = 550;
        }
      }
      // When the saved state is maximized, the form is hidden, sized to the primary screen,
      // maximized and then given the saved size, with DoEvents flushing pending messages before
      // and after.
      if (M4.Properties.Settings.Default.WindowState == FormWindowState.Maximized)
      {
        this.Visible = false;
        Application.DoEvents();
        this.Height = Screen.PrimaryScreen.Bounds.Height;
        this.Width = Screen.PrimaryScreen.Bounds.Width;
        this.WindowState = FormWindowState.Maximized;
        this.Width = M4.Properties.Settings.Default.LastSize.Width;
        this.Height = M4.Properties.Settings.Default.LastSize.Height;
        Application.DoEvents();
        this.Visible = true;
      }
      // The root zone is made vertical. It holds a top zone with the status monitor host beside
      // the document area, and a bottom host with the three order panels side by side.
      NDockZone zone = new NDockZone();
      NDockingPanelHost leftHost = new NDockingPanelHost();
      NDockingPanelHost bottomHost = new NDockingPanelHost();
      monitorPanel = new NDockingPanel();
      // The three extra panels are configured below but are not added to any host in this method.
      extraPanel1 = new NDockingPanel();
      ordersPanel = new NDockingPanel();
      ordersPanel2 = new NDockingPanel();
      ordersPanel3 = new NDockingPanel();
      extraPanel2 = new NDockingPanel();
      extraPanel3 = new NDockingPanel();
      ErrorReporter.GetProgress().Update(false);
      ErrorReporter.GetProgress().Update(StringTable.DecodeString(-1737419158));
      dockManager.RootContainer.RootZone.AddChild(zone);
      dockManager.RootContainer.RootZone.AddChild(bottomHost);
      dockManager.RootContainer.RootZone.Orientation = System.Windows.Forms.Orientation.Vertical;
      ErrorReporter.GetProgress().Update(true);
      ErrorReporter.GetProgress().Update(StringTable.DecodeString(-1737418865));
      zone.AddChild(leftHost);
      zone.AddChild(dockManager.DocumentManager.DocumentViewHost);
      zone.Name = StringTable.DecodeString(-1737418859);
      zone.Orientation = System.Windows.Forms.Orientation.Horizontal;
      zone.Index = 0;
      ErrorReporter.GetProgress().Update(StringTable.DecodeString(-1737418847));
      leftHost.AddChild(monitorPanel);
      leftHost.Name = StringTable.DecodeString(-1737418809);
      leftHost.Orientation = System.Windows.Forms.Orientation.Horizontal;
      leftHost.Index = 0;
      ErrorReporter.GetProgress().Update(StringTable.DecodeString(-1737418797));
      bottomHost.AddChild(ordersPanel);
      bottomHost.AddChild(ordersPanel2);
      bottomHost.AddChild(ordersPanel3);
      bottomHost.Name = StringTable.DecodeString(-1737418761);
      bottomHost.Orientation = System.Windows.Forms.Orientation.Horizontal;
      bottomHost.Index = 1;
      ErrorReporter.GetProgress().Update(StringTable.DecodeString(-1737419007));
      monitorPanel.Location = new System.Drawing.Point(1, 24);
      monitorPanel.Name = StringTable.DecodeString(-1737418973);
      monitorPanel.TabIndex = 1;
      monitorPanel.Text = StringTable.DecodeString(-1737418933);
      monitorPanel.Key = StringTable.DecodeString(-1737418973);
      monitorPanel.Permissions.AllowAutoHide = false;
      monitorPanel.Permissions.AllowHide = false;
      monitorPanel.Permissions.AllowFloat = false;
      monitorPanel.Permissions.Editable = false;
      monitorPanel.Size = new System.Drawing.Size(600, 700);
      monitorPanel.SizeInfo.PrefferedSize = new System.Drawing.Size(600, 700);
      // The monitor is created here, before the order views and the default chart that receive it.
      this.monitor = new StatusMonitor(this) { Dock = System.Windows.Forms.DockStyle.Fill };
      monitorPanel.Controls.Add(monitor);
      extraPanel1.Location = new System.Drawing.Point(1, 24);
      extraPanel1.Name = StringTable.DecodeString(-1737418916);
      extraPanel1.Size = new System.Drawing.Size(198, 357);
      extraPanel1.TabIndex = 2;
      extraPanel1.Text = StringTable.DecodeString(-1737418908);
      extraPanel2.Location = new System.Drawing.Point(1, 24);
      extraPanel2.Name = StringTable.DecodeString(-1737418887);
      extraPanel2.Size = new System.Drawing.Size(198, 130);
      extraPanel2.TabIndex = 3;
      extraPanel2.Text = StringTable.DecodeString(-1737419646);
      extraPanel3.Location = new System.Drawing.Point(1, 24);
      extraPanel3.Name = StringTable.DecodeString(-1737419624);
      extraPanel3.Size = new System.Drawing.Size(198, 130);
      extraPanel3.TabIndex = 4;
      extraPanel3.Text = StringTable.DecodeString(-1737419587);
      ErrorReporter.GetProgress().Update(StringTable.DecodeString(-1737419570));
      ordersPanel.Location = new System.Drawing.Point(1, 24);
      ordersPanel.Name = StringTable.DecodeString(-1737419561);
      ordersPanel.TabIndex = 1;
      ordersPanel.Text = StringTable.DecodeString(-1737419521);
      ordersPanel.Key = StringTable.DecodeString(-1737419561);
      ordersPanel.Permissions.AllowAutoHide = false;
      ordersPanel.Permissions.AllowHide = false;
      ordersPanel.Permissions.AllowFloat = false;
      ordersPanel.Permissions.Editable = false;
      ordersPanel.Size = new System.Drawing.Size(800, 300);
      ordersPanel.SizeInfo.PrefferedSize = new System.Drawing.Size(800, 300);
      // Each order view starts hidden and is shown only after the default chart has been opened.
      this.ordersView = new OrdersView(this, monitor) { Dock = System.Windows.Forms.DockStyle.Fill, Visible = false };
      ordersPanel.Controls.Add(ordersView);
      ErrorReporter.GetProgress().Update(StringTable.DecodeString(-1737419534));
      ordersPanel2.Location = new System.Drawing.Point(1, 24);
      ordersPanel2.Name = StringTable.DecodeString(-1737419750);
      ordersPanel2.TabIndex = 2;
      ordersPanel2.Text = StringTable.DecodeString(-1737419743);
      ordersPanel2.Key = StringTable.DecodeString(-1737419750);
      ordersPanel2.Permissions.AllowAutoHide = false;
      ordersPanel2.Permissions.AllowHide = false;
      ordersPanel2.Permissions.AllowFloat = false;
      ordersPanel2.Permissions.Editable = false;
      ordersPanel2.Size = new System.Drawing.Size(800, 300);
      ordersPanel2.SizeInfo.PrefferedSize = new System.Drawing.Size(800, 300);
      this.ordersView2 = new OrdersView(this, monitor) { Dock = System.Windows.Forms.DockStyle.Fill, Visible = false };
      ordersPanel2.Controls.Add(ordersView2);
      ErrorReporter.GetProgress().Update(StringTable.DecodeString(-1737419724));
      ordersPanel3.Location = new System.Drawing.Point(1, 24);
      ordersPanel3.Name = StringTable.DecodeString(-1737419684);
      ordersPanel3.TabIndex = 3;
      ordersPanel3.Text = StringTable.DecodeString(-1737419677);
      ordersPanel3.Key = StringTable.DecodeString(-1737419684);
      ordersPanel3.Permissions.AllowAutoHide = false;
      ordersPanel3.Permissions.AllowHide = false;
      ordersPanel3.Permissions.AllowFloat = false;
      ordersPanel3.Permissions.Editable = false;
      ordersPanel3.Size = new System.Drawing.Size(800, 300);
      ordersPanel3.SizeInfo.PrefferedSize = new System.Drawing.Size(800, 300);
      this.ordersView3 = new OrdersView3(this, monitor) { Dock = System.Windows.Forms.DockStyle.Fill, Visible = false };
      ordersPanel3.Controls.Add(ordersView3);
      new CodeTranslator();
      ErrorReporter.GetProgress().Update(StringTable.DecodeString(-1737419658));
      // The default chart uses the configured default symbol, 5-minute bars and a length of 200
      // bars, and is opened as a document.
      SubscriptionRequest request = new SubscriptionRequest();
      request.source = new AlertData { Symbol = AppConfig.DefaultSymbol };
      request.period = Periodicity.Minutely;
      request.interval = 5;
      request.length = 200;
      this.OpenChartDocument(request);
      ordersView.Visible = true;
      ordersView2.Visible = true;
      ordersView3.Visible = true;
      // Applied again so that the panels and chart created above pick up the theme.
      ApplyStyle();
      // Snapshots the finished default layout as XML, including documents and styles;
      // OnResetLayoutClick reloads this file.
      layoutState = new NDockingFrameworkState(dockManager);
      layoutState.PersistDocuments = true;
      layoutState.PersistStyles = true;
      layoutState.Format = PersistencyFormat.XML;
      layoutFile = StringTable.DecodeString(-1737419362);
      layoutState.Save(layoutFile);
      this.Opacity = 1d;
      this.LoadAdvisors();
      // Starts the ping chain on its own thread, and starts the reconnect loop unless one is
      // already running.
      ping.PingCompleted += new PingCompletedEventHandler(this.OnPingCompleted);
      pingThread = new Thread(new ThreadStart(PingThreadStart));
      pingThread.Start();
      if (!reconnectRunning)
      {
        reconnectRunning = true;
        new Thread(new ThreadStart(ReconnectLoop)).Start();
      }
    }
    catch (Exception ex)
    {
      MessageBox.Show(ex.Message, StringTable.DecodeString(-1737419351), MessageBoxButtons.OK, MessageBoxIcon.Hand);
    }
  }

  /// <summary>
  /// Polls every 7000 ms while reconnectRunning is true and asks the presenter to connect and
  /// authenticate whenever IsConnected is false. OnAuthenticated sets the flag later, on the UI
  /// thread through PostToUi, so a slow attempt can be followed by another request before its
  /// result arrives.
  /// </summary>
  private void ReconnectLoop()
  {
    while (reconnectRunning)
    {
      if (!IsConnected)
      {
        if (monitor != null)
        {
          monitor.statusLog.Log(StringTable.DecodeString(-1737419315), Logging.LogSeverity.Info);
        }
        Presenter.ConnectAndAuthenticate(false);
      }
      Thread.Sleep(7000);
    }
  }

  private void PingThreadStart()
  {
    SendPing();
  }

  /// <summary>
  /// Sends one asynchronous ping to the login dialog's server address after a one-second pause, but
  /// only when both the address and port texts are non-empty. Nothing else restarts the chain, so
  /// if either text is empty or an exception is caught here, no further pings are sent.
  /// </summary>
  private void SendPing()
  {
    try
    {
      if (LoginDialog.ServerAddress != string.Empty && LoginDialog.ServerPort != string.Empty)
      {
        Thread.Sleep(1000);
        ping.SendAsync(LoginDialog.ServerAddress, pingWaitHandle);
      }
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Updates the ping statistics from one reply and queues the next ping. A cancelled, failed or
  /// unsuccessful reply keeps roundtrip at 10000, which the check below treats as a drop.
  /// </summary>
  private void OnPingCompleted(object sender, PingCompletedEventArgs e)
  {
    try
    {
      long roundtrip = 10000L;
      bool lost = true;
      if (!e.Cancelled && e.Error == null && e.Reply.Status == IPStatus.Success)
      {
        roundtrip = e.Reply.RoundtripTime;
        lost = false;
      }
      // A drop increments DroppedPings and leaves the totals and the average untouched.
      if (roundtrip > 9999L)
      {
        pingLast = StringTable.DecodeString(-1737419284);
        DroppedPings++;
      }
      else
      {
        pingLast = roundtrip.ToString();
        // Keeps a running sum and count. With totals of 300 and 3 and a 50 ms reply they become
        // 350 and 4, and the average is 350 / 4 = 87 by integer division.
        string[] totals = pingTotals.Split(new char[] { '|' });
        roundtrip = long.Parse(totals[0]) + roundtrip;
        long count = long.Parse(totals[1]) + 1L;
        pingTotals = roundtrip.ToString() + StringTable.DecodeString(-1737403374) + count.ToString();
        pingAverage = (roundtrip / count).ToString();
        DroppedPings = 0;
      }
      // Loss uses the lost/sent pair from pingLoss. With 2/10 and a lost reply it becomes 3/11, a
      // rate of about 27.3 percent.
      string[] lossParts = pingLoss.Split(new char[] { ' ' })[0].Split(new char[] { '/' });
      long lostCount = long.Parse(lossParts[0]) + (lost ? 1 : 0);
      long sentCount = long.Parse(lossParts[1]) + 1L;
      double lossRate = 1d * lostCount / sentCount * 100d;
      pingLoss = string.Format(StringTable.DecodeString(-1737419267), lostCount, sentCount, lossRate);
      // The client counts as offline after 12 consecutive drops, since any successful reply resets
      // DroppedPings.
      IsOnline = DroppedPings < 12;
      PingText = string.Format(StringTable.DecodeString(-1737419513), pingLast, pingAverage);
      this.UpdateConnectionStatus(StatusText, PingText, IsOnline);
      ((AutoResetEvent)e.UserState).Set();
      // The next ping is queued only at the end of a completed update; an exception earlier in the
      // handler is swallowed and ends the chain.
      ThreadPool.QueueUserWorkItem(state => SendPing());
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Queues the action on the context captured in the constructor and returns without waiting for
  /// it to run.
  /// </summary>
  private void PostToUi(Action action)
  {
    SyncOperation.Post(state => action(), null);
  }

  private void AppendLog(Color color, string text)
  {
  }

  /// <summary>
  /// Runs on the UI thread. For one specific error code, acknowledging the message box ends the
  /// process; with any other code, or none, the message is only shown.
  /// </summary>
  private void ShowErrorMessage()
  {
    try
    {
      if (errorCode == StringTable.DecodeString(-1737419480))
      {
        if (MessageBox.Show(errorMessage, StringTable.DecodeString(-1737396207), MessageBoxButtons.OK, MessageBoxIcon.Hand) == DialogResult.OK)
        {
          Helpers.KillOwnProcess();
        }
      }
      else
      {
        MessageBox.Show(errorMessage, StringTable.DecodeString(-1737396207), MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Runs on messageThread and marshals ShowErrorMessage onto the UI thread with BeginInvoke;
  /// failures such as a window handle not yet created are swallowed.
  /// </summary>
  private void ShowErrorAsync()
  {
    try
    {
      this.BeginInvoke(new MethodInvoker(ShowErrorMessage));
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Chooses the text to show: the format string itself when there are no arguments, otherwise the
  /// first argument's text, to which the format is never applied. Text containing the separator is
  /// split on '|', with the first part becoming errorCode and the second errorMessage; otherwise
  /// only errorMessage changes and errorCode keeps its earlier value. An empty first argument keeps
  /// the previous message. Each call starts a new thread to display it.
  /// </summary>
  private void ShowError(string format, object[] args)
  {
    try
    {
      if (args.Length == 0)
      {
        errorMessage = format;
      }
      else if (args[0].ToString() != string.Empty)
      {
        if (args[0].ToString().Contains(StringTable.DecodeString(-1737403374)))
        {
          this.errorCode = args[0].ToString().Split(new char[] { '|' })[0];
          this.errorMessage = args[0].ToString().Split(new char[] { '|' })[1];
        }
        else
        {
          errorMessage = args[0].ToString();
        }
      }
      messageThread = new Thread(new ThreadStart(ShowErrorAsync));
      messageThread.Start();
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Informational server messages are formatted by WriteInfo.
  /// </summary>
  void IMainView.LogInfo(string format, object[] args)
  {
    WriteInfo(format, args);
  }

  /// <summary>
  /// Server errors go through ShowError and end up in a message box on the UI thread.
  /// </summary>
  void IMainView.LogError(string format, object[] args)
  {
    this.ShowError(format, args);
  }

  /// <summary>
  /// string.Format runs here, so a format string with more placeholders than arguments throws
  /// FormatException to the caller.
  /// </summary>
  private void WriteInfo(string format, object[] args)
  {
    this.AppendLog(Color.Transparent, string.Format(format, args));
  }

  private void ShowOrderConfirmationAsync()
  {
    try
    {
      this.BeginInvoke(new MethodInvoker(ShowOrderConfirmation));
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Buy and sell orders open the dialog with OK disabled until ShowOrderFilled enables it and
  /// fills in the execution text. Other order types show a different status text, and pressing OK
  /// reloads the three order views.
  /// </summary>
  private void ShowOrderConfirmation()
  {
    using (ConfirmationDialog dialog = confirmationDialog = new ConfirmationDialog())
    {
      if (lastOrderAnswer.OrderInfo.OrderTypeReal == TradeType.Buy || lastOrderAnswer.OrderInfo.OrderTypeReal == TradeType.Sell)
      {
        confirmationDialog.statusLabel.Text = StringTable.DecodeString(-1737419457);
        confirmationDialog.okButton.Enabled = false;
        confirmationDialog.ShowDialog();
      }
      else
      {
        confirmationDialog.statusLabel.Text = StringTable.DecodeString(-1737419442);
        if (confirmationDialog.ShowDialog() == DialogResult.OK)
        {
          ordersView.LoadOrders(StringTable.DecodeString(-1737393868), StringTable.DecodeString(-1737402692));
          ordersView2.LoadOrders(StringTable.DecodeString(-1737402692), StringTable.DecodeString(-1737402692));
          ordersView3.RequestOrders(StringTable.DecodeString(-1737402700), StringTable.DecodeString(-1737402692));
        }
      }
    }
  }

  /// <summary>
  /// Logs the answer's message, copies six order fields into a fresh PlaceOrderAnswer kept in
  /// lastOrderAnswer, and schedules the confirmation dialog; exceptions are rethrown to the caller.
  /// </summary>
  void IMainView.LogInfoOrder(PlaceOrderAnswer answer, object[] args)
  {
    try
    {
      WriteInfo(answer.Message, args);
      lastOrderAnswer = new PlaceOrderAnswer();
      lastOrderAnswer.OrderInfo = new OrderInfo();
      lastOrderAnswer.OrderInfo.Symbol = answer.OrderInfo.Symbol;
      lastOrderAnswer.OrderInfo.Quantity = answer.OrderInfo.Quantity;
      lastOrderAnswer.OrderInfo.Price = answer.OrderInfo.Price;
      lastOrderAnswer.OrderInfo.OrderType = answer.OrderInfo.OrderType;
      lastOrderAnswer.OrderInfo.TicketId = answer.OrderInfo.TicketId;
      lastOrderAnswer.OrderInfo.OrderTypeReal = answer.OrderInfo.OrderTypeReal;
      // post from the receiving thread, so that the confirmation comes before the fill it waits for
      ShowOrderConfirmationAsync();
    }
    catch (Exception)
    {
      throw;
    }
  }

  /// <summary>
  /// Called off the UI thread; the change to the flag runs later through PostToUi.
  /// </summary>
  public void HandleConnectionLost()
  {
    this.PostToUi(new Action(OnConnectionLost));
  }

  public void HandleAuthenticated()
  {
    this.PostToUi(new Action(OnAuthenticated));
  }

  /// <summary>
  /// Posts an empty action, so a failed authentication changes nothing here; ReconnectLoop keeps
  /// retrying while IsConnected stays false.
  /// </summary>
  public void HandleAuthenticationFailed()
  {
    this.PostToUi(() => { });
  }

  /// <summary>
  /// For buy and sell fills, a text built from the id, type, quantity, symbol and price replaces
  /// the confirmation dialog's status and enables its OK button. Every fill then reloads the three
  /// order views and plays the notification sound if its file exists in the application folder.
  /// Exceptions are swallowed.
  /// </summary>
  public void ShowOrderFilled(OrderInfo order)
  {
    try
    {
      if (order.OrderTypeReal == TradeType.Buy || order.OrderTypeReal == TradeType.Sell)
      {
        string text = string.Format(StringTable.DecodeString(-1737419425), order.Id, order.OrderTypeReal, order.Quantity, order.Symbol, order.Price);
        if (confirmationDialog != null)
        {
          confirmationDialog.okButton.Enabled = true;
          confirmationDialog.statusLabel.Text = text;
        }
      }
      ordersView.LoadOrders(StringTable.DecodeString(-1737393868), StringTable.DecodeString(-1737402692));
      ordersView2.LoadOrders(StringTable.DecodeString(-1737402692), StringTable.DecodeString(-1737402692));
      ordersView3.RequestOrders(StringTable.DecodeString(-1737402700), StringTable.DecodeString(-1737402692));
      if (File.Exists(Application.StartupPath + StringTable.DecodeString(-1737420158)))
      {
        try
        {
          ShellLauncher.PlaySound(Application.StartupPath + StringTable.DecodeString(-1737420158), 0, 131073);
        }
        catch (Exception)
        {
        }
      }
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Every 5 seconds, reports the trader as active while MainPresenter's static socket exists.
  /// Errors are ignored, and the next tick tries again.
  /// </summary>
  private void OnHeartbeatTick(object sender, EventArgs e)
  {
    try
    {
      if (MainPresenter._socket != null)
      {
        Presenter.SendActive(TraderId);
      }
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Preselects the default symbol. A cancelled form sends nothing; otherwise the order built by
  /// the form goes to the presenter.
  /// </summary>
  private void OnPlaceOrderClick(object sender, CommandEventArgs e)
  {
    using (OrderEntryForm2 form = new OrderEntryForm2(monitor))
    {
      form.SetSelectedSymbol(AppConfig.DefaultSymbol);
      if (form.ShowDialog() == DialogResult.Cancel)
      {
        return;
      }
      Presenter.PlaceOrder(form.BuildOrder());
    }
  }

  /// <summary>
  /// The page and link commands open fixed addresses in browser tabs, each reused by its reference
  /// through OpenBrowser.
  /// </summary>
  private void OnPage1Click(object sender, CommandEventArgs e)
  {
    OpenBrowser(StringTable.DecodeString(-1737420115), StringTable.DecodeString(-1737420081));
  }

  private void OnPage2Click(object sender, CommandEventArgs e)
  {
    OpenBrowser(StringTable.DecodeString(-1737420096), StringTable.DecodeString(-1737420047));
  }

  private void OnPage3Click(object sender, CommandEventArgs e)
  {
    OpenBrowser(StringTable.DecodeString(-1737420286), StringTable.DecodeString(-1737420250));
  }

  private void OnPage4Click(object sender, CommandEventArgs e)
  {
    OpenBrowser(StringTable.DecodeString(-1737420233), StringTable.DecodeString(-1737420190));
  }

  /// <summary>
  /// Any exception from building or showing the report is swallowed.
  /// </summary>
  private void OnTradeReportClick(object sender, CommandEventArgs e)
  {
    try
    {
      using (TradeReportForm form = new TradeReportForm(this))
      {
        form.ShowDialog();
      }
    }
    catch (Exception)
    {
    }
  }

  private void OnLink1Click(object sender, CommandEventArgs e)
  {
    OpenBrowser(StringTable.DecodeString(-1737420175), StringTable.DecodeString(-1737419871));
  }

  private void OnLink2Click(object sender, CommandEventArgs e)
  {
    OpenBrowser(StringTable.DecodeString(-1737419850), StringTable.DecodeString(-1737419803));
  }

  private void OnRecordSearchClick(object sender, CommandEventArgs e)
  {
    using (RecordSearchForm form = new RecordSearchForm())
    {
      form.ShowDialog();
    }
  }

  /// <summary>
  /// Restores the layout snapshot saved at the end of OnFormLoad and reopens the default 5-minute,
  /// 200-bar chart through OpenChart; any failure is swallowed.
  /// </summary>
  private void OnResetLayoutClick(object sender, CommandEventArgs e)
  {
    try
    {
      layoutState.Load(layoutFile);
      SubscriptionRequest request = new SubscriptionRequest();
      request.source = new AlertData { Symbol = AppConfig.DefaultSymbol };
      request.period = Periodicity.Minutely;
      request.interval = 5;
      request.length = 200;
      this.OpenChart(request);
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Reopens the active chart's source at a new period. The active document must be a chart, and
  /// the request keeps its source, takes the given period and interval, and fixes the length at 200
  /// bars. The 15-minute button, for example, passes Minutely and 15. The request opens through
  /// OpenChartWindow; the existing chart is not altered here.
  /// </summary>
  private void ChangeChartPeriod(Periodicity period, int interval)
  {
    try
    {
      ActiveChartDocument = dockManager.DocumentManager.ActiveDocument;
      if (ActiveChartDocument != null && ActiveChartDocument.Client.Name == StringTable.DecodeString(-1737396035))
      {
        SubscriptionRequest request = new SubscriptionRequest();
        request.source = ((StockChartPanel)ActiveChartDocument.Client).Context.source;
        request.period = period;
        request.interval = interval;
        request.length = 200;
        this.OpenChartWindow(request);
      }
    }
    catch (Exception)
    {
    }
  }

  private void OnPeriod1MinuteClick(object sender, CommandEventArgs e)
  {
    this.ChangeChartPeriod(Periodicity.Minutely, 1);
  }

  private void OnPeriod5MinutesClick(object sender, CommandEventArgs e)
  {
    this.ChangeChartPeriod(Periodicity.Minutely, 5);
  }

  private void OnPeriod15MinutesClick(object sender, CommandEventArgs e)
  {
    this.ChangeChartPeriod(Periodicity.Minutely, 15);
  }

  private void OnPeriod30MinutesClick(object sender, CommandEventArgs e)
  {
    this.ChangeChartPeriod(Periodicity.Minutely, 30);
  }

  private void OnPeriodHourlyClick(object sender, CommandEventArgs e)
  {
    this.ChangeChartPeriod(Periodicity.Hourly, 1);
  }

  private void OnPeriodDailyClick(object sender, CommandEventArgs e)
  {
    this.ChangeChartPeriod(Periodicity.Daily, 1);
  }

  private void OnPeriodWeeklyClick(object sender, CommandEventArgs e)
  {
    this.ChangeChartPeriod(Periodicity.Weekly, 1);
  }

  private void OnPeriodMonthlyClick(object sender, CommandEventArgs e)
  {
    this.ChangeChartPeriod(Periodicity.Monthly, 1);
  }

  /// <summary>
  /// Needs the monitor. A null result from the settings dialog opens nothing; otherwise the request
  /// goes through OpenChart and its 2000-bar limit.
  /// </summary>
  public void ShowChartSettings()
  {
    if (monitor == null)
    {
      return;
    }
    SubscriptionRequest request = new ChartSettingsDialog().ShowSettings();
    if (request != null)
    {
      this.OpenChart(request);
    }
  }

  /// <summary>
  /// Sends the new password for the current trader and keeps it in pendingPassword. Cancelling
  /// sends nothing, and exceptions are swallowed.
  /// </summary>
  private void OnChangePasswordClick(object sender, CommandEventArgs e)
  {
    try
    {
      using (ChangePasswordForm form = new ChangePasswordForm())
      {
        if (form.ShowDialog() == DialogResult.Cancel)
        {
          return;
        }
        pendingPassword = form.GetPassword();
        Presenter.ChangePWD(TraderId, pendingPassword);
      }
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Runs on the UI thread via PostToUi; ReconnectLoop sees the false flag on its next pass, within
  /// 7 seconds.
  /// </summary>
  private void OnConnectionLost()
  {
    IsConnected = false;
  }

  /// <summary>
  /// Marks the session connected so ReconnectLoop stops asking for connections, hides the login
  /// dialog, and logs the event when the monitor exists.
  /// </summary>
  private void OnAuthenticated()
  {
    IsConnected = true;
    LoginDialog.Visible = false;
    if (monitor != null)
    {
      monitor.statusLog.Log(StringTable.DecodeString(-1737419782), Logging.LogSeverity.Info);
    }
  }
}
