/*
 * Checks the static helpers that the menu and views call, without opening the main window: the
 * calibration-date display, time text parsing, second-count conversion, the field notes file, the
 * Fourier transform, forwarded port numbers and a short gateway directory listing. Each test calls
 * the static member directly and asserts on its result. The calibration test changes a static
 * field of MainForm, and a finally block puts it back so other tests in the process see it
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using SiteAnalyzer;
using SitePrep;
using Xunit;

namespace AlveLix.Tests
{
    /// <summary>
    /// The rules the menu and the views rest on, outside the window.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// MinValue means no calibration date: the text is emptied and the colour is left as it was
        /// passed in. A date ahead shows its short date in white, and a date behind turns the
        /// colour red.
        /// </summary>
        [Fact]
        public void CalibrationDateIsEmptyWithoutADateAndRedOncePast()
        {
            // m_CalExpDate is static and shared by the process, so the value is kept here and
            // restored in the finally block.
            DateTime keep = MainForm.m_CalExpDate;
            try
            {
                // The text starts non-empty so that the first assertion shows GetCalExp clears it.
                string text = "x";
                Color color = Color.White;
                MainForm.m_CalExpDate = DateTime.MinValue;
                MainForm.GetCalExp(ref text, ref color);
                Assert.Equal("", text);
                Assert.Equal(Color.White, color);

                MainForm.m_CalExpDate = DateTime.Now.AddDays(30);
                MainForm.GetCalExp(ref text, ref color);
                Assert.Equal(MainForm.m_CalExpDate.ToShortDateString(), text);
                Assert.Equal(Color.White, color);

                // One day back is past due; just the colour is checked, because the text was set
                // by the call above.
                MainForm.m_CalExpDate = DateTime.Now.AddDays(-1);
                MainForm.GetCalExp(ref text, ref color);
                Assert.Equal(Color.Red, color);
            }
            finally
            {
                MainForm.m_CalExpDate = keep;
            }
        }

        [Fact]
        public void TimeTextParsesToSecondsAndBadTextIsRefused()
        {
            // Fields are read from the right as seconds, minutes and hours: "1:30" is 1 × 60 + 30
            // = 90, and "1:02:03" is 3600 + 120 + 3 = 3723. Text that is refused, including a 75
            // in the seconds field, comes back as int.MaxValue rather than throwing.
            Assert.Equal(90, Utils.ParseTime("1:30"));
            Assert.Equal(3723, Utils.ParseTime("1:02:03"));
            Assert.Equal(int.MaxValue, Utils.ParseTime("1:75"));
            Assert.Equal(int.MaxValue, Utils.ParseTime("abc"));
        }

        [Fact]
        public void CalibrationTimeRoundTripsAndZeroMeansNone()
        {
            // A whole-second local time goes out to a uint second count and comes back equal.
            // DateTime.MinValue, the no-date value, maps to 0.
            DateTime due = new DateTime(2027, 3, 4, 5, 6, 7, DateTimeKind.Local);
            Assert.Equal(due, Utils.Time_T2DateTime(Utils.DateTime2Time_T(due)));
            Assert.Equal(0u, Utils.DateTime2Time_T(DateTime.MinValue));
        }

        [Fact]
        public void FieldNotesFileKeepsItsHeaderAndNotesInOrder()
        {
            string path = Path.Combine(Path.GetTempPath(), "alvelix-fieldnotes.lgd");
            FileHeader hdr = new FileHeader();
            hdr.m_EPAID = "EPA00042";
            hdr.m_SiteID = "SITE0001";
            // The second note has evid -1 and an empty text, to show that both survive the round
            // trip.
            List<FieldNotesLogFile.FieldNote> notes = new List<FieldNotesLogFile.FieldNote>
            {
                new FieldNotesLogFile.FieldNote { dt = new DateTime(2026, 1, 2, 3, 4, 5), evid = 7, fieldnote = "breaker opened" },
                new FieldNotesLogFile.FieldNote { dt = new DateTime(2026, 1, 2, 3, 9, 0), evid = -1, fieldnote = "" },
            };
            // Export reports success as true. Import returns 0 on success, fills the header passed
            // by ref and adds the notes in file order.
            Assert.True(FieldNotesLogFile.ExportFieldNotes(notes, hdr, path));

            FileHeader back = new FileHeader();
            List<FieldNotesLogFile.FieldNote> read = new List<FieldNotesLogFile.FieldNote>();
            Assert.Equal(0, FieldNotesLogFile.ImportFieldNotes(path, ref back, read));
            Assert.Equal("EPA00042", back.m_EPAID);
            Assert.Equal("SITE0001", back.m_SiteID);
            Assert.Equal(2, read.Count);
            Assert.Equal(notes[0].dt, read[0].dt);
            Assert.Equal("breaker opened", read[0].fieldnote);
            Assert.Equal(-1, read[1].evid);

            // A one-byte file is refused with -1, and the list filled by the earlier import still
            // holds its two notes.
            File.WriteAllBytes(path, new byte[] { 200 });
            Assert.Equal(-1, FieldNotesLogFile.ImportFieldNotes(path, ref back, read));
            Assert.Equal(2, read.Count);
        }

        [Fact]
        public void FourierTransformFindsTheFundamentalAndInvertsOnBothPaths()
        {
            // 128 is a power of two and 100 is not, so both transform sizes are run. The signal is
            // one cosine cycle of amplitude 3 on an offset of 1.
            foreach (uint n in new uint[] { 128, 100 })
            {
                float[] re = new float[n], im = new float[n];
                for (int i = 0; i < n; i++)
                    re[i] = 3F * (float)Math.Cos(2 * Math.PI * i / n) + 1F;
                float[] fr, fi, br, bi;
                // The forward transform is not scaled. Bin 0 sums the offset, 1 × n, and the
                // cosine splits between bins 1 and n − 1, so bin 1 has magnitude 3n/2: 192 for n =
                // 128 and 150 for n = 100. Bin 2 is empty.
                Harmonics.FourierTransform(n, re, im, out fr, out fi, false);
                Assert.Equal(n, (uint)fr.Length);
                Assert.Equal(n, fr[0], 2);                        // the offset, unscaled
                Assert.Equal(3F * n / 2, Math.Sqrt(fr[1] * fr[1] + fi[1] * fi[1]), 2);
                Assert.Equal(0, Math.Sqrt(fr[2] * fr[2] + fi[2] * fi[2]), 2);
                // Passing true runs the inverse, which must return the samples to three decimals;
                // it therefore divides by n.
                Harmonics.FourierTransform(n, fr, fi, out br, out bi, true);
                for (int i = 0; i < n; i++)
                    Assert.Equal(re[i], br[i], 3);
            }
        }

        [Fact]
        public void MonitorIDsMapToTheirForwardedPorts()
        {
            // local and remote start at values no mapping gives, so the assertions show that
            // GetPFP wrote them.
            uint local = 1, remote = 2;
            // The digits after the prefix offset each range: 30000 + 123 = 30123 locally and 20000
            // + 123 = 20123 remotely.
            MainForm.GetPFP("EPA00123", ref local, ref remote);
            Assert.Equal(30123u, local);
            Assert.Equal(20123u, remote);
            // An ID without that form leaves local as it was, at 30123 from the call above.
            MainForm.GetPFP("LAB-7", ref local, ref remote);
            Assert.Equal(30123u, local);
        }

        [Fact]
        public void AShortGatewayListingGivesEachFileItsDate()
        {
            // A gateway without --full-time pads a day below 10 with a space.
            RxSSHLauncher.SSHFile file = RxSSHLauncher.SSHConnection.ParseLS("-rw-r--r-- 1 gw gw 10 Feb  3 21:31 EPA00042\n", false)[0];
            // The listing has no year, so the file is dated in the current UTC year. Its time is
            // read as UTC, which is why the comparison is made after ToUniversalTime.
            Assert.Equal(new DateTime(DateTime.UtcNow.Year, 2, 3, 21, 31, 0), file.Modified.ToUniversalTime());
        }
    }
}
