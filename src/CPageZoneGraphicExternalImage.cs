/*
 * Represents a graphic zone whose content is an external CImage, optionally with a transparency
 * mask, through a WGPageZoneGraphicExternalImage helper. It sits under two zone layers:
 * base.SetPointer here goes to CPageZoneGraphic, which updates its own helper and then
 * CPageZone's, so the handle reaches every layer. The public constructors create the native
 * element from the images. The internal parameterless constructor leaves this layer's helper
 * without a handle. Each property call keeps this object alive with GC.KeepAlive until the native
 * call ends.
 */
using System;

namespace IDRSNET
{
    public class CPageZoneGraphicExternalImage : CPageZoneGraphic, IDisposable
    {
        private WGPageZoneGraphicExternalImage m_wgInstance;
        private bool m_disposedValue;

        internal CPageZoneGraphicExternalImage(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGPageZoneGraphicExternalImage(ptr, isFromCreate);
        }

        /// <summary>
        /// A null image is passed as IntPtr.Zero; the image object is kept alive until the native
        /// create returns.
        /// </summary>
        public CPageZoneGraphicExternalImage(CImage argImage)
        {
            try
            {
                m_wgInstance = new WGPageZoneGraphicExternalImage();
                IntPtr handle = m_wgInstance.Create(argImage);
                base.SetPointer(handle);
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Either image may be null, in which case it goes to native code as IntPtr.Zero.
        /// </summary>
        public CPageZoneGraphicExternalImage(CImage argImage, CImage argImageTransparencyMask)
        {
            try
            {
                m_wgInstance = new WGPageZoneGraphicExternalImage();
                IntPtr handle = m_wgInstance.Create(argImage, argImageTransparencyMask);
                base.SetPointer(handle);
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(argImageTransparencyMask);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This layer's helper has no handle until SetPointer is called.
        /// </summary>
        internal CPageZoneGraphicExternalImage()
        {
            m_wgInstance = new WGPageZoneGraphicExternalImage();
        }

        ~CPageZoneGraphicExternalImage()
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

        public CImage Image
        {
            get
            {
                try { return m_wgInstance.GetImage(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetImage(value); }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// The getter returns a CImage built with ownership false, so disposing it does not release
        /// the zone's mask.
        /// </summary>
        public CImage TransparencyMask
        {
            get
            {
                try { return m_wgInstance.GetTransparencyMask(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetTransparencyMask(value); }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
