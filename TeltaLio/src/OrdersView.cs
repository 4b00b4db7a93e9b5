/*
 * Shows a trader's open orders in a read-only grid and keeps it current from a text HTTP API. The
 * constructor loads the full list with LoadOrders and the account line with LoadAccountSettings.
 * After that, a 3-second thread-pool timer calls RefreshGrid, which moves onto the UI thread and
 * merges values from BuildOrdersTable into existing rows by ticket. BuildOrdersTable also triggers
 * a full reload whenever the server's record count differs from the grid's row count. Menu and
 * double-click handlers read the selected row, build an order and pass it to
 * OrdersPresenter.PlaceOrder. Columns are looked up by Name, and many names differ from their
 * header text, so the field mapping in LoadOrders shows what each column really holds.
 */
using MOMS.Comm.Common;
using MOMS.OMS.Presenters;
using MOMS.SampleClient.Views;
using Nevron.UI.WinForm.Controls;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using M4;

public sealed partial class OrdersView : UserControl, IOrdersView
{
    private readonly M4.modulusfe.platform.Service service = new M4.modulusfe.platform.Service();
    internal NUIPanel MainPanel;
    internal NGrouper HeaderGrouper;
    internal ContextMenuStrip GridContextMenu;
    internal ToolStripMenuItem OpenChartMenuItem;
    internal NContextMenu NavigationMenu;
    internal NCommand GridCommand;
    /// <summary>
    /// Windows Forms timer, so its Tick handler OnRefreshTimerTick runs on the UI thread and can
    /// touch the grid directly.
    /// </summary>
    public System.Windows.Forms.Timer RefreshTimer;
    internal DoubleBufferedGrid OrdersGrid;
    /// <summary>
    /// Fixed en-US culture for parsing the server's dates and numbers, so '.' is read as the
    /// decimal point whatever the machine's regional settings are.
    /// </summary>
    readonly CultureInfo ci = new CultureInfo("en-US");
    /// <summary>
    /// Random source used only by GenerateRandomId; one shared instance avoids repeated sequences
    /// from instances seeded close together.
    /// </summary>
    readonly Random rnd = new Random();
    private ToolStripMenuItem modifyMenuItem;
    private ToolStripMenuItem closePositionMenuItem;
    internal NButton CloseAllButton;
    internal NButton ReviewButton;
    internal NButton HideButton;
    internal NButton ResetButton;
    private ToolStripMenuItem takeProfitMenuItem;
    private ToolStripMenuItem stopLossMenuItem;
    /// <summary>
    /// Index of the row the user last clicked, written by OnGridCellClick and used by LoadOrders to
    /// restore the selection after it rebuilds the rows.
    /// </summary>
    int lastSelectedRow = 0;
    private IContainer components = null;
    private DataGridViewTextBoxColumn symbolColumn;
    private DataGridViewTextBoxColumn loginColumn;
    private DataGridViewTextBoxColumn ticketColumn;
    private DataGridViewTextBoxColumn openPriceColumn;
    private DataGridViewTextBoxColumn lastColumn;
    private DataGridViewTextBoxColumn quantityColumn;
    private DataGridViewTextBoxColumn orderTypeColumn;
    private DataGridViewTextBoxColumn dateColumn;
    private DataGridViewTextBoxColumn orderStatusColumn;
    private DataGridViewTextBoxColumn positionColumn;
    private DataGridViewTextBoxColumn pnlColumn;
    private DataGridViewTextBoxColumn marginColumn;
    private DataGridViewTextBoxColumn swapCreditColumn;
    private DataGridViewTextBoxColumn commissionColumn;
    private DataGridViewTextBoxColumn notesColumn;
    private Thread refreshThread;
    private readonly OrdersPresenter ordersPresenter;
    private readonly AsyncOperation asyncOperation;
    private readonly TradingSession trader;
    private readonly StatusMonitor statusMonitor;
    /// <summary>
    /// Row index remembered by OnGridMouseUp when the right-click lands on a cell; OnOpenChartClick
    /// and OnCloseRequested select this row before acting.
    /// </summary>
    private int selectedRowIndex;
    /// <summary>
    /// Code value (the "last" column) of the row under the last right-click.
    /// </summary>
    string selectedSymbol;
    double plResult;
    /// <summary>
    /// First ';'-separated token of the latest orders response; rows are only loaded or merged when
    /// it is the text "false".
    /// </summary>
    string responseStatus;

    /// <summary>
    /// trader must be assigned before LoadOrders and LoadAccountSettings run, because both build
    /// their query from trader.TraderId. The styles set after InitializeComponent override the ones
    /// the designer code applied to the grid.
    /// </summary>
    public OrdersView(TradingSession LTrader, StatusMonitor LStatusMonitor)
    {
        this.InitializeComponent();
        this.OrdersGrid.BackgroundColor = Color.Black;
        this.OrdersGrid.DefaultCellStyle.BackColor = Color.Black;
        this.OrdersGrid.DefaultCellStyle.ForeColor = Color.White;
        this.OrdersGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.Black;
        this.OrdersGrid.ColumnHeadersDefaultCellStyle.ForeColor = ColorTranslator.FromHtml("#edb06e");
        this.OrdersGrid.DefaultCellStyle.SelectionBackColor = ColorTranslator.FromHtml("#273646");
        this.OrdersGrid.DefaultCellStyle.SelectionForeColor = Color.White;
        this.OrdersGrid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        ordersPresenter = new OrdersPresenter(this);
        asyncOperation = AsyncOperationManager.CreateOperation(null);
        trader = LTrader;
        statusMonitor = LStatusMonitor;
        // Empty timestamp and escaping arguments request the full order list.
        LoadOrders("", "");
        LoadAccountSettings();
        // Overrides the designer setting of false, so the user can drag column widths; sorting
        // stays off so row indexes keep matching the order the server sent.
        OrdersGrid.AllowUserToResizeColumns = true;
        foreach (DataGridViewColumn item in OrdersGrid.Columns)
        {
            item.SortMode = DataGridViewColumnSortMode.NotSortable;
        }
        // With no rows, every row-based menu action is disabled; SetControlsEnabled turns them
        // back on once LoadOrders adds rows.
        if (OrdersGrid.Rows.Count == 0)
        {
            OpenChartMenuItem.Enabled = false;
            closePositionMenuItem.Enabled = false;
            modifyMenuItem.Enabled = false;
            takeProfitMenuItem.Enabled = false;
            stopLossMenuItem.Enabled = false;
        }
        // System.Timers.Timer raises Elapsed on a thread-pool thread every 3000 ms; RefreshGrid
        // handles the switch to the UI thread. Adding it to components makes Dispose stop and
        // release it together with the other components.
        var timerOrders = new System.Timers.Timer(3000);
        timerOrders.Elapsed += new System.Timers.ElapsedEventHandler(this.OnOrdersTimerElapsed);
        this.components.Add(timerOrders);
        timerOrders.Enabled = true;
    }

    /// <summary>
    /// Disposes everything registered in components, including the 3-second orders timer added by
    /// the constructor.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the panel, grid, hidden buttons and context menu, and wires every event handler. The
    /// grid is read-only, allows one selection at a time and selects full rows, so SelectedRows
    /// holds at most one row. Each column's Name is the key the rest of the class uses, and many
    /// Names differ from the header shown (for example "last" is headed "Code", "Quantity" is
    /// headed "Side"). Renaming a column means updating every string lookup elsewhere.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle gridCellStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
        ToolStripItem[] menuItems;
        DataGridViewCellStyle symbolStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle notesStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle openPriceStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle lastStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle quantityStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle orderTypeStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle dateStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle orderStatusStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle positionStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle pnlStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle marginStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle swapCreditStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle commissionStyle = new DataGridViewCellStyle();
        this.MainPanel = new NUIPanel();
        this.HeaderGrouper = new NGrouper();
        this.GridContextMenu = new ContextMenuStrip(this.components);
        this.OpenChartMenuItem = new ToolStripMenuItem();
        this.modifyMenuItem = new ToolStripMenuItem();
        this.closePositionMenuItem = new ToolStripMenuItem();
        this.takeProfitMenuItem = new ToolStripMenuItem();
        this.stopLossMenuItem = new ToolStripMenuItem();
        this.HideButton = new NButton();
        this.ReviewButton = new NButton();
        this.ResetButton = new NButton();
        this.CloseAllButton = new NButton();
        this.NavigationMenu = new NContextMenu();
        this.GridCommand = new NCommand();
        this.RefreshTimer = new System.Windows.Forms.Timer(this.components);
        this.OrdersGrid = new DoubleBufferedGrid();
        this.symbolColumn = new DataGridViewTextBoxColumn();
        this.loginColumn = new DataGridViewTextBoxColumn();
        this.ticketColumn = new DataGridViewTextBoxColumn();
        this.openPriceColumn = new DataGridViewTextBoxColumn();
        this.lastColumn = new DataGridViewTextBoxColumn();
        this.quantityColumn = new DataGridViewTextBoxColumn();
        this.orderTypeColumn = new DataGridViewTextBoxColumn();
        this.dateColumn = new DataGridViewTextBoxColumn();
        this.orderStatusColumn = new DataGridViewTextBoxColumn();
        this.positionColumn = new DataGridViewTextBoxColumn();
        this.pnlColumn = new DataGridViewTextBoxColumn();
        this.marginColumn = new DataGridViewTextBoxColumn();
        this.swapCreditColumn = new DataGridViewTextBoxColumn();
        this.commissionColumn = new DataGridViewTextBoxColumn();
        this.notesColumn = new DataGridViewTextBoxColumn();
        this.MainPanel.SuspendLayout();
        this.HeaderGrouper.BeginInit();
        this.GridContextMenu.SuspendLayout();
        ((ISupportInitialize)this.OrdersGrid).BeginInit();
        base.SuspendLayout();
        this.MainPanel.Controls.Add(this.HeaderGrouper);
        this.MainPanel.Controls.Add(this.OrdersGrid);
        this.MainPanel.Controls.Add(this.HideButton);
        this.MainPanel.Controls.Add(this.ReviewButton);
        this.MainPanel.Controls.Add(this.ResetButton);
        this.MainPanel.Controls.Add(this.CloseAllButton);
        this.MainPanel.Dock = DockStyle.Fill;
        this.MainPanel.FillInfo.FillStyle = FillStyle.SolidFillStyle;
        this.MainPanel.Location = new Point(0, 0);
        this.MainPanel.Name = "paPanel";
        this.MainPanel.Palette.Scheme = ColorScheme.SchemeBlack;
        this.MainPanel.Size = new Size(0x485, 180);
        this.MainPanel.TabIndex = 2;
        this.MainPanel.Text = "nuiPanel1";
        this.HeaderGrouper.FooterItem.ContentAlign = ContentAlignment.MiddleCenter;
        this.HeaderGrouper.FooterItem.Text = "";
        this.HeaderGrouper.HeaderItem.Text = "nGrouper1";
        this.HeaderGrouper.Location = new Point(0x202, 80);
        this.HeaderGrouper.Name = "pnlCancelOrder";
        this.HeaderGrouper.Palette.Scheme = ColorScheme.SchemeBlack;
        this.HeaderGrouper.Size = new Size(0x267, 0x2e);
        this.HeaderGrouper.TabIndex = 0x3f;
        this.HeaderGrouper.Text = "nGrouper1";
        this.HeaderGrouper.Visible = false;
        menuItems = new ToolStripItem[5] { this.OpenChartMenuItem, this.modifyMenuItem, this.closePositionMenuItem, this.takeProfitMenuItem, this.stopLossMenuItem };
        this.GridContextMenu.Items.AddRange(menuItems);
        this.GridContextMenu.Name = "cmsToolStrip";
        this.GridContextMenu.Size = new Size(0x7d, 0x72);
        this.OpenChartMenuItem.Name = "tsmiOpen";
        this.OpenChartMenuItem.Size = new Size(0x7c, 0x16);
        this.OpenChartMenuItem.Text = "Open Chart";
        this.OpenChartMenuItem.Click += new EventHandler(this.OnOpenChartClick);
        this.modifyMenuItem.Name = "tsmiModify";
        this.modifyMenuItem.Size = new Size(0x7c, 0x16);
        this.modifyMenuItem.Text = "Modify";
        this.modifyMenuItem.Click += new EventHandler(this.OnModifyClick);
        this.closePositionMenuItem.Name = "tsmiClose";
        this.closePositionMenuItem.Size = new Size(0x7c, 0x16);
        this.closePositionMenuItem.Text = "Close Position";
        this.closePositionMenuItem.Click += new EventHandler(this.OnClosePositionClick);
        this.takeProfitMenuItem.Name = "tsmiTakeProfit";
        this.takeProfitMenuItem.Size = new Size(0x7c, 0x16);
        this.takeProfitMenuItem.Text = "Take Profit";
        this.takeProfitMenuItem.Click += new EventHandler(this.OnTakeProfitClick);
        this.stopLossMenuItem.Name = "tsmiStopLoss";
        this.stopLossMenuItem.Size = new Size(0x7c, 0x16);
        this.stopLossMenuItem.Text = "Stop Loss";
        this.stopLossMenuItem.Click += new EventHandler(this.OnStopLossClick);
        this.HideButton.Location = new Point(-1, 0x70);
        this.HideButton.Name = "btnCancelCancel";
        this.HideButton.Palette.Scheme = ColorScheme.SchemeBlack;
        this.HideButton.Size = new Size(80, 0x19);
        this.HideButton.TabIndex = 0x41;
        this.HideButton.Text = "No";
        this.HideButton.UseVisualStyleBackColor = false;
        this.HideButton.Visible = false;
        this.HideButton.Click += new EventHandler(this.OnHideButtonClick);
        this.ReviewButton.Location = new Point(0x73, 0x8b);
        this.ReviewButton.Name = "btnCancel";
        this.ReviewButton.Palette.Scheme = ColorScheme.SchemeBlack;
        this.ReviewButton.Size = new Size(80, 0x19);
        this.ReviewButton.TabIndex = 0x42;
        this.ReviewButton.Text = "Abort";
        this.ReviewButton.UseVisualStyleBackColor = false;
        this.ReviewButton.Visible = false;
        this.ReviewButton.Click += new EventHandler(this.OnReviewButtonClick);
        this.ResetButton.Location = new Point(0x159, 0x95);
        this.ResetButton.Name = "btnEmail";
        this.ResetButton.Palette.Scheme = ColorScheme.SchemeBlack;
        this.ResetButton.Size = new Size(80, 0x19);
        this.ResetButton.TabIndex = 0x45;
        this.ResetButton.Text = "Email";
        this.ResetButton.UseVisualStyleBackColor = false;
        this.ResetButton.Visible = false;
        this.ResetButton.Click += new EventHandler(this.OnResetButtonClick);
        this.CloseAllButton.Location = new Point(0xeb, 0x8b);
        this.CloseAllButton.Name = "btnRetryCancel";
        this.CloseAllButton.Palette.Scheme = ColorScheme.SchemeBlack;
        this.CloseAllButton.Size = new Size(80, 0x19);
        this.CloseAllButton.TabIndex = 0x43;
        this.CloseAllButton.Text = "Retry";
        this.CloseAllButton.UseVisualStyleBackColor = false;
        this.CloseAllButton.Visible = false;
        this.CloseAllButton.Click += new EventHandler(this.OnCloseAllButtonClick);
        this.NavigationMenu.Commands.AddRange(new NCommand[] { this.GridCommand });
        this.NavigationMenu.MenuOptions.ColumnOnLeft = false;
        this.GridCommand.Properties.Text = "cmdExecOption";
        this.RefreshTimer.Interval = 0xbb8;
        this.RefreshTimer.Tick += new EventHandler(this.OnRefreshTimerTick);
        this.OrdersGrid.AllowUserToAddRows = false;
        this.OrdersGrid.AllowUserToDeleteRows = false;
        this.OrdersGrid.AllowUserToResizeColumns = false;
        this.OrdersGrid.AllowUserToResizeRows = false;
        this.OrdersGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        this.OrdersGrid.BackgroundColor = Color.Black;
        this.OrdersGrid.BorderStyle = BorderStyle.Fixed3D;
        columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        columnHeadersStyle.BackColor = Color.Black;
        columnHeadersStyle.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
        columnHeadersStyle.ForeColor = Color.White;
        columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
        columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
        columnHeadersStyle.WrapMode = DataGridViewTriState.True;
        this.OrdersGrid.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
        this.OrdersGrid.Columns.AddRange(new DataGridViewColumn[] { this.symbolColumn, this.loginColumn, this.ticketColumn, this.openPriceColumn, this.lastColumn, this.quantityColumn, this.orderTypeColumn, this.dateColumn, this.orderStatusColumn, this.positionColumn, this.pnlColumn, this.marginColumn, this.swapCreditColumn, this.commissionColumn, this.notesColumn });
        this.OrdersGrid.ContextMenuStrip = this.GridContextMenu;
        gridCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        gridCellStyle.BackColor = SystemColors.Window;
        gridCellStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
        gridCellStyle.ForeColor = SystemColors.ControlText;
        gridCellStyle.SelectionBackColor = SystemColors.ButtonShadow;
        gridCellStyle.SelectionForeColor = SystemColors.HighlightText;
        gridCellStyle.WrapMode = DataGridViewTriState.False;
        this.OrdersGrid.DefaultCellStyle = gridCellStyle;
        this.OrdersGrid.Dock = DockStyle.Fill;
        this.OrdersGrid.EditMode = DataGridViewEditMode.EditProgrammatically;
        this.OrdersGrid.EnableHeadersVisualStyles = false;
        this.OrdersGrid.GridColor = SystemColors.ControlDarkDark;
        this.OrdersGrid.Location = new Point(0, 0);
        this.OrdersGrid.MultiSelect = false;
        this.OrdersGrid.Name = "dgvPositions";
        this.OrdersGrid.ReadOnly = true;
        rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        rowHeadersStyle.BackColor = SystemColors.Control;
        rowHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
        rowHeadersStyle.ForeColor = SystemColors.WindowText;
        rowHeadersStyle.SelectionBackColor = SystemColors.ButtonShadow;
        rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
        rowHeadersStyle.WrapMode = DataGridViewTriState.True;
        this.OrdersGrid.RowHeadersDefaultCellStyle = rowHeadersStyle;
        this.OrdersGrid.RowHeadersVisible = false;
        this.OrdersGrid.RowHeadersWidth = 4;
        this.OrdersGrid.RowTemplate.Height = 0x17;
        this.OrdersGrid.RowTemplate.ReadOnly = true;
        this.OrdersGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        this.OrdersGrid.Size = new Size(0x483, 0xb2);
        this.OrdersGrid.TabIndex = 30;
        this.OrdersGrid.CellClick += new DataGridViewCellEventHandler(this.OnGridCellClick);
        this.OrdersGrid.CellContentClick += new DataGridViewCellEventHandler(this.OnGridCellContentClick);
        this.OrdersGrid.CellContentDoubleClick += new DataGridViewCellEventHandler(this.OnGridCellContentDoubleClick);
        this.OrdersGrid.CellDoubleClick += new DataGridViewCellEventHandler(this.OnGridCellDoubleClick);
        this.OrdersGrid.RowStateChanged += new DataGridViewRowStateChangedEventHandler(this.OnGridRowStateChanged);
        this.OrdersGrid.MouseUp += new MouseEventHandler(this.OnGridMouseUp);
        symbolStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.symbolColumn.DefaultCellStyle = symbolStyle;
        this.symbolColumn.HeaderText = "Symbol Name";
        this.symbolColumn.Name = "symbol";
        this.symbolColumn.ReadOnly = true;
        this.loginColumn.HeaderText = "Login";
        this.loginColumn.Name = "Login";
        this.loginColumn.ReadOnly = true;
        this.loginColumn.Visible = false;
        this.ticketColumn.HeaderText = "CustormTicket";
        this.ticketColumn.Name = "CustormTicket";
        this.ticketColumn.ReadOnly = true;
        this.ticketColumn.Visible = false;
        openPriceStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.openPriceColumn.DefaultCellStyle = openPriceStyle;
        this.openPriceColumn.HeaderText = "Open Time";
        this.openPriceColumn.Name = "OpenPrice";
        this.openPriceColumn.ReadOnly = true;
        lastStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.lastColumn.DefaultCellStyle = lastStyle;
        this.lastColumn.HeaderText = "Code";
        this.lastColumn.Name = "last";
        this.lastColumn.ReadOnly = true;
        this.lastColumn.Resizable = DataGridViewTriState.True;
        quantityStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.quantityColumn.DefaultCellStyle = quantityStyle;
        this.quantityColumn.HeaderText = "Side";
        this.quantityColumn.Name = "Quantity";
        this.quantityColumn.ReadOnly = true;
        orderTypeStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.orderTypeColumn.DefaultCellStyle = orderTypeStyle;
        this.orderTypeColumn.HeaderText = "Quantity";
        this.orderTypeColumn.Name = "OrderType";
        this.orderTypeColumn.ReadOnly = true;
        dateStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.dateColumn.DefaultCellStyle = dateStyle;
        this.dateColumn.HeaderText = "Open Price";
        this.dateColumn.Name = "Date";
        this.dateColumn.ReadOnly = true;
        orderStatusStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.orderStatusColumn.DefaultCellStyle = orderStatusStyle;
        this.orderStatusColumn.HeaderText = "S/L";
        this.orderStatusColumn.Name = "Order";
        this.orderStatusColumn.ReadOnly = true;
        positionStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.positionColumn.DefaultCellStyle = positionStyle;
        this.positionColumn.HeaderText = "T/P";
        this.positionColumn.Name = "Position";
        this.positionColumn.ReadOnly = true;
        pnlStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.pnlColumn.DefaultCellStyle = pnlStyle;
        this.pnlColumn.HeaderText = "Swap";
        this.pnlColumn.Name = "PNL";
        this.pnlColumn.ReadOnly = true;
        marginStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.marginColumn.DefaultCellStyle = marginStyle;
        this.marginColumn.HeaderText = "Price";
        this.marginColumn.Name = "Pnico Margin ($)";
        this.marginColumn.ReadOnly = true;
        swapCreditStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.swapCreditColumn.DefaultCellStyle = swapCreditStyle;
        this.swapCreditColumn.HeaderText = "Profit";
        this.swapCreditColumn.Name = "SwapCredit";
        this.swapCreditColumn.ReadOnly = true;
        commissionStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.commissionColumn.DefaultCellStyle = commissionStyle;
        this.commissionColumn.HeaderText = "Commission";
        this.commissionColumn.Name = "Commission";
        this.commissionColumn.ReadOnly = true;
        this.commissionColumn.Visible = false;
        notesStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        this.notesColumn.DefaultCellStyle = notesStyle;
        this.notesColumn.HeaderText = "Pending";
        this.notesColumn.Name = "Notes";
        this.notesColumn.ReadOnly = true;
        base.AutoScaleDimensions = new SizeF(6f, 12f);
        base.AutoScaleMode = AutoScaleMode.Font;
        base.Controls.Add(this.MainPanel);
        base.Name = "SymbolsListControl";
        base.Size = new Size(0x485, 180);
        base.Resize += new EventHandler(this.OnControlResize);
        this.MainPanel.ResumeLayout(false);
        this.HeaderGrouper.EndInit();
        this.GridContextMenu.ResumeLayout(false);
        ((ISupportInitialize)this.OrdersGrid).EndInit();
        base.ResumeLayout(false);
    }
    /// <summary>
    /// Runs on a thread-pool thread; RefreshGrid detects that through InvokeRequired and re-enters
    /// itself on the UI thread.
    /// </summary>
    private void OnOrdersTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        RefreshGrid();
    }
    /// <summary>
    /// Enables or disables the panel's child controls, but the five context-menu items are always
    /// enabled, whatever the argument is. Exceptions are swallowed.
    /// </summary>
    private void SetControlsEnabled(bool enabled)
    {
        try
        {
            foreach (Control control in this.MainPanel.Controls)
            {
                // The two buttons are matched by their Name strings ("btnRetryCancel" is
                // CloseAllButton, "btnCancelCancel" is HideButton), so renaming either control
                // would bring it under this toggle.
                if ((control.Name != "btnRetryCancel") && (control.Name != "btnCancelCancel"))
                {
                    control.Enabled = enabled;
                }
            }
            this.OpenChartMenuItem.Enabled = true;
            this.closePositionMenuItem.Enabled = true;
            this.modifyMenuItem.Enabled = true;
            this.takeProfitMenuItem.Enabled = true;
            this.stopLossMenuItem.Enabled = true;
            // Pumps pending window messages so the enabled state is repainted before the caller
            // continues.
            System.Windows.Forms.Application.DoEvents();
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// On right-click, records the row under the pointer and decides which context-menu items are
    /// available before the menu shows. Parse failures are not caught here.
    /// </summary>
    private void OnGridMouseUp(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Right && this.OrdersGrid.SelectedRows.Count > 0)
        {
            DataGridView.HitTestInfo hitTestInfo = OrdersGrid.HitTest(e.X, e.Y);
            if (hitTestInfo.Type == DataGridViewHitTestType.Cell)
            {
                // A hit on a cell takes that row's code and index; a hit elsewhere (header, empty
                // area) falls back to the selected row and leaves selectedRowIndex unchanged.
                selectedSymbol = OrdersGrid.Rows[hitTestInfo.RowIndex].Cells["last"].Value.ToString();
                selectedRowIndex = hitTestInfo.RowIndex;
            }
            else
            {
                selectedSymbol = OrdersGrid.SelectedRows[0].Cells["last"].Value.ToString();
            }
            OpenChartMenuItem.Enabled = true;
            // The enable checks read the selected row, which may differ from the clicked one.
            // "Position" holds the take-profit level, so Take Profit is offered only when it is
            // above zero; for example, 0 disables it and 1.25 enables it.
            if (decimal.Parse(OrdersGrid.SelectedRows[0].Cells["Position"].Value.ToString()) <= 0)
            {
                takeProfitMenuItem.Enabled = false;
            }
            else
            {
                takeProfitMenuItem.Enabled = true;
            }
            // "Order" holds the stop-loss level; Stop Loss is offered only when it is positive.
            if (decimal.Parse(OrdersGrid.SelectedRows[0].Cells["Order"].Value.ToString()) <= 0)
            {
                stopLossMenuItem.Enabled = false;
            }
            else
            {
                stopLossMenuItem.Enabled = true;
            }
        }
    }
    #region button && event
    /// <summary>
    /// Asks for confirmation to close the row at selectedRowIndex, using its symbol and code in the
    /// prompt. The upper bound check guards against rows removed by a reload since the right-click.
    /// After the dialog, nothing more runs for either answer.
    /// </summary>
    private void OnCloseRequested(object sender, EventArgs e)
    {
        if (this.selectedRowIndex >= this.OrdersGrid.Rows.Count)
            return;
        this.OrdersGrid.Rows[this.selectedRowIndex].Selected = true;
        string str = this.OrdersGrid.SelectedRows[0].Cells["symbol"].Value.ToString();
        string str2 = Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells["last"].Value);

        if (MessageBox.Show("Are you sure you want to close [" + str + "] ticket no " + str2 + "?", "Close", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
        {
            return;
        }
    }
    /// <summary>
    /// Opens the chart for the selected row by storing its code in the application Symbol setting
    /// and then calling trader.ShowChartSettings. Any failure, including an out-of-range
    /// selectedRowIndex, is swallowed.
    /// </summary>
    private void OnOpenChartClick(object sender, EventArgs e)
    {
        try
        {
            // Re-selects the row remembered from the right-click, so SelectedRows[0] below refers
            // to it.
            this.OrdersGrid.Rows[this.selectedRowIndex].Selected = true;
            if (!this.OpenChartMenuItem.Enabled)
            {
                return;
            }
            if (this.OrdersGrid.Rows.Count <= 0)
            {
                MessageBox.Show("No item is selected.");
                return;
            }
            // The "last" column holds the mapped code, not the server's raw symbol; the setting is
            // written before ShowChartSettings is called.
            string symbol = Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells["last"].Value);

            M4.Properties.Settings.Default.Symbol = symbol;
            this.trader.ShowChartSettings();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Keeps the header grouper's right edge 9 pixels inside the control. For example, with width
    /// 1157 and Left 514 the grouper gets 1157 - 9 - 514 = 634.
    /// </summary>
    private void OnControlResize(object sender, EventArgs e)
    {
        try
        {
            this.HeaderGrouper.Width = ((base.Width - 9) - this.HeaderGrouper.Left);
        }
        catch (Exception)
        {
        }
    }
    public void ResetState()
    {
    }
    #endregion
    /// <summary>
    /// Fetches all orders and rebuilds the grid from them. The response is ';'-separated: token 0
    /// is the status, token 1 is skipped, and each later token is one '|'-separated order with at
    /// least 16 fields. A fetch failure shows an error box and leaves the grid untouched; other
    /// failures are swallowed.
    /// </summary>
    public void LoadOrders(string TimeStamp, string escaping)
    {
        try
        {
            string allOrderstr;
            try
            {
                // Query built from the configured API root, the trader id and the two caller
                // values; the empty strings passed by the constructor ask for the full list.
                string totalQry = string.Format(Helpers.OrdersQueryFormat, AppConfig.ApiUrl, trader.TraderId, TimeStamp, escaping);
                allOrderstr = new HttpDataClient().FetchText(totalQry);
            }
            catch (Exception)
            {
                MessageBox.Show("Loading Order Error", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Empty entries are dropped, so an empty response gives an empty array and trades[0]
            // throws; the outer catch then silently leaves the grid as it was.
            string[] trades = allOrderstr.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            responseStatus = trades[0];

            if (responseStatus == "false")
            {
                // A response such as "false;x;r1;r2" has length 4 and yields two rows; a length of
                // 2 or less means no orders, and the else branch empties the grid.
                if (trades.Length > 2)
                {
                    // Rows are cleared before parsing, so a malformed record part-way leaves only
                    // the rows added before it; SetControlsEnabled is then skipped, because the
                    // exception jumps to the outer catch.
                    this.OrdersGrid.Rows.Clear();

                    for (int h = 2; h < trades.Length; h++)
                    {
                        // Field 3 is never read. Fields 4 and 7 to 15 must parse under en-US, and
                        // field 6 must be an integer cast to BuySell.
                        string[] singleOrder = trades[h].Split('|');
                        string symbol = singleOrder[0];
                        string login = singleOrder[1];
                        string ticket = singleOrder[2];
                        DateTime date = DateTime.Parse(singleOrder[4], ci);
                        string code = CodeTranslator.MapToCode(singleOrder[5]);
                        string side = OrderEnums.ToText((BuySell) int.Parse(singleOrder[6]));
                        double quantity = double.Parse(singleOrder[7], ci);
                        double openPrice = double.Parse(singleOrder[8], ci);
                        double stopLoss = double.Parse(singleOrder[9], ci);
                        double takeProfit = double.Parse(singleOrder[10], ci);
                        double swap = double.Parse(singleOrder[11], ci);
                        double currentPrice = double.Parse(singleOrder[12], ci);
                        double profit = double.Parse(singleOrder[13], ci);
                        double commission = double.Parse(singleOrder[14], ci);
                        double pending = double.Parse(singleOrder[15], ci);
                        // Column mapping: symbol→"symbol", login→"Login", ticket→"CustormTicket",
                        // date→"OpenPrice", code→"last", side→"Quantity", quantity→"OrderType",
                        // open price→"Date", stop loss→"Order", take profit→"Position",
                        // swap→"PNL", current price→"Pnico Margin ($)", profit→"SwapCredit",
                        // commission→"Commission", pending→"Notes".
                        this.OrdersGrid.Rows.Add(new object[] { symbol, login, ticket, date, code, side, quantity, openPrice, stopLoss, takeProfit, swap, currentPrice, profit, commission, pending });
                    }
                    SetControlsEnabled(true);
                }
                else
                {
                    if (this.OrdersGrid.Rows.Count > 0)
                    {
                        this.OrdersGrid.Rows.Clear();
                    }
                }

                // Restores the selection remembered by OnGridCellClick when that index still
                // exists after the rebuild.
                if (lastSelectedRow >= 0 && lastSelectedRow < OrdersGrid.Rows.Count)
                {
                    OrdersGrid.Rows[lastSelectedRow].Selected = true;
                }
            }
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Fetches the same order list as LoadOrders and returns a partial copy as a DataTable for the
    /// refresh methods to merge. When the server's record count differs from the grid's row count,
    /// it reloads the grid and the trader's other two order views and returns an empty table. Fetch
    /// failures leave the response empty, and the later trades[0] access sends control to the
    /// catch, so the empty table is returned.
    /// </summary>
    public DataTable BuildOrdersTable(string LTimeStamp, string LEscaping)
    {
        DataTable orders = new DataTable("orders");

        DataColumn item = new DataColumn("symbol");
        orders.Columns.Add(item);
        item = new DataColumn("OpenPrice");
        orders.Columns.Add(item);
        item = new DataColumn("last");
        orders.Columns.Add(item);
        item = new DataColumn("Swap");
        orders.Columns.Add(item);
        item = new DataColumn("PNL");
        orders.Columns.Add(item);
        item = new DataColumn("Commission");
        orders.Columns.Add(item);
        item = new DataColumn("CustormTicket");
        orders.Columns.Add(item);

        try
        {
            string allOrderstr = string.Empty;
            try
            {
                string totalQry = string.Format(Helpers.OrdersQueryFormat, AppConfig.ApiUrl, trader.TraderId, LTimeStamp, LEscaping);
                allOrderstr = new HttpDataClient().FetchText(totalQry);
            }
            catch (Exception)
            {

            }

            // With the fetch having failed, allOrderstr is empty here, the array has no elements
            // and indexing it throws into the outer catch.
            string[] trades = allOrderstr.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            responseStatus = trades[0];

            if (responseStatus == "false")
            {
                // Records start at index 2, so the expected row count is trades.Length - 2. For
                // example, 3 grid rows and a 5-token response match; 4 tokens trigger a full
                // reload.
                if (OrdersGrid.Rows.Count != trades.Length - 2)
                {
                    LoadOrders("", "");
                    // The other two views are refreshed only when both are set.
                    if (trader != null
                        && trader.ordersView2 != null
                        && trader.ordersView3 != null)
                    {
                        trader.ordersView2.LoadOrders("[]", "[]");
                        trader.ordersView3.RequestOrders("[]", "[]");
                    }
                }
                else if (trades.Length > 2)
                {
                    // The parse calls whose result is dropped still throw on a malformed field,
                    // which ends the loop and returns the rows already added.
                    for (int h = 2; h < trades.Length; h++)
                    {
                        string[] singleOrder = trades[h].Split('|');
                        string symbol = singleOrder[0];
                        DateTime.Parse(singleOrder[4], ci);
                        OrderEnums.ToText((BuySell) int.Parse(singleOrder[6]));
                        double.Parse(singleOrder[7], ci);
                        double.Parse(singleOrder[8], ci);
                        double stopLoss = double.Parse(singleOrder[9], ci);
                        double takeProfit = double.Parse(singleOrder[10], ci);
                        double swap = double.Parse(singleOrder[11], ci);
                        double currentPrice = double.Parse(singleOrder[12], ci);
                        double profit = double.Parse(singleOrder[13], ci);
                        double.Parse(singleOrder[14], ci);
                        double.Parse(singleOrder[15], ci);

                        // The table's column names do not match the values they hold: "OpenPrice"
                        // gets stop loss, "last" gets take profit, "PNL" gets the current price
                        // and "Commission" gets profit. The refresh methods rely on this exact
                        // pairing.
                        DataRow row = orders.NewRow();
                        row["symbol"] = symbol;
                        row["OpenPrice"] = stopLoss;
                        row["last"] = takeProfit;
                        row["Swap"] = swap;
                        row["PNL"] = currentPrice;
                        row["Commission"] = profit;
                        row["CustormTicket"] = singleOrder[2];
                        orders.Rows.Add(row);
                    }
                }
            }
        }
        catch (Exception)
        {
        }

        return orders;
    }
    /// <summary>
    /// Called only after UpdateOrderRow adds a new row. The order is prices, then colours, then the
    /// account status line.
    /// </summary>
    private void RefreshRows()
    {
        this.UpdatePrices();
        this.ColorizeRows();
        this.LoadAccountSettings();
    }
    /// <summary>
    /// Sets the text colour of the "PNL" and "SwapCredit" cells by the sign of pnl: green above
    /// zero, red below and dark blue at zero. Rows whose "Notes" status is Active, Restore or
    /// Filled are left as they are.
    /// </summary>
    private void ColorizeRows()
    {
        foreach (DataGridViewRow row in this.OrdersGrid.Rows)
        {
            OrderEnums.OrderStatus status = OrderEnums.ParseStatus(Convert.ToString(row.Cells["Notes"].Value));

            if (!(((status == OrderEnums.OrderStatus.Active) || (status == OrderEnums.OrderStatus.Restore)) || (status == OrderEnums.OrderStatus.Filled)))
            {
                double pnl = 0.0;
                ValueConverter.ToDouble(row.Cells["Pnico Margin ($)"].Value);
                ValueConverter.ToDouble(row.Cells["Date"].Value);
                Math.Round(ValueConverter.ToNumber(row.Cells["OrderType"].Value));
                if (pnl > 0.0)
                {
                    row.Cells["PNL"].Style.ForeColor = Color.Green;
                    row.Cells["SwapCredit"].Style.ForeColor = Color.Green;
                }
                else if (pnl < 0.0)
                {
                    row.Cells["PNL"].Style.ForeColor = Color.Red;
                    row.Cells["SwapCredit"].Style.ForeColor = Color.Red;
                }
                else
                {
                    row.Cells["PNL"].Style.ForeColor = Color.DarkBlue;
                    row.Cells["SwapCredit"].Style.ForeColor = Color.DarkBlue;
                }
            }
        }
    }

    /// <summary>
    /// Fetches the account line and publishes it through the static TradingSession.StatusText. Only
    /// a response of exactly 8 '|'-separated fields is used; any other count, an empty response or
    /// an exception leaves StatusText unchanged.
    /// </summary>
    private void LoadAccountSettings()
    {
        try
        {
            string totalQry = string.Format(Helpers.AccountQueryFormat, AppConfig.ApiUrl, trader.TraderId);
            string response = new HttpDataClient().FetchText(totalQry);

            if (!response.Equals(string.Empty))
            {
                string[] fields = response.Split('|');
                if (fields.Length == 8)
                {
                    // The format has no {0}, so the first field is replaced by the literal
                    // "Liquidity": "a|b|c|d|e|f|g|h" becomes "Liquidity|b|c|d|e|f|g|h".
                    TradingSession.StatusText = string.Format("Liquidity|{1}|{2}|{3}|{4}|{5}|{6}|{7}", fields[0], fields[1], fields[2], fields[3], fields[4], fields[5], fields[6], fields[7]);
                }
            }
        }
        catch (Exception)
        {
            return;
        }
    }
    /// <summary>
    /// Writes a fresh price into the "Pnico Margin ($)" column of every row whose "Notes" status is
    /// neither Pending nor Active. The price is looked up by the row's code and side.
    /// </summary>
    private void UpdatePrices()
    {
        foreach (DataGridViewRow row in this.OrdersGrid.Rows)
        {
            string symbol = Convert.ToString(row.Cells["last"].Value);
            // "Quantity" holds the side text; an exact "Buy" looks up the Asked price and anything
            // else looks up Bid. A null cell throws, and this method does not catch it.
            BuySell side = row.Cells["Quantity"].Value.ToString() == "Buy" ? BuySell.Asked : BuySell.Bid;
            OrderEnums.OrderStatus status = OrderEnums.ParseStatus(Convert.ToString(row.Cells["Notes"].Value));
            if (status != OrderEnums.OrderStatus.Pending && status != OrderEnums.OrderStatus.Active)
            {
                row.Cells["Pnico Margin ($)"].Value = ValueConverter.ToDouble(Helpers.GetPriceFromRecord(symbol, side));
            }
        }
    }

    public double GetCurrentValue(string escaping)
    {
        return 0.0;
    }

    /// <summary>
    /// Requests the last price for the given symbols and returns the value in the record's Slot2
    /// field, parsed with en-US. It returns 0.0 when the request or deserialisation fails or the
    /// value is not numeric.
    /// </summary>
    public double FetchPrice(string stringSymbols)
    {
        string lastPrice = string.Empty;
        try
        {
            string url = string.Format("http://trade-api.example/MT4/api/Last/{0}", stringSymbols);
            // Square brackets are replaced with spaces, so a one-element JSON array is
            // deserialised as a single object.
            string response = new HttpDataClient().FetchText(url).Replace('[', ' ').Replace(']', ' ');
            RecordData quote = Helpers.DeserializeFromJson(response);
            lastPrice = quote.Slot2;
        }
        catch (Exception)
        {
        }
        return CultureStrings.IsNumeric(lastPrice) ? Convert.ToDouble(lastPrice, ci) : 0.0;
    }

    /// <summary>
    /// Merges refreshed values into grid rows matched by symbol. A table row updates the stop-loss
    /// ("Order"), take-profit ("Position"), swap ("PNL"), current-price and profit ("SwapCredit")
    /// cells. Several orders can share a symbol, and the inner loop does not stop at the first
    /// match, so each such grid row ends up with the values of the last matching table row. Errors
    /// are swallowed.
    /// </summary>
    private void OnRefreshTimerTick(object sender, EventArgs e)
    {
        try
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            DataTable table = this.BuildOrdersTable("", "");
            for (int i = 0; i <= (this.OrdersGrid.Rows.Count - 1); i++)
            {
                string str = Convert.ToString(this.OrdersGrid.Rows[i].Cells["symbol"].Value);
                for (int j = 0; j < table.Rows.Count; j++)
                {
                    if (str == Convert.ToString(table.Rows[j]["symbol"]))
                    {
                        this.OrdersGrid.Rows[i].Cells["Order"].Value = table.Rows[j]["OpenPrice"];
                        this.OrdersGrid.Rows[i].Cells["Position"].Value = table.Rows[j]["last"];
                        this.OrdersGrid.Rows[i].Cells["PNL"].Value = table.Rows[j]["Swap"];
                        this.OrdersGrid.Rows[i].Cells["Pnico Margin ($)"].Value = table.Rows[j]["PNL"];
                        this.OrdersGrid.Rows[i].Cells["SwapCredit"].Value = table.Rows[j]["Commission"];
                    }
                }
            }
            stopwatch.Stop();
            stopwatch.Reset();
            stopwatch.Start();
            this.LoadAccountSettings();
            stopwatch.Stop();
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Same merge as OnRefreshTimerTick: matches by symbol, updates five cells, then reloads the
    /// account line. Errors are swallowed.
    /// </summary>
    private void RefreshFromServer()
    {
        try
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            DataTable table = this.BuildOrdersTable("", "");
            for (int i = 0; i <= (this.OrdersGrid.Rows.Count - 1); i++)
            {
                string str = Convert.ToString(this.OrdersGrid.Rows[i].Cells["symbol"].Value);
                for (int j = 0; j < table.Rows.Count; j++)
                {
                    if (str == Convert.ToString(table.Rows[j]["symbol"]))
                    {
                        this.OrdersGrid.Rows[i].Cells["Order"].Value = table.Rows[j]["OpenPrice"];
                        this.OrdersGrid.Rows[i].Cells["Position"].Value = table.Rows[j]["last"];
                        this.OrdersGrid.Rows[i].Cells["PNL"].Value = table.Rows[j]["Swap"];
                        this.OrdersGrid.Rows[i].Cells["Pnico Margin ($)"].Value = table.Rows[j]["PNL"];
                        this.OrdersGrid.Rows[i].Cells["SwapCredit"].Value = table.Rows[j]["Commission"];
                    }
                }
            }
            stopwatch.Stop();
            stopwatch.Reset();
            stopwatch.Start();
            this.LoadAccountSettings();
            stopwatch.Stop();
        }
        catch (Exception)
        {

        }

    }
    /// <summary>
    /// Never returns; each pass sleeps 3 seconds and then calls RefreshGrid, which handles the
    /// switch to the UI thread.
    /// </summary>
    private void RefreshLoop()
    {
        while (true)
        {
            Thread.Sleep(3000);
            this.RefreshGrid();
        }
    }
    /// <summary>
    /// Periodic refresh that only updates the current price and profit of rows already in the grid,
    /// then reloads the account line. It may be called from any thread. The grid is read and
    /// written only on the UI thread.
    /// </summary>
    private void RefreshGrid()
    {
        
        try
        {
            // From a worker thread, Invoke runs this same method on the UI thread and blocks until
            // it finishes, so refreshes from the timer never overlap with UI work.
            if (this.OrdersGrid.InvokeRequired)
            {
                RefreshDelegate d = new RefreshDelegate(this.RefreshGrid);
                base.Invoke(d);
            }
            else
            {
                Stopwatch stopwatch = Stopwatch.StartNew();
                DataTable table = this.BuildOrdersTable("", "");
                for (int i = 0; i <= (this.OrdersGrid.Rows.Count - 1); i++)
                {
                    // Matching by ticket, unlike the symbol match in OnRefreshTimerTick, keeps
                    // several orders on one symbol apart. The table's "PNL" column holds the
                    // current price and "Commission" holds profit.
                    string str = Convert.ToString(this.OrdersGrid.Rows[i].Cells["CustormTicket"].Value);
                    for (int j = 0; j < table.Rows.Count; j++)
                    {
                        if (str == Convert.ToString(table.Rows[j]["CustormTicket"]))
                        {
                            this.OrdersGrid.Rows[i].Cells["Pnico Margin ($)"].Value = table.Rows[j]["PNL"];
                            this.OrdersGrid.Rows[i].Cells["SwapCredit"].Value = table.Rows[j]["Commission"];
                        }
                    }
                }
                stopwatch.Stop();
                stopwatch.Reset();
                stopwatch.Start();
                this.LoadAccountSettings();
                stopwatch.Stop();
                // Lets queued paint and input messages run after the grid updates.
                System.Windows.Forms.Application.DoEvents();
            }
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Returns a 15-character id where each character is, with even odds, an uppercase letter or a
    /// digit.
    /// </summary>
    public string GenerateRandomId()
    {
        string ch;
        string id = string.Empty;
        int num = 1;
        while (num <= 15)
        {
            if (this.rnd.NextDouble() > 0.5)
            {
                // Letter draw: NextDouble * 25 + 65 lies in [65, 90) and is rounded to 'A'..'Z'.
                // For example, 0.3 gives 72.5, which rounds half-to-even to 72, 'H'. 'A' and 'Z'
                // each cover only half a unit, so they come up half as often as the other letters.
                // The retry condition rejects digits, which this range cannot produce.
                for (ch = Convert.ToString((char)((int)Math.Round((this.rnd.NextDouble() * 25.0) + 65.0)));
                    "0123456789".IndexOf(ch) > -1;
                    ch = Convert.ToString((char)((int)Math.Round((this.rnd.NextDouble() * 25.0) + 65.0)))
                   )
                { }
                id = id + ch;
            }
            else
            {
                // Digit draw: NextDouble * 9 + 48 lies in [48, 57) and is rounded to '0'..'9'. For
                // example, 0.7 gives 54.3, which rounds to 54, '6'. The end digits are again half
                // as likely as the others.
                for (ch = Convert.ToString((char)((int)Math.Round((this.rnd.NextDouble() * 9.0) + 48.0)));
                    "ABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(ch) > -1;
                    ch = Convert.ToString((char)((int)Math.Round((this.rnd.NextDouble() * 9.0) + 48.0)))
                    )
                { }
                id = id + ch;
            }
            num++;
        }
        return id;
    }

    /// <summary>
    /// Applies an order update to the row whose ticket matches positionId, ignoring case, or
    /// appends a new row when none matches. Only the new-row path calls RefreshRows. A row with a
    /// null ticket cell makes the loop throw out of this method.
    /// </summary>
    public void UpdateOrderRow(string positionId, OrderEnums.OrderStatus status, string login, DateTime date, OrderEnums.OrderCategory kind, int quantity, double price, OrderRecord.RecordKind action, OrderRecord.RecordSide category, double actionPrice)
    {
        string str;
        if (action != OrderRecord.RecordKind.Normal)
        {
            str = OrderRecord.ToText(action) + ' ' + Convert.ToString(actionPrice) + ' ' + OrderRecord.ToText(category);
        }
        else
        {
            str = OrderRecord.ToText(action) + '-' + OrderRecord.ToText(category);
        }
        // A missing date, reported as DateTime.MinValue, is replaced with the current time before
        // it can be stored in a new row.
        if ((DateTime.Compare(date, System.DateTime.MinValue) == 0) || (DateTime.Compare(date, Convert.ToDateTime("1/1/0001 12:00:00 AM")) == 0))
        {
            date = DateTime.Now;
        }
        for (int i = 0; i <= (this.OrdersGrid.Rows.Count - 1); i++)
        {
            if (OrdersGrid.Rows[i].Cells["CustormTicket"].Value.ToString().ToLower() != positionId.ToLower()) continue;
            {
                // Each field is written only when it carries a value: status not None, login not
                // empty, kind not None, quantity not 0, price not 0.0. An update can therefore
                // change just one cell. Kind goes into the side column "Quantity", quantity into
                // "OrderType" and price into "Date".
                if (status != OrderEnums.OrderStatus.None)
                {
                    OrdersGrid.Rows[i].Cells["Notes"].Value = OrderEnums.ToText(status);
                }
                if (login != string.Empty)
                {
                    OrdersGrid.Rows[i].Cells["Login"].Value = login;
                }
                if (kind != OrderEnums.OrderCategory.None)
                {
                    OrdersGrid.Rows[i].Cells["Quantity"].Value = OrderEnums.ToText(kind);
                }
                if (quantity != 0)
                {
                    OrdersGrid.Rows[i].Cells["OrderType"].Value = quantity;
                }
                if (price != 0.0)
                {
                    OrdersGrid.Rows[i].Cells["Date"].Value = price;
                }
                this.LogOrderUpdate(positionId, status, login, date, kind, quantity, price, action, category, actionPrice);
                string statusText = OrderEnums.ToText(status);
                this.trader.WriteLog("Order status is " + statusText + " in order for " + login + " for symbol ");
                // Returning here skips RefreshRows, so an updated row is not re-priced or
                // recoloured until a later refresh.
                return;
            }
        }
        try
        {
            // The new row has an empty symbol and code and zeros in the price and profit columns
            // until the next full reload. The status text goes into "Notes" and ticket positionId
            // goes into "CustormTicket", so later updates can find the row.
            this.OrdersGrid.Rows.Add(new object[] { string.Empty, login, positionId, date, string.Empty, OrderEnums.ToText(kind), quantity, price, 0, 0, 0, 0, 0, 0, OrderEnums.ToText(status) });
            switch (kind)
            {
                case OrderEnums.OrderCategory.Buy:
                    this.trader.WriteLog(string.Concat(new object[] { "Ticket ", Convert.ToString(quantity), " Opened for ", login, " for symbol " }));
                    break;

                case OrderEnums.OrderCategory.Sell:
                    this.trader.WriteLog(string.Concat(new object[] { "Ticket ", Convert.ToString(quantity), " Closed for ", login, " for symbol " }));
                    break;
            }
        }
        catch (Exception)
        {
        }
        // Runs outside the try, so an exception from UpdatePrices or ColorizeRows reaches the
        // caller.
        RefreshRows();
    }

    private void LogOrderUpdate(string positionId, OrderEnums.OrderStatus status, string login, DateTime date, OrderEnums.OrderCategory kind, int quantity, double price, OrderRecord.RecordKind action, OrderRecord.RecordSide category, double actionPrice)
    {
    }

    public void OnSymbolChanged(string LorderId)
    {
    }
    private void OnCommandClick(object sender, EventArgs e)
    {
    }
    private void LogErrorMessage(string error, params object[] args)
    {

    }

    void IOrdersView.LogInfo(string message, object[] args)
    {
        // Shows the formatted message in a message box; string.Format throws FormatException when
        // the message refers to more arguments than are passed.
        ShowInfoMessage(message, args);
    }

    void IOrdersView.LogError(string errmessage, object[] args)
    {
        LogErrorMessage(errmessage, args);
    }

    private void ShowInfoMessage(string message, params object[] args)
    {
        MessageBox.Show(string.Format(message, args));
    }

    /// <summary>
    /// Opens the order entry form for the selected row as a Modify trade and places the resulting
    /// order unless the dialog is cancelled. When trader or statusMonitor is null, nothing happens.
    /// When the feed or the trader is disconnected, a warning is shown. Any failure, such as no
    /// selected row or a ticket that is not an integer, is swallowed.
    /// </summary>
    private void OnModifyClick(object sender, EventArgs e)
    {
        try
        {
            if ((this.trader != null) && (this.statusMonitor != null))
            {
                if (this.statusMonitor.IsFeedConnected && this.trader.IsConnected)
                {
                    string selectedRowSymbol = this.OrdersGrid.SelectedRows[0].Cells["symbol"].Value.ToString();
                    OrderEntryForm positionForm = new OrderEntryForm();
                    try
                    {
                        // The code in "last" is mapped back to the server symbol for the order
                        // itself, while the form's display symbol keeps the code. The max quantity
                        // comes from "OrderType", the price from the current-price column, and the
                        // side from an exact "Buy" match on "Quantity".
                        positionForm.BuildOrder().Symbol = CodeTranslator.MapFromCode(Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells["last"].Value));
                        positionForm.SetSymbol(Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells["last"].Value));
                        positionForm.SetMaxQuantity(Convert.ToDecimal(this.OrdersGrid.SelectedRows[0].Cells["OrderType"].Value));
                        positionForm.SetPrice(Convert.ToDecimal(this.OrdersGrid.SelectedRows[0].Cells["Pnico Margin ($)"].Value));
                        positionForm.SetIsBuy((Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells["Quantity"].Value) == "Buy") ? true : false);
                        positionForm.SetTicketId(Convert.ToInt32(this.OrdersGrid.SelectedRows[0].Cells["CustormTicket"].Value));

                        positionForm.SetTradeType(TradeType.Modify);
                        if (positionForm.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                        {
                            return;
                        }
                        ordersPresenter.PlaceOrder(positionForm.BuildOrder());
                    }
                    finally
                    {
                        // The form is disposed on every path out of the try, including Cancel and
                        // exceptions.
                        if (positionForm != null)
                        {
                            positionForm.Dispose();
                        }
                    }
                    return;
                }
                MessageBox.Show("Trading is not enabled, please enable it", "Trading", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        catch (Exception)
        {
        }
    }
    
    /// <summary>
    /// Same flow as OnModifyClick but marks the trade as Close.
    /// </summary>
    private void OnClosePositionClick(object sender, EventArgs e)
    {
        try
        {
            if ((this.trader != null) && (this.statusMonitor != null))
            {
                if (this.statusMonitor.IsFeedConnected && this.trader.IsConnected)
                {
                    string selectedRowSymbol = this.OrdersGrid.SelectedRows[0].Cells["symbol"].Value.ToString();
                    OrderEntryForm positionForm = new OrderEntryForm();
                    try
                    {
                        positionForm.BuildOrder().Symbol = CodeTranslator.MapFromCode(Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells["last"].Value));
                        positionForm.SetSymbol(Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells["last"].Value));
                        positionForm.SetMaxQuantity(Convert.ToDecimal(this.OrdersGrid.SelectedRows[0].Cells["OrderType"].Value));
                        positionForm.SetPrice(Convert.ToDecimal(this.OrdersGrid.SelectedRows[0].Cells["Pnico Margin ($)"].Value));
                        // Unlike Modify and double-click, the side is compared ignoring case, so
                        // "BUY" also counts as a buy.
                        positionForm.SetIsBuy((Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells["Quantity"].Value).ToLower() == "buy") ? true : false);
                        positionForm.SetTicketId(Convert.ToInt32(this.OrdersGrid.SelectedRows[0].Cells["CustormTicket"].Value));
                        positionForm.SetTradeType(TradeType.Close);
                        if (positionForm.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                        {
                            return;
                        }
                        
                        ordersPresenter.PlaceOrder(positionForm.BuildOrder());
                    }
                    finally
                    {
                        if (positionForm != null)
                        {
                            positionForm.Dispose();
                        }
                    }
                    return;
                }
                MessageBox.Show("Trading is not enabled, please enable it", "Trading", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        catch (Exception)
        {
        }
    }

    private void OnHideButtonClick(object sender, EventArgs e)
    {
    }
    private void OnReviewButtonClick(object sender, EventArgs e)
    {
    }
    private void OnCloseAllButtonClick(object sender, EventArgs e)
    {
    }
    private void OnResetButtonClick(object sender, EventArgs e)
    {
    }
    private void OnActionButtonClick(object sender, EventArgs e)
    {
    }
    private void OnGridCellContentClick(object sender, DataGridViewCellEventArgs e)
    {
    }
    private void OnGridRowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
    {
    }
    /// <summary>
    /// Remembers the selected row index so that LoadOrders can re-select it after a reload.
    /// </summary>
    private void OnGridCellClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if (OrdersGrid.SelectedRows.Count > 0)
            {
                lastSelectedRow = OrdersGrid.SelectedRows[0].Index;
            }
        }
        catch (Exception)
        {
        }
    }
    private void OnGridCellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
    }

    /// <summary>
    /// Same flow as OnModifyClick, except that the order's Symbol is not preset from the mapped
    /// code before the form is shown.
    /// </summary>
    private void OnGridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if ((this.trader != null) && (this.statusMonitor != null))
            {
                if (this.statusMonitor.IsFeedConnected && this.trader.IsConnected)
                {
                    string selectedRowSymbol = this.OrdersGrid.SelectedRows[0].Cells["symbol"].Value.ToString();
                    OrderEntryForm positionForm = new OrderEntryForm();
                    try
                    {
                        positionForm.SetSymbol(Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells["last"].Value));
                        positionForm.SetMaxQuantity(Convert.ToDecimal(this.OrdersGrid.SelectedRows[0].Cells["OrderType"].Value));
                        positionForm.SetPrice(Convert.ToDecimal(this.OrdersGrid.SelectedRows[0].Cells["Pnico Margin ($)"].Value));
                        positionForm.SetIsBuy((Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells["Quantity"].Value) == "Buy") ? true : false);
                        positionForm.SetTicketId(Convert.ToInt32(this.OrdersGrid.SelectedRows[0].Cells["CustormTicket"].Value));
                        positionForm.SetTradeType(TradeType.Modify);
                        if (positionForm.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                        {
                            return;
                        }
                        ordersPresenter.PlaceOrder(positionForm.BuildOrder());
                    }
                    finally
                    {
                        if (positionForm != null)
                        {
                            positionForm.Dispose();
                        }
                    }
                    return;
                }
                MessageBox.Show("Trading is not enabled, please enable it", "Trading", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// After confirmation, places a Close order with TP set from the row's take-profit column
    /// ("Position") and SL set to 0. Failures are swallowed.
    /// </summary>
    private void OnTakeProfitClick(object sender, EventArgs e)
    {
        try
        {
            if ((this.trader != null) && (this.statusMonitor != null))
            {
                if (this.statusMonitor.IsFeedConnected && this.trader.IsConnected)
                {
                    if (MessageBox.Show("Are you sure you want to \"Take Profit\"", "Confirm Pending Action", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
                    {
                        string selectedRowSymbol = this.OrdersGrid.SelectedRows[0].Cells["symbol"].Value.ToString();
                        OrderInfo orderData = new OrderInfo();
                        orderData.Symbol = CodeTranslator.MapFromCode(Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells["last"].Value));
                        // The grid stores quantity as a double; Convert.ToInt32 rounds half to
                        // even, so 2.5 becomes 2 and 3.5 becomes 4.
                        orderData.Quantity = Convert.ToInt32(this.OrdersGrid.SelectedRows[0].Cells["OrderType"].Value);
                        orderData.Price = Convert.ToDecimal(this.OrdersGrid.SelectedRows[0].Cells["Pnico Margin ($)"].Value);
                        // The order side is the reverse of the position: a buy position sends Bid
                        // and anything else sends Asked.
                        orderData.OrderType = (Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells["Quantity"].Value).ToLower() == "buy") ? BuySell.Bid : BuySell.Asked;
                        orderData.TicketId = Convert.ToInt32(this.OrdersGrid.SelectedRows[0].Cells["CustormTicket"].Value);
                        orderData.OrderTypeReal = TradeType.Close;
                        orderData.AcceptedAd = DateTime.Now;
                        orderData.TP = Convert.ToDecimal(this.OrdersGrid.SelectedRows[0].Cells["Position"].Value);
                        orderData.SL = 0M;
                        this.ordersPresenter.PlaceOrder(orderData);
                    }
                    return;
                }
                MessageBox.Show("Trading is not enabled, please enable it", "Trading", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Mirror of OnTakeProfitClick: SL comes from the stop-loss column ("Order") and TP is 0. The
    /// same reversed side and quantity rounding apply.
    /// </summary>
    private void OnStopLossClick(object sender, EventArgs e)
    {
        try
        {
            if ((this.trader != null) && (this.statusMonitor != null))
            {
                if (this.statusMonitor.IsFeedConnected && this.trader.IsConnected)
                {
                    if (MessageBox.Show("Are you sure you want to \"Stop Loss\"", "Confirm Pending Action", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.OK)
                    {
                        string selectedRowSymbol = this.OrdersGrid.SelectedRows[0].Cells["symbol"].Value.ToString();
                        OrderInfo orderData = new OrderInfo();
                        orderData.Symbol = CodeTranslator.MapFromCode(Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells["last"].Value));
                        orderData.Quantity = Convert.ToInt32(this.OrdersGrid.SelectedRows[0].Cells["OrderType"].Value);
                        orderData.Price = Convert.ToDecimal(this.OrdersGrid.SelectedRows[0].Cells["Pnico Margin ($)"].Value);
                        orderData.OrderType = (Convert.ToString(this.OrdersGrid.SelectedRows[0].Cells["Quantity"].Value).ToLower() == "buy") ? BuySell.Bid : BuySell.Asked;
                        orderData.TicketId = Convert.ToInt32(this.OrdersGrid.SelectedRows[0].Cells["CustormTicket"].Value);
                        orderData.OrderTypeReal = TradeType.Close;
                        orderData.SL = Convert.ToDecimal(this.OrdersGrid.SelectedRows[0].Cells["Order"].Value);
                        orderData.TP = 0M;
                        orderData.AcceptedAd = DateTime.Now;
                        this.ordersPresenter.PlaceOrder(orderData);
                    }
                    return;
                }
                MessageBox.Show("Trading is not enabled, please enable it", "Trading", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        catch (Exception)
        {
        }
    }

    public sealed partial class OrderRecord
    {
        public string Symbol;
        public OrdersView.OrderRecord.RecordSide Category;
        public double Amount;
        public RecordKind Action;
        public string Reference;
        public string Label;
        public int Quantity;
        public OrderEnums.OrderCategory Kind;
        public string Account;
        public string Comment;
        public DateTime OpenedAt;
        public DateTime ClosedAt;
        public OrderEnums.OrderStatus Status;
    }

    public sealed partial class OrderEnums
    {
    }

    /// <summary>
    /// Lets RefreshGrid queue itself onto the UI thread through Invoke.
    /// </summary>
    private delegate void RefreshDelegate();
}
