using System;
using System.IO;

namespace SitePrep
{
    /// <summary>
    /// The header at the start of every site log file the monitor writes (Event.lgd,
    /// FieldNotes.lgd, the ES*.lgd snapshots). Format: four BinaryWriter strings (a 7-bit
    /// encoded length, then UTF-8 bytes) in the order EPA ID, site ID, EPA version, model.
    /// The file's own data follows straight after.
    /// </summary>
    public class FileHeader
    {
        public string m_EPAID = "";
        public string m_SiteID = "";
        public string m_EPAVersion = "";
        public string m_Model = "";

        /// <summary>
        /// Returns 0, or -1 when the stream ends, breaks or holds no header.
        /// </summary>
        public int ReadBinaryHeader(BinaryReader br)
        {
            try
            {
                m_EPAID = br.ReadString();
                m_SiteID = br.ReadString();
                m_EPAVersion = br.ReadString();
                m_Model = br.ReadString();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Returns 0, or -1 when the stream cannot be written.
        /// </summary>
        public int WriteBinaryHeader(BinaryWriter bw)
        {
            try
            {
                bw.Write(m_EPAID ?? "");
                bw.Write(m_SiteID ?? "");
                bw.Write(m_EPAVersion ?? "");
                bw.Write(m_Model ?? "");
            }
            catch (IOException e)
            {
                Console.WriteLine(e);
                return -1;
            }
            return 0;
        }
    }
}
