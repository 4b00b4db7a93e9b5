/*
 * Logging contract for an orders view, taking composite format strings and arguments.
 */
namespace MOMS.SampleClient.Views
{
    public interface IOrdersView
    {
        void LogError(string format, params object[] args);
        void LogInfo(string format, params object[] args);
    }
}
