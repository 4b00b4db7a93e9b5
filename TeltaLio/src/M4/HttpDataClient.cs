/*
 * Wraps two HTTP calls. FetchDataSet posts form-encoded data, parses the XML reply into a DataSet
 * and returns null on any error. FetchText performs a GET, returns the body decoded as UTF-8 and
 * lets errors propagate to the caller.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Data;

namespace M4
{
    public sealed class HttpDataClient
    {
        public HttpDataClient()
		{
		}
        public DataSet FetchDataSet(string url, string strPostValues)
        {

            // This assignment replaces the process-wide certificate callback, so it applies to
            // every later request in the process, not just this one.
            ServicePointManager.ServerCertificateValidationCallback = RemoteCertificateValidate; 

            HttpWebRequest webRequest = null;
            Stream POSTstream;
            Stream responseStream = null;
            DataSet dataSet = new DataSet();

            Encoding encoding = Encoding.Default;
            // Encoding.Default follows the machine's default code page on .NET Framework.
            // ContentLength below is set from this byte count, not from the string length.
            byte[] post_data = encoding.GetBytes(strPostValues);

            try
            {
                webRequest = WebRequest.Create(url) as HttpWebRequest;

                webRequest.AllowAutoRedirect = true;
                webRequest.Method = "POST";
                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.ContentLength = post_data.Length;

                POSTstream = webRequest.GetRequestStream();
                POSTstream.Write(post_data, 0, post_data.Length);
                POSTstream.Close();

                using (HttpWebResponse webResponse = webRequest.GetResponse() as HttpWebResponse)
                using (responseStream = webResponse.GetResponseStream())
                {
                    dataSet.ReadXml(responseStream);
                    return dataSet;
                }
            }
            catch (System.Exception ex)
            {
                // Errors from the request, the response or the XML parsing are written to the
                // console and reported as null, so callers must check for null.
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        public string FetchText(string url)
        {
            HttpWebRequest webRequest = null;
            StreamReader readStream = null;
            string ret;

            try
            {
                System.Uri Uri = new Uri(url);
                webRequest = (HttpWebRequest)WebRequest.Create(Uri);
                webRequest.Method = "GET";
                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.AllowAutoRedirect = false;   //리다이렉션 금지
                webRequest.Timeout = 5000;              //타임아웃 5초;
                // With redirects turned off, a redirect response is returned here rather than
                // followed, and its body is what gets read.
                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                Stream readFrom = webResponse.GetResponseStream();
                readStream = new StreamReader(readFrom, Encoding.UTF8);
                ret = readStream.ReadToEnd();
                readStream.Close();
                
            }
            catch (Exception ex)
            {
                throw;
            }
            return ret;
        }

        private bool RemoteCertificateValidate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate cert, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors error)
        {
            // Accepts a certificate only when the platform's own checks found no policy error.
            return error == System.Net.Security.SslPolicyErrors.None;
        }
    }
}
