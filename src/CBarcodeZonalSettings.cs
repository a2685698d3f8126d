/*
 * Exposes a set of polygon zones and a CBarcodeContext as a CIDRSObj backed by a
 * WGBarcodeZonalSettings wrapper. The public constructor creates the native object, while the
 * internal constructor adopts an existing pointer. Both properties forward each get and set to the
 * wrapper. Destroy runs at most once, from Dispose or the finalizer, guarded by m_disposedValue.
 */
using System;
using System.Runtime.CompilerServices;


namespace IDRSNET
{
    public class CBarcodeZonalSettings : CIDRSObj, IDisposable
    {
        #region Private variables

        private WGBarcodeZonalSettings m_wgInstance;

        #endregion
        #region Private constructors

        /// <summary>
        /// Only the wrapper receives ptr and the caller's isFromCreate; the implicit base
        /// constructor gets neither.
        /// </summary>
        internal CBarcodeZonalSettings(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGBarcodeZonalSettings(ptr, isFromCreate);
        }

        #endregion
        #region default Constructor

        public CBarcodeZonalSettings()
        {
            try
            {
                m_wgInstance = new WGBarcodeZonalSettings();
                m_wgInstance.Create();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }
        #endregion
        #region default Destructor

        ~CBarcodeZonalSettings()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }
        #endregion
        #region public functions

        /// <summary>
        /// Once disposed, m_wgInstance is null, so reading Zones or Context afterwards throws
        /// NullReferenceException.
        /// </summary>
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

        /// <summary>
        /// Forwards only to the wrapper; the base class's SetPointer is not called.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }
        #endregion
        #region Public properties

        /// <summary>
        /// Each get and each set is a separate wrapper call, and this object is kept reachable
        /// until that call returns.
        /// </summary>
        public CIDRSObjArray<CPolygon> Zones
        {
            get
            {
                try
                {
                    return m_wgInstance.GetZones();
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

        public CBarcodeContext Context
        {
            get
            {
                try
                {
                    return m_wgInstance.GetContext();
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
        #endregion
        #region IDisposable Support
        private bool m_disposedValue = false;
        #endregion
    }
}
