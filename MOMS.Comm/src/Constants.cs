/*
 * Defines the integer message codes passed between client and server, once as const ints and once
 * as enums whose members take the same values, so either form can be cast to the other. A request
 * and its answer share a number; for example, PlaceOrderRequest and PlaceOrderAnswer are both 4.
 */
namespace MOMS.Comm
{
    /// <summary>
    /// These values are what each answer class returns from its Code property;
    /// OrderFilledNotification (6) has no client counterpart.
    /// </summary>
    public static class ServerCommCodes
    {
        public const int ConnectAnswer_Phase1 = 1;
        public const int ConnectAnswer_Phase2 = 2;
        public const int ClientInfoAnswer = 3;

        public const int PlaceOrderAnswer = 4;
        public const int GetOrdersAnswer = 5;
        public const int OrderFilledNotification = 6;

        public const int HeartBeatAnswer = 13;

        public const int ChangePWDAnswer = 100;
    }

    public static class ClientCommCodes
    {
        public const int ConnectRequest_Phase1 = 1;
        public const int ConnectRequest_Phase2 = 2;
        public const int ClientInfoRequest = 3;

        public const int PlaceOrderRequest = 4;
        public const int GetOrdersRequest = 5;

        public const int HeartBeatRequest = 13;

        public const int ChangePWDRequest = 100;
    }

    /// <summary>The message codes as enums: ID.Server = ServerCommCodes, ID.Client = ClientCommCodes.</summary>
    public static class ID
    {
        /// <summary>
        /// Each member is bound to its constant, so changing a number in ServerCommCodes or
        /// ClientCommCodes also changes the enum, and casting a received 13 gives HeartBeatAnswer.
        /// </summary>
        public enum Server
        {
            ConnectAnswer_Phase1 = ServerCommCodes.ConnectAnswer_Phase1,
            ConnectAnswer_Phase2 = ServerCommCodes.ConnectAnswer_Phase2,
            ClientInfoAnswer = ServerCommCodes.ClientInfoAnswer,
            PlaceOrderAnswer = ServerCommCodes.PlaceOrderAnswer,
            GetOrdersAnswer = ServerCommCodes.GetOrdersAnswer,
            OrderFilledNotification = ServerCommCodes.OrderFilledNotification,
            HeartBeatAnswer = ServerCommCodes.HeartBeatAnswer,
            ChangePWDAnswer = ServerCommCodes.ChangePWDAnswer
        }

        public enum Client
        {
            ConnectRequest_Phase1 = ClientCommCodes.ConnectRequest_Phase1,
            ConnectRequest_Phase2 = ClientCommCodes.ConnectRequest_Phase2,
            ClientInfoRequest = ClientCommCodes.ClientInfoRequest,
            PlaceOrderRequest = ClientCommCodes.PlaceOrderRequest,
            GetOrdersRequest = ClientCommCodes.GetOrdersRequest,
            HeartBeatRequest = ClientCommCodes.HeartBeatRequest,
            ChangePWDRequest = ClientCommCodes.ChangePWDRequest
        }
    }
}
