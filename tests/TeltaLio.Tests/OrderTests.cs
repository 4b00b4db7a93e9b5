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
                price.Value = ProgramFixture.Field<NumericUpDown>(form, "limitBidUpDown").Value - 10;
                ProgramFixture.Field<Button>(form, "acceptButton").PerformClick();
            });

            string text = Confirmation(t => t.Length > 0);

            Assert.DoesNotContain("filled", text);
            ProgramFixture.WaitFor(() => program.Run(() => ProgramFixture.Field<DataGridView>(program.Session.ordersView, "OrdersGrid").Rows.Cast<DataGridViewRow>()
                .Any(row => row.Cells.Cast<DataGridViewCell>().Any(cell => "GC".Equals(cell.Value)))), "the order in the orders view", 20);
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
