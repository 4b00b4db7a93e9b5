using Modulus.DataServer.Shared.DataRecords;


namespace MOMS.Comm.Client
{
    /// <summary>
    /// Second connect request, carrying a session payload and a numeric client type.
    /// </summary>
    public class ConnectRequest_Phase2 : BaseRequest
    {
        #region private fields...

        private byte[] _SessionPayload;
        private int _ClientType;

        #endregion private fields...


        #region ctors...

        public ConnectRequest_Phase2()
        {
        } // End of Constructor

        #endregion ctors...



        #region properties...

        /// <summary>
        /// Stored by reference, not copied. Null until set.
        /// </summary>
        public byte[] SessionPayload
        {
            get { return _SessionPayload; }
            set { _SessionPayload = value; }
        } // End of property SessionPayload

        /// <summary>
        /// Stays 0 when never assigned.
        /// </summary>
        public int ClientType
        {
            get { return _ClientType; }
            set { _ClientType = value; }
        } // End of property ClientType

        #endregion properties...



        #region overriders...

        public override int Code
        {
            get { return (int)RequestCode.ConnectPhase2; }
        }

        #endregion overriders...
    } // End of Class Definition ConnectRequest_Phase2
} // End of Namespace MOMS.Comm.Client
