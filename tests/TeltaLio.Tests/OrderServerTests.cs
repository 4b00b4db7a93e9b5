using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Reflection;
using MOMS.Comm;
using MOMS.Comm.Common;
using MOMS.Comm.Server;
using MOMS.SampleClient.Presenters;
using MOMS.SampleClient.Views;
using Modulus.DataServer.Shared;
using Modulus.DataServer.Shared.Protocols;
using Server;
using Xunit;

namespace TeltaLio.Tests
{
    // The order jobs through MainPresenter against the stand-in order server, one client at a time
    // (MainPresenter keeps its socket and key in statics).
    [Collection("OrderServer")]
    public class OrderServerTests : IDisposable
    {
        private readonly string _usersFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        private readonly MomsServer _server;

        public OrderServerTests()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.txt"), _usersFile);
            _server = MomsServer.Start(IPAddress.Loopback, 0, _usersFile);
            _server.Log = TextWriter.Null;
        }

        public void Dispose()
        {
            _server.Stop();
            File.Delete(_usersFile);
        }

        /// <summary>An IMainView that queues what the presenter tells it.</summary>
        private sealed class View : IMainView
        {
            public readonly BlockingCollection<object> Events = new BlockingCollection<object>();

            public View(int port, string user, string password)
            {
                ServerPort = port;
                TraderId = user;
                TraderPassword = password;
            }

            public IPAddress ServerAddress { get { return IPAddress.Loopback; } }
            public int ServerPort { get; private set; }
            public string TraderId { get; private set; }
            public string TraderPassword { get; private set; }

            public void LogError(string format, params object[] args) { Events.Add("error"); }
            public void LogInfo(string format, params object[] args) { }
            public void LogInfoOrder(PlaceOrderAnswer answer, params object[] args) { Events.Add(answer); }
            public void HandleConnectionLost() { Events.Add("lost"); }
            public void HandleAuthenticated() { Events.Add("authenticated"); }
            public void HandleAuthenticationFailed() { Events.Add("failed"); }
            public void HandleOrderFilledNotification(OrderInfo orderInfo) { Events.Add(orderInfo); }
            public void HandleChangePwd(ChangePWDAnswer answer) { Events.Add(answer); }

            public T Next<T>()
            {
                object item;
                while (Events.TryTake(out item, TimeSpan.FromSeconds(10)))
                {
                    if (item is T)
                    {
                        return (T)item;
                    }
                }
                throw new TimeoutException("no " + typeof(T).Name);
            }
        }

        private MainPresenter LogIn(View view)
        {
            var presenter = new MainPresenter(view);
            presenter.ConnectAndAuthenticate(true);
            return presenter;
        }

        private static string Outcome(View view)
        {
            string item;
            while ((item = view.Next<string>()) == "error")
            {
            }
            return item;
        }

        [Fact]
        public void LogInWithTheRightPasswordOnly()
        {
            var wrong = new View(_server.Port, "demo", "nope");
            LogIn(wrong);
            Assert.Equal("failed", Outcome(wrong));
            Assert.Equal("lost", Outcome(wrong));

            var right = new View(_server.Port, "demo", "demo123");
            LogIn(right);
            Assert.Equal("authenticated", Outcome(right));
        }

        [Fact]
        public void MarketOrderIsFilled()
        {
            var view = new View(_server.Port, "demo", "demo123");
            var presenter = LogIn(view);
            Assert.Equal("authenticated", Outcome(view));

            presenter.PlaceOrder(new OrderInfo { Symbol = "EURUSD", Quantity = 2, Price = 1.1m, OrderType = BuySell.Buy, OrderTypeReal = TradeType.Market });

            var answer = view.Next<PlaceOrderAnswer>();
            Assert.True(answer.Success);
            Assert.Equal(TradeType.Buy, answer.OrderInfo.OrderTypeReal);
            var filled = view.Next<OrderInfo>();
            Assert.Equal(answer.OrderInfo.TicketId, filled.TicketId);
            Assert.Equal(1.1m, filled.Price);
        }

        [Fact]
        public void LimitOrderStaysPendingInGetOrders()
        {
            var view = new View(_server.Port, "demo", "demo123");
            var presenter = LogIn(view);
            Assert.Equal("authenticated", Outcome(view));
            var lists = new BlockingCollection<GetOrdersAnswer>();
            var protocol = (IProtocol)typeof(MainPresenter).GetField("_protocol", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(presenter);
            protocol.DataStructureRead += (sender, record) =>
            {
                if (record is GetOrdersAnswer)
                {
                    lists.Add((GetOrdersAnswer)record);
                }
            };

            presenter.PlaceOrder(new OrderInfo { Symbol = "EURUSD", Quantity = 1, Price = 1.05m, OrderType = BuySell.Buy, OrderTypeReal = TradeType.Limit });
            var answer = view.Next<PlaceOrderAnswer>();
            Assert.True(answer.Success);
            presenter.LoadOrders();

            GetOrdersAnswer pending, market;
            Assert.True(lists.TryTake(out pending, 10000));
            Assert.True(lists.TryTake(out pending, 10000));
            Assert.True(lists.TryTake(out market, 10000));
            Assert.Equal(OrderType.Pending, pending.OrderType);
            Assert.Equal(answer.OrderInfo.TicketId, Assert.Single(pending.Orders).TicketId);
            Assert.Empty(market.Orders);
        }

        [Fact]
        public void ChangedPasswordLogsIn()
        {
            var view = new View(_server.Port, "demo", "demo123");
            var presenter = LogIn(view);
            Assert.Equal("authenticated", Outcome(view));

            presenter.ChangePWD("demo", "fresh456");
            Assert.Equal((int)Result.Effective, view.Next<ChangePWDAnswer>().Type);
            presenter.Disconnect();
            Assert.Equal("lost", Outcome(view));

            var old = new View(_server.Port, "demo", "demo123");
            LogIn(old);
            Assert.Equal("failed", Outcome(old));
            Assert.Equal("lost", Outcome(old));
            var fresh = new View(_server.Port, "demo", "fresh456");
            LogIn(fresh);
            Assert.Equal("authenticated", Outcome(fresh));
        }

        [Fact]
        public void HeartBeatIsAnswered()
        {
            var view = new View(_server.Port, "demo", "demo123");
            var presenter = LogIn(view);
            Assert.Equal("authenticated", Outcome(view));
            presenter._lastActiveTime = DateTime.MinValue;

            presenter.SendActive("demo");

            var deadline = DateTime.Now.AddSeconds(10);
            while (presenter._lastActiveTime == DateTime.MinValue && DateTime.Now < deadline)
            {
                System.Threading.Thread.Sleep(20);
            }
            Assert.NotEqual(DateTime.MinValue, presenter._lastActiveTime);
        }
    }
}
