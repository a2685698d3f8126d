/*
 * Zonal OCR parameters built on COcrParams, holding a list of COcrZonalSettings through a
 * WGOcrZonalParams wrapper. The constructor creates the native object and hands its pointer to the
 * base. After that, the SetPointer override keeps wrapper and base in step. ZonalSettings is the
 * only property, read and written as a whole CIDRSObjArray.
 */
using System;

namespace IDRSNET
{
    public class COcrZonalParams : COcrParams, IDisposable
    {
        private WGOcrZonalParams m_wgInstance;

        private bool m_disposedValue;


        /// <summary>
        /// There is no internal parameterless constructor, so an instance is either created new or
        /// attached to an existing pointer here.
        /// </summary>
        internal COcrZonalParams(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGOcrZonalParams(ptr, isFromCreate);
        }


        public COcrZonalParams()
        {
            try
            {

                m_wgInstance = new WGOcrZonalParams();
                IntPtr pVal = m_wgInstance.Create();
                base.SetPointer(pVal);

            }
            finally
            {
                GC.KeepAlive(this);
            }
        }


        ~COcrZonalParams()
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


        /// <summary>
        /// Assigning replaces the whole settings list on the wrapper in one call, and this class
        /// offers no per-item add.
        /// </summary>
        public CIDRSObjArray<COcrZonalSettings> ZonalSettings
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetZonalSettings());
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
                    m_wgInstance.SetZonalSettings(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
