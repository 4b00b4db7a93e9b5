using System.ComponentModel;

public sealed class ChartServiceHost : LockGui
{
    PopupPositioner positioner;

    public ChartServiceHost()
        : base()
    {
        AsyncOperation ao = TradingSession.Instance.SyncOperation;
        ao.SendAction(new_Object);
    }

    public PopupContent ResolvePage(PopupOptions options)
    {
        PopupContent content = positioner.Resolve(options);
        return content;
    }

    private void new_Object()
    {
        positioner = new PopupPositioner();
    }
}
