/*
 * Drives the order client over the socket held by MainPresenter: the constructor sets up a JSON
 * protocol whose registered codes let incoming bytes become typed answer records, and requests are
 * serialized by the same protocol and sent asynchronously. Reading is a chain in which
 * AcceptReceivedData starts a receive, ReadComplete hands the bytes to the protocol and starts the
 * next receive, and the protocol's DataStructureRead event routes each record by code to a handler
 * that reports to the view. OnConnectAnswerReceived checks the server's proof before requesting
 * client info and storing the cipher key in MainPresenter._cipherKey, which both encryption and
 * decryption then read. Error answers, a failed proof and failed sends or receives all end in
 * Disconnect.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using MOMS.Comm;
using MOMS.Comm.Client;
using MOMS.Comm.Common;
using MOMS.Comm.Server;
using Modulus.DataServer.Shared;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Math;
using Modulus.DataServer.Shared.Protocols;
using Modulus.DataServer.Shared.Serializers;
using MOMS.SampleClient.Presenters;
using MOMS.SampleClient.Views;
using System.Collections.Generic;


namespace MOMS.OMS.Presenters
{
    public class OrdersPresenter
    {
        /// <summary>
        /// _A, _M and _K feed the proof check in OnConnectAnswerReceived, and _K also yields the
        /// cipher key.
        /// </summary>
        private BigInteger _a, _r, _M, _s, _K, _A;
        private readonly IDigest _digest;
        /// <summary>
        /// Reused by every receive; ReadComplete parses only the first count bytes and starts the
        /// next receive after parsing, so one read does not overwrite another mid-parse.
        /// </summary>
        private readonly byte[] _buffer = new byte[1024];
        /// <summary>
        /// Static, so all instances share one cipher, and each new presenter assigns it again.
        /// </summary>
        private static IBlockCipher _cipher;
        

        private readonly IOrdersView _orderView;

        private readonly IProtocol _protocol;
        private readonly ISerializer _dataSerializer;

        private string _ownerId;

        private bool _connected;

        public OrdersPresenter(IOrdersView mainView)
        {
            _orderView = mainView;

            _protocol = new ProtocolJson();
            _dataSerializer = new JsonSerializer();
            // The serializer is set on the protocol and also kept for PlaceOrder, so orders and
            // messages share one JSON format.
            _protocol.SetSerializer(_dataSerializer);

            //Define order server messages.
            _protocol.RegisterDatastructures(new Dictionary<int, Type>
            {
                {ServerCommCodes.ClientInfoAnswer, typeof (ClientInfoAnswer)},
                {ServerCommCodes.PlaceOrderAnswer, typeof (PlaceOrderAnswer)},
                {ServerCommCodes.GetOrdersAnswer, typeof (GetOrdersAnswer)},
                {ServerCommCodes.OrderFilledNotification, typeof (OrderFilledNotification)},
            });

            //subscribe for events.
            _protocol.DataStructureRead += OnDataStructureRead;

            //Initialize security service.

            _digest = Comm.Crypto.SRP_Auth.MOMS_Digest;
            _cipher = Comm.Crypto.MOMS_Cipher;
        }

        private void OnDataStructureRead(object sender, IDataRecord e)
        {
            // Codes without a case are ignored.
            switch (e.Code)
            {
                case ServerCommCodes.ClientInfoAnswer:
                    OnClientInfoAnswer((ClientInfoAnswer)e);
                    break;


               
                case ServerCommCodes.PlaceOrderAnswer:
                    OnPlaceOrderAnswer((PlaceOrderAnswer)e);
                    break;
                case ServerCommCodes.GetOrdersAnswer:
                    OnGetOrdersAnswer((GetOrdersAnswer)e);
                    break;

                case ServerCommCodes.OrderFilledNotification:
                    OnOrderFilledNotification((OrderFilledNotification)e);
                    break;
            }
        }

        private void OnOrderFilledNotification(OrderFilledNotification info)
        {
        }



        private void OnGetOrdersAnswer(GetOrdersAnswer response)
        {
        }

        private void OnPlaceOrderAnswer(PlaceOrderAnswer response)
        {
            if (!response.Success)
                _orderView.LogError("Cannot place order: {0}", response.Message);
            else
                _orderView.LogInfo(response.Message);
        }



        private void OnClientInfoAnswer(ClientInfoAnswer response)
        {
            // A non-empty Error ends the session before any decryption is tried.
            if (!string.IsNullOrEmpty(response.Error))
            {
                _orderView.LogError(response.Error);
                Disconnect();
                return;
            }

            string strInfo;
            StringReader srInfo;
            // Needs MainPresenter._cipherKey, which OnConnectAnswerReceived sets only once the
            // proof has matched.
            strInfo = Encoding.UTF8.GetString(MOMS.Comm.Crypto.Decrypt(_cipher, response.Data, MainPresenter._cipherKey));
            using (srInfo = new StringReader(strInfo))
            {
            }


        }

        private void OnConnectAnswerReceived(ConnectAnswer_Phase2 response)
        {
            if (!string.IsNullOrEmpty(response.Error))
            {
                _orderView.LogError("Connection error: {0}", response.Error);
                Disconnect();
                return;
            }

            // The server's proof must equal the R computed locally from _A, _M and _K; any
            // difference aborts the session.
            var bigResponse = new BigInteger(response.Proof);
            var responseBack = Crypto.SRP_Auth.CalculateR(_digest, _A, _M, _K);

            if (responseBack.CompareTo(bigResponse) != 0)
            {
                _orderView.LogError("Error in key agreement");
                Disconnect();
                return;
            }

            // The request is written before the key is derived, and the key comes from _K cut to
            // Crypto.CipherKeyLength.
            var request = new ClientInfoRequest {ClientId = _ownerId, RequestId = Guid.NewGuid().ToString()};
            WriteDataToSocket(request);
            MainPresenter._cipherKey = Crypto.CreateCipherKey(_K, Crypto.CipherKeyLength);
        }

        private void AcceptReceivedData()
        {
            // Once Disconnect has cleared _connected, no new receive is started.
            if (!_connected) return;
            MainPresenter._socket.BeginReceive(_buffer, 0, _buffer.Length, SocketFlags.None, ReadComplete,
                MainPresenter._socket);
        }

        private void ReadComplete(IAsyncResult ar)
        {
            // Any exception, such as from a socket closed during the receive, is swallowed and no
            // further receive is started.
            try
            {
                var socket = (Socket) ar.AsyncState;
                if (!socket.Connected) return;

                SocketError socketError;
                var count = socket.EndReceive(ar, out socketError);
                // A count of zero means the peer closed the connection; only a successful read
                // re-arms the receive, so at most one receive is pending at a time.
                if (count > 0 && socketError == SocketError.Success)
                {
                    _protocol.FromBytes(_buffer, 0, count);
                    AcceptReceivedData();
                }
                else
                    Disconnect();
            }
            catch (Exception)
            {
            }
        }

        private void WriteDataToSocket(IDataRecord dataRecord)
        {
            // The send is only started here; its result is checked in WriteDataComplete.
            var bytes = _protocol.ToBytes(dataRecord);
            MainPresenter._socket.BeginSend(bytes, 0, bytes.Length, SocketFlags.None, WriteDataComplete,
                MainPresenter._socket);
        }

        private void WriteDataComplete(IAsyncResult ar)
        {
            var socket = (Socket) ar.AsyncState;
            SocketError socketError;
            var count = socket.EndSend(ar, out socketError);
            // A send error or zero bytes sent ends the connection.
            if ((socketError != SocketError.Success) || count <= 0)
                Disconnect();
        }

        public void Disconnect()
        {
            try
            {
                // Cleared first so that reads stop re-arming even if Shutdown throws; errors from
                // an already closed socket are ignored.
                _connected = false;
                MainPresenter._socket.Shutdown(SocketShutdown.Both);
                MainPresenter._socket.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The order is serialized, then encrypted with the shared cipher and
        /// MainPresenter._cipherKey, so the key must already be set.
        /// </summary>
        public void PlaceOrder(OrderInfo orderInfo)
        {

            var data = _dataSerializer.Serialize(orderInfo);
            var request = new PlaceOrderRequest {   RequestId = Guid.NewGuid().ToString(), Data = MOMS.Comm.Crypto.Encrypt(_cipher, data,MainPresenter._cipherKey)};
            WriteDataToSocket(request);
        }
        /// <summary>
        /// Same as the other overload, but with a cipher and key supplied by the caller.
        /// </summary>
        public void PlaceOrder(OrderInfo orderInfo, IBlockCipher _cipher2 , byte[] _cipherKey2 )
        {
            var data = _dataSerializer.Serialize(orderInfo);
            var request = new PlaceOrderRequest { RequestId = Guid.NewGuid().ToString(), Data = MOMS.Comm.Crypto.Encrypt(_cipher2, data, _cipherKey2) };
            WriteDataToSocket(request);
        }
        /// <summary>
        /// Three requests go out back to back, one per order type, and each answer comes back on
        /// its own through OnGetOrdersAnswer.
        /// </summary>
        public void LoadOrders()
        {

            _orderView.LogInfo("Loading orders.");
            var request = new GetOrdersRequest { OrderType = OrderType.MarketOrder };
            WriteDataToSocket(request);

            request = new GetOrdersRequest { OrderType = OrderType.LimitOrder };
            WriteDataToSocket(request);

            request = new GetOrdersRequest { OrderType = OrderType.StopOrder };
            WriteDataToSocket(request);
        }
    }
}
