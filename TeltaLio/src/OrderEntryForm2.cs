/*
 * Order-entry dialog with two tabs: a market tab (index 0) whose BUY/SELL buttons take the live
 * ask/bid labels, and a limit tab (index 1) with price, side, stop-loss and take-profit inputs
 * checked against computed bounds. On load it fills both symbol combos from
 * AppConfig.SymbolParameters, preselects the static selectedSymbol, and starts a worker thread
 * that every second marshals RefreshPrices onto the UI thread. BuildOrder copies the active tab
 * into one reused OrderInfo. The button handlers validate it, store its symbol in static state for
 * the next dialog, and close with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MOMS.Comm.Common;
using Nevron.UI.WinForm.Controls;

public sealed class OrderEntryForm2 : NForm
{
	/// <summary>
	/// Lets RefreshPrices pass itself to Control.Invoke when it is called from the worker thread.
	/// </summary>
	private delegate void RefreshDelegate();

	private Timer refreshTimer;

	private Label marketBidSizeLabel;

	private Label marketSymbolLabel;

	private Label marketAskSizeLabel;

	private Label marketQuantityLabel;

	private Label stopLossArrowLabel;

	private Label takeProfitArrowLabel;

	private Label stopLossLabel;

	private Label limitQuantityLabel;

	private Label takeProfitLabel;

	private Label limitSymbolLabel;

	private Label spreadLabel;

	private Label limitBidSizeLabel;

	private Label limitAskSizeLabel;

	public NTabControl orderTabs;

	private NTabPage marketPage;

	private NTabPage limitPage;

	private NButton cancelButton;

	private NButton acceptButton;

	private NButton sellButton;

	private NButton buyButton;

	private Label askPriceLabel;

	private Label priceSeparatorLabel;

	private Label bidPriceLabel;

	private NNumericUpDown marketQuantityUpDown;

	private NComboBox marketSymbolComboBox;

	private NNumericUpDown takeProfitLimitUpDown;

	private NNumericUpDown takeProfitUpDown;

	private NNumericUpDown stopLossLimitUpDown;

	private NNumericUpDown stopLossUpDown;

	private NNumericUpDown limitPriceUpDown;

	private NRadioButton sellRadioButton;

	private NRadioButton buyRadioButton;

	private NComboBox limitSymbolComboBox;

	private NTextBox limitInfoTextBox;

	private NTextBox marketInfoTextBox;

	private NNumericUpDown limitQuantityUpDown;

	private NNumericUpDown limitBidUpDown;

	private NNumericUpDown limitAskUpDown;

	private IContainer components = null;

	/// <summary>
	/// One instance is reused for every build, so fields that a branch of BuildOrder does not set
	/// keep their earlier values; the market buttons set Price before building and OrderType after.
	/// </summary>
	private readonly OrderInfo order = new OrderInfo();

	/// <summary>
	/// Static, so it is shared by all instances: Load reads it to preselect the symbol, and an
	/// accepted order writes it.
	/// </summary>
	private static string selectedSymbol;

	private static decimal storedPrice;

	private static decimal storedOffset;

	private static TradeType storedTradeType;

	private MarketDataView marketDataView;

	/// <summary>
	/// Created in Load, then aborted on Accept and in FormClosing.
	/// </summary>
	private System.Threading.Thread refreshThread;

	private static bool storedFlag = true;

	public OrderEntryForm2(MarketDataView view)
	{
		InitializeComponent();

		this.marketDataView = view;
	}

	/// <summary>
	/// The components container owns refreshTimer, so disposing it also releases the timer; this
	/// happens only on an explicit dispose.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		bool flag = !disposing || components == null;
		if (!flag)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Quantity boxes allow 1 to 50000; price boxes allow 0 to 50000 with 2 decimals. The bid, ask
	/// and limit bound boxes have a zero increment, so their spin arrows do not change them; Load
	/// also makes them read-only.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrderEntryForm2));
		this.refreshTimer = new System.Windows.Forms.Timer(this.components);
		this.marketBidSizeLabel = new System.Windows.Forms.Label();
		this.marketSymbolLabel = new System.Windows.Forms.Label();
		this.marketAskSizeLabel = new System.Windows.Forms.Label();
		this.marketQuantityLabel = new System.Windows.Forms.Label();
		this.stopLossArrowLabel = new System.Windows.Forms.Label();
		this.takeProfitArrowLabel = new System.Windows.Forms.Label();
		this.stopLossLabel = new System.Windows.Forms.Label();
		this.limitQuantityLabel = new System.Windows.Forms.Label();
		this.takeProfitLabel = new System.Windows.Forms.Label();
		this.limitAskSizeLabel = new System.Windows.Forms.Label();
		this.limitBidSizeLabel = new System.Windows.Forms.Label();
		this.spreadLabel = new System.Windows.Forms.Label();
		this.limitSymbolLabel = new System.Windows.Forms.Label();
		this.orderTabs = new Nevron.UI.WinForm.Controls.NTabControl();
		this.marketPage = new Nevron.UI.WinForm.Controls.NTabPage();
		this.marketInfoTextBox = new Nevron.UI.WinForm.Controls.NTextBox();
		this.marketSymbolComboBox = new Nevron.UI.WinForm.Controls.NComboBox();
		this.marketQuantityUpDown = new Nevron.UI.WinForm.Controls.NNumericUpDown();
		this.askPriceLabel = new System.Windows.Forms.Label();
		this.priceSeparatorLabel = new System.Windows.Forms.Label();
		this.bidPriceLabel = new System.Windows.Forms.Label();
		this.sellButton = new Nevron.UI.WinForm.Controls.NButton();
		this.buyButton = new Nevron.UI.WinForm.Controls.NButton();
		this.limitPage = new Nevron.UI.WinForm.Controls.NTabPage();
		this.limitAskUpDown = new Nevron.UI.WinForm.Controls.NNumericUpDown();
		this.limitBidUpDown = new Nevron.UI.WinForm.Controls.NNumericUpDown();
		this.limitQuantityUpDown = new Nevron.UI.WinForm.Controls.NNumericUpDown();
		this.limitInfoTextBox = new Nevron.UI.WinForm.Controls.NTextBox();
		this.takeProfitLimitUpDown = new Nevron.UI.WinForm.Controls.NNumericUpDown();
		this.takeProfitUpDown = new Nevron.UI.WinForm.Controls.NNumericUpDown();
		this.stopLossLimitUpDown = new Nevron.UI.WinForm.Controls.NNumericUpDown();
		this.stopLossUpDown = new Nevron.UI.WinForm.Controls.NNumericUpDown();
		this.limitPriceUpDown = new Nevron.UI.WinForm.Controls.NNumericUpDown();
		this.sellRadioButton = new Nevron.UI.WinForm.Controls.NRadioButton();
		this.buyRadioButton = new Nevron.UI.WinForm.Controls.NRadioButton();
		this.limitSymbolComboBox = new Nevron.UI.WinForm.Controls.NComboBox();
		this.cancelButton = new Nevron.UI.WinForm.Controls.NButton();
		this.acceptButton = new Nevron.UI.WinForm.Controls.NButton();
		this.orderTabs.SuspendLayout();
		this.marketPage.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.marketQuantityUpDown)).BeginInit();
		this.limitPage.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.limitAskUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.limitBidUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.limitQuantityUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.takeProfitLimitUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.takeProfitUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.stopLossLimitUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.stopLossUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.limitPriceUpDown)).BeginInit();
		this.SuspendLayout();
		// 
		// refreshTimer
		// 
		this.refreshTimer.Interval = 1000;
		// 
		// marketBidSizeLabel
		// 
		this.marketBidSizeLabel.AutoSize = true;
		this.marketBidSizeLabel.Location = new System.Drawing.Point(25, 72);
		this.marketBidSizeLabel.Name = "wd";
		this.marketBidSizeLabel.Size = new System.Drawing.Size(53, 12);
		this.marketBidSizeLabel.TabIndex = 23;
		this.marketBidSizeLabel.Text = "Bid Size:";
		// 
		// marketSymbolLabel
		// 
		this.marketSymbolLabel.AutoSize = true;
		this.marketSymbolLabel.Location = new System.Drawing.Point(25, 27);
		this.marketSymbolLabel.Name = "we";
		this.marketSymbolLabel.Size = new System.Drawing.Size(53, 12);
		this.marketSymbolLabel.TabIndex = 27;
		this.marketSymbolLabel.Text = "Symbol:";
		// 
		// marketAskSizeLabel
		// 
		this.marketAskSizeLabel.AutoSize = true;
		this.marketAskSizeLabel.Location = new System.Drawing.Point(25, 122);
		this.marketAskSizeLabel.Name = "wf";
		this.marketAskSizeLabel.Size = new System.Drawing.Size(53, 12);
		this.marketAskSizeLabel.TabIndex = 28;
		this.marketAskSizeLabel.Text = "Ask Size:";
		// 
		// marketQuantityLabel
		// 
		this.marketQuantityLabel.AutoSize = true;
		this.marketQuantityLabel.Location = new System.Drawing.Point(25, 174);
		this.marketQuantityLabel.Name = "wg";
		this.marketQuantityLabel.Size = new System.Drawing.Size(53, 12);
		this.marketQuantityLabel.TabIndex = 30;
		this.marketQuantityLabel.Text = "Quantity:";
		// 
		// stopLossArrowLabel
		// 
		this.stopLossArrowLabel.AutoSize = true;
		this.stopLossArrowLabel.Location = new System.Drawing.Point(158, 249);
		this.stopLossArrowLabel.Name = "wh";
		this.stopLossArrowLabel.Size = new System.Drawing.Size(11, 12);
		this.stopLossArrowLabel.TabIndex = 43;
		this.stopLossArrowLabel.Text = "╳";
		// 
		// takeProfitArrowLabel
		// 
		this.takeProfitArrowLabel.AutoSize = true;
		this.takeProfitArrowLabel.Location = new System.Drawing.Point(156, 213);
		this.takeProfitArrowLabel.Name = "wi";
		this.takeProfitArrowLabel.Size = new System.Drawing.Size(11, 12);
		this.takeProfitArrowLabel.TabIndex = 42;
		this.takeProfitArrowLabel.Text = "╲";
		// 
		// stopLossLabel
		// 
		this.stopLossLabel.AutoSize = true;
		this.stopLossLabel.Location = new System.Drawing.Point(27, 249);
		this.stopLossLabel.Name = "wj";
		this.stopLossLabel.Size = new System.Drawing.Size(29, 12);
		this.stopLossLabel.TabIndex = 38;
		this.stopLossLabel.Text = "SL: ";
		// 
		// limitQuantityLabel
		// 
		this.limitQuantityLabel.AutoSize = true;
		this.limitQuantityLabel.Location = new System.Drawing.Point(26, 174);
		this.limitQuantityLabel.Name = "wk";
		this.limitQuantityLabel.Size = new System.Drawing.Size(53, 12);
		this.limitQuantityLabel.TabIndex = 30;
		this.limitQuantityLabel.Text = "Quantity:";
		// 
		// takeProfitLabel
		// 
		this.takeProfitLabel.AutoSize = true;
		this.takeProfitLabel.Location = new System.Drawing.Point(27, 216);
		this.takeProfitLabel.Name = "wl";
		this.takeProfitLabel.Size = new System.Drawing.Size(29, 12);
		this.takeProfitLabel.TabIndex = 36;
		this.takeProfitLabel.Text = "TP: ";
		// 
		// limitAskSizeLabel
		// 
		this.limitAskSizeLabel.AutoSize = true;
		this.limitAskSizeLabel.Location = new System.Drawing.Point(26, 102);
		this.limitAskSizeLabel.Name = "wq";
		this.limitAskSizeLabel.Size = new System.Drawing.Size(53, 12);
		this.limitAskSizeLabel.TabIndex = 28;
		this.limitAskSizeLabel.Text = "Ask Size:";
		// 
		// limitBidSizeLabel
		// 
		this.limitBidSizeLabel.AutoSize = true;
		this.limitBidSizeLabel.Location = new System.Drawing.Point(26, 39);
		this.limitBidSizeLabel.Name = "wp";
		this.limitBidSizeLabel.Size = new System.Drawing.Size(53, 12);
		this.limitBidSizeLabel.TabIndex = 23;
		this.limitBidSizeLabel.Text = "Bid Size:";
		// 
		// spreadLabel
		// 
		this.spreadLabel.AutoSize = true;
		this.spreadLabel.Location = new System.Drawing.Point(27, 72);
		this.spreadLabel.Name = "wo";
		this.spreadLabel.Size = new System.Drawing.Size(53, 12);
		this.spreadLabel.TabIndex = 35;
		this.spreadLabel.Text = "Spread:";
		// 
		// limitSymbolLabel
		// 
		this.limitSymbolLabel.AutoSize = true;
		this.limitSymbolLabel.Location = new System.Drawing.Point(26, 9);
		this.limitSymbolLabel.Name = "wn";
		this.limitSymbolLabel.Size = new System.Drawing.Size(53, 12);
		this.limitSymbolLabel.TabIndex = 27;
		this.limitSymbolLabel.Text = "Symbol:";
		// 
		// orderTabs
		// 
		this.orderTabs.Controls.Add(this.marketPage);
		this.orderTabs.Controls.Add(this.limitPage);
		this.orderTabs.Location = new System.Drawing.Point(4, 1);
		this.orderTabs.Name = "ws";
		this.orderTabs.Padding = new System.Windows.Forms.Padding(4, 29, 4, 4);
		this.orderTabs.Selectable = true;
		this.orderTabs.SelectedIndex = 0;
		this.orderTabs.Size = new System.Drawing.Size(261, 373);
		this.orderTabs.TabIndex = 24;
		// 
		// marketPage
		// 
		this.marketPage.Controls.Add(this.marketInfoTextBox);
		this.marketPage.Controls.Add(this.marketSymbolComboBox);
		this.marketPage.Controls.Add(this.marketQuantityUpDown);
		this.marketPage.Controls.Add(this.askPriceLabel);
		this.marketPage.Controls.Add(this.priceSeparatorLabel);
		this.marketPage.Controls.Add(this.bidPriceLabel);
		this.marketPage.Controls.Add(this.sellButton);
		this.marketPage.Controls.Add(this.buyButton);
		this.marketPage.Controls.Add(this.marketBidSizeLabel);
		this.marketPage.Controls.Add(this.marketSymbolLabel);
		this.marketPage.Controls.Add(this.marketAskSizeLabel);
		this.marketPage.Controls.Add(this.marketQuantityLabel);
		this.marketPage.Location = new System.Drawing.Point(4, 29);
		this.marketPage.Name = "wt";
		this.marketPage.Size = new System.Drawing.Size(253, 340);
		this.marketPage.TabIndex = 0;
		this.marketPage.Text = "Market";
		// 
		// marketInfoTextBox
		// 
		this.marketInfoTextBox.Location = new System.Drawing.Point(98, 27);
		this.marketInfoTextBox.Name = "wan";
		this.marketInfoTextBox.Size = new System.Drawing.Size(130, 19);
		this.marketInfoTextBox.TabIndex = 52;
		this.marketInfoTextBox.Text = "123456.00";
		// 
		// marketSymbolComboBox
		// 
		this.marketSymbolComboBox.Location = new System.Drawing.Point(98, 68);
		this.marketSymbolComboBox.Name = "wad";
		this.marketSymbolComboBox.Size = new System.Drawing.Size(130, 22);
		this.marketSymbolComboBox.TabIndex = 46;
		this.marketSymbolComboBox.Text = "diff";
		// 
		// marketQuantityUpDown
		// 
		this.marketQuantityUpDown.Location = new System.Drawing.Point(98, 117);
		this.marketQuantityUpDown.Maximum = new decimal(new int[] {
		50000,
		0,
		0,
		0});
		this.marketQuantityUpDown.Minimum = new decimal(new int[] {
		1,
		0,
		0,
		0});
		this.marketQuantityUpDown.Name = "wac";
		this.marketQuantityUpDown.Size = new System.Drawing.Size(130, 20);
		this.marketQuantityUpDown.TabIndex = 44;
		this.marketQuantityUpDown.Value = new decimal(new int[] {
		1,
		0,
		0,
		0});
		// 
		// askPriceLabel
		// 
		this.askPriceLabel.AutoSize = true;
		this.askPriceLabel.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Bold);
		this.askPriceLabel.Location = new System.Drawing.Point(173, 172);
		this.askPriceLabel.Name = "wz";
		this.askPriceLabel.Size = new System.Drawing.Size(64, 19);
		this.askPriceLabel.TabIndex = 43;
		this.askPriceLabel.Text = "4884.20";
		// 
		// priceSeparatorLabel
		// 
		this.priceSeparatorLabel.AutoSize = true;
		this.priceSeparatorLabel.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Bold);
		this.priceSeparatorLabel.Location = new System.Drawing.Point(158, 172);
		this.priceSeparatorLabel.Name = "waa";
		this.priceSeparatorLabel.Size = new System.Drawing.Size(13, 19);
		this.priceSeparatorLabel.TabIndex = 42;
		this.priceSeparatorLabel.Text = "/";
		// 
		// bidPriceLabel
		// 
		this.bidPriceLabel.AutoSize = true;
		this.bidPriceLabel.Font = new System.Drawing.Font("微軟正黑體", 12F, System.Drawing.FontStyle.Bold);
		this.bidPriceLabel.Location = new System.Drawing.Point(93, 172);
		this.bidPriceLabel.Name = "wab";
		this.bidPriceLabel.Size = new System.Drawing.Size(64, 19);
		this.bidPriceLabel.TabIndex = 41;
		this.bidPriceLabel.Text = "4884.20";
		// 
		// sellButton
		// 
		this.sellButton.BackgroundImage = ImageResources.GetAskImage();
		this.sellButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
		this.sellButton.Location = new System.Drawing.Point(11, 240);
		this.sellButton.Name = "wx";
		this.sellButton.Size = new System.Drawing.Size(112, 30);
		this.sellButton.TabIndex = 40;
		this.sellButton.Text = "SELL";
		this.sellButton.UseVisualStyleBackColor = false;
		this.sellButton.Click += new System.EventHandler(this.sellButton_Click);
		// 
		// buyButton
		// 
		this.buyButton.Location = new System.Drawing.Point(130, 240);
		this.buyButton.Name = "wy";
		this.buyButton.Size = new System.Drawing.Size(112, 30);
		this.buyButton.TabIndex = 39;
		this.buyButton.Text = "BUY";
		this.buyButton.UseVisualStyleBackColor = false;
		this.buyButton.Click += new System.EventHandler(this.buyButton_Click);
		// 
		// limitPage
		// 
		this.limitPage.Controls.Add(this.limitAskUpDown);
		this.limitPage.Controls.Add(this.limitBidUpDown);
		this.limitPage.Controls.Add(this.limitQuantityUpDown);
		this.limitPage.Controls.Add(this.limitInfoTextBox);
		this.limitPage.Controls.Add(this.takeProfitLimitUpDown);
		this.limitPage.Controls.Add(this.takeProfitUpDown);
		this.limitPage.Controls.Add(this.stopLossLimitUpDown);
		this.limitPage.Controls.Add(this.stopLossUpDown);
		this.limitPage.Controls.Add(this.limitPriceUpDown);
		this.limitPage.Controls.Add(this.sellRadioButton);
		this.limitPage.Controls.Add(this.buyRadioButton);
		this.limitPage.Controls.Add(this.limitSymbolComboBox);
		this.limitPage.Controls.Add(this.cancelButton);
		this.limitPage.Controls.Add(this.acceptButton);
		this.limitPage.Controls.Add(this.limitSymbolLabel);
		this.limitPage.Controls.Add(this.takeProfitLabel);
		this.limitPage.Controls.Add(this.takeProfitArrowLabel);
		this.limitPage.Controls.Add(this.limitAskSizeLabel);
		this.limitPage.Controls.Add(this.spreadLabel);
		this.limitPage.Controls.Add(this.limitQuantityLabel);
		this.limitPage.Controls.Add(this.limitBidSizeLabel);
		this.limitPage.Controls.Add(this.stopLossArrowLabel);
		this.limitPage.Controls.Add(this.stopLossLabel);
		this.limitPage.Location = new System.Drawing.Point(4, 29);
		this.limitPage.Name = "wu";
		this.limitPage.Size = new System.Drawing.Size(253, 340);
		this.limitPage.TabIndex = 1;
		this.limitPage.Text = "Limit";
		// 
		// limitAskUpDown
		// 
		this.limitAskUpDown.DecimalPlaces = 2;
		this.limitAskUpDown.Increment = new decimal(new int[] {
		0,
		0,
		0,
		0});
		this.limitAskUpDown.Location = new System.Drawing.Point(150, 137);
		this.limitAskUpDown.Maximum = new decimal(new int[] {
		50000,
		0,
		0,
		0});
		this.limitAskUpDown.Name = "waq";
		this.limitAskUpDown.Size = new System.Drawing.Size(74, 20);
		this.limitAskUpDown.TabIndex = 69;
		// 
		// limitBidUpDown
		// 
		this.limitBidUpDown.DecimalPlaces = 2;
		this.limitBidUpDown.Increment = new decimal(new int[] {
		0,
		0,
		0,
		0});
		this.limitBidUpDown.Location = new System.Drawing.Point(56, 137);
		this.limitBidUpDown.Maximum = new decimal(new int[] {
		50000,
		0,
		0,
		0});
		this.limitBidUpDown.Name = "wap";
		this.limitBidUpDown.Size = new System.Drawing.Size(75, 20);
		this.limitBidUpDown.TabIndex = 68;
		// 
		// limitQuantityUpDown
		// 
		this.limitQuantityUpDown.Location = new System.Drawing.Point(115, 94);
		this.limitQuantityUpDown.Maximum = new decimal(new int[] {
		50000,
		0,
		0,
		0});
		this.limitQuantityUpDown.Minimum = new decimal(new int[] {
		1,
		0,
		0,
		0});
		this.limitQuantityUpDown.Name = "wao";
		this.limitQuantityUpDown.Size = new System.Drawing.Size(131, 20);
		this.limitQuantityUpDown.TabIndex = 66;
		this.limitQuantityUpDown.Value = new decimal(new int[] {
		1,
		0,
		0,
		0});
		// 
		// limitInfoTextBox
		// 
		this.limitInfoTextBox.Location = new System.Drawing.Point(115, 9);
		this.limitInfoTextBox.Name = "wam";
		this.limitInfoTextBox.Size = new System.Drawing.Size(131, 19);
		this.limitInfoTextBox.TabIndex = 65;
		this.limitInfoTextBox.Text = "123456.00";
		// 
		// takeProfitLimitUpDown
		// 
		this.takeProfitLimitUpDown.DecimalPlaces = 2;
		this.takeProfitLimitUpDown.Increment = new decimal(new int[] {
		0,
		0,
		0,
		0});
		this.takeProfitLimitUpDown.Location = new System.Drawing.Point(179, 247);
		this.takeProfitLimitUpDown.Maximum = new decimal(new int[] {
		50000,
		0,
		0,
		0});
		this.takeProfitLimitUpDown.Name = "wae";
		this.takeProfitLimitUpDown.Size = new System.Drawing.Size(67, 20);
		this.takeProfitLimitUpDown.TabIndex = 63;
		// 
		// takeProfitUpDown
		// 
		this.takeProfitUpDown.DecimalPlaces = 2;
		this.takeProfitUpDown.Location = new System.Drawing.Point(83, 247);
		this.takeProfitUpDown.Maximum = new decimal(new int[] {
		50000,
		0,
		0,
		0});
		this.takeProfitUpDown.Name = "waf";
		this.takeProfitUpDown.Size = new System.Drawing.Size(67, 20);
		this.takeProfitUpDown.TabIndex = 62;
		// 
		// stopLossLimitUpDown
		// 
		this.stopLossLimitUpDown.DecimalPlaces = 2;
		this.stopLossLimitUpDown.Increment = new decimal(new int[] {
		0,
		0,
		0,
		0});
		this.stopLossLimitUpDown.Location = new System.Drawing.Point(178, 208);
		this.stopLossLimitUpDown.Maximum = new decimal(new int[] {
		50000,
		0,
		0,
		0});
		this.stopLossLimitUpDown.Name = "wag";
		this.stopLossLimitUpDown.Size = new System.Drawing.Size(68, 20);
		this.stopLossLimitUpDown.TabIndex = 61;
		// 
		// stopLossUpDown
		// 
		this.stopLossUpDown.DecimalPlaces = 2;
		this.stopLossUpDown.Location = new System.Drawing.Point(82, 208);
		this.stopLossUpDown.Maximum = new decimal(new int[] {
		50000,
		0,
		0,
		0});
		this.stopLossUpDown.Name = "wah";
		this.stopLossUpDown.Size = new System.Drawing.Size(67, 20);
		this.stopLossUpDown.TabIndex = 60;
		// 
		// limitPriceUpDown
		// 
		this.limitPriceUpDown.DecimalPlaces = 2;
		this.limitPriceUpDown.Location = new System.Drawing.Point(115, 174);
		this.limitPriceUpDown.Maximum = new decimal(new int[] {
		50000,
		0,
		0,
		0});
		this.limitPriceUpDown.Name = "wai";
		this.limitPriceUpDown.Size = new System.Drawing.Size(131, 20);
		this.limitPriceUpDown.TabIndex = 59;
		this.limitPriceUpDown.ValueChanged += new System.EventHandler(this.limitPriceUpDown_ValueChanged);
		// 
		// sellRadioButton
		// 
		this.sellRadioButton.AutoSize = true;
		this.sellRadioButton.ButtonProperties.BorderOffset = 2;
		this.sellRadioButton.Location = new System.Drawing.Point(186, 72);
		this.sellRadioButton.Name = "waj";
		this.sellRadioButton.Size = new System.Drawing.Size(35, 16);
		this.sellRadioButton.TabIndex = 55;
		this.sellRadioButton.Text = "SELL";
		this.sellRadioButton.CheckedChanged += new System.EventHandler(this.sellRadioButton_CheckedChanged);
		// 
		// buyRadioButton
		// 
		this.buyRadioButton.AutoSize = true;
		this.buyRadioButton.ButtonProperties.BorderOffset = 2;
		this.buyRadioButton.Checked = true;
		this.buyRadioButton.Location = new System.Drawing.Point(132, 72);
		this.buyRadioButton.Name = "wak";
		this.buyRadioButton.Size = new System.Drawing.Size(35, 16);
		this.buyRadioButton.TabIndex = 54;
		this.buyRadioButton.TabStop = true;
		this.buyRadioButton.Text = "BUY";
		this.buyRadioButton.CheckedChanged += new System.EventHandler(this.buyRadioButton_CheckedChanged);
		// 
		// limitSymbolComboBox
		// 
		this.limitSymbolComboBox.Location = new System.Drawing.Point(115, 39);
		this.limitSymbolComboBox.Name = "wal";
		this.limitSymbolComboBox.Size = new System.Drawing.Size(131, 22);
		this.limitSymbolComboBox.TabIndex = 53;
		this.limitSymbolComboBox.Text = "diff";
		this.limitSymbolComboBox.SelectedIndexChanged += new System.EventHandler(this.limitSymbolComboBox_SelectedIndexChanged);
		// 
		// cancelButton
		// 
		this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cancelButton.Location = new System.Drawing.Point(140, 296);
		this.cancelButton.Name = "wv";
		this.cancelButton.Size = new System.Drawing.Size(75, 23);
		this.cancelButton.TabIndex = 47;
		this.cancelButton.Text = "Cancel";
		this.cancelButton.UseVisualStyleBackColor = false;
		// 
		// acceptButton
		// 
		this.acceptButton.Location = new System.Drawing.Point(56, 296);
		this.acceptButton.Name = "ww";
		this.acceptButton.Size = new System.Drawing.Size(75, 23);
		this.acceptButton.TabIndex = 46;
		this.acceptButton.Text = "Accept";
		this.acceptButton.UseVisualStyleBackColor = false;
		this.acceptButton.Click += new System.EventHandler(this.acceptButton_Click);
		// 
		// OrderEntryForm2
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(269, 375);
		this.Controls.Add(this.orderTabs);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "w";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Order";
		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OrderEntryForm2_FormClosing);
		this.Load += new System.EventHandler(this.OrderEntryForm2_Load);
		this.orderTabs.ResumeLayout(false);
		this.marketPage.ResumeLayout(false);
		this.marketPage.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.marketQuantityUpDown)).EndInit();
		this.limitPage.ResumeLayout(false);
		this.limitPage.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.limitAskUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.limitBidUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.limitQuantityUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.takeProfitLimitUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.takeProfitUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.stopLossLimitUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.stopLossUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.limitPriceUpDown)).EndInit();
		this.ResumeLayout(false);

	}

	/// <summary>
	/// These accessor pairs read and write static fields, so a value set through one form instance
	/// is seen by every other instance.
	/// </summary>
	public string GetSelectedSymbol()
	{
		return selectedSymbol;
	}

	public void SetSelectedSymbol(string value)
	{
		selectedSymbol = value;
	}

	public decimal GetStoredPrice()
	{
		return storedPrice;
	}

	public void SetStoredPrice(decimal value)
	{
		storedPrice = value;
	}

	public decimal GetStoredOffset()
	{
		return storedOffset;
	}

	public void SetStoredOffset(decimal value)
	{
		storedOffset = value;
	}

	public bool GetStoredFlag()
	{
		return storedFlag;
	}

	public void SetStoredFlag(bool value)
	{
		storedFlag = value;
	}

	public TradeType GetStoredTradeType()
	{
		return storedTradeType;
	}

	public void SetStoredTradeType(TradeType value)
	{
		storedTradeType = value;
	}

	/// <summary>
	/// Returns the same order object each time, filled from the selected tab. If neither tab 0 nor
	/// tab 1 is selected, it returns the order unchanged.
	/// </summary>
	public OrderInfo BuildOrder()
	{
		bool flag = orderTabs.SelectedIndex == 0;
		if (flag)
		{
			order.Symbol = Helpers.MapSymbolToCode(marketSymbolComboBox.Text);
			// Cast truncates toward zero; the quantity box has no decimal places, so this is
			// normally exact.
			order.Quantity = (int)marketQuantityUpDown.Value;
			order.OrderTypeReal = TradeType.Market;
			// Market orders carry no stop-loss or take-profit; the limit branch below sets both
			// from its boxes.
			order.SL = new decimal(0);
			order.TP = new decimal(0);
		}
		else
		{
			flag = orderTabs.SelectedIndex == 1;
			if (flag)
			{
				order.Symbol = Helpers.MapSymbolToCode(limitSymbolComboBox.Text);
				order.Price = limitPriceUpDown.Value;
				order.Quantity = (int)limitQuantityUpDown.Value;
				order.OrderType = (buyRadioButton.Checked ? BuySell.Buy : BuySell.Sell);
				order.OrderTypeReal = TradeType.Limit;
				order.SL = stopLossUpDown.Value;
				order.TP = takeProfitUpDown.Value;
			}
		}
		return order;
	}

	/// <summary>
	/// Any exception shows an error box, and the refresh thread may then never start; FormClosing's
	/// catch tolerates that.
	/// </summary>
	private void OrderEntryForm2_Load(object sender, System.EventArgs e)
	{
		try
		{
			int selectedIndex = 0;
			int index = 0;
			// Called before the loop reads AppConfig.SymbolParameters.
			Helpers.LoadPriceSeries();
			foreach (KeyValuePair<string, PriceSeries> current in AppConfig.SymbolParameters)
			{
				marketSymbolComboBox.Items.Add(CodeTranslator.MapToCode(current.Key));
				limitSymbolComboBox.Items.Add(CodeTranslator.MapToCode(current.Key));
				// Both combos receive items in the same order, so one index serves both. If no key
				// matches, index 0 is used; if several match, the last one wins.
				bool flag = CodeTranslator.MapToCode(current.Key) == selectedSymbol;
				if (flag)
				{
					selectedIndex = index;
				}
				index++;
			}
			marketSymbolComboBox.SelectedIndex = selectedIndex;
			// Moving the limit combo off its initial -1 index raises
			// limitSymbolComboBox_SelectedIndexChanged, which sets decimal places and the bid/ask
			// bounds.
			limitSymbolComboBox.SelectedIndex = selectedIndex;
			marketInfoTextBox.ReadOnly = true;
			limitInfoTextBox.ReadOnly = true;
			limitAskUpDown.ReadOnly = true;
			limitBidUpDown.ReadOnly = true;
			stopLossLimitUpDown.ReadOnly = true;
			takeProfitLimitUpDown.ReadOnly = true;
			// An immediate refresh fills the market labels instead of waiting one second for the
			// worker.
			RefreshMarketPrices();
			// IsBackground is left false; the thread stops only when Abort is called.
			refreshThread = new System.Threading.Thread(new System.Threading.ThreadStart(RefreshLoop));
			refreshThread.Start();
		}
		catch (Exception ex)
		{
			System.Windows.Forms.MessageBox.Show(ex.Message, "錯誤", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
		}
	}

	/// <summary>
	/// Colours both labels by comparing the new Slot10 with the bid label's current text: shown
	/// 4,884.20 and new 4885 gives the first colour, new 4884 gives the second. Slot10 then fills
	/// the bid label and Slot9 the ask label. Any parse failure is swallowed and the labels stay as
	/// they were.
	/// </summary>
	private void RefreshMarketPrices()
	{
		try
		{
			var symbol = marketSymbolComboBox.Text;
			RecordData record = Helpers.ParseRecordToModel(CodeTranslator.MapFromCode(symbol));
			if (record != null)
			{
				if (System.Convert.ToDouble(record.Slot10) >= System.Convert.ToDouble(bidPriceLabel.Text))
				{
					bidPriceLabel.ForeColor = ColorTranslator.FromHtml("#17a2b8");
					askPriceLabel.ForeColor = ColorTranslator.FromHtml("#17a2b8");
				}
				else
				{
					bidPriceLabel.ForeColor = ColorTranslator.FromHtml("#8E79EC");
					askPriceLabel.ForeColor = ColorTranslator.FromHtml("#8E79EC");
				}
				var fmt = "N2";
				bidPriceLabel.Text = System.Convert.ToDecimal(record.Slot10).ToString(fmt);
				askPriceLabel.Text = System.Convert.ToDecimal(record.Slot9).ToString(fmt);
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Limit-tab checks, run in order: Validate, then the price band, then side-specific SL/TP
	/// limits. Setting DialogResult to None keeps the dialog open. A swallowed exception leaves
	/// DialogResult unchanged.
	/// </summary>
	private void acceptButton_Click(object sender, System.EventArgs e)
	{
		try
		{
			string text = BuildOrder().Validate();
			bool flag = !string.IsNullOrEmpty(text);
			if (flag)
			{
				System.Windows.Forms.MessageBox.Show("輸入參數不合法！", "錯誤", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				DialogResult = System.Windows.Forms.DialogResult.None;
				return;
			}
			// A price strictly inside the band is rejected: with bid 99.90 and ask 100.10, 100.00
			// fails, while 100.10 passes.
			flag = (limitPriceUpDown.Value > limitBidUpDown.Value && limitPriceUpDown.Value < limitAskUpDown.Value);
			if (flag)
			{
				System.Windows.Forms.MessageBox.Show("輸入參數不合法！", "錯誤", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				DialogResult = System.Windows.Forms.DialogResult.None;
				return;
			}
			flag = buyRadioButton.Checked;
			if (flag)
			{
				// Buy: a non-zero stop-loss must be below stopLossLimitUpDown, and a non-zero
				// take-profit above takeProfitLimitUpDown. Zero means none and skips the check.
				flag = (stopLossUpDown.Value != new decimal(0) && stopLossUpDown.Value >= stopLossLimitUpDown.Value);
				if (flag)
				{
					System.Windows.Forms.MessageBox.Show("止賠要低於買價", "錯誤", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
					DialogResult = System.Windows.Forms.DialogResult.None;
					return;
				}
				flag = (takeProfitUpDown.Value != new decimal(0) && takeProfitUpDown.Value <= takeProfitLimitUpDown.Value);
				if (flag)
				{
					System.Windows.Forms.MessageBox.Show("賣價要高於市價", "錯誤", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
					DialogResult = System.Windows.Forms.DialogResult.None;
					return;
				}
			}
			else
			{
				flag = sellRadioButton.Checked;
				if (flag)
				{
					// Sell mirrors the buy rules: a non-zero stop-loss must be above its limit,
					// and a take-profit below.
					flag = (stopLossUpDown.Value != new decimal(0) && stopLossUpDown.Value <= stopLossLimitUpDown.Value);
					if (flag)
					{
						System.Windows.Forms.MessageBox.Show("止賠要低於買價", "錯誤", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
						DialogResult = System.Windows.Forms.DialogResult.None;
						return;
					}
					flag = (takeProfitUpDown.Value != new decimal(0) && takeProfitUpDown.Value >= takeProfitLimitUpDown.Value);
					if (flag)
					{
						System.Windows.Forms.MessageBox.Show("賣價要高於市價", "錯誤", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
						DialogResult = System.Windows.Forms.DialogResult.None;
						return;
					}
				}
			}
			order.AcceptedAd = System.DateTime.Now;
			selectedSymbol = order.Symbol;
			// The worker is stopped here before the dialog closes with OK.
			refreshThread?.Abort();
			DialogResult = System.Windows.Forms.DialogResult.OK;
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Sleeps before each refresh and never exits on its own; only aborting the thread ends it.
	/// </summary>
	private void RefreshLoop()
	{
		while (true)
		{
			System.Threading.Thread.Sleep(1000);
			RefreshPrices();
		}
	}

	/// <summary>
	/// On the worker thread InvokeRequired is true, so Invoke re-enters this method synchronously
	/// on the UI thread, which then takes the else branch. Exceptions on either path are swallowed.
	/// </summary>
	private void RefreshPrices()
	{
		try
		{
			bool invokeRequired = limitBidUpDown.InvokeRequired && limitAskUpDown.InvokeRequired;
			if (invokeRequired)
			{
				OrderEntryForm2.RefreshDelegate method = new OrderEntryForm2.RefreshDelegate(RefreshPrices);
				base.Invoke(method);
			}
			else
			{
				bool flag = orderTabs.SelectedIndex == 0;
				if (flag)
				{
					RefreshMarketPrices();
				}
				else
				{
					flag = (orderTabs.SelectedIndex == 1);
					if (flag)
					{
						var symbol = limitSymbolComboBox.Text;
						RecordData record = Helpers.ParseRecordToModel(CodeTranslator.MapFromCode(symbol));
						bool flag2 = record != null;
						if (flag2)
						{
							// The indexer throws for an unknown symbol; the catch below absorbs
							// that.
							PriceSeries series = AppConfig.SymbolParameters[CodeTranslator.MapFromCode(symbol)];
							// Decimal places by symbol text: "JPY" gives 3, the StringTable
							// substring gives 2, and anything else 0. This matches
							// limitSymbolComboBox_SelectedIndexChanged.
							flag2 = limitSymbolComboBox.Text.Contains("JPY");
							if (flag2)
							{
								limitBidUpDown.DecimalPlaces = 3;
								limitAskUpDown.DecimalPlaces = 3;
								stopLossLimitUpDown.DecimalPlaces = 3;
								takeProfitLimitUpDown.DecimalPlaces = 3;
								limitPriceUpDown.DecimalPlaces = 3;
								stopLossUpDown.DecimalPlaces = 3;
								takeProfitUpDown.DecimalPlaces = 3;
							}
							else
							{
								flag2 = limitSymbolComboBox.Text.Contains(StringTable.DecodeString(-1737365552));
								if (flag2)
								{
									limitBidUpDown.DecimalPlaces = 2;
									limitAskUpDown.DecimalPlaces = 2;
									stopLossLimitUpDown.DecimalPlaces = 2;
									takeProfitLimitUpDown.DecimalPlaces = 2;
									limitPriceUpDown.DecimalPlaces = 2;
									stopLossUpDown.DecimalPlaces = 2;
									takeProfitUpDown.DecimalPlaces = 2;
								}
								else
								{
									limitBidUpDown.DecimalPlaces = 0;
									limitAskUpDown.DecimalPlaces = 0;
									stopLossLimitUpDown.DecimalPlaces = 0;
									takeProfitLimitUpDown.DecimalPlaces = 0;
									limitPriceUpDown.DecimalPlaces = 0;
									stopLossUpDown.DecimalPlaces = 0;
									takeProfitUpDown.DecimalPlaces = 0;
								}
							}
							// Widens the band by the spread: Slot10 100.00, Slot9 100.02 and
							// spread 0.05 give bounds 99.95 and 100.07. A result outside 0..50000
							// throws and is swallowed.
							flag2 = series != null && series.GetSpread() > 0m;
							if (flag2)
							{
								limitBidUpDown.Value = decimal.Parse(record.Slot10) - series.GetSpread();
								limitAskUpDown.Value = decimal.Parse(record.Slot9) + series.GetSpread();
							}
						}
					}
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Any edit to the limit price recomputes the SL/TP bounds for the currently checked side.
	/// </summary>
	private void limitPriceUpDown_ValueChanged(object sender, System.EventArgs e)
	{
		BuySell buySell = buyRadioButton.Checked ? BuySell.Buy : BuySell.Sell;
		UpdateLimitLevels(buySell);
	}

	/// <summary>
	/// Runs only for a non-zero price, a positive spread and stop distance, and a price above their
	/// sum. With price 100, spread 0.05 and stop 0.20: Buy gives SL limit 99.75 and TP limit 99.85;
	/// Sell gives 100.25 and 100.15. There is no catch here, so exceptions reach the event caller.
	/// </summary>
	private void UpdateLimitLevels(BuySell side)
	{
		var symbol = limitSymbolComboBox.Text;
		PriceSeries series = AppConfig.SymbolParameters[CodeTranslator.MapFromCode(symbol)];
		bool flag = limitPriceUpDown.Value != new decimal(0);
		if (flag)
		{
			flag = (series != null && series.GetSpread() > 0m && series.GetStopDistance() > 0m);
			if (flag)
			{
				flag = (limitPriceUpDown.Value > series.GetSpread() + series.GetStopDistance());
				if (flag)
				{
					flag = (side == BuySell.Buy);
					if (flag)
					{
						stopLossLimitUpDown.Value = limitPriceUpDown.Value - (series.GetSpread() + series.GetStopDistance());
						takeProfitLimitUpDown.Value = limitPriceUpDown.Value + (series.GetSpread() - series.GetStopDistance());
					}
					else
					{
						stopLossLimitUpDown.Value = limitPriceUpDown.Value + (series.GetSpread() + series.GetStopDistance());
						takeProfitLimitUpDown.Value = limitPriceUpDown.Value - (series.GetSpread() - series.GetStopDistance());
					}
				}
			}
		}
	}

	/// <summary>
	/// Both radio buttons raise CheckedChanged when the selection moves, so this acts only for the
	/// newly checked one. It swaps the arrow glyphs and recomputes the bounds.
	/// </summary>
	private void sellRadioButton_CheckedChanged(object sender, System.EventArgs e)
	{
		bool @checked = sellRadioButton.Checked;
		if (@checked)
		{
			takeProfitArrowLabel.Text = "╳";
			stopLossArrowLabel.Text = "╲";
			UpdateLimitLevels(BuySell.Sell);
		}
	}

	private void buyRadioButton_CheckedChanged(object sender, System.EventArgs e)
	{
		bool @checked = buyRadioButton.Checked;
		if (@checked)
		{
			takeProfitArrowLabel.Text = "╲";
			stopLossArrowLabel.Text = "╳";
			UpdateLimitLevels(BuySell.Buy);
		}
	}

	/// <summary>
	/// The catch covers a null refreshThread after a failed Load.
	/// </summary>
	private void OrderEntryForm2_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
	{
		try
		{
			refreshThread.Abort();
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Sets precision, then refreshes the bid/ask bounds. If the old price exceeds spread plus stop
	/// distance, it snaps the price to the ask bound (buy) or bid bound (sell). That assignment
	/// raises ValueChanged, which runs UpdateLimitLevels before the same bounds are written again
	/// here. At first load the price is 0, so no snapping happens.
	/// </summary>
	private void limitSymbolComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		try
		{
			bool flag = limitSymbolComboBox.Text.Contains("JPY");
			if (flag)
			{
				limitBidUpDown.DecimalPlaces = 3;
				limitAskUpDown.DecimalPlaces = 3;
				stopLossLimitUpDown.DecimalPlaces = 3;
				takeProfitLimitUpDown.DecimalPlaces = 3;
				limitPriceUpDown.DecimalPlaces = 3;
				stopLossUpDown.DecimalPlaces = 3;
				takeProfitUpDown.DecimalPlaces = 3;
			}
			else
			{
				flag = limitSymbolComboBox.Text.Contains(StringTable.DecodeString(-1737365552));
				if (flag)
				{
					limitBidUpDown.DecimalPlaces = 2;
					limitAskUpDown.DecimalPlaces = 2;
					stopLossLimitUpDown.DecimalPlaces = 2;
					takeProfitLimitUpDown.DecimalPlaces = 2;
					limitPriceUpDown.DecimalPlaces = 2;
					stopLossUpDown.DecimalPlaces = 2;
					takeProfitUpDown.DecimalPlaces = 2;
				}
				else
				{
					limitBidUpDown.DecimalPlaces = 0;
					limitAskUpDown.DecimalPlaces = 0;
					stopLossLimitUpDown.DecimalPlaces = 0;
					takeProfitLimitUpDown.DecimalPlaces = 0;
					limitPriceUpDown.DecimalPlaces = 0;
					stopLossUpDown.DecimalPlaces = 0;
					takeProfitUpDown.DecimalPlaces = 0;
				}
			}
			var symb = limitSymbolComboBox.Text;
			PriceSeries series = AppConfig.SymbolParameters[CodeTranslator.MapFromCode(symb)];
			RecordData record = Helpers.ParseRecordToModel(CodeTranslator.MapFromCode(symb));
			bool flag3 = record != null;
			if (flag3)
			{
				flag3 = (series != null && series.GetSpread() > 0m);
				if (flag3)
				{
					limitBidUpDown.Value = decimal.Parse(record.Slot10) - series.GetSpread();
					limitAskUpDown.Value = decimal.Parse(record.Slot9) + series.GetSpread();
				}
			}
			bool flag2 = series != null && series.GetSpread() > 0m && series.GetStopDistance() > 0m;
			if (flag2)
			{
				flag2 = (limitPriceUpDown.Value > series.GetSpread() + series.GetStopDistance());
				if (flag2)
				{
					flag2 = buyRadioButton.Checked;
					if (flag2)
					{
						limitPriceUpDown.Value = limitAskUpDown.Value;
						stopLossLimitUpDown.Value = limitPriceUpDown.Value - (series.GetSpread() + series.GetStopDistance());
						takeProfitLimitUpDown.Value = limitPriceUpDown.Value + (series.GetSpread() - series.GetStopDistance());
					}
					else
					{
						limitPriceUpDown.Value = limitBidUpDown.Value;
						stopLossLimitUpDown.Value = limitPriceUpDown.Value + (series.GetSpread() + series.GetStopDistance());
						takeProfitLimitUpDown.Value = limitPriceUpDown.Value - (series.GetSpread() - series.GetStopDistance());
					}
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Price comes from the ask label. OrderType is set after BuildOrder because the market branch
	/// leaves it untouched. Closing with OK raises FormClosing, which aborts the worker.
	/// </summary>
	private void buyButton_Click(object sender, System.EventArgs e)
	{
		try
		{
			order.Price = System.Convert.ToDecimal(askPriceLabel.Text);
			string text = BuildOrder().Validate();
			bool flag = !string.IsNullOrEmpty(text);
			if (flag)
			{
				System.Windows.Forms.MessageBox.Show(text, "錯誤!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				DialogResult = System.Windows.Forms.DialogResult.None;
			}
			else
			{
				order.AcceptedAd = System.DateTime.Now;
				selectedSymbol = order.Symbol;
				order.OrderType = BuySell.Buy;
				DialogResult = System.Windows.Forms.DialogResult.OK;
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Mirrors buyButton_Click, taking the price from the bid label and marking the order as a
	/// sell.
	/// </summary>
	private void sellButton_Click(object sender, System.EventArgs e)
	{
		try
		{
			order.Price = System.Convert.ToDecimal(bidPriceLabel.Text);
			string text = BuildOrder().Validate();
			bool flag = !string.IsNullOrEmpty(text);
			if (flag)
			{
				System.Windows.Forms.MessageBox.Show(text, "錯誤!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				DialogResult = System.Windows.Forms.DialogResult.None;
			}
			else
			{
				order.AcceptedAd = System.DateTime.Now;
				selectedSymbol = order.Symbol;
				order.OrderType = BuySell.Sell;
				DialogResult = System.Windows.Forms.DialogResult.OK;
			}
		}
		catch (Exception)
		{
		}
	}
}
