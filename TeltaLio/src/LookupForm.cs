using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Symbol lookup: asks for a symbol (from the market-data monitor's symbol list, or typed) and opens its chart.
/// </summary>
public sealed class LookupForm : Form
{
    private readonly ComboBox symbolBox = new ComboBox();

    public LookupForm()
    {
        Text = "Symbol Lookup";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(300, 90);
        Label label = new Label { Text = "Symbol:" };
        label.SetBounds(10, 14, 60, 20);
        symbolBox.SetBounds(75, 10, 215, 21);
        // ListItems means suggestions come only from the symbols added below. Any typed text is
        // still accepted.
        symbolBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        symbolBox.AutoCompleteSource = AutoCompleteSource.ListItems;
        // The monitor is looked up once, while the form is built, so symbols added later are not
        // offered. With no monitor the list is empty and the symbol must be typed.
        MarketDataView monitor = FindMonitor(TradingSession.Instance);
        if (monitor != null)
        {
            foreach (string symbol in monitor.GetSymbolList())
            {
                symbolBox.Items.Add(symbol);
            }
        }
        Button okButton = new Button { Text = "Open Chart", DialogResult = DialogResult.OK };
        okButton.SetBounds(110, 52, 90, 25);
        Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        cancelButton.SetBounds(205, 52, 85, 25);
        Controls.AddRange(new Control[] { label, symbolBox, okButton, cancelButton });
        AcceptButton = okButton;
        CancelButton = cancelButton;
    }

    /// <summary>
    /// Asks for the symbol and opens its chart; returns the symbol, or string.Empty when cancelled.
    /// </summary>
    public string PromptForValue()
    {
        // The owner is TradingSession.Instance. Whitespace-only input trims to empty and is
        // treated like Cancel, so no chart is opened.
        string symbol = ShowDialog(TradingSession.Instance) == DialogResult.OK ? symbolBox.Text.Trim() : string.Empty;
        if (symbol.Length > 0)
        {
            TradingSession.Instance.AddChart(symbol);
        }
        return symbol;
    }

    // The monitor is docked somewhere in the main window.
    private static MarketDataView FindMonitor(Control parent)
    {
        if (parent == null)
        {
            return null;
        }
        foreach (Control child in parent.Controls)
        {
            // Depth-first: a child's whole subtree is searched before its later siblings, and the
            // first match wins.
            MarketDataView found = child as MarketDataView ?? FindMonitor(child);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
