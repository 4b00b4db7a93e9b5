using System.Net.Sockets;

using Modulus.DataServer.Shared.DataRecords;


namespace MOMS.Comm.Client
{
    /// <summary>
    /// Order placement request whose order content travels as raw bytes in Data.
    /// </summary>
    public class PlaceOrderRequest : BaseRequest
    {
        #region private fields...

        private byte[] _Data;

        #endregion private fields...


        #region ctors...

        public PlaceOrderRequest()
        {
        } // End of Constructor

        #endregion ctors...


        #region  properties...

        /// <summary>
        /// Keeps a reference to the caller's array, so changing that array after assignment changes
        /// what this request holds. Null until set.
        /// </summary>
        public byte[] Data
        {
            get { return _Data; }
            set { _Data = value; }
        } // End of property Data

        #endregion properties...


        #region override members of base class...

        public override int Code
        {
            get { return (int)RequestCode.PlaceOrder; }
        } // End of overrides property Code

        #endregion override members of base class...
    } // End of Class Definition PlaceOrderRequest
} // End of Namespace MOMS.Comm.Client
