// Stand-in back end of TeltaLio: starts on 127.0.0.1 the MOMS order server, the market-data feed and the HTTP side
// (the program's http_proxy endpoint for the HTTP APIs and the user-data service).
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

namespace Server
{
    public static class Program
    {
        /// <summary>
        /// Server.exe [PORT] [--users FILE]: serve (PORT else app.config MomsPort; FILE else app.config UsersFile beside Server.exe).
        /// Server.exe adduser NAME PASSWORD [--users FILE]: add a user or set a user's password, then exit.
        /// </summary>
        public static int Main(string[] args)
        {
            int at = Array.IndexOf(args, "--users");
            string usersFile = at >= 0 && at + 1 < args.Length ? Path.GetFullPath(args[at + 1])
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["UsersFile"] ?? "users.txt");
            if (args.Length > 0 && args[0] == "adduser")
            {
                if (args.Length < 3 || args[1].Length == 0 || args[1].Any(char.IsWhiteSpace))
                {
                    Console.Error.WriteLine("usage: Server.exe adduser NAME PASSWORD [--users FILE] (NAME without spaces)");
                    return 1;
                }
                if (!File.Exists(usersFile))
                {
                    File.WriteAllText(usersFile, "");
                }
                new UserStore(usersFile).SetPassword(args[1], args[2]);
                Console.WriteLine("user " + args[1] + " saved in " + usersFile);
                return 0;
            }
            string portArg = args.Where((a, i) => at < 0 || i != at + 1).FirstOrDefault(a => a.Length > 0 && a.All(char.IsDigit));
            int port = int.Parse(portArg ?? ConfigurationManager.AppSettings["MomsPort"] ?? "9100");
            if (!File.Exists(usersFile))
            {
                Console.Error.WriteLine("users file not found: " + usersFile);
                return 1;
            }
            var users = new UserStore(usersFile);
            var book = new OrderBook(users);
            var moms = new MomsServer(users, book);
            moms.Start(IPAddress.Loopback, port);
            string barDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MarketData", "data");
            var bars = new BarStore(barDirectory);
            bars.Ticked += (symbol, price) => book.FillReached(symbol, (decimal)price);
            MarketDataFeed.Start(IPAddress.Loopback, int.Parse(ConfigurationManager.AppSettings["MarketDataPort"] ?? "9101"), bars);
            HttpApi.Start(IPAddress.Loopback, int.Parse(ConfigurationManager.AppSettings["HttpPort"] ?? "9102"), book, users,
                bars, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Http"));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
