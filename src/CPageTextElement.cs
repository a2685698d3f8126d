/*
 * Presents a native page text element as a .NET object. Every property forwards to the
 * WGPageTextElement in m_wgInstance, which holds the native handle and makes the P/Invoke calls.
 * The public constructor has the helper create a new native element and then pushes that handle
 * into the CPageCustomData base. The internal constructor wraps a handle obtained elsewhere. Each
 * accessor runs its forwarded call inside try/finally with GC.KeepAlive(this), so neither this
 * wrapper nor its finalizer can be collected while native code is still using the handle. Dispose
 * and the finalizer share one release path, guarded by m_disposedValue.
 */
using System;

namespace IDRSNET
{
    public class CPageTextElement : CPageCustomData, IDisposable
    {
        /// <summary>
        /// Set to null on release, so any member used after Dispose throws NullReferenceException
        /// instead of reaching native code.
        /// </summary>
        private WGPageTextElement m_wgInstance;
        private bool m_disposedValue;

        /// <summary>
        /// The base is always given false; whether the helper later destroys the handle depends
        /// only on isFromCreate.
        /// </summary>
        internal CPageTextElement(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGPageTextElement(ptr, isFromCreate);
        }

        public CPageTextElement()
        {
            try
            {
                m_wgInstance = new WGPageTextElement();
                IntPtr handle = m_wgInstance.Create();
                // Must follow Create, because this is the only place the base learns the new
                // handle.
                base.SetPointer(handle);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        ~CPageTextElement()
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
            // Runs even when already disposed, so calling Dispose twice is harmless.
            GC.SuppressFinalize(this);
        }

        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        /// <summary>
        /// Updates the helper first and then the base, keeping both layers on the same native
        /// object; ownership flags are not touched.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }

        /// <summary>
        /// The getter returns a wrapper built with ownership false, so disposing it leaves the
        /// element's style alive.
        /// </summary>
        public CPageStyleTextElement Style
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

        public Language Language
        {
            get
            {
                try { return m_wgInstance.GetLanguage(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetLanguage(value); }
                finally { GC.KeepAlive(this); }
            }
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
        /// The getter wraps the element's native list without owning it; a null value is sent to
        /// native code as IntPtr.Zero.
        /// </summary>
        public CIDRSObjArray<CPageTextElementAlternative> Alternatives
        {
            get
            {
                try { return m_wgInstance.GetAlternatives(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetAlternatives(value); }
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
    }
}
