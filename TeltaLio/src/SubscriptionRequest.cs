/// <summary>
/// Holds an AlertData source together with a data-server periodicity, an interval and a length.
/// </summary>
public sealed class SubscriptionRequest
{
    public AlertData source;
    public M4.DataServer.Periodicity period;
    public int interval;
    public int length;

    public SubscriptionRequest()
    {
    }
}
