/*
 * Wraps one native alternative reading of a text element and exposes its score, confidence and
 * text through a WGPageTextElementAlternative helper, which owns or borrows the handle.
 * Construction, syncing the handle with the CPageCustomData base, disposal and the
 * GC.KeepAlive(this) guard around each forwarded call follow the same pattern as CPageTextElement.
 */
using System;

namespace IDRSNET
{
    public class CPageTextElementAlternative : CPageCustomData, IDisposable
    {
        private WGPageTextElementAlternative m_wgInstance;
        private bool m_disposedValue;

        /// <summary>
        /// Wraps an existing handle. The base always receives false, and the helper destroys the
        /// handle on release only when isFromCreate is true.
        /// </summary>
        internal CPageTextElementAlternative(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGPageTextElementAlternative(ptr, isFromCreate);
        }

        public CPageTextElementAlternative()
        {
            try
            {
                m_wgInstance = new WGPageTextElementAlternative();
                IntPtr handle = m_wgInstance.Create();
                base.SetPointer(handle);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Only reached when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~CPageTextElementAlternative()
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
        /// Keeps the helper and the base pointing at the same handle; the helper is updated first.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }

        public UInt32 OcrLocalScore
        {
            get
            {
                try { return m_wgInstance.GetOcrLocalScore(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetOcrLocalScore(value); }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Text crosses the boundary as ANSI, so characters outside the system code page may not
        /// survive a round trip.
        /// </summary>
        public String TextValue
        {
            get
            {
                try { return m_wgInstance.GetTextValue(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetTextValue(value); }
                finally { GC.KeepAlive(this); }
            }
        }

        public UInt32 OcrConfidence
        {
            get
            {
                try { return m_wgInstance.GetOcrConfidence(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetOcrConfidence(value); }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
