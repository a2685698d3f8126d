/*
 * Specializes CPageZone for text zones and exposes their paragraph groups through a WGPageZoneText
 * helper. Construction, sharing the handle with CPageZone through base.SetPointer, and one-time
 * release via m_disposedValue work as in the other zone subclasses.
 */
using System;

namespace IDRSNET
{
    public class CPageZoneText : CPageZone, IDisposable
    {
        private WGPageZoneText m_wgInstance;
        private bool m_disposedValue;

        /// <summary>
        /// Passes false to CPageZone, so only this layer's helper can own the handle, and only when
        /// isFromCreate is true.
        /// </summary>
        internal CPageZoneText(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGPageZoneText(ptr, isFromCreate);
        }

        public CPageZoneText()
        {
            try
            {
                m_wgInstance = new WGPageZoneText();
                IntPtr handle = m_wgInstance.Create();
                base.SetPointer(handle);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Native code builds the text zone from the given zone's handle; null becomes IntPtr.Zero.
        /// </summary>
        public CPageZoneText(CPageZone argPageZone)
        {
            try
            {
                m_wgInstance = new WGPageZoneText();
                IntPtr handle = m_wgInstance.Create(argPageZone);
                base.SetPointer(handle);
            }
            finally
            {
                GC.KeepAlive(argPageZone);
                GC.KeepAlive(this);
            }
        }

        ~CPageZoneText()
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
        /// Helper first, then CPageZone's SetPointer, which continues to the CPageCustomData layer.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }

        /// <summary>
        /// The getter returns a wrapper over the native groups list built with ownership false;
        /// null is sent as IntPtr.Zero.
        /// </summary>
        public CIDRSObjArray<CPageParagraphsGroup> ParagraphsGroups
        {
            get
            {
                try { return m_wgInstance.GetParagraphsGroups(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetParagraphsGroups(value); }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
