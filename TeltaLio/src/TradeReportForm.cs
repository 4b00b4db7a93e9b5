using System;
using System.Globalization;
using System.Windows.Forms;
using M4;
using MOMS.Comm.Common;

/// <summary>
/// Reports ▸ Trade Report: the user's open and pending orders from the order list API (Helpers.OrdersQueryFormat, as
/// OrdersView reads it: "false;count;" then one order a ';', fields separated by '|'), with their totals.
/// </summary>
public sealed class TradeReportForm : Form
{
    private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
    private readonly DataGridView ordersGrid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, BackgroundColor = System.Drawing.SystemColors.Window };
    private readonly Label totalLabel = new Label { Dock = DockStyle.Bottom, Height = 24, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
    private readonly TradingSession session;

    public TradeReportForm(TradingSession session)
    {
        this.session = session;
        Text = "Trade Report";
        Width = 900;
        Height = 480;
        StartPosition = FormStartPosition.CenterParent;
        foreach (string column in new[] { "Symbol", "Ticket", "Date", "Type", "Side", "Open", "Last", "Quantity", "Swap", "Commission", "P/L" })
        {
            ordersGrid.Columns.Add(column, column);
        }
        Controls.Add(ordersGrid);
        Controls.Add(totalLabel);
        // Orders load when the form is shown; LoadOrders can be called again to refresh.
        Load += (sender, e) => LoadOrders();
    }

    public int OrderCount
    {
        // Since the user can't add rows, no blank new row is counted.
        get { return ordersGrid.Rows.Count; }
    }

    public void LoadOrders()
    {
        // Cleared first so a reload doesn't duplicate rows.
        ordersGrid.Rows.Clear();
        string answer = new HttpDataClient().FetchText(string.Format(Helpers.OrdersQueryFormat, AppConfig.ApiUrl, session.TraderId, string.Empty, string.Empty));
        // A null answer gives no rows and zero totals.
        string[] parts = (answer ?? string.Empty).Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
        double quantity = 0;
        double profit = 0;
        // Starts at 2 to skip the leading "false" and count.
        for (int index = 2; index < parts.Length; index++)
        {
            // name|login|ticket|id|date|symbol|side|quantity|openPrice|sl|tp|swap|currentPrice|profit|commission|pending
            string[] fields = parts[index].Split('|');
            // Short records are skipped silently and left out of the totals.
            if (fields.Length < 16)
            {
                continue;
            }
            // A malformed number or date throws and stops the load, keeping rows added so far and
            // the old total text.
            double amount = double.Parse(fields[7], Invariant);
            double result = double.Parse(fields[13], Invariant);
            // Only "1" marks pending; any side but Buy shows as Sell. Swap and commission stay raw
            // text and aren't totalled.
            ordersGrid.Rows.Add(CodeTranslator.MapToCode(fields[5]), fields[2], DateTime.Parse(fields[4], Invariant), fields[15] == "1" ? "Pending" : "Open",
                (BuySell)int.Parse(fields[6], Invariant) == BuySell.Buy ? "Buy" : "Sell", double.Parse(fields[8], Invariant), double.Parse(fields[12], Invariant), amount, fields[11], fields[14], result);
            quantity += amount;
            profit += result;
        }
        // P/L is rounded to two places: 10.126 and -3.5 give 6.63.
        totalLabel.Text = ordersGrid.Rows.Count + " orders, quantity " + quantity.ToString(Invariant) + ", P/L " + Math.Round(profit, 2).ToString(Invariant);
    }
}
