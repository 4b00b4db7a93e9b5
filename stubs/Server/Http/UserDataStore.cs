// Stand-in for the ModulusFE user-data web service (what M4.modulusfe.platform.Service calls): named texts kept per
// server, user and repository, key by key, one file a key under a folder a user:
//   set  (server, user, repository, key, data)  stores data under key (empty data deletes the key) -> empty answer
//   get  (server, user, repository, key)        -> the text, empty when there is none
//   list (server, user, repository)             -> the keys, one a line ("\n"), in ordinal order
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Server
{
    internal sealed class UserDataStore
    {
        private readonly string root;

        public UserDataStore(string root)
        {
            this.root = root;
        }

        public string Answer(string operation, Dictionary<string, string> fields, out int status)
        {
            status = 200;
            string folder = Path.Combine(root, Name(Get(fields, "server")), Name(Get(fields, "user")), Name(Get(fields, "repository")));
            lock (this)
            {
                switch (operation.ToLowerInvariant())
                {
                case "set":
                    string file = Path.Combine(folder, Name(Get(fields, "key")));
                    string data = Get(fields, "data");
                    if (data.Length == 0)
                    {
                        File.Delete(file);
                        return string.Empty;
                    }
                    Directory.CreateDirectory(folder);
                    File.WriteAllText(file, data, new UTF8Encoding(false));
                    return string.Empty;
                case "get":
                    string path = Path.Combine(folder, Name(Get(fields, "key")));
                    return File.Exists(path) ? File.ReadAllText(path, Encoding.UTF8) : string.Empty;
                case "list":
                    return !Directory.Exists(folder) ? string.Empty : string.Join("\n", Directory.GetFiles(folder)
                        .Select(f => Uri.UnescapeDataString(Path.GetFileName(f).Substring(1))).OrderBy(k => k, StringComparer.Ordinal));
                default:
                    status = 404;
                    return "unknown user-data operation " + operation;
                }
            }
        }

        private static string Get(Dictionary<string, string> fields, string name)
        {
            string value;
            return fields.TryGetValue(name, out value) ? value : string.Empty;
        }

        /// <summary>A file name for any text: never empty, never "." or "..", no separators.</summary>
        private static string Name(string text)
        {
            return "_" + Uri.EscapeDataString(text).Replace(".", "%2E");
        }
    }
}
