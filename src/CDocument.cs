/*
 * Represents a document of pages plus metadata through a private WGDocument wrapper. It can be
 * built either from a CIDRS instance with a blocking flag or from an existing IPageCollection.
 * Pages is read-only and Metadata can be read and written, with every access going to the wrapper.
 * Destroy runs once, from Dispose or else from the finalizer.
 */
using System;


namespace IDRSNET
{
    public class CDocument : IDisposable
    {
        /// <summary>
        /// Receives every call; null after Destroy.
        /// </summary>
        private WGDocument m_wgInstance;
        private Boolean m_disposedValue;

        internal CDocument(IntPtr ptr, Boolean isFromCreate = false)
        {
            m_wgInstance = new WGDocument(ptr, isFromCreate);
        }

        /// <summary>
        /// bBlocking defaults to false when omitted and is passed to Create with argIDRS.
        /// </summary>
        public CDocument(CIDRS argIDRS, Boolean bBlocking = false)
        {
        try {
                m_wgInstance = new WGDocument();
                m_wgInstance.Create(argIDRS, bBlocking);
            } finally {
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(bBlocking);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Builds the document from the given page collection rather than from a CIDRS instance.
        /// </summary>
        public CDocument(IPageCollection argPageCollection)
        {
        try {
                m_wgInstance = new WGDocument();
                m_wgInstance.Create(argPageCollection);
            } finally {
                GC.KeepAlive(argPageCollection);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Calls no Create, so no native document is made here.
        /// </summary>
        internal CDocument()
        {
            m_wgInstance = new WGDocument();
        }


        /// <summary>
        /// Only runs when Dispose was never called.
        /// </summary>
        ~CDocument()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }



        /// <summary>
        /// Safe to call again: Destroy is skipped, and only SuppressFinalize repeats.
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
    /// Read-only: the collection can only be replaced through the constructor, not through this
    /// property.
    /// </summary>
    public   IPageCollection Pages
        {
            get
            {try {
                    return m_wgInstance.GetPages();
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// Metadata is read and written on the wrapper each time, with nothing cached.
    /// </summary>
    public   CDocumentMetadata Metadata
        {
            get
            {try {
                    return m_wgInstance.GetMetadata();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetMetadata(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    }
}
