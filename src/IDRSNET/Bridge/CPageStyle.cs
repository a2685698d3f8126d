/*
 * Holds the paragraph list styles defined for a page, stored in and read from a WGPageStyle
 * wrapper. It derives from no base class, so its pointer members are virtual and affect only the
 * wrapper. The public constructor calls Create, and the internal one wraps a given pointer.
 * Dispose and the finalizer share a guarded teardown that calls Destroy once.
 */
using System;

namespace IDRSNET
{
    public class CPageStyle : IDisposable
    {
        private WGPageStyle m_wgInstance;
        private bool m_disposedValue;

        internal CPageStyle(IntPtr ptr, bool isFromCreate = false)
        {
            // No Create call on this path; the pointer and flag go to the wrapper unchanged.
            m_wgInstance = new WGPageStyle(ptr, isFromCreate);
        }

        public CPageStyle()
        {
            try
            {
                m_wgInstance = new WGPageStyle();
                // Create is called only from this public constructor.
                m_wgInstance.Create();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        ~CPageStyle()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Repeat calls skip Destroy because of m_disposedValue; afterwards the property below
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
        /// An array of paragraph list styles defined for the page
        /// </summary>
        public CIDRSObjArray<CPageStyleParagraphList> PageParagraphLists
        {
            get
            {
                try
                {
                    // The array comes from the wrapper on each get and is not cached here.
                    return m_wgInstance.GetPageParagraphLists();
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
                    m_wgInstance.SetPageParagraphLists(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
