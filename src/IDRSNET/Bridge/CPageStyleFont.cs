/*
 * Combines a size, a stretch value and a CPageFont into a font style, all held in a
 * WGPageStyleFont wrapper that each property forwards to. As a CIDRSObj it overrides GetPointer
 * and SetPointer, and both act only on the wrapper. The public constructor calls Create, the
 * internal one adopts an existing pointer, and Dispose or the finalizer calls Destroy once, after
 * which the wrapper field is null.
 */
using System;

namespace IDRSNET
{
    public class CPageStyleFont : CIDRSObj, IDisposable
    {
        private WGPageStyleFont m_wgInstance;
        private bool m_disposedValue;

        /// <summary>
        /// Adopts an existing pointer without Create; isFromCreate is handed to the wrapper
        /// unchanged.
        /// </summary>
        internal CPageStyleFont(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGPageStyleFont(ptr, isFromCreate);
        }

        public CPageStyleFont()
        {
            try
            {
                m_wgInstance = new WGPageStyleFont();
                m_wgInstance.Create();
            }
            finally
            {
                // Keeps the object reachable until Create returns, so the finalizer cannot run
                // Destroy during construction.
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Reached only when Dispose never ran; it uses the same flag to avoid a second Destroy.
        /// </summary>
        ~CPageStyleFont()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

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

        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal override void SetPointer(IntPtr ptr)
        {
            // Only the wrapper is updated; the CIDRSObj implementation is not called.
            m_wgInstance.SetPointer(ptr);
        }

        /// <summary>
        /// Font size
        /// </summary>
        public int FontSize
        {
            get
            {
                try
                {
                    // The size is a signed int, so a negative value can pass through this property
                    // to the wrapper.
                    return m_wgInstance.GetFontSize();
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
                    m_wgInstance.SetFontSize(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Font stretch
        /// </summary>
        public int FontStretch
        {
            get
            {
                try
                {
                    return m_wgInstance.GetFontStretch();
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
                    m_wgInstance.SetFontStretch(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Object for the font
        /// </summary>
        public CPageFont PageFont
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPageFont();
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
                    // The CPageFont is handed to the wrapper as is; this class keeps no reference
                    // to it, and its Dispose does not dispose the font.
                    m_wgInstance.SetPageFont(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
