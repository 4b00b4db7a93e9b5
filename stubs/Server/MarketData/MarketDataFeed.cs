// Stand-in for the M4 market-data server (DataServer): serves the feed list, bar history computed from the bar
// files in the data directory, and ticks of subscribed symbols, over TCP on the given (loopback) address.
// Wire format (UTF-8 lines, tab-separated fields, invariant numbers, dates "yyyyMMddHHmmss"):
//   client: FEEDS | HISTORY id symbol periodicity interval count | SUBSCRIBE symbol | UNSUBSCRIBE symbol
//   server: FEEDS name symbol,symbol,... | HISTORY id (date,open,high,low,close,volume)* (no bars: unknown
//           symbol or period) | TICK symbol date price volume bid ask high low
// Periodicity is a name of M4.DataServer.Periodicity. Ticks come once a second for every subscribed symbol; their
// clock starts a minute after the last minute bar, and they extend the symbol's minute and daily bars.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server
{
    public sealed class MarketDataFeed
    {
        public const string FeedName = "Stand-in";
        private const int TickMilliseconds = 1000;
        private readonly BarStore store;
        private readonly List<FeedSession> sessions = new List<FeedSession>();
        private readonly TcpListener listener;

        private MarketDataFeed(IPAddress address, int port, BarStore store)
        {
            this.store = store;
            listener = new TcpListener(address, port);
        }

        /// <summary>
        /// Serves the bars of store on address:port (0: any free port) on background
        /// threads. Returns the port.
        /// </summary>
        internal static int Start(IPAddress address, int port, BarStore store)
        {
            MarketDataFeed feed = new MarketDataFeed(address, port, store);
            feed.listener.Start();
            new Thread(feed.AcceptLoop) { IsBackground = true, Name = "MarketDataFeed" }.Start();
            new Thread(feed.TickLoop) { IsBackground = true, Name = "MarketDataTicks" }.Start();
            int boundPort = ((IPEndPoint)feed.listener.LocalEndpoint).Port;
            Console.WriteLine("market data: " + feed.store.Symbols.Count + " symbols on " + address + ":" + boundPort);
            return boundPort;
        }

        private void AcceptLoop()
        {
            while (true)
            {
                FeedSession session = new FeedSession(this, listener.AcceptTcpClient());
                lock (sessions)
                {
                    sessions.Add(session);
                }
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }

        private void TickLoop()
        {
            while (true)
            {
                Thread.Sleep(TickMilliseconds);
                FeedSession[] current;
                lock (sessions)
                {
                    current = sessions.ToArray();
                }
                HashSet<string> symbols = new HashSet<string>();
                foreach (FeedSession session in current)
                {
                    symbols.UnionWith(session.Subscribed());
                }
                foreach (string symbol in symbols)
                {
                    string line = store.NextTick(symbol);
                    foreach (FeedSession session in current)
                    {
                        if (session.IsSubscribed(symbol))
                        {
                            session.Send(line);
                        }
                    }
                }
            }
        }

        private void Remove(FeedSession session)
        {
            lock (sessions)
            {
                sessions.Remove(session);
            }
        }

        private sealed class FeedSession
        {
            private readonly MarketDataFeed feed;
            private readonly TcpClient client;
            private readonly StreamWriter writer;
            private readonly HashSet<string> subscribed = new HashSet<string>();

            public FeedSession(MarketDataFeed feed, TcpClient client)
            {
                this.feed = feed;
                this.client = client;
                writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
            }

            public void Run()
            {
                try
                {
                    StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        Handle(line.Split('\t'));
                    }
                }
                catch (IOException)
                {
                }
                feed.Remove(this);
                client.Close();
            }

            public string[] Subscribed()
            {
                lock (subscribed)
                {
                    string[] symbols = new string[subscribed.Count];
                    subscribed.CopyTo(symbols);
                    return symbols;
                }
            }

            public bool IsSubscribed(string symbol)
            {
                lock (subscribed)
                {
                    return subscribed.Contains(symbol);
                }
            }

            public void Send(string line)
            {
                lock (writer)
                {
                    try
                    {
                        writer.WriteLine(line);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            private void Handle(string[] fields)
            {
                switch (fields[0])
                {
                case "FEEDS":
                    Send("FEEDS\t" + FeedName + "\t" + string.Join(",", feed.store.Symbols));
                    break;
                case "HISTORY":
                    if (fields.Length >= 6)
                    {
                        Send("HISTORY\t" + fields[1] + feed.store.History(fields[2], fields[3], ParseInt(fields[4]), ParseInt(fields[5])));
                    }
                    break;
                case "SUBSCRIBE":
                case "UNSUBSCRIBE":
                    if (fields.Length >= 2 && feed.store.Symbols.Contains(fields[1]))
                    {
                        lock (subscribed)
                        {
                            if (fields[0] == "SUBSCRIBE")
                            {
                                subscribed.Add(fields[1]);
                            }
                            else
                            {
                                subscribed.Remove(fields[1]);
                            }
                        }
                    }
                    break;
                }
            }

            private static int ParseInt(string text)
            {
                int value;
                return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
            }
        }
    }
}
