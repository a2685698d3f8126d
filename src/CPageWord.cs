/*
 * Models a native word. Its style, hyperlink kind, bounding polygon and component text elements
 * are forwarded to a WGPageWord helper that holds the native handle. The public constructor
 * creates a fresh native word and hands its handle to the CPageCustomData base; the internal one
 * wraps an existing handle. Every property call is bracketed by GC.KeepAlive(this), so
 * finalization cannot release the handle mid-call. Dispose or the finalizer releases the handle
 * once, through the helper.
 */
using System;

namespace IDRSNET
{
    public class CPageWord : CPageCustomData, IDisposable
    {
        private WGPageWord m_wgInstance;
        private bool m_disposedValue;

        /// <summary>
        /// The base always gets false; the helper destroys the handle only when isFromCreate is
        /// true.
        /// </summary>
        internal CPageWord(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGPageWord(ptr, isFromCreate);
        }

        public CPageWord()
        {
            try
            {
                m_wgInstance = new WGPageWord();
                IntPtr handle = m_wgInstance.Create();
                base.SetPointer(handle);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        ~CPageWord()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        public override void Dispose()
        {
            if (!m_disposedValue)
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
        /// Helper first, then base, so both layers see the same handle.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }

        public CPageStyleWord Style
        {
            get
            {
                try { return m_wgInstance.GetStyle(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetStyle(value); }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Converted by numeric value, inside the helper, between this enum and the native-side
        /// Hyperlink enum.
        /// </summary>
        public Hyperlink HyperlinkType
        {
            get
            {
                try { return m_wgInstance.GetHyperlinkType(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetHyperlinkType(value); }
                finally { GC.KeepAlive(this); }
            }
        }

        public CPolygon BoundingPolygon
        {
            get
            {
                try { return m_wgInstance.GetBoundingPolygon(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetBoundingPolygon(value); }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Each item is a CPageTextElement. The getter's wrapper does not own the native list, and
        /// assigning null sends IntPtr.Zero.
        /// </summary>
        public CIDRSObjArray<CPageTextElement> TextElements
        {
            get
            {
                try { return m_wgInstance.GetTextElements(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetTextElements(value); }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
