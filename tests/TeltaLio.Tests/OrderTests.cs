using System;
using System.Linq;
using System.Windows.Forms;
using MOMS.Comm.Common;
using Xunit;

namespace TeltaLio.Tests
{
    // The order jobs of the main window against the stand-in order server.
    [Collection("Program")]
    public class OrderTests
    {
        private readonly ProgramFixture program;

        public OrderTests(ProgramFixture program)
        {
            this.program = program;
        }

        private string Confirmation(Func<string, bool> final)
        {
            var dialog = program.WaitForForm<ConfirmationDialog>();
            string text = null;
            ProgramFixture.WaitFor(() => final(text = program.Run(() => dialog.statusLabel.Text)), "the confirmation");
            program.Run(() => dialog.Close());
            return text;
        }

        [Fact]
        public void MarketOrderFromTheOrderFormIsReportedFilled()
        {
            program.Click("OnPlaceOrderClick");
            var form = program.WaitForForm<OrderEntryForm2>(f => ProgramFixture.Field<Label>(f, "askPriceLabel").Text.Any(char.IsDigit));
            program.Run(() => ProgramFixture.Field<Button>(form, "buyButton").PerformClick());

            string text = Confirmation(t => t.Contains("filled"));

            Assert.Contains("Buy", text);
            Assert.Contains("GC", text);
        }

        [Fact]
        public void LimitOrderStaysPendingAndIsListed()
        {
            program.Click("OnPlaceOrderClick");
            var form = program.WaitForForm<OrderEntryForm2>(f => ProgramFixture.Field<Label>(f, "askPriceLabel").Text.Any(char.IsDigit));
            program.Run(() =>
            {
                form.orderTabs.SelectedIndex = 1;
                var price = ProgramFixture.Field<NumericUpDown>(form, "limitPriceUpDown");
                price.Value = ProgramFixture.Field<NumericUpDown>(form, "limitBidUpDown").Value - 100;
                ProgramFixture.Field<Button>(form, "acceptButton").PerformClick();
            });

            string text = Confirmation(t => t.Length > 0);

            Assert.DoesNotContain("filled", text);
            ProgramFixture.WaitFor(() => program.Run(() => ProgramFixture.Field<DataGridView>(program.Session.ordersView, "OrdersGrid").Rows.Cast<DataGridViewRow>()
                .Any(row => row.Cells.Cast<DataGridViewCell>().Any(cell => "GC".Equals(cell.Value)))), "the order in the orders view", 20);
        }

        private static DataGridViewRow[] Rows(OrdersView view)
        {
            return ProgramFixture.Field<DataGridView>(view, "OrdersGrid").Rows.Cast<DataGridViewRow>().ToArray();
        }

        private static object Cell(DataGridViewRow row, string column)
        {
            return row.Cells[column].Value;
        }

        /// <summary>Selects the ticket's row of the Trades view and clicks an item of the grid's context menu.</summary>
        private void GridCommand(string ticket, string item)
        {
            program.Session.BeginInvoke((Action)(() =>
            {
                foreach (DataGridViewRow row in Rows(program.Session.ordersView))
                {
                    row.Selected = ticket == Convert.ToString(Cell(row, "CustormTicket"));
                }
                ProgramFixture.Field<ToolStripMenuItem>(program.Session.ordersView, item).PerformClick();
            }));
        }

        [Fact]
        public void LimitOrderFillsWhenThePriceReachesItAndTakeProfitClosesIt()
        {
            program.Click("OnPlaceOrderClick");
            var form = program.WaitForForm<OrderEntryForm2>(f => ProgramFixture.Field<Label>(f, "askPriceLabel").Text.Any(char.IsDigit));
            program.Run(() => form.orderTabs.SelectedIndex = 1);
            var ask = ProgramFixture.Field<NumericUpDown>(form, "limitAskUpDown");
            ProgramFixture.WaitFor(() => program.Run(() => ask.Value) > 0, "the limit prices");
            decimal takeProfit = 0;
            program.Run(() =>
            {
                decimal limit = ask.Value + 10; // a buy limit above the market: reached at the next tick
                ProgramFixture.Field<NumericUpDown>(form, "limitPriceUpDown").Value = limit;
                ProgramFixture.Field<NumericUpDown>(form, "stopLossUpDown").Value = limit - 100;
                ProgramFixture.Field<NumericUpDown>(form, "takeProfitUpDown").Value = takeProfit = limit + 100;
                ProgramFixture.Field<Button>(form, "acceptButton").PerformClick();
            });
            Confirmation(t => t.Length > 0);
            string ticket = null;
            ProgramFixture.WaitFor(() => (ticket = program.Run(() => Rows(program.Session.ordersView)
                .Where(row => Math.Abs(Convert.ToDecimal(Cell(row, "Position")) - takeProfit) < 0.01m && Convert.ToDouble(Cell(row, "Notes")) == 0)
                .Select(row => Convert.ToString(Cell(row, "CustormTicket"))).FirstOrDefault())) != null, "the limit order's fill", 20);

            GridCommand(ticket, "takeProfitMenuItem");
            var question = program.WaitForForm<Form>(f => f.Text == "Confirm Pending Action");
            program.Run(() => question.Controls.OfType<Button>().First(button => button.Text == "OK").PerformClick());
            string text = Confirmation(t => t.Contains("filled"));

            Assert.Contains("Sell 1 GC", text);
            ProgramFixture.WaitFor(() => program.Run(() => Rows(program.Session.ordersView).All(row => Convert.ToString(Cell(row, "CustormTicket")) != ticket)), "the position to leave Trades", 20);
        }

        [Fact]
        public void PositionClosedInTwoPartsMovesFromTradesToClosed()
        {
            program.Click("OnPlaceOrderClick");
            var form = program.WaitForForm<OrderEntryForm2>(f => ProgramFixture.Field<Label>(f, "askPriceLabel").Text.Any(char.IsDigit));
            var ask = ProgramFixture.Field<Label>(form, "askPriceLabel");
            program.Run(() => ProgramFixture.Field<ComboBox>(form, "marketSymbolComboBox").Text = "YM");
            ProgramFixture.WaitFor(() => program.Run(() => decimal.Parse(ask.Text)) > 10000, "the YM price");
            program.Run(() =>
            {
                ProgramFixture.Field<NumericUpDown>(form, "marketQuantityUpDown").Value = 2;
                ProgramFixture.Field<Button>(form, "buyButton").PerformClick();
            });
            Confirmation(t => t.Contains("filled"));
            string ticket = null;
            ProgramFixture.WaitFor(() => (ticket = program.Run(() => Rows(program.Session.ordersView).Where(row => "YM".Equals(Cell(row, "symbol")))
                .Select(row => Convert.ToString(Cell(row, "CustormTicket"))).FirstOrDefault())) != null, "the YM position", 20);

            Func<OrdersView, string[]> quantities = view => program.Run(() => Rows(view).Where(row => Convert.ToString(Cell(row, "CustormTicket")) == ticket)
                .Select(row => Convert.ToString(Cell(row, "OrderType"))).ToArray());
            for (int closed = 1; closed <= 2; closed++)
            {
                GridCommand(ticket, "closePositionMenuItem");
                var close = program.WaitForForm<OrderEntryForm>();
                program.Run(() =>
                {
                    ProgramFixture.Field<NumericUpDown>(close, "quantityNumeric").Value = 1;
                    ProgramFixture.Field<Button>(close, "okButton").PerformClick();
                });
                Assert.Contains("Sell 1 YM", Confirmation(t => t.Contains("filled")));
                // waited for: the views' own refresh reloads Closed with the open rows first, then with the closed ones
                ProgramFixture.WaitFor(() => string.Join(",", quantities(program.Session.ordersView2)) == (closed == 1 ? "1" : "1,1"), "the close in Closed", 20);
                ProgramFixture.WaitFor(() => string.Join(",", quantities(program.Session.ordersView)) == (closed == 1 ? "1" : ""), "the rest in Trades", 20);
            }
        }

        [Fact]
        public void ChangedPasswordIsKeptAndLogsInAgain()
        {
            program.Click("OnChangePasswordClick");
            var form = program.WaitForForm<M4.ChangePasswordForm>();
            program.Run(() =>
            {
                ProgramFixture.Field<TextBox>(form, "txtCurPwd").Text = "demo123";
                ProgramFixture.Field<TextBox>(form, "txtPwd1").Text = "Fresh#456";
                ProgramFixture.Field<TextBox>(form, "txtPwd2").Text = "Fresh#456";
                ProgramFixture.Field<Button>(form, "btnChange").PerformClick();
            });
            var message = program.WaitForForm<Form>(f => f.Text == "Password Change");
            string text = program.Run(() => ProgramFixture.MessageText(message));
            program.Run(() => message.Close());

            Assert.Contains("Password changed", text);
            Assert.Equal("Fresh#456", program.Session.TraderPassword);

            program.Session.Presenter.Disconnect();
            ProgramFixture.WaitFor(() => !program.Session.IsConnected, "the disconnect", 10);
            ProgramFixture.WaitFor(() => program.Session.IsConnected, "the reconnect with the new password", 30);
        }

        [Fact]
        public void HeartBeatIsAnswered()
        {
            program.Session.Presenter._lastActiveTime = DateTime.MinValue;

            program.Session.Presenter.SendActive("demo");

            ProgramFixture.WaitFor(() => program.Session.Presenter._lastActiveTime != DateTime.MinValue, "the heartbeat answer", 10);
        }
    }
}
