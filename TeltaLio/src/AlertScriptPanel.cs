/*
 * Hosts four trading-alert scripts: the user edits them, saves and loads them as named user data
 * through a server service, and runs them against one symbol's bars. The constructor creates four
 * alerts, each wired to its own handler, and fills the saved-script list. Start validates the
 * settings and scripts, then opens a chart asynchronously; OnChartOpened loads the history bars
 * into every alert, assigns each alert its script, and starts a timer that pushes the newest bar
 * into all four. The signal handlers share four flags, add rows to a grid, and, when trading is
 * enabled, build trade records through the embedded edit view. The start button's caption doubles
 * as the running/idle state.
 */
using M4;
using M4.DataServer;
using M4.modulusfe.platform;
using Nevron.UI;
using Nevron.UI.WinForm.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TradeScriptLib;

/// <summary>
/// A docked document client; its Name, set at the end of InitializeComponent, is what
/// UpdateDocumentTitle matches when it looks for this panel's document.
/// </summary>
public sealed class AlertScriptPanel : UserControl
{
	/// <summary>
	/// Set by OnChartOpened and read on every timer tick; its ScriptPanelCount goes up on a
	/// successful load and down on stop or DetachSeries.
	/// </summary>
	private StockChartPanel chartPanel;

	/// <summary>
	/// Runs the first tab's script; it also supplies the last record's date when the timer edits a
	/// bar in place.
	/// </summary>
	private readonly Alert buyAlert;

	/// <summary>
	/// Runs the second tab's script on the same bars as the other alerts.
	/// </summary>
	private readonly Alert sellAlert;

	/// <summary>
	/// Runs the third tab's script; when it fires, it builds a Sell record.
	/// </summary>
	private readonly Alert buyToSellAlert;

	/// <summary>
	/// Runs the fourth tab's script; when it fires, it builds a Buy record.
	/// </summary>
	private readonly Alert sellToBuyAlert;

	/// <summary>
	/// A handler acts only while its own flag is false; it then sets that flag and clears some of
	/// the others, so repeats are ignored until another signal re-arms it. Example: buy, buy, sell
	/// adds only two rows, one buy and one sell.
	/// </summary>
	private bool buySignaled;

	private bool sellSignaled;

	private bool buySellSignaled;

	private bool sellBuySignaled;

	/// <summary>
	/// Static, so the 15-second log throttle is shared by every panel instance; it starts at
	/// DateTime.MinValue, so the first buy log always passes.
	/// </summary>
	private static DateTime lastBuyLog;

	private static DateTime lastSellLog;

	/// <summary>
	/// The chart's record count at the previous tick (or the history length after loading); a
	/// change means a new bar must be appended.
	/// </summary>
	private int lastRecordCount;

	/// <summary>
	/// May be null when the monitor returns no edit form; every use is guarded.
	/// </summary>
	private EditableView tradeView;

	/// <summary>
	/// Stores scripts as user data keyed by server, user, repository and a fixed prefix plus the
	/// script name.
	/// </summary>
	private Service service;

	/// <summary>
	/// The monitor given to the constructor; it supplies the edit form, the symbol picker and the
	/// asynchronous chart opening.
	/// </summary>
	private MarketDataView marketView;

	private IContainer components;

	internal Panel bottomPanel;

	internal NTextBox thirdScriptBox;

	internal NTabPage fourthTab;

	internal NTextBox fourthScriptBox;

	internal ImageList tabImages;

	internal NTabPage thirdTab;

	internal NTextBox secondScriptBox;

	internal NTabControl scriptTabs;

	internal NTabPage firstTab;

	internal NTextBox firstScriptBox;

	internal NTabPage secondTab;

	internal NComboBox scriptList;

	internal NGrouper parametersGroup;

	internal NComboBox periodicityCombo;

	internal Label stepLabel;

	internal Label periodicityLabel;

	internal Label capacityLabel;

	internal Label nameLabel;

	internal NGrouper recordsGroup;

	internal NButton deleteButton;

	internal NGrouper scriptGroup;

	internal Label scriptListLabel;

	internal NButton saveButton;

	internal NTextBox scriptNameBox;

	internal Label scriptNameLabel;

	internal NCheckBox enableCheckBox;

	internal NButton startButton;

	/// <summary>
	/// Interval is 500 ms; only OnChartOpened enables it, and ResetAlerts disables it.
	/// </summary>
	internal Timer pollTimer;

	internal NButton reportButton;

	private TableLayoutPanel layoutTable;

	private Panel mainPanel;

	private Panel buttonPanel;

	internal NButton configureButton;

	internal NNumericUpDown lengthNumeric;

	internal NNumericUpDown periodNumeric;

	/// <summary>
	/// Each row is a time and a signal caption, added only by the four signal handlers.
	/// </summary>
	private DataGridView signalGrid;

	private DataGridViewTextBoxColumn dateColumn;

	private DataGridViewTextBoxColumn signalColumn;

	private DataGridViewTextBoxColumn spareDateColumn;

	private DataGridViewTextBoxColumn spareSignalColumn;

	/// <summary>
	/// InitializeComponent must run first, because every step below uses its controls.
	/// </summary>
	public AlertScriptPanel(StatusMonitor monitor)
	{
		InitializeComponent();
		marketView = monitor;
		service = new Service();
		buyAlert = CreateAlert(new AlertEventHandler(OnBuySignal));
		sellAlert = CreateAlert(new AlertEventHandler(OnSellSignal));
		buyToSellAlert = CreateAlert(new AlertEventHandler(OnBuyToSellSignal));
		sellToBuyAlert = CreateAlert(new AlertEventHandler(OnSellToBuySignal));
		// Tags are matched by position to the four combo items added in InitializeComponent: item
		// 1 gets h1Hour. The loop stops at the shorter of the two lengths.
		HistoryPeriodicity[] periods = new HistoryPeriodicity[4] { HistoryPeriodicity.h1Minute, HistoryPeriodicity.h1Hour, HistoryPeriodicity.h1Day, HistoryPeriodicity.h1Week };
		for (int index = 0; index < periods.Length && index < periodicityCombo.Items.Count; index++)
		{
			periodicityCombo.Items[index].Tag = periods[index];
		}
		periodicityCombo.SelectedIndex = 0;
		// The edit view fills bottomPanel, which starts disabled and follows the enable check box.
		tradeView = marketView.CreateRecordEditForm();
		if (tradeView != null)
		{
			tradeView.Dock = DockStyle.Fill;
			bottomPanel.Controls.Add(tradeView);
		}
		LoadScriptList();
	}

	/// <summary>
	/// Each alert gets the shared license string and one handler, which runs when its script fires
	/// with the source alert's name and a value.
	/// </summary>
	private static Alert CreateAlert(AlertEventHandler handler)
	{
		Alert alert = new AlertClass();
		((IAlert)alert).License = StringTable.DecodeString(-1737398982);
		alert.Alert += handler;
		return alert;
	}

	/// <summary>
	/// Empties the records and scripts of all four alerts and stops the timer; the signal flags and
	/// grid rows are left as they are.
	/// </summary>
	public void ResetAlerts()
	{
		buyAlert.ClearRecords();
		sellAlert.ClearRecords();
		buyToSellAlert.ClearRecords();
		sellToBuyAlert.ClearRecords();
		buyAlert.AlertScript = string.Empty;
		sellAlert.AlertScript = string.Empty;
		buyToSellAlert.AlertScript = string.Empty;
		sellToBuyAlert.AlertScript = string.Empty;
		pollTimer.Enabled = false;
	}

	/// <summary>
	/// The chart count is decremented only if a chart was ever opened.
	/// </summary>
	public void DetachSeries()
	{
		ResetAlerts();
		if (chartPanel != null)
		{
			chartPanel.ScriptPanelCount--;
		}
	}

	/// <summary>
	/// With confirm, a yes/no prompt names the script (a fixed default name when the box is empty);
	/// No aborts before validation. Controls stay disabled during the service call.
	/// </summary>
	public void SaveScript(bool confirm)
	{
		string name = scriptNameBox.Text;
		if (confirm)
		{
			if (name == string.Empty)
			{
				name = StringTable.DecodeString(-1737399667);
			}
			if (MessageBox.Show(string.Concat(StringTable.DecodeString(-1737399650), name, StringTable.DecodeString(-1737399637)), StringTable.DecodeString(-1737399646), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
		}
		if (!ValidateSettings())
		{
			return;
		}
		saveButton.Enabled = false;
		deleteButton.Enabled = false;
		scriptList.Enabled = false;
		// The same character splits the data in LoadSelectedScript, so a field that contains it
		// would split into extra fields when loaded.
		string separator = CultureStrings.IntToChar(134).ToString();
		// Field order is the index contract LoadSelectedScript reads: 0 settings, 1 periodicity
		// text, 2 period, 3 length, 4-7 scripts, 8 enable flag, 9 trade settings. The bool is
		// formatted as True or False, which Convert.ToBoolean reads back.
		object[] fields = new object[19]
		{
			(configureButton.Tag as AlertData).ToText(),
			separator,
			periodicityCombo.Text,
			separator,
			periodNumeric.Value.ToString(),
			separator,
			lengthNumeric.Value.ToString(),
			separator,
			firstScriptBox.Text,
			separator,
			secondScriptBox.Text,
			separator,
			thirdScriptBox.Text,
			separator,
			fourthScriptBox.Text,
			separator,
			enableCheckBox.Checked,
			separator,
			(tradeView != null) ? tradeView.GetSettings() : string.Empty
		};
		string data = string.Concat(fields);
		try
		{
			// A service failure only shows a message; the list refresh below still runs.
			service.SetUserData(TradingSession.ServerName, TradingSession.UserName, TradingSession.Repository, string.Concat(StringTable.DecodeString(-1737399628), name), data);
		}
		catch (Exception)
		{
			MessageBox.Show(StringTable.DecodeString(-1737399593), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
		// A name not yet in the list is new, so the list is reloaded and the new entry selected;
		// that selection raises SelectedIndexChanged and reloads the data just saved.
		bool found = false;
		for (int index = 0; index <= scriptList.Items.Count - 1; index++)
		{
			if (scriptList.Items[index].Text == scriptNameBox.Text)
			{
				found = true;
				break;
			}
		}
		if (!found)
		{
			LoadScriptList();
			for (int index = 0; index <= scriptList.Items.Count - 1; index++)
			{
				if (scriptList.Items[index].Text == name)
				{
					scriptList.SelectedIndex = index;
					break;
				}
			}
		}
		UpdateDocumentTitle(scriptNameBox.Text);
		saveButton.Enabled = true;
		// Delete is re-enabled only when a list entry is selected.
		if (scriptList.SelectedIndex > -1)
		{
			deleteButton.Enabled = true;
		}
		scriptList.Enabled = true;
	}

	/// <summary>
	/// Locks or unlocks every editing area, so scripts and settings can't change while alerts run.
	/// </summary>
	private void SetEditingEnabled(bool enabled)
	{
		scriptGroup.Enabled = enabled;
		parametersGroup.Enabled = enabled;
		scriptTabs.Enabled = enabled;
		enableCheckBox.Enabled = enabled;
		bottomPanel.Enabled = enabled;
	}

	/// <summary>
	/// Acts only when the start button shows the running caption: it unchecks trading, restores the
	/// idle caption and green border, and clears the alerts.
	/// </summary>
	private void StopCalculation()
	{
		if (startButton.Text == StringTable.DecodeString(-1737399793))
		{
			enableCheckBox.Checked = false;
			startButton.Text = StringTable.DecodeString(-1737399783);
			startButton.Border.BaseColor = Color.LimeGreen;
			startButton.Border.Update();
			ResetAlerts();
		}
	}

	/// <summary>
	/// Any service exception is swallowed; names then stays null and the current list is kept. Only
	/// keys with the script prefix are listed, shown without the prefix.
	/// </summary>
	private void LoadScriptList()
	{
		string[] names = null;
		try
		{
			object[] entries = service.ListUserData(TradingSession.ServerName, TradingSession.UserName, TradingSession.Repository);
			if (entries != null)
			{
				names = new string[entries.Length];
				for (int index = 0; index < entries.Length; index++)
				{
					names[index] = entries[index].ToString();
				}
			}
		}
		catch
		{
		}
		if (names != null)
		{
			scriptList.Items.Clear();
			for (int index = 0; index <= names.Length - 1; index++)
			{
				if (names[index].StartsWith(StringTable.DecodeString(-1737399628)))
				{
					scriptList.Items.Add(names[index].Replace(StringTable.DecodeString(-1737399628), string.Empty));
				}
			}
		}
	}

	/// <summary>
	/// An empty selection does nothing. On a service failure, the controls are re-enabled and
	/// nothing is loaded.
	/// </summary>
	private void LoadSelectedScript()
	{
		string text = scriptList.Text;
		if (text != string.Empty)
		{
			saveButton.Enabled = false;
			deleteButton.Enabled = false;
			scriptList.Enabled = false;
			string data;
			try
			{
				data = service.GetUserData(TradingSession.ServerName, TradingSession.UserName, TradingSession.Repository, StringTable.DecodeString(-1737399628) + text);
			}
			catch (Exception)
			{
				MessageBox.Show(StringTable.DecodeString(-1737399772), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				saveButton.Enabled = true;
				deleteButton.Enabled = true;
				scriptList.Enabled = true;
				return;
			}
			string[] array = data.Split(new char[1] { CultureStrings.IntToChar(134) });
			// Data with fewer than 8 fields is ignored; field 8 (enable) and field 9 (trade
			// settings) are optional, defaulting to off and unchanged.
			if (array.Length >= 8)
			{
				AlertData settings = new AlertData();
				settings.FromText(array[0]);
				if (settings != null)
				{
					configureButton.Tag = settings;
				}
				// Periodicity is matched by display text; if nothing matches, the current
				// selection stays.
				for (int index = 0; index <= periodicityCombo.Items.Count - 1; index++)
				{
					if (periodicityCombo.Items[index].Text == array[1])
					{
						periodicityCombo.SelectedIndex = index;
						break;
					}
				}
				// int.Parse throws on text that isn't an integer, such as a corrupted entry.
				periodNumeric.Value = int.Parse(array[2]);
				lengthNumeric.Value = int.Parse(array[3]);
				firstScriptBox.Text = array[4];
				secondScriptBox.Text = array[5];
				thirdScriptBox.Text = array[6];
				fourthScriptBox.Text = array[7];
				enableCheckBox.Checked = array.Length > 8 && Convert.ToBoolean(array[8]);
				if (tradeView != null && array.Length > 9)
				{
					tradeView.FromText(array[9]);
				}
				scriptNameBox.Text = scriptList.Text;
				startButton.Text = StringTable.DecodeString(-1737399783);
				startButton.Border.BaseColor = Color.LimeGreen;
				SetEditingEnabled(true);
				// A newly loaded script always starts idle, with its alerts cleared.
				ResetAlerts();
				startButton.Border.Update();
				UpdateDocumentTitle(scriptNameBox.Text);
				deleteButton.Enabled = scriptList.SelectedIndex == -1;
			}
			saveButton.Enabled = true;
			deleteButton.Enabled = true;
			scriptList.Enabled = true;
		}
	}

	/// <summary>
	/// Checks in order: name, symbol settings, periodicity, then the trade view (only when trading
	/// is enabled). The first failure focuses its control and shows a message.
	/// </summary>
	private bool ValidateSettings()
	{
		bool result = true;
		if (scriptNameBox.Text == string.Empty)
		{
			scriptNameBox.Focus();
			MessageBox.Show(StringTable.DecodeString(-1737399735), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			result = false;
		}
		else if (configureButton.Tag == null)
		{
			configureButton.Focus();
			MessageBox.Show(StringTable.DecodeString(-1737399712), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return false;
		}
		else if (periodicityCombo.Text == string.Empty)
		{
			periodicityCombo.Focus();
			MessageBox.Show(StringTable.DecodeString(-1737399421), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			result = false;
		}
		else if (enableCheckBox.Checked && tradeView != null)
		{
			result = tradeView.Validate();
		}
		return result;
	}

	/// <summary>
	/// Every instance shares the same Name, so the window handle comparison is what picks this
	/// panel's own document.
	/// </summary>
	private void UpdateDocumentTitle(string name)
	{
		NUIDocument[] documents = TradingSession.Instance.dockManager.DocumentManager.Documents;
		for (int index = 0; index < documents.Length; index++)
		{
			NUIDocument document = documents[index];
			if (document.Client.Name == StringTable.DecodeString(-1737399391))
			{
				AlertScriptPanel panel = (AlertScriptPanel)document.Client;
				if (panel.Handle == Handle)
				{
					document.Text = StringTable.DecodeString(-1737399374) + name;
				}
			}
		}
	}

	/// <summary>
	/// Validates the four scripts in tab order and stops at the first error: it selects that tab
	/// and builds a message from the tab's caption plus the error with a fixed substring removed.
	/// If the validator has help text, a Yes answer shows it. Returns true only when all four pass.
	/// </summary>
	private bool ValidateScripts()
	{
		TradeScriptLib.Validate validator = new ValidateClass();
		((IValidate)validator).License = StringTable.DecodeString(-1737398982);
		NTextBox[] scriptBoxes = new NTextBox[4] { firstScriptBox, secondScriptBox, thirdScriptBox, fourthScriptBox };
		// Caption ids run in parallel with scriptBoxes, one per tab.
		int[] captions = new int[4] { -1737399356, -1737399483, -1737399432, -1737400154 };
		for (int index = 0; index < scriptBoxes.Length; index++)
		{
			string error = validator.Validate(scriptBoxes[index].Text);
			if (string.IsNullOrEmpty(error))
			{
				continue;
			}
			scriptTabs.SelectedIndex = index;
			string message = StringTable.DecodeString(captions[index]) + error.Replace(StringTable.DecodeString(-1737399304), string.Empty);
			if (validator.ScriptHelp != string.Empty)
			{
				if (MessageBox.Show(message + StringTable.DecodeString(-1737399542), StringTable.DecodeString(-1737399556), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
				{
					MessageBox.Show(validator.ScriptHelp, StringTable.DecodeString(-1737399504), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			else
			{
				// With no help text, the fourth tab's error uses the Hand icon; the others use
				// Exclamation.
				MessageBox.Show(message, StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, (index == 3) ? MessageBoxIcon.Hand : MessageBoxIcon.Exclamation);
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Records the buy in the grid, builds a Buy record when trading is enabled, and writes a log
	/// line only when a marker file exists in the startup folder and more than 15 seconds have
	/// passed since the last buy log. Example: logs at 0 s and 10 s, so the second is skipped.
	/// </summary>
	private void OnBuySignal(string source, string value)
	{
		if (!buySignaled)
		{
			sellSignaled = false;
			buySellSignaled = false;
			buySignaled = true;
			signalGrid.Rows.Add(DateTime.Now, StringTable.DecodeString(-1737400109));
			if (enableCheckBox.Checked && tradeView != null)
			{
				tradeView.BuildRecord(ProductRecord.Dimensions.Buy);
			}
			// The throttle time is updated only when logging is attempted, even if WriteLog
			// throws.
			if (File.Exists(Application.StartupPath + StringTable.DecodeString(-1737400093)) && (DateTime.Now - lastBuyLog).TotalSeconds > 15.0)
			{
				try
				{
					TradingSession.Instance.WriteLog(StringTable.DecodeString(-1737400312) + source + StringTable.DecodeString(-1737400300));
				}
				catch
				{
				}
				lastBuyLog = DateTime.Now;
			}
		}
	}

	/// <summary>
	/// Mirrors OnBuySignal for sells, with its own throttle timestamp.
	/// </summary>
	private void OnSellSignal(string source, string value)
	{
		if (!sellSignaled)
		{
			buySignaled = false;
			sellBuySignaled = false;
			sellSignaled = true;
			signalGrid.Rows.Add(DateTime.Now, StringTable.DecodeString(-1737400276));
			if (enableCheckBox.Checked && tradeView != null)
			{
				tradeView.BuildRecord(ProductRecord.Dimensions.Sell);
			}
			if (File.Exists(Application.StartupPath + StringTable.DecodeString(-1737400093)) && (DateTime.Now - lastSellLog).TotalSeconds > 15.0)
			{
				try
				{
					TradingSession.Instance.WriteLog(StringTable.DecodeString(-1737400312) + source + StringTable.DecodeString(-1737400300));
				}
				catch
				{
				}
				lastSellLog = DateTime.Now;
			}
		}
	}

	/// <summary>
	/// Builds a Sell record. Unlike buy and sell, its logging has no 15-second throttle.
	/// </summary>
	private void OnBuyToSellSignal(string source, string value)
	{
		if (!buySellSignaled)
		{
			sellSignaled = false;
			buySignaled = false;
			buySellSignaled = true;
			signalGrid.Rows.Add(DateTime.Now, StringTable.DecodeString(-1737400261));
			if (enableCheckBox.Checked && tradeView != null)
			{
				tradeView.BuildRecord(ProductRecord.Dimensions.Sell);
			}
			if (File.Exists(Application.StartupPath + StringTable.DecodeString(-1737400093)))
			{
				try
				{
					TradingSession.Instance.WriteLog(StringTable.DecodeString(-1737400312) + source + StringTable.DecodeString(-1737400300));
				}
				catch
				{
				}
			}
		}
	}

	/// <summary>
	/// Builds a Buy record, logging without throttle when the marker file exists.
	/// </summary>
	private void OnSellToBuySignal(string source, string value)
	{
		if (!sellBuySignaled)
		{
			sellSignaled = false;
			buySignaled = false;
			sellBuySignaled = true;
			signalGrid.Rows.Add(DateTime.Now, StringTable.DecodeString(-1737400251));
			if (enableCheckBox.Checked && tradeView != null)
			{
				tradeView.BuildRecord(ProductRecord.Dimensions.Buy);
			}
			if (File.Exists(Application.StartupPath + StringTable.DecodeString(-1737400093)))
			{
				try
				{
					TradingSession.Instance.WriteLog(StringTable.DecodeString(-1737400312) + source + StringTable.DecodeString(-1737400300));
				}
				catch
				{
				}
			}
		}
	}

	/// <summary>
	/// Idle caption: scripts are validated only if the settings pass. The panel is then locked and
	/// the button disabled until OnChartOpened re-enables it. Running caption: restores idle,
	/// clears the alerts and decrements the chart count.
	/// </summary>
	private void StartButton_Click(object sender, EventArgs e)
	{
		if (startButton.Text == StringTable.DecodeString(-1737399783))
		{
			SubscriptionRequest request = new SubscriptionRequest();
			if (ValidateSettings() && ValidateScripts())
			{
				startButton.Text = StringTable.DecodeString(-1737399793);
				startButton.Border.BaseColor = Color.Red;
				SetEditingEnabled(false);
				startButton.Border.Update();
				startButton.Enabled = false;
				// Stays Minutely unless the selected item carries a HistoryPeriodicity tag from
				// the constructor.
				Periodicity periodicity = Periodicity.Minutely;
				if (periodicityCombo.SelectedIndex != -1 && periodicityCombo.Items[periodicityCombo.SelectedIndex].Tag != null && periodicityCombo.Items[periodicityCombo.SelectedIndex].Tag is HistoryPeriodicity)
				{
					HistoryPeriodicity history = (HistoryPeriodicity)periodicityCombo.Items[periodicityCombo.SelectedIndex].Tag;
					periodicity = Placeholder.ToPeriod(history);
					Placeholder.ToInterval(history);
				}
				request.period = periodicity;
				request.source = configureButton.Tag as AlertData;
				request.interval = (int)periodNumeric.Value;
				request.length = (int)lengthNumeric.Value;
				// OnChartOpened runs when the chart is ready and does the actual loading.
				marketView.OpenChartAsync(request, new Action<StockChartPanel>(OnChartOpened));
			}
		}
		else
		{
			startButton.Text = StringTable.DecodeString(-1737399783);
			startButton.Border.BaseColor = Color.LimeGreen;
			SetEditingEnabled(true);
			startButton.Border.Update();
			ResetAlerts();
			if (chartPanel != null)
			{
				chartPanel.ScriptPanelCount--;
			}
		}
	}

	private void ReportButton_Click(object sender, EventArgs e)
	{
		TradingSession.Instance.OpenBrowser(StringTable.DecodeString(-1737400210), StringTable.DecodeString(-1737399917));
	}

	/// <summary>
	/// The bottom edit panel follows the check box; checking writes two log lines, unchecking
	/// writes one.
	/// </summary>
	private void EnableCheckBox_CheckedChanged(object sender, EventArgs e)
	{
		bottomPanel.Enabled = enableCheckBox.Checked;
		if (enableCheckBox.Checked)
		{
			TradingSession.Instance.WriteLog(StringTable.DecodeString(-1737399876));
			TradingSession.Instance.WriteLog(StringTable.DecodeString(-1737399844));
		}
		else
		{
			TradingSession.Instance.WriteLog(StringTable.DecodeString(-1737399811));
		}
	}

	private void SaveButton_Click(object sender, EventArgs e)
	{
		SaveScript(false);
	}

	private void ScriptList_SelectedIndexChanged(object sender, EventArgs e)
	{
		LoadSelectedScript();
	}

	/// <summary>
	/// Deletion writes an empty value under the script's key, then reloads the list and selects the
	/// last entry, which loads it. If the list is empty, the index becomes -1.
	/// </summary>
	private void DeleteButton_Click(object sender, EventArgs e)
	{
		if (scriptList.Text != string.Empty && MessageBox.Show(StringTable.DecodeString(-1737400036) + scriptList.Text + StringTable.DecodeString(-1737400024), StringTable.DecodeString(-1737399646), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
		{
			string name = scriptList.Text;
			try
			{
				service.SetUserData(TradingSession.ServerName, TradingSession.UserName, TradingSession.Repository, StringTable.DecodeString(-1737399628) + name, string.Empty);
				LoadScriptList();
				scriptList.SelectedIndex = scriptList.Items.Count - 1;
			}
			catch (Exception)
			{
				MessageBox.Show(StringTable.DecodeString(-1737400032), StringTable.DecodeString(-1737399556), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}

	/// <summary>
	/// The picker is pre-filled with the current query; only OK replaces the Tag, which
	/// ValidateSettings requires and SaveScript serializes.
	/// </summary>
	private void ConfigureButton_Click(object sender, EventArgs e)
	{
		SettingsFormBase picker = marketView.CreateSymbolPicker();
		if (configureButton.Tag != null)
		{
			picker.OnQueryChanged(configureButton.Tag as AlertData);
		}
		if (picker.ShowDialog() == DialogResult.OK)
		{
			configureButton.Tag = picker.GetQuery();
		}
	}

	/// <summary>
	/// Reads the bar at index count from the chart's series named by symbol plus a suffix. If the
	/// count changed, the bar is appended to all four alerts; if not, the last record is edited in
	/// place using buyAlert's last date. Example: 100 bars loaded, a tick at count 100 edits, a
	/// tick at 101 appends and stores 101.
	/// </summary>
	private void PollTimer_Tick(object sender, EventArgs e)
	{
		long count = chartPanel.StockChart.RecordCount;
		string symbol = chartPanel.StockChart.Symbol;
		double jdate = chartPanel.StockChart.GetJDate(symbol + StringTable.DecodeString(-1737399997), (int)count);
		double open = chartPanel.StockChart.GetValue(symbol + StringTable.DecodeString(-1737399978), (int)count);
		double high = chartPanel.StockChart.GetValue(symbol + StringTable.DecodeString(-1737399958), (int)count);
		double low = chartPanel.StockChart.GetValue(symbol + StringTable.DecodeString(-1737399938), (int)count);
		double close = chartPanel.StockChart.GetValue(symbol + StringTable.DecodeString(-1737399997), (int)count);
		JulianDates.FromJulianDate(jdate);
		// Volume is rounded, then cast to int for the alert record calls.
		long volume = (long)Math.Round(chartPanel.StockChart.GetValue(symbol + StringTable.DecodeString(-1737399949), (int)count));
		if (count != lastRecordCount)
		{
			buyAlert.AppendRecord(jdate, open, high, low, close, (int)volume);
			sellAlert.AppendRecord(jdate, open, high, low, close, (int)volume);
			buyToSellAlert.AppendRecord(jdate, open, high, low, close, (int)volume);
			sellToBuyAlert.AppendRecord(jdate, open, high, low, close, (int)volume);
		}
		else
		{
			jdate = buyAlert.GetJDate(buyAlert.RecordCount);
			buyAlert.EditRecord(jdate, open, high, low, close, (int)volume);
			sellAlert.EditRecord(jdate, open, high, low, close, (int)volume);
			buyToSellAlert.EditRecord(jdate, open, high, low, close, (int)volume);
			sellToBuyAlert.EditRecord(jdate, open, high, low, close, (int)volume);
		}
		lastRecordCount = (int)count;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds and lays out the controls and wires their events. The numeric boxes have a minimum of
	/// 1, with defaults of 1 (period) and 250 (length); the four periodicity items are added in the
	/// order the constructor tags them.
	/// </summary>
	private void InitializeComponent()
	{
		components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(AlertScriptPanel));
		DataGridViewCellStyle rowStyle = new DataGridViewCellStyle();
		bottomPanel = new Panel();
		thirdScriptBox = new NTextBox();
		fourthTab = new NTabPage();
		fourthScriptBox = new NTextBox();
		tabImages = new ImageList(components);
		thirdTab = new NTabPage();
		secondScriptBox = new NTextBox();
		scriptTabs = new NTabControl();
		firstTab = new NTabPage();
		firstScriptBox = new NTextBox();
		secondTab = new NTabPage();
		scriptList = new NComboBox();
		parametersGroup = new NGrouper();
		lengthNumeric = new NNumericUpDown();
		periodNumeric = new NNumericUpDown();
		configureButton = new NButton();
		periodicityCombo = new NComboBox();
		stepLabel = new Label();
		periodicityLabel = new Label();
		capacityLabel = new Label();
		nameLabel = new Label();
		recordsGroup = new NGrouper();
		signalGrid = new DataGridView();
		dateColumn = new DataGridViewTextBoxColumn();
		signalColumn = new DataGridViewTextBoxColumn();
		deleteButton = new NButton();
		scriptGroup = new NGrouper();
		scriptListLabel = new Label();
		saveButton = new NButton();
		scriptNameBox = new NTextBox();
		scriptNameLabel = new Label();
		enableCheckBox = new NCheckBox();
		startButton = new NButton();
		pollTimer = new Timer(components);
		reportButton = new NButton();
		layoutTable = new TableLayoutPanel();
		mainPanel = new Panel();
		buttonPanel = new Panel();
		spareDateColumn = new DataGridViewTextBoxColumn();
		spareSignalColumn = new DataGridViewTextBoxColumn();
		fourthTab.SuspendLayout();
		thirdTab.SuspendLayout();
		scriptTabs.SuspendLayout();
		firstTab.SuspendLayout();
		secondTab.SuspendLayout();
		((ISupportInitialize)parametersGroup).BeginInit();
		parametersGroup.SuspendLayout();
		((ISupportInitialize)lengthNumeric).BeginInit();
		((ISupportInitialize)periodNumeric).BeginInit();
		((ISupportInitialize)recordsGroup).BeginInit();
		recordsGroup.SuspendLayout();
		((ISupportInitialize)signalGrid).BeginInit();
		((ISupportInitialize)scriptGroup).BeginInit();
		scriptGroup.SuspendLayout();
		layoutTable.SuspendLayout();
		mainPanel.SuspendLayout();
		buttonPanel.SuspendLayout();
		SuspendLayout();
		bottomPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		bottomPanel.Enabled = false;
		bottomPanel.Location = new Point(3, 454);
		bottomPanel.Name = StringTable.DecodeString(-1737396603);
		bottomPanel.Size = new Size(718, 146);
		bottomPanel.TabIndex = 153;
		thirdScriptBox.Dock = DockStyle.Fill;
		thirdScriptBox.Location = new Point(0, 0);
		thirdScriptBox.Multiline = true;
		thirdScriptBox.Name = StringTable.DecodeString(-1737396586);
		thirdScriptBox.Palette.Control = SystemColors.Control;
		thirdScriptBox.Palette.ControlBorder = Color.FromArgb(171, 173, 179);
		thirdScriptBox.Palette.Scheme = ColorScheme.Custom;
		thirdScriptBox.ScrollBars = ScrollBars.Both;
		thirdScriptBox.Size = new Size(710, 254);
		thirdScriptBox.TabIndex = 10;
		fourthTab.Controls.Add(fourthScriptBox);
		fourthTab.ImageIndex = 3;
		fourthTab.Location = new Point(4, 29);
		fourthTab.Name = StringTable.DecodeString(-1737396546);
		fourthTab.Size = new Size(710, 254);
		fourthTab.TabIndex = 4;
		fourthTab.Text = StringTable.DecodeString(-1737396532);
		fourthScriptBox.Dock = DockStyle.Fill;
		fourthScriptBox.Location = new Point(0, 0);
		fourthScriptBox.Multiline = true;
		fourthScriptBox.Name = StringTable.DecodeString(-1737396524);
		fourthScriptBox.Palette.Control = SystemColors.Control;
		fourthScriptBox.Palette.ControlBorder = Color.FromArgb(171, 173, 179);
		fourthScriptBox.Palette.Scheme = ColorScheme.Custom;
		fourthScriptBox.ScrollBars = ScrollBars.Both;
		fourthScriptBox.Size = new Size(710, 254);
		fourthScriptBox.TabIndex = 11;
		tabImages.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.DecodeString(-1737396485));
		tabImages.TransparentColor = Color.Fuchsia;
		tabImages.Images.SetKeyName(0, string.Empty);
		tabImages.Images.SetKeyName(1, string.Empty);
		tabImages.Images.SetKeyName(2, string.Empty);
		tabImages.Images.SetKeyName(3, string.Empty);
		thirdTab.Controls.Add(thirdScriptBox);
		thirdTab.ImageIndex = 2;
		thirdTab.Location = new Point(4, 29);
		thirdTab.Name = StringTable.DecodeString(-1737396705);
		thirdTab.Size = new Size(710, 254);
		thirdTab.TabIndex = 3;
		thirdTab.Text = StringTable.DecodeString(-1737396690);
		secondScriptBox.Dock = DockStyle.Fill;
		secondScriptBox.Location = new Point(0, 0);
		secondScriptBox.Multiline = true;
		secondScriptBox.Name = StringTable.DecodeString(-1737396681);
		secondScriptBox.Palette.Control = SystemColors.Control;
		secondScriptBox.Palette.ControlBorder = Color.FromArgb(171, 173, 179);
		secondScriptBox.Palette.Scheme = ColorScheme.Custom;
		secondScriptBox.ScrollBars = ScrollBars.Both;
		secondScriptBox.Size = new Size(710, 254);
		secondScriptBox.TabIndex = 9;
		scriptTabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		scriptTabs.Controls.Add(firstTab);
		scriptTabs.Controls.Add(secondTab);
		scriptTabs.Controls.Add(thirdTab);
		scriptTabs.Controls.Add(fourthTab);
		scriptTabs.ImageList = tabImages;
		scriptTabs.Location = new Point(3, 129);
		scriptTabs.Name = StringTable.DecodeString(-1737396669);
		scriptTabs.Padding = new Padding(4, 29, 4, 4);
		scriptTabs.Palette.Control = Color.FromArgb(247, 247, 249);
		scriptTabs.Palette.ControlBorder = Color.FromArgb(146, 146, 146);
		scriptTabs.Palette.Scheme = ColorScheme.Custom;
		scriptTabs.Selectable = true;
		scriptTabs.SelectedIndex = 0;
		scriptTabs.Size = new Size(718, 287);
		scriptTabs.TabIndex = 152;
		firstTab.Controls.Add(firstScriptBox);
		firstTab.ImageIndex = 0;
		firstTab.Location = new Point(4, 29);
		firstTab.Name = StringTable.DecodeString(-1737396654);
		firstTab.Size = new Size(710, 254);
		firstTab.TabIndex = 1;
		firstTab.Text = StringTable.DecodeString(-1737396634);
		firstScriptBox.Dock = DockStyle.Fill;
		firstScriptBox.Location = new Point(0, 0);
		firstScriptBox.Multiline = true;
		firstScriptBox.Name = StringTable.DecodeString(-1737396619);
		firstScriptBox.Palette.Control = SystemColors.Control;
		firstScriptBox.Palette.ControlBorder = Color.FromArgb(171, 173, 179);
		firstScriptBox.Palette.Scheme = ColorScheme.Custom;
		firstScriptBox.ScrollBars = ScrollBars.Both;
		firstScriptBox.Size = new Size(710, 254);
		firstScriptBox.TabIndex = 8;
		secondTab.Controls.Add(secondScriptBox);
		secondTab.ImageIndex = 1;
		secondTab.Location = new Point(4, 29);
		secondTab.Name = StringTable.DecodeString(-1737396350);
		secondTab.Size = new Size(710, 254);
		secondTab.TabIndex = 2;
		secondTab.Text = StringTable.DecodeString(-1737396331);
		scriptList.ListProperties.ColumnOnLeft = false;
		scriptList.Location = new Point(81, 72);
		scriptList.Name = StringTable.DecodeString(-1737396317);
		scriptList.Palette.Scheme = ColorScheme.Autumn;
		scriptList.Size = new Size(179, 22);
		scriptList.TabIndex = 2;
		scriptList.SelectedIndexChanged += new EventHandler(ScriptList_SelectedIndexChanged);
		parametersGroup.Controls.Add(lengthNumeric);
		parametersGroup.Controls.Add(periodNumeric);
		parametersGroup.Controls.Add(configureButton);
		parametersGroup.Controls.Add(periodicityCombo);
		parametersGroup.Controls.Add(stepLabel);
		parametersGroup.Controls.Add(periodicityLabel);
		parametersGroup.Controls.Add(capacityLabel);
		parametersGroup.Controls.Add(nameLabel);
		parametersGroup.FooterItem.ContentAlign = ContentAlignment.MiddleRight;
		parametersGroup.FooterItem.Text = StringTable.DecodeString(-1737396301);
		parametersGroup.FooterItem.Visible = false;
		parametersGroup.HeaderItem.Text = StringTable.DecodeString(-1737396282);
		parametersGroup.Location = new Point(367, 4);
		parametersGroup.Name = StringTable.DecodeString(-1737396268);
		parametersGroup.Palette.Scheme = ColorScheme.Autumn;
		parametersGroup.Size = new Size(354, 119);
		parametersGroup.TabIndex = 147;
		parametersGroup.Text = StringTable.DecodeString(-1737396282);
		lengthNumeric.Location = new Point(243, 68);
		lengthNumeric.Maximum = new decimal(new int[4] { -727379968, 232, 0, 0 });
		lengthNumeric.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
		lengthNumeric.Name = StringTable.DecodeString(-1737396250);
		lengthNumeric.Palette.Scheme = ColorScheme.Autumn;
		lengthNumeric.Size = new Size(76, 20);
		lengthNumeric.TabIndex = 146;
		lengthNumeric.Value = new decimal(new int[4] { 250, 0, 0, 0 });
		periodNumeric.Location = new Point(243, 38);
		periodNumeric.Maximum = new decimal(new int[4] { -727379968, 232, 0, 0 });
		periodNumeric.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
		periodNumeric.Name = StringTable.DecodeString(-1737396237);
		periodNumeric.Palette.Scheme = ColorScheme.Autumn;
		periodNumeric.Size = new Size(76, 20);
		periodNumeric.TabIndex = 146;
		periodNumeric.Value = new decimal(new int[4] { 1, 0, 0, 0 });
		configureButton.Location = new Point(75, 40);
		configureButton.Name = StringTable.DecodeString(-1737396479);
		configureButton.Palette.Scheme = ColorScheme.Autumn;
		configureButton.Size = new Size(79, 18);
		configureButton.TabIndex = 145;
		configureButton.Text = StringTable.DecodeString(-1737396437);
		configureButton.UseVisualStyleBackColor = false;
		configureButton.Click += new EventHandler(ConfigureButton_Click);
		periodicityCombo.Items.AddRange(new object[4]
		{
			new NListBoxItem(StringTable.DecodeString(-1737396418), -1, false, 0, new Size(0, 0)),
			new NListBoxItem(StringTable.DecodeString(-1737396431), -1, false, 0, new Size(0, 0)),
			new NListBoxItem(StringTable.DecodeString(-1737396410), -1, false, 0, new Size(0, 0)),
			new NListBoxItem(StringTable.DecodeString(-1737396388), -1, false, 0, new Size(0, 0))
		});
		periodicityCombo.ListProperties.ColumnOnLeft = false;
		periodicityCombo.Location = new Point(75, 72);
		periodicityCombo.Name = StringTable.DecodeString(-1737396399);
		periodicityCombo.Palette.Scheme = ColorScheme.Autumn;
		periodicityCombo.Size = new Size(79, 20);
		periodicityCombo.TabIndex = 110;
		stepLabel.AutoSize = true;
		stepLabel.BackColor = Color.Transparent;
		stepLabel.Location = new Point(167, 42);
		stepLabel.Name = StringTable.DecodeString(-1737396356);
		stepLabel.Size = new Size(61, 13);
		stepLabel.TabIndex = 109;
		stepLabel.Text = StringTable.DecodeString(-1737397110);
		periodicityLabel.AutoSize = true;
		periodicityLabel.BackColor = Color.Transparent;
		periodicityLabel.Location = new Point(13, 76);
		periodicityLabel.Name = StringTable.DecodeString(-1737397097);
		periodicityLabel.Size = new Size(55, 13);
		periodicityLabel.TabIndex = 108;
		periodicityLabel.Text = StringTable.DecodeString(-1737397086);
		capacityLabel.AutoSize = true;
		capacityLabel.BackColor = Color.Transparent;
		capacityLabel.Location = new Point(170, 75);
		capacityLabel.Name = StringTable.DecodeString(-1737397072);
		capacityLabel.Size = new Size(58, 13);
		capacityLabel.TabIndex = 107;
		capacityLabel.Text = StringTable.DecodeString(-1737397027);
		nameLabel.AutoSize = true;
		nameLabel.BackColor = Color.Transparent;
		nameLabel.Location = new Point(13, 42);
		nameLabel.Name = StringTable.DecodeString(-1737397013);
		nameLabel.Size = new Size(41, 13);
		nameLabel.TabIndex = 106;
		nameLabel.Text = StringTable.DecodeString(-1737396997);
		recordsGroup.Controls.Add(signalGrid);
		recordsGroup.Dock = DockStyle.Fill;
		recordsGroup.FooterItem.ContentAlign = ContentAlignment.MiddleRight;
		recordsGroup.FooterItem.Text = StringTable.DecodeString(-1737396301);
		recordsGroup.FooterItem.Visible = false;
		recordsGroup.HeaderItem.Text = StringTable.DecodeString(-1737397234);
		recordsGroup.Location = new Point(745, 3);
		recordsGroup.Name = StringTable.DecodeString(-1737397247);
		recordsGroup.Palette.Scheme = ColorScheme.Autumn;
		recordsGroup.Size = new Size(312, 606);
		recordsGroup.TabIndex = 151;
		recordsGroup.Text = StringTable.DecodeString(-1737396282);
		signalGrid.AllowUserToAddRows = false;
		signalGrid.AllowUserToDeleteRows = false;
		signalGrid.AllowUserToOrderColumns = true;
		signalGrid.AllowUserToResizeColumns = false;
		signalGrid.AllowUserToResizeRows = false;
		signalGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
		signalGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
		signalGrid.BackgroundColor = Color.White;
		signalGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		signalGrid.ColumnHeadersVisible = false;
		signalGrid.Columns.AddRange(new DataGridViewColumn[2] { dateColumn, signalColumn });
		signalGrid.Dock = DockStyle.Fill;
		signalGrid.EditMode = DataGridViewEditMode.EditProgrammatically;
		signalGrid.Location = new Point(1, 22);
		signalGrid.MultiSelect = false;
		signalGrid.Name = StringTable.DecodeString(-1737397231);
		signalGrid.RowHeadersVisible = false;
		rowStyle.BackColor = Color.White;
		rowStyle.ForeColor = Color.Black;
		rowStyle.SelectionBackColor = Color.White;
		rowStyle.SelectionForeColor = Color.Black;
		signalGrid.RowsDefaultCellStyle = rowStyle;
		signalGrid.RowTemplate.DefaultCellStyle.BackColor = Color.White;
		signalGrid.RowTemplate.DefaultCellStyle.ForeColor = Color.Black;
		signalGrid.RowTemplate.DefaultCellStyle.SelectionBackColor = Color.White;
		signalGrid.RowTemplate.DefaultCellStyle.SelectionForeColor = Color.Black;
		signalGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
		signalGrid.Size = new Size(305, 578);
		signalGrid.TabIndex = 2;
		dateColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
		dateColumn.FillWeight = 150f;
		dateColumn.HeaderText = StringTable.DecodeString(-1737397213);
		dateColumn.Name = StringTable.DecodeString(-1737397192);
		dateColumn.Width = 150;
		signalColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
		signalColumn.FillWeight = 35.47741f;
		signalColumn.HeaderText = StringTable.DecodeString(-1737397153);
		signalColumn.Name = StringTable.DecodeString(-1737397164);
		deleteButton.Enabled = false;
		deleteButton.Location = new Point(272, 72);
		deleteButton.Name = StringTable.DecodeString(-1737397125);
		deleteButton.Palette.Scheme = ColorScheme.Autumn;
		deleteButton.Size = new Size(61, 23);
		deleteButton.TabIndex = 3;
		deleteButton.Text = StringTable.DecodeString(-1737396853);
		deleteButton.UseVisualStyleBackColor = false;
		deleteButton.Click += new EventHandler(DeleteButton_Click);
		scriptGroup.Controls.Add(deleteButton);
		scriptGroup.Controls.Add(scriptList);
		scriptGroup.Controls.Add(scriptListLabel);
		scriptGroup.Controls.Add(saveButton);
		scriptGroup.Controls.Add(scriptNameBox);
		scriptGroup.Controls.Add(scriptNameLabel);
		scriptGroup.FooterItem.ContentAlign = ContentAlignment.MiddleRight;
		scriptGroup.FooterItem.Text = StringTable.DecodeString(-1737396301);
		scriptGroup.FooterItem.Visible = false;
		scriptGroup.HeaderItem.Text = StringTable.DecodeString(-1737396835);
		scriptGroup.Location = new Point(3, 4);
		scriptGroup.Name = StringTable.DecodeString(-1737396824);
		scriptGroup.Palette.Scheme = ColorScheme.Autumn;
		scriptGroup.Size = new Size(358, 119);
		scriptGroup.TabIndex = 146;
		scriptGroup.Text = StringTable.DecodeString(-1737396282);
		scriptListLabel.AutoSize = true;
		scriptListLabel.BackColor = Color.Transparent;
		scriptListLabel.Font = new Font(StringTable.DecodeString(-1737396810), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
		scriptListLabel.ForeColor = SystemColors.WindowText;
		scriptListLabel.Location = new Point(20, 76);
		scriptListLabel.Name = StringTable.DecodeString(-1737396773);
		scriptListLabel.Size = new Size(55, 13);
		scriptListLabel.TabIndex = 134;
		scriptListLabel.Text = StringTable.DecodeString(-1737396762);
		saveButton.Location = new Point(272, 38);
		saveButton.Name = StringTable.DecodeString(-1737396747);
		saveButton.Palette.Scheme = ColorScheme.Autumn;
		saveButton.Size = new Size(61, 23);
		saveButton.TabIndex = 1;
		saveButton.Text = StringTable.DecodeString(-1737396985);
		saveButton.UseVisualStyleBackColor = false;
		saveButton.Click += new EventHandler(SaveButton_Click);
		scriptNameBox.Location = new Point(81, 40);
		scriptNameBox.Name = StringTable.DecodeString(-1737396965);
		scriptNameBox.Palette.Scheme = ColorScheme.Autumn;
		scriptNameBox.Size = new Size(178, 18);
		scriptNameBox.TabIndex = 0;
		scriptNameLabel.AutoSize = true;
		scriptNameLabel.BackColor = Color.Transparent;
		scriptNameLabel.Location = new Point(16, 42);
		scriptNameLabel.Name = StringTable.DecodeString(-1737396952);
		scriptNameLabel.Size = new Size(59, 13);
		scriptNameLabel.TabIndex = 129;
		scriptNameLabel.Text = StringTable.DecodeString(-1737396939);
		enableCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
		enableCheckBox.AutoSize = true;
		enableCheckBox.ButtonProperties.BorderOffset = 2;
		enableCheckBox.Location = new Point(3, 431);
		enableCheckBox.Name = StringTable.DecodeString(-1737396924);
		enableCheckBox.Size = new Size(152, 17);
		enableCheckBox.TabIndex = 150;
		enableCheckBox.Text = StringTable.DecodeString(-1737396881);
		enableCheckBox.CheckedChanged += new EventHandler(EnableCheckBox_CheckedChanged);
		startButton.Border.BaseColor = Color.LimeGreen;
		startButton.Border.Style = BorderStyle3D.Flat;
		startButton.Location = new Point(106, 3);
		startButton.Name = StringTable.DecodeString(-1737396880);
		startButton.Palette.Scheme = ColorScheme.Autumn;
		startButton.Size = new Size(97, 23);
		startButton.TabIndex = 148;
		startButton.Text = StringTable.DecodeString(-1737399783);
		startButton.UseVisualStyleBackColor = false;
		startButton.Click += new EventHandler(StartButton_Click);
		pollTimer.Interval = 500;
		pollTimer.Tick += new EventHandler(PollTimer_Tick);
		reportButton.Location = new Point(3, 3);
		reportButton.Name = StringTable.DecodeString(-1737397632);
		reportButton.Palette.Scheme = ColorScheme.Autumn;
		reportButton.Size = new Size(97, 23);
		reportButton.TabIndex = 149;
		reportButton.Text = StringTable.DecodeString(-1737397591);
		reportButton.UseVisualStyleBackColor = false;
		reportButton.Click += new EventHandler(ReportButton_Click);
		layoutTable.ColumnCount = 2;
		layoutTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
		layoutTable.ColumnStyles.Add(new ColumnStyle());
		layoutTable.Controls.Add(mainPanel, 0, 0);
		layoutTable.Controls.Add(recordsGroup, 1, 0);
		layoutTable.Dock = DockStyle.Fill;
		layoutTable.Location = new Point(0, 0);
		layoutTable.Name = StringTable.DecodeString(-1737397579);
		layoutTable.RowCount = 1;
		layoutTable.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
		layoutTable.Size = new Size(1060, 612);
		layoutTable.TabIndex = 154;
		mainPanel.Controls.Add(parametersGroup);
		mainPanel.Controls.Add(buttonPanel);
		mainPanel.Controls.Add(scriptGroup);
		mainPanel.Controls.Add(scriptTabs);
		mainPanel.Controls.Add(bottomPanel);
		mainPanel.Controls.Add(enableCheckBox);
		mainPanel.Dock = DockStyle.Fill;
		mainPanel.Location = new Point(3, 3);
		mainPanel.Name = StringTable.DecodeString(-1737397546);
		mainPanel.Size = new Size(736, 606);
		mainPanel.TabIndex = 152;
		buttonPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		buttonPanel.Controls.Add(reportButton);
		buttonPanel.Controls.Add(startButton);
		buttonPanel.Location = new Point(516, 422);
		buttonPanel.Name = StringTable.DecodeString(-1737397505);
		buttonPanel.Size = new Size(205, 29);
		buttonPanel.TabIndex = 0;
		spareDateColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
		spareDateColumn.FillWeight = 150f;
		spareDateColumn.HeaderText = StringTable.DecodeString(-1737397213);
		spareDateColumn.Name = StringTable.DecodeString(-1737397746);
		spareDateColumn.Width = 150;
		spareSignalColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
		spareSignalColumn.FillWeight = 35.47741f;
		spareSignalColumn.HeaderText = StringTable.DecodeString(-1737397153);
		spareSignalColumn.Name = StringTable.DecodeString(-1737397715);
		AutoScaleDimensions = new SizeF(6f, 13f);
		AutoScaleMode = AutoScaleMode.Font;
		Controls.Add(layoutTable);
		Font = new Font(StringTable.DecodeString(-1737396810), 8.25f);
		Name = StringTable.DecodeString(-1737399391);
		Size = new Size(1060, 612);
		fourthTab.ResumeLayout(false);
		thirdTab.ResumeLayout(false);
		scriptTabs.ResumeLayout(false);
		firstTab.ResumeLayout(false);
		secondTab.ResumeLayout(false);
		((ISupportInitialize)parametersGroup).EndInit();
		parametersGroup.ResumeLayout(false);
		parametersGroup.PerformLayout();
		((ISupportInitialize)lengthNumeric).EndInit();
		((ISupportInitialize)periodNumeric).EndInit();
		((ISupportInitialize)recordsGroup).EndInit();
		recordsGroup.ResumeLayout(false);
		((ISupportInitialize)signalGrid).EndInit();
		((ISupportInitialize)scriptGroup).EndInit();
		scriptGroup.ResumeLayout(false);
		scriptGroup.PerformLayout();
		layoutTable.ResumeLayout(false);
		mainPanel.ResumeLayout(false);
		mainPanel.PerformLayout();
		buttonPanel.ResumeLayout(false);
		ResumeLayout(false);
	}

	/// <summary>
	/// A null panel or fewer than 3 bars leaves loaded false, and the idle UI is restored.
	/// </summary>
	private void OnChartOpened(StockChartPanel panel)
	{
		bool loaded = false;
		chartPanel = panel;
		if (chartPanel != null)
		{
			Bar[] bars = chartPanel.GetBars();
			if (bars.Length >= 3)
			{
				chartPanel.ScriptPanelCount++;
				startButton.Enabled = true;
				// Scripts are emptied before the records are cleared and the history appended, and
				// assigned only afterwards, so history loads while no script is set.
				buyAlert.AlertScript = string.Empty;
				sellAlert.AlertScript = string.Empty;
				buyToSellAlert.AlertScript = string.Empty;
				sellToBuyAlert.AlertScript = string.Empty;
				buyAlert.ClearRecords();
				sellAlert.ClearRecords();
				buyToSellAlert.ClearRecords();
				sellToBuyAlert.ClearRecords();
				for (int index = 0; index <= bars.Length - 1; index++)
				{
					DateTime date = bars[index].Date;
					// buyAlert computes the Julian date once per bar, and that value is reused for
					// all four alerts.
					double jdate = buyAlert.ToJulianDate(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second, 0);
					buyAlert.AppendHistoryRecord(jdate, bars[index].Open, bars[index].High, bars[index].Low, bars[index].Close, (int)bars[index].Volume);
					sellAlert.AppendHistoryRecord(jdate, bars[index].Open, bars[index].High, bars[index].Low, bars[index].Close, (int)bars[index].Volume);
					buyToSellAlert.AppendHistoryRecord(jdate, bars[index].Open, bars[index].High, bars[index].Low, bars[index].Close, (int)bars[index].Volume);
					sellToBuyAlert.AppendHistoryRecord(jdate, bars[index].Open, bars[index].High, bars[index].Low, bars[index].Close, (int)bars[index].Volume);
				}
				buyAlert.AlertName = StringTable.DecodeString(-1737396634);
				buyAlert.AlertScript = firstScriptBox.Text;
				sellAlert.AlertName = StringTable.DecodeString(-1737396331);
				sellAlert.AlertScript = secondScriptBox.Text;
				buyToSellAlert.AlertName = StringTable.DecodeString(-1737396690);
				buyToSellAlert.AlertScript = thirdScriptBox.Text;
				sellToBuyAlert.AlertName = StringTable.DecodeString(-1737396532);
				sellToBuyAlert.AlertScript = fourthScriptBox.Text;
				// Seeds the tick comparison so the first tick at the same count edits the last bar
				// instead of appending.
				lastRecordCount = bars.Length;
				pollTimer.Enabled = true;
				loaded = true;
			}
		}
		if (!loaded)
		{
			SetEditingEnabled(true);
			startButton.Text = StringTable.DecodeString(-1737399783);
			startButton.Border.BaseColor = Color.LimeGreen;
			startButton.Border.Update();
			startButton.Enabled = true;
		}
	}
}
