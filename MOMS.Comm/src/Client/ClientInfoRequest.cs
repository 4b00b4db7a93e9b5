using System.Net.Sockets;

using Modulus.DataServer.Shared.DataRecords;



namespace MOMS.Comm.Client
{
    /// <summary>
    /// Request with no payload of its own. Only its Code, the GetTime value, tells it apart.
    /// </summary>
    public class ClientInfoRequest : BaseRequest
    {

        public ClientInfoRequest()
        {
        } // End of Constructor



        #region implement members of base abstract class BaseRequest...

        public override int Code
        {
            get { return (int)RequestCode.GetTime; }
        } // End of overrides property Code

        #endregion implement members of base abstract class BaseRequest...
    } // End of Class Definition ClientInfoRequest
} // End of Namespace MOMS.Comm.Client
