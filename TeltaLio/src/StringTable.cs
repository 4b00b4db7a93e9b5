using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// The program's strings, read from the data file StringTable.txt embedded in TeltaLio.exe:
/// one line per id, "id&lt;TAB&gt;text", with \n, \t and \\ escapes in the text.
/// </summary>
public static class StringTable
{
    /// <summary>
    /// Loaded once, on first use of the class; a load failure surfaces as a
    /// TypeInitializationException on every later call.
    /// </summary>
    private static readonly Dictionary<int, string> Strings = Load();

    public static string DecodeString(int id)
    {
        string text;
        // An unknown id throws instead of returning null or an empty string.
        if (!Strings.TryGetValue(id, out text))
        {
            throw new KeyNotFoundException("StringTable has no string " + id);
        }
        return text;
    }

    private static Dictionary<int, string> Load()
    {
        var table = new Dictionary<int, string>();
        using (var stream = typeof(StringTable).Assembly.GetManifestResourceStream("StringTable.txt"))
        using (var reader = new StreamReader(stream, Encoding.UTF8))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                int tab = line.IndexOf('\t');
                // Lines with no tab, or with a tab first (no id), are skipped.
                if (tab > 0)
                {
                    // A repeated id keeps its last line; a non-numeric id throws and stops the
                    // load.
                    table[int.Parse(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                }
            }
        }
        return table;
    }

    private static string Unescape(string text)
    {
        var result = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            // A trailing lone backslash is kept as is, and any other escaped character is kept
            // without its backslash, so "a\\tb" gives "a", tab, "b".
            if (c == '\\' && i + 1 < text.Length)
            {
                char next = text[++i];
                result.Append(next == 'n' ? '\n' : next == 't' ? '\t' : next == 'r' ? '\r' : next);
            }
            else
            {
                result.Append(c);
            }
        }
        return result.ToString();
    }
}
