/*
 * Defines shared enums for order side, order and trade kinds, result status and admin outcomes.
 */
namespace MOMS.Comm.Common
{
    /// <summary>
    /// Asked and Bid reuse the values of Buy and Sell.
    /// </summary>
    public enum BuySell { Buy, Sell, Asked = Buy, Bid = Sell }
    public enum OrderType { Buy, Sell, Pending, Canceled, Filled, DeferredPending, Market, MarketOrder, LimitOrder, StopOrder }
    public enum TradeType { MarketOpen = 1, LimitOpen, MarketClose, LimitClose, Canceled, Market, Limit, Modify, Close, Buy, Sell }
    public enum Result { Effective = 0, Fail = -1, Cancel = -2 }
    public enum AdminType { Pass, Fail, Modify }
}
