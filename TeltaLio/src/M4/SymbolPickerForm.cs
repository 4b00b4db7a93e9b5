/*
 * A fixed dialog lists the feed's symbols and returns the chosen one through the SettingsFormBase
 * query. OnQueryChanged stores the query it is given and selects that symbol in the list. When the
 * form closes with OK, the query is replaced by a new AlertData that carries only the selected
 * symbol. A double-click or OK (or Enter) closes with OK; Cancel (or Escape) leaves the stored
 * query as it was.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace M4
{
    /// <summary>
    /// Picks the symbol an alert script runs on, from the market data feed's symbols.
    /// </summary>
    public sealed class SymbolPickerForm : SettingsFormBase
    {
        private readonly ListBox symbolList = new ListBox();

        public SymbolPickerForm(List<string> symbols)
        {
            Text = "Symbol";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(220, 240);
            symbolList.SetBounds(10, 10, 200, 185);
            // The items are copied from the list passed in, so later changes to that list do not
            // show here.
            symbolList.Items.AddRange(symbols.ToArray());
            // A double-click closes the dialog with OK, just as the OK button does.
            symbolList.DoubleClick += (sender, e) => DialogResult = DialogResult.OK;
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            okButton.SetBounds(40, 205, 80, 25);
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancelButton.SetBounds(130, 205, 80, 25);
            Controls.AddRange(new Control[] { symbolList, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public override void OnQueryChanged(AlertData value)
        {
            SetQuery(value);
            symbolList.SelectedItem = value.Symbol;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK && symbolList.SelectedItem != null)
            {
                // Only the symbol is carried over; other AlertData fields of the earlier query are
                // not kept. With no selection, the earlier query stays.
                SetQuery(new AlertData { Symbol = (string)symbolList.SelectedItem });
            }
            base.OnFormClosed(e);
        }
    }
}
