/*
 * The presenter uses this contract to read the server address, port and trader credentials from
 * the view, and to report log messages, authentication results, a lost connection, filled orders
 * and password-change answers.
 */
using System.Net;
using MOMS.Comm.Common;
using MOMS.Comm.Server;

namespace MOMS.SampleClient.Views
{
    public interface IMainView
    {
        IPAddress ServerAddress { get; }
        int ServerPort { get; }
        string TraderId { get; }
        string TraderPassword { get; }

        void LogError(string format, params object[] args);
        void LogInfo(string format, params object[] args);

        void LogInfoOrder(PlaceOrderAnswer answer, params object[] args);

        void HandleConnectionLost();
        void HandleAuthenticated();
        void HandleAuthenticationFailed();

        void HandleOrderFilledNotification(OrderInfo orderInfo);

        void HandleChangePwd(ChangePWDAnswer answer);
    }
}
