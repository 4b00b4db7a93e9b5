/*
 * Drives the main window's order jobs against the order server. Orders go in through the order
 * forms, and the outcome is read from the ConfirmationDialog and from the Trades, Orders and
 * Closed grids. Tickets found in Trades tie a placed order to its row. Clicks that open modal
 * forms are posted with BeginInvoke, and the form is then awaited. The tests share one session, so
 * orders and the changed password stay in place for the tests that follow.
 */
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
        /// <summary>
        /// The shared program, passed in by xUnit for the collection.
        /// </summary>
        private readonly ProgramFixture program;

        public OrderTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>
        /// Polls the dialog's status until the predicate accepts it, closes the dialog, and returns
        /// the accepted text. Its status moves on as the server answers.
        /// </summary>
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
            // The form is used only once its ask label holds a digit, that is, once prices have
            // arrived.
            var form = program.WaitForForm<OrderEntryForm2>(f => ProgramFixture.Field<Label>(f, "askPriceLabel").Text.Any(char.IsDigit));
            program.Run(() => ProgramFixture.Field<Button>(form, "buyButton").PerformClick());

            // GC is the symbol the form starts with in these tests.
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
                // Tab 1 is the limit tab; a buy limit 100 under the bid waits instead of filling.
                form.orderTabs.SelectedIndex = 1;
                var price = ProgramFixture.Field<NumericUpDown>(form, "limitPriceUpDown");
                price.Value = ProgramFixture.Field<NumericUpDown>(form, "limitBidUpDown").Value - 100;
                ProgramFixture.Field<Button>(form, "acceptButton").PerformClick();
            });

            string text = Confirmation(t => t.Length > 0);

            Assert.DoesNotContain("filled", text);
            // The order must reach the orders view even though it is not filled.
            ProgramFixture.WaitFor(() => program.Run(() => ProgramFixture.Field<DataGridView>(program.Session.ordersView, "OrdersGrid").Rows.Cast<DataGridViewRow>()
                .Any(row => row.Cells.Cast<DataGridViewCell>().Any(cell => "GC".Equals(cell.Value)))), "the order in the orders view", 20);
        }

        private static DataGridViewRow[] Rows(OrdersView view)
        {
            return ProgramFixture.Field<DataGridView>(view, "OrdersGrid").Rows.Cast<DataGridViewRow>().ToArray();
        }

        private static object Cell(DataGridViewRow row, string column)
        {
            // Cells are looked up by the grid's column names, as they stand.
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
            // The limit prices fill in after the tab opens, so the test waits for a non-zero ask.
            ProgramFixture.WaitFor(() => program.Run(() => ask.Value) > 0, "the limit prices");
            decimal takeProfit = 0;
            program.Run(() =>
            {
                // With an ask of 2500, for example, the limit is 2510, the stop loss 2410 and the
                // take profit 2610.
                decimal limit = ask.Value + 10; // a buy limit above the market: reached at the next tick
                ProgramFixture.Field<NumericUpDown>(form, "limitPriceUpDown").Value = limit;
                ProgramFixture.Field<NumericUpDown>(form, "stopLossUpDown").Value = limit - 100;
                ProgramFixture.Field<NumericUpDown>(form, "takeProfitUpDown").Value = takeProfit = limit + 100;
                ProgramFixture.Field<Button>(form, "acceptButton").PerformClick();
            });
            Confirmation(t => t.Length > 0);
            string ticket = null;
            // The filled row is recognised by its take-profit value in the Position column and a
            // zero in Notes.
            ProgramFixture.WaitFor(() => (ticket = program.Run(() => Rows(program.Session.ordersView)
                .Where(row => Math.Abs(Convert.ToDecimal(Cell(row, "Position")) - takeProfit) < 0.01m && Convert.ToDouble(Cell(row, "Notes")) == 0)
                .Select(row => Convert.ToString(Cell(row, "CustormTicket"))).FirstOrDefault())) != null, "the limit order's fill", 20);

            GridCommand(ticket, "takeProfitMenuItem");
            // The take-profit command first asks for confirmation in its own dialog.
            var question = program.WaitForForm<Form>(f => f.Text == "Confirm Pending Action");
            program.Run(() => question.Controls.OfType<Button>().First(button => button.Text == "OK").PerformClick());
            string text = Confirmation(t => t.Contains("filled"));

            Assert.Contains("Sell 1 GC", text);
            ProgramFixture.WaitFor(() => program.Run(() => Rows(program.Session.ordersView).All(row => Convert.ToString(Cell(row, "CustormTicket")) != ticket)), "the position to leave Trades", 20);
        }

        private string[] Tickets()
        {
            return program.Run(() => Rows(program.Session.ordersView).Select(row => Convert.ToString(Cell(row, "CustormTicket"))).ToArray());
        }

        /// <summary>Waits for a ticket in Trades that was not there before and returns it.</summary>
        private string NewTicket(string[] before, string what)
        {
            string ticket = null;
            ProgramFixture.WaitFor(() => (ticket = Tickets().Except(before).FirstOrDefault()) != null, what, 20);
            return ticket;
        }

        /// <summary>Places a market order for GC from the order form and returns the ticket of its new row in Trades.</summary>
        private string MarketOrder(string button, int quantity)
        {
            // The tickets are taken before the order, so the new row can be told apart from
            // positions left by earlier tests.
            string[] before = Tickets();
            program.Click("OnPlaceOrderClick");
            var form = program.WaitForForm<OrderEntryForm2>(f => ProgramFixture.Field<Label>(f, "askPriceLabel").Text.Any(char.IsDigit));
            program.Run(() =>
            {
                ProgramFixture.Field<NumericUpDown>(form, "marketQuantityUpDown").Value = quantity;
                ProgramFixture.Field<Button>(form, button).PerformClick();
            });
            Confirmation(t => t.Contains("filled"));
            return NewTicket(before, "the new position");
        }

        [Fact]
        public void BuyAndSellOnOneSymbolKeepTheirOwnPricesThroughTheRefresh()
        {
            string buy = MarketOrder("buyButton", 1);
            string sell = MarketOrder("sellButton", 1);
            Func<string, object> price = ticket => Cell(Rows(program.Session.ordersView).First(row => Convert.ToString(Cell(row, "CustormTicket")) == ticket), "Pnico Margin ($)");
            // The price cells are cleared first, so non-null values can only come from the next
            // refresh.
            program.Run(() => Array.ForEach(Rows(program.Session.ordersView), row => row.Cells["Pnico Margin ($)"].Value = null));

            ProgramFixture.WaitFor(() => program.Run(() => price(buy) != null && price(sell) != null), "the refresh", 20);

            // a buy closes at the bid, a sell at the ask
            Assert.True(program.Run(() => Convert.ToDecimal(price(sell)) > Convert.ToDecimal(price(buy))));
        }

        [Fact]
        public void PositionOfMoreThanAHundredLotsClosesWholeFromTheCloseForm()
        {
            // 150 lots, to check that a position above 100 closes in one order.
            string ticket = MarketOrder("buyButton", 150);

            GridCommand(ticket, "closePositionMenuItem");
            var close = program.WaitForForm<OrderEntryForm>();
            program.Run(() => ProgramFixture.Field<Button>(close, "okButton").PerformClick());

            Assert.Contains("Sell 150 GC", Confirmation(t => t.Contains("filled")));
        }

        [Fact]
        public void GridMenusOfAPendingBuyWithOnlyATakeProfit()
        {
            string[] before = Tickets();
            program.Click("OnPlaceOrderClick");
            var form = program.WaitForForm<OrderEntryForm2>(f => ProgramFixture.Field<Label>(f, "askPriceLabel").Text.Any(char.IsDigit));
            program.Run(() => form.orderTabs.SelectedIndex = 1);
            var ask = ProgramFixture.Field<NumericUpDown>(form, "limitAskUpDown");
            ProgramFixture.WaitFor(() => program.Run(() => ask.Value) > 0, "the limit prices");
            program.Run(() =>
            {
                // A buy limit 100 below the ask stays pending. Its take profit is set to the ask,
                // and its stop loss is left empty.
                ProgramFixture.Field<NumericUpDown>(form, "limitPriceUpDown").Value = ask.Value - 100;
                ProgramFixture.Field<NumericUpDown>(form, "takeProfitUpDown").Value = ask.Value;
                ProgramFixture.Field<Button>(form, "acceptButton").PerformClick();
            });
            Confirmation(t => t.Length > 0);
            string ticket = NewTicket(before, "the pending order in Trades");
            var orders = ProgramFixture.Field<DataGridView>(program.Session.ordersView3, "ordersGrid");
            // The pending order must also reach the Orders view before the menus are checked.
            ProgramFixture.WaitFor(() => program.Run(() => orders.Rows.Count) > 0, "the orders in Orders", 20);
            var grid = ProgramFixture.Field<DataGridView>(program.Session.ordersView, "OrdersGrid");
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // A right click at 0,0 lands on the column headers, so the menus act on the selection
            // and not on a clicked row.
            var rightClick = new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0); // on the column headers, not on a row

            bool[] enabled = program.Run(() =>
            {
                foreach (DataGridViewRow row in grid.Rows)
                {
                    row.Selected = Convert.ToString(Cell(row, "CustormTicket")) == ticket;
                }
                // The private mouse-up handler is called through reflection to set the menus up
                // without showing them.
                typeof(OrdersView).GetMethod("OnGridMouseUp", flags).Invoke(program.Session.ordersView, new object[] { grid, rightClick });
                return new[] { "takeProfitMenuItem", "stopLossMenuItem" }.Select(item => ProgramFixture.Field<ToolStripMenuItem>(program.Session.ordersView, item).Enabled).ToArray();
            });
            // With only a take profit set, its item is enabled and the stop-loss item is not.
            Assert.Equal(new[] { true, false }, enabled);

            // with no row selected, a right-click beside the rows opens the menus as they are
            program.Run(() =>
            {
                grid.ClearSelection();
                typeof(OrdersView).GetMethod("OnGridMouseUp", flags).Invoke(program.Session.ordersView, new object[] { grid, rightClick });
                orders.ClearSelection();
                typeof(OrdersView3).GetMethod("ordersGrid_MouseUp", flags).Invoke(program.Session.ordersView3, new object[] { orders, rightClick });
            });

            // Modify asks the price of the order's own side: the ask for a buy
            GridCommand(ticket, "modifyMenuItem");
            var modify = program.WaitForForm<OrderEntryForm>();
            var price = ProgramFixture.Field<NumericUpDown>(modify, "priceNumeric");
            // Compared within half a cent with the buy-side price that Helpers reports for GC,
            // since the form may round it.
            ProgramFixture.WaitFor(() => Math.Abs(program.Run(() => price.Value) - (decimal)Helpers.GetPriceFromRecord("GC", BuySell.Buy)) < 0.005m, "the ask in the modify form", 20);
            program.Run(() => ProgramFixture.Field<Button>(modify, "cancelButton").PerformClick());
        }

        [Fact]
        public void OrderUpdateAddsAnUnknownTicketOnceAndThenUpdatesItsRow()
        {
            var view = program.Session.ordersView;
            // Both calls run on the UI thread. The second leaves login, date, category and
            // quantity empty or zero, so the row must keep what the first call set.
            object[] cells = program.Run(() =>
            {
                view.UpdateOrderRow("990001", OrdersView.OrderEnums.OrderStatus.Pending, "demo", DateTime.Now, OrdersView.OrderEnums.OrderCategory.Buy, 2, 2500.5,
                    OrdersView.OrderRecord.RecordKind.Normal, OrdersView.OrderRecord.RecordSide.Buy, 0);
                view.UpdateOrderRow("990001", OrdersView.OrderEnums.OrderStatus.Filled, string.Empty, DateTime.MinValue, OrdersView.OrderEnums.OrderCategory.None, 0, 2501.25,
                    OrdersView.OrderRecord.RecordKind.Normal, OrdersView.OrderRecord.RecordSide.Buy, 0);
                return Rows(view).Where(row => Convert.ToString(Cell(row, "CustormTicket")) == "990001")
                    .SelectMany(row => new[] { Cell(row, "Login"), Cell(row, "Quantity"), Cell(row, "OrderType"), Cell(row, "Date"), Cell(row, "Notes") }).ToArray();
            });

            // The columns hold other data than their names suggest: Quantity holds the side,
            // OrderType the amount, Date the price and Notes the status. Exactly five cells means
            // there is exactly one row for the ticket.
            Assert.Equal(new object[] { "demo", "Buy", 2, 2501.25, "Filled" }, cells);
        }

        [Fact]
        public void PositionClosedInTwoPartsMovesFromTradesToClosed()
        {
            program.Click("OnPlaceOrderClick");
            var form = program.WaitForForm<OrderEntryForm2>(f => ProgramFixture.Field<Label>(f, "askPriceLabel").Text.Any(char.IsDigit));
            var ask = ProgramFixture.Field<Label>(form, "askPriceLabel");
            program.Run(() => ProgramFixture.Field<ComboBox>(form, "marketSymbolComboBox").Text = "YM");
            // The order waits until the ask label shows a price above 10000, after the symbol
            // switch to YM.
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

            // Lists the OrderType cell of each of the ticket's rows in a view. Per the assertions
            // below, that column carries the amount.
            Func<OrdersView, string[]> quantities = view => program.Run(() => Rows(view).Where(row => Convert.ToString(Cell(row, "CustormTicket")) == ticket)
                .Select(row => Convert.ToString(Cell(row, "OrderType"))).ToArray());
            // The two-lot position is closed one lot at a time: first Trades keeps 1 and Closed
            // shows 1, then Trades is empty and Closed shows "1,1".
            for (int closed = 1; closed <= 2; closed++)
            {
                GridCommand(ticket, "closePositionMenuItem");
                var close = program.WaitForForm<OrderEntryForm>();
                // a quantity typed above the position's gets the form's own message, and no order is sent
                program.Session.BeginInvoke((Action)(() =>
                {
                    // Three lots is above the two held, so the form shows its message instead of
                    // sending an order.
                    ProgramFixture.Field<NumericUpDown>(close, "quantityNumeric").Text = "3";
                    ProgramFixture.Field<Button>(close, "okButton").PerformClick();
                }));
                var message = program.WaitForForm<Form>(f => f.Text == "Order");
                Assert.Contains("between 1 and the quantity of the position", program.Run(() => ProgramFixture.MessageText(message)));
                program.Run(() => message.Close());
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

            // The disconnect and reconnect prove the session logs in again with the stored new
            // password. Later tests in the collection use it too.
            program.Session.Presenter.Disconnect();
            ProgramFixture.WaitFor(() => !program.Session.IsConnected, "the disconnect", 10);
            ProgramFixture.WaitFor(() => program.Session.IsConnected, "the reconnect with the new password", 30);
        }

        [Fact]
        public void HeartBeatIsAnswered()
        {
            // The time is reset to MinValue, so any answer that sets it shows as a change.
            program.Session.Presenter._lastActiveTime = DateTime.MinValue;

            program.Session.Presenter.SendActive("demo");

            ProgramFixture.WaitFor(() => program.Session.Presenter._lastActiveTime != DateTime.MinValue, "the heartbeat answer", 10);
        }
    }
}
