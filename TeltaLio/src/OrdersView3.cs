/*
 * Shows a trader's orders in a read-only grid filled from an HTTP query, and keeps the rows in
 * step as orders change. The constructor builds the designer controls, creates the presenter, and
 * then calls RequestOrders. RequestOrders turns a pipe-delimited text response into one row per
 * order, followed by a total row. UpdateOrder either edits the row whose order id matches or
 * appends a new row. After appending, it runs RefreshCalculations, which refreshes prices,
 * recomputes the profit cells and refreshes the session status text. Grid clicks record the
 * selected and right-clicked row indices, which later reloads and the cancel menu item reuse.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using M4;
using M4.modulusfe.platform;
using MOMS.Comm.Common;
using MOMS.OMS.Presenters;
using MOMS.SampleClient.Views;

public sealed partial class OrdersView3 : UserControl, IOrdersView
{
    private readonly OrdersPresenter _ordersPresenter;
    // Keep track of the threading context
    private readonly AsyncOperation _asyncOperation;
    private readonly TradingSession _session;
    private readonly StatusMonitor _statusMonitor;
    readonly Service webService = new Service();
    /// <summary>
    /// Used to parse dates and numbers from the query responses and the price lookup, so that "1.5"
    /// parses the same way whatever the user's culture is.
    /// </summary>
    readonly CultureInfo enUS = new CultureInfo("en-US");
    #region Globals
    /// <summary>
    /// Index of the last row the user clicked. RequestOrders selects it again after a reload if it
    /// is still in range. Because it is an index and not an order id, it can point at a different
    /// order once rows change.
    /// </summary>
    int selectedRowNumber = 0;
    /// <summary>
    /// Set only when a right-click lands on a cell. A right-click elsewhere leaves the previous
    /// value in place, and the cancel menu item then acts on that earlier row.
    /// </summary>
    int contextRowNumber;
    readonly Random rnd = new Random();
    /// <summary>
    /// Holds the first line of the last orders response. Rows are parsed only when this line is
    /// exactly "OK".
    /// </summary>
    String _Status;
    Double minQty;
    String idType;
    #endregion

    /// <summary>
    /// Any style other than "blue", "purple" or "black", including null, falls to the default
    /// branch, because a switch matches the labelled cases before default whatever order they
    /// appear in. Only "black" also sets the cell ForeColor. Whichever branch runs, it overrides
    /// the dark palette that the constructor sets.
    /// </summary>
    public void ApplyTheme(string style)
    {
        switch (style)
        {
            default:
                ordersGrid.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.SystemColors.ButtonFace;
                ordersGrid.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(107, 104, 97);
                ordersGrid.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
                break;
            case "blue":
                ordersGrid.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(208, 233, 251);
                ordersGrid.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(241, 249, 254);
                ordersGrid.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                break;
            case "purple":
                ordersGrid.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(223, 223, 233);
                ordersGrid.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(233, 233, 243);
                ordersGrid.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                break;
            case "black":
                ordersGrid.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(240, 240, 240);
                ordersGrid.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(158, 158, 158);
                ordersGrid.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
                ordersGrid.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                break;
        }
    }
    public OrdersView3(TradingSession session, StatusMonitor statusMonitor)
    {
        InitializeComponent();
        _ordersPresenter = new OrdersPresenter(this);
        _asyncOperation = AsyncOperationManager.CreateOperation(null);
        _session = session;
        _statusMonitor = statusMonitor;
        // The first load runs here with empty range bounds, before the column and colour setup
        // below, so the query is sent while the designer's default styles are still active.
        RequestOrders(string.Empty, string.Empty);
        ordersGrid.AllowUserToResizeColumns = true;
        // Turning sorting off keeps rows in the order they were added. The total row therefore
        // stays last, and selectedRowNumber keeps referring to the same position.
        foreach (DataGridViewColumn col in ordersGrid.Columns)
        {
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
        }
        ordersGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.Black;
        ordersGrid.ColumnHeadersDefaultCellStyle.ForeColor = ColorTranslator.FromHtml("#FF9602");
        ordersGrid.DefaultCellStyle.BackColor = Color.Black;
        ordersGrid.DefaultCellStyle.ForeColor = Color.White;
        ordersGrid.BackgroundColor = Color.Black;
        ordersGrid.DefaultCellStyle.SelectionBackColor = ColorTranslator.FromHtml("#FF9602");
        ordersGrid.DefaultCellStyle.SelectionForeColor = Color.White;
        ordersGrid.ColumnHeadersDefaultCellStyle.Alignment =
            DataGridViewContentAlignment.MiddleLeft;
    }

    #region Private Methods
    /// <summary>
    /// Toggles every direct child of mainPanel except controls named "btnNewOrder" or "btnImport".
    /// None of the panel's children set in the designer carry those names, so all of them are
    /// toggled.
    /// </summary>
    private void enableControls(bool enable)
    {
        foreach (Control control in mainPanel.Controls) {
            if (control.Name != "btnNewOrder"
             && control.Name != "btnImport") {
                control.Enabled = enable;
             }
        }
        // Pumps pending window messages so the new enabled state paints at once. This also lets
        // other queued UI events run before the caller continues.
        Application.DoEvents();
    }
    private void ordersGrid_MouseUp(object sender, MouseEventArgs e)
    {
        // Reacts only to right-button releases, and only when the grid has at least one row.
        // Otherwise the menu texts keep their earlier values.
        if (e.Button == MouseButtons.Right && ordersGrid.RowCount > 0)
        {
            DataGridView.HitTestInfo hitTestInfo;
            string StockCode;
            hitTestInfo = ordersGrid.HitTest(e.X, e.Y);
            if (hitTestInfo.Type == DataGridViewHitTestType.Cell)
            {
                StockCode = ordersGrid.Rows[hitTestInfo.RowIndex].Cells["Code"].Value.ToString();
                contextRowNumber = hitTestInfo.RowIndex;
            }
            else
            {
                // When the click misses a cell and nothing is selected, the menu texts are left
                // unchanged.
                if (ordersGrid.SelectedRows.Count == 0) return;
                StockCode = ordersGrid.SelectedRows[0].Cells["Code"].Value.ToString();
            }
            viewOrderMenuItem.Enabled = true;
            // The menu text shows the value of the column named "Code" (the client code column),
            // not a separate stock field.
            viewOrderMenuItem.Text = "View order: " + StockCode;
            cancelOrderMenuItem.Text = "Cancel order: " + StockCode;
        }
    }

    private void cancelOrderMenuItem_Click(object sender, EventArgs e)
    {
        // Guards against a stale index: a reload with fewer rows can leave contextRowNumber past
        // the end.
        if (contextRowNumber >= ordersGrid.Rows.Count) return;
        // MultiSelect is off, so selecting this row makes it SelectedRows[0] for the reads below.
        ordersGrid.Rows[contextRowNumber].Selected = true;
        if (!cancelOrderMenuItem.Enabled) return;
        // "OrderIds" is the name of the first, visible column (header 発注番号), which RequestOrders
        // fills with fields[0]. This is the same key that UpdateOrder matches on.
        string OrderId = ordersGrid.SelectedRows[0].Cells["OrderIds"].Value.ToString();
        string ClientCode = Convert.ToString(ordersGrid.SelectedRows[0].Cells["Code"].Value);
        if (System.Windows.Forms.MessageBox.Show("Cancel order " + OrderId + " for " + ClientCode + " ?",
           "Confirmation",
           MessageBoxButtons.OKCancel,
           MessageBoxIcon.Question) != DialogResult.OK) { return; }
        // Only the status and client code carry real values. Zero quantity, zero price and the
        // None kinds are neutral markers, so UpdateOrder leaves those cells unchanged.
        // DateTime.MinValue is replaced with the current time.
        UpdateOrder(OrderId, OrdersView.OrderEnums.OrderStatus.CancelRequested,
                   ClientCode, DateTime.MinValue, OrdersView.OrderEnums.OrderCategory.None,
                   0, 0.00, OrdersView.OrderRecord.RecordKind.None,
                   OrdersView.OrderRecord.RecordSide.None, 0);
    }

    private void viewOrderMenuItem_Click(object sender, EventArgs e)
    {
    }

    private void OrdersView3_Resize(object sender, EventArgs e)
    {
        try
        {
            // Stretches the grouper so its right edge sits 9 pixels inside the control. For
            // example, with Width 1157 and Left 514 the new width is 1157 - 9 - 514 = 634. Any
            // exception from the resize is ignored.
            headerGrouper.Width = this.Width - 9 - headerGrouper.Left;
        }
        catch (Exception)
        {
        }
    }
    #endregion

    #region IOrdersView
    public void ClearView()
    {
    }
    public void RequestOrders(string from, string to)
    {
        try
        {
            string response;
            try
            {
                // The trader id and the from/to bounds are formatted into
                // Helpers.TradesQueryFormat. The constructor passes empty strings for both bounds.
                string url = string.Format(Helpers.TradesQueryFormat, AppConfig.ApiUrl, _session.TraderId, from, to);
                response = new HttpDataClient().FetchText(url);
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("The orders could not be loaded.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Empty lines are dropped. If the response is empty, lines[0] throws on the next line,
            // and the outer catch silently leaves the grid unchanged.
            string[] lines = response.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            _Status = lines[0];
            if (_Status == "OK")
            {
                if (lines.Length > 2)
                {
                    ordersGrid.Rows.Clear();
                    double total = 0d;
                    // Each line needs at least 13 pipe fields. fields[3] is never read. A short
                    // line or a bad number throws, which abandons the rest of the load midway:
                    // earlier rows stay in the grid and no total row is added.
                    for (int counter = 2; counter < lines.Length; counter++)
                    {
                        string[] fields = lines[counter].Split('|');
                        string orderId = fields[0];
                        string statusText = fields[1];
                        string validity = fields[2];
                        DateTime orderDate = DateTime.Parse(fields[4], enUS);
                        string code = CodeTranslator.MapToCode(fields[5]);
                        string direction = OrdersView.OrderEnums.ToText((BuySell)int.Parse(fields[6]));
                        double quantity = double.Parse(fields[7], enUS);
                        double price = double.Parse(fields[8], enUS);
                        double validityValue = double.Parse(fields[9], enUS);
                        double amount = double.Parse(fields[10], enUS);
                        double tradeType = double.Parse(fields[11], enUS);
                        double orderType = double.Parse(fields[12], enUS);
                        total += amount;
                        // Values are placed by column position. The status text lands in the
                        // hidden 注文IDS column, which is why the other methods read status from
                        // that column. The validity field lands in the hidden 注文No column.
                        ordersGrid.Rows.Add(orderId, statusText, validity, orderDate, code, direction, quantity, price, orderType, validityValue, amount, tradeType);
                    }
                    // Appends a total row that holds only the summed amounts, in the Amount
                    // column. For example, rows with amounts 100 and 250 produce a total row
                    // showing 350.
                    ordersGrid.Rows.Add(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, total, string.Empty);
                    enableControls(true);
                }
                else if (ordersGrid.Rows.Count > 0)
                {
                    // An OK response with two or fewer lines means no orders, so the grid is
                    // emptied.
                    ordersGrid.Rows.Clear();
                }
                if (selectedRowNumber >= 0 && selectedRowNumber < ordersGrid.Rows.Count)
                {
                    ordersGrid.Rows[selectedRowNumber].Selected = true;
                }
            }
        }
        catch (Exception)
        {
        }
    }
    private void RefreshCalculations()
    {
        // The order matters. UpdateCalculatedColumns reads the CurrentPrice cells that
        // RefreshPrices writes first.
        RefreshPrices();
        UpdateCalculatedColumns();
        RefreshAccountSummary();
    }
    /// <summary>
    /// For each order not Cancelled, Rejected or Expired, this computes profit from the current
    /// price against the order price. It writes the absolute amount, times quantity, to clsTotalPNL
    /// and the percentage to clsTotalPNLPer. Both cells are green when positive, red when negative
    /// and dark blue when zero.
    /// </summary>
    private void UpdateCalculatedColumns() {
        foreach (DataGridViewRow row in ordersGrid.Rows) {
            OrdersView.OrderEnums.OrderStatus _status = OrdersView.OrderEnums.ParseStatus(Convert.ToString(row.Cells["注文IDS"].Value));
            if (_status == OrdersView.OrderEnums.OrderStatus.Cancelled || _status == OrdersView.OrderEnums.OrderStatus.Rejected || _status == OrdersView.OrderEnums.OrderStatus.Expired) { continue; }
            double perDiff = 0d;
            double diff = 0d;
            double currentPrice = ValueConverter.ToDouble(row.Cells["CurrentPrice"].Value);
            double basePrice = ValueConverter.ToDouble(row.Cells["Price"].Value);
            int quantity = (int)Math.Round(ValueConverter.ToNumber(row.Cells["Quantity"].Value));
            if (row.Cells["Direction"].Value.ToString() == "Buy")
            {
                if (currentPrice != 0d & basePrice != 0d)
                {
                    diff = currentPrice - basePrice;
                    // Example for a Buy: price 100, current 105 and quantity 10 give diff 5 and
                    // perDiff round(0.05, 4) * 100 = 5. The cells then show 50 and "5%".
                    perDiff = Math.Round(currentPrice / basePrice - 1d, 4) * 100d;
                }
            }
            else if (row.Cells["Direction"].Value.ToString() == "Sell")
            {
                // If either price is zero, diff and perDiff stay 0, so the row is shown as flat
                // instead of dividing by zero.
                if (currentPrice != 0d & basePrice != 0d)
                {
                    diff = basePrice - currentPrice;
                    // Example for a Sell: price 100 and current 80 give diff 20 and perDiff
                    // round(1.25 - 1, 4) * 100 = 25. The ratio is inverted compared with Buy.
                    perDiff = Math.Round(basePrice / currentPrice - 1d, 4) * 100d;
                }
            }
            else
            {
                diff = 0d;
                perDiff = 0d;
            }

            if(diff>0){
                row.Cells["clsTotalPNL"].Style.ForeColor = Color.Green; 
                row.Cells["clsTotalPNLPer"].Style.ForeColor = Color.Green;   
            }else if (diff < 0){
                row.Cells["clsTotalPNL"].Style.ForeColor = Color.Red;
                row.Cells["clsTotalPNLPer"].Style.ForeColor = Color.Red;
            }else{
                row.Cells["clsTotalPNL"].Style.ForeColor = Color.DarkBlue;
                row.Cells["clsTotalPNLPer"].Style.ForeColor = Color.DarkBlue;
            }
            row.Cells["clsTotalPNL"].Value = ValueConverter.ToDouble(diff * quantity);
            // The percentage text is formatted with the current culture, not with enUS.
            row.Cells["clsTotalPNLPer"].Value = Convert.ToString(Math.Round(perDiff, 2)) + "%";
        }
    }
    private void RefreshAccountSummary()
    {
        try
        {
            string url = string.Format(Helpers.AccountQueryFormat, AppConfig.ApiUrl, _session.TraderId);
            string response = new HttpDataClient().FetchText(url);
            if (response != string.Empty)
            {
                string[] parts = response.Split('|');
                // Only a reply with exactly eight pipe-separated parts updates the status text.
                // Any other count leaves the previous text in place, and a failed request is
                // ignored.
                if (parts.Length == 8)
                {
                    // TradingSession.StatusText is set through the type, not through _session, so
                    // this value is not tied to this view's session instance.
                    TradingSession.StatusText = string.Format("{0} {1} {2} {3} {4} {5} {6} {7}", parts[0], parts[1], parts[2], parts[3], parts[4], parts[5], parts[6], parts[7]);
                }
            }
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Any Direction other than "Buy" is treated as Sell. Rows whose status parses to Completed or
    /// Cancelled keep their existing CurrentPrice.
    /// </summary>
    private void RefreshPrices()
    {
        foreach (DataGridViewRow row in ordersGrid.Rows)
        {
            string code = Convert.ToString(row.Cells["Code"].Value);
            BuySell side = row.Cells["Direction"].Value.ToString() == "Buy" ? BuySell.Buy : BuySell.Sell;
            OrdersView.OrderEnums.OrderStatus status = OrdersView.OrderEnums.ParseStatus(Convert.ToString(row.Cells["注文IDS"].Value));
            if (status != OrdersView.OrderEnums.OrderStatus.Completed & status != OrdersView.OrderEnums.OrderStatus.Cancelled)
            {
                row.Cells["CurrentPrice"].Value = ValueConverter.ToDouble(Helpers.GetPriceFromRecord(code, side));
            }
        }
    }
    public double GetPrice(string stockCode)
    {
        return 0;
    }

    /// <summary>
    /// 指定した株価情報を取得する。
    /// </summary>
    /// <param name="stockCode">銘柄コード</param>
    public double FetchPrice(string stockCode)
    {
        string result = string.Empty;
        try
        {
            string Url = string.Format("http://trade-api.example/MT4/api/Last/{0}", stockCode);
            // The square brackets are replaced with spaces, so that a one-element JSON array can
            // be read as a single object.
            string longResult = new HttpDataClient().FetchText(Url).Replace('[', ' ').Replace(']', ' ');
            RecordData _quote = Helpers.DeserializeFromJson(longResult);
            result = _quote.Slot2;
        }
        catch (System.Exception)
        {
        }
        // If the request fails, the JSON cannot be read, or Slot2 is not numeric, the result is 0.
        // Callers cannot tell that case apart from a real price of zero.
        return CultureStrings.IsNumeric(result) ? Convert.ToDouble(result, enUS) : 0;
    }
    private void refreshTimer_Tick(object sender, EventArgs e)
    {
    }
    public string GenerateRandomId()
    {
        string id = string.Empty;
        for (int counter = 1; counter <= 15; counter++)
        {
            string ch;
            if (rnd.NextDouble() > 0.5)
            {
                do
                {
                    // NextDouble * 25 + 65 rounds to a value from 65 to 90, which is 'A' to 'Z'.
                    // For example, 0.3 gives 72.5, which Math.Round takes to the even value 72,
                    // 'H'. 'A' and 'Z' each have only half a unit of range, so they come up about
                    // half as often as the other letters.
                    ch = Convert.ToString((char)(int)Math.Round(rnd.NextDouble() * 25d + 65d));
                } while ("IO01".IndexOf(ch) > -1);
                id += ch;
            }
            else
            {
                do
                {
                    // NextDouble * 9 + 48 rounds to a value from 48 to 57, which is '0' to '9'.
                    // For example, 0.5 gives 52.5, which rounds to 52, '4'. Draws that produce '0'
                    // or '1' are repeated.
                    ch = Convert.ToString((char)(int)Math.Round(rnd.NextDouble() * 9d + 48d));
                } while ("IO01".IndexOf(ch) > -1);
                id += ch;
            }
        }
        return id;
    }
    /// <summary>
    /// Finds the row whose OrderIds cell matches orderId, ignoring case, and overwrites only the
    /// fields that carry real values. Unchanged status, empty code, None side, zero quantity and
    /// zero price are all skipped. If no row matches, a new row is appended instead, and only that
    /// path runs RefreshCalculations.
    /// </summary>
    public void UpdateOrder(string orderId, OrdersView.OrderEnums.OrderStatus status, string clientCode, System.DateTime orderDate, OrdersView.OrderEnums.OrderCategory side, int quantity, double targetPrice, OrdersView.OrderRecord.RecordKind validityKind, OrdersView.OrderRecord.RecordSide validitySide, double stopPrice)
    {
        string _validityType;
        if (validityKind != OrdersView.OrderRecord.RecordKind.Normal)
        {
            // For non-Normal kinds, the stop price is placed between the kind and side texts
            // ("kind/stop/side"). Normal orders get just "kind/side". The string is used only when
            // a new row is appended.
            _validityType = OrdersView.OrderRecord.ToText(validityKind) + "/" + Convert.ToString(stopPrice) + "/" + OrdersView.OrderRecord.ToText(validitySide);
        }
        else
        {
            _validityType = OrdersView.OrderRecord.ToText(validityKind) + "/" + OrdersView.OrderRecord.ToText(validitySide);
        }
        // Both comparisons catch the default DateTime, which is what callers pass when they have
        // no date, and replace it with the current local time. On an update, orderDate is logged
        // but never written to the grid.
        if (DateTime.Compare(orderDate, DateTime.MinValue) == 0 | DateTime.Compare(orderDate, Convert.ToDateTime("1/1/0001")) == 0) { orderDate = System.DateTime.Now; }
        for (int counter = 0; counter <= ordersGrid.Rows.Count - 1; counter++)
        {
            // Every row must have a non-null OrderIds value, or ToString throws here. The total
            // row holds an empty string, so it simply fails to match.
            if ((ordersGrid.Rows[counter].Cells["OrderIds"].Value.ToString().ToLower() != orderId.ToLower()))
            {
                continue;
            }
            if (status != OrdersView.OrderEnums.OrderStatus.Unchanged) {
                ordersGrid.Rows[counter].Cells["注文IDS"].Value = OrdersView.OrderEnums.ToText(status);
            }
            if (clientCode != string.Empty){ ordersGrid.Rows[counter].Cells["Code"].Value = clientCode; }
            if (side != OrdersView.OrderEnums.OrderCategory.None) {ordersGrid.Rows[counter].Cells["Direction"].Value = OrdersView.OrderEnums.ToText(side);}
            if (quantity != 0) {ordersGrid.Rows[counter].Cells["Quantity"].Value = quantity;  }
            if (targetPrice != 0) {ordersGrid.Rows[counter].Cells["Price"].Value = targetPrice; }
            TraceOrderUpdate(orderId, status, clientCode, orderDate, side, quantity, targetPrice, validityKind, validitySide, stopPrice);
            string statusText = OrdersView.OrderEnums.ToText(status);
            _session.WriteLog("Order status: " + statusText + ", ref " + clientCode + ".");
            return;
        }
        try
        {
            // Only the first eight columns get values. As in RequestOrders, the status goes into
            // 注文IDS and the validity string goes into the hidden 注文No column.
            ordersGrid.Rows.Add(orderId, OrdersView.OrderEnums.ToText(status), _validityType, orderDate, clientCode, OrdersView.OrderEnums.ToText(side), quantity, targetPrice);
            // A log entry is written only for Buy and Sell sides. Other categories are appended
            // without one.
            switch (side)
            {
                case OrdersView.OrderEnums.OrderCategory.Buy:
                    _session.WriteLog("Buy order placed: " + Convert.ToString(quantity) + " shares of " + clientCode + ".");
                    break;
                case OrdersView.OrderEnums.OrderCategory.Sell:
                    _session.WriteLog("Sell order placed: " + Convert.ToString(quantity) + " shares of " + clientCode + ".");
                    break;
            }
        }
        catch (Exception)
        {
        }
        RefreshCalculations();
    }
    private void TraceOrderUpdate(string orderId, OrdersView.OrderEnums.OrderStatus status, string clientCode, DateTime orderDate, OrdersView.OrderEnums.OrderCategory side, int quantity, double targetPrice, OrdersView.OrderRecord.RecordKind validityKind, OrdersView.OrderRecord.RecordSide validitySide, double stopPrice)
    {
        string message0 = "[ A ] " + Convert.ToString(orderDate) + " " + clientCode + "_" + orderId;
        string message1 = orderId + "_" + OrdersView.OrderEnums.ToText(status) + "_" + clientCode + "_" + Convert.ToString(orderDate) + "_" + OrdersView.OrderEnums.ToText(side) + "_" + Convert.ToString(quantity) + "_" + Convert.ToString(targetPrice) + "_" + OrdersView.OrderRecord.ToText(validityKind) + "_" + OrdersView.OrderRecord.ToText(validitySide) + "_" + Convert.ToString(stopPrice);
    }
    private void button1_Click(object sender, EventArgs e)
    {
    }
    private void logInfoMessage(string message, params object[] args)
    {
    }
    void IOrdersView.LogInfo(string info, params object[] args) {
        logInfoMessage(info, args);
    }
    void IOrdersView.LogError(string message, params object[] args)
    {
        // The message is treated as a composite format string. Braces with no matching argument
        // make string.Format throw before any box is shown.
        showErrorMessage(message, args);
    }
    private void showErrorMessage(string message, params object[] args)
    {
        System.Windows.Forms.MessageBox.Show(string.Format(message, args));
    }
    private void deleteMenuItem_Click(object sender, EventArgs e)
    {
    }
    private void historyMenuItem_Click(object sender, EventArgs e)
    {
    }
    private void modifyCancelButton_Click(object sender, EventArgs e)
    {
    }
    private void deleteCancelButton_Click(object sender, EventArgs e)
    {
    }
    private void confirmSendButton_Click(object sender, EventArgs e)
    {
    }
    private void orderHistoryButton_Click(object sender, EventArgs e)
    {
    }
    private void miColumnButtons_Click(object sender, EventArgs e)
    {
    }

    private void ordersGrid_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if(ordersGrid.SelectedRows.Count>0)
            {
                // MultiSelect is off, so at most one row is selected. Its index is kept so that
                // RequestOrders can select that row again after a reload.
                selectedRowNumber = ordersGrid.SelectedRows[0].Index;
            }
        }
        catch (Exception)
        {
        }
    }
    #endregion

    public sealed partial class OrderRecord
    {
        /// <summary>
        /// A plain field bag for one order. Its side, kind, category and status fields reuse the
        /// enum types from OrdersView.
        /// </summary>
        public string Symbol;
        public OrdersView.OrderRecord.RecordSide Side;
        public double Price;
        public OrdersView.OrderRecord.RecordKind Kind;
        public string OrderId;
        public string Reference;
        public int Quantity;
        public OrdersView.OrderEnums.OrderCategory Category;
        public string Comment;
        public string Note;
        public DateTime CreatedAt;
        public DateTime UpdatedAt;
        public OrdersView.OrderEnums.OrderStatus Status;
    }

}
