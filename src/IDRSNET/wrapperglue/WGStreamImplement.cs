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
        public override long Length => throw new System.NotImplementedException();

        public override long Position { 
            get => throw new System.NotImplementedException();
            set => throw new System.NotImplementedException();
        }
        internal WGStreamImplement(IntPtr ptr)
        {
            m_wgInstance = new WGByteStream(ptr, false);
        }
        
        internal IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }
        
        public override void Flush()
        { 
            throw new System.NotImplementedException();
        }
        
        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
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
            throw new System.NotImplementedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(buffer, System.Runtime.InteropServices.GCHandleType.Pinned);
            try
            {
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
