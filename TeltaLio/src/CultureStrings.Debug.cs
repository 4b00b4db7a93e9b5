/*
 * Writes a timestamped formatted debug line; calls compile away unless DEBUG is defined.
 */
using System;
using System.Diagnostics;

public static partial class CultureStrings
{
    [Conditional("DEBUG")]
    public static void WriteDebugLine(string format, params object[] args) {
        Debug.WriteLine(DateTime.Now + StringTable.DecodeString(-1737373376) + string.Format(format, args));
    }
}
