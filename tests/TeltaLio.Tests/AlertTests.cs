/*
 * Drives the alert-script panel and the alert manager inside the running program, opening each
 * document by invoking a TradingSession command handler and reaching private controls by field
 * name through ProgramFixture.Field. Reads and changes of controls go through ProgramFixture.Run
 * so they happen on the UI thread. Buttons whose handlers may show a modal form are posted with
 * BeginInvoke, so the test thread is free to find that form with WaitForForm and answer it. Stored
 * scripts and scans are written or read directly through the platform Service, under keys that
 * carry a random suffix so each test's entries stay apart from entries other tests or runs leave.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using M4;
using Nevron.UI.WinForm.Controls;
using TradeScriptLib;
using Xunit;

namespace TeltaLio.Tests
{
    // Alert scripts and the alert manager's scan, through the documents TradingSession opens.
    [Collection("Program")]
    public class AlertTests
    {
        /// <summary>
        /// Shared by every class in the "Program" collection, so documents opened by earlier tests
        /// are still open here.
        /// </summary>
        private readonly ProgramFixture program;

        public AlertTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>
        /// Counts the documents whose client is a T, calls the handler, waits until that count
        /// grows and returns the last such client. The new document must be appended after the
        /// existing ones. If the handler opens nothing, WaitFor fails with T's name in its message.
        /// </summary>
        private T OpenDocument<T>(string handler) where T : Control
        {
            // Each call of this delegate enumerates the documents again on the UI thread, so every
            // call gives a fresh snapshot rather than the one taken in before.
            Func<T[]> clients = () => program.Run(() => program.Documents.Documents.Select(document => document.Client).OfType<T>().ToArray());
            int before = clients().Length;
            program.Click(handler);
            ProgramFixture.WaitFor(() => clients().Length > before, typeof(T).Name);
            return clients().Last();
        }

        /// <summary>
        /// Posts the click and returns at once. A handler that opens a modal dialog would otherwise
        /// block the test thread, so callers must wait for any effect of the click themselves.
        /// </summary>
        private void Press(object owner, string button)
        {
            Button control = ProgramFixture.Field<Button>(owner, button);
            program.Session.BeginInvoke((Action)control.PerformClick);
        }

        private string[] ScriptNames(AlertScriptPanel panel)
        {
            // Items are turned into strings because the tests look scripts up by their display
            // name, and the returned index matches the combo's SelectedIndex.
            return program.Run(() => ProgramFixture.Field<NComboBox>(panel, "scriptList").Items.Cast<object>().Select(item => item.ToString()).ToArray());
        }

        // What the TradeScript engine does when an alert's script becomes true (the stand-in evaluates no script).
        internal static void Raise(object alert, string name)
        {
            // The event's backing delegate lives in a non-public instance field of AlertClass. It
            // is null when nothing has subscribed, and the assert then fails the test before the
            // invoke.
            var handlers = (Delegate)typeof(AlertClass).GetField("Alert", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(alert);
            Assert.NotNull(handlers);
            // DynamicInvoke calls every handler in the invocation list in order, passing the
            // symbol "USDJPY" and the given script name.
            handlers.DynamicInvoke("USDJPY", name);
        }

        [Fact]
        public void AlertScriptIsSavedListedLoadedAndFedTheChartsBars()
        {
            // Six hex characters of a new Guid make the name unique, for example "Cross 3fa2b1".
            string name = "Cross " + Guid.NewGuid().ToString("N").Substring(0, 6);
            var panel = OpenDocument<AlertScriptPanel>("OnAlertScriptClick");
            // The configure button opens SymbolPickerForm, which is why the click is posted rather
            // than run.
            Press(panel, "configureButton");
            var picker = program.WaitForForm<SymbolPickerForm>();
            program.Run(() =>
            {
                // Selecting the item and then pressing the form's AcceptButton closes the picker
                // the way a user's OK would.
                ProgramFixture.Field<ListBox>(picker, "symbolList").SelectedItem = "USDJPY";
                ((Button)picker.AcceptButton).PerformClick();
            });
            // the configure handler takes the pick once the picker's modal loop has ended
            ProgramFixture.WaitFor(() => program.Run(() => ProgramFixture.Field<Control>(panel, "configureButton").Tag) != null, "the picked symbol");
            program.Run(() =>
            {
                ProgramFixture.Field<NTextBox>(panel, "scriptNameBox").Text = name;
                // Index 2 is checked again after loading, so the periodicity is expected to
                // round-trip through the stored record.
                ProgramFixture.Field<NComboBox>(panel, "periodicityCombo").SelectedIndex = 2;
                ProgramFixture.Field<NTextBox>(panel, "firstScriptBox").Text = "CLOSE > OPEN";
                ProgramFixture.Field<NTextBox>(panel, "secondScriptBox").Text = "CLOSE < OPEN";
                ProgramFixture.Field<NTextBox>(panel, "thirdScriptBox").Text = "CROSSOVER(CLOSE, SMA(CLOSE, 5))";
                ProgramFixture.Field<NTextBox>(panel, "fourthScriptBox").Text = "CROSSOVER(SMA(CLOSE, 5), CLOSE)";
            });
            Press(panel, "saveButton");
            // The save is posted, so the test can only tell it has finished once the name shows up
            // in the panel's list.
            ProgramFixture.WaitFor(() => ScriptNames(panel).Contains(name), "the saved script in the list");

            // A second, separate panel must list the saved name and fill its boxes from what was
            // saved, not from the first panel's controls.
            var loaded = OpenDocument<AlertScriptPanel>("OnAlertScriptClick");
            // IndexOf gives -1 when the name is missing, and the next assert fails on that.
            int index = Array.IndexOf(ScriptNames(loaded), name);
            Assert.True(index >= 0);
            // Setting SelectedIndex is what loads the script into the boxes; no button press is
            // needed.
            program.Run(() => ProgramFixture.Field<NComboBox>(loaded, "scriptList").SelectedIndex = index);
            Assert.Equal("CROSSOVER(CLOSE, SMA(CLOSE, 5))", program.Run(() => ProgramFixture.Field<NTextBox>(loaded, "thirdScriptBox").Text));
            Assert.Equal(2, program.Run(() => ProgramFixture.Field<NComboBox>(loaded, "periodicityCombo").SelectedIndex));

            Press(loaded, "startButton");
            // Start builds the chart panel, which may happen after the posted click returns, so
            // the field is polled until it is set.
            ProgramFixture.WaitFor(() => program.Run(() => ProgramFixture.Field<StockChartPanel>(loaded, "chartPanel")) != null, "the script's chart");
            var chart = program.Run(() => ProgramFixture.Field<StockChartPanel>(loaded, "chartPanel"));
            var alert = ProgramFixture.Field<IAlert>(loaded, "buyAlert");
            Assert.Equal("USDJPY", program.Run(() => ProgramFixture.Chart(chart).Symbol));
            // The alert is expected to receive every bar of the chart, so its record count must
            // reach the chart's record count.
            ProgramFixture.WaitFor(() => program.Run(() => alert.RecordCount) >= ProgramFixture.Chart(chart).RecordCount, "the chart's bars in the alert");
            // The buy alert carries the first script box's text.
            Assert.Equal("CLOSE > OPEN", program.Run(() => alert.AlertScript));

            // a poll of the chart appends no bar that the alerts already hold, and the buy script's alert shows in the grid
            var poll = typeof(AlertScriptPanel).GetMethod("PollTimer_Tick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // The poll handler and the count comparison run in one UI-thread call, so no other
            // tick can land between them.
            Assert.True(program.Run(() =>
            {
                poll.Invoke(loaded, new object[] { null, EventArgs.Empty });
                return alert.RecordCount == ProgramFixture.Chart(chart).RecordCount;
            }));
            // "Buy Script" is the name the panel expects for the first script; the grid's newest
            // row must show it as "Buy Alert" in its second column.
            program.Run(() => Raise(alert, "Buy Script"));
            Assert.Equal("Buy Alert", program.Run(() => ProgramFixture.Field<DataGridView>(loaded, "signalGrid").Rows.Cast<DataGridViewRow>().Last().Cells[1].Value));
        }

        [Fact]
        public void AlertScriptOfEightFieldsIsLoaded()
        {
            // The stored record is built by hand, so this test checks loading of a record the
            // panel did not write itself.
            string name = "Eight " + Guid.NewGuid().ToString("N").Substring(0, 6);
            string separator = CultureStrings.IntToChar(134).ToString();
            // Eight fields are joined: the AlertData text, "Day", "1", "100", two scripts and two
            // empty scripts. The key prefix is the one the panel's list reads from.
            new M4.modulusfe.platform.Service().SetUserData(TradingSession.ServerName, TradingSession.UserName, TradingSession.Repository, "AlertScripts.Script." + name,
                string.Join(separator, new AlertData { Symbol = "GC" }.ToText(), "Day", "1", "100", "CLOSE > OPEN", "CLOSE < OPEN", "", ""));
            // The record is stored before the panel opens, so the panel's list includes it when it
            // is built.
            var panel = OpenDocument<AlertScriptPanel>("OnAlertScriptClick");
            var list = ProgramFixture.Field<NComboBox>(panel, "scriptList");
            int index = Array.IndexOf(ScriptNames(panel), name);
            program.Run(() => list.SelectedIndex = index);

            Assert.Equal("CLOSE < OPEN", program.Run(() => ProgramFixture.Field<NTextBox>(panel, "secondScriptBox").Text));
            // Loading this record must leave the enable box unchecked.
            Assert.False(program.Run(() => ProgramFixture.Field<NCheckBox>(panel, "enableCheckBox").Checked));
            // After the load, the list and the save button must still be usable.
            Assert.True(program.Run(() => list.Enabled && ProgramFixture.Field<Control>(panel, "saveButton").Enabled));
        }

        [Fact]
        public void AlertScriptThatDoesNotValidateIsNotStarted()
        {
            var panel = OpenDocument<AlertScriptPanel>("OnAlertScriptClick");
            program.Run(() =>
            {
                ProgramFixture.Field<NTextBox>(panel, "scriptNameBox").Text = "Broken";
                // Setting the button's Tag directly takes the place of the symbol picker; the
                // earlier test shows that the pick lands there.
                ProgramFixture.Field<Button>(panel, "configureButton").Tag = new AlertData { Symbol = "USDJPY" };
                // The stray closing parenthesis is what the validation must refuse.
                ProgramFixture.Field<NTextBox>(panel, "firstScriptBox").Text = "CLOSE > OPEN)";
            });

            Press(panel, "startButton");
            // The message box class is matched by type name, because the test cannot reference
            // that type.
            var refusal = program.WaitForForm<Form>(form => form.GetType().Name == "MessageBoxForm");
            Assert.Contains("\")\" without \"(\"", program.Run(() => ProgramFixture.MessageText(refusal)));
            // Answering No closes the refusal. The panel must then not have started.
            program.Run(() => refusal.DialogResult = DialogResult.No);

            // A null chart panel shows that Start stopped at validation.
            Assert.Null(program.Run(() => ProgramFixture.Field<StockChartPanel>(panel, "chartPanel")));
        }

        [Fact]
        public void AlertManagerScansTheSymbolsFile()
        {
            string symbols = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            // The file holds a duplicate (GC) and a symbol with no data (NOSUCH).
            File.WriteAllLines(symbols, new[] { "USDJPY", "GC", "NOSUCH", "GC" });
            ProgramFixture.Setting("ScanSymbols", symbols);
            // An empty default script leaves the rows with no script, so only the symbols file
            // decides the rows.
            ProgramFixture.Setting("Script", string.Empty);
            var manager = OpenDocument<AlertManagerControl>("OnAlertManagerClick");

            Press(manager, "ToggleButton");
            var settings = program.WaitForForm<ScanSettingsForm>();
            // GetSymbols keeps the file's order and drops the second GC, but it still lists
            // NOSUCH.
            Assert.Equal(new[] { "USDJPY", "GC", "NOSUCH" }, program.Run(() => manager.GetSymbols().ToArray()));
            program.Run(() => ProgramFixture.Field<Button>(settings, "OkButton").PerformClick());

            var grid = ProgramFixture.Field<DataGridView>(manager, "ResultsGrid");
            // Only two rows appear, so NOSUCH, which was listed, gets no row in the grid.
            ProgramFixture.WaitFor(() => program.Run(() => grid.Rows.Count) == 2, "a row for each known symbol");
            // The rows are sorted before comparing, because the grid's row order is not fixed by
            // the scan.
            Assert.Equal(new[] { "GC", "USDJPY" }, program.Run(() => grid.Rows.Cast<DataGridViewRow>().Select(row => (string)row.Cells["TickerCol"].Value).OrderBy(s => s).ToArray()));
            Assert.NotNull(program.Run(() => manager.FindAlert("USDJPY")));

            // The first row whose ticker differs from the selected row is chosen, so the click
            // must switch the dialog to another symbol rather than reuse the current one.
            int row = program.Run(() => grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["TickerCol"].Value != (string)grid.SelectedRows[0].Cells["TickerCol"].Value).Index);
            string ticker = program.Run(() => (string)grid.Rows[row].Cells["TickerCol"].Value);
            var cellClick = typeof(DataGridView).GetMethod("OnCellClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // OnCellClick is protected on DataGridView and is called by reflection with column 5.
            // It is posted because the handler shows ChartSettingsDialog modally.
            program.Session.BeginInvoke((Action)(() => cellClick.Invoke(grid, new object[] { new DataGridViewCellEventArgs(5, row) })));
            var chartSettings = program.WaitForForm<ChartSettingsDialog>();
            Assert.Equal(ticker, program.Run(() => ProgramFixture.Field<TextBox>(chartSettings, "SymbolTextBox").Text));
            // Cancel closes the dialog without applying it.
            program.Run(() => chartSettings.DialogResult = DialogResult.Cancel);
        }

        [Fact]
        public void ScanOfAShortRecordLeavesTheManagerUsable()
        {
            string name = "Short " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // The stored scan holds a single field with no separators, which is shorter than a
            // full scan record.
            new M4.modulusfe.platform.Service().SetUserData(TradingSession.ServerName, TradingSession.UserName, TradingSession.Repository, "AlertManager.Scan." + name, "GC");
            var manager = OpenDocument<AlertManagerControl>("OnAlertManagerClick");
            var list = ProgramFixture.Field<NComboBox>(manager, "SymbolCombo");
            // The manager fills its list after it opens, so the name is polled for.
            ProgramFixture.WaitFor(() => program.Run(() => list.FindStringExact(name)) >= 0, "the stored scan in the list");
            program.Run(() => list.SelectedIndex = list.FindStringExact(name));

            // Selecting the short record must not leave the list, Save or Delete disabled.
            Assert.True(program.Run(() => list.Enabled && ProgramFixture.Field<Control>(manager, "SaveButton").Enabled && ProgramFixture.Field<Control>(manager, "DeleteButton").Enabled));
        }

        /// <summary>
        /// Must run on the UI thread (callers wrap it in Run). First throws if no row has the
        /// ticker.
        /// </summary>
        private static ToggleImageButtonCell Master(AlertManagerControl manager, string ticker)
        {
            var grid = ProgramFixture.Field<DataGridView>(manager, "ResultsGrid");
            return (ToggleImageButtonCell)grid.Rows.Cast<DataGridViewRow>().First(row => (string)row.Cells["TickerCol"].Value == ticker).Cells["Master"];
        }

        [Fact]
        public void ScanIsLoadedBackWithARowsOwnScriptAndMaster()
        {
            string name = "Scan " + Guid.NewGuid().ToString("N").Substring(0, 6);
            string symbols = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllLines(symbols, new[] { "GC", "YM" });
            ProgramFixture.Setting("ScanSymbols", symbols);
            // Every row starts with this default script; YM's is then changed so the two rows
            // differ.
            ProgramFixture.Setting("Script", "CLOSE > OPEN");
            var manager = OpenDocument<AlertManagerControl>("OnAlertManagerClick");
            Press(manager, "ToggleButton");
            var settings = program.WaitForForm<ScanSettingsForm>();
            program.Run(() => ProgramFixture.Field<Button>(settings, "OkButton").PerformClick());
            // The scan fills its rows after the OK click, so both tickers are polled for.
            ProgramFixture.WaitFor(() => program.Run(() => manager.FindAlert("GC") != null && manager.FindAlert("YM") != null), "the scan's rows");
            // The edits and SaveAll run in one UI-thread call, so the save sees all of them.
            program.Run(() =>
            {
                manager.FindAlert("YM").AlertScript = "CLOSE < OPEN";
                Master(manager, "YM").SetChecked(true);
                ProgramFixture.Field<NTextBox>(manager, "NameTextBox").Text = name;
                manager.SaveAll();
            });

            // A second manager must rebuild the rows from the stored scan, keeping YM's own script
            // and checked Master while GC keeps the default and stays unchecked.
            var loaded = OpenDocument<AlertManagerControl>("OnAlertManagerClick");
            var list = ProgramFixture.Field<NComboBox>(loaded, "SymbolCombo");
            ProgramFixture.WaitFor(() => program.Run(() => list.FindStringExact(name)) >= 0, "the saved scan in the list");
            program.Run(() => list.SelectedIndex = list.FindStringExact(name));
            ProgramFixture.WaitFor(() => program.Run(() => loaded.FindAlert("GC") != null && loaded.FindAlert("YM") != null), "the loaded scan's rows");
            Assert.Equal("CLOSE < OPEN", program.Run(() => loaded.FindAlert("YM").AlertScript));
            Assert.Equal("CLOSE > OPEN", program.Run(() => loaded.FindAlert("GC").AlertScript));
            Assert.True(program.Run(() => Master(loaded, "YM").IsChecked()));
            Assert.False(program.Run(() => Master(loaded, "GC").IsChecked()));
        }

        [Fact]
        public void ScanDeleteLeavesTheAlertScriptOfTheSameName()
        {
            string name = "Same " + Guid.NewGuid().ToString("N").Substring(0, 6);
            var service = new M4.modulusfe.platform.Service();
            Func<string, string> stored = key => service.GetUserData(TradingSession.ServerName, TradingSession.UserName, TradingSession.Repository, key);
            // An alert script is stored under the same name as the scan that is about to be saved.
            service.SetUserData(TradingSession.ServerName, TradingSession.UserName, TradingSession.Repository, "AlertScripts.Script." + name, "kept");
            var manager = OpenDocument<AlertManagerControl>("OnAlertManagerClick");
            var list = ProgramFixture.Field<NComboBox>(manager, "SymbolCombo");
            program.Run(() =>
            {
                ProgramFixture.Field<NTextBox>(manager, "NameTextBox").Text = name;
                // SaveAll stores the scan under the name in the box, and the list then offers it
                // for selection.
                manager.SaveAll();
                list.SelectedIndex = list.FindStringExact(name);
            });

            // Delete asks for confirmation, which is why it is posted and then answered.
            Press(manager, "DeleteButton");
            var question = program.WaitForForm<Form>(form => form.GetType().Name == "MessageBoxForm");
            program.Run(() => question.DialogResult = DialogResult.OK);
            // The wait ends when either entry reads empty. A delete that hit the alert script
            // instead of the scan would also end the wait, and the second assert would then fail.
            ProgramFixture.WaitFor(() => stored("AlertManager.Scan." + name) == string.Empty || stored("AlertScripts.Script." + name) == string.Empty, "a deletion");
            Assert.Equal(string.Empty, stored("AlertManager.Scan." + name));
            Assert.Equal("kept", stored("AlertScripts.Script." + name));
        }
    }
}
