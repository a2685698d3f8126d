/*
 * Wraps a native memory buffer in a disposable .NET object, forwarding every call to a
 * WGMemoryBuffer held in m_wgInstance. A buffer is created with an optional initial size, or from
 * an existing data pointer and size. It can then be resized, given reserved capacity, and read
 * through Data, Size and ReservedCapacity. Dispose and the finalizer release it once through a
 * shared guard, and each call ends with GC.KeepAlive so the buffer stays reachable during the
 * native call.
 */
using System;

namespace IDRSNET
{
    public class CMemoryBuffer : IDisposable
    {
        private WGMemoryBuffer m_wgInstance;

        private bool m_disposedValue;


        /// <summary>
        /// Attaches to an existing native pointer, and isFromCreate reaches the wrapper unchanged.
        /// </summary>
        internal CMemoryBuffer(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGMemoryBuffer(ptr, isFromCreate);
        }


        /// <summary>
        /// The initial size defaults to 0, so the no-argument form asks Create for a zero-size
        /// buffer.
        /// </summary>
        public CMemoryBuffer(UInt32 uiInitialMemoryBufferSize = 0)
        {
            try
            {

                m_wgInstance = new WGMemoryBuffer();
                m_wgInstance.Create(uiInitialMemoryBufferSize);

            }
            finally
            {
                GC.KeepAlive(uiInitialMemoryBufferSize);
                GC.KeepAlive(this);
            }
        }


        /// <summary>
        /// Hands pvData and uiDataSize to the wrapper exactly as given, and this class keeps no
        /// reference to pvData of its own.
        /// </summary>
        public CMemoryBuffer(IntPtr pvData, UInt32 uiDataSize)
        {
            try
            {

                m_wgInstance = new WGMemoryBuffer();
                m_wgInstance.Create(pvData, uiDataSize);

            }
            finally
            {
                GC.KeepAlive(pvData);
                GC.KeepAlive(uiDataSize);
                GC.KeepAlive(this);
            }
        }


        internal CMemoryBuffer()
        {
            m_wgInstance = new WGMemoryBuffer();
        }


        ~CMemoryBuffer()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// After the first call m_wgInstance is null, so any later Resize, Data or Size access
        /// throws NullReferenceException.
        /// </summary>
        public virtual void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            GC.SuppressFinalize(this);
        }

        internal virtual IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal virtual void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }


        /// <summary>
        /// Callers get a compiler warning because of the Obsolete attribute. This method takes a
        /// 32-bit size, while Resize and ReserveCapacity take 64-bit sizes.
        /// </summary>
        [Obsolete]
        public void Allocate(UInt32 uiMemSize)
        {
            try
            {
                m_wgInstance.Allocate(uiMemSize);
            }
            finally
            {
                GC.KeepAlive(uiMemSize);
                GC.KeepAlive(this);
            }
        }

        public void Resize(UInt64 uiMemorySize64)
        {
            try
            {
                m_wgInstance.Resize(uiMemorySize64);
            }
            finally
            {
                GC.KeepAlive(uiMemorySize64);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Passes a 64-bit capacity request to the wrapper, and ReservedCapacity reads the value
        /// back.
        /// </summary>
        public void ReserveCapacity(UInt64 uiMemorySize64)
        {
            try
            {
                m_wgInstance.ReserveCapacity(uiMemorySize64);
            }
            finally
            {
                GC.KeepAlive(uiMemorySize64);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Memory buffer reservation.
        /// </summary>
        public UInt64 ReservedCapacity
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetReservedCapacity());
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// Pointer to the buffer data.
        /// </summary>
        public IntPtr Data
        {
            // GC.KeepAlive covers only this getter call, not later use of the returned IntPtr by
            // the caller.
            get
            {
                try
                {
                    return (m_wgInstance.GetData());
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// Buffer data size.
        /// </summary>
        public UInt32 Size
        {
            // Returned as UInt32, narrower than the UInt64 values used by Resize and
            // ReservedCapacity.
            get
            {
                try
                {
                    return (m_wgInstance.GetSize());
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
