/*
 * Carries the settings for the first phase of a connection request as plain settable properties
 * with no checks, and reports its request kind through the overridden Code.
 */
using Modulus.DataServer.Shared.DataRecords;


namespace MOMS.Comm.Client
{
    public class ConnectRequest_Phase1 : BaseRequest
    {
        #region private fields...

        private bool _IsCompressionAble;
        private string _Username;
        private byte[] _AuthBlob;

        #endregion private fields...



        #region ctors...

        public ConnectRequest_Phase1()
        {
        } // End of Constructor

        #endregion ctors...



        #region properties...

        public bool IsCompressionAble
        {
            get { return _IsCompressionAble; }
            set { _IsCompressionAble = value; }
        } // End of property IsCompressionAble

        public string Username
        {
            get { return _Username; }
            set { _Username = value; }
        } // End of property Username

        /// <summary>
        /// The setter keeps the caller's array reference, so later changes to that array show
        /// through this property.
        /// </summary>
        public byte[] AuthBlob
        {
            get { return _AuthBlob; }
            set { _AuthBlob = value; }
        }

        #endregion properties...



        #region implement members of base class...

        /// <summary>
        /// Fixed per class, never dependent on properties set on the instance.
        /// </summary>
        public override int Code
        {
            get { return (int)RequestCode.ConnectPhase1; }
        }

        #endregion implement members of base class...
    } // End of Class Definition ConnectRequest_Phase1
} // End of Namespace MOMS.Comm.Client
