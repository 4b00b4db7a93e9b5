using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;

namespace M4.modulusfe.platform
{
    /// <summary>
    /// The client of the ModulusFE user-data web service (its generated proxy is missing): a named text per user
    /// (saved alert scripts and scans). Plain HTTP to Url:
    ///   POST {Url}set   form fields server, user, repository, key, data -> 200, empty answer (empty data deletes the key)
    ///   GET  {Url}get?server=..&amp;user=..&amp;repository=..&amp;key=.. -> 200, the text (empty when there is none)
    ///   GET  {Url}list?server=..&amp;user=..&amp;repository=.. -> 200, the keys, one per line (UTF-8, "\n")
    /// </summary>
    public class Service
    {
        /// <summary>
        /// Must end with a slash, because the method names are appended directly.
        /// </summary>
        public string Url = "http://userdata.example/userdata/";

        public void SetUserData(string server, string user, string repository, string key, string data)
        {
            // Null arguments are sent as empty strings, so null data also deletes the key.
            // EscapeDataString keeps '&' and '=' inside values from splitting the form.
            byte[] body = Encoding.UTF8.GetBytes(Query(server, user, repository) + "&key=" + Uri.EscapeDataString(key ?? string.Empty)
                + "&data=" + Uri.EscapeDataString(data ?? string.Empty));
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url + "set");
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            // The UTF-8 byte count, not the character count. Non-ASCII text makes them differ.
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            // Reading the response completes the request. A non-success status makes GetResponse
            // throw WebException.
            Read(request);
        }

        public string GetUserData(string server, string user, string repository, string key)
        {
            return Read(WebRequest.Create(Url + "get?" + Query(server, user, repository) + "&key=" + Uri.EscapeDataString(key ?? string.Empty)));
        }

        public object[] ListUserData(string server, string user, string repository)
        {
            string text = Read(WebRequest.Create(Url + "list?" + Query(server, user, repository)));
            // RemoveEmptyEntries drops the trailing empty line, so "a\nb\n" gives two keys. The
            // elements are strings typed as object.
            return text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static string Query(string server, string user, string repository)
        {
            return "server=" + Uri.EscapeDataString(server ?? string.Empty) + "&user=" + Uri.EscapeDataString(user ?? string.Empty)
                + "&repository=" + Uri.EscapeDataString(repository ?? string.Empty);
        }

        private static string Read(WebRequest request)
        {
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}

namespace M4.modulusfe.platform.data
{
    // The event arguments of the generated delegates in GetDataCompletedEventArgs.cs (the asynchronous calls are not used).
    public class AuthenticateCompletedEventArgs : AsyncCompletedEventArgs
    {
        public AuthenticateCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState)
        {
        }
    }

    public class GetDataCompletedEventArgs : AsyncCompletedEventArgs
    {
        public GetDataCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState)
        {
        }
    }
}
