// Stand-in for the data-record types of Modulus.DataServer.Shared (the maker's protocol library).
namespace Modulus.DataServer.Shared
{
    /// <summary>A record that travels in one frame; Code names its type.</summary>
    public interface IDataRecord
    {
        int Code { get; }
    }

    public enum RecordCode
    {
        Order = 1000
    }
}

namespace Modulus.DataServer.Shared.DataRecords
{
    /// <summary>Request codes; the values equal MOMS.Comm.ClientCommCodes (GetTime is the client-info request).</summary>
    public enum RequestCode
    {
        ConnectPhase1 = 1,
        ConnectPhase2 = 2,
        GetTime = 3,
        PlaceOrder = 4,
        GetOrders = 5,
        HeartBeat = 13,
        ChangePWD = 100
    }

    public abstract class BaseRequest : IDataRecord
    {
        public abstract int Code { get; }

        public string ClientId { get; set; }

        public string RequestId { get; set; }
    }

    public abstract class BaseAnswer : IDataRecord
    {
        public abstract int Code { get; }
    }
}
