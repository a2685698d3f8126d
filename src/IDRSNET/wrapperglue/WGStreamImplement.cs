/*
 * Presents a native byte stream as a System.IO.Stream, mapping the capability checks, seeking,
 * reading and writing onto WGByteStream calls. The inner wrapper is built with isFromCreate false,
 * so this class never destroys the native stream. Read and Write pin the managed buffer for the
 * length of each native call.
 */
using System;

namespace IDRSNET
{
    internal class WGStreamImplement : System.IO.Stream
    {
        private WGByteStream m_wgInstance;
        public override bool CanRead
        {
            get
            {
                return m_wgInstance.IsReadOpen();
            }
        }
        public override bool CanSeek
        {
            get
            {
                // This is true when the stream is open for reading or writing, or when IsOpen
                // reports it open.
                return !(!m_wgInstance.IsWriteOpen() && !m_wgInstance.IsReadOpen()) || m_wgInstance.IsOpen();
            }
        }
        public override bool CanWrite
        {
            get
            {
                return m_wgInstance.IsWriteOpen();
            }
        }
        public override long Length
        {
            get
            {
                // The length is found by saving the position, seeking to the end and restoring the
                // position. For example, at position 10 in a 100-byte stream the end seek returns
                // 100 and the position is set back to 10.
                ulong ulPosition = m_wgInstance.Seek(0, SeekPosition.Current);
                ulong ulEnd = m_wgInstance.Seek(0, SeekPosition.End);
                m_wgInstance.Seek((long)ulPosition, SeekPosition.Begin);
                return (System.Int64)ulEnd;
            }
        }

        public override long Position { 
            get => (System.Int64)m_wgInstance.Seek(0, SeekPosition.Current);
            set => m_wgInstance.Seek(value, SeekPosition.Begin);
        }
        internal WGStreamImplement(IntPtr ptr)
        {
            m_wgInstance = new WGByteStream(ptr, false);
        }
        
        internal IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }
        
        /// <summary>
        /// Does nothing here.
        /// </summary>
        public override void Flush()
        { 
        }
        
        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            // An unrecognised origin falls back to seeking from the beginning.
            SeekPosition spPosition  = SeekPosition.Begin;
            if (origin==System.IO.SeekOrigin.Begin)
            {
                spPosition = SeekPosition.Begin;
            }
            else if (origin == System.IO.SeekOrigin.Current)
            {
                spPosition = SeekPosition.Current;
            }
            else if (origin == System.IO.SeekOrigin.End)
            {
                spPosition = SeekPosition.End;
            }
            return (System.Int64)m_wgInstance.Seek(offset, spPosition);
        }
        
        public override void SetLength(long value)
        { 
            // Changing the length is not supported, and calling this always throws.
            throw new System.NotImplementedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Pinning keeps the array from moving while the native call holds its address; the
            // finally block frees the handle even if the native read throws. offset and count are
            // not checked against the buffer length.
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(buffer, System.Runtime.InteropServices.GCHandleType.Pinned);
            try
            {
                // The native byte count is narrowed to int for the Stream contract.
                return (int)m_wgInstance.Read(System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(buffer, offset), (uint)count);
            }
            finally
            {
                handle.Free();
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(buffer, System.Runtime.InteropServices.GCHandleType.Pinned);
            try
            {
                m_wgInstance.Write(System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(buffer, offset), (uint)count);
            }
            finally
            {
                handle.Free();
            }
        }
    }
} // namespace IDRSNET
