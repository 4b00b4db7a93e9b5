using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;

/// <summary>
/// An OAuth 1.0a client of the Twitter API (HMAC-SHA1 signed requests): the PIN authorization of the chart's tweet
/// panel, and the status update and timeline calls. The OAuth endpoints are below; the API URLs come from callers.
/// </summary>
public class TwitterClient
{
    public const string ConsumerKey = "TeltaLioConsumerKey";
    public const string ConsumerSecret = "TeltaLioConsumerSecret";
    public const string RequestTokenUrl = "http://twitter.com/oauth/request_token";
    public const string AuthorizeUrl = "http://twitter.com/oauth/authorize";
    public const string AccessTokenUrl = "http://twitter.com/oauth/access_token";

    private string token = string.Empty;
    private string tokenSecret = string.Empty;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public string GetToken()
    {
        return token;
    }

    public void SetToken(string value)
    {
        token = value ?? string.Empty;
    }

    public string GetTokenSecret()
    {
        return tokenSecret;
    }

    public void SetTokenSecret(string value)
    {
        tokenSecret = value ?? string.Empty;
    }

    /// <summary>
    /// Gets a request token and returns the page where the user authorizes it and reads the PIN.
    /// </summary>
    public string GetAuthorizationLink()
    {
        token = string.Empty;
        tokenSecret = string.Empty;
        Dictionary<string, string> answer = ParseQuery(Send(HttpMethod.POST, RequestTokenUrl, string.Empty, "oob", null));
        token = answer["oauth_token"];
        tokenSecret = answer.ContainsKey("oauth_token_secret") ? answer["oauth_token_secret"] : string.Empty;
        return AuthorizeUrl + "?oauth_token=" + UrlEncode(token);
    }

    /// <summary>
    /// Exchanges the authorized request token and its PIN for the user's access token and secret.
    /// </summary>
    public void GetAccessToken(string requestToken, string pin)
    {
        token = requestToken;
        Dictionary<string, string> answer = ParseQuery(Send(HttpMethod.POST, AccessTokenUrl, string.Empty, null, pin));
        token = answer.ContainsKey("oauth_token") ? answer["oauth_token"] : string.Empty;
        tokenSecret = answer.ContainsKey("oauth_token_secret") ? answer["oauth_token_secret"] : string.Empty;
    }

    /// <summary>
    /// A signed API call; postData is the form body of a POST ("name=value&amp;...", values URL-encoded).
    /// </summary>
    public string SendRequest(HttpMethod method, string url, string postData)
    {
        return Send(method, url, postData, null, null);
    }

    /// <summary>
    /// Percent-encoding of OAuth (RFC 3986: everything but letters, digits and "-._~", UTF-8).
    /// </summary>
    public string UrlEncode(string value)
    {
        StringBuilder result = new StringBuilder();
        foreach (byte b in Encoding.UTF8.GetBytes(value ?? string.Empty))
        {
            char c = (char)b;
            if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '.' || c == '_' || c == '~')
            {
                result.Append(c);
            }
            else
            {
                result.Append('%').Append(b.ToString("X2"));
            }
        }
        return result.ToString();
    }

    private string Send(HttpMethod method, string url, string postData, string callback, string verifier)
    {
        Uri uri = new Uri(url);
        SortedDictionary<string, string> oauth = new SortedDictionary<string, string>(StringComparer.Ordinal)
        {
            { "oauth_consumer_key", ConsumerKey },
            { "oauth_nonce", Guid.NewGuid().ToString("N") },
            { "oauth_signature_method", "HMAC-SHA1" },
            { "oauth_timestamp", ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() },
            { "oauth_version", "1.0" }
        };
        if (token.Length > 0)
        {
            oauth["oauth_token"] = token;
        }
        if (callback != null)
        {
            oauth["oauth_callback"] = callback;
        }
        if (verifier != null)
        {
            oauth["oauth_verifier"] = verifier;
        }
        List<KeyValuePair<string, string>> parameters = ParseQuery(uri.Query.TrimStart('?')).Concat(ParseQuery(postData)).Concat(oauth)
            .Select(pair => new KeyValuePair<string, string>(UrlEncode(pair.Key), UrlEncode(pair.Value)))
            .OrderBy(pair => pair.Key, StringComparer.Ordinal).ThenBy(pair => pair.Value, StringComparer.Ordinal).ToList();
        string signatureBase = method + "&" + UrlEncode(uri.Scheme + "://" + uri.Authority + uri.AbsolutePath) + "&"
            + UrlEncode(string.Join("&", parameters.Select(pair => pair.Key + "=" + pair.Value)));
        using (HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(UrlEncode(ConsumerSecret) + "&" + UrlEncode(tokenSecret))))
        {
            oauth["oauth_signature"] = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(signatureBase)));
        }
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
        request.Method = method.ToString();
        request.Headers[HttpRequestHeader.Authorization] = "OAuth " + string.Join(", ", oauth.Select(pair => UrlEncode(pair.Key) + "=\"" + UrlEncode(pair.Value) + "\""));
        if (method == HttpMethod.POST)
        {
            byte[] body = Encoding.ASCII.GetBytes(postData ?? string.Empty);
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
        }
        using (WebResponse response = request.GetResponse())
        using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
        {
            return reader.ReadToEnd();
        }
    }

    private static Dictionary<string, string> ParseQuery(string text)
    {
        Dictionary<string, string> result = new Dictionary<string, string>();
        foreach (string part in (text ?? string.Empty).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int equals = part.IndexOf('=');
            string name = HttpUtility.UrlDecode(equals < 0 ? part : part.Substring(0, equals));
            result[name] = equals < 0 ? string.Empty : HttpUtility.UrlDecode(part.Substring(equals + 1));
        }
        return result;
    }
}
