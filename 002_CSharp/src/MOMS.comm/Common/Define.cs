namespace MOMS.Comm.Common
{
    public enum BuySell { Buy, Sell }
    public enum OrderType { Buy, Sell, Pending, Canceled, Filled }
    public enum TradeType { MarketOpen = 1, LimitOpen, MarketClose, LimitClose, Canceled }
    public enum Result { Effective = 0, Fail = -1, Cancel = -2 }
    public enum AdminType { Pass, Fail, Modify }
}
