using System;
using System.Text;

using Modulus.DataServer.Shared;

namespace MOMS.Comm.Common
{
    /// <summary>
    /// Data record for one order. Code marks it as an Order record.
    /// </summary>
    public class OrderInfo : IDataRecord
    {

        private int _Id;
        private string _Symbol;
        /// <summary>
        /// Direction of the order as BuySell. The separate TradeType kind is held in
        /// _OrderTypeReal.
        /// </summary>
        private BuySell _OrderType;
        private decimal _Price;
        private int _Quantity;
        /// <summary>
        /// Separate from Quantity, and nothing in this class keeps the two in step.
        /// </summary>
        private int _OriginalQuantity;
        /// <summary>
        /// An unset value is DateTime.MinValue.
        /// </summary>
        private System.DateTime _AcceptedAd;
        private string _TraderId;
        private string _ClientId;
        private string _RequestId;
        private bool _IsCanceled;
        private decimal _SL;
        private decimal _TP;
        private TradeType _OrderTypeReal;
        private int _TicketId;
        private decimal _LimitBuy;
        private decimal _LimitSell;
        private AdminType _AdminType;
        private decimal _Spreads;
        /// <summary>
        /// Nullable, so a missing risk log can be told apart from an ID of 0.
        /// </summary>
        private System.Nullable<int> _RiskLogID;
        private string _AdminAccount;
        private int _AdminOperation;

        public OrderInfo()
        {
        } // End of Constructor



        #region  properties...

        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        } // End of Property Id

        public string Symbol
        {
            get { return _Symbol; }
            set { _Symbol = value; }
        } // End of Property Symbol

        public BuySell OrderType
        {
            get { return _OrderType; }
            set { _OrderType = value; }
        } // End of Property OrderType

        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        } // End of Property Price

        public int Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        } // End of Property Quantity

        public int OriginalQuantity
        {
            get { return _OriginalQuantity; }
            set { _OriginalQuantity = value; }
        } // End of Property OriginalQuantity

        public System.DateTime AcceptedAd
        {
            get { return _AcceptedAd; }
            set { _AcceptedAd = value; }
        } // End of Property AcceptedAd

        public string TraderId
        {
            get { return _TraderId; }
            set { _TraderId = value; }
        } // End of Property TraderId

        public string ClientId
        {
            get { return _ClientId; }
            set { _ClientId = value; }
        } // End of Property ClientId

        public string RequestId
        {
            get { return _RequestId; }
            set { _RequestId = value; }
        } // End of Property RequestId

        public bool IsCanceled
        {
            get { return _IsCanceled; }
            set { _IsCanceled = value; }
        } // End of Property IsCanceled

        public decimal SL
        {
            get { return _SL; }
            set { _SL = value; }
        } // End of Property SL

        public decimal TP
        {
            get { return _TP; }
            set { _TP = value; }
        } // End of Property TP

        public TradeType OrderTypeReal
        {
            get { return _OrderTypeReal; }
            set { _OrderTypeReal = value; }
        } // End of Property OrderTypeReal

        public int TicketId
        {
            get { return _TicketId; }
            set { _TicketId = value; }
        } // End of Property TicketId

        public decimal LimitBuy
        {
            get { return _LimitBuy; }
            set { _LimitBuy = value; }
        } // End of Property LimitBuy

        public decimal LimitSell
        {
            get { return _LimitSell; }
            set { _LimitSell = value; }
        } // End of Property LimitSell

        public AdminType AdminType
        {
            get { return _AdminType; }
            set { _AdminType = value; }
        } // End of Property AdminType

        public decimal Spreads
        {
            get { return _Spreads; }
            set { _Spreads = value; }
        } // End of Property Spreads

        public System.Nullable<int> RiskLogID
        {
            get { return _RiskLogID; }
            set { _RiskLogID = value; }
        } // End of Property RiskLogID

        public string AdminAccount
        {
            get { return _AdminAccount; }
            set { _AdminAccount = value; }
        } // End of Property AdminAccount

        public int AdminOperation
        {
            get { return _AdminOperation; }
            set { _AdminOperation = value; }
        } // End of Property AdminOperation

        #endregion  properties...



        public int Code
        {
            get { return (int)RecordCode.Order; }
        } // End of Property Code



        /// <summary>
        /// Returns an empty string when the order passes, otherwise one line per failed check. Only
        /// Symbol, Price and Quantity are checked. A freshly constructed OrderInfo fails all three
        /// and yields three lines, because Symbol is null and both numbers start at 0.
        /// </summary>
        public string Validate()
        {
            StringBuilder sb = new StringBuilder();

            // Null and "" both fail.
            if (string.IsNullOrEmpty(Symbol))
                sb.AppendLine("Undefined symbol name.");

            // Zero counts as undefined, as do negative prices.
            if (Price <= 0)
                sb.AppendLine("Undefined order price.");

            // For example, Symbol "EURUSD", Price 1.1 and Quantity -1 yield the single line
            // "Undefined order quantity.".
            if (Quantity <= 0)
                sb.AppendLine("Undefined order quantity.");

            return sb.ToString();
        }
    } // End of class definition OrderInfo
} // End Of Namespace MOMS.Comm.Common
