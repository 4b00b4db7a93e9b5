/*
 * Format strings showing account balance as currency, risk as a percentage and creation as a short
 * date.
 */
namespace MOMS.SampleClient.Utils
{
    public static class Strings
    {
        public const string AccBallance = "Ballance: {0:C2}";
        public const string AccRiskPercentage = "Risk percentage: {0:P2}";
        public const string AccCreatedAt = "Created At: {0:d}";

    }
}
