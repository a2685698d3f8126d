/*
 * One set of zonal OCR settings: a list of zone descriptions plus a COcrContext, stored in a
 * native object through a WGOcrZonalSettings wrapper. It derives from CIDRSObj and is the element
 * type of COcrZonalParams.ZonalSettings. The public constructor creates the native object, the
 * internal one attaches to an existing pointer, and Dispose and the finalizer release it once.
 */
using System;

namespace IDRSNET
{
    public class COcrZonalSettings : CIDRSObj, IDisposable
    {
        private WGOcrZonalSettings m_wgInstance;

        private bool m_disposedValue;


        /// <summary>
        /// The pointer is not passed to a base constructor, and GetPointer and SetPointer are
        /// overrides that use only the wrapper.
        /// </summary>
        internal COcrZonalSettings(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGOcrZonalSettings(ptr, isFromCreate);
        }


        public COcrZonalSettings()
        {
            try
            {

                m_wgInstance = new WGOcrZonalSettings();
                m_wgInstance.Create();

            }
            finally
            {
                GC.KeepAlive(this);
            }
        }


        ~COcrZonalSettings()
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
        /// Zones is read and replaced as a whole CIDRSObjArray of COcrZoneDescription, and each
        /// access is a fresh wrapper call.
        /// </summary>
        public CIDRSObjArray<COcrZoneDescription> Zones
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetZones());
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
                    m_wgInstance.SetZones(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// The context is stored on the wrapper, and this class keeps no reference to the assigned
        /// COcrContext.
        /// </summary>
        public COcrContext Context
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetContext());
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
                    m_wgInstance.SetContext(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
