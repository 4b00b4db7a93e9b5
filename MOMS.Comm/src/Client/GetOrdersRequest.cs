using System.Net.Sockets;

using Modulus.DataServer.Shared.DataRecords;



namespace MOMS.Comm.Client
{
    /// <summary>
    /// Request for orders, filtered by OrderType.
    /// </summary>
    public class GetOrdersRequest : BaseRequest
    {
        #region private fields...

        private MOMS.Comm.Common.OrderType _OrderType;

        #endregion private fields...


        #region ctor...

        public GetOrdersRequest()
        {
        } // End of Constructor

        #endregion ctor...



        #region properties...

        /// <summary>
        /// This is MOMS.Comm.Common.OrderType, not the BuySell type used by OrderInfo.OrderType. An
        /// unset value is the enum's zero member.
        /// </summary>
        public MOMS.Comm.Common.OrderType OrderType
        {
            get { return _OrderType; }
            set { _OrderType = value; }
        } // End of property OrderType

        #endregion properties...


        #region override members of base class...


        public override int Code
        {
            get { return (int)RequestCode.GetOrders; }
        } // End of overrides property Code

        #endregion  override members of base class...
    } // End of Class Definition GetOrdersRequest
} // End of Namespace MOMS.Comm.Client
