using System;
using System.Linq;
using System.Net;
using M4;
using M4.DataServer;
using Xunit;

namespace TeltaLio.Tests
{
    // Expert advisors and the trade report.
    [Collection("Program")]
    public class AdvisorTests
    {
        private readonly ProgramFixture program;

        public AdvisorTests(ProgramFixture program)
        {
            this.program = program;
        }

        [Fact]
        public void AdvisorIsSavedListedAndRunOnAChart()
        {
            var advisor = new ExpertAdvisor("Cross " + Guid.NewGuid().ToString("N").Substring(0, 6), "Close above open", "CLOSE > OPEN", "CLOSE < OPEN", "Crossed", null, true);
            new AdvisorStore().SaveEXRecord(advisor);
            program.Run(() => program.Session.LoadAdvisors());

            program.Click("OnAdvisorListClick");
            var list = program.WaitForForm<ExpertAdvisorListForm>();
            program.Run(() => list.Close());
            Assert.Contains(advisor.Name, program.Run(() => program.Session.Advisors.Select(item => item.Name).ToList()));

            var chart = program.Open("USDJPY", Periodicity.Daily, 1, 50);
            program.Run(() => chart.AddAdvisor(advisor));

            Assert.True(program.Run(() => chart.HasAdvisor(advisor.Name)));
            var slot = program.Run(() => chart.FindAdvisor(advisor.Name));
            Assert.Equal(ProgramFixture.Chart(chart).RecordCount, program.Run(() => slot.LongAlert.RecordCount));
        }

        [Fact]
        public void AdvisorWithoutALicenceIsNotInstalled()
        {
            var advisor = new ExpertAdvisor("Bought", "", "CLOSE > OPEN", "CLOSE < OPEN", "", "LICENCE-1", false);

            Assert.Throws<InstallException>(() => new AdvisorStore().Install(advisor));
            Assert.DoesNotContain(new AdvisorStore().LoadAll(), item => item.Name == "Bought");
        }

        [Fact]
        public void TradeReportShowsTheUsersOrders()
        {
            int orders;
            using (var client = new WebClient())
            {
                orders = int.Parse(client.DownloadString("http://trade-api.example/MT4/api/Orders?trader=demo&from=&to=").Split(';')[1]);
            }

            program.Click("OnTradeReportClick");
            var report = program.WaitForForm<TradeReportForm>();

            Assert.Equal(orders, program.Run(() => report.OrderCount));
            program.Run(() => report.Close());
        }
    }
}
