/*
 * Starts the server from Server.Program on a background thread against a temporary copy of
 * users.txt, routes web requests through it, and points AdvisorStore at a fresh temporary file. It
 * then runs TradingSession on its own STA thread, where a timer drives the login form: one attempt
 * with a wrong password, reading and closing the refusal box, then a real login. Tests reach the
 * program through reflection on private members and through Run, which posts code to that UI
 * thread and waits for it. xUnit builds one instance and shares it across the "Program"
 * collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using M4.DataServer;
using Xunit;

namespace TeltaLio.Tests
{
    /// <summary>
    /// The stand-in server and the program in this process: TradingSession runs on its own UI thread and is
    /// logged in through its LoginForm, first with a wrong password, then with the demo user.
    /// </summary>
    public sealed class ProgramFixture : IDisposable
    {
        public readonly TradingSession Session;
        public readonly string RefusalText;
        private readonly Thread uiThread;

        public ProgramFixture()
        {
            string users = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            // The server gets its own copy under a unique name, not the file in the build output.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.txt"), users);
            new Thread(() => Server.Program.Main(new[] { "--users", users })) { IsBackground = true }.Start();
            // Listening opens and drops a TCP connection every 100 ms until port 19102 answers,
            // for at most 60 seconds.
            WaitFor(() => Listening(19102), "the stand-in server");
            // Every WebRequest in this process that sets no proxy of its own now goes through the
            // local server.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:19102");
            AdvisorStore.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

            TradingSession session = null;
            string refusal = null;
            int attempts = 0;
            var ui = new Thread(() =>
            {
                // A Windows Forms timer fires on this thread's message loop, so its handler can
                // touch forms directly; it starts ticking once Application.Run below pumps
                // messages.
                var driver = new System.Windows.Forms.Timer { Interval = 300 };
                driver.Tick += (sender, e) =>
                {
                    var login = Application.OpenForms.OfType<LoginForm>().FirstOrDefault(form => form.Visible);
                    // Any other visible form counts as a message box, such as the refusal after
                    // the wrong password.
                    Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Visible && !(form is LoginForm) && !(form is TradingSession));
                    if (message != null)
                    {
                        refusal = MessageText(message);
                        message.Close();
                    }
                    else if (login != null && attempts == (refusal == null ? 0 : 1))
                    {
                        // The attempts guard orders the two logins: tick one sees attempts 0 and
                        // no refusal and logs in with "wrong" (attempts becomes 1); a later tick
                        // reads and closes the refusal box; the next tick sees attempts 1 with a
                        // refusal and logs in with "demo123" (attempts becomes 2), which stops the
                        // timer.
                        LogIn(login, "demo", attempts++ == 0 ? "wrong" : "demo123");
                        driver.Enabled = attempts < 2;
                    }
                };
                driver.Start();
                // The session is created on this thread, so its window handle and every
                // BeginInvoke below belong to it.
                session = new TradingSession();
                Application.Run(session);
            }) { IsBackground = true };
            // Windows Forms expects its UI thread and dialogs to run in a single-threaded
            // apartment.
            ui.SetApartmentState(ApartmentState.STA);
            uiThread = ui;
            ui.Start();
            // Opacity reaching 1 is taken as the window having finished showing; these fields are
            // only polled from the test thread.
            WaitFor(() => session != null && session.IsConnected && session.CurrentChart != null && session.Opacity == 1d, "the login and the first chart");
            Session = session;
            RefusalText = refusal;
            // A round trip through Run shows the UI thread handles invocations before any test
            // starts.
            Run(() => Session.Visible);
        }

        /// <summary>
        /// The program's own threads (ping, error boxes, orders, reconnect loop) are foreground threads that only its
        /// window's closing (which kills the process) ends: stop the loop, let the others die with the test host, and
        /// end the UI thread's message loop, so that the host's shutdown does not wait on it.
        /// </summary>
        public void Dispose()
        {
            // Clearing the private reconnectRunning flag lets the reconnect loop end.
            typeof(TradingSession).GetField("reconnectRunning", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(Session, false);
            foreach (string name in new[] { "pingThread", "messageThread", "orderThread" })
            {
                Thread thread = Field<Thread>(Session, name);
                if (thread != null && thread.IsAlive)
                {
                    thread.IsBackground = true;
                }
            }
            // ExitThread, posted to the UI thread, ends its Application.Run loop; the Join gives
            // up after 10 seconds.
            Session.BeginInvoke((Action)Application.ExitThread);
            uiThread.Join(10000);
        }

        /// <summary>The caption and text of a message box (Mono's draws its text itself).</summary>
        public static string MessageText(Form message)
        {
            // Joins every non-public string field of the form's type with spaces, so the text
            // shows up wherever the box stores it; null fields add empty strings.
            return message.Text + ": " + string.Join(" ", message.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Where(field => field.FieldType == typeof(string)).Select(field => field.GetValue(message)));
        }

        private static void LogIn(LoginForm login, string user, string password)
        {
            // Fills the form's private controls by field name; PerformClick runs the click handler
            // on the calling thread, here the UI thread's timer tick.
            Field<TextBox>(login, "usernameBox").Text = user;
            Field<TextBox>(login, "passwordBox").Text = password;
            Field<Button>(login, "loginButton").PerformClick();
        }

        public static T Field<T>(object owner, string name)
        {
            // Looks the field up by exact name on the runtime type; a name it cannot find gives a
            // null FieldInfo and a NullReferenceException, and a wrong T an InvalidCastException.
            return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(owner);
        }

        private static bool Listening(int port)
        {
            try
            {
                // A connection that succeeds means the port is listening; using closes it at once.
                using (new TcpClient("127.0.0.1", port))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public static void WaitFor(Func<bool> condition, string what, int seconds = 60)
        {
            // The condition is checked before each sleep, so one already true returns at once; it
            // runs on the caller's thread.
            DateTime deadline = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > deadline)
                {
                    throw new TimeoutException("waited in vain for " + what);
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>Runs code on the program's UI thread (a UI thread stuck for a minute fails the test).</summary>
        public T Run<T>(Func<T> code)
        {
            // BeginInvoke with a bounded wait turns a hung UI thread into a timeout instead of a
            // blocked test; EndInvoke returns the delegate's result and rethrows its exception.
            IAsyncResult call = Session.BeginInvoke(code);
            if (!call.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(60)))
            {
                throw new TimeoutException("the program's UI thread did not answer");
            }
            return (T)Session.EndInvoke(call);
        }

        public void Run(Action code)
        {
            // Wrapping the action in a function that returns true gives it the same timeout and
            // exception path.
            Run(() =>
            {
                code();
                return true;
            });
        }

        public StockChartPanel Open(string symbol, Periodicity period, int interval, int length)
        {
            // OpenChartAsync reports the new panel through a callback; the test thread polls for
            // it, then activates the panel's document and waits until CurrentChart follows.
            var monitor = Field<MarketDataView>(Session, "monitor");
            StockChartPanel chart = null;
            var request = new SubscriptionRequest { source = new AlertData { Symbol = symbol }, period = period, interval = interval, length = length };
            Run(() => monitor.OpenChartAsync(request, panel => chart = panel));
            WaitFor(() => chart != null, "the chart's history");
            // First throws if no document hosts the new chart.
            Run(() => Documents.ActiveDocument = Documents.Documents.First(document => document.Client == chart));
            WaitFor(() => Session.CurrentChart == chart, "the chart to be active");
            return chart;
        }

        public static AxSTOCKCHARTXLib.AxStockChartX Chart(StockChartPanel panel)
        {
            return Field<AxSTOCKCHARTXLib.AxStockChartX>(panel, "StockChart");
        }

        public Nevron.UI.WinForm.Docking.NDocumentManager Documents
        {
            // Read from the private dockManager on every access.
            get { return Field<Nevron.UI.WinForm.Docking.NDockManager>(Session, "dockManager").DocumentManager; }
        }

        /// <summary>Starts one of TradingSession's command handlers, as clicking its menu item does.</summary>
        public void Click(string handler)
        {
            var method = typeof(TradingSession).GetMethod(handler, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            // The handler gets a null sender and null event args; it is posted, not awaited, so a
            // modal dialog it opens does not block the caller, which can then answer it.
            Session.BeginInvoke((Action)(() => method.Invoke(Session, new object[] { null, null })));
        }

        /// <summary>Answers the next file dialog (Mono's own form) with a path, as a user types it and clicks its button.</summary>
        public void AnswerFileDialog(string path)
        {
            // Mono's dialog is found by its type name, DialogForm.
            var dialog = WaitForForm<Form>(form => form.GetType().Name == "DialogForm");
            Run(() =>
            {
                var controls = All(dialog).ToList();
                // Takes the box named fileNameComboBox, or failing that the first editable
                // drop-down.
                controls.OfType<ComboBox>().First(box => box.Name == "fileNameComboBox" || box.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                // Mnemonic ampersands are stripped, so "&Save" and "Save" both match.
                controls.OfType<Button>().First(button => button.Text.Replace("&", "") == "Save" || button.Text.Replace("&", "") == "Open").PerformClick();
            });
        }

        /// <summary>Sets one of the program's user settings (M4.Properties.Settings is internal to it).</summary>
        public static void Setting(string name, object value)
        {
            // The internal Settings type is reached by name through reflection; the indexer
            // changes the value in memory and nothing here saves it.
            var settings = (System.Configuration.ApplicationSettingsBase)typeof(TradingSession).Assembly.GetType("M4.Properties.Settings").GetProperty("Default").GetValue(null);
            settings[name] = value;
        }

        /// <summary>Answers the next colour dialog (Mono's own form): types the red, green and blue values and clicks OK.</summary>
        public void AnswerColorDialog(System.Drawing.Color color)
        {
            // The colour dialog is the DialogForm with six text boxes; red, green and blue are
            // taken as the fourth to sixth in All's order.
            var dialog = WaitForForm<Form>(form => form.GetType().Name == "DialogForm" && All(form).OfType<TextBox>().Count() == 6);
            Run(() =>
            {
                var controls = All(dialog).ToList();
                var boxes = controls.OfType<TextBox>().ToList();
                var keyPress = typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                int[] values = { color.R, color.G, color.B };
                for (int i = 0; i < 3; i++)
                {
                    // Each box first gets a key press through the protected OnKeyPress, as typing
                    // gives it, then its new Text.
                    keyPress.Invoke(boxes[3 + i], new object[] { new KeyPressEventArgs('0') });
                    boxes[3 + i].Text = values[i].ToString();
                }
                controls.OfType<Button>().First(button => button.Text == "OK").PerformClick();
            });
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            // Walks the tree depth first, each control before its children.
            return parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(All(child)));
        }

        /// <summary>Waits until a form of type T is shown and returns it.</summary>
        public T WaitForForm<T>(Func<T, bool> ready = null) where T : Form
        {
            T found = null;
            try
            {
                // Each poll does the lookup on the UI thread through Run, so OpenForms and ready
                // are read there; found keeps the last result.
                WaitFor(() => (found = Run(() => Application.OpenForms.OfType<T>().FirstOrDefault(form => form.Visible && (ready == null || ready(form))))) != null, typeof(T).Name);
            }
            catch (TimeoutException)
            {
                // On timeout the message lists the visible forms, to show what was open instead.
                throw new TimeoutException("no " + typeof(T).Name + "; open: " + Run(() => string.Join(", ", Application.OpenForms.Cast<Form>().Where(form => form.Visible).Select(form => form.GetType().Name))));
            }
            return found;
        }
    }

    /// <summary>
    /// Test classes marked [Collection("Program")] share one ProgramFixture and do not run in
    /// parallel with each other.
    /// </summary>
    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
