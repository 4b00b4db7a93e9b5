using System.Net.Sockets;

using Modulus.DataServer.Shared.DataRecords;


namespace MOMS.Comm.Client
{
    /// <summary>
    /// Keep-alive request naming the account it belongs to. Account is null until set.
    /// </summary>
    public class HeartBeatRequest : BaseRequest
    {
        #region private fields...

        private string _Account;

        #endregion private fields...

        #region Construcion

        public HeartBeatRequest()
        {
        } // End of Constructor

        #endregion Construcion

        #region properties...

        public string Account
        {
            get { return _Account; }
            set { _Account = value; }
        } // End of property Account

        #endregion properties...

        #region  override members of base class...

        /// <summary>
        /// Fixed HeartBeat code that never depends on Account.
        /// </summary>
        public override int Code
        {
            get { return (int)RequestCode.HeartBeat; }

        } // End of overrides property Code

        #endregion  override members of base class...
    } // End of Class Definition HeartBeatRequest
} // End of Namespace MOMS.Comm.Client
