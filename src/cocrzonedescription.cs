/*
 * Describes one OCR zone as a ZoneType plus a CPolygon area, stored natively through a
 * WGOcrZoneDescription wrapper. It is the element type of COcrZonalSettings.Zones. It can be
 * created empty, from a type and a CIDRSRect, or from a type and a polygon, each form calling the
 * matching Create overload. Type and Zone are read-write properties forwarded to the wrapper, and
 * the usual guarded Dispose and finalizer release the native object once.
 */
using System;

namespace IDRSNET
{
    public class COcrZoneDescription : CIDRSObj, IDisposable
    {
        private WGOcrZoneDescription m_wgInstance;

        private bool m_disposedValue;


        internal COcrZoneDescription(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGOcrZoneDescription(ptr, isFromCreate);
        }


        public COcrZoneDescription()
        {
            try
            {

                m_wgInstance = new WGOcrZoneDescription();
                m_wgInstance.Create();

            }
            finally
            {
                GC.KeepAlive(this);
            }
        }


        /// <summary>
        /// Rectangle form: the area is given as a CIDRSRect, while the Zone property is typed as
        /// CPolygon.
        /// </summary>
        public COcrZoneDescription(ZoneType evZoneType, CIDRSRect rcZone)
        {
            try
            {

                m_wgInstance = new WGOcrZoneDescription();
                m_wgInstance.Create(evZoneType, rcZone);

            }
            finally
            {
                GC.KeepAlive(evZoneType);
                GC.KeepAlive(rcZone);
                GC.KeepAlive(this);
            }
        }


        /// <summary>
        /// Polygon form: argPolygon and evZoneType go to Create together, and argPolygon stays
        /// reachable until Create returns.
        /// </summary>
        public COcrZoneDescription(ZoneType evZoneType, CPolygon argPolygon)
        {
            try
            {

                m_wgInstance = new WGOcrZoneDescription();
                m_wgInstance.Create(evZoneType, argPolygon);

            }
            finally
            {
                GC.KeepAlive(evZoneType);
                GC.KeepAlive(argPolygon);
                GC.KeepAlive(this);
            }
        }


        ~COcrZoneDescription()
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
            m_wgInstance.SetPointer(ptr);
        }


        /// <summary>
        /// Type of the zone.
        /// </summary>
        public ZoneType Type
        {
            get
            {
                try
                {
                    // m_wgInstance.GetType() here yields a ZoneType, so it is the wrapper's own
                    // method and not object.GetType.
                    return (m_wgInstance.GetType());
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
                    m_wgInstance.SetType(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// Zone chosen polygon.
        /// </summary>
        public CPolygon Zone
        {
            // The getter returns the wrapper's polygon, and the setter hands a new CPolygon to the
            // wrapper in one call.
            get
            {
                try
                {
                    return (m_wgInstance.GetZone());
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
                    m_wgInstance.SetZone(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
