/*
 * Builds a modal list of the main window's dock-manager documents, each shown by its Text. On
 * closing with OK, it makes the selected document the active one. A double-click closes with OK
 * too. Without a TradingSession.Instance the list is empty.
 */
using System.Drawing;
using System.Windows.Forms;
using Nevron.UI.WinForm.Controls;

/// <summary>
/// Pick Item: lists the open documents of the main window (charts and other pages) and brings the chosen one
/// to the front.
/// </summary>
public sealed class ItemPickerForm : Form
{
    private readonly ListBox itemList = new ListBox();

    public ItemPickerForm()
    {
        Text = "Pick Item";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(300, 240);
        itemList.SetBounds(10, 10, 280, 185);
        itemList.DisplayMember = "Text";
        if (TradingSession.Instance != null)
        {
            foreach (NUIDocument document in TradingSession.Instance.dockManager.DocumentManager.Documents)
            {
                itemList.Items.Add(document);
            }
        }
        // Setting DialogResult closes the modal form, so a double-click acts like pressing OK.
        itemList.DoubleClick += (sender, e) => DialogResult = DialogResult.OK;
        Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
        okButton.SetBounds(120, 205, 80, 25);
        Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        cancelButton.SetBounds(210, 205, 80, 25);
        Controls.AddRange(new Control[] { itemList, okButton, cancelButton });
        AcceptButton = okButton;
        CancelButton = cancelButton;
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        // This runs however the form closes. Only OK with a document selected activates it; OK
        // with nothing selected changes nothing.
        NUIDocument document = itemList.SelectedItem as NUIDocument;
        if (DialogResult == DialogResult.OK && document != null)
        {
            TradingSession.Instance.dockManager.DocumentManager.ActiveDocument = document;
        }
        base.OnFormClosed(e);
    }
}
