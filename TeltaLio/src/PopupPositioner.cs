using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The progress popup of a chart job: caption, message, progress bar and a Cancel button, placed over its owner
/// as PopupOptions say. Calls from other threads are passed to the thread that made the popup.
/// </summary>
public sealed partial class PopupPositioner : PopupContent
{
    private PopupOptions options;
    private readonly Label captionLabel = new Label();
    private readonly Label messageLabel = new Label();
    private readonly ProgressBar progressBar = new ProgressBar();
    private readonly Button cancelButton = new Button();
    private bool cancelled;

    public PopupPositioner()
    {
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        // Manual, so Show keeps the Location that Resolve sets instead of placing the form itself.
        StartPosition = FormStartPosition.Manual;
        ShowInTaskbar = false;
        Size = new Size(320, 130);
        captionLabel.SetBounds(10, 8, 290, 18);
        captionLabel.Font = new Font(Font, FontStyle.Bold);
        messageLabel.SetBounds(10, 28, 290, 18);
        progressBar.SetBounds(10, 50, 290, 18);
        cancelButton.SetBounds(225, 74, 75, 23);
        cancelButton.Text = "Cancel";
        // Never reset, so once clicked this popup reports cancelled for the rest of its life.
        cancelButton.Click += (sender, e) => cancelled = true;
        Controls.AddRange(new Control[] { captionLabel, messageLabel, progressBar, cancelButton });
    }

    /// <summary>
    /// Shows the popup with these options and returns it to report to (on the thread that made the popup).
    /// </summary>
    public PopupContent Resolve(PopupOptions options)
    {
        // Must come first: GetPopupLocation reads these options, and the form's Width and Height.
        this.options = options;
        cancelButton.Visible = options.CanCancel;
        ControlBox = options.CanClose;
        Location = GetPopupLocation();
        // ParentForm wins, then the form holding Owner. With neither, the popup is shown without
        // an owner.
        Form owner = options.ParentForm ?? (options.Owner == null ? null : options.Owner.FindForm());
        if (owner != null)
        {
            Show(owner);
        }
        else
        {
            Show();
        }
        // Paints the popup at once instead of waiting for the message loop.
        Refresh();
        return this;
    }

    public void SetCaption(string text)
    {
        OnUiThread(() => captionLabel.Text = text);
    }

    public void SetMessage(string text)
    {
        OnUiThread(() => messageLabel.Text = text);
    }

    public void SetRange(int minimum, int maximum)
    {
        OnUiThread(() =>
        {
            progressBar.Minimum = minimum;
            // A maximum below the minimum is raised to it. Example: SetRange(10, 5) gives 10..10.
            progressBar.Maximum = Math.Max(minimum, maximum);
        });
    }

    public void SetProgress(int value)
    {
        // Clamped because ProgressBar.Value throws outside Minimum..Maximum. Example: range 0..100
        // and 150 shows 100.
        OnUiThread(() => progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, value)));
    }

    public bool IsCancelled()
    {
        if (!InvokeRequired)
        {
            // The job may run on this thread: let the Cancel button be clicked.
            Application.DoEvents();
        }
        return cancelled;
    }

    void PopupContent.Close()
    {
        OnUiThread(Close);
    }

    private void OnUiThread(Action action)
    {
        // Closing a popup shown this way disposes it, so later reports are dropped.
        if (IsDisposed)
        {
            return;
        }
        if (InvokeRequired)
        {
            // Invoke blocks the calling thread until the UI thread has run the action.
            Invoke(action);
        }
        else
        {
            action();
            // Paints the change now, without waiting for the message loop.
            Update();
        }
    }
}
