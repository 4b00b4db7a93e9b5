/*
 * Checks the screens that read the HTTP APIs. Each test compares what the running program shows
 * with the server's own answer, the records file copied to the output folder, or a feed configured
 * in the settings. The tests share one program through the "Program" collection, so xUnit runs
 * them one at a time against the same session. A test that swaps the process-wide default proxy
 * puts it back before it ends. A test that opens a form closes it again.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace TeltaLio.Tests
{
    // The screens that read the HTTP APIs of the stand-in server (reached through the proxy setting).
    [Collection("Program")]
    public class HttpJobTests
    {
        /// <summary>
        /// The shared program, passed in by xUnit for the collection.
        /// </summary>
        private readonly ProgramFixture program;

        public HttpJobTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>
        /// Returns the body's CRLF-separated lines, with blank lines dropped, so index 0 is the
        /// first line of data.
        /// </summary>
        private static string[] Fetch(string path)
        {
            using (var client = new WebClient())
            {
                return client.DownloadString("http://trade-api.example" + path).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        [Fact]
        public void AccountSummaryShowsTheBalance()
        {
            // The balance is the second '|'-separated field of the first line of the answer.
            string balance = Fetch("/MT4/api/Account?trader=demo")[0].Split('|')[1];

            // The summary text may still be null before the first update, so it is treated as
            // empty.
            ProgramFixture.WaitFor(() => (TradingSession.StatusText ?? "").Contains(balance), "the account summary", 20);
        }

        [Fact]
        public void TickerLoadsATileForEachQuote()
        {
            string[] quotes = Fetch("/MT4/api/Quotes");

            program.Click("OnTickerClick");

            // One tile per quote line: three lines of quotes must give exactly three tiles.
            ProgramFixture.WaitFor(() => program.Run(() => program.Session.Ticker != null && program.Session.Ticker.Tiles.Count == quotes.Length), "the ticker tiles");
        }

        [Fact]
        public void RecordSearchListsMatchesByPage()
        {
            // Counts the matching records from the same file the server answers from, so the
            // expected page sizes follow the data.
            int matches = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Http", "records.txt")).Count(line => line.StartsWith("EUR"));
            program.Click("OnRecordSearchClick");
            var form = program.WaitForForm<RecordSearchForm>();
            var grid = ProgramFixture.Field<DataGridView>(form, "dgv_list");
            // Reads the first cell of every grid row on the UI thread, each time it is called, so
            // the waits below see the current page.
            Func<string[]> codes = () => program.Run(() => grid.Rows.Cast<DataGridViewRow>().Select(row => Convert.ToString(row.Cells[0].Value)).ToArray());

            program.Run(() =>
            {
                ProgramFixture.Field<TextBox>(form, "txt_Code").Text = "EUR";
                ProgramFixture.Field<Button>(form, "btn_Query").PerformClick();
            });
            // The page size is read from the form's own toolbar combo rather than assumed. With a
            // size of 20 and 25 matches, the pages hold 20 and then 5 rows.
            int pageSize = int.Parse(program.Run(() => ProgramFixture.Field<ToolStripComboBox>(form, "ToolbarComboxPageSize").Text));
            ProgramFixture.WaitFor(() => codes().Length == Math.Min(pageSize, matches), "the first page");
            Assert.All(codes(), code => Assert.StartsWith("EUR", code));

            program.Run(() => ProgramFixture.Field<ToolStripButton>(form, "ToolbarButtonNext").PerformClick());
            ProgramFixture.WaitFor(() => codes().Length == Math.Min(pageSize, matches - pageSize), "the second page");

            program.Run(() =>
            {
                ProgramFixture.Field<TextBox>(form, "txt_Code").Text = "ZZZ";
                ProgramFixture.Field<Button>(form, "btn_Query").PerformClick();
            });
            // An unknown code must empty the grid rather than leave the previous page showing.
            ProgramFixture.WaitFor(() => codes().Length == 0, "no rows for an unknown code");
            program.Run(() => form.Close());
        }

        [Fact]
        public void RecordSearchReportsAQueryTheServerDoesNotAnswer()
        {
            program.Click("OnRecordSearchClick");
            var form = program.WaitForForm<RecordSearchForm>();
            // The process-wide default proxy is kept so it can be restored after each failing
            // query.
            IWebProxy proxy = WebRequest.DefaultWebProxy;

            // Both query modes are tried, each on its own request path.
            foreach (string query in new[] { "rbtn_All", "rbtn_Condition" })
            {
                program.Run(() => ProgramFixture.Field<RadioButton>(form, query).Checked = true);
                // This proxy points at a port where nothing answers, so the query's request fails.
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
                Form message;
                try
                {
                    // Posted with BeginInvoke instead of Run, since the click opens a modal
                    // message box that holds the UI thread until it is closed.
                    program.Session.BeginInvoke((Action)(() => ProgramFixture.Field<Button>(form, "btn_Query").PerformClick()));
                    // The error message is recognised by its form type's name and by a caption
                    // equal to the search form's title.
                    message = program.WaitForForm<Form>(shown => shown.GetType().Name == "MessageBoxForm" && shown.Text == form.Text);
                }
                finally
                {
                    // Restored in finally, so a message that never appears cannot leave later
                    // tests with the dead proxy.
                    WebRequest.DefaultWebProxy = proxy;
                }
                program.Run(() => message.Close());
            }
            program.Run(() => form.Close());
        }

        [Fact]
        public void NewsListLoadsTheItemsOfTheConfiguredFeed()
        {
            ProgramFixture.Setting("ActiveFeeds", "http://news.example/rss/markets.xml");

            program.Click("OnNewsClick");
            NewsListForm news = null;
            // The news list is found among the open documents' clients, since the click does not
            // return it.
            ProgramFixture.WaitFor(() => (news = program.Run(() => program.Documents.Documents.Select(document => document.Client).OfType<NewsListForm>().FirstOrDefault())) != null, "the news list");
            // Reads the form's private list of loaded items, not the rendered controls.
            Func<string[]> titles = () => program.Run(() => ProgramFixture.Field<System.Collections.Generic.List<M4.NewsEvent>>(news, "allNews").Select(item => item.Title).ToArray());

            ProgramFixture.WaitFor(() => titles().Contains("Gold edges higher as the dollar slips"), "the feed's items");
            Assert.Contains("Yen weakens past key level against the dollar", titles());
            // An item that the configured feed does not carry must be absent.
            Assert.DoesNotContain("Miner lifts output forecast for the year", titles());
        }

        [Fact]
        public void TweetIsPostedAndShownInTheChartsTimeline()
        {
            var client = new TwitterClient();
            string page = new WebClient().DownloadString(client.GetAuthorizationLink() + "&screen_name=tester");
            // The PIN is read from the authorization page's text just after "oauth_pin>", whose 10
            // characters are skipped, up to the next '<'.
            client.GetAccessToken(client.GetToken(), page.Substring(page.IndexOf("oauth_pin>") + 10).Split('<')[0].Trim());
            ProgramFixture.Setting("oauth_token", client.GetToken());
            ProgramFixture.Setting("oauth_secret", client.GetTokenSecret());
            var chart = program.Open("GC", M4.DataServer.Periodicity.Daily, 1, 30);
            // Six random hex digits make each run's text unique, so an earlier run's post cannot
            // satisfy the check.
            string text = "Bought GC " + Guid.NewGuid().ToString("N").Substring(0, 6);

            program.Run(() => program.Session.PostTweet(text));
            program.Run(() => chart.ShowTweetPanel());

            var tweets = ProgramFixture.Field<FlowLayoutPanel>(chart, "tweetListPanel");
            // Each tweet is a control holding labels, so the texts are gathered one level down.
            Assert.Contains(text, program.Run(() => tweets.Controls.Cast<Control>().SelectMany(tweet => tweet.Controls.Cast<Control>()).Select(label => label.Text).ToArray()));
            // The user label starts with the screen name passed to the authorization link.
            Assert.Equal("tester", program.Run(() => ProgramFixture.Field<Label>(chart, "tweetUserLabel").Text).Split(' ')[0]);
        }

        [Fact]
        public void UserDataIsStoredListedAndReadBack()
        {
            var service = new M4.modulusfe.platform.Service();

            // The same server, user and repository are used for the store, the list and the read.
            service.SetUserData(TradingSession.ServerName, TradingSession.UserName, TradingSession.Repository, "script:test", "a|b");

            Assert.Contains("script:test", service.ListUserData(TradingSession.ServerName, TradingSession.UserName, TradingSession.Repository).Cast<string>());
            Assert.Equal("a|b", service.GetUserData(TradingSession.ServerName, TradingSession.UserName, TradingSession.Repository, "script:test"));
        }
    }
}
