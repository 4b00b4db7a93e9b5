/*
 * Keeps a list of per-symbol alerts for a trading session. Each listed symbol gets its own Alert,
 * fed with its price history and the master script, and a grid row with chart, settings and script
 * buttons and two toggle cells. LoadAlerts asks the StatusMonitor for history one symbol at a
 * time, and ScanState hands each result to AddScanResult, which fills AlertsByName and RowsByName;
 * OnBarReceived later pushes live bars into those alerts and rows. SaveToService and
 * LoadFromService store the whole list, with periodicity, interval, quantity and master script, as
 * one delimited string under the name chosen in the combo. IsLoading, IsEditing and IsCancelled
 * make handlers stand aside while a load, an edit dialog or a cancel is under way.
 */
#pragma warning disable 628

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using M4;
using M4.DataServer;
using TradeScriptLib;

public sealed partial class AlertManagerControl : System.Windows.Forms.UserControl, IChartOwner
{
    internal System.Windows.Forms.DataGridView ResultsGrid;
    internal Nevron.UI.WinForm.Controls.NButton DeleteButton;
    internal System.Windows.Forms.Panel ProgressPanel;
    internal System.Windows.Forms.Label ProgressStatusLabel;
    internal Nevron.UI.WinForm.Controls.NProgressBar LoadingProgressBar;
    internal System.Windows.Forms.Label CurrentSymbolLabel;
    internal Nevron.UI.WinForm.Controls.NComboBox SymbolCombo;
    internal System.Windows.Forms.Label SymbolLabel;
    internal System.Windows.Forms.ImageList IconList;
    internal Nevron.UI.WinForm.Controls.NButton SettingsButton;
    internal System.Windows.Forms.Timer PollTimer;
    internal Nevron.UI.WinForm.Controls.NButton SaveButton;
    internal Nevron.UI.WinForm.Controls.NGrouper ToolbarGroup;
    internal Nevron.UI.WinForm.Controls.NTextBox NameTextBox;
    internal System.Windows.Forms.Label NameLabel;
    internal Nevron.UI.WinForm.Controls.NButton ToggleButton;

    /// <summary>
    /// Created and licensed in the constructor; the per-symbol alerts the grid works with are
    /// separate instances built in AddScanResult.
    /// </summary>
    private readonly Alert AlertInstance;
    /// <summary>
    /// Set by SetLastBarTime and written into DateCol by OnBarReceived, so an updated row shows
    /// this time rather than the incoming bar's own date.
    /// </summary>
    private DateTime LastBarTime;
    public bool IsLoaded;
    /// <summary>
    /// Set when a list is built through the toggle button and cleared after a successful save or
    /// load; OnSymbolChanged checks it to offer a save before switching lists.
    /// </summary>
    public bool IsModified;
    /// <summary>
    /// Raised by CancelPending or the stop branch of OnToggleClick; while set, LoadAlerts stops
    /// issuing requests, AddScanResult drops results and OnBarReceived ignores bars; LoadAlerts and
    /// LoadFromService reset it.
    /// </summary>
    private bool IsCancelled;
    /// <summary>
    /// True while LoadFromService rebuilds the list, so UpdateRowName and SaveAlertScript return
    /// early during that time.
    /// </summary>
    private bool IsLoading;
    /// <summary>
    /// True while SaveAlertScript has its message boxes and editor open, so a second call during
    /// that time returns at once.
    /// </summary>
    private bool IsEditing;
    private readonly TradingSession Host;
    private readonly StatusMonitor Runner;
    private List<M4.DataServer.Bar> BarsList;
    /// <summary>
    /// Symbols to scan; LoadFromService clears and refills this same list object, so any list
    /// handed to SetSymbols is changed in place.
    /// </summary>
    private List<string> SymbolsList;
    /// <summary>
    /// Periodicity, interval, quantity and master script are the settings saved with each list and
    /// used to build history requests.
    /// </summary>
    private Periodicity periodicityValue;
    private int intervalValue;
    private int quantityValue;
    private string masterScriptValue;
    private string scriptBodyValue;
    /// <summary>
    /// Container that owns IconList and PollTimer, which InitializeComponent creates with it, so
    /// disposing it also disposes them.
    /// </summary>
    private System.ComponentModel.IContainer Components = null;
    private readonly M4.modulusfe.platform.Service DataService = new M4.modulusfe.platform.Service();
    /// <summary>
    /// Keyed case-insensitively with the invariant culture, so "abc" and "ABC" name one alert;
    /// clicks, saves and bar updates all look alerts up here by the ticker text.
    /// </summary>
    private readonly Dictionary<string, Alert> AlertsByName = new Dictionary<string, Alert>(StringComparer.InvariantCultureIgnoreCase);
    /// <summary>
    /// Ticker to grid row, filled by AddScanResult so OnBarReceived can update a row without
    /// scanning the grid.
    /// </summary>
    private readonly Dictionary<string, DataGridViewRow> RowsByName = new Dictionary<string, DataGridViewRow>(StringComparer.InvariantCultureIgnoreCase);

    /// <summary>
    /// Lets the designer layout run first, then overrides its grid colours and row height and adds
    /// ten columns. Their order matters: OnGridCellClick picks actions by index, so the chart
    /// button is column 5, the settings button 6, the script button 7 and the second toggle column
    /// 9.
    /// </summary>
    public AlertManagerControl(TradingSession session, StatusMonitor runner)
    {
        InitializeComponent();
        Host = session;
        Runner = runner;

        Alert alert = new AlertClass();
        alert.License = StringTable.DecodeString(-1737398982);
        AlertInstance = alert;

        SetSymbols(new List<string>());
        BarsList = new List<M4.DataServer.Bar>();

        ResultsGrid.RowTemplate.Height = 28;
        ResultsGrid.ShowCellToolTips = false;
        ResultsGrid.GridColor = Color.FromArgb(50, 50, 50);
        ResultsGrid.RowsDefaultCellStyle.SelectionBackColor = Color.Black;
        ResultsGrid.RowsDefaultCellStyle.SelectionForeColor = Color.Yellow;
        ResultsGrid.BackgroundColor = Color.Black;
        ResultsGrid.ForeColor = Color.White;
        ResultsGrid.DefaultCellStyle.BackColor = Color.Black;
        ResultsGrid.DefaultCellStyle.ForeColor = Color.White;
        // This later value wins over the 28 set above and the designer's 24, so new rows are 30
        // pixels high.
        ResultsGrid.RowTemplate.Height = 30;

        var dateColumn = new DataGridViewTextBoxColumn();
        dateColumn.HeaderText = "DateCol";
        dateColumn.Name = "DateCol";
        dateColumn.ReadOnly = true;
        ResultsGrid.Columns.Add(dateColumn);

        var tickerColumn = new DataGridViewTextBoxColumn();
        tickerColumn.HeaderText = "TickerCol";
        tickerColumn.Name = "TickerCol";
        tickerColumn.ReadOnly = true;
        ResultsGrid.Columns.Add(tickerColumn);

        var priceColumn = new DataGridViewTextBoxColumn();
        priceColumn.HeaderText = "PriceCol";
        priceColumn.Name = "PriceCol";
        priceColumn.ReadOnly = true;
        priceColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        ResultsGrid.Columns.Add(priceColumn);

        // MaxValueColumn exposes maxValue, which LoadAlerts and LoadFromService reset to 0 each
        // time they clear the grid.
        var volumeColumn = new MaxValueColumn();
        volumeColumn.HeaderText = "VolCol";
        volumeColumn.Name = "VolCol";
        volumeColumn.ReadOnly = true;
        volumeColumn.SortMode = DataGridViewColumnSortMode.Automatic;
        volumeColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        // Mono's column style does not inherit the grid's font, which BarCell draws its value with
        volumeColumn.DefaultCellStyle.Font = ResultsGrid.Font;
        ResultsGrid.Columns.Add(volumeColumn);

        // Its Name key is the one UpdateRowName writes to.
        var signalColumn = new MaxValueColumn2();
        signalColumn.HeaderText = StringTable.DecodeString(-1737403622);
        signalColumn.Name = StringTable.DecodeString(-1737403622);
        signalColumn.ReadOnly = true;
        ResultsGrid.Columns.Add(signalColumn);

        // With UseColumnTextForButtonValue, every button in the column shows the column's Text, so
        // the cells need no value of their own.
        var chartColumn = new DataGridViewButtonColumn();
        chartColumn.HeaderText = StringTable.DecodeString(-1737403573);
        chartColumn.Name = StringTable.DecodeString(-1737403573);
        chartColumn.Text = StringTable.DecodeString(-1737403573);
        chartColumn.ToolTipText = StringTable.DecodeString(-1737404277);
        chartColumn.DefaultCellStyle.NullValue = StringTable.DecodeString(-1737403573);
        chartColumn.UseColumnTextForButtonValue = true;
        ResultsGrid.Columns.Add(chartColumn);

        var settingsColumn = new DataGridViewButtonColumn();
        settingsColumn.HeaderText = StringTable.DecodeString(-1737403553);
        settingsColumn.Name = StringTable.DecodeString(-1737403553);
        settingsColumn.Text = StringTable.DecodeString(-1737403553);
        settingsColumn.UseColumnTextForButtonValue = true;
        ResultsGrid.Columns.Add(settingsColumn);

        var scriptColumn = new DataGridViewButtonColumn();
        scriptColumn.HeaderText = StringTable.DecodeString(-1737403565);
        scriptColumn.Name = StringTable.DecodeString(-1737403565);
        scriptColumn.Text = StringTable.DecodeString(-1737403565);
        scriptColumn.ToolTipText = StringTable.DecodeString(-1737404263);
        scriptColumn.DefaultCellStyle.NullValue = StringTable.DecodeString(-1737403565);
        scriptColumn.UseColumnTextForButtonValue = true;
        ResultsGrid.Columns.Add(scriptColumn);

        // The two toggle columns have separate Name keys: SaveToService stores this column's state
        // inverted as the use-master flag and the next one's as the custom flag, and
        // LoadFromService restores both.
        var defaultColumn = new ToggleImageButtonColumn();
        defaultColumn.HeaderText = StringTable.DecodeString(-1737404251);
        defaultColumn.Name = StringTable.DecodeString(-1737403528);
        ResultsGrid.Columns.Add(defaultColumn);

        var customColumn = new ToggleImageButtonColumn();
        customColumn.HeaderText = StringTable.DecodeString(-1737404237);
        customColumn.Name = StringTable.DecodeString(-1737403548);
        customColumn.ToolTipText = StringTable.DecodeString(-1737404217);
        ResultsGrid.Columns.Add(customColumn);

        // Runs after the setup above, so the theme's header colour and its DefaultCellStyle
        // selection colours replace earlier ones; for the Light and White styles it also replaces
        // the white cell text.
        ApplyTheme(Host.CurrentStyle);
    }

    //UserControl overrides dispose to clean up the component list.

    [System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
        // Only managed resources are released, and only on an explicit Dispose call, not during
        // finalization.
        if (disposing && Components is object)
        {
            Components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region "Windows Form Designer generated code"

    /// <summary>
    /// ToggleButton, SettingsButton, the progress panel and the grid sit outside ToolbarGroup, so
    /// they stay usable while SetControlsEnabled disables the group; the control's Name set here is
    /// the one RefreshWindowTitles looks for.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        Components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertManagerControl));
        DeleteButton = new Nevron.UI.WinForm.Controls.NButton();
        ProgressPanel = new Panel();
        ProgressStatusLabel = new System.Windows.Forms.Label();
        LoadingProgressBar = new Nevron.UI.WinForm.Controls.NProgressBar();
        CurrentSymbolLabel = new System.Windows.Forms.Label();
        SymbolCombo = new Nevron.UI.WinForm.Controls.NComboBox();
        SymbolLabel = new System.Windows.Forms.Label();
        IconList = new System.Windows.Forms.ImageList(Components);
        SettingsButton = new Nevron.UI.WinForm.Controls.NButton();
        PollTimer = new System.Windows.Forms.Timer(Components);
        SaveButton = new Nevron.UI.WinForm.Controls.NButton();
        ToolbarGroup = new Nevron.UI.WinForm.Controls.NGrouper();
        NameTextBox = new Nevron.UI.WinForm.Controls.NTextBox();
        NameLabel = new System.Windows.Forms.Label();
        ToggleButton = new Nevron.UI.WinForm.Controls.NButton();
        ResultsGrid = new System.Windows.Forms.DataGridView();
        ProgressPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)ToolbarGroup).BeginInit();
        ((System.Windows.Forms.Control)ToolbarGroup).SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)ResultsGrid).BeginInit();
        SuspendLayout();
        // 
        // DeleteButton
        // 
        ((System.Windows.Forms.Control)DeleteButton).Enabled = false;
        ((System.Windows.Forms.Control)DeleteButton).Location = new System.Drawing.Point(272, 72);
        ((System.Windows.Forms.Control)DeleteButton).Name = "btnDeleteChart";
        DeleteButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Silver;
        ((System.Windows.Forms.Control)DeleteButton).Size = new System.Drawing.Size(61, 23);
        ((System.Windows.Forms.Control)DeleteButton).TabIndex = 3;
        ((System.Windows.Forms.Control)DeleteButton).Text = "Delete...";
        DeleteButton.UseVisualStyleBackColor = false;
        ((System.Windows.Forms.Control)DeleteButton).Click += new System.EventHandler(OnDeleteClick);
        // 
        // ProgressPanel
        // 
        ProgressPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        ProgressPanel.Controls.Add((System.Windows.Forms.Control)ProgressStatusLabel);
        ProgressPanel.Controls.Add((System.Windows.Forms.Control)LoadingProgressBar);
        ProgressPanel.Controls.Add((System.Windows.Forms.Control)CurrentSymbolLabel);
        ProgressPanel.Location = new System.Drawing.Point(513, 28);
        ProgressPanel.Margin = new Padding(2, 2, 2, 2);
        ProgressPanel.Name = "pnlLoadingCharts";
        ProgressPanel.Size = new System.Drawing.Size(349, 100);
        ProgressPanel.TabIndex = 156;
        ProgressPanel.Visible = false;
        // 
        // ProgressStatusLabel
        // 
        ProgressStatusLabel.Anchor = AnchorStyles.Top;
        ProgressStatusLabel.AutoSize = true;
        ProgressStatusLabel.Location = new System.Drawing.Point(10, 7);
        ProgressStatusLabel.Margin = new Padding(2, 0, 2, 0);
        ProgressStatusLabel.Name = "lblLoadingCaption";
        ProgressStatusLabel.Size = new System.Drawing.Size(0, 13);
        ProgressStatusLabel.TabIndex = 3;
        // 
        // LoadingProgressBar
        // 
        ((System.Windows.Forms.Control)LoadingProgressBar).Location = new System.Drawing.Point(22, 34);
        ((System.Windows.Forms.Control)LoadingProgressBar).Margin = new Padding(2, 2, 2, 2);
        ((System.Windows.Forms.Control)LoadingProgressBar).Name = "pbrLoadingCharts";
        ((System.Windows.Forms.Control)LoadingProgressBar).Size = new System.Drawing.Size(302, 20);
        ((System.Windows.Forms.Control)LoadingProgressBar).TabIndex = 2;
        // 
        // CurrentSymbolLabel
        // 
        CurrentSymbolLabel.Anchor = AnchorStyles.Top;
        CurrentSymbolLabel.AutoSize = true;
        CurrentSymbolLabel.Location = new System.Drawing.Point(169, 56);
        CurrentSymbolLabel.Margin = new Padding(2, 0, 2, 0);
        CurrentSymbolLabel.Name = "lblLoadingQuote";
        CurrentSymbolLabel.Size = new System.Drawing.Size(0, 13);
        CurrentSymbolLabel.TabIndex = 1;
        // 
        // SymbolCombo
        // 
        SymbolCombo.ListProperties.ColumnOnLeft = false;
        ((System.Windows.Forms.Control)SymbolCombo).Location = new System.Drawing.Point(94, 72);
        ((System.Windows.Forms.Control)SymbolCombo).Name = "cmbCharts";
        SymbolCombo.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Silver;
        ((System.Windows.Forms.Control)SymbolCombo).Size = new System.Drawing.Size(166, 22);
        ((System.Windows.Forms.Control)SymbolCombo).TabIndex = 2;
        SymbolCombo.SelectedIndexChanged += new System.EventHandler(OnSymbolChanged);
        // 
        // SymbolLabel
        // 
        SymbolLabel.AutoSize = true;
        SymbolLabel.BackColor = System.Drawing.Color.Transparent;
        SymbolLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        SymbolLabel.ForeColor = System.Drawing.SystemColors.WindowText;
        SymbolLabel.Location = new System.Drawing.Point(11, 76);
        SymbolLabel.Name = "lblAddChart";
        SymbolLabel.Size = new System.Drawing.Size(74, 13);
        SymbolLabel.TabIndex = 134;
        SymbolLabel.Text = "Select Chart:";
        // 
        // IconList
        // 
        IconList.ImageStream = (ImageListStreamer)resources.GetObject("ilsActions.ImageStream");
        IconList.TransparentColor = System.Drawing.Color.Fuchsia;
        IconList.Images.SetKeyName(0, "");
        IconList.Images.SetKeyName(1, "");
        IconList.Images.SetKeyName(2, "");
        IconList.Images.SetKeyName(3, "");
        // 
        // SettingsButton
        // 
        ((System.Windows.Forms.Control)SettingsButton).Enabled = false;
        ((System.Windows.Forms.Control)SettingsButton).Location = new System.Drawing.Point(390, 76);
        ((System.Windows.Forms.Control)SettingsButton).Name = "btnSettings";
        SettingsButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Silver;
        ((System.Windows.Forms.Control)SettingsButton).Size = new System.Drawing.Size(97, 23);
        ((System.Windows.Forms.Control)SettingsButton).TabIndex = 157;
        ((System.Windows.Forms.Control)SettingsButton).Text = "Chart Settings";
        SettingsButton.UseVisualStyleBackColor = false;
        ((System.Windows.Forms.Control)SettingsButton).Click += new System.EventHandler(OnEditScriptsClick);
        // 
        // PollTimer
        // 
        PollTimer.Interval = 500;
        // 
        // SaveButton
        // 
        ((System.Windows.Forms.Control)SaveButton).Location = new System.Drawing.Point(272, 38);
        ((System.Windows.Forms.Control)SaveButton).Name = "btnConnectToTradeScript";
        SaveButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Silver;
        ((System.Windows.Forms.Control)SaveButton).Size = new System.Drawing.Size(61, 23);
        ((System.Windows.Forms.Control)SaveButton).TabIndex = 1;
        ((System.Windows.Forms.Control)SaveButton).Text = "Connect";
        SaveButton.UseVisualStyleBackColor = false;
        ((System.Windows.Forms.Control)SaveButton).Click += new System.EventHandler(OnSaveClick);
        // 
        // ToolbarGroup
        // 
        ((System.Windows.Forms.Control)ToolbarGroup).Controls.Add((System.Windows.Forms.Control)DeleteButton);
        ((System.Windows.Forms.Control)ToolbarGroup).Controls.Add((System.Windows.Forms.Control)SymbolCombo);
        ((System.Windows.Forms.Control)ToolbarGroup).Controls.Add((System.Windows.Forms.Control)SymbolLabel);
        ((System.Windows.Forms.Control)ToolbarGroup).Controls.Add((System.Windows.Forms.Control)SaveButton);
        ((System.Windows.Forms.Control)ToolbarGroup).Controls.Add((System.Windows.Forms.Control)NameTextBox);
        ((System.Windows.Forms.Control)ToolbarGroup).Controls.Add((System.Windows.Forms.Control)NameLabel);
        ToolbarGroup.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleRight;
        ToolbarGroup.FooterItem.Text = "© Copyright 2024 Contoso Studio";
        ((Nevron.UI.NVisualElement)ToolbarGroup.FooterItem).Visible = false;
        ToolbarGroup.HeaderItem.Text = "Chart Window";
        ((System.Windows.Forms.Control)ToolbarGroup).Location = new System.Drawing.Point(9, 9);
        ((System.Windows.Forms.Control)ToolbarGroup).Name = "nGrouper1";
        ((Nevron.UI.WinForm.Controls.NPaletteUIElementHost)ToolbarGroup).Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Silver;
        ((System.Windows.Forms.Control)ToolbarGroup).Size = new System.Drawing.Size(358, 119);
        ((System.Windows.Forms.Control)ToolbarGroup).TabIndex = 154;
        ((System.Windows.Forms.Control)ToolbarGroup).Text = "Chart Window";
        // 
        // NameTextBox
        // 
        ((System.Windows.Forms.Control)NameTextBox).Location = new System.Drawing.Point(94, 40);
        ((System.Windows.Forms.Control)NameTextBox).Name = "txtNewChartName";
        NameTextBox.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Silver;
        ((Nevron.UI.WinForm.Controls.NEditBase)NameTextBox).Size = new System.Drawing.Size(165, 18);
        ((System.Windows.Forms.Control)NameTextBox).TabIndex = 0;
        // 
        // NameLabel
        // 
        NameLabel.AutoSize = true;
        NameLabel.BackColor = System.Drawing.Color.Transparent;
        NameLabel.Location = new System.Drawing.Point(11, 42);
        NameLabel.Name = "lblChartName";
        NameLabel.Size = new System.Drawing.Size(78, 13);
        NameLabel.TabIndex = 129;
        NameLabel.Text = "Chart Name:";
        // 
        // ToggleButton
        // 
        ToggleButton.Border.BaseColor = System.Drawing.Color.LimeGreen;
        ToggleButton.Border.Style = Nevron.UI.BorderStyle3D.Inset;
        ((System.Windows.Forms.Control)ToggleButton).Location = new System.Drawing.Point(390, 47);
        ((System.Windows.Forms.Control)ToggleButton).Name = "btnConnect";
        ToggleButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Silver;
        ((System.Windows.Forms.Control)ToggleButton).Size = new System.Drawing.Size(97, 23);
        ((System.Windows.Forms.Control)ToggleButton).TabIndex = 153;
        ((System.Windows.Forms.Control)ToggleButton).Text = "Connect";
        ToggleButton.UseVisualStyleBackColor = false;
        ((System.Windows.Forms.Control)ToggleButton).Click += new System.EventHandler(OnToggleClick);
        // 
        // ResultsGrid
        // 
        ResultsGrid.AllowUserToAddRows = false;
        ResultsGrid.AllowUserToDeleteRows = false;
        ResultsGrid.AllowUserToResizeColumns = false;
        ResultsGrid.AllowUserToResizeRows = false;
        ResultsGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        ResultsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        ResultsGrid.BackgroundColor = System.Drawing.Color.White;
        ResultsGrid.BorderStyle = BorderStyle.Fixed3D;
        ResultsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        ResultsGrid.EditMode = DataGridViewEditMode.EditProgrammatically;
        ResultsGrid.GridColor = SystemColors.Control;
        ResultsGrid.Location = new System.Drawing.Point(3, 149);
        ResultsGrid.MultiSelect = false;
        ResultsGrid.Name = "dgvList";
        ResultsGrid.ReadOnly = true;
        ResultsGrid.RowHeadersVisible = false;
        ResultsGrid.RowHeadersWidth = 4;
        ResultsGrid.RowTemplate.Height = 24;
        ResultsGrid.RowTemplate.ReadOnly = true;
        ResultsGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        ResultsGrid.Size = new System.Drawing.Size(870, 450);
        ResultsGrid.TabIndex = 155;
        ResultsGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnGridCellClick);
        // 
        // AlertManagerControl
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add((System.Windows.Forms.Control)ResultsGrid);
        Controls.Add((System.Windows.Forms.Control)ProgressPanel);
        Controls.Add((System.Windows.Forms.Control)SettingsButton);
        Controls.Add((System.Windows.Forms.Control)ToolbarGroup);
        Controls.Add((System.Windows.Forms.Control)ToggleButton);
        Name = "frmGoldenBars";
        Size = new System.Drawing.Size(876, 602);
        Load += new System.EventHandler(OnLoad);
        ProgressPanel.ResumeLayout(false);
        ProgressPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)ToolbarGroup).EndInit();
        ((System.Windows.Forms.Control)ToolbarGroup).ResumeLayout(false);
        ((System.Windows.Forms.Control)ToolbarGroup).PerformLayout();
        ((System.ComponentModel.ISupportInitialize)ResultsGrid).EndInit();
        ResumeLayout(false);
    }

    #endregion

    public List<string> GetSymbols()
    {
        return SymbolsList;
    }

    /// <summary>
    /// Stores the reference as given; nothing is copied.
    /// </summary>
    public void SetSymbols(List<string> symbols)
    {
        SymbolsList = symbols;
    }

    public Periodicity GetPeriodicity()
    {
        return periodicityValue;
    }

    public void SetPeriodicity(Periodicity periodicity)
    {
        periodicityValue = periodicity;
    }

    /// <summary>
    /// Interval and quantity have no range checks here; LoadAlerts asks for three times the
    /// quantity in bars, with a floor of 50.
    /// </summary>
    public int GetInterval()
    {
        return intervalValue;
    }

    public void SetInterval(int interval)
    {
        intervalValue = interval;
    }

    public int GetQuantity()
    {
        return quantityValue;
    }

    public void SetQuantity(int quantity)
    {
        quantityValue = quantity;
    }

    public string GetMasterScript()
    {
        return masterScriptValue;
    }

    /// <summary>
    /// An empty master script passes ValidateScript without being checked.
    /// </summary>
    public void SetMasterScript(string script)
    {
        masterScriptValue = script;
    }

    /// <summary>
    /// Shared buffer between this control and ScriptEditorForm: callers load a script here before
    /// ShowDialog and read it back after OK.
    /// </summary>
    public string GetScriptBody()
    {
        return scriptBodyValue;
    }

    public void SetScriptBody(string scriptBody)
    {
        scriptBodyValue = scriptBody;
    }

    /// <summary>
    /// Four branches keyed on exact style strings; any other value, null included, gets the
    /// system-colour fallback, and only Light and White change the cell text colour.
    /// </summary>
    public void ApplyTheme(string style)
    {
        if (style == "Light")
        {
            ResultsGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(208, 233, 251);
            ResultsGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(241, 249, 254);
            ResultsGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
            ResultsGrid.DefaultCellStyle.ForeColor = NameLabel.ForeColor;
        }
        else if (style == "Gray")
        {
            ResultsGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(223, 223, 233);
            ResultsGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(233, 233, 243);
            ResultsGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
        }
        else if (style == "White")
        {
            ResultsGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(240, 240, 240);
            ResultsGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(158, 158, 158);
            ResultsGrid.DefaultCellStyle.SelectionForeColor = Color.Black;
            ResultsGrid.DefaultCellStyle.ForeColor = Color.Black;
        }
        else
        {
            ResultsGrid.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.ButtonFace;
            ResultsGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(107, 104, 97);
            ResultsGrid.DefaultCellStyle.SelectionForeColor = Color.White;
        }
    }

    /// <summary>
    /// Returns null when no alert is listed for the ticker; the match ignores case.
    /// </summary>
    public Alert FindAlert(string ticker)
    {
        return AlertsByName.ContainsKey(ticker) ? AlertsByName[ticker] : null;
    }

    /// <summary>
    /// Rebuilds the grid from GetSymbols: clears both maps and all rows, then asks the runner for
    /// each new symbol's history, and ScanState routes each reply to AddScanResult. It returns
    /// false without touching anything when there is no runner or the master script fails
    /// validation. Otherwise it returns true, even when a cancel cut the loop short.
    /// </summary>
    public bool LoadAlerts()
    {
        if (Runner != null && ValidateScript())
        {
            // Disabling the toolbar also switches ToggleButton to its stop caption, and that
            // button stays clickable because it sits outside the group.
            SetEditingEnabled(false);

            IsCancelled = false;
            AlertsByName.Clear();
            RowsByName.Clear();
            ResultsGrid.Rows.Clear();

            var col = (MaxValueColumn)ResultsGrid.Columns["VolCol"];
            if (col != null)
            {
                col.maxValue = 0;
            }

            ProgressPanel.Cursor = Cursors.WaitCursor;
            ProgressPanel.Visible = true;

            // With a single symbol the maximum is left as it was, because count - 1 would be 0;
            // with 5 symbols it becomes 4, matching the last index set below.
            if (GetSymbols().Count > 1)
            {
                LoadingProgressBar.Properties.Maximum = GetSymbols().Count - 1;
            }

            var req = new SubscriptionRequest();
            req.period = GetPeriodicity();
            req.interval = GetInterval();
            // Asks for three times the display quantity with a floor of 50: quantity 10 gives 30,
            // raised to 50, and quantity 40 gives 120.
            req.length = GetQuantity() * 3;

            if (req.length < 50)
            {
                req.length = 50;
            }

            ProgressStatusLabel.Text = "Loading Quotes";

            for (int i = 0; i < GetSymbols().Count; i++)
            {
                // Each symbol gets its own ScanState because the history callback receives only
                // the result, not the symbol it was asked for.
                var state = new ScanState();
                state.Owner = this;
                state.Symbol = GetSymbols()[i];

                if (IsCancelled)
                {
                    break;
                }

                // Skips symbols that already have an alert, so a ticker listed twice is requested
                // only once when its first result has already been added.
                if (AlertsByName.ContainsKey(state.Symbol))
                {
                    continue;
                }

                var data = new AlertData();
                data.Symbol = state.Symbol;
                data.Name = state.Symbol;

                // One request object is reused, with only its source swapped before each call.
                req.source = data;

                LoadingProgressBar.Properties.Value = i;
                CurrentSymbolLabel.Text = state.Symbol;

                // Pumping messages here repaints the progress bar and label and lets a click on
                // ToggleButton set IsCancelled, which the loop checks at the start of the next
                // pass.
                Application.DoEvents();

                Runner.RequestHistory(this, req, state.OnHistoryLoaded);
            }

            // Runs once every request has been issued, or after a cancel.
            ProgressStatusLabel.Text = string.Empty;

            ProgressPanel.Visible = false;
            ProgressPanel.Cursor = Cursors.Arrow;

            SetEditingEnabled(true);

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Copies the row's DateCol value into the column created as signalColumn; it does nothing
    /// during a load or after a cancel.
    /// </summary>
    private void UpdateRowName(string ticker, string value)
    {
        if (IsLoading || IsCancelled)
        {
            return;
        }

        var row = RowsByName[ticker];
        if (row is object)
        {
            row.Cells[StringTable.DecodeString(-1737403622)].Value = row.Cells["DateCol"].Value;
        }
    }

    /// <summary>
    /// Shows script errors for one ticker, then opens the script editor on that alert's script. If
    /// AlertName was empty, the current script is first moved into AlertName and the custom cell
    /// checked; OK then writes the edited text back to AlertScript, empties AlertName and unchecks
    /// the cell.
    /// </summary>
    private void SaveAlertScript(string ticker, string scriptName, string errors)
    {
        if (IsLoading || IsEditing)
        {
            return;
        }

        IsEditing = true;

        var alert = AlertsByName[ticker];
        if (alert is null)
        {
            return;
        }

        // Finds the row by a case-insensitive ticker comparison and stops at the first match.
        int rowIndex = -1;
        for (int i = 0; i < ResultsGrid.Rows.Count; i++)
        {
            if (string.Compare(ResultsGrid.Rows[i].Cells["TickerCol"].Value.ToString(), ticker, true) == 0)
            {
                rowIndex = i;
                break;
            }
        }

        var cell = (ToggleImageButtonCell)ResultsGrid.Rows[rowIndex].Cells[StringTable.DecodeString(-1737403548)];
        if (cell is null)
        {
            return;
        }

        SetScriptBody(alert.AlertName);
        if (string.IsNullOrEmpty(alert.AlertName))
        {
            SetScriptBody(alert.AlertScript);
            alert.AlertName = alert.AlertScript;
            alert.AlertScript = string.Empty;
            cell.SetChecked(true);
        }

        // Offers the validator help text only when the alert has some; otherwise it shows the
        // error list directly.
        if (!string.IsNullOrEmpty(alert.ScriptHelp))
        {
            string message = StringTable.DecodeString(-1737404105) + Environment.NewLine + errors + Environment.NewLine + StringTable.DecodeString(-1737404080);
            if (MessageBox.Show(message, StringTable.DecodeString(-1737399556), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                MessageBox.Show(alert.ScriptHelp, ticker, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        else
        {
            MessageBox.Show(StringTable.DecodeString(-1737400680) + Environment.NewLine + errors, ticker, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        // Loads the editor with whichever field holds the script: AlertScript when set, else
        // AlertName.
        SetScriptBody(string.IsNullOrEmpty(alert.AlertScript) ? alert.AlertName : alert.AlertScript);

        var frm = new ScriptEditorForm(this);
        frm.SetHeaderText(ticker + " Script");
        var dr = frm.ShowDialog();
        // Cleared right after the dialog closes, so a later call can edit again.
        IsEditing = false;

        // Abort from the editor shuts the whole session down.
        if (dr == DialogResult.Abort)
        {
            Host.ShutDown(string.Empty, string.Empty);
        }
        else if (dr == DialogResult.OK)
        {
            alert.AlertScript = GetScriptBody();
            alert.AlertName = string.Empty;
            cell.SetChecked(false);
        }
    }

    /// <summary>
    /// Opens the scan settings dialog; only Abort shuts the session down and returns false, while
    /// any other result, Cancel included, lets the caller go on.
    /// </summary>
    private bool ConfirmEdit()
    {
        var frm = new ScanSettingsForm(this);
        if (frm.ShowDialog() == DialogResult.Abort)
        {
            Host.ShutDown(string.Empty, string.Empty);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Enabling shows the "Connect" caption with a lime border, and disabling shows the other
    /// caption with a red border; LoadAlerts and OnToggleClick rely on that caption to tell the two
    /// states apart.
    /// </summary>
    private void SetControlsEnabled(bool enabled, bool refresh)
    {
        ((System.Windows.Forms.Control)ToolbarGroup).Enabled = enabled;

        if (enabled)
        {
            ((System.Windows.Forms.Control)ToggleButton).Text = "Connect";
            ToggleButton.Border.BaseColor = Color.Lime;
        }
        else
        {
            ((System.Windows.Forms.Control)ToggleButton).Text = StringTable.DecodeString(-1737400823);
            ToggleButton.Border.BaseColor = Color.Red;
        }

        // Redraws the border so the new colour shows at once.
        ToggleButton.Border.Update();
    }

    private void SetEditingEnabled(bool enabled)
    {
        SetControlsEnabled(enabled, true);
    }

    /// <summary>
    /// Returns true when the master script is empty or the validator reports no errors; otherwise
    /// it explains the failure in a message box and returns false. Example: a master script that
    /// yields any error text leads to false, and LoadAlerts then builds nothing.
    /// </summary>
    private bool ValidateScript()
    {
        Validate validator = new ValidateClass();
        validator.License = StringTable.DecodeString(-1737398982);

        string errors = string.Empty;
        if (!string.IsNullOrEmpty(GetMasterScript()))
        {
            errors = validator.Validate(GetMasterScript());
        }

        if (string.IsNullOrEmpty(errors))
        {
            return true;
        }

        if (!string.IsNullOrEmpty(validator.ScriptHelp))
        {
            if (MessageBox.Show(StringTable.DecodeString(-1737400811), StringTable.DecodeString(-1737399646), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                MessageBox.Show(validator.ScriptHelp, StringTable.DecodeString(-1737400707), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        else
        {
            MessageBox.Show(StringTable.DecodeString(-1737400719), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        return false;
    }

    /// <summary>
    /// Unlike LoadAlerts, this asks for exactly the quantity, with no tripling and no 50-bar floor,
    /// and leaves the data's Name unset.
    /// </summary>
    private SubscriptionRequest BuildChartRequest(string ticker)
    {
        var req = new SubscriptionRequest();
        req.period = GetPeriodicity();
        req.interval = GetInterval();
        req.length = GetQuantity();

        var data = new AlertData();
        data.Symbol = ticker;
        req.source = data;

        return req;
    }

    /// <summary>
    /// Button save and SaveAll both skip the overwrite question.
    /// </summary>
    private void OnSaveClick(object sender, EventArgs e)
    {
        SaveToService(false);
    }

    public void SaveAll()
    {
        SaveToService(false);
    }

    /// <summary>
    /// Serializes every grid row plus the list settings into one string and writes it to the
    /// user-data service under a key made of a fixed prefix and the list name. With confirm set, an
    /// empty name becomes a default and the user may cancel. The buttons and combo are disabled
    /// during the write, so OnSymbolChanged does not offer another save if the selection changes
    /// below.
    /// </summary>
    public void SaveToService(bool confirm)
    {
        string name = ((System.Windows.Forms.Control)NameTextBox).Text;

        if (confirm)
        {
            if (string.IsNullOrEmpty(name))
            {
                name = StringTable.DecodeString(-1737399667);
            }

            if (MessageBox.Show(StringTable.DecodeString(-1737400398) + name + StringTable.DecodeString(-1737399637), StringTable.DecodeString(-1737399646), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
        }

        ((System.Windows.Forms.Control)SaveButton).Enabled = false;
        ((System.Windows.Forms.Control)DeleteButton).Enabled = false;
        ((System.Windows.Forms.Control)SymbolCombo).Enabled = false;

        // Three separators are used: one between the top-level fields, one between a row's fields
        // and one after each row; LoadFromService splits on the same three codes.
        char fieldSeparator = CultureStrings.IntToChar(134);
        char itemSeparator = CultureStrings.IntToChar(182);

        var rows = new StringBuilder();
        string script = string.Empty;

        // Rows whose ticker has no alert are skipped.
        for (int i = 0; i < ResultsGrid.Rows.Count; i++)
        {
            string ticker = ResultsGrid.Rows[i].Cells["TickerCol"].Value.ToString();

            var alert = AlertsByName[ticker];
            if (alert is null)
            {
                continue;
            }

            // A row's script is AlertScript when set and AlertName otherwise, matching the swap
            // done by the toggle column and SaveAlertScript.
            script = alert.AlertScript;
            if (string.IsNullOrEmpty(script))
            {
                script = alert.AlertName;
            }

            var cell = (ToggleImageButtonCell)ResultsGrid.Rows[i].Cells[StringTable.DecodeString(-1737403528)];
            bool useMaster = !cell.IsChecked();

            cell = (ToggleImageButtonCell)ResultsGrid.Rows[i].Cells[StringTable.DecodeString(-1737403548)];
            bool isCustom = false;
            if (cell != null)
            {
                isCustom = cell.IsChecked();
            }

            // Each row is ticker, script, use-master flag and custom flag, joined by the row-field
            // separator; the booleans are written as True or False, and every row, the last
            // included, ends with the row terminator.
            rows.Append(ticker).Append(itemSeparator).Append(script).Append(itemSeparator).Append(useMaster).Append(itemSeparator).Append(isCustom).Append(CultureStrings.IntToChar(145));
        }

        var data = new StringBuilder();
        // The final layout is rows, periodicity, interval, quantity and master script, with the
        // field separator between each, which is why LoadFromService needs at least five parts.
        data.Append(rows.ToString()).Append(fieldSeparator).Append(GetPeriodicity()).Append(fieldSeparator).Append(GetInterval()).Append(fieldSeparator).Append(GetQuantity()).Append(fieldSeparator).Append(GetMasterScript());

        try
        {
            // IsModified is cleared only when the write succeeds; a failure shows a message and
            // leaves it set.
            DataService.SetUserData(TradingSession.ServerName, TradingSession.UserName, TradingSession.Repository, StringTable.DecodeString(-1737400405) + name, data.ToString());
            IsModified = false;
        }
        catch (Exception)
        {
            MessageBox.Show(StringTable.DecodeString(-1737400355), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        // When the name is new to the combo, the list is reloaded and the saved name selected if
        // it now appears.
        if (SymbolCombo.FindStringExact(((System.Windows.Forms.Control)NameTextBox).Text) == -1)
        {
            PopulateUserDataList();

            int index = SymbolCombo.FindStringExact(name);
            if (index != -1)
            {
                SymbolCombo.SelectedIndex = index;
            }
        }

        RefreshWindowTitles(((System.Windows.Forms.Control)NameTextBox).Text);

        ((System.Windows.Forms.Control)SaveButton).Enabled = true;
        // Delete stays disabled unless some list is selected.
        if (SymbolCombo.SelectedIndex != -1)
        {
            ((System.Windows.Forms.Control)DeleteButton).Enabled = true;
        }
        ((System.Windows.Forms.Control)SymbolCombo).Enabled = true;
    }

    /// <summary>
    /// Reads the list named in the combo, restores the settings and symbols, rebuilds the grid
    /// through LoadAlerts and then reapplies each row's saved script and toggle states. Each early
    /// return, whether for an empty name, a failed read or too few fields, first undoes the
    /// IsLoading flag and the disabled buttons.
    /// </summary>
    private void LoadFromService()
    {
        string name = ((System.Windows.Forms.Control)SymbolCombo).Text.Trim();
        if (string.IsNullOrEmpty(name))
        {
            return;
        }

        IsLoading = true;
        ((System.Windows.Forms.Control)SaveButton).Enabled = false;
        ((System.Windows.Forms.Control)DeleteButton).Enabled = false;
        ((System.Windows.Forms.Control)SymbolCombo).Enabled = false;
        ((System.Windows.Forms.Control)NameTextBox).Text = name;

        string data;
        try
        {
            data = DataService.GetUserData(TradingSession.ServerName, TradingSession.UserName, TradingSession.Repository, StringTable.DecodeString(-1737400405) + name);
        }
        catch (Exception)
        {
            MessageBox.Show(StringTable.DecodeString(-1737400321), StringTable.DecodeString(-1737396207), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            IsLoading = false;
            ((System.Windows.Forms.Control)SaveButton).Enabled = true;
            ((System.Windows.Forms.Control)DeleteButton).Enabled = true;
            ((System.Windows.Forms.Control)SymbolCombo).Enabled = true;
            return;
        }

        // Fewer than five parts means the stored text is not a saved list, and the current grid is
        // left untouched.
        string[] parts = data.Split(new[] { CultureStrings.IntToChar(134) });
        if (parts.Length < 5)
        {
            IsLoading = false;
            ((System.Windows.Forms.Control)SaveButton).Enabled = true;
            ((System.Windows.Forms.Control)DeleteButton).Enabled = true;
            ((System.Windows.Forms.Control)SymbolCombo).Enabled = true;
            return;
        }

        // Because every row ends with the terminator, splitting leaves an empty last item: two
        // rows give three items, so both loops stop at Count - 1 and visit only the two real rows.
        var items = new List<string>(parts[0].Split(new[] { CultureStrings.IntToChar(145) }));
        char itemSeparator = CultureStrings.IntToChar(182);

        IsCancelled = false;
        AlertsByName.Clear();
        RowsByName.Clear();
        ResultsGrid.Rows.Clear();

        var col = (MaxValueColumn)ResultsGrid.Columns["VolCol"];
        if (col != null)
        {
            col.maxValue = 0;
        }

        // The symbol list is rebuilt from each row's first field, the ticker, before LoadAlerts
        // reads it.
        GetSymbols().Clear();
        for (int i = 0; i < items.Count - 1; i++)
        {
            string[] fields = items[i].Split(new[] { itemSeparator });
            GetSymbols().Add(fields[0]);
        }

        // Only four stored tokens are recognised; any other value leaves the current periodicity
        // as it was.
        string periodicity = parts[1];
        if (periodicity != null)
        {
            if (periodicity == StringTable.DecodeString(-1737400575))
            {
                SetPeriodicity(Periodicity.Minutely);
            }
            else if (periodicity == StringTable.DecodeString(-1737400558))
            {
                SetPeriodicity(Periodicity.Hourly);
            }
            else if (periodicity == StringTable.DecodeString(-1737395835))
            {
                SetPeriodicity(Periodicity.Daily);
            }
            else if (periodicity == StringTable.DecodeString(-1737400539))
            {
                SetPeriodicity(Periodicity.Weekly);
            }
        }

        // Interval and quantity are parsed as integers, and the master script is taken from the
        // fifth part.
        SetInterval(Convert.ToInt32(parts[2]));
        SetQuantity(Convert.ToInt32(parts[3]));
        SetMasterScript(parts[4]);

        LoadAlerts();

        // Second pass: matches each saved row to a grid row by ticker, ignoring case, then
        // restores the custom cell, the alert's script and the master cell. It only affects rows
        // present in the grid at that point.
        for (int i = 0; i < items.Count - 1; i++)
        {
            string[] fields = items[i].Split(new[] { itemSeparator });
            if (fields.Length < 3)
            {
                continue;
            }

            for (int j = 0; j < ResultsGrid.Rows.Count; j++)
            {
                if (string.Compare(ResultsGrid.Rows[j].Cells["TickerCol"].Value.ToString(), fields[0], true) != 0)
                {
                    continue;
                }

                var customCell = (ToggleImageButtonCell)ResultsGrid.Rows[j].Cells[StringTable.DecodeString(-1737403548)];
                // The custom cell is checked when the fourth field matches the decoded token,
                // ignoring case.
                customCell.SetChecked(string.Compare(fields[3], StringTable.DecodeString(-1737400520), true) == 0);

                var alert = AlertsByName[fields[0]];
                if (alert != null)
                {
                    alert.AlertScript = fields[1];
                }

                var masterCell = (ToggleImageButtonCell)ResultsGrid.Rows[j].Cells[StringTable.DecodeString(-1737403528)];
                // The master cell is checked when the third field does not match that token, the
                // inverse of the use-master flag that SaveToService wrote.
                masterCell.SetChecked(string.Compare(fields[2], StringTable.DecodeString(-1737400520), true) != 0);
                break;
            }
        }

        // IsLoading is cleared before the titles are refreshed and the controls re-enabled, so the
        // other handlers work again.
        IsLoading = false;
        IsModified = false;
        RefreshWindowTitles(((System.Windows.Forms.Control)NameTextBox).Text);

        ((System.Windows.Forms.Control)SaveButton).Enabled = true;
        ((System.Windows.Forms.Control)DeleteButton).Enabled = true;
        ((System.Windows.Forms.Control)SymbolCombo).Enabled = true;
        ((System.Windows.Forms.Control)DeleteButton).Enabled = SymbolCombo.SelectedIndex != -1;
    }

    /// <summary>
    /// Retitles only the docked document whose client is this very control, found by the designer
    /// Name and then by window handle, so other open lists keep their titles.
    /// </summary>
    public void RefreshWindowTitles(string name)
    {
        foreach (Nevron.UI.WinForm.Controls.NUIDocument document in Host.dockManager.DocumentManager.Documents)
        {
            if (document.Client.Name != "frmGoldenBars")
            {
                continue;
            }

            var control = (AlertManagerControl)document.Client;
            if (control.Handle == Handle)
            {
                document.Text = StringTable.DecodeString(-1737400499) + name;
            }
        }
    }

    /// <summary>
    /// When the current list has unsaved changes, it offers to save it first; that save uses
    /// NameTextBox, which still holds the previous list's name, because LoadFromService changes it
    /// only afterwards.
    /// </summary>
    private void OnSymbolChanged(object sender, EventArgs e)
    {
        if (IsModified && ((System.Windows.Forms.Control)SymbolCombo).Enabled)
        {
            SaveToService(true);
        }

        LoadFromService();
    }

    public void CancelPending()
    {
        IsCancelled = true;
    }

    /// <summary>
    /// The button's caption chooses the action: "Connect" asks for settings and builds the list,
    /// and the other caption asks to stop, re-enables editing and sets IsCancelled so pending work
    /// is dropped.
    /// </summary>
    private void OnToggleClick(object sender, EventArgs e)
    {
        if (((System.Windows.Forms.Control)ToggleButton).Text == "Connect")
        {
            if (!ConfirmEdit())
            {
                return;
            }

            // The freshly built list counts as unsaved, and editing the master script becomes
            // available.
            LoadAlerts();
            IsModified = true;
            ((System.Windows.Forms.Control)SettingsButton).Enabled = true;
        }
        else if (MessageBox.Show(StringTable.DecodeString(-1737400483), StringTable.DecodeString(-1737394043), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
        {
            SetEditingEnabled(true);
            IsCancelled = true;
            ((System.Windows.Forms.Control)SettingsButton).Enabled = false;
        }
    }

    public void SetLastBarTime(string symbol, DateTime date, double price, long tickVolume)
    {
        LastBarTime = date;
    }

    /// <summary>
    /// Feeds a live bar into the matching alert. A new bar is appended with a Julian date that
    /// includes milliseconds, while an update rewrites the last record's prices and volume. The row
    /// then shows LastBarTime, the close and the volume. Bars arriving after a cancel, or for
    /// symbols without an alert, are ignored.
    /// </summary>
    public void OnBarReceived(string symbol, Periodicity periodicity, int interval, M4.DataServer.Bar bar, bool isNewBar)
    {
        if (IsCancelled)
        {
            return;
        }

        var alert = FindAlert(symbol);
        if (alert is null)
        {
            return;
        }

        double recordID = 0;
        double openPrice = 0;
        double hPrice = 0;
        double lPrice = 0;
        double closePrice = 0;
        int volume = 0;

        // Reads the record at index RecordCount to get its recordID, which the edit branch needs;
        // if that read fails, the bar is dropped.
        if (!alert.GetRecordByIndex(alert.RecordCount, ref recordID, ref openPrice, ref hPrice, ref lPrice, ref closePrice, ref volume))
        {
            return;
        }

        if (isNewBar)
        {
            double newRecordID = alert.ToJulianDate(bar.Date.Year, bar.Date.Month, bar.Date.Day, bar.Date.Hour, bar.Date.Minute, bar.Date.Second, bar.Date.Millisecond);
            alert.AppendRecord(newRecordID, bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
        }
        else
        {
            alert.EditRecord(recordID, bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
        }

        var row = RowsByName[symbol];
        if (row is object)
        {
            row.Cells["DateCol"].Value = LastBarTime;
            row.Cells["PriceCol"].Value = ValueConverter.ToDisplayString(bar.Close);
            row.Cells["VolCol"].Value = ValueConverter.ToDisplayString((int)bar.Volume);
        }
    }

    /// <summary>
    /// Checking IsHandleCreated first avoids creating the window just to report it, and callers get
    /// IntPtr.Zero before that.
    /// </summary>
    public IntPtr GetWindowHandle()
    {
        return IsHandleCreated ? Handle : IntPtr.Zero;
    }

    /// <summary>
    /// Builds an image of the requested size from an embedded resource, scaled with ResizeImage and
    /// then copied onto a fresh bitmap of the same size. When the resource is missing it returns a
    /// plain steel-blue bitmap, at least 1 by 1 pixel.
    /// </summary>
    public static Image CreateThumbnail(int width, int height)
    {
        var thisExe = System.Reflection.Assembly.GetExecutingAssembly();
        var file = thisExe.GetManifestResourceStream("BPExtender.sortarrows.png");
        if (file is null)
        {
            // no bar picture among the resources: a plain bar
            var bar = new Bitmap(Math.Max(width, 1), Math.Max(height, 1));
            using (var g = Graphics.FromImage(bar))
            {
                g.Clear(Color.SteelBlue);
            }
            return bar;
        }

        var source = new Bitmap(file);

        var resized = (Bitmap)ResizeImage(source, width, height);
        var rImg = new Bitmap(resized.Width, resized.Height);
        var gi = Graphics.FromImage(rImg);
        gi.DrawImage(resized, 0, 0, resized.Width, resized.Height);
        return rImg;
    }

    /// <summary>
    /// Sizes below 1 are raised to 1, because a Bitmap cannot have a zero or negative side; the
    /// image is stretched to fill the target, so its aspect ratio is not kept.
    /// </summary>
    private static Image ResizeImage(Image imgToResize, int width, int height)
    {
        if (width < 1)
        {
            width = 1;
        }

        if (height < 1)
        {
            height = 1;
        }

        var destinationImage = new Bitmap(width, height);
        var graphics = Graphics.FromImage(destinationImage);
        graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
        graphics.DrawImage(imgToResize, new Rectangle(0, 0, width, height));
        return destinationImage;
    }

    /// <summary>
    /// Picks an action by column index, which depends on the order of the constructor's Columns.Add
    /// calls: 5 adds a chart, 6 opens one, 7 edits the row's script and 9 swaps the script between
    /// AlertScript and AlertName. Clicks on the header row and on rows without an alert do nothing.
    /// </summary>
    private void OnGridCellClick(object sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex == -1)
        {
            return;
        }

        try
        {
            string ticker = ResultsGrid.Rows[e.RowIndex].Cells["TickerCol"].Value.ToString();

            var alert = AlertsByName[ticker];
            if (alert is null)
            {
                return;
            }

            // Column 5 is the chart button column, the sixth one added.
            if (e.ColumnIndex == 5)
            {
                ResultsGrid.Rows[e.RowIndex].Selected = true;
                Host.AddChart(ticker);
            }
            else if (e.ColumnIndex == 6)
            {
                SetControlsEnabled(true, false);
                ResultsGrid.Cursor = Cursors.WaitCursor;

                ResultsGrid.Rows[e.RowIndex].Selected = true;

                var req = BuildChartRequest(ticker);

                Host.OpenChart(req);
                ResultsGrid.Cursor = Cursors.Arrow;

                SetControlsEnabled(true, true);
            }
            else if (e.ColumnIndex == 7)
            {
                SetScriptBody(string.IsNullOrEmpty(alert.AlertScript) ? alert.AlertName : alert.AlertScript);

                var frm = new ScriptEditorForm(this);
                frm.SetHeaderText(ticker + " Script");
                var dr = default(DialogResult);
                dr = frm.ShowDialog();
                if (dr == DialogResult.Abort)
                {
                    Host.ShutDown(string.Empty, string.Empty);
                    return;
                }
                else if (dr == DialogResult.OK)
                {
                    alert.AlertScript = GetScriptBody();
                    alert.AlertName = string.Empty;

                    var cmd = (ToggleImageButtonCell)ResultsGrid.Rows[e.RowIndex].Cells[StringTable.DecodeString(-1737403548)];
                    if (cmd is null)
                    {
                        return;
                    }

                    cmd.SetChecked(false);
                }
            }
            else if (e.ColumnIndex == 9)
            {
                var active = (ToggleImageButtonCell)ResultsGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                if (active is null)
                {
                    return;
                }

                bool doIsScript = active.IsChecked();

                if (doIsScript)
                {
                    alert.AlertName = alert.AlertScript;
                    alert.AlertScript = string.Empty;
                }
                else if (!string.IsNullOrEmpty(alert.AlertName))
                {
                    alert.AlertScript = alert.AlertName;
                    alert.AlertName = string.Empty;
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, StringTable.DecodeString(-1737401135), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Edits the master script. On OK, each row whose first toggle cell is unchecked gets the new
    /// master script as its AlertScript; checked rows keep their own script, and Abort shuts the
    /// session down.
    /// </summary>
    private void OnEditScriptsClick(object sender, EventArgs e)
    {
        var frm = new ScriptEditorForm(this);
        SetScriptBody(GetMasterScript());
        frm.SetHeaderText("Master Chart Script");

        switch (frm.ShowDialog())
        {
            case DialogResult.OK:
                {
                    SetMasterScript(GetScriptBody());

                    foreach (DataGridViewRow row in ResultsGrid.Rows)
                    {
                        string tic = row.Cells["TickerCol"].Value.ToString();

                        var cmd = (ToggleImageButtonCell)row.Cells[StringTable.DecodeString(-1737403528)];

                        bool isScript = cmd.IsChecked();
                        if (AlertsByName.ContainsKey(tic) && !isScript)
                        {
                            AlertsByName[tic].AlertScript = GetMasterScript();
                        }
                    }

                    break;
                }

            case DialogResult.Abort:
                {
                    Host.ShutDown(string.Empty, string.Empty);
                    break;
                }
        }
    }

    /// <summary>
    /// Deletes a saved list by writing an empty string under its key, then reloads the combo and
    /// selects its last entry.
    /// </summary>
    private void OnDeleteClick(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(((System.Windows.Forms.Control)SymbolCombo).Text))
        {
            return;
        }

        DialogResult result = MessageBox.Show(StringTable.DecodeString(-1737401302), StringTable.DecodeString(-1737399646), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

        if (result == DialogResult.OK)
        {
            var delChart = ((System.Windows.Forms.Control)SymbolCombo).Text;
            try
            {
                DataService.SetUserData(TradingSession.ServerName, TradingSession.UserName, TradingSession.Repository, StringTable.DecodeString(-1737400405) + delChart, string.Empty);
                PopulateUserDataList();
                SymbolCombo.SelectedIndex = SymbolCombo.Items.Count - 1;
            }
            catch (Exception)
            {
                MessageBox.Show(StringTable.DecodeString(-1737400032), StringTable.DecodeString(-1737396207), MessageBoxButtons.OK);
            }
        }
    }

    /// <summary>
    /// Fills the combo with saved lists and starts with nothing marked unsaved.
    /// </summary>
    private void OnLoad(object sender, EventArgs e)
    {
        PopulateUserDataList();
        IsModified = false;
    }

    public void OnTimeUpdate(DateTime time)
    {
    }

    /// <summary>
    /// Lists a scanned symbol: an alert with the master script over the symbol's history, and its row.
    /// </summary>
    private void AddScanResult(string ticker, MarketDataView.HistoryResult result)
    {
        // Repeats the duplicate check that LoadAlerts makes, so a symbol is listed once even if a
        // second result for it arrives; failed or empty history adds nothing.
        if (IsCancelled || result.Failed || result.Bars is null || result.Bars.Count == 0 || AlertsByName.ContainsKey(ticker))
        {
            return;
        }

        Alert alert = new AlertClass();
        alert.License = StringTable.DecodeString(-1737398982);
        foreach (M4.DataServer.Bar bar in result.Bars)
        {
            // History dates drop the milliseconds, unlike the live bars appended in OnBarReceived.
            double date = alert.ToJulianDate(bar.Date.Year, bar.Date.Month, bar.Date.Day, bar.Date.Hour, bar.Date.Minute, bar.Date.Second, 0);
            alert.AppendHistoryRecord(date, bar.Open, bar.High, bar.Low, bar.Close, (int)bar.Volume);
        }
        alert.AlertName = string.Empty;
        // New alerts start on the master script, with AlertName empty, matching the rule that
        // AlertScript is read first.
        alert.AlertScript = GetMasterScript();
        AlertsByName[ticker] = alert;

        // The row shows the last history bar's date, close and volume until live bars replace
        // them.
        M4.DataServer.Bar last = result.Bars[result.Bars.Count - 1];
        int index = ResultsGrid.Rows.Add();
        DataGridViewRow row = ResultsGrid.Rows[index];
        row.Cells["DateCol"].Value = last.Date;
        row.Cells["TickerCol"].Value = ticker;
        row.Cells["PriceCol"].Value = ValueConverter.ToDisplayString(last.Close);
        row.Cells["VolCol"].Value = ValueConverter.ToDisplayString((int)last.Volume);
        RowsByName[ticker] = row;
    }

    private sealed partial class ScanState
    {
        public string Symbol;
        public AlertManagerControl Owner;

        /// <summary>
        /// Forwards the result with the symbol this state was created for.
        /// </summary>
        public void OnHistoryLoaded(MarketDataView.HistoryResult result)
        {
            Owner.AddScanResult(Symbol, result);
        }

        internal sealed class RowState
        {
            public ScanState Parent;
            public MarketDataView.HistoryResult Result;
        }
    }
}
