using Modulus.DataServer.Shared.DataRecords;

namespace MOMS.Comm.Client
{
    /// <summary>
    /// Request asking the server to change the password of Account to PWD. Both stay null until
    /// set, and nothing in this class checks them.
    /// </summary>
    public class ChangePWDRequest : BaseRequest
    {
        #region private fields...

        private string _Account;
        private string _PWD;

        #endregion private fields...


        #region Construcion

        public ChangePWDRequest()
        {
        } // End of Constructor

        #endregion Construcion


        #region properties...

        public string Account
        {
            get { return _Account; }
            set { _Account = value; }
        } // End of property Account

        public string PWD
        {
            get { return _PWD; }
            set { _PWD = value; }
        } // End of property PWD

        #endregion properties...


        #region implement members of base abstract class BaseRequest...

        /// <summary>
        /// Fixed code that tells the receiver which request type this is.
        /// </summary>
        public override int Code
        {
            get { return (int)RequestCode.ChangePWD; }
        } // End of overrides property Code

        #endregion implement members of base abstract class BaseRequest...
    } // End class definition ChangePWDRequest
} // End Of Namespace MOMS.Comm.Client
