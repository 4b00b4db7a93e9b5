// Stand-in for the MOMS back end's order book: every order of every trader, shared by all the server's front ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MOMS.Comm.Common;
using MOMS.Comm.Server;
using Newtonsoft.Json;

namespace Server
{
    public enum OrderState
    {
        Pending,
        Filled,
        Canceled
    }

    /// <summary>One order in the book: the order as the trader sees it, its owner, state and the trade type asked for.</summary>
    public class BookEntry
    {
        public string Trader { get; set; }

        public OrderInfo Order { get; set; }

        public OrderState State { get; set; }

        /// <summary>OrderTypeReal as the trader sent it (a filled order reports Buy/Sell instead).</summary>
        public TradeType Requested { get; set; }

        /// <summary>For a filled opening order: true once a closing order for its ticket has filled.</summary>
        public bool Closed { get; set; }

        public DateTime? FilledAt { get; set; }
    }

    /// <summary>
    /// Orders of all traders. Market orders (Market, MarketOpen, Buy, Sell) open a ticket and fill at once at their
    /// price; Close and MarketClose fill at once against all or part of the open ticket named by TicketId and book the
    /// profit or loss in the balance; Limit, LimitOpen and LimitClose stay pending until the price reaches their limit
    /// (FillReached) or Fill; Modify changes price (while pending),
    /// SL and TP of a ticket; Canceled cancels the pending orders of a ticket.
    /// A filled order reports OrderTypeReal = Buy or Sell by its side, which is what the client waits for.
    /// </summary>
    public class OrderBook
    {
        private readonly List<BookEntry> _entries = new List<BookEntry>();
        private readonly UserStore _users;
        private int _lastId;
        private int _lastTicket = 100000;

        public OrderBook(UserStore users)
        {
            _users = users;
        }

        /// <summary>Raised after a pending order fills through Fill (trader, copy of the filled order).</summary>
        public event Action<string, OrderInfo> OrderFilled;

        /// <summary>Copies of a trader's orders, oldest first.</summary>
        public List<BookEntry> Entries(string trader)
        {
            lock (_entries)
            {
                return _entries.Where(e => e.Trader == trader).Select(e => new BookEntry
                {
                    Trader = e.Trader,
                    Order = Copy(e.Order),
                    State = e.State,
                    Requested = e.Requested,
                    Closed = e.Closed,
                    FilledAt = e.FilledAt
                }).ToList();
            }
        }

        /// <summary>
        /// Orders of a trader in a GetOrders category: Pending, DeferredPending, LimitOrder, StopOrder = pending orders;
        /// Market, MarketOrder, Filled = filled orders; Buy, Sell = filled orders of that side; Canceled = cancelled orders.
        /// </summary>
        public List<OrderInfo> Orders(string trader, OrderType category)
        {
            Func<BookEntry, bool> match;
            switch (category)
            {
                case OrderType.Pending:
                case OrderType.DeferredPending:
                case OrderType.LimitOrder:
                case OrderType.StopOrder:
                    match = e => e.State == OrderState.Pending;
                    break;
                case OrderType.Buy:
                    match = e => e.State == OrderState.Filled && e.Order.OrderType == BuySell.Buy;
                    break;
                case OrderType.Sell:
                    match = e => e.State == OrderState.Filled && e.Order.OrderType == BuySell.Sell;
                    break;
                case OrderType.Canceled:
                    match = e => e.State == OrderState.Canceled;
                    break;
                default:
                    match = e => e.State == OrderState.Filled;
                    break;
            }
            return Entries(trader).Where(match).Select(e => e.Order).ToList();
        }

        /// <summary>
        /// Books an order of a trader and answers it: Success, a Message free of braces and bars (the client formats it),
        /// the balance and a copy of the stored order (the request's order on failure). `filled`: it filled at once.
        /// </summary>
        public PlaceOrderAnswer Place(string trader, OrderInfo order, out bool filled)
        {
            filled = false;
            Account account = _users.Find(trader);
            var answer = new PlaceOrderAnswer { OrderInfo = order, AccBallance = account == null ? 0 : account.Balance };
            string error = order.Validate().Replace("\r", "").Replace("\n", " ").Trim();
            lock (_entries)
            {
                var entry = new BookEntry { Trader = trader, Order = order, Requested = order.OrderTypeReal, State = OrderState.Pending };
                string done = null;
                if (error.Length == 0)
                {
                    switch (order.OrderTypeReal)
                    {
                        case TradeType.Market:
                        case TradeType.MarketOpen:
                        case TradeType.Buy:
                        case TradeType.Sell:
                        case TradeType.Limit:
                        case TradeType.LimitOpen:
                            order.TicketId = ++_lastTicket;
                            break;
                        case TradeType.Close:
                        case TradeType.MarketClose:
                        case TradeType.LimitClose:
                            BookEntry open = _entries.FirstOrDefault(e => e.Trader == trader && e.Order.TicketId == order.TicketId && e.State == OrderState.Filled && !e.Closed);
                            if (open == null)
                            {
                                error = "Ticket " + order.TicketId + " has no open position";
                            }
                            else if (order.Quantity <= 0 || order.Quantity > open.Order.Quantity || order.OrderType == open.Order.OrderType || order.Symbol != open.Order.Symbol)
                            {
                                error = "Close order does not match ticket " + order.TicketId;
                            }
                            break;
                        case TradeType.Modify:
                            BookEntry ticket = _entries.FirstOrDefault(e => e.Trader == trader && e.Order.TicketId == order.TicketId);
                            if (ticket == null || ticket.State == OrderState.Canceled || ticket.Closed)
                            {
                                error = "Ticket " + order.TicketId + " is not open";
                                break;
                            }
                            if (ticket.State == OrderState.Pending)
                            {
                                ticket.Order.Price = order.Price;
                            }
                            ticket.Order.SL = order.SL;
                            ticket.Order.TP = order.TP;
                            answer.OrderInfo = Copy(ticket.Order);
                            answer.OrderInfo.OrderTypeReal = TradeType.Modify; // answered as a modify, not as a fill
                            done = "modified";
                            break;
                        case TradeType.Canceled:
                            foreach (BookEntry e in _entries.Where(e => e.Trader == trader && e.Order.TicketId == order.TicketId && e.State == OrderState.Pending))
                            {
                                e.State = OrderState.Canceled;
                                e.Order.IsCanceled = true;
                                answer.OrderInfo = Copy(e.Order);
                                done = "cancelled";
                            }
                            error = done == null ? "Ticket " + order.TicketId + " has no pending order" : "";
                            break;
                        default:
                            error = "Undefined order type";
                            break;
                    }
                }
                if (error.Length > 0)
                {
                    answer.Message = Clean(error);
                    return answer;
                }
                if (done == null)
                {
                    order.Id = ++_lastId;
                    order.TraderId = trader;
                    order.OriginalQuantity = order.Quantity;
                    order.AcceptedAd = DateTime.Now;
                    _entries.Add(entry);
                    filled = order.OrderTypeReal != TradeType.Limit && order.OrderTypeReal != TradeType.LimitOpen && order.OrderTypeReal != TradeType.LimitClose;
                    if (filled)
                    {
                        FillEntry(entry, order.Price, account);
                    }
                    answer.OrderInfo = Copy(order);
                    done = (filled ? "filled at " : "pending at ") + order.Price.ToString(CultureInfo.InvariantCulture);
                }
                OrderInfo o = answer.OrderInfo;
                answer.Success = true;
                answer.AccBallance = account == null ? 0 : account.Balance;
                answer.Message = Clean(string.Format(CultureInfo.InvariantCulture, "Order {0} ticket {1} {2} {3} {4} {5}", o.Id, o.TicketId, o.OrderType == BuySell.Buy ? "Buy" : "Sell", o.Quantity, o.Symbol, done));
                return answer;
            }
        }

        /// <summary>Fills the pending order with the given id at a price (e.g. when the market reaches a limit) and raises OrderFilled.</summary>
        public bool Fill(int orderId, decimal price)
        {
            BookEntry entry;
            OrderInfo copy;
            lock (_entries)
            {
                entry = _entries.FirstOrDefault(e => e.Order.Id == orderId && e.State == OrderState.Pending);
                if (entry == null)
                {
                    return false;
                }
                if (entry.Requested == TradeType.LimitClose && !_entries.Any(e => e.Trader == entry.Trader && e.Order.TicketId == entry.Order.TicketId && e.State == OrderState.Filled && !e.Closed))
                {
                    return false;
                }
                FillEntry(entry, price, _users.Find(entry.Trader));
                copy = Copy(entry.Order);
            }
            OrderFilled?.Invoke(entry.Trader, copy);
            return true;
        }

        /// <summary>Fills at that price the pending orders of a symbol whose limit it has reached: a buy at or below, a sell at or above.</summary>
        public void FillReached(string symbol, decimal price)
        {
            List<BookEntry> reached;
            lock (_entries)
            {
                reached = _entries.Where(e => e.State == OrderState.Pending && e.Order.Symbol.Equals(symbol, StringComparison.OrdinalIgnoreCase)
                    && (e.Order.OrderType == BuySell.Buy ? price <= e.Order.Price : price >= e.Order.Price)).ToList();
            }
            foreach (BookEntry entry in reached)
            {
                Fill(entry.Order.Id, price);
            }
        }

        /// <summary>Profit of a quantity of an open position at a price, as the book books it when that quantity closes.</summary>
        internal static decimal Profit(OrderInfo position, decimal price, int quantity)
        {
            return (price - position.Price) * quantity * (position.OrderType == BuySell.Buy ? 1 : -1);
        }

        private static string Clean(string text)
        {
            return text.Replace("{", "(").Replace("}", ")").Replace("|", "/");
        }

        private void FillEntry(BookEntry entry, decimal price, Account account)
        {
            OrderInfo order = entry.Order;
            order.Price = price;
            order.OrderTypeReal = order.OrderType == BuySell.Buy ? TradeType.Buy : TradeType.Sell;
            entry.State = OrderState.Filled;
            entry.FilledAt = DateTime.Now;
            if (entry.Requested == TradeType.Close || entry.Requested == TradeType.MarketClose || entry.Requested == TradeType.LimitClose)
            {
                BookEntry open = _entries.First(e => e.Trader == entry.Trader && e.Order.TicketId == order.TicketId && e.State == OrderState.Filled && !e.Closed && e != entry);
                // a partial close leaves the rest of the position open under its ticket
                if (order.Quantity < open.Order.Quantity)
                {
                    open.Order.Quantity -= order.Quantity;
                }
                else
                {
                    open.Closed = true;
                }
                entry.Closed = true;
                decimal profit = Profit(open.Order, price, order.Quantity);
                if (account != null)
                {
                    account.Balance += profit;
                }
            }
        }

        private static OrderInfo Copy(OrderInfo order)
        {
            return JsonConvert.DeserializeObject<OrderInfo>(JsonConvert.SerializeObject(order));
        }
    }
}
