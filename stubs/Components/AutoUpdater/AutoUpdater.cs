// Stand-in for AutoUpdaterDotNET (AutoUpdater.NET): there is no update server here, so Start only notes the
// app-cast address it was given and never offers an update.
using System.Diagnostics;

namespace AutoUpdaterDotNET
{
    public static class AutoUpdater
    {
        public static void Start(string appCast)
        {
            Trace.WriteLine("AutoUpdater: no update server, not checking " + appCast);
        }
    }
}
