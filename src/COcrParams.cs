/*
 * Holds text recognition settings behind a native wrapper: the recognition type is read-only,
 * while the threading mode and work depth can be read and written. Each accessor forwards one call
 * to the wrapper and then keeps this object reachable. Dispose or the finalizer releases the
 * wrapper once, after which the accessors throw NullReferenceException.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// Base class of the text recognition parameters (page or zonal).
    /// </summary>
    public class COcrParams : IDisposable
    {
        #region Private members

        private WGOcrParams m_wgInstance;

        private bool m_disposedValue;

        #endregion

        /// <summary>
        /// Wraps a handle that already exists; the flag is forwarded unchanged to the wrapper.
        /// </summary>
        internal COcrParams(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGOcrParams(ptr, isFromCreate);
        }

        internal COcrParams()
        {
            m_wgInstance = new WGOcrParams();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~COcrParams()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Dispose();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public virtual void Dispose()
        {
            // This guard is shared with the finalizer, so a second Dispose skips release and the
            // wrapper is not released twice by this class.
            if (!m_disposedValue)
            {
                m_wgInstance.Dispose();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Virtual, so a derived class may route handle access elsewhere, and callers holding a
        /// COcrParams reference then reach that override.
        /// </summary>
        internal virtual IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal virtual void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

        /// <summary>
        /// The recognition type: page or zonal.
        /// </summary>
        public RecognitionType Type
        {
            get
            {
                try
                {
                    // Resolves to the wrapper's own GetType returning RecognitionType, not
                    // object.GetType, which returns a System.Type.
                    return m_wgInstance.GetType();
                }
                finally
                {
                    // Keeps this object alive until the native call returns, so the finalizer
                    // cannot release the wrapper mid-call.
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The threading mode of the recognition.
        /// </summary>
        public ThreadingMode ThreadingMode
        {
            get
            {
                try
                {
                    // Each getter reads the current setting from the wrapper on every call;
                    // nothing is cached in this class.
                    return m_wgInstance.GetThreadingMode();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetThreadingMode(value);
                }
                finally
                {
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The work depth of the recognition.
        /// </summary>
        public Workdepth Workdepth
        {
            get
            {
                try
                {
                    return m_wgInstance.GetWorkdepth();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetWorkdepth(value);
                }
                finally
                {
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
