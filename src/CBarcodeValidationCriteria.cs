/*
 * Describes a validation rule for one barcode type as a CIDRSObj backed by a
 * WGBarcodeValidationCriteria wrapper. The public constructor creates the native object from a
 * BarcodeType and an enabled flag that defaults to true. After that the type can only be read,
 * while Enabled and MinimumConfidence can be both read and written. GetPointer and SetPointer go
 * straight to the wrapper without involving the base class, and Dispose and the finalizer call
 * Destroy at most once.
 */
using System;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    public class CBarcodeValidationCriteria : CIDRSObj, IDisposable
    {
        #region Private variables

        private WGBarcodeValidationCriteria m_wgInstance;

        #endregion
        #region Private constructors

        /// <summary>
        /// Only the wrapper receives ptr and the caller's isFromCreate; the implicit base
        /// constructor takes no pointer.
        /// </summary>
        internal CBarcodeValidationCriteria(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGBarcodeValidationCriteria(ptr, isFromCreate);
        }

        #endregion
        #region Constructor

        public CBarcodeValidationCriteria(BarcodeType evBarcodeType, bool bEnabled = true)
        {
            try
            {
                m_wgInstance = new WGBarcodeValidationCriteria();
                // The value returned by Create is discarded here; GetPointer later reads the
                // pointer back from the wrapper.
                m_wgInstance.Create(evBarcodeType, bEnabled);
            }
            finally
            {
                GC.KeepAlive(evBarcodeType);
                GC.KeepAlive(bEnabled);
                GC.KeepAlive(this);
            }
        }
        #endregion
        #region Private constructor

        /// <summary>
        /// Create is not called here, so SetPointer is the shown way to give this wrapper a
        /// pointer.
        /// </summary>
        internal CBarcodeValidationCriteria()
        {
            m_wgInstance = new WGBarcodeValidationCriteria();
        }
        #endregion
        #region default Destructor

        ~CBarcodeValidationCriteria()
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
        /// This Dispose is virtual rather than an override, and it destroys the wrapper at most
        /// once. Calling it again only repeats SuppressFinalize.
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

        public bool Enabled
        {
            get
            {
                try
                {
                    return m_wgInstance.GetEnabled();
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
                    m_wgInstance.SetEnabled(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Because the type is uint, negative confidences cannot be passed. No upper bound is
        /// checked in this class.
        /// </summary>
        public uint MinimumConfidence
        {
            get
            {
                try
                {
                    return m_wgInstance.GetMinimumConfidence();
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
                    m_wgInstance.SetMinimumConfidence(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// This property is get-only. The public constructor is the only shown place where a type
        /// is supplied, and it cannot be changed afterwards through this class.
        /// </summary>
        public BarcodeType BarcodeType
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBarcodeType();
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
