/*
 * Base wrapper for native page zones; it forwards padding, zone type, order, bounding polygon and
 * text direction to a WGPageZone helper. The public constructors create the native zone from a
 * type, optionally with a polygon, and push the handle into the CPageCustomData base. The internal
 * pointer constructor wraps an existing handle. The internal parameterless constructor leaves the
 * helper empty so that a derived class can supply the handle through SetPointer. Derived zone
 * classes call base.SetPointer, which updates this helper and then the base, so every layer shares
 * one handle. Each accessor keeps this object alive with GC.KeepAlive until its native call
 * returns.
 */
using System;

namespace IDRSNET
{
    public class CPageZone : CPageCustomData, IDisposable
    {
        private WGPageZone m_wgInstance;
        private bool m_disposedValue;

        /// <summary>
        /// When reached from a derived class's pointer constructor, isFromCreate is false, so this
        /// layer's helper does not destroy the handle.
        /// </summary>
        internal CPageZone(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGPageZone(ptr, isFromCreate);
        }

        public CPageZone(ZoneType evZoneType)
        {
            try
            {
                m_wgInstance = new WGPageZone();
                IntPtr handle = m_wgInstance.Create(evZoneType);
                base.SetPointer(handle);
            }
            finally
            {
                GC.KeepAlive(evZoneType);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// A null polygon is sent to native code as IntPtr.Zero.
        /// </summary>
        public CPageZone(ZoneType evZoneType, CPolygon objBoundingPolygon)
        {
            try
            {
                m_wgInstance = new WGPageZone();
                IntPtr handle = m_wgInstance.Create(evZoneType, objBoundingPolygon);
                base.SetPointer(handle);
            }
            finally
            {
                GC.KeepAlive(evZoneType);
                GC.KeepAlive(objBoundingPolygon);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Leaves the helper's pointer at IntPtr.Zero until a derived constructor calls SetPointer.
        /// </summary>
        internal CPageZone()
        {
            m_wgInstance = new WGPageZone();
        }

        ~CPageZone()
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

        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }

        public CPaddingInfo Padding
        {
            get
            {
                try { return m_wgInstance.GetPadding(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetPadding(value); }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// No setter is exposed; the type is chosen through the constructor.
        /// </summary>
        public ZoneType ZoneType
        {
            get
            {
                try { return m_wgInstance.GetZoneType(); }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Signed value forwarded unchanged to native code.
        /// </summary>
        public Int32 ZoneOrder
        {
            get
            {
                try { return m_wgInstance.GetZoneOrder(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetZoneOrder(value); }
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
        /// Converted by numeric value to and from the native-side TextDirection enum.
        /// </summary>
        public TextDirection TextDirection
        {
            get
            {
                try { return m_wgInstance.GetTextDirection(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetTextDirection(value); }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
