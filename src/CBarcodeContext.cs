/*
 * Holds the settings for one barcode detection run: which barcode types and encodings to look for,
 * symbol length and pixel height limits, and whether to stop at the first hit. A WGBarcodeContext
 * owns the native pointer and performs every native call; this class forwards to it, keeps itself
 * reachable during each call, and releases the native object once through Dispose or its
 * finalizer. Unlike the barcode and attachment classes it does not derive from CIDRSObj, so its
 * pointer accessors are declared virtual here rather than overriding a base member.
 */
using System;
using System.Collections.Generic;

namespace IDRSNET
{
    /// <summary>
    /// <para/> This class represents a barcode detection context.
    /// </summary>
    public class CBarcodeContext : IDisposable
    {
        #region Constructor

        /// <summary>
        /// Wraps an existing native context without calling Create; isFromCreate, false by default,
        /// is passed to the wrapper unchanged.
        /// </summary>
        internal CBarcodeContext(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGBarcodeContext(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor: <see cref="IDRSNET.CBarcodeContext.CBarcodeContext()"/>
        /// </summary>
        public CBarcodeContext()
        {
            try
            {
                m_wgInstance = new WGBarcodeContext();
                // No barcode types are passed; the set to search for can be given afterwards
                // through BarcodeTypes.
                m_wgInstance.Create();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Constructor: <see cref="IDRSNET.CBarcodeContext.CBarcodeContext(BarcodeType)"/>
        /// </summary>
        public CBarcodeContext(BarcodeType evBarcodeType)
        {
            try
            {
                m_wgInstance = new WGBarcodeContext();
                // Convenience form for a single barcode type.
                m_wgInstance.Create(evBarcodeType);
            }
            finally
            {
                GC.KeepAlive(evBarcodeType);                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Constructor: <see cref="IDRSNET.CBarcodeContext.CBarcodeContext(CIDRSObjArray{BarcodeType})"/>
        /// </summary>
        public CBarcodeContext(CIDRSObjArray<BarcodeType> xBarcodeTypes)
        {
            try
            {
                m_wgInstance = new WGBarcodeContext();
                // Takes a whole array of types; the array object is kept reachable until Create
                // returns.
                m_wgInstance.Create(xBarcodeTypes);
            }
            finally
            {
                GC.KeepAlive(xBarcodeTypes);                GC.KeepAlive(this);
            }
        }


        #endregion

        #region Destructor

        ~CBarcodeContext()
        {
            // Destroy runs at most once across the finalizer and Dispose; afterwards m_wgInstance
            // is null and any further member call throws NullReferenceException.
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Destructs a barcode context object.
        /// </summary>
        public virtual void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            // Removes the object from finalization even on a repeated call, since Destroy has then
            // already run.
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
        /// <para/>GetRecommendedBarcodeTypes :<see cref="IDRSNET.CBarcodeContext.GetRecommendedBarcodeTypes()"/>
        /// </summary>
        public static CIDRSObjArray<BarcodeType> GetRecommendedBarcodeTypes()
        {
            // Static and independent of any context instance, so no KeepAlive is needed here; the
            // result has the same type BarcodeTypes accepts and can be assigned to a context.
            return WGBarcodeContext.GetRecommendedBarcodeTypes();
        }
        #endregion

        #region Internal Member Variables
        private WGBarcodeContext m_wgInstance;
        private bool m_disposedValue;
        #endregion

        #region BarcodeContextMembers
        /// <summary>
        /// BarcodeEncoding Array
        /// <para/>Information: <see cref="IDRSNET.CBarcodeContext.GetDetectedEncodings"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeContext.SetDetectedEncodings"/>
        /// </summary>
        public CIDRSObjArray<BarcodeEncoding> DetectedEncodings
        {
            get
            {
                // Every accessor below forwards to m_wgInstance and calls KeepAlive on this object
                // in finally, so the native context cannot be finalized while its native call is
                // still running.
                try
                {
                    return m_wgInstance.GetDetectedEncodings();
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
                    // Hands the whole array to the wrapper in one call; to change the encodings,
                    // build the array and assign it again.
                    m_wgInstance.SetDetectedEncodings(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        ///  Processing should be stopped if a barcode has already been found.
        /// <para/>Information: <see cref="IDRSNET.CBarcodeContext.GetStopOnFirstResult"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeContext.SetStopOnFirstResult"/>
        /// </summary>
        public bool StopOnFirstResult
        {
            get
            {
                try
                {
                    return m_wgInstance.GetStopOnFirstResult();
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
                    // Stored on the native context only; this class keeps no copy, so a read
                    // always goes back to native code.
                    m_wgInstance.SetStopOnFirstResult(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Maximum symbols length
        /// <para/>Information: <see cref="IDRSNET.CBarcodeContext.GetMaximumSymbolsLength"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeContext.SetMaximumSymbolsLength"/>
        /// </summary>
        public uint MaximumSymbolsLength
        {
            get
            {
                try
                {
                    return m_wgInstance.GetMaximumSymbolsLength();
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
                    // Maximum and minimum symbol lengths are set independently; this class does
                    // not check that the minimum is at most the maximum.
                    m_wgInstance.SetMaximumSymbolsLength(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Barcode Type List
        /// <para/>Information: <see cref="IDRSNET.CBarcodeContext.GetBarcodeTypes"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeContext.SetBarcodeTypes"/>
        /// </summary>
        public CIDRSObjArray<BarcodeType> BarcodeTypes
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBarcodeTypes();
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
                    // Replaces the type list in one call; the getter asks the wrapper again, so
                    // read it back to see what the native context holds.
                    m_wgInstance.SetBarcodeTypes(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Minimum symbols length
        /// <para/>Information: <see cref="IDRSNET.CBarcodeContext.GetMinimumSymbolsLength"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeContext.SetMinimumSymbolsLength"/>
        /// </summary>
        public uint MinimumSymbolsLength
        {
            get
            {
                try
                {
                    return m_wgInstance.GetMinimumSymbolsLength();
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
                    m_wgInstance.SetMinimumSymbolsLength(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Minimum pixels height
        /// <para/>Information: <see cref="IDRSNET.CBarcodeContext.GetMinimumPixelsHeight"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeContext.SetMinimumPixelsHeight"/>
        /// </summary>
        public uint MinimumPixelsHeight
        {
            get
            {
                try
                {
                    return m_wgInstance.GetMinimumPixelsHeight();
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
                    // As with symbol lengths, the pixel height limits are separate calls and no
                    // ordering between minimum and maximum is enforced here.
                    m_wgInstance.SetMinimumPixelsHeight(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Maximum pixels height
        /// <para/>Information: <see cref="IDRSNET.CBarcodeContext.GetMaximumPixelsHeight"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeContext.SetMaximumPixelsHeight"/>
        /// </summary>
        public uint MaximumPixelsHeight
        {
            get
            {
                try
                {
                    return m_wgInstance.GetMaximumPixelsHeight();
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
                    // Like the other setters, the value goes straight to the wrapper with no range
                    // check in this class.
                    m_wgInstance.SetMaximumPixelsHeight(value);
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
