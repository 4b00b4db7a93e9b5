/// <summary>
/// Builds its PopupPositioner through the inherited RunOnUiThread; ResolvePage runs
/// positioner.Resolve through that same call and returns what the delegate assigned, else null.
/// </summary>
public sealed class ChartServiceHost : LockGui
{
    PopupPositioner positioner;

    public ChartServiceHost()
        : base()
    {
        RunOnUiThread(CreatePositioner);
    }

    public PopupContent ResolvePage(PopupOptions options)
    {
        PopupContent content = null;
        RunOnUiThread(() => content = positioner.Resolve(options));
        return content;
    }

    private void CreatePositioner()
    {
        positioner = new PopupPositioner();
    }
}
