/*
 * Holds zonal barcode parameters as a CBarcodeParams that shares one handle between its base class
 * and a WGBarcodeZonalParams wrapper. The public constructor creates the native object and gives
 * its pointer to the base. The internal constructor adopts a pointer for both, and SetPointer
 * keeps them in step. ZonalSettings reads and replaces the array of CBarcodeZonalSettings through
 * the wrapper.
 */
using System;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    public class CBarcodeZonalParams : CBarcodeParams, IDisposable
    {
        #region Private variables

        private WGBarcodeZonalParams m_wgInstance;

        #endregion
        #region Private constructors

        /// <summary>
        /// The base receives the pointer with isFromCreate forced to false; the wrapper gets the
        /// caller's value.
        /// </summary>
        internal CBarcodeZonalParams(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGBarcodeZonalParams(ptr, isFromCreate);
        }

        #endregion
        #region default Constructor

        public CBarcodeZonalParams()
        {
            try
            {
                m_wgInstance = new WGBarcodeZonalParams();
                IntPtr wgPtr = m_wgInstance.Create();
                // The base is set directly, bypassing the override, so the wrapper's SetPointer is
                // not called during construction.
                base.SetPointer(wgPtr);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }
        #endregion
        #region default Destructor

        ~CBarcodeZonalParams()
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
        /// Destroys only this class's wrapper, and only once; base.Dispose is not called.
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
        #endregion
        #region Public properties

        /// <summary>
        /// The getter returns whatever array the wrapper produces, and the setter passes the given
        /// array on. No copy is made in this class.
        /// </summary>
        public CIDRSObjArray<CBarcodeZonalSettings> ZonalSettings
        {
            get
            {
                try
                {
                    return m_wgInstance.GetZonalSettings();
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
        #endregion
        #region IDisposable Support
        private bool m_disposedValue = false;
        #endregion
    }
}
