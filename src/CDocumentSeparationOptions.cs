/*
 * Holds two settings, a maximum document size and a separation callback, in a native object
 * through a private WGDocumentSeparationOptions wrapper. Each property get or set calls the
 * wrapper directly inside try/finally with GC.KeepAlive(this), so this object stays reachable
 * during the call. The class has no base, so the handle lives only in the wrapper. Destroy runs
 * once, from Dispose or else from the finalizer.
 */
using System;


namespace IDRSNET
{
    public   class CDocumentSeparationOptions : IDisposable
    {
        /// <summary>
        /// Null after Destroy; every access uses it.
        /// </summary>
        private WGDocumentSeparationOptions m_wgInstance;
        /// <summary>
        /// Guards against a second Destroy.
        /// </summary>
        private Boolean m_disposedValue;

        internal CDocumentSeparationOptions(IntPtr ptr, Boolean isFromCreate = false)
        {
            m_wgInstance = new WGDocumentSeparationOptions(ptr, isFromCreate);
        }

        /// <summary>
        /// Creates the native options with no arguments, so both settings start at the wrapper's
        /// values.
        /// </summary>
        public CDocumentSeparationOptions()
        {
        try {
                m_wgInstance = new WGDocumentSeparationOptions();
                m_wgInstance.Create();
            } finally {
                GC.KeepAlive(this);
            }
        }


        /// <summary>
        /// Only reached when Dispose did not suppress finalization.
        /// </summary>
        ~CDocumentSeparationOptions()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }



        /// <summary>
        /// A second call leaves Destroy alone.
        /// </summary>
        public virtual void Dispose()
        {
            if (m_disposedValue == false)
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


        internal virtual void SetPointer(System.IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

    /// <summary>
    /// A 64-bit unsigned value, so sizes above 4 GB fit and zero is the smallest value possible.
    /// </summary>
    public   UInt64 MaxDocumentSize
        {
            get
            {try {
                    return m_wgInstance.GetMaxDocumentSize();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetMaxDocumentSize(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// The callback object is handed to the wrapper on set and fetched from it on get.
    /// </summary>
    public   IDocumentSeparationCallback DocumentSeparationCallback
        {
            get
            {try {
                    return m_wgInstance.GetDocumentSeparationCallback();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetDocumentSeparationCallback(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    }
}
