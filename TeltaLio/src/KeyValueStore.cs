/*
 * Keeps string pairs in the static entries dictionary, read from and written back to a file in the
 * startup folder, one pair per line. It also downloads text from a URL. Loading and saving swallow
 * every exception; DownloadText catches only WebException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms;

internal static class KeyValueStore
{
    internal static Dictionary<string, string> entries = new Dictionary<string, string>();

    /// <summary>
    /// 由檔案載入設定值
    /// </summary>
    internal static void LoadFromFile()
    {
        try
        {
            // Cleared first, so an exception partway leaves only the pairs read before it. A
            // missing file gives none, and a line without a comma or a repeated key stops loading
            // at that line.
            entries.Clear();
            using (StreamReader reader = new StreamReader(Application.StartupPath + StringTable.DecodeString(-1737418423)))
            {
                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    // Split on every comma, so "a,b,c" stores key a with value b.
                    string[] parts = line.Split(new char[] { ',' });
                    entries.Add(parts[0], parts[1]);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// 將設定值寫入檔案
    /// </summary>
    internal static void SaveToFile()
    {
        try
        {
            // The file is overwritten with the current entries.
            StreamWriter writer = new StreamWriter(Application.StartupPath + StringTable.DecodeString(-1737418423));
            foreach (string key in entries.Keys)
            {
                writer.WriteLine(key + StringTable.DecodeString(-1737395827) + entries[key]);
            }
            writer.Close();
        }
        catch
        {
        }
    }

    /// <summary>
    /// 下載網址內容文字
    /// </summary>
    /// <param name="url">網址</param>
    /// <returns>內容文字</returns>
    public static string DownloadText(string url)
    {
        string text = string.Empty;
        try
        {
            using (WebClient client = new WebClient())
            {
                // Null disables any proxy, so the request connects directly.
                client.Proxy = null;
                Stream stream = client.OpenRead(url);
                if (stream == null)
                {
                    return string.Empty;
                }
                using (StreamReader reader = new StreamReader(stream))
                {
                    text = reader.ReadToEnd();
                }
            }
        }
        catch (WebException)
        {
            // Text is assigned only after a full read, so a WebException returns an empty string.
            return text;
        }
        return text;
    }
}
