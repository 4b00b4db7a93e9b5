// Stand-in for the Twitter API calls of TwitterClient (OAuth 1.0a PIN flow, then the account, timeline and status
// update calls). Tokens are checked against the ones it issued; signatures are not verified. Kept in memory:
//   oauth/request_token                   -> "oauth_token=R&oauth_token_secret=S&oauth_callback_confirmed=true"
//   oauth/authorize?oauth_token=R[&screen_name=N]   HTML page "<div id=oauth_pin>\nPIN\n</div>" (account N, default TeltaLio)
//   oauth/access_token (token R, oauth_verifier PIN) -> "oauth_token=A&oauth_token_secret=S&screen_name=N"
//   account/verify_credentials.xml (token A)         -> <user> with <screen_name>
//   statuses/update.xml (token A, status=TEXT)       -> the new <status>
//   statuses/user_timeline.xml?count=C&screen_name=N -> <statuses> of N, newest first
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;

namespace Server
{
    internal static class TwitterApi
    {
        private sealed class Tweet
        {
            public string ScreenName;
            public string Text;
            public DateTime Created;
        }

        // request token -> [pin, screen name]; access token -> screen name
        private static readonly Dictionary<string, string[]> requests = new Dictionary<string, string[]>();
        private static readonly Dictionary<string, string> accounts = new Dictionary<string, string>();
        private static readonly List<Tweet> tweets = new List<Tweet>();
        private static readonly Random random = new Random();

        public static string Answer(string call, Dictionary<string, string> query, ref int status)
        {
            string token = HttpApi.Field(query, "oauth_token");
            string screenName;
            lock (tweets)
            {
                switch (call.ToLowerInvariant())
                {
                case "oauth/request_token":
                    token = Guid.NewGuid().ToString("N");
                    // The request token and its PIN stay valid until exchanged, whereas Twitter's
                    // request tokens expire after a while.
                    requests[token] = new string[] { random.Next(1000000, 9999999).ToString(CultureInfo.InvariantCulture), null };
                    return "oauth_token=" + token + "&oauth_token_secret=" + Guid.NewGuid().ToString("N") + "&oauth_callback_confirmed=true";
                case "oauth/authorize":
                    if (!requests.ContainsKey(token))
                    {
                        break;
                    }
                    requests[token][1] = HttpApi.Field(query, "screen_name").Length > 0 ? HttpApi.Field(query, "screen_name") : "TeltaLio";
                    return "<html><body><p>" + SecurityElement.Escape(requests[token][1]) + " authorized TeltaLio. Enter this PIN in the program:</p><div id=oauth_pin>\n"
                        + requests[token][0] + "\n</div></body></html>";
                case "oauth/access_token":
                    string[] request;
                    if (!requests.TryGetValue(token, out request) || request[1] == null || request[0] != HttpApi.Field(query, "oauth_verifier"))
                    {
                        break;
                    }
                    requests.Remove(token);
                    token = Guid.NewGuid().ToString("N");
                    accounts[token] = request[1];
                    return "oauth_token=" + token + "&oauth_token_secret=" + Guid.NewGuid().ToString("N") + "&screen_name=" + request[1];
                case "account/verify_credentials.xml":
                    if (accounts.TryGetValue(token, out screenName))
                    {
                        return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + User(screenName);
                    }
                    break;
                case "statuses/update.xml":
                    // Any non-empty status is stored, even one repeating an earlier tweet, which
                    // Twitter refuses as a duplicate.
                    if (accounts.TryGetValue(token, out screenName) && HttpApi.Field(query, "status").Length > 0)
                    {
                        Tweet tweet = new Tweet { ScreenName = screenName, Text = HttpApi.Field(query, "status"), Created = DateTime.UtcNow };
                        tweets.Add(tweet);
                        return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + Status(tweet);
                    }
                    break;
                case "statuses/user_timeline.xml":
                    if (accounts.ContainsKey(token))
                    {
                        int count;
                        // The count is used as given with no upper limit, whereas Twitter returns
                        // at most 200 tweets per timeline request.
                        count = int.TryParse(HttpApi.Field(query, "count"), out count) ? count : 20;
                        return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><statuses type=\"array\">" + string.Concat(tweets.Where(t => t.ScreenName == HttpApi.Field(query, "screen_name"))
                            .Reverse().Take(count).Select(Status)) + "</statuses>";
                    }
                    break;
                default:
                    status = 404;
                    return "unknown request " + call;
                }
            }
            status = 401;
            return "not authorized";
        }

        private static string User(string screenName)
        {
            string name = SecurityElement.Escape(screenName);
            return "<user><name>" + name + "</name><screen_name>" + name + "</screen_name><profile_image_url>http://twitter.com/images/" + name
                + ".png</profile_image_url></user>";
        }

        private static string Status(Tweet tweet)
        {
            return "<status><created_at>" + tweet.Created.ToString("ddd MMM dd HH:mm:ss +0000 yyyy", CultureInfo.InvariantCulture) + "</created_at><text>"
                + SecurityElement.Escape(tweet.Text) + "</text>" + User(tweet.ScreenName) + "</status>";
        }
    }
}
