using System.Linq;
using System.Windows.Forms;

/// <summary>
/// A window of its own for a detached chart; on closing, the chart goes back to where it was docked
/// (ParentControl).
/// </summary>
public sealed class DockHostForm : Form
{
    public Control ParentControl;

    public DockHostForm()
    {
        StartPosition = FormStartPosition.CenterScreen;
        ShowInTaskbar = true;
        Size = new System.Drawing.Size(900, 560);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // If there is no live parent to return to, the controls stay on this form.
        if (ParentControl != null && !ParentControl.IsDisposed)
        {
            // ToArray copies the list first, because setting Parent removes each control from
            // Controls during the loop.
            foreach (Control control in Controls.Cast<Control>().ToArray())
            {
                control.Parent = ParentControl;
            }
        }
        base.OnFormClosing(e);
    }
}
