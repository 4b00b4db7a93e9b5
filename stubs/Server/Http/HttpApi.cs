// Stand-in for the HTTP APIs the program reads through M4.HttpDataClient and for the user-data web service behind
// M4.modulusfe.platform.Service. The program reaches it as its HTTP proxy (http_proxy=http://127.0.0.1:PORT), so a
// request names the host in an absolute URI ("GET http://trade-api.example/MT4/api/Quotes HTTP/1.1"); the host is
// not checked, the path chooses the answer. Plain text, UTF-8, one request per connection.
//   /MT4/api/Orders?trader=T&from=A&to=B   open positions and pending orders of T (order ids A..B, 0 or empty: open);
//       from=0 or [] (the Closed view's requests): T's closing fills and cancelled orders:
//       "false;COUNT;" then per order "name|login|ticket|id|MM/dd/yyyy HH:mm:ss|symbol|side|quantity|openPrice|sl|tp|swap|
//       currentPrice|profit|commission|pending;" (side 0 buy, 1 sell; pending 1 for a pending order; a closing fill shows
//       its position's side, open price, S/L and T/P, the quantity it closed, its price and the profit booked); unknown trader: "true;..."
//   /MT4/api/Trades?trader=T&from=A&to=B   every order of T, CRLF lines: "OK", COUNT, then
//       "id|status|requested|ticket|MM/dd/yyyy HH:mm:ss|symbol|side|quantity|price|sl|amount|tp|tradeType"
//   /MT4/api/Account?trader=T               "Balance|b|Equity|e|Profit|p|Positions|n"
//   /MT4/api/Quotes                         CRLF lines "symbol|bid|ask|high|low|yyyy-MM-dd HH:mm:ss|stopDistance"
//   /MT4/api/Quote/SYMBOL                   the symbol's line as above (404 for an unknown symbol)
//   /MT4/api/Last/SYMBOL                    [{"Slot1":symbol,"Slot2":last,"Slot9":ask,"Slot10":bid}] (404 unknown)
//   /MT4/api/Signals?code=C&from=D&to=D     records (records.txt) whose code starts with C, created within the dates
//   /MT4/api/SignalChanges?code&from&to&from2&to2   the same, also triggered within from2..to2
//       CRLF lines "code|name|created|triggered|signal"; "0" when nothing matches, "1" for a malformed date (yyyyMMdd)
//   /userdata/set (POST server,user,repository,key,data), /userdata/get?...&key=K, /userdata/list?...  (UserDataStore)
//   /oauth/..., /account/..., /statuses/...  the Twitter calls (TwitterApi; OAuth header fields join the query)
//   /rss/FEED.xml                           RSS 2.0 of the news.txt items of FEED, dated back from now (404 unknown feed)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using MOMS.Comm.Common;

namespace Server
{
    internal static class HttpApi
    {
        private const string TimeFormat = "MM/dd/yyyy HH:mm:ss";
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        private static OrderBook book;
        private static UserStore users;
        private static BarStore bars;
        private static UserDataStore userData;
        private static string recordsFile;
        private static string newsFile;

        /// <summary>
        /// Serves the APIs on address:port (0: a free port) on background threads and returns the port. dataDirectory
        /// holds records.txt; the user data is kept under its UserData folder.
        /// </summary>
        public static int Start(IPAddress address, int port, OrderBook orderBook, UserStore userStore, BarStore barStore, string dataDirectory)
        {
            book = orderBook;
            users = userStore;
            bars = barStore;
            recordsFile = Path.Combine(dataDirectory, "records.txt");
            newsFile = Path.Combine(dataDirectory, "news.txt");
            userData = new UserDataStore(Path.Combine(dataDirectory, "UserData"));
            TcpListener listener = new TcpListener(address, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true, Name = "HttpApi" }.Start();
            int boundPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            Console.WriteLine("http api: proxy endpoint on " + address + ":" + boundPort);
            return boundPort;
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    string[] request = ReadLine(stream).Split(' ');
                    Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    for (string line = ReadLine(stream); line.Length > 0; line = ReadLine(stream))
                    {
                        int colon = line.IndexOf(':');
                        if (colon > 0)
                        {
                            headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                        }
                    }
                    string value;
                    // Only Content-Length is read, so a body sent with Transfer-Encoding: chunked
                    // is read as empty and its fields never reach the query, whereas HTTP/1.1
                    // requires a server to accept chunked bodies.
                    int length = headers.TryGetValue("Content-Length", out value) ? int.Parse(value, Invariant) : 0;
                    if (length > 0 && headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                    {
                        byte[] proceed = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                        stream.Write(proceed, 0, proceed.Length);
                    }
                    byte[] body = new byte[length];
                    for (int read = 0; read < length;)
                    {
                        int n = stream.Read(body, read, length - read);
                        if (n <= 0)
                        {
                            return;
                        }
                        read += n;
                    }
                    int status = 200;
                    string answer;
                    try
                    {
                        string target = request.Length > 1 ? request[1] : "/";
                        Uri uri = new Uri(target.StartsWith("/") ? "http://localhost" + target : target);
                        Dictionary<string, string> query = ParseForm(uri.Query.TrimStart('?'));
                        foreach (KeyValuePair<string, string> field in ParseForm(Encoding.UTF8.GetString(body)))
                        {
                            query[field.Key] = field.Value;
                        }
                        if (headers.TryGetValue("Authorization", out value) && value.StartsWith("OAuth "))
                        {
                            foreach (KeyValuePair<string, string> field in ParseForm(value.Substring(6).Replace("\"", "").Replace(", ", "&")))
                            {
                                query[field.Key] = field.Value;
                            }
                        }
                        // The method in request[0] is used only in the log line, so GET, POST and
                        // HEAD all get the same answer with its body, whereas HTTP sends no body
                        // in answer to HEAD.
                        answer = Answer(Uri.UnescapeDataString(uri.AbsolutePath), query, out status);
                    }
                    catch (Exception ex)
                    {
                        status = 400;
                        answer = ex.Message;
                    }
                    if (status != 200)
                    {
                        Console.WriteLine("http: " + (request.Length > 1 ? request[0] + " " + request[1] : "?") + " -> " + status + " " + answer);
                    }
                    byte[] content = Encoding.UTF8.GetBytes(answer);
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : status == 404 ? " Not Found" : " Bad Request")
                        + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\nProxy-Connection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(content, 0, content.Length);
                }
                catch (IOException)
                {
                }
            }
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte())
            {
                if (b != '\r')
                {
                    line.Append((char)b);
                }
            }
            return line.ToString();
        }

        private static Dictionary<string, string> ParseForm(string text)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string pair in text.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = eq < 0 ? pair : pair.Substring(0, eq);
                fields[Uri.UnescapeDataString(name.Replace('+', ' '))] = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return fields;
        }

        private static string Answer(string path, Dictionary<string, string> query, out int status)
        {
            status = 200;
            string[] parts = path.Trim('/').Split('/');
            string name = parts[0].ToLowerInvariant() == "mt4" && parts.Length > 2 && parts[1].ToLowerInvariant() == "api" ? parts[2] : parts[0];
            string argument = parts.Length > 3 ? parts[3] : null;
            if (new[] { "oauth", "account", "statuses" }.Contains(parts[0]))
            {
                return TwitterApi.Answer(path.Trim('/'), query, ref status);
            }
            switch (name.ToLowerInvariant())
            {
            case "orders":
                return Orders(Field(query, "trader"), Field(query, "from"), Field(query, "to"));
            case "trades":
                return Trades(Field(query, "trader"), Field(query, "from"), Field(query, "to"));
            case "account":
                return Account(Field(query, "trader"), ref status);
            case "quotes":
                return string.Join("\r\n", bars.Symbols.Select(QuoteLine));
            case "quote":
            case "last":
                Quote quote = argument == null ? null : GetQuote(argument);
                if (quote == null)
                {
                    status = 404;
                    return "unknown symbol";
                }
                return name.ToLowerInvariant() == "quote" ? QuoteLine(quote.Symbol)
                    : string.Format(Invariant, "[{{\"Slot1\":\"{0}\",\"Slot2\":\"{1}\",\"Slot9\":\"{2}\",\"Slot10\":\"{3}\"}}]",
                        quote.Symbol, Number(quote.Last), Number(quote.Ask), Number(quote.Bid));
            case "signals":
            case "signalchanges":
                return Signals(query, name.ToLowerInvariant() == "signalchanges");
            case "rss":
                return News(Path.GetFileNameWithoutExtension(parts[parts.Length - 1]), ref status);
            case "userdata":
                return userData.Answer(argument ?? (parts.Length > 1 ? parts[1] : string.Empty), query, out status);
            default:
                status = 404;
                return "unknown request " + path;
            }
        }

        internal static string Field(Dictionary<string, string> query, string name)
        {
            string value;
            return query.TryGetValue(name, out value) ? value : string.Empty;
        }

        /// <summary>A trader's orders with ids in from..to (0 or empty: no bound), oldest first.</summary>
        private static List<BookEntry> Select(string trader, string from, string to)
        {
            int first, last;
            first = int.TryParse(from, NumberStyles.Integer, Invariant, out first) ? first : 0;
            last = int.TryParse(to, NumberStyles.Integer, Invariant, out last) ? last : 0;
            return book.Entries(trader).Where(e => e.Order.Id >= first && (last <= 0 || e.Order.Id <= last)).ToList();
        }

        private static string Orders(string trader, string from, string to)
        {
            if (users.Find(trader) == null)
            {
                return "true;unknown trader " + trader.Replace(";", ",") + ";";
            }
            bool closedView = from == "0" || from == "[]";
            List<BookEntry> entries = Select(trader, from, to);
            Func<BookEntry, BookEntry> position = entry => entries.First(e => e.Order.TicketId == entry.Order.TicketId); // the ticket's opening order
            List<BookEntry> rows = entries.Where(e => closedView ? e.State == OrderState.Canceled || (e.Closed && position(e) != e)
                : e.State == OrderState.Pending || (e.State == OrderState.Filled && !e.Closed)).ToList();
            StringBuilder text = new StringBuilder("false;" + rows.Count + ";");
            foreach (BookEntry entry in rows)
            {
                OrderInfo o = entry.Order;
                OrderInfo p = closedView ? position(entry).Order : o;
                decimal current = closedView ? o.Price : ClosePrice(o);
                text.Append(string.Join("|", o.Symbol, entry.Trader, o.TicketId, o.Id, o.AcceptedAd.ToString(TimeFormat, Invariant), o.Symbol,
                    (int)p.OrderType, o.Quantity, Number(p.Price), Number(p.SL), Number(p.TP), 0, Number(current),
                    Number(entry.State == OrderState.Filled ? OrderBook.Profit(p, current, o.Quantity) : 0m), 0, entry.State == OrderState.Pending ? 1 : 0)).Append(';');
            }
            return text.ToString();
        }

        private static string Trades(string trader, string from, string to)
        {
            if (users.Find(trader) == null)
            {
                return "ERROR\r\nunknown trader " + trader;
            }
            List<BookEntry> entries = Select(trader, from, to);
            StringBuilder text = new StringBuilder("OK\r\n" + entries.Count + "\r\n");
            foreach (BookEntry entry in entries)
            {
                OrderInfo o = entry.Order;
                string status = entry.State == OrderState.Pending ? "Pending" : entry.State == OrderState.Canceled ? "Cancelled" : entry.Closed ? "Completed" : "Filled";
                text.Append(string.Join("|", o.Id, status, entry.Requested, o.TicketId, o.AcceptedAd.ToString(TimeFormat, Invariant), o.Symbol,
                    (int)o.OrderType, o.Quantity, Number(o.Price), Number(o.SL), Number(o.Price * o.Quantity), Number(o.TP), (int)entry.Requested)).Append("\r\n");
            }
            return text.ToString();
        }

        private static string Account(string trader, ref int status)
        {
            Account account = users.Find(trader);
            if (account == null)
            {
                status = 404;
                return "unknown trader";
            }
            List<BookEntry> open = book.Entries(trader).Where(e => e.State == OrderState.Filled && !e.Closed).ToList();
            decimal profit = open.Sum(e => OrderBook.Profit(e.Order, ClosePrice(e.Order), e.Order.Quantity));
            return string.Join("|", "Balance", Number(account.Balance), "Equity", Number(account.Balance + profit), "Profit", Number(profit), "Positions", open.Count);
        }

        /// <summary>The price a position of the order closes at now: the bid for a buy, the ask for a sell (its own price for an unknown symbol).</summary>
        private static decimal ClosePrice(OrderInfo order)
        {
            Quote quote = GetQuote(order.Symbol);
            return quote == null ? order.Price : (decimal)(order.OrderType == BuySell.Buy ? quote.Bid : quote.Ask);
        }

        private sealed class Quote
        {
            public string Symbol;
            public double Last, Bid, Ask, High, Low, Pip;
            public DateTime Time;
        }

        /// <summary>The symbol's quote from its last daily and minute bars: the feed's bid and ask are one pip around the last price.</summary>
        private static Quote GetQuote(string symbol)
        {
            string symbolName = bars.Symbols.FirstOrDefault(s => s.Equals(symbol, StringComparison.OrdinalIgnoreCase));
            if (symbolName == null)
            {
                return null;
            }
            string[] day = bars.History(symbolName, "Daily", 1, 1).Trim('\t').Split(',');
            string[] minute = bars.History(symbolName, "Minutely", 1, 1).Trim('\t').Split(',');
            double last = double.Parse(day[4], Invariant);
            int digits = last < 20 ? 5 : 3;
            double pip = Math.Pow(10, 1 - digits);
            return new Quote
            {
                Symbol = symbolName,
                Last = last,
                Bid = Math.Round(last - pip, digits),
                Ask = Math.Round(last + pip, digits),
                High = double.Parse(day[2], Invariant),
                Low = double.Parse(day[3], Invariant),
                Pip = pip,
                Time = DateTime.ParseExact(minute.Length > 4 ? minute[0] : day[0], "yyyyMMddHHmmss", Invariant)
            };
        }

        private static string QuoteLine(string symbol)
        {
            Quote q = GetQuote(symbol);
            return string.Join("|", q.Symbol, Number(q.Bid), Number(q.Ask), Number(q.High), Number(q.Low), q.Time.ToString("yyyy-MM-dd HH:mm:ss", Invariant), Number(q.Pip * 10));
        }

        private static string Number(double value)
        {
            return value.ToString("R", Invariant);
        }

        private static string Number(decimal value)
        {
            return Math.Round(value, 5).ToString("0.#####", Invariant);
        }

        /// <summary>Record search: records.txt lines "code|name|created|triggered|signal" (dates yyyy-MM-dd HH:mm, # comments).</summary>
        private static string Signals(Dictionary<string, string> query, bool changes)
        {
            DateTime? from, to, from2 = null, to2 = null;
            if (!Day(Field(query, "from"), out from) || !Day(Field(query, "to"), out to)
                || (changes && (!Day(Field(query, "from2"), out from2) || !Day(Field(query, "to2"), out to2))))
            {
                return "1";
            }
            string code = Field(query, "code").Trim();
            List<string> found = new List<string>();
            foreach (string line in File.ReadAllLines(recordsFile, Encoding.UTF8))
            {
                string[] f = line.Split('|');
                if (line.StartsWith("#") || f.Length < 5 || !f[0].StartsWith(code, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                DateTime created = DateTime.Parse(f[2], Invariant).Date;
                DateTime triggered = DateTime.Parse(f[3], Invariant).Date;
                if ((from == null || created >= from) && (to == null || created <= to) && (from2 == null || triggered >= from2) && (to2 == null || triggered <= to2))
                {
                    found.Add(line);
                }
            }
            return found.Count == 0 ? "0" : string.Join("\r\n", found);
        }

        /// <summary>News feed: news.txt lines "feed|minutes ago|title|link|summary" (# comments).</summary>
        private static string News(string feed, ref int status)
        {
            StringBuilder items = new StringBuilder();
            foreach (string line in File.ReadAllLines(newsFile, Encoding.UTF8))
            {
                string[] f = line.Split('|');
                if (line.StartsWith("#") || f.Length < 5 || !f[0].Equals(feed, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                items.Append("<item><title>").Append(SecurityElement.Escape(f[2])).Append("</title><link>").Append(SecurityElement.Escape(f[3]))
                    .Append("</link><description>").Append(SecurityElement.Escape(f[4])).Append("</description><pubDate>")
                    .Append(DateTime.UtcNow.AddMinutes(-int.Parse(f[1], Invariant)).ToString("r", Invariant)).Append("</pubDate></item>");
            }
            if (items.Length == 0)
            {
                status = 404;
                return "unknown feed " + feed;
            }
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><rss version=\"2.0\"><channel><title>" + SecurityElement.Escape(feed)
                + "</title><link>http://news.example/</link><description>Stand-in news feed</description>" + items + "</channel></rss>";
        }

        private static bool Day(string text, out DateTime? day)
        {
            DateTime value;
            day = null;
            if (text.Trim().Length == 0)
            {
                return true;
            }
            bool ok = DateTime.TryParseExact(text.Trim(), "yyyyMMdd", Invariant, DateTimeStyles.None, out value);
            day = value;
            return ok;
        }
    }
}
