// The program's logging helper: only its severity levels are used (by the status log).
public static class Logging
{
    /// <summary>
    /// Values are 0, 1 and 2 in declaration order; reordering changes them.
    /// </summary>
    public enum LogSeverity
    {
        Info,
        Warning,
        Chart
    }
}
