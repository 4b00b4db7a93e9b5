// The program's symbol translator: the order and quote servers name a symbol by its server code,
// the screens show its display code. The pairs come from AppConfig.Aliases (server code -> display code);
// a symbol without a pair is shown as it is.
using System.Collections.Generic;

public class CodeTranslator
{
    /// <summary>
    /// Reverse of AppConfig.Aliases, keyed by display code. It is static, so every new
    /// CodeTranslator rebuilds it and all instances share it.
    /// </summary>
    private static readonly Dictionary<string, string> fromDisplay = new Dictionary<string, string>();

    public CodeTranslator()
    {
        lock (fromDisplay)
        {
            fromDisplay.Clear();
            foreach (KeyValuePair<string, string> pair in AppConfig.Aliases)
            {
                // If two server codes share one display code, the later pair in AppConfig.Aliases
                // wins.
                fromDisplay[pair.Value] = pair.Key;
            }
        }
    }

    public static string MapToCode(string symbol)
    {
        string code;
        // A null or unpaired symbol comes back unchanged. No lock is needed because only
        // AppConfig.Aliases is read.
        return symbol != null && AppConfig.Aliases.TryGetValue(symbol, out code) ? code : symbol;
    }

    public static string MapFromCode(string code)
    {
        string symbol;
        lock (fromDisplay)
        {
            return code != null && fromDisplay.TryGetValue(code, out symbol) ? symbol : code;
        }
    }
}
