using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MonitorStandIn;
using Xunit;

namespace AlveLix.Tests
{
    /// <summary>
    /// The program's main window on its own UI thread, against the monitor stand-in on a free
    /// loopback port. The views keep their first instance in static fields, so one window serves
    /// every test; closing it at the end must end its UI thread.
    /// </summary>
    public class AppFixture : IDisposable
    {
        public readonly MonitorServer Monitor = new MonitorServer(Path.Combine(Path.GetTempPath(), "alvelix-ui"));
        public readonly int Port;
        public MainForm Form;
        readonly Thread m_Ui;
        readonly Stopwatch m_Clock = Stopwatch.StartNew();
        long m_PollRan = -1;
        volatile bool m_Done;

        public AppFixture()
        {
            Port = Monitor.Start(0);
            ManualResetEvent shown = new ManualResetEvent(false);
            m_Ui = new Thread(() =>
            {
                Form = new MainForm();
                Form.Shown += (s, e) => shown.Set();
                Application.Run(Form);
            });
            m_Ui.SetApartmentState(ApartmentState.STA);
            m_Ui.IsBackground = true;
            m_Ui.Start();
            Assert.True(shown.WaitOne(60000));
            // Notes when the Meter's display thread was last seen outside a wait, so that tests
            // know how long it has slept since its last poll. A poll runs in short bursts between
            // waits: when one is due, about 750 ms after the last, it is watched without pause.
            Thread poll = (Thread)typeof(MeterForm).GetField("m_thread", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            new Thread(() =>
            {
                while (!m_Done)
                {
                    if ((poll.ThreadState & System.Threading.ThreadState.WaitSleepJoin) == 0)
                        Interlocked.Exchange(ref m_PollRan, m_Clock.ElapsedMilliseconds);
                    long asleep = PollAsleepMs();
                    if (MainMenu.Connected() && asleep >= 700 && asleep < 2000)
                        Thread.Yield();
                    else
                        Thread.Sleep(1);
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// How long the Meter's display thread has waited since it was last seen running (0 while it
        /// runs, -1 before it is first seen).
        /// </summary>
        public long PollAsleepMs()
        {
            long ran = Interlocked.Read(ref m_PollRan);
            return ran < 0 ? -1 : m_Clock.ElapsedMilliseconds - ran;
        }

        public void Dispose()
        {
            m_Done = true;
            Form.BeginInvoke((Action)(() => Form.Close()));
            bool ended = m_Ui.Join(30000);
            Monitor.Stop();
            Assert.True(ended, "closing the main window did not end its thread");
        }
    }

    /// <summary>
    /// Every test that drives the window shares it, one test at a time.
    /// </summary>
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    /// <summary>
    /// The base of the window's tests: each starts disconnected, with the monitor halted.
    /// </summary>
    public abstract class AppTests
    {
        protected readonly AppFixture m_App;
        protected readonly MainMenu m_Menu;

        protected AppTests(AppFixture app)
        {
            m_App = app;
            m_Menu = MainForm.m_MainMenu;
            m_App.Monitor.LogsFullBytes = 1024 * 1024;
            Disconnect();
            Assert.False(MainMenu.Connected());
            using (Client c = new Client(m_App.Port))
                c.Cmds.SetSampleState(c.G3, 0);
        }

        // ---- helpers: the window lives on its own thread, so everything goes through Invoke ----

        protected T Ui<T>(Func<T> f) { return (T)m_App.Form.Invoke(f); }
        protected void Ui(Action a) { m_App.Form.Invoke(a); }

        protected static object Field(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        protected ToolStripItem Item(string name) { return (ToolStripItem)Field(m_Menu, name); }
        protected Label Label(string name) { return (Label)Field(m_Menu, name); }
        protected ComboBox Combo(string name) { return (ComboBox)Field(m_Menu, name); }
        protected Form[] PaneForms() { return (Form[])Field(m_App.Form, "m_PaneForms"); }
        protected Form ActiveForm() { return PaneForms()[(int)Field(m_App.Form, "m_ActivePane")]; }

        protected void Press(string name)
        {
            Ui(() => Item(name).PerformClick());
        }

        protected void Connect()
        {
            MainForm.m_MonIPAddr = "127.0.0.1";
            G3Client.SetDefaultPort(m_App.Port);
            Ui(() => m_Menu.Connect("127.0.0.1"));
            Assert.True(MainMenu.Connected());
        }

        /// <summary>
        /// Disconnects once the Meter's last poll has landed: a poll in flight across the
        /// disconnect would put its values back into the views that the disconnect empties.
        /// </summary>
        protected void Disconnect()
        {
            if (!MainMenu.Connected())
                return;
            WaitForPollToLand();
            Press("tspConnect");
        }

        /// <summary>
        /// Waits until the Meter's display thread has slept 150 to 600 ms since its last poll: that
        /// poll has landed and the next one is at least 150 ms away.
        /// </summary>
        protected void WaitForPollToLand()
        {
            Stopwatch all = Stopwatch.StartNew();
            long asleep;
            do
            {
                Assert.True(all.ElapsedMilliseconds < 15000, "the Meter's display thread never slept");
                Ui(() => { });  // a call the poll waits on in the window has run
                Thread.Sleep(2);
                asleep = m_App.PollAsleepMs();
            }
            while (asleep < 150 || asleep > 600);
        }

        /// <summary>
        /// Clicks Connect..., types 127.0.0.1 and the port into the dialog and presses its Connect.
        /// Returns the caption of a message box that came up afterwards and was closed, or null.
        /// </summary>
        protected string ConnectByDialog(int port)
        {
            m_App.Form.BeginInvoke((Action)(() => Item("tspConnect").PerformClick()));
            Form dlg = WaitForForm(f => f is ConnectDialog);
            Ui(() =>
            {
                ((ComboBox)Field(dlg, "cmbSystemID")).Text = "127.0.0.1";
                ((TextBox)Field(dlg, "txtPort")).Text = port.ToString();
                ((Button)Field(dlg, "butConnect")).PerformClick();
            });
            return CloseBoxOrWaitIdle();
        }

        protected string PressExpectingBox(string name)
        {
            m_App.Form.BeginInvoke((Action)(() => Item(name).PerformClick()));
            return CloseBoxOrWaitIdle();
        }

        /// <summary>
        /// Waits until the click has finished; a message box that comes up meanwhile is closed and
        /// its caption returned.
        /// </summary>
        protected string CloseBoxOrWaitIdle()
        {
            for (int i = 0; i < 600; i++)
            {
                Form box = OpenForms().FirstOrDefault(f => f.Modal && !(f is ConnectDialog));
                if (box != null)
                {
                    string caption = Ui(() => box.Text);
                    Ui(() => box.Close());
                    return caption;
                }
                bool idle = !OpenForms().Any(f => f.Modal);
                if (idle && i > 10)
                    return null;
                Thread.Sleep(50);
            }
            throw new TimeoutException();
        }

        protected Form WaitForForm(Func<Form, bool> match)
        {
            Form found = null;
            WaitUntil(() => (found = OpenForms().FirstOrDefault(f => Ui(() => match(f)))) != null);
            return found;
        }

        /// <summary>
        /// The open forms, read on the UI thread. The program opens some dialogs and message boxes
        /// on its worker threads, so the list is read under the lock that Mono adds and removes
        /// forms under.
        /// </summary>
        protected Form[] OpenForms()
        {
            FormCollection forms = Application.OpenForms;
            return Ui(() => { lock (forms) return forms.Cast<Form>().ToArray(); });
        }

        protected static void WaitUntil(Func<bool> cond)
        {
            for (int i = 0; i < 300 && !cond(); i++)
                Thread.Sleep(50);
            Assert.True(cond());
        }

        protected int SampleState()
        {
            ushort state = 9;
            using (Client c = new Client(m_App.Port))
                c.Cmds.GetSampleState(c.G3, ref state);
            return state;
        }

        protected sealed class Client : IDisposable
        {
            public readonly G3Client G3 = new G3Client("127.0.0.1");
            public readonly G3Commands Cmds = new G3Commands();
            public Client(int port) { G3.SetPort(port); G3.Connect(); }
            public void Dispose() { G3.Disconnect(); }
        }
    }
}
