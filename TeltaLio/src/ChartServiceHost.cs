public sealed class ChartServiceHost : LockGui
{
    PopupPositioner positioner;

    public ChartServiceHost()
        : base()
    {
        RunOnUiThread(new_Object);
    }

    public PopupContent ResolvePage(PopupOptions options)
    {
        PopupContent content = null;
        RunOnUiThread(() => content = positioner.Resolve(options));
        return content;
    }

    private void new_Object()
    {
        positioner = new PopupPositioner();
    }
}
