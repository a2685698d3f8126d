/*
 * Runs barcode detection on an image or a page using a barcode parameter set and an optional
 * progress callback. A WGBarcodeDetection holds the native detector pointer and makes all native
 * calls; each public member forwards to it and keeps this object and its arguments reachable until
 * the call returns. The detector is built from a CIDRS instance, with or without a CBarcodeParams,
 * and is released once by Dispose or the finalizer.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// <para/>This class implements barcode detection.
    /// </summary>
    public class CBarcodeDetection : IDisposable
    {
        #region Constructor

        /// <summary>
        /// Wraps an existing native detector without Create; isFromCreate, false by default, goes
        /// to the wrapper unchanged.
        /// </summary>
        internal CBarcodeDetection(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGBarcodeDetection(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor: <see cref="IDRSNET.CBarcodeDetection.CBarcodeDetection(CIDRS)"/>
        /// </summary>
        public CBarcodeDetection(CIDRS argIdrs)
        {
            try
            {
                m_wgInstance = new WGBarcodeDetection();
                m_wgInstance.Create(argIdrs);
            }
            finally
            {
                // The CIDRS argument is kept reachable until Create returns, so it cannot be
                // finalized while the native detector is being built from it.
                GC.KeepAlive(argIdrs);                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Constructor: <see cref="IDRSNET.CBarcodeDetection.CBarcodeDetection(CIDRS, CBarcodeParams)"/>
        /// </summary>
        public CBarcodeDetection(CIDRS argIdrs, CBarcodeParams argBarcodeParams)
        {
            try
            {
                m_wgInstance = new WGBarcodeDetection();
                m_wgInstance.Create(argIdrs, argBarcodeParams);
            }
            finally
            {
                GC.KeepAlive(argIdrs);                GC.KeepAlive(argBarcodeParams);                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// No native detector is created here; a pointer can be supplied later through SetPointer.
        /// </summary>
        internal CBarcodeDetection() { m_wgInstance = new WGBarcodeDetection(); }
        #endregion

        #region Destructor

        ~CBarcodeDetection()
        {
            // Shared guard with Dispose so Destroy runs once; afterwards m_wgInstance is null and
            // DetectBarcodes or any property throws NullReferenceException.
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Destructs a barcode detection object.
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
        #endregion

        #region Relevant for Gluing
        /// <exclude />
        /// <hide />
        internal virtual IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        /// <exclude />
        /// <hide />
        internal virtual void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }
        #endregion

        #region Public Member Functions

        /// <summary>
        /// DetectBarcodes : <see cref="IDRSNET.CBarcodeDetection.DetectBarcodes(CImage)"/>
        /// </summary>
        public CIDRSObjArray<CBarcode> DetectBarcodes(CImage argImage)
        {
            try
            {
                // Image overload: the barcodes found are handed back to the caller as an array.
                return m_wgInstance.DetectBarcodes(argImage);
            }
            finally
            {
                // Both the image and this detector stay reachable until native detection finishes,
                // since a finalizer running on either mid-call would call Destroy on an object the
                // native code is still using.
                GC.KeepAlive(argImage);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// DetectBarcodes : <see cref="IDRSNET.CBarcodeDetection.DetectBarcodes(CPage)"/>
        /// </summary>
        public void DetectBarcodes(CPage argPage)
        {
            try
            {
                // Page overload returns nothing; whatever it finds stays with the wrapper and the
                // page, not passed back here.
                m_wgInstance.DetectBarcodes(argPage);
            }
            finally
            {
                GC.KeepAlive(argPage);
                GC.KeepAlive(this);
            }
        }
        #endregion

        #region Internal Member Variables
        private WGBarcodeDetection m_wgInstance;
        private bool m_disposedValue;
        #endregion

        #region CBarcodeDetectionMembers
        /// <summary>
        /// Current CBarcodeParams for detection
        /// <para/>Information: <see cref="IDRSNET.CBarcodeDetection.GetBarcodeParams"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeDetection.SetBarcodeParams"/>
        /// </summary>
        public CBarcodeParams BarcodeParams
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBarcodeParams();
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
                    // Passes the new parameter set to the wrapper; the getter reads the current
                    // one back from it.
                    m_wgInstance.SetBarcodeParams(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Current IProgressPageProcessing implementation
        /// <para/>Information: <see cref="IDRSNET.CBarcodeDetection.GetProgressCallback"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeDetection.SetProgressCallback"/>
        /// </summary>
        public IProgressPageProcessing ProgressCallback
        {
            get
            {
                try
                {
                    return m_wgInstance.GetProgressCallback();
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
                    // The callback object is handed to the wrapper as given; null is not checked
                    // in this class.
                    m_wgInstance.SetProgressCallback(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        #endregion
    }
}
