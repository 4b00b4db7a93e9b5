// The connection to the M4 DataServer: a TCP client of the feed in stubs/Server/MarketData.
// Wire format: UTF-8 lines, fields separated by tabs, numbers and dates invariant ("yyyyMMddHHmmss").
//   client: FEEDS | HISTORY id symbol periodicity interval count | SUBSCRIBE symbol | UNSUBSCRIBE symbol
//   server: FEEDS (name symbol,symbol,...)* | HISTORY id (date,open,high,low,close,volume)* |
//           TICK symbol date price volume bid ask high low
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace M4.DataServer
{
    /// <summary>
    /// Connects in the constructor and starts the reader thread at once. Requests go out on the
    /// caller's thread through Send. Replies are parsed on the reader thread and passed to
    /// callback.OnResponse, so the callback runs off the UI thread. IsConnected turns false after a
    /// failed write, the end of the stream, a read or parse error, or Dispose.
    /// </summary>
    public sealed class DataFeedClient : IDisposable
    {
        private const string DateFormat = "yyyyMMddHHmmss";
        private readonly IWCFConnectionCallback callback;
        private readonly TcpClient client;
        private readonly StreamWriter writer;
        private readonly StreamReader reader;

        /// <summary>
        /// Connect blocks, and it throws if the host cannot be reached, so in that case no reader
        /// thread is started.
        /// </summary>
        public DataFeedClient(string host, int port, IWCFConnectionCallback callback)
        {
            this.callback = callback;
            client = new TcpClient();
            client.Connect(host, port);
            NetworkStream stream = client.GetStream();
            // UTF8Encoding(false) writes no byte-order mark, AutoFlush sends each line at once,
            // and each line ends with a lone line feed.
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
            reader = new StreamReader(stream, Encoding.UTF8);
            // The thread is a background thread, so it does not keep the process alive on exit.
            Thread thread = new Thread(ReadLoop) { IsBackground = true, Name = "DataFeedClient" };
            thread.Start();
        }

        /// <summary>
        /// True from construction; nothing in this class sets it back to true once it turns false.
        /// </summary>
        public bool IsConnected { get; private set; } = true;

        public void RequestDataFeeds()
        {
            Send("FEEDS");
        }

        public void RequestHistory(string id, string symbol, Periodicity periodicity, int interval, int count)
        {
            // The periodicity goes out as its enum name and the numbers in invariant form, all
            // joined by tabs.
            Send("HISTORY", id, symbol, periodicity.ToString(), interval.ToString(CultureInfo.InvariantCulture), count.ToString(CultureInfo.InvariantCulture));
        }

        public void Subscribe(string symbol)
        {
            Send("SUBSCRIBE", symbol);
        }

        public void Unsubscribe(string symbol)
        {
            Send("UNSUBSCRIBE", symbol);
        }

        /// <summary>
        /// Closing the client makes the pending ReadLine end or throw, and ReadLoop then exits.
        /// </summary>
        public void Dispose()
        {
            IsConnected = false;
            client.Close();
        }

        private void Send(params string[] fields)
        {
            // The lock keeps lines sent from different threads from interleaving on the shared
            // stream.
            lock (writer)
            {
                try
                {
                    writer.WriteLine(string.Join("\t", fields));
                }
                catch (Exception)
                {
                    // A failed write is not rethrown: the request is lost, and only IsConnected
                    // shows it.
                    IsConnected = false;
                }
            }
        }

        private void ReadLoop()
        {
            try
            {
                string line;
                // The loop runs until the server closes the stream (ReadLine returns null) or
                // something throws. Any exception ends the loop without a report, including a
                // malformed line or one thrown by the callback.
                while ((line = reader.ReadLine()) != null)
                {
                    ResponseMessage response = Parse(line.Split('\t'));
                    if (response != null)
                    {
                        // Lines with an unknown first field parse to null and are skipped.
                        callback.OnResponse(response);
                    }
                }
            }
            catch (Exception)
            {
            }
            IsConnected = false;
        }

        /// <summary>
        /// Maps one tab-split line to a response according to its first field. Any other first
        /// field returns null.
        /// </summary>
        private static ResponseMessage Parse(string[] fields)
        {
            switch (fields[0])
            {
            case "FEEDS":
                List<DataFeed> feeds = new List<DataFeed>();
                // The fields after FEEDS come in name/symbols pairs. A line of 6 fields reads the
                // pairs at 1–2 and 3–4 and ignores field 5. Empty entries in the comma list are
                // dropped.
                for (int index = 1; index + 1 < fields.Length; index += 2)
                {
                    feeds.Add(new DataFeed { Name = fields[index], Symbols = fields[index + 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries) });
                }
                return new DataFeedListResponse { DataFeeds = feeds.ToArray() };
            case "HISTORY":
                // Field 1 is the request id and each field from 2 on is one bar, so a line of 5
                // fields gives 3 bars, and HISTORY with only an id gives an empty array.
                Bar[] bars = new Bar[fields.Length - 2];
                for (int index = 0; index < bars.Length; index++)
                {
                    // Each bar is date,open,high,low,close,volume separated by commas.
                    string[] values = fields[index + 2].Split(',');
                    bars[index] = new Bar
                    {
                        Date = ParseDate(values[0]),
                        Open = ParseNumber(values[1]),
                        High = ParseNumber(values[2]),
                        Low = ParseNumber(values[3]),
                        Close = ParseNumber(values[4]),
                        Volume = ParseNumber(values[5])
                    };
                }
                // The id comes back exactly as it was sent, which lets the requester match this
                // reply to its HISTORY request.
                return new HistoryResponse { ID = fields[1], Bars = bars };
            case "TICK":
                // Fields 5 and 6 are the bid and the ask in wire order, stored as Buy and Sell.
                // The symbol is wrapped in an AlertData with only Symbol set.
                Tick tick = new Tick
                {
                    Symbol = new AlertData { Symbol = fields[1] },
                    Time = ParseDate(fields[2]),
                    Price = ParseNumber(fields[3]),
                    Volume = long.Parse(fields[4], CultureInfo.InvariantCulture),
                    Buy = ParseNumber(fields[5]),
                    Sell = ParseNumber(fields[6]),
                    High = ParseNumber(fields[7]),
                    Low = ParseNumber(fields[8])
                };
                // Each line carries one tick, wrapped in a one-element array.
                return new NewTickResponse { Tick = new Tick[] { tick } };
            }
            return null;
        }

        /// <summary>
        /// Any form other than yyyyMMddHHmmss throws FormatException, which ends ReadLoop.
        /// </summary>
        private static DateTime ParseDate(string text)
        {
            return DateTime.ParseExact(text, DateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The invariant culture reads the decimal point the same way under any user locale: "1.5"
        /// is 1.5, never 15.
        /// </summary>
        private static double ParseNumber(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
