/*
 * Holds a 16-bit command code and a byte payload, converting between marshalable structures and
 * bytes. SetData(object) copies a structure into a new pinned buffer with Marshal.StructureToPtr,
 * and GetObject reads one back with PtrToStructure after checking the length. GetSz reports the
 * array length, so it is 0 for a null payload.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace AlveLix
{
    public class EPAMsg
    {
        ushort m_cmd;
        ushort m_datasz;
        byte []m_data;

        public EPAMsg()
        {
            m_cmd = 0;
            m_datasz = 0;
            m_data = null;
        }

        public EPAMsg(ushort cmd, object t)
        {
            m_cmd = cmd;
            if (t == null) {
                m_datasz = 0;
            }
            else {
                // SetData recomputes m_datasz from the buffer it creates, so this value is
                // immediately replaced.
                m_datasz = (ushort)Marshal.SizeOf(t);
            }
            SetData(t);
        }

        public EPAMsg(ushort cmd, byte[] buff)
        {
            m_cmd = cmd;
            if (buff == null) {
                m_datasz = 0;
            }
            else {
                m_datasz = (ushort)buff.Length;
            }
            SetData(buff);
        }

        public ushort GetCmd()
        {
            return (m_cmd);
        }

        public void SetCmd(ushort cmd)
        {
            m_cmd = cmd;
        }

        public ushort GetSz()
        {
            if (m_data == null) {
                return( 0 );
            }
            return ((ushort)m_data.Length);
        }

        public byte []GetData()
        {
            return (m_data);
        }

        public int SetData(object t)
        {
            if (t == null) {
                m_data = null;
                m_datasz = 0;
            }
            else {
                // The buffer is sized from Marshal.SizeOf(t), and m_datasz follows its length.
                m_data = new byte[Marshal.SizeOf(t)];
                m_datasz = (ushort)m_data.Length;
                // Pinning keeps the array fixed in memory while StructureToPtr writes into it;
                // false means nothing is freed first, as the buffer is new.
                var ptr = GCHandle.Alloc(m_data, GCHandleType.Pinned);
                Marshal.StructureToPtr(t, ptr.AddrOfPinnedObject(), false);
                ptr.Free();
            }
            return (0);
        }

        public void SetData(byte[] buff)
        {
            // The caller's array is stored, not copied, so later changes to it show in this
            // message.
            m_data = buff;
            if (buff == null) {
                m_datasz = 0;
            }
            else {
                m_datasz = (ushort)buff.Length;
            }
        }

        /// <summary>
        /// m_data must hold at least Marshal.SizeOf(t) bytes; shorter data throws
        /// InvalidDataException. Null data fails here.
        /// </summary>
        public t GetObject<t>()
        {
            if (m_data.Length < Marshal.SizeOf(typeof(t)))
            {
                throw new InvalidDataException();
            }
            // Extra bytes beyond the structure size are ignored.
            var ptr = GCHandle.Alloc(m_data, GCHandleType.Pinned);
            t ob = (t)Marshal.PtrToStructure(ptr.AddrOfPinnedObject(), typeof(t));
            ptr.Free();
            return(ob);
        }
    }

}
