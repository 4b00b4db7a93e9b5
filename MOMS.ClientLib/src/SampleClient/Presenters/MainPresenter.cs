using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Modulus.DataServer.Shared;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Math;
using Modulus.DataServer.Shared.Protocols;
using Modulus.DataServer.Shared.Serializers;
using MOMS.ClientLib.Utils;
using MOMS.Comm;
using MOMS.Comm.Client;
using MOMS.Comm.Common;
using SRP_Auth = MOMS.Comm.Crypto.SRP_Auth;
using MOMS.Comm.Server;
using MOMS.SampleClient.Views;

namespace MOMS.SampleClient.Presenters
{
    /// <summary>
    /// Opens the shared static socket and runs the login handshake. Phase 1 sends A and receives B
    /// and the salt. Phase 2 sends the proof M and checks the server's proof R, and then the cipher
    /// key is derived from K. OrdersPresenter uses the same socket and key.
    /// </summary>
    public class MainPresenter
    {
        /// <summary>
        /// Client secret key (a random number)
        /// </summary>
        private BigInteger _a;

        /// <summary>
        /// Client Presentation Key (|g|^a)
        /// </summary>
        private BigInteger _A;

        /// <summary>
        /// Salt sent from the server
        /// </summary>
        private BigInteger _s;

        /// <summary>
        /// Hash of A and B
        /// </summary>
        private BigInteger _u;

        /// <summary>
        /// Client Premaster Secret
        /// </summary>
        private BigInteger _K;

        /// <summary>
        /// Client Proof
        /// </summary>
        private BigInteger _M;

        /// <summary>
        /// Digest of the premasterkey
        /// </summary>
        private readonly IDigest _digest;

        /// <summary>
        /// Blockcipher to encrypt/decrypt data
        /// </summary>
        private static IBlockCipher _cipher;

        /// <summary>
        /// Derived encryption key, made from the session key
        /// </summary>
        public static byte[] _cipherKey;

        /// <summary>
        /// buffer to store incoming bytes
        /// </summary>
        private readonly byte[] _receiveBuffer = new byte[1024];

        /// <summary>
        /// Socket to connect with server
        /// </summary>
        public static Socket _socket;

        /// <summary>
        /// Holds presenter/view logic
        /// </summary>
        private readonly IMainView _mainView;

        /// <summary>
        /// Holds presenter/view logic
        /// </summary>
        private readonly IOrdersView _ordersView;

        /// <summary>
        /// Protocol that handles the Json-Header/Body reads on each buffer flush
        /// </summary>
        private readonly IProtocol _protocol;

        /// <summary>
        /// Json Serializer. Will be used to serialize and deserialize datastructures
        /// </summary>
        private readonly ISerializer _serializer;

        /// <summary>
        /// Client Id of the client
        /// will be saved after the first phase of the handshake
        /// </summary>
        private string _clientId;

        /// <summary>
        /// Client connect state
        /// </summary>
        private bool _isConnected;

        /// <summary>
        /// Last heartbeat response time
        /// </summary>
        public DateTime _lastActiveTime;

        /// <summary>
        /// Constructor of the client
        /// </summary>
        /// <param name="mainView">IView that the client will use to callback data</param>
        public MainPresenter(IMainView mainView)
        {
            _mainView = mainView;
            _protocol = new ProtocolJson();
            _serializer = new JsonSerializer();
            _protocol.SetSerializer(_serializer);

            // Only codes registered here are turned into objects. The switch in
            // _protocol_DataStructureRead must list the same codes for them to be handled.
            _protocol.RegisterDatastructures(new System.Collections.Generic.Dictionary<Int32, Type>
            {
                {(int) ID.Server.ConnectAnswer_Phase1, typeof(ConnectAnswer_Phase1)},
                {(int) ID.Server.ConnectAnswer_Phase2, typeof(ConnectAnswer_Phase2)},
                {(int) ID.Server.ClientInfoAnswer, typeof(ClientInfoAnswer)},
                {(int) ID.Server.PlaceOrderAnswer, typeof(PlaceOrderAnswer)},
                {(int) ID.Server.GetOrdersAnswer, typeof(GetOrdersAnswer)},
                {(int) ID.Server.OrderFilledNotification, typeof(OrderFilledNotification)},
                {(int) ID.Server.HeartBeatAnswer, typeof(HeartBeatAnswer)},
                {(int)ID.Server.ChangePWDAnswer, typeof(ChangePWDAnswer)}
            }
            );

            _protocol.DataStructureRead += _protocol_DataStructureRead;
            _digest = SRP_Auth.MOMS_Digest;
            // Static: a later instance replaces the cipher for all instances.
            _cipher = Crypto.MOMS_Cipher;
            // Starts at construction time and moves forward only when a heartbeat answer arrives.
            _lastActiveTime = DateTime.Now;
        }
        /// <summary>
        /// Catch all for all the incoming datastructures. Will dispatch it to the actual handlers
        /// </summary>
        /// <param name="sender">Protocol object</param>
        /// <param name="inComing">incoming datastructure</param>
        private void _protocol_DataStructureRead(object sender, IDataRecord inComing)
        {
            // Any other code is ignored.
            switch (inComing.Code)
            {
                case (int)ID.Server.ConnectAnswer_Phase1:
                    {
                        Handle_ConnectAnswer_Phase1((ConnectAnswer_Phase1)inComing);
                        break;
                    }
                case (int)ID.Server.ConnectAnswer_Phase2:
                    {
                        Handle_ConnectAnswer_Phase2((ConnectAnswer_Phase2)inComing);
                        break;
                    }
                case (int)ID.Server.ClientInfoAnswer:
                    {
                        Handle_ClientInfoAnswer((ClientInfoAnswer)inComing);
                        break;
                    }
                case (int)ID.Server.PlaceOrderAnswer:
                    {
                        Handle_PlaceOrderAnswer((PlaceOrderAnswer)inComing);
                        break;
                    }
                case (int)ID.Server.GetOrdersAnswer:
                    {
                        Handle_GetOrdersAnswer((GetOrdersAnswer)inComing);
                        break;
                    }
                case (int)ID.Server.OrderFilledNotification:
                    {
                        Handle_OrderFilledNotification((OrderFilledNotification)inComing);
                        break;
                    }
                case (int)ID.Server.HeartBeatAnswer:
                    {
                        Handle_HeartBeatAnswer((HeartBeatAnswer)inComing);
                        break;
                    }
                case (int)ID.Server.ChangePWDAnswer:
                    {
                        Handle_ChangePwdAnswer((ChangePWDAnswer)inComing);
                        break;
                    }
            }
        }

        /// <summary>
        /// Handles Heart beat answer.
        /// </summary>
        /// <param name="answer"></param>
        private void Handle_HeartBeatAnswer(HeartBeatAnswer answer)
        {
            _lastActiveTime = DateTime.Now;
        }

        /// <summary>
        /// Handles the order filled notification
        /// </summary>
        /// <param name="notification">datastructure received</param>
        private void Handle_OrderFilledNotification(OrderFilledNotification notification)
        {
            _mainView.HandleOrderFilledNotification(notification.OrderInfo);
        }
        private void Handle_GetOrdersAnswer(GetOrdersAnswer answer)
        {
        }

        /// <summary>
        /// Handles the place order answer
        /// </summary>
        /// <param name="answer">datastructure received</param>
        private void Handle_PlaceOrderAnswer(PlaceOrderAnswer answer)
        {
            var success = answer.Success;
            if (!success)
            {
                _mainView.LogError("{0}", answer.Message);
            }
            else
            {
                _mainView.LogInfoOrder(answer);
            }

        }

        /// <summary>
        /// Handles the client info answer
        /// </summary>
        /// <param name="answer">datastructure received</param>
        private void Handle_ClientInfoAnswer(ClientInfoAnswer answer)
        {
            var hasErrors = !string.IsNullOrEmpty(answer.Error);
            if (hasErrors)
            {
                _mainView.LogError(answer.Error);
                CloseConnection();
                return;
            }

            // Needs _cipherKey from phase 2; the plaintext is read as UTF-8.
            var json = Encoding.UTF8.GetString(Crypto.Decrypt(_cipher, answer.Data, _cipherKey));
            using (var reader = new StringReader(json))
            {
            }
        }

        /// <summary>
        /// Handles the authentication/connect phase 1 answer
        /// </summary>
        /// <param name="answer">datastructure received</param>
        private void Handle_ConnectAnswer_Phase1(ConnectAnswer_Phase1 answer)
        {
            var hasErrors = !string.IsNullOrEmpty(answer.Error);
            if (hasErrors)
            {
                _mainView.LogError("Error in ConnectAnswer_Phase1: {0}", answer.Error);
                _mainView.HandleAuthenticationFailed();
                CloseConnection();
                return;
            }

            // BouncyCastle reads the bytes as a signed big-endian number, so for example {0x01,
            // 0x00} is 256.
            var B = new BigInteger(answer.ServerB);

            // The handshake is aborted when B is zero, before any secret is derived from it.
            hasErrors = B.CompareTo(BigInteger.Zero) == 0;
            if (hasErrors)
            {
                _mainView.LogError("b mod N is 0. ABORT!");
                _mainView.HandleAuthenticationFailed();
                CloseConnection();
                return;
            }

            // _s keeps the salt as a number. CalculateX gets _s.ToByteArray(), BouncyCastle's
            // minimal signed form, while CalculateM gets answer.Salt unchanged. A salt of {0x00,
            // 0x7F} turns into {0x7F} for x but stays two bytes for M.
            _s = new BigInteger(answer.Salt);

            // u is a digest over A and B; a zero u aborts the handshake before x and S are
            // computed.
            _u = SRP_Auth.CalculateU(_digest, _A, B);

            hasErrors = _u.CompareTo(BigInteger.Zero) == 0;
            if (hasErrors)
            {
                _mainView.LogError("u mod N is 0. ABORT!");
                _mainView.HandleAuthenticationFailed();
                CloseConnection();
                return;
            }

            // store the client id
            _clientId = answer.ClientId;

            // x binds the salt, trader id and password, each given as bytes, with the text as
            // UTF-8. The server must derive x from the same bytes or S will differ.
            BigInteger x = SRP_Auth.CalculateX(_digest, _s.ToByteArray(),
                Encoding.UTF8.GetBytes(_mainView.TraderId), Encoding.UTF8.GetBytes(_mainView.TraderPassword));

            // S comes from B, x, the secret a and u; the server reaches the same S only with the
            // right password.
            BigInteger S = SRP_Auth.CalculateClient_S(B, x, _a, _u);

            // K is the digest of S; M, R and the cipher key are all derived from it.
            _K = SRP_Auth.CalculateDigest(_digest, S);

            // M is computed over the raw answer.Salt bytes; see the note on _s.
            _M = SRP_Auth.CalculateM(_digest, _mainView.TraderId, answer.Salt, _A, B, _K);

            // now set the phase2 request
            var request2 = new ConnectRequest_Phase2();
            request2.ClientId = _clientId;
            request2.RequestId = Guid.NewGuid().ToString();
            request2.ClientType = 0x1; //Trader
            // Sent in BouncyCastle's minimal signed form.
            request2.SessionPayload = _M.ToByteArray();

            SendData(request2);
        }

        /// <summary>
        /// Handles the authentication/connect phase 2 answer
        /// </summary>
        /// <param name="answer">datastructure received</param>
        private void Handle_ConnectAnswer_Phase2(ConnectAnswer_Phase2 answer)
        {
            var hasErrors = !string.IsNullOrEmpty(answer.Error);
            if (hasErrors)
            {
                _mainView.LogError("Error in ConnectAnswer_Phase2: {0}", answer.Error);
                _mainView.HandleAuthenticationFailed();
                CloseConnection();
                return;
            }

            var R = new BigInteger(answer.Proof);
            // R is recomputed from A, M and K; the server can produce it only if it reached the
            // same K.
            var calc_R = SRP_Auth.CalculateR(_digest, _A, _M, _K);

            hasErrors = calc_R.CompareTo(R) != 0;
            if (hasErrors)
            {
                _mainView.LogError("R not valid, Ignoring...");
                _mainView.HandleAuthenticationFailed();
                CloseConnection();
                return;
            }

            // Derived before ClientInfoRequest goes out, because Handle_ClientInfoAnswer decrypts
            // the answer with this key.
            _cipherKey = Crypto.CreateCipherKey(_K, Crypto.CipherKeyLength);

            _mainView.HandleAuthenticated();

            //then ask the client info
            var request = new ClientInfoRequest {ClientId = _clientId, RequestId = Guid.NewGuid().ToString()};
            SendData(request);
        }

        /// <summary>
        /// Start receiving incoming data on the socket.
        /// </summary>
        private void AsyncReceive()
        {
            // Once CloseConnection clears the flag, no further read is started.
            if (!_isConnected) return;
            _socket.BeginReceive(_receiveBuffer, 0, _receiveBuffer.Length, SocketFlags.None,
                ReceiveCallback, _socket);
        }

        /// <summary>
        /// Receive incoming callback handler
        /// </summary>
        /// <param name="result">async call result</param>
        private void ReceiveCallback(IAsyncResult result)
        {
            try
            {
                // The socket comes from the receive state, not _socket, which
                // ConnectAndAuthenticate may have replaced.
                var connection = (Socket)result.AsyncState;
                if (!connection.Connected) return;

                SocketError errorCode;
                var length = connection.EndReceive(result, out errorCode);

                if (length > 0 && errorCode == SocketError.Success)
                {
                    // Parsed before the next receive is started, since the same 1024-byte buffer
                    // is filled again.
                    _protocol.FromBytes(_receiveBuffer, 0, length);
                    AsyncReceive();
                }
                else
                {
                    // Zero bytes means the server closed its side; a failing error code also
                    // closes the connection.
                    CloseConnection();
                }
            }
            catch (Exception)
            {
                //Its possible that the client is stale and it closed, just ignore it and clear the object
            }
        }

        /// <summary>
        /// Sends a datastructure to the connected server
        /// </summary>
        /// <param name="data">datastructure to send</param>
        private void SendData(IDataRecord data)
        {
            // Errors while serializing or starting the send are swallowed, so a send on a closed
            // or missing socket has no effect and logs nothing.
            try
            {
                var bytes = _protocol.ToBytes(data);
                _socket.BeginSend(bytes, 0, bytes.Length, SocketFlags.None, SendDataCallback,
                    _socket);
            }
            catch (Exception)
            {
                //most of the times, its possible that the client is stale and it closed, just ignore it and clear the object
            }
        }

        /// <summary>
        /// Send data callback handler
        /// </summary>
        /// <param name="result">async call result</param>
        private void SendDataCallback(IAsyncResult result)
        {
            try
            {
                var connection = (Socket)result.AsyncState;
                SocketError errorCode;
                var length = connection.EndSend(result, out errorCode);
                // A send that moved no bytes is treated as a lost connection.
                if (length <= 0 || errorCode != SocketError.Success)
                    CloseConnection();
            }
            catch (Exception)
            {
                //Its possible that the client is stale and it closed, just ignore it and clear the object
            }
        }

        /// <summary>
        /// Connect and start the handshake(authentication) process
        /// </summary>
        public void ConnectAndAuthenticate()
        {
            // Replaces the static socket shared with OrdersPresenter.
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            try
            {
                // TimeOutSocket connects its own TcpClient within 3000 ms and only checks that the
                // server answers. On timeout it throws TimeoutException, and on refusal it
                // rethrows the socket error; both are caught below. _socket then connects with a
                // separate blocking Connect that has no such limit.
                TimeOutSocket.Connect(new IPEndPoint(_mainView.ServerAddress, _mainView.ServerPort), 3000);
                if (!TimeOutSocket.IsConnectionSuccessful)
                {
                    _mainView.LogError("Erro in ConnectAndAuthenticate", new Exception("server could not be contacted"));
                    return;
                }

                _socket.Connect(_mainView.ServerAddress, _mainView.ServerPort);
                // Must be true before AsyncReceive, which otherwise returns without reading.
                _isConnected = true;

                #region Phase 1 of Sequence Diagram

                // Generate a random value 'a'
                _a = new BigInteger(Crypto.KeyLength, Crypto.RandomSource);

                // Compute A = |g|^a (mod N)
                _A = SRP_Auth.Generator.ModPow(_a, SRP_Auth.DefaultModulus);

                var request = new ConnectRequest_Phase1();
                request.AuthBlob = _A.ToByteArray();
                request.IsCompressionAble = false;
                request.RequestId = Guid.NewGuid().ToString();
                request.Username = _mainView.TraderId;
                SendData(request);
                #endregion

                // Receiving starts after the request is sent; an early answer waits in the
                // socket's buffer until read.
                AsyncReceive();
            }
            catch (Exception ex)
            {
                _mainView.LogError("Error in ConnectAndAuthenticate ({0})", ex.Message);
            }
        }
        /// <summary>
        /// Connect and start the handshake(authentication) process
        /// </summary>
        public void ConnectAndAuthenticate(bool isFirst)
        {
            // Same steps as the overload without arguments, but here exceptions are swallowed
            // without a log entry.
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            try
            {

                TimeOutSocket.Connect(new IPEndPoint(_mainView.ServerAddress, _mainView.ServerPort), 3000);
                if (TimeOutSocket.IsConnectionSuccessful)
                {
                    _socket.Connect(_mainView.ServerAddress, _mainView.ServerPort);
                    _isConnected = true;

                    #region Phase 1 of Sequence Diagram

                    // Generate a random value 'a'
                    _a = new BigInteger(Crypto.KeyLength, Crypto.RandomSource);

                    // Compute A = |g|^a (mod N)
                    _A = SRP_Auth.Generator.ModPow(_a, SRP_Auth.DefaultModulus);

                    var request = new ConnectRequest_Phase1();
                    request.AuthBlob = _A.ToByteArray();
                    request.IsCompressionAble = false;
                    request.RequestId = Guid.NewGuid().ToString();
                    request.Username = _mainView.TraderId;
                    SendData(request);

                    #endregion
                    AsyncReceive();
                }
                else
                {
                    _mainView.LogError("Erro in ConnectAndAuthenticate", new Exception("server could not be contacted"));
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Disconnect from the server
        /// not gently, but shutdown the connection
        /// </summary>
        private void CloseConnection()
        {
            try
            {
                // Cleared first so the receive loop stops. Exceptions from Shutdown or Close are
                // swallowed.
                _isConnected = false;
                _socket.Shutdown(SocketShutdown.Both);
                _socket.Close();
            }
            catch
            {
            }

            // Called even if shutting down failed, so the view hears of every close, including one
            // asked for through Disconnect.
            _mainView.HandleConnectionLost();
        }

        public void Disconnect()
        {
            CloseConnection();
        }

        /// <summary>
        /// Serializes and encapsulates the order info to the PlaceOrderRequest
        /// </summary>
        /// <param name="orderInfo">orderinfo to send</param>
        public void PlaceOrder(OrderInfo orderInfo)
        {
            var json = _serializer.Serialize(orderInfo);
            var transactionId = Guid.NewGuid().ToString();
            var request = new PlaceOrderRequest();
            request.RequestId = transactionId;
            // _cipherKey is set in phase 2, and the order JSON is encrypted with it.
            request.Data = Crypto.Encrypt(_cipher, json, _cipherKey);

            SendData(request);
        }
        /// <summary>
        /// Serializes and encapsulates the order info to the PlaceOrderRequest
        /// </summary>
        /// <param name="orderInfo">orderinfo to send</param>
        public void PlaceOrder(OrderInfo orderInfo, IBlockCipher _cipher2, byte[] _cipherKey2)
        {
            var json = _serializer.Serialize(orderInfo);
            var request = new PlaceOrderRequest();
            request.RequestId = Guid.NewGuid().ToString();
            request.Data = Crypto.Encrypt(_cipher2, json, _cipherKey2);

            SendData(request);
        }
        public void SendActive(string account)
        {
            // Heartbeat; its answer moves _lastActiveTime forward.
            var request = new HeartBeatRequest();
            request.RequestId = Guid.NewGuid().ToString();
            request.Account = account;
            
            SendData(request);
        }
        /// <summary>
        /// 修改交易密码
        /// </summary>
        public void ChangePWD(string account,string pwd)
        {
            var request = new ChangePWDRequest();
            request.RequestId = Guid.NewGuid().ToString();
            request.Account = account;
            request.PWD = pwd;
            SendData(request);
        }
        private void Handle_ChangePwdAnswer(ChangePWDAnswer answer)
        {
            _mainView.HandleChangePwd(answer);
        }
        public void LoadOrders()
        {
            //获取挂单
            var request = new GetOrdersRequest {OrderType = OrderType.DeferredPending};
            // Three separate requests, each answered by its own GetOrdersAnswer.
            SendData(request);
            //获取已下挂单
            var request3 = new GetOrdersRequest { OrderType = OrderType.Pending };
            SendData(request3);
            //获取成交单
            var request2 = new GetOrdersRequest {OrderType = OrderType.Market};
            SendData(request2);
        }
        }
    }
