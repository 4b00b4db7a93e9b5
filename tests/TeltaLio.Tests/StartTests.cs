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
            Assert.Contains("Wrong user name or password", program.RefusalText);
            Assert.True(program.Session.IsConnected);
            Assert.Equal("demo", program.Session.TraderId);
            Assert.True(program.Run(() => program.Session.Enabled));
        }
    }
}
