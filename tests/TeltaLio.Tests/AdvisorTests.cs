/*
 * Drives the running program shared by the "Program" test collection through its fixture. Advisors
 * are saved to the store and reloaded into the session, listed, attached to a chart and made to
 * raise alerts. An advisor run is traced by reflection through the internal AlertTracker, whose
 * progress callback raises the alert itself. The details dialog must leave the chart's advisor
 * attached, Install must refuse an advisor without a licence, and the trade report must count as
 * many orders as the HTTP orders query returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using M4;
using M4.DataServer;
using Nevron.UI.WinForm.Controls;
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
            // The first six hex digits of a new Guid make the name unique, so advisors saved by
            // earlier runs into the same store cannot clash with this one.
            var advisor = new ExpertAdvisor("Cross " + Guid.NewGuid().ToString("N").Substring(0, 6), "Close above open", "CLOSE > OPEN", "CLOSE < OPEN", "Crossed", null, true);
            new AdvisorStore().SaveEXRecord(advisor);
            // The reload after saving is what puts the new record into the session's list, which
            // the assertion below reads once the list form is closed.
            program.Run(() => program.Session.LoadAdvisors());

            program.Click("OnAdvisorListClick");
            var list = program.WaitForForm<ExpertAdvisorListForm>();
            program.Run(() => list.Close());
            Assert.Contains(advisor.Name, program.Run(() => program.Session.Advisors.Select(item => item.Name).ToList()));

            var chart = program.Open("USDJPY", Periodicity.Daily, 1, 50);
            program.Run(() => chart.AddAdvisor(advisor));

            Assert.True(program.Run(() => chart.HasAdvisor(advisor.Name)));
            var slot = program.Run(() => chart.FindAdvisor(advisor.Name));
            // The advisor's long alert is built over every record of the chart, so both counts
            // must match.
            Assert.Equal(ProgramFixture.Chart(chart).RecordCount, program.Run(() => slot.LongAlert.RecordCount));

            // BeginInvoke posts the alert without waiting for it, so the test is free to wait for
            // the notify window and read its popup text.
            program.Session.BeginInvoke((Action)(() => AlertTests.Raise(slot.LongAlert, advisor.Name)));
            var popup = program.WaitForForm<Form>(form => form.GetType().Name == "NotifyWindow");
            string text = program.Run(() => ProgramFixture.Field<NPopupNotify>(popup, "popup").Content.Text);
            program.Run(() => popup.Close());
            Assert.Contains(advisor.Name, text);
        }

        // The engine's alert on the buy script's last bar, as the run's first advisor is done.
        private static void RaiseLongAlert(object tracker, int total, int done, ref bool cancel)
        {
            // Matches the tracker's progress delegate, with the same parameters. It reads the
            // tracker's private longAlert and Advisors fields by name and raises that alert under
            // the first advisor's name.
            AlertTests.Raise(ProgramFixture.Field<object>(tracker, "longAlert"), ProgramFixture.Field<List<ExpertAdvisor>>(tracker, "Advisors")[0].Name);
        }

        [Fact]
        public void AdvisorRunCountsTheAlertsOfItsScripts()
        {
            var advisor = new ExpertAdvisor("Run " + Guid.NewGuid().ToString("N").Substring(0, 6), "Close above open", "CLOSE > OPEN", "CLOSE < OPEN", "Crossed", null, true);
            var chart = program.Open("USDJPY", Periodicity.Daily, 1, 50);
            // AlertTracker is looked up by name in the program's assembly and driven wholly
            // through reflection.
            Type trackerType = typeof(TradingSession).Assembly.GetType("AlertTracker");
            object tracker = Activator.CreateInstance(trackerType);
            trackerType.GetMethod("AddAdvisor").Invoke(tracker, new object[] { advisor });
            // Setting progress to RaiseLongAlert means Analyze itself fires exactly one alert
            // while it works through the advisors.
            trackerType.GetField("progress").SetValue(tracker, Delegate.CreateDelegate(trackerType.GetField("progress").FieldType, typeof(AdvisorTests).GetMethod("RaiseLongAlert", BindingFlags.Static | BindingFlags.NonPublic)));

            object summary = program.Run(() => trackerType.GetMethod("Analyze").Invoke(tracker, new object[] { chart, 10 }));

            // Both a score of 1 and a record count of 1 come from that single alert raised by the
            // progress callback.
            Assert.Equal(1d, (double)summary.GetType().GetField("score").GetValue(summary));
            Assert.Equal(1, program.Run(() => (int)trackerType.GetMethod("GetRecordCount").Invoke(tracker, null)));
        }

        [Fact]
        public void AdvisorDetailsKeepTheChartsSelection()
        {
            var advisor = new ExpertAdvisor("Held " + Guid.NewGuid().ToString("N").Substring(0, 6), "Close above open", "CLOSE > OPEN", "CLOSE < OPEN", "Crossed", "LICENCE-" + Guid.NewGuid().ToString("N"), true);
            new AdvisorStore().SaveEXRecord(advisor);
            program.Run(() => program.Session.LoadAdvisors());
            var chart = program.Open("USDJPY", Periodicity.Daily, 1, 50);
            // The licence is registered so the licensed advisor can be selected. Licenses is
            // static, so the finally block removes it again to keep the other tests unaffected.
            TradingSession.Licenses.Add(advisor.License);
            try
            {
                program.Click("OnAdvisorSelectClick");
                var list = program.WaitForForm<ExpertAdvisorListForm>();
                var box = ProgramFixture.Field<NListBox>(list, "_listBox");
                program.Run(() =>
                {
                    NListBoxItem item = box.Items.Cast<NListBoxItem>().First(entry => entry.Text == advisor.Name);
                    item.Checked = true;
                    box.SelectedItem = item;
                });
                var details = ProgramFixture.Field<Button>(list, "_StepDetail");
                // Posted without waiting, because the click opens the details form and the test
                // must find that form first.
                program.Session.BeginInvoke((Action)details.PerformClick);
                var form = program.WaitForForm<ExpertDetailsForm>();
                string[] labels = program.Run(() => new[] { ProgramFixture.Field<Control>(form, "BuyScriptTextBox").Parent.Text, ProgramFixture.Field<Control>(form, "SellScriptTextBox").Parent.Text });
                program.Run(() => form.DialogResult = DialogResult.Cancel);
                // The list is closed only after its details button reads disabled again, which is
                // taken as the sign that the list is back from the details form.
                ProgramFixture.WaitFor(() => !program.Run(() => details.Enabled), "the list back from the details");
                program.Run(() => list.Close());

                Assert.Equal(new[] { "Buy Script:", "Sell Script:" }, labels);
                // Cancelling the details must not detach the advisor from the chart.
                Assert.True(program.Run(() => chart.HasAdvisor(advisor.Name)));
            }
            finally
            {
                TradingSession.Licenses.Remove(advisor.License);
            }
        }

        [Fact]
        public void AdvisorWithoutALicenceIsNotInstalled()
        {
            // The licence string is set and the last argument is false. Install must throw, and
            // the store must not list the advisor afterwards.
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
                // The second ';'-separated field of the answer, for trader demo with an empty date
                // range, is the order count the report must show.
                orders = int.Parse(client.DownloadString("http://trade-api.example/MT4/api/Orders?trader=demo&from=&to=").Split(';')[1]);
            }

            program.Click("OnTradeReportClick");
            var report = program.WaitForForm<TradeReportForm>();

            Assert.Equal(orders, program.Run(() => report.OrderCount));
            program.Run(() => report.Close());
        }
    }
}
