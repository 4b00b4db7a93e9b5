// Stand-in for the MOMS order server: TCP listener on the loopback address, one session per connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MOMS.Comm.Common;
using MOMS.Comm.Server;

namespace Server
{
    public class MomsServer
    {
        private readonly List<MomsSession> _sessions = new List<MomsSession>();
        private TcpListener _listener;

        public MomsServer(UserStore users, OrderBook book)
        {
            Users = users;
            Book = book;
            Book.OrderFilled += NotifyFilled;
            Log = Console.Out;
        }

        public UserStore Users { get; private set; }

        public OrderBook Book { get; private set; }

        /// <summary>Where the server writes one line per login, order and error (Console.Out unless set).</summary>
        public TextWriter Log { get; set; }

        /// <summary>The port listened on (the real one when started on port 0).</summary>
        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        /// <summary>Loads the users file, makes an order book and starts listening; port 0 takes a free port (see Port).</summary>
        public static MomsServer Start(IPAddress address, int port, string usersFile)
        {
            var users = new UserStore(usersFile);
            var server = new MomsServer(users, new OrderBook(users));
            server.Start(address, port);
            return server;
        }

        public void Start(IPAddress address, int port)
        {
            if (!IPAddress.IsLoopback(address))
            {
                throw new ArgumentException("The stand-in server listens on the loopback address only.");
            }
            _listener = new TcpListener(address, port);
            _listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "MOMS accept" }.Start();
            Write("MOMS server listening on " + _listener.LocalEndpoint);
        }

        public void Stop()
        {
            _listener.Stop();
            lock (_sessions)
            {
                foreach (MomsSession session in _sessions.ToList())
                {
                    session.Close();
                }
            }
        }

        internal void Write(string text)
        {
            lock (this)
            {
                Log.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + text);
                Log.Flush();
            }
        }

        internal void Remove(MomsSession session)
        {
            lock (_sessions)
            {
                _sessions.Remove(session);
            }
        }

        /// <summary>Pushes a fill to every logged-in connection of the trader.</summary>
        internal void NotifyFilled(string trader, OrderInfo order)
        {
            List<MomsSession> targets;
            lock (_sessions)
            {
                targets = _sessions.Where(s => s.Trader == trader).ToList();
            }
            foreach (MomsSession session in targets)
            {
                session.Send(new OrderFilledNotification { OrderInfo = order });
            }
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                var session = new MomsSession(this, client);
                lock (_sessions)
                {
                    _sessions.Add(session);
                }
                new Thread(session.Run) { IsBackground = true, Name = "MOMS session" }.Start();
            }
        }
    }
}
