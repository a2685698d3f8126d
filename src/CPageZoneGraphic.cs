/*
 * Specializes CPageZone for graphic zones and reports the graphic's source kind. It keeps its own
 * WGPageZoneGraphic helper alongside the one in the base. Its public constructors run the base's
 * internal parameterless constructor, create the native graphic zone, and then call
 * base.SetPointer so that the CPageZone helper and the CPageCustomData layer adopt the same
 * handle.
 */
using System;

namespace IDRSNET
{
    public class CPageZoneGraphic : CPageZone, IDisposable
    {
        private WGPageZoneGraphic m_wgInstance;
        private bool m_disposedValue;

        internal CPageZoneGraphic(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGPageZoneGraphic(ptr, isFromCreate);
        }

        public CPageZoneGraphic()
        {
            try
            {
                m_wgInstance = new WGPageZoneGraphic();
                IntPtr handle = m_wgInstance.Create();
                base.SetPointer(handle);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Native code builds the graphic zone from the given zone's handle. A null zone is passed
        /// as IntPtr.Zero, and the argument is kept alive until creation returns.
        /// </summary>
        public CPageZoneGraphic(CPageZone argPageZone)
        {
            try
            {
                m_wgInstance = new WGPageZoneGraphic();
                IntPtr handle = m_wgInstance.Create(argPageZone);
                base.SetPointer(handle);
            }
            finally
            {
                GC.KeepAlive(argPageZone);
                GC.KeepAlive(this);
            }
        }

        ~CPageZoneGraphic()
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
        /// Updates this helper, then CPageZone's, which in turn updates the CPageCustomData layer.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }

        /// <summary>
        /// Read-only value converted from the native PageZoneGraphicSource enum.
        /// </summary>
        public PageZoneGraphicSource GraphicSourceType
        {
            get
            {
                try { return m_wgInstance.GetGraphicSourceType(); }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
