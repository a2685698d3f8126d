/*
 * Groups a document's signatures, bookmarks, metadata info and attachments and keeps them in a
 * native object through a private WGDocumentMetadata wrapper. Each collection is a CIDRSObjArray
 * typed to its element class, and every get or set goes straight to the wrapper inside try/finally
 * with GC.KeepAlive(this). The class has no base, so the handle lives only in the wrapper. Destroy
 * runs once, from Dispose or else from the finalizer.
 */
using System;


namespace IDRSNET
{
    public   class CDocumentMetadata : IDisposable
    {
        /// <summary>
        /// Null once destroyed; all properties depend on it.
        /// </summary>
        private WGDocumentMetadata m_wgInstance;
        /// <summary>
        /// Stops a second Destroy.
        /// </summary>
        private Boolean m_disposedValue;

        internal CDocumentMetadata(IntPtr ptr, Boolean isFromCreate = false)
        {
            m_wgInstance = new WGDocumentMetadata(ptr, isFromCreate);
        }

        /// <summary>
        /// Create takes no arguments, so all four collections start from whatever the wrapper sets
        /// up.
        /// </summary>
        public CDocumentMetadata()
        {
        try {
                m_wgInstance = new WGDocumentMetadata();
                m_wgInstance.Create();
            } finally {
                GC.KeepAlive(this);
            }
        }


        /// <summary>
        /// Runs only if Dispose was never called.
        /// </summary>
        ~CDocumentMetadata()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }



        /// <summary>
        /// Repeated calls skip Destroy.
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
    /// Get returns the wrapper's array, and set passes a whole new array to the wrapper; single
    /// items are not edited here.
    /// </summary>
    public   CIDRSObjArray<CDigitalSignature> DigitalSignatures
        {
            get
            {try {
                    return m_wgInstance.GetDigitalSignatures();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetDigitalSignatures(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// Replacing Bookmarks works the same way, as a whole-array set.
    /// </summary>
    public   CIDRSObjArray<CPageBookmark> Bookmarks
        {
            get
            {try {
                    return m_wgInstance.GetBookmarks();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetBookmarks(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// A single CMetadataInfo object rather than an array, read and written through the wrapper.
    /// </summary>
    public   CMetadataInfo MetadataInfo
        {
            get
            {try {
                    return m_wgInstance.GetMetadataInfo();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetMetadataInfo(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// Attachments are also exchanged as a whole CIDRSObjArray on each set.
    /// </summary>
    public   CIDRSObjArray<CAttachment> Attachments
        {
            get
            {try {
                    return m_wgInstance.GetAttachments();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetAttachments(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    }
}
