/// <summary>
/// Base of the objects that lock the window with a progress popup while a chart job runs (ChartServiceHost).
/// </summary>
public abstract class LockGui
{
    protected LockGui()
    {
    }
}
