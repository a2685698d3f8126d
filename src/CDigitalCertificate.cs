/*
 * Holds certificate issuer and serial number bytes for a native certificate object through a
 * private WGDigitalCertificate wrapper. Unlike the image operations, it has no base class, so the
 * handle lives only in the wrapper. Both properties pass each get or set straight to the wrapper
 * inside try/finally with GC.KeepAlive(this). Destroy runs once, from Dispose or else from the
 * finalizer, and the nulled wrapper then makes further use fail.
 */
using System;


namespace IDRSNET
{
    public   class CDigitalCertificate : IDisposable
    {
        /// <summary>
        /// Null once Destroy has run; every member reads through it.
        /// </summary>
        private WGDigitalCertificate m_wgInstance;
        /// <summary>
        /// Ensures Destroy is reached only once.
        /// </summary>
        private Boolean m_disposedValue;

        internal CDigitalCertificate(IntPtr ptr, Boolean isFromCreate = false)
        {
            m_wgInstance = new WGDigitalCertificate(ptr, isFromCreate);
        }

        /// <summary>
        /// Create is called without arguments, and any value it returns is not kept.
        /// </summary>
        public CDigitalCertificate()
        {
        try {
                m_wgInstance = new WGDigitalCertificate();
                m_wgInstance.Create();
            } finally {
                GC.KeepAlive(this);
            }
        }


        /// <summary>
        /// Runs only if Dispose was skipped, since Dispose suppresses finalization.
        /// </summary>
        ~CDigitalCertificate()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }



        /// <summary>
        /// Virtual, so a derived class can extend disposal.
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


        /// <summary>
        /// Only the wrapper stores the pointer, because this class has no base that keeps one.
        /// </summary>
        internal virtual void SetPointer(System.IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

    /// <summary>
    /// The byte arrays pass to and from the wrapper on every access; nothing is buffered here.
    /// </summary>
    public   Byte[] IssuerData
        {
            get
            {try {
                    return m_wgInstance.GetIssuerData();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetIssuerData(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    public   Byte[] SerialNumberData
        {
            get
            {try {
                    return m_wgInstance.GetSerialNumberData();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetSerialNumberData(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    }
}
