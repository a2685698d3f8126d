/*
 * Holds barcode page parameters as a CBarcodeParams whose base pointer and WGBarcodePageParams
 * wrapper refer to the same handle. Each public constructor calls Create on a new wrapper, with or
 * without a CBarcodeContext, and hands the returned pointer to the base class. The internal
 * constructor instead gives an existing pointer to both. SetPointer keeps the two in step, while
 * GetPointer reads only the wrapper, and the Context property forwards to the wrapper.
 */
using System;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    public class CBarcodePageParams : CBarcodeParams, IDisposable
    {
        #region Private variables

        private WGBarcodePageParams m_wgInstance;

        #endregion
        #region Private constructors

        /// <summary>
        /// The base always receives isFromCreate as false, whatever the caller passes; only the
        /// wrapper sees the caller's flag.
        /// </summary>
        internal CBarcodePageParams(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGBarcodePageParams(ptr, isFromCreate);
        }

        #endregion
        #region default Constructor

        public CBarcodePageParams()
        {
            try
            {
                m_wgInstance = new WGBarcodePageParams();
                IntPtr wgPtr = m_wgInstance.Create();
                // base.SetPointer is called rather than the override, so the wrapper's SetPointer
                // is not invoked here.
                base.SetPointer(wgPtr);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }
        #endregion
        #region Constructor

        public CBarcodePageParams(CBarcodeContext argBarcodeContext)
        {
            try
            {
                m_wgInstance = new WGBarcodePageParams();
                // The context is handed to Create and kept reachable until Create and the base
                // assignment have finished.
                IntPtr wgPtr = m_wgInstance.Create(argBarcodeContext);
                base.SetPointer(wgPtr);
            }
            finally
            {
                GC.KeepAlive(argBarcodeContext);
                GC.KeepAlive(this);
            }
        }
        #endregion
        #region default Destructor

        ~CBarcodePageParams()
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
        /// Destroys this class's wrapper once, guarded by its own m_disposedValue, and does not
        /// call base.Dispose.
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

        /// <summary>
        /// Updates the wrapper first and then the base, so both hold ptr afterwards and GetPointer
        /// agrees with the base.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }
        #endregion
        #region Public properties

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
