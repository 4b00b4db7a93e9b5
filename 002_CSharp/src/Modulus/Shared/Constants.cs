namespace MOMS.Comm
{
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
}
