/*
 * Tests against the shared ProgramFixture: one checks the outcome of the fixture's login sequence,
 * the other opens a second LoginForm over the live session and clicks its login button with an
 * unusable server address.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace TeltaLio.Tests
{
    [Collection("Program")]
    public class StartTests
    {
        private readonly ProgramFixture program;

        public StartTests(ProgramFixture program)
        {
            this.program = program;
        }

        [Fact]
        public void LoginFormRefusesAWrongPasswordThenLogsIn()
        {
            // RefusalText holds the message box read after the fixture's wrong-password attempt.
            Assert.Contains("Wrong user name or password", program.RefusalText);
            Assert.True(program.Session.IsConnected);
            Assert.Equal("demo", program.Session.TraderId);
            Assert.True(program.Run(() => program.Session.Enabled));
        }

        [Fact]
        public void LoginFormKeepsThePasswordProtectedAndReportsAnUnusableServerAddress()
        {
            var settings = (System.Configuration.ApplicationSettingsBase)typeof(TradingSession).Assembly.GetType("M4.Properties.Settings").GetProperty("Default").GetValue(null);
            // The stored Password setting must differ from the plain password the session holds.
            Assert.NotEqual(program.Session.TraderPassword, settings["Password"]);

            string address = AppConfig.ServerAddress;
            // Built and shown on the UI thread, since controls belong to the thread that creates
            // them.
            var login = program.Run(() =>
            {
                var form = new LoginForm(false, program.Session);
                form.Show();
                return form;
            });
            try
            {
                Assert.Equal(program.Session.TraderPassword, program.Run(() => ProgramFixture.Field<TextBox>(login, "passwordBox").Text));
                AppConfig.ServerAddress = "trade-server.example";
                // Posted rather than run through Run, so an error box the click opens cannot block
                // the test thread.
                program.Session.BeginInvoke((Action)(() => ProgramFixture.Field<Button>(login, "loginButton").PerformClick()));
                var error = program.WaitForForm<Form>(f => f.Text == "Error");
                program.Run(() => error.Close());
            }
            finally
            {
                // Restored in finally so a failure leaves later tests with the original address.
                AppConfig.ServerAddress = address;
                program.Run(() => login.Dispose());
            }
        }
    }
}
