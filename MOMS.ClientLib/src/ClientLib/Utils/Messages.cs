/*
 * Looks up a client-library message text by its number in a fixed table, which holds a single
 * entry, number 3.
 */
namespace MOMS.ClientLib.Utils
{
    using System.Collections.Generic;

    /// <summary>
    /// The client library's messages by number.
    /// </summary>
    public static class Messages
    {
        private static readonly Dictionary<int, string> Texts = new Dictionary<int, string>
        {
            { 3, "The server did not answer in time." }
        };

        public static string Get(int id)
        {
            // An id that is not in the table, such as 4, throws KeyNotFoundException instead of
            // returning null.
            return Texts[id];
        }
    }
}
