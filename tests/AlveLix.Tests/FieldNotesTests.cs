using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using MonitorStandIn;
using SitePrep;
using Xunit;

namespace AlveLix.Tests
{
    /// <summary>
    /// The Field Notes view against the stand-in, which starts each test without notes. The grid
    /// gets its mouse and key input as the window would hand it on.
    /// </summary>
    [Collection("App")]
    public class FieldNotesTests : AppTests
    {
        /// <summary>
        /// The main form's single Field Notes form, shared by every test.
        /// </summary>
        readonly FieldNotesForm m_Form = MainForm.m_FieldNotesForm;
        readonly C1FlexGrid m_Grid;

        public FieldNotesTests(AppFixture app) : base(app)
        {
            // Notes are removed before Connect, so the grid loads empty.
            using (Client c = new Client(m_App.Port))
                foreach (Note n in Notes(c))
                    c.Cmds.DeleteFieldNote(c.G3, n.Id);
            Connect();
            Press("tspFieldNotes");
            m_Grid = (C1FlexGrid)Field(m_Form, "gridFieldNotes");
        }

        [Fact]
        public void ConnectListsTheMonitorsNotes()
        {
            DateTime dt = new DateTime(2026, 3, 4, 5, 6, 7);
            Write(dt, 9, "breaker tripped");
            Write(dt.AddMinutes(1), -1, "reset");
            // Reconnecting makes the view load the two notes written directly to the monitor.
            Press("tspConnect");
            Connect();
            Assert.Equal(new[] { "breaker tripped", "reset" }, GridTexts());
            // Row 0 is the header; column 0 holds the time and column 1 the event ID.
            Assert.Equal(dt, Ui(() => m_Grid[1, 0]));
            Assert.Equal(9, Ui(() => m_Grid[1, 1]));
        }

        [Fact]
        public void NewRowsTakeTheMonitorsTimeAndTheirTypedTextsReachTheMonitor()
        {
            // The second new row commits the first, which the next sync writes and reloads.
            foreach (string text in new[] { "typed first", "typed second" })
            {
                // The click lands 20 px into column 2 and 6 px below the last row, where a new row
                // is entered.
                int x = Ui(() => m_Grid.Cols[0].WidthDisplay + m_Grid.Cols[1].WidthDisplay) + 20;
                int y = Ui(() => Enumerable.Range(0, m_Grid.Rows.Count).Sum(r => m_Grid.Rows[r].HeightDisplay)) + 6;
                Input(m_Grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                TextBox editor = Ui(() => (TextBox)m_Grid.Editor);
                Ui(() => editor.Text = text);
                // Enter commits the text through the editor's own key handler.
                Input(editor, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            }
            Note first = WaitForNote("typed first"), second = WaitForNote("typed second");
            // A typed note carries event ID -1.
            Assert.Equal(-1, second.EvID);
            // Both times fall within the last minute, and the first note's time is not after the
            // second's.
            Assert.InRange(first.Time, DateTime.Now.AddMinutes(-1), second.Time);
            Assert.InRange(second.Time, first.Time, DateTime.Now);
            WaitUntil(() => GridTexts().SequenceEqual(new[] { "typed first", "typed second" }));
        }

        [Fact]
        public void AnEditIsWrittenUnderTheSameIDAndAQuoteIsRefused()
        {
            Write(DateTime.Now, -1, "first text");
            WaitUntil(() => GridTexts().Contains("first text"));
            // Selects row 1, column 2, which holds the note text; F2 then opens the editor on it.
            Ui(() => m_Grid.Select(1, 2, 1, 2));
            Input(m_Grid, "OnKeyDown", new KeyEventArgs(Keys.F2));
            TextBox editor = Ui(() => (TextBox)m_Grid.Editor);
            KeyPressEventArgs quote = new KeyPressEventArgs('"'), letter = new KeyPressEventArgs('a');
            Input(editor, "OnKeyPress", quote);
            Input(editor, "OnKeyPress", letter);
            // The editor marks a double quote as handled, so it is dropped, while a letter goes
            // through.
            Assert.True(quote.Handled);
            Assert.False(letter.Handled);
            Ui(() => editor.Text = "second text");
            Input(editor, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            WaitForNote("second text");
            // Only one note remains on the monitor, so the edit replaced the note instead of
            // adding one.
            using (Client c = new Client(m_App.Port))
                Assert.Equal(new[] { "second text" }, Notes(c).Select(n => n.Text));
        }

        [Fact]
        public void DeleteButtonAndDeleteKeyRemoveTheNoteOnTheMonitorAndInTheGrid()
        {
            Write(DateTime.Now.AddMinutes(-2), -1, "older");
            Write(DateTime.Now.AddMinutes(-1), -1, "newer");
            WaitUntil(() => GridTexts().Length == 2);
            // Row 1 holds the older note, so the button must remove "older".
            Ui(() => m_Grid.Row = 1);
            Ui(() => ((Button)Field(m_Form, "butDelete")).PerformClick());
            Assert.Equal(new[] { "newer" }, GridTexts());
            using (Client c = new Client(m_App.Port))
                Assert.Equal(new[] { "newer" }, Notes(c).Select(n => n.Text));
            Ui(() => m_Grid.Row = 1);
            // The Delete key on the grid removes the selected note just as the button did.
            Input(m_Grid, "OnKeyDown", new KeyEventArgs(Keys.Delete));
            Assert.Empty(GridTexts());
            using (Client c = new Client(m_App.Port))
                Assert.Empty(Notes(c));
        }

        [Fact]
        public void ANoteFromAnotherViewIsWrittenAndListed()
        {
            DateTime dt = DateTime.Now.AddSeconds(-5);
            // AddFieldNote is the entry point other views use; it is called on the UI thread.
            Ui(() => m_Form.AddFieldNote(dt, 12, "Snapshot 12 stored"));
            Note n = WaitForNote("Snapshot 12 stored");
            Assert.Equal(12, n.EvID);
            Assert.Equal(dt, n.Time);
            // Column 3 shows the monitor's note ID once the note has been written.
            WaitUntil(() => Ui(() => m_Grid[1, 3]) as int? == n.Id);
        }

        [Fact]
        public void FileModeUploadsFieldNotesLgdAndReadsItBack()
        {
            DateTime dt = DateTime.Today.AddHours(7);
            // Config version 40 puts the view in file mode; the finally restores CONFIG_VER for
            // later tests.
            MainForm.SetConfigVer(40);
            try
            {
                // A sync pass that began in record mode ends first, and so does the upload of a
                // change made then. The monitor's file is read only once no upload is writing it.
                Thread.Sleep(200);
                // An empty call on the UI thread lets work queued before it run first.
                Ui(() => { });
                // m_SaveFile stays true while an upload of the file is pending.
                Func<bool> uploaded = () => !(bool)Field(m_Form, "m_SaveFile");
                WaitUntil(uploaded);
                Ui(() => m_Form.AddFieldNote(dt, 3, "kept in the file"));
                // The whole file goes up; no note is written on its own, so none gets an ID.
                WaitUntil(uploaded);
                string lgd = m_App.Monitor.SiteFile(MainForm.m_SiteID, FieldNotesForm.FIELDNOTES_FNAME);
                Assert.Contains("kept in the file", FileNotes(lgd).Select(f => f.fieldnote));
                Assert.Equal(-1, Ui(() => m_Grid[1, 3]));
                // Connect reloads from the uploaded file, so the grid shows only that note, with
                // its time and event ID.
                Assert.True(Ui(() => m_Form.Connect()));
                Assert.Equal(new[] { "kept in the file" }, GridTexts());
                Assert.Equal(dt, Ui(() => m_Grid[1, 0]));
                Assert.Equal(3, Ui(() => m_Grid[1, 1]));
            }
            finally
            {
                MainForm.SetConfigVer(MonitorServer.CONFIG_VER);
            }
        }

        [Fact]
        public void DownloadCopiesTheNotesOrMergesThemAsAnswered()
        {
            string dest = Path.Combine(Path.GetTempPath(), "alvelix-fieldnotes");
            if (Directory.Exists(dest))
                Directory.Delete(dest, true);
            Directory.CreateDirectory(dest);
            string local = Path.Combine(dest, FieldNotesForm.FIELDNOTES_FNAME);
            string site = MainForm.m_SiteID;
            Write(DateTime.Today.AddHours(1), -1, "A");
            // With no local file yet, the notes are copied without asking and match the monitor's
            // file byte for byte.
            Assert.True(Download(site, dest, null));
            Assert.Equal(File.ReadAllBytes(m_App.Monitor.SiteFile(site, FieldNotesForm.FIELDNOTES_FNAME)), File.ReadAllBytes(local));

            // The local file has a note the monitor lacks; the monitor gets a new one.
            List<FieldNotesLogFile.FieldNote> mine = FileNotes(local);
            mine.Add(new FieldNotesLogFile.FieldNote { dt = DateTime.Today.AddHours(2), evid = -1, fieldnote = "local" });
            // Writes the list back with a fresh header, giving the local file a note the monitor
            // lacks.
            FieldNotesLogFile.ExportFieldNotes(mine, new FileHeader(), local);
            byte[] before = File.ReadAllBytes(local);
            Write(DateTime.Today.AddHours(3), -1, "B");
            // Cancel leaves the local file exactly as it was.
            Assert.True(Download(site, dest, "butCancel"));
            Assert.Equal(before, File.ReadAllBytes(local));
            Assert.True(Download(site, dest, "butMerge"));
            // The merged notes come out as A, local, B, in the order of their times at 1, 2 and 3
            // hours.
            Assert.Equal(new[] { "A", "local", "B" }, FileNotes(local).Select(f => f.fieldnote));
            Write(DateTime.Today.AddHours(4), -1, "C");
            // "Always" was ticked at the merge, so this download merges C without asking.
            Assert.True(Download(site, dest, null));
            Assert.Equal(new[] { "A", "local", "B", "C" }, FileNotes(local).Select(f => f.fieldnote));
            // No temporary notes file is left in the destination afterwards.
            Assert.False(File.Exists(Path.Combine(dest, FieldNotesForm.FIELDNOTES_TEMPFNAME)));
        }

        // ---- helpers ----

        class Note
        {
            public int Id, EvID;
            public DateTime Time;
            public string Text;
        }

        static List<Note> Notes(Client c)
        {
            List<Note> list = new List<Note>();
            // ReadFieldNote steps through the notes with read as its cursor; a negative read ends
            // the list.
            for (int read = 0; ;)
            {
                // Text starts as an empty string because it is passed by ref.
                Note n = new Note { Text = "" };
                c.Cmds.ReadFieldNote(c.G3, ref n.Id, ref n.Time, ref n.EvID, ref n.Text, ref read);
                if (read < 0)
                    return list;
                list.Add(n);
            }
        }

        void Write(DateTime dt, int evid, string text)
        {
            // Each call passes -1 as the ID, and in these tests every call adds a separate note.
            int id = -1;
            using (Client c = new Client(m_App.Port))
                c.Cmds.WriteFieldNote(c.G3, ref id, dt, evid, text);
        }

        Note WaitForNote(string text)
        {
            Note found = null;
            WaitUntil(() =>
            {
                // Each poll opens and closes its own client.
                using (Client c = new Client(m_App.Port))
                    return (found = Notes(c).FirstOrDefault(n => n.Text == text)) != null;
            });
            return found;
        }

        string[] GridTexts()
        {
            // Rows start at 1 to skip the header; column 2 holds the note text.
            return Ui(() => Enumerable.Range(1, m_Grid.Rows.Count - 1).Select(r => (string)m_Grid[r, 2]).ToArray());
        }

        static List<FieldNotesLogFile.FieldNote> FileNotes(string path)
        {
            FileHeader hdr = new FileHeader();
            List<FieldNotesLogFile.FieldNote> fns = new List<FieldNotesLogFile.FieldNote>();
            FieldNotesLogFile.ImportFieldNotes(path, ref hdr, fns);
            return fns;
        }

        void Input(Control c, string method, EventArgs e)
        {
            // Finds the non-public handler by name and exact argument type, then invokes it on the
            // UI thread.
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null);
            Ui(() => m.Invoke(c, new object[] { e }));
        }

        /// <summary>
        /// Runs DownloadFieldNotes as the download thread does; answer picks the button of the
        /// question it must ask (with "always" ticked), or null when it must not ask.
        /// </summary>
        bool Download(string site, string dest, string answer)
        {
            // DownloadFieldNotes can show a modal question, so it runs on a background task while
            // the test thread answers it.
            Task<bool> t = Task.Run(() =>
            {
                // Uses its own G3Client on the loopback address and the app's port, and
                // disconnects it when done.
                G3Client g3 = new G3Client("127.0.0.1");
                g3.SetPort(m_App.Port);
                g3.Connect();
                string err = "";
                bool ok = FieldNotesForm.DownloadFieldNotes(ref g3, site, dest, ref err);
                g3.Disconnect();
                return ok;
            });
            if (answer != null)
            {
                Form ask = WaitForForm(f => f is FieldNotesExistsDialog);
                // Ticks "always" and clicks the chosen button on the dialog's own thread.
                ask.Invoke((Action)(() =>
                {
                    ((CheckBox)Field(ask, "chkAlways")).Checked = true;
                    ((Button)Field(ask, answer)).PerformClick();
                }));
            }
            // The test fails if the download takes longer than 15 s.
            Assert.True(t.Wait(15000));
            return t.Result;
        }
    }
}
