/*
 * Models a native text line whose bounding polygon, baseline and word list are read and written
 * through a WGPageTextLine helper that holds the handle. Creating the handle, pairing the helper
 * and CPageCustomData base pointers, and disposal guarded by m_disposedValue all match the other
 * page element wrappers. Every forwarded call keeps this object alive with GC.KeepAlive until it
 * returns.
 */
using System;

namespace IDRSNET
{
    public class CPageTextLine : CPageCustomData, IDisposable
    {
        private WGPageTextLine m_wgInstance;
        private bool m_disposedValue;

        /// <summary>
        /// The base always receives false; the helper owns the handle only when isFromCreate is
        /// true.
        /// </summary>
        internal CPageTextLine(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGPageTextLine(ptr, isFromCreate);
        }

        public CPageTextLine()
        {
            try
            {
                m_wgInstance = new WGPageTextLine();
                IntPtr handle = m_wgInstance.Create();
                base.SetPointer(handle);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        ~CPageTextLine()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Releases through the helper once; afterwards m_wgInstance is null and the members can no
        /// longer be used.
        /// </summary>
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

        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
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
        /// The getter returns a wrapper built with ownership false over the line's native word
        /// list; assigning null sends IntPtr.Zero.
        /// </summary>
        public CIDRSObjArray<CPageWord> Words
        {
            get
            {
                try { return m_wgInstance.GetWords(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetWords(value); }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Signed 32-bit value passed straight through without conversion.
        /// </summary>
        public Int32 Baseline
        {
            get
            {
                try { return m_wgInstance.GetBaseline(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetBaseline(value); }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
