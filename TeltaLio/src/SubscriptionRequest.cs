public sealed class SubscriptionRequest
{
    public AlertData source;
    public M4.DataServer.Periodicity period;
    public int start;
    public int length;

    public SubscriptionRequest()
    {
    }
}
