namespace MOMS.ClientLib.Utils
{
    using System.Collections.Generic;

    /// <summary>
    /// The client library's messages by number.
    /// </summary>
    public static class Encryption
    {
        private static readonly Dictionary<int, string> Messages = new Dictionary<int, string>
        {
            { 3, "The server did not answer in time." }
        };

        public static string GetCrypto(int id)
        {
            return Messages[id];
        }
    }
}
