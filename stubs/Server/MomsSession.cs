// Stand-in for the MOMS order server's handling of one client connection: SRP login, then the trader's requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Modulus.DataServer.Shared;
using Modulus.DataServer.Shared.Protocols;
using Modulus.DataServer.Shared.Serializers;
using MOMS.Comm;
using MOMS.Comm.Client;
using MOMS.Comm.Common;
using MOMS.Comm.Server;
using Org.BouncyCastle.Math;
using SRP_Auth = MOMS.Comm.Crypto.SRP_Auth;

namespace Server
{
    /// <summary>
    /// One connection. The login state (user, A, b, B, the cipher key) lives here, never in the request's ClientId.
    /// A connection that never sends (the client's TimeOutSocket probe) just waits until the client or Stop closes it.
    /// </summary>
    internal class MomsSession
    {
        private readonly MomsServer _server;
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        private readonly ProtocolJson _protocol = new ProtocolJson();
        private readonly JsonSerializer _serializer = new JsonSerializer();
        private readonly object _sendLock = new object();
        private Account _account;
        private BigInteger _A;
        private BigInteger _b;
        private BigInteger _B;
        private string _clientId;
        private byte[] _key;
        private volatile bool _closing;

        public MomsSession(MomsServer server, TcpClient client)
        {
            _server = server;
            _client = client;
            _stream = client.GetStream();
            _protocol.SetSerializer(_serializer);
            _protocol.RegisterDatastructures(new Dictionary<int, Type>
            {
                { ClientCommCodes.ConnectRequest_Phase1, typeof(ConnectRequest_Phase1) },
                { ClientCommCodes.ConnectRequest_Phase2, typeof(ConnectRequest_Phase2) },
                { ClientCommCodes.ClientInfoRequest, typeof(ClientInfoRequest) },
                { ClientCommCodes.PlaceOrderRequest, typeof(PlaceOrderRequest) },
                { ClientCommCodes.GetOrdersRequest, typeof(GetOrdersRequest) },
                { ClientCommCodes.HeartBeatRequest, typeof(HeartBeatRequest) },
                { ClientCommCodes.ChangePWDRequest, typeof(ChangePWDRequest) }
            });
            _protocol.DataStructureRead += OnRecord;
        }

        /// <summary>The logged-in trader, or null before the login has finished.</summary>
        public string Trader
        {
            get { return _key != null ? _account.Name : null; }
        }

        public void Run()
        {
            var buffer = new byte[4096];
            try
            {
                int count;
                while ((count = _stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    _protocol.FromBytes(buffer, 0, count);
                }
            }
            catch (Exception)
            {
                // closed by the client, by Stop or after a refused login
            }
            Close();
        }

        public void Close()
        {
            _server.Remove(this);
            _client.Close();
        }

        public void Send(IDataRecord record)
        {
            byte[] bytes = _protocol.ToBytes(record);
            lock (_sendLock)
            {
                try
                {
                    _stream.Write(bytes, 0, bytes.Length);
                }
                catch (Exception)
                {
                    Close();
                }
            }
        }

        private void OnRecord(object sender, IDataRecord record)
        {
            if (_closing)
            {
                return;
            }
            try
            {
                switch (record.Code)
                {
                    case ClientCommCodes.ConnectRequest_Phase1:
                        Phase1((ConnectRequest_Phase1)record);
                        break;
                    case ClientCommCodes.ConnectRequest_Phase2:
                        Phase2((ConnectRequest_Phase2)record);
                        break;
                    case ClientCommCodes.ClientInfoRequest:
                        ClientInfo();
                        break;
                    case ClientCommCodes.PlaceOrderRequest:
                        PlaceOrder((PlaceOrderRequest)record);
                        break;
                    case ClientCommCodes.GetOrdersRequest:
                        var orders = (GetOrdersRequest)record;
                        Send(new GetOrdersAnswer { OrderType = orders.OrderType, Orders = Trader == null ? new List<OrderInfo>() : _server.Book.Orders(Trader, orders.OrderType) });
                        break;
                    case ClientCommCodes.HeartBeatRequest:
                        Send(new HeartBeatAnswer { ActiveTime = DateTime.Now });
                        break;
                    case ClientCommCodes.ChangePWDRequest:
                        ChangePassword((ChangePWDRequest)record);
                        break;
                }
            }
            catch (Exception ex)
            {
                _server.Write("error on request " + record.Code + ": " + ex.Message);
            }
        }

        private void Phase1(ConnectRequest_Phase1 request)
        {
            _key = null;
            _account = _server.Users.Find(request.Username);
            if (_account == null)
            {
                Refuse(new ConnectAnswer_Phase1 { Error = "Unknown user" }, "unknown user " + request.Username);
                return;
            }
            _A = new BigInteger(request.AuthBlob ?? new byte[0]);
            if (_A.Mod(SRP_Auth.DefaultModulus).SignValue == 0)
            {
                Refuse(new ConnectAnswer_Phase1 { Error = "Invalid client key" }, "A mod N is 0 from " + _account.Name);
                return;
            }
            BigInteger v = new BigInteger(_account.Verifier);
            _b = new BigInteger(Crypto.KeyLength, Crypto.RandomSource);
            _B = SRP_Auth.Multiplier.Multiply(v).Add(SRP_Auth.Generator.ModPow(_b, SRP_Auth.DefaultModulus)).Mod(SRP_Auth.DefaultModulus);
            _clientId = Guid.NewGuid().ToString();
            Send(new ConnectAnswer_Phase1 { ClientId = _clientId, ServerB = _B.ToByteArray(), Salt = _account.Salt });
        }

        private void Phase2(ConnectRequest_Phase2 request)
        {
            if (_B == null || request.ClientId != _clientId || request.SessionPayload == null)
            {
                Refuse(new ConnectAnswer_Phase2 { Error = "Login not started" }, "phase 2 without phase 1");
                return;
            }
            var digest = SRP_Auth.MOMS_Digest;
            BigInteger u = SRP_Auth.CalculateU(digest, _A, _B);
            BigInteger S = SRP_Auth.CalculateServer_S(_A, new BigInteger(_account.Verifier), u, _b);
            BigInteger K = SRP_Auth.CalculateDigest(digest, S);
            BigInteger M = SRP_Auth.CalculateM(digest, _account.Name, _account.Salt, _A, _B, K);
            _B = null;
            if (!M.Equals(new BigInteger(request.SessionPayload)))
            {
                Refuse(new ConnectAnswer_Phase2 { Error = "Wrong user name or password" }, "wrong password for " + _account.Name);
                return;
            }
            Send(new ConnectAnswer_Phase2
            {
                Proof = SRP_Auth.CalculateR(digest, _A, M, K).ToByteArray(),
                Group = 0,
                SessionID = Guid.NewGuid().ToString(),
                IsAllowTrade = true
            });
            _key = Crypto.CreateCipherKey(K, Crypto.CipherKeyLength);
            _server.Write("login " + _account.Name);
        }

        private void ClientInfo()
        {
            if (Trader == null)
            {
                Send(new ClientInfoAnswer { Error = "Not logged in" });
                return;
            }
            byte[] json = _serializer.Serialize(new
            {
                TraderId = _account.Name,
                AccBallance = _account.Balance,
                _account.RiskPercentage,
                _account.CreatedAt
            });
            Send(new ClientInfoAnswer { Data = Crypto.Encrypt(Crypto.MOMS_Cipher, json, _key) });
        }

        private void PlaceOrder(PlaceOrderRequest request)
        {
            if (Trader == null)
            {
                Send(new PlaceOrderAnswer { Message = "Not logged in", OrderInfo = new OrderInfo() });
                return;
            }
            OrderInfo order;
            try
            {
                order = (OrderInfo)_serializer.Deserialize(Crypto.Decrypt(Crypto.MOMS_Cipher, request.Data, _key), typeof(OrderInfo));
            }
            catch (Exception)
            {
                order = null;
            }
            if (order == null)
            {
                Send(new PlaceOrderAnswer { Message = "Order data could not be read", OrderInfo = new OrderInfo() });
                return;
            }
            order.ClientId = _clientId;
            order.RequestId = request.RequestId;
            bool filled;
            PlaceOrderAnswer answer = _server.Book.Place(Trader, order, out filled);
            Send(answer);
            _server.Write(Trader + ": " + answer.Message);
            if (filled)
            {
                _server.NotifyFilled(Trader, answer.OrderInfo);
            }
        }

        private void ChangePassword(ChangePWDRequest request)
        {
            string error = Trader == null ? "Not logged in"
                : request.Account != Trader ? "Account does not match the login"
                : string.IsNullOrEmpty(request.PWD) ? "Empty password"
                : null;
            if (error == null)
            {
                _server.Users.SetPassword(Trader, request.PWD);
                _server.Write("password changed for " + Trader);
            }
            Send(new ChangePWDAnswer { Type = (int)(error == null ? Result.Effective : Result.Fail), Message = error ?? "Password changed" });
        }

        /// <summary>Answers a failed login and ends the connection once the client has read the answer and closed.</summary>
        private void Refuse(IDataRecord answer, string reason)
        {
            _server.Write("login refused: " + reason);
            _closing = true;
            _key = null;
            Send(answer);
            try
            {
                _client.Client.Shutdown(SocketShutdown.Send);
                _client.ReceiveTimeout = 10000;
            }
            catch (Exception)
            {
            }
        }
    }
}
