/*
 * Describes one signature, with its content, page index and certificate, as a CIDRSObj backed by a
 * private WGDigitalSignature wrapper. Each property get and set goes to the wrapper inside
 * try/finally with GC.KeepAlive(this). GetPointer and SetPointer override CIDRSObj but use only
 * the wrapper, so the handle lives there alone. Dispose or the finalizer destroys the wrapper
 * once, and afterwards the null field stops any further use.
 */
using System;


namespace IDRSNET
{
    public   class CDigitalSignature : CIDRSObj, IDisposable
    {
        /// <summary>
        /// All property access flows through this field; it becomes null after Destroy.
        /// </summary>
        private WGDigitalSignature m_wgInstance;
        /// <summary>
        /// Keeps Destroy from running twice across Dispose and the finalizer.
        /// </summary>
        private Boolean m_disposedValue;

        /// <summary>
        /// Unlike the image operations, the base is not given ptr here; only the wrapper receives
        /// it, with isFromCreate.
        /// </summary>
        internal CDigitalSignature(IntPtr ptr, Boolean isFromCreate = false)
        {
            m_wgInstance = new WGDigitalSignature(ptr, isFromCreate);
        }

        /// <summary>
        /// Create takes no arguments, so the new signature starts from whatever the wrapper sets
        /// up.
        /// </summary>
        public CDigitalSignature()
        {
        try {
                m_wgInstance = new WGDigitalSignature();
                m_wgInstance.Create();
            } finally {
                GC.KeepAlive(this);
            }
        }


        /// <summary>
        /// Destroy happens here only when Dispose never ran.
        /// </summary>
        ~CDigitalSignature()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }



        /// <summary>
        /// Declared virtual, not override.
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

      
        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }


        /// <summary>
        /// Stores the pointer in the wrapper only and does not call the CIDRSObj base.
        /// </summary>
        internal override void SetPointer(System.IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

    public   CSignatureContent SignatureContent
        {
            get
            {try {
                    return m_wgInstance.GetSignatureContent();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetSignatureContent(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// PageIndex is an unsigned value, so negative indexes cannot be expressed.
    /// </summary>
    public   UInt32 PageIndex
        {
            get
            {try {
                    return m_wgInstance.GetPageIndex();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetPageIndex(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// Returns the wrapper's CDigitalCertificate as is, and setting passes the given object to the
    /// wrapper.
    /// </summary>
    public   CDigitalCertificate DigitalCertificate
        {
            get
            {try {
                    return m_wgInstance.GetDigitalCertificate();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetDigitalCertificate(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    }
}
