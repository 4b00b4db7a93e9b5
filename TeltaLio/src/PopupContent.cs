/// <summary>
/// The progress popup a long chart job reports to (PageLoadHelper hands it to the job): caption, message,
/// progress range and value, and whether the user cancelled.
/// </summary>
public interface PopupContent
{
    void SetCaption(string text);

    void SetMessage(string text);

    void SetRange(int minimum, int maximum);

    void SetProgress(int value);

    bool IsCancelled();

    /// <summary>
    /// PageLoadHelper calls this after onLoaded, even when onLoaded throws.
    /// </summary>
    void Close();
}
