using M4;

partial class OrdersView3
{
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region コンポーネント デザイナーで生成されたコード

    /// <summary> 
    /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
    /// コード エディターで変更しないでください。
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
        this.mainPanel = new Nevron.UI.WinForm.Controls.NUIPanel();
        this.headerGrouper = new Nevron.UI.WinForm.Controls.NGrouper();
        this.ordersGrid = new DoubleBufferedGrid();
        this.modifyCancelButton = new Nevron.UI.WinForm.Controls.NButton();
        this.deleteCancelButton = new Nevron.UI.WinForm.Controls.NButton();
        this.orderHistoryButton = new Nevron.UI.WinForm.Controls.NButton();
        this.confirmSendButton = new Nevron.UI.WinForm.Controls.NButton();
        this.rowContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.cancelOrderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.viewOrderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.historyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.gridContextMenu = new Nevron.UI.WinForm.Controls.NContextMenu();
        this.contextMenuCommand = new Nevron.UI.WinForm.Controls.NCommand();
        this.refreshTimer = new System.Windows.Forms.Timer(this.components);
        this.txtOrderRef = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.txtOrderIds = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.txtOrderNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.txtOrderDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.txtCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.txtBuySell = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.txtQuantity = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.txtPrice = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.txtOrderType = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.txtValidity = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.txtAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.txtTradeType = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.mainPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.headerGrouper)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.ordersGrid)).BeginInit();
        this.rowContextMenuStrip.SuspendLayout();
        this.SuspendLayout();
        // 
        // mainPanel
        // 
        this.mainPanel.Controls.Add(this.headerGrouper);
        this.mainPanel.Controls.Add(this.ordersGrid);
        this.mainPanel.Controls.Add(this.modifyCancelButton);
        this.mainPanel.Controls.Add(this.deleteCancelButton);
        this.mainPanel.Controls.Add(this.orderHistoryButton);
        this.mainPanel.Controls.Add(this.confirmSendButton);
        this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.mainPanel.FillInfo.FillStyle = Nevron.UI.WinForm.Controls.FillStyle.HorizontalGradient;
        this.mainPanel.Location = new System.Drawing.Point(0, 0);
        this.mainPanel.Name = "panel1";
        this.mainPanel.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
        this.mainPanel.Size = new System.Drawing.Size(1157, 392);
        this.mainPanel.TabIndex = 2;
        this.mainPanel.Text = "nuiPanel1";
        // 
        // headerGrouper
        // 
        this.headerGrouper.FooterItem.ContentAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.headerGrouper.FooterItem.Text = "";
        this.headerGrouper.HeaderItem.Text = "nGrouper1";
        this.headerGrouper.Location = new System.Drawing.Point(514, 80);
        this.headerGrouper.Name = "nGroupBox1";
        this.headerGrouper.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
        this.headerGrouper.Size = new System.Drawing.Size(615, 46);
        this.headerGrouper.TabIndex = 63;
        this.headerGrouper.Text = "nGrouper1";
        this.headerGrouper.Visible = false;
        // 
        // ordersGrid
        // 
        this.ordersGrid.AllowUserToAddRows = false;
        this.ordersGrid.AllowUserToDeleteRows = false;
        this.ordersGrid.AllowUserToResizeColumns = false;
        this.ordersGrid.AllowUserToResizeRows = false;
        this.ordersGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this.ordersGrid.BackgroundColor = System.Drawing.Color.White;
        this.ordersGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
        dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.ordersGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
        this.ordersGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.txtOrderRef,
        this.txtOrderIds,
        this.txtOrderNo,
        this.txtOrderDate,
        this.txtCode,
        this.txtBuySell,
        this.txtQuantity,
        this.txtPrice,
        this.txtOrderType,
        this.txtValidity,
        this.txtAmount,
        this.txtTradeType});
        dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
        dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.ButtonShadow;
        dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        this.ordersGrid.DefaultCellStyle = dataGridViewCellStyle2;
        this.ordersGrid.Dock = System.Windows.Forms.DockStyle.Fill;
        this.ordersGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
        this.ordersGrid.EnableHeadersVisualStyles = false;
        this.ordersGrid.GridColor = System.Drawing.SystemColors.ControlDarkDark;
        this.ordersGrid.Location = new System.Drawing.Point(0, 0);
        this.ordersGrid.MultiSelect = false;
        this.ordersGrid.Name = "dgvOrdersBlotter";
        this.ordersGrid.ReadOnly = true;
        dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
        dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
        dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.ButtonShadow;
        dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.ordersGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        this.ordersGrid.RowHeadersVisible = false;
        this.ordersGrid.RowHeadersWidth = 4;
        this.ordersGrid.RowTemplate.Height = 23;
        this.ordersGrid.RowTemplate.ReadOnly = true;
        this.ordersGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.ordersGrid.Size = new System.Drawing.Size(1155, 390);
        this.ordersGrid.TabIndex = 30;
        this.ordersGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ordersGrid_CellClick);
        this.ordersGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ordersGrid_MouseUp);
        // 
        // modifyCancelButton
        // 
        this.modifyCancelButton.Location = new System.Drawing.Point(-1, 112);
        this.modifyCancelButton.Name = "btnModifyCancelToDistributor";
        this.modifyCancelButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
        this.modifyCancelButton.Size = new System.Drawing.Size(80, 25);
        this.modifyCancelButton.TabIndex = 65;
        this.modifyCancelButton.Text = "訂正取消(&G)";
        this.modifyCancelButton.UseVisualStyleBackColor = false;
        this.modifyCancelButton.Visible = false;
        this.modifyCancelButton.Click += new System.EventHandler(this.modifyCancelButton_Click);
        // 
        // deleteCancelButton
        // 
        this.deleteCancelButton.Location = new System.Drawing.Point(115, 139);
        this.deleteCancelButton.Name = "btnDeleteCancelToDistributor";
        this.deleteCancelButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
        this.deleteCancelButton.Size = new System.Drawing.Size(80, 25);
        this.deleteCancelButton.TabIndex = 66;
        this.deleteCancelButton.Text = "取消(&H)";
        this.deleteCancelButton.UseVisualStyleBackColor = false;
        this.deleteCancelButton.Visible = false;
        this.deleteCancelButton.Click += new System.EventHandler(this.deleteCancelButton_Click);
        // 
        // orderHistoryButton
        // 
        this.orderHistoryButton.Location = new System.Drawing.Point(345, 149);
        this.orderHistoryButton.Name = "btnOrderHistory";
        this.orderHistoryButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
        this.orderHistoryButton.Size = new System.Drawing.Size(80, 25);
        this.orderHistoryButton.TabIndex = 69;
        this.orderHistoryButton.Text = "注文履歴";
        this.orderHistoryButton.UseVisualStyleBackColor = false;
        this.orderHistoryButton.Visible = false;
        this.orderHistoryButton.Click += new System.EventHandler(this.orderHistoryButton_Click);
        // 
        // confirmSendButton
        // 
        this.confirmSendButton.Location = new System.Drawing.Point(235, 139);
        this.confirmSendButton.Name = "btnConfirmSendToEx";
        this.confirmSendButton.Palette.Scheme = Nevron.UI.WinForm.Controls.ColorScheme.Blue;
        this.confirmSendButton.Size = new System.Drawing.Size(80, 25);
        this.confirmSendButton.TabIndex = 67;
        this.confirmSendButton.Text = "送信待ち(&J)";
        this.confirmSendButton.UseVisualStyleBackColor = false;
        this.confirmSendButton.Visible = false;
        this.confirmSendButton.Click += new System.EventHandler(this.confirmSendButton_Click);
        // 
        // rowContextMenuStrip
        // 
        this.rowContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.cancelOrderMenuItem,
        this.viewOrderMenuItem,
        this.deleteMenuItem,
        this.historyMenuItem});
        this.rowContextMenuStrip.Name = "contextMenuStrip2";
        this.rowContextMenuStrip.Size = new System.Drawing.Size(160, 92);
        // 
        // cancelOrderMenuItem
        // 
        this.cancelOrderMenuItem.Name = "cmAddNewTicket";
        this.cancelOrderMenuItem.Size = new System.Drawing.Size(159, 22);
        this.cancelOrderMenuItem.Text = "cmAddNewTicket";
        this.cancelOrderMenuItem.Click += new System.EventHandler(this.cancelOrderMenuItem_Click);
        // 
        // viewOrderMenuItem
        // 
        this.viewOrderMenuItem.Name = "meCopyNewTicket";
        this.viewOrderMenuItem.Size = new System.Drawing.Size(159, 22);
        this.viewOrderMenuItem.Text = "meCopyNewTicket";
        this.viewOrderMenuItem.Click += new System.EventHandler(this.viewOrderMenuItem_Click);
        // 
        // deleteMenuItem
        // 
        this.deleteMenuItem.Name = "miDeleteTicket";
        this.deleteMenuItem.Size = new System.Drawing.Size(159, 22);
        this.deleteMenuItem.Text = "miDeleteTicket";
        this.deleteMenuItem.Click += new System.EventHandler(this.deleteMenuItem_Click);
        // 
        // historyMenuItem
        // 
        this.historyMenuItem.Name = "miOrderHistory";
        this.historyMenuItem.Size = new System.Drawing.Size(159, 22);
        this.historyMenuItem.Text = "miOrderHistory";
        this.historyMenuItem.Click += new System.EventHandler(this.historyMenuItem_Click);
        // 
        // gridContextMenu
        // 
        this.gridContextMenu.Commands.AddRange(new Nevron.UI.WinForm.Controls.NCommand[] {
        this.contextMenuCommand});
        this.gridContextMenu.MenuOptions.ColumnOnLeft = false;
        // 
        // contextMenuCommand
        // 
        this.contextMenuCommand.Properties.Text = "&Quote";
        // 
        // refreshTimer
        // 
        this.refreshTimer.Interval = 5000;
        this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
        // 
        // txtOrderRef
        // 
        dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.txtOrderRef.DefaultCellStyle = dataGridViewCellStyle4;
        this.txtOrderRef.HeaderText = "発注番号";
        this.txtOrderRef.Name = "OrderIds";
        this.txtOrderRef.ReadOnly = true;
        // 
        // txtOrderIds
        // 
        this.txtOrderIds.HeaderText = "注文IDS";
        this.txtOrderIds.Name = "注文IDS";
        this.txtOrderIds.ReadOnly = true;
        this.txtOrderIds.Visible = false;
        // 
        // txtOrderNo
        // 
        this.txtOrderNo.HeaderText = "注文No";
        this.txtOrderNo.Name = "注文No";
        this.txtOrderNo.ReadOnly = true;
        this.txtOrderNo.Visible = false;
        // 
        // txtOrderDate
        // 
        dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.txtOrderDate.DefaultCellStyle = dataGridViewCellStyle5;
        this.txtOrderDate.HeaderText = "注文日時";
        this.txtOrderDate.Name = "OrderDate";
        this.txtOrderDate.ReadOnly = true;
        // 
        // txtCode
        // 
        dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.txtCode.DefaultCellStyle = dataGridViewCellStyle6;
        this.txtCode.HeaderText = "顧客コード";
        this.txtCode.Name = "Code";
        this.txtCode.ReadOnly = true;
        this.txtCode.Resizable = System.Windows.Forms.DataGridViewTriState.True;
        // 
        // txtBuySell
        // 
        dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.txtBuySell.DefaultCellStyle = dataGridViewCellStyle7;
        this.txtBuySell.HeaderText = "売買区分";
        this.txtBuySell.Name = "Direction";
        this.txtBuySell.ReadOnly = true;
        // 
        // txtQuantity
        // 
        dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.txtQuantity.DefaultCellStyle = dataGridViewCellStyle8;
        this.txtQuantity.HeaderText = "数量";
        this.txtQuantity.Name = "Quantity";
        this.txtQuantity.ReadOnly = true;
        // 
        // txtPrice
        // 
        dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.txtPrice.DefaultCellStyle = dataGridViewCellStyle9;
        this.txtPrice.HeaderText = "指値価格";
        this.txtPrice.Name = "Price";
        this.txtPrice.ReadOnly = true;
        // 
        // txtOrderType
        // 
        dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.txtOrderType.DefaultCellStyle = dataGridViewCellStyle10;
        this.txtOrderType.HeaderText = "注文タイプ";
        this.txtOrderType.Name = "OrderType";
        this.txtOrderType.ReadOnly = true;
        // 
        // txtValidity
        // 
        dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.txtValidity.DefaultCellStyle = dataGridViewCellStyle11;
        this.txtValidity.HeaderText = "価格区分/ﾊﾞﾘｭﾃｨ/ｶｳﾝﾀｰﾊﾞﾘｭﾃｨ";
        this.txtValidity.Name = "Validity";
        this.txtValidity.ReadOnly = true;
        // 
        // txtAmount
        // 
        dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.txtAmount.DefaultCellStyle = dataGridViewCellStyle12;
        this.txtAmount.HeaderText = "金額";
        this.txtAmount.Name = "Amount";
        this.txtAmount.ReadOnly = true;
        // 
        // txtTradeType
        // 
        dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        this.txtTradeType.DefaultCellStyle = dataGridViewCellStyle13;
        this.txtTradeType.HeaderText = "Trade Type";
        this.txtTradeType.Name = "clsTradeType";
        this.txtTradeType.ReadOnly = true;
        this.txtTradeType.Visible = false;
        // 
        // OrdersView3
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.mainPanel);
        this.Name = "UC_Trade";
        this.Size = new System.Drawing.Size(1157, 392);
        this.Resize += new System.EventHandler(this.OrdersView3_Resize);
        this.mainPanel.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.headerGrouper)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.ordersGrid)).EndInit();
        this.rowContextMenuStrip.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    #endregion
    internal Nevron.UI.WinForm.Controls.NUIPanel mainPanel;
    internal Nevron.UI.WinForm.Controls.NGrouper headerGrouper;
    internal System.Windows.Forms.ContextMenuStrip rowContextMenuStrip;
    internal System.Windows.Forms.ToolStripMenuItem cancelOrderMenuItem;
    internal System.Windows.Forms.ToolStripMenuItem viewOrderMenuItem;
    internal Nevron.UI.WinForm.Controls.NContextMenu gridContextMenu;
    internal Nevron.UI.WinForm.Controls.NCommand contextMenuCommand;
    internal System.Windows.Forms.Timer refreshTimer;
    internal DoubleBufferedGrid ordersGrid;
    private System.Windows.Forms.ToolStripMenuItem deleteMenuItem;
    private System.Windows.Forms.ToolStripMenuItem historyMenuItem;
    internal Nevron.UI.WinForm.Controls.NButton confirmSendButton;
    internal Nevron.UI.WinForm.Controls.NButton deleteCancelButton;
    internal Nevron.UI.WinForm.Controls.NButton modifyCancelButton;
    internal Nevron.UI.WinForm.Controls.NButton orderHistoryButton;
    private System.Windows.Forms.DataGridViewTextBoxColumn txtOrderRef;
    private System.Windows.Forms.DataGridViewTextBoxColumn txtOrderIds;
    private System.Windows.Forms.DataGridViewTextBoxColumn txtOrderNo;
    private System.Windows.Forms.DataGridViewTextBoxColumn txtOrderDate;
    private System.Windows.Forms.DataGridViewTextBoxColumn txtCode;
    private System.Windows.Forms.DataGridViewTextBoxColumn txtBuySell;
    private System.Windows.Forms.DataGridViewTextBoxColumn txtQuantity;
    private System.Windows.Forms.DataGridViewTextBoxColumn txtPrice;
    private System.Windows.Forms.DataGridViewTextBoxColumn txtOrderType;
    private System.Windows.Forms.DataGridViewTextBoxColumn txtValidity;
    private System.Windows.Forms.DataGridViewTextBoxColumn txtAmount;
    private System.Windows.Forms.DataGridViewTextBoxColumn txtTradeType;
}
