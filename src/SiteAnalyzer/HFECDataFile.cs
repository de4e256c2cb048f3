/*
 * Reads and writes high frequency event records in HFEC.dat under the given path. Each record is
 * an event ID, a channel number and a block of float samples whose count depends on the file
 * version. Catalog walks the file once and maps each event ID to the byte offset where its record
 * starts, so ReadHFData by event ID can seek straight to that record. The other ReadHFData reads
 * whichever record the stream is positioned at.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SiteAnalyzer
{
    /// <summary>
	/// This class loads the high frequency data from the EC voltage and current event file
	/// </summary>
    public class HFECDataFile : HFDataFile
    {
        public HFECDataFile(string fpath)
        {
            m_fname = "HFEC.dat";
            m_fpath = fpath;
        }

        /// <summary>
        /// Reads the current record
        /// </summary>
        public int ReadHFData(ref HFECDataType hfdat)
        {
            // Returns -1 without reading when m_ValidData is false.
            if (!m_ValidData)
                return -1;

            int n = m_samples / 2;

            // Versions 1 and 101 store the event ID in 2 bytes and other versions in 4;
            // WriteHFData and Catalog follow the same rule.
            if (m_FileVer == 1 || m_FileVer == 101)
                hfdat.EventID = m_br.ReadUInt16();
            else
                hfdat.EventID = m_br.ReadInt32();

            hfdat.ChanNum = m_br.ReadUInt16();

            // The buffer holds n * 2 floats, which equals m_samples when that count is even, for
            // example 256.
            hfdat.HFData = new float[n * 2];

            for (int i = 0; i < n * 2; i++)
                hfdat.HFData[i] = m_br.ReadSingle();

            return 0;
        }

        public int WriteHFData(HFECDataType hfdat)
        {
            // For versions 1 and 101 the event ID is cast to 16 bits, so only its low 16 bits are
            // written.
            if (m_FileVer == 1 || m_FileVer == 101)
            {
                UInt16 evid = (UInt16)hfdat.EventID;
                m_bw.Write(evid);
            }
            else
                m_bw.Write(hfdat.EventID);

            m_bw.Write(hfdat.ChanNum);

            // Writes every sample in HFData, so its length must match the version's sample count
            // for the record to read back in step.
            for (int i = 0; i < hfdat.HFData.Length; i++)
                m_bw.Write(hfdat.HFData[i]);

            return 0;
        }

        /// <summary>
        /// Read the data for a specific Event ID
        /// </summary>
        public int ReadHFData(int EventID, ref HFECDataType hfdat)
        {
            hfdat = new HFECDataType();
            if (!m_ValidData || evidx == null)
                return -1;

            // An unknown event ID returns -1 and leaves hfdat as the fresh empty object.
            if (!evidx.ContainsKey(EventID))
                return -1;

            m_stream.Seek(evidx[EventID], SeekOrigin.Begin);

            ReadHFData(ref hfdat);

            return 0;
        }

        /// <summary>
        /// Catalogs the data to list the Event IDs and file indices in the file
        /// </summary>
        public int Catalog()
        {
            int status = Open();
            if (status < 0) return status;

            // The index is rebuilt on each call; if an event ID appears twice, the later record's
            // offset replaces the earlier one.
            evidx = new Dictionary<int, int>();

            status = ReadHeader();
            if (status < 0)
            {
                Close();
                return status;
            }

            int n = m_samples / 2;
            bool endofstream = false;

            // Nothing is cataloged unless more than one sample block's worth of bytes follows the
            // header.
            if (m_stream.Position + n * 2 * sizeof(Single) < m_stream.Length)
            {}
            else
                endofstream = true;

            while (!endofstream)
            {
                if (m_FileVer == 1 || m_FileVer == 101)
                {
                    int evid = m_br.ReadUInt16();
                    // The position is just past the 2-byte ID, so subtracting 2 gives the start of
                    // the record.
                    evidx[evid] = (int)m_stream.Position - 2;
                }
                else
                {
                    int evid = m_br.ReadInt32();
                    evidx[evid] = (int)m_stream.Position - 4;
                }

                UInt16 chnum = m_br.ReadUInt16();

                // Skips the sample block to reach the next record. The loop stops when the bytes
                // left after the channel number are no more than one block, for example 1024 bytes
                // for 256 samples.
                if (m_stream.Position + n * 2 * sizeof(Single) >= m_stream.Length)
                    endofstream = true;
                else
                    m_stream.Seek(n * 2 * sizeof(Single), SeekOrigin.Current);
            }

            Close();

            return 0;
        }

        /// <summary>
        /// Samples per record by file version: 256 below 100, 128 at exactly 100, and 256 above
        /// 100.
        /// </summary>
        protected override int GetSamples(UInt16 ver)
        {
            if (ver < 100)
                return 256;
            else if (ver == 100)
                return 128;
            else
                return 256;
        }

        /// <summary>
        /// Exports the Voltage and Current data into a temporary file for plotting
        /// </summary>
        public int Export(string fpath, ref HFECDataType hfdat)
        {
            if (hfdat.HFData == null)
                return -1;

            string fname = "EC" + hfdat.EventID.ToString() + "C" + hfdat.ChanNum.ToString() + ".dat";

            StreamWriter sw = null;
            int r = 0;

            try
            {
                // Writes to fpath as given, one sample per line with one decimal place. An IO
                // error returns -1, and the writer is closed either way.
                sw = new StreamWriter(fpath, false);
                for (int i = 0; i < hfdat.HFData.Length; i++)
                    sw.WriteLine(hfdat.HFData[i].ToString("0.0"));
            }
            catch (IOException e)
            {
                r = -1;
                Console.WriteLine(e);
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }

            return r;
        }
    }
}
