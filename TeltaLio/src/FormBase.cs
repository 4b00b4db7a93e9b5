using System.Windows.Forms;

/// <summary>
/// A document page of the main window that takes the window's broadcast text and its style.
/// </summary>
public abstract class FormBase : UserControl
{
    /// <summary>
    /// Both members are abstract, so every page must implement each one.
    /// </summary>
    public abstract void SetMessage(string text);

    public abstract void ApplyTheme(string style);
}
