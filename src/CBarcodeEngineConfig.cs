/*
 * Holds the configuration for one barcode engine: whether it is enabled, its workdepth range,
 * timeout, specific options, validation criteria and the preprocess and postprocess steps. A
 * WGBarcodeEngineConfig owns the native pointer and makes every native call; this class forwards
 * to it and keeps itself reachable during each call. It is built for a given IBarcodeEngine or
 * wraps an existing native configuration through the internal pointer constructor, and is released
 * once by Dispose or the finalizer.
 */
using System;
namespace IDRSNET
{
    /// <summary>
    /// <para/>This class represents a barcode engine configuration.
    /// </summary>
    public class CBarcodeEngineConfig : CIDRSObj, IDisposable
    {
        #region Constructor

        /// <summary>
        /// Wraps a native configuration that already exists; no Create runs and isFromCreate, false
        /// by default, is passed on unchanged.
        /// </summary>
        internal CBarcodeEngineConfig(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGBarcodeEngineConfig(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor: <see cref="IDRSNET.CBarcodeEngineConfig.CBarcodeEngineConfig(IBarcodeEngine)"/>
        /// </summary>
        public CBarcodeEngineConfig(IBarcodeEngine pBarcodeEngine)
        {
            try
            {
                m_wgInstance = new WGBarcodeEngineConfig();
                m_wgInstance.Create(pBarcodeEngine);
            }
            finally
            {
                // The engine argument is kept reachable until Create returns, so it is not
                // collected while the native configuration is being made for it.
                GC.KeepAlive(pBarcodeEngine);                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Calls no Create, so no native configuration exists until a pointer is given through
        /// SetPointer.
        /// </summary>
        internal CBarcodeEngineConfig() { m_wgInstance = new WGBarcodeEngineConfig(); }
        #endregion

        #region Destructor

        ~CBarcodeEngineConfig()
        {
            // Destroy runs at most once across Dispose and the finalizer; after that m_wgInstance
            // is null and every property throws NullReferenceException.
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Destructs a barcode engine configuration object.
        /// </summary>
        public virtual void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            // Removes this object from finalization even on a repeated Dispose, since Destroy has
            // already run.
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Relevant for Gluing
        /// <exclude />
        /// <hide />
        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        /// <exclude />
        /// <hide />
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }
        #endregion


        #region Internal Member Variables
        private WGBarcodeEngineConfig m_wgInstance;
        private bool m_disposedValue;
        #endregion

        #region CBarcodeEngineConfigMembers
        /// <summary>
        /// Workdepth range maximum.
        /// <para/>Information: <see cref="IDRSNET.CBarcodeEngineConfig.GetWorkdepthRangeMaximum"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeEngineConfig.SetWorkdepthRangeMaximum"/>
        /// </summary>
        public Workdepth WorkdepthRangeMaximum
        {
            get
            {
                // Every accessor below forwards to m_wgInstance and calls KeepAlive in finally,
                // keeping this object, and so its native configuration, alive until the native
                // call returns.
                try
                {
                    return m_wgInstance.GetWorkdepthRangeMaximum();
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
                    // Maximum and minimum workdepth are set by separate calls; this class does not
                    // check that the minimum stays at or below the maximum.
                    m_wgInstance.SetWorkdepthRangeMaximum(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }

        }

        /// <summary>
        /// <c>true</c> if the current barcode engine is enabled, <c>false</c> if is not
        /// <para/>Information: <see cref="IDRSNET.CBarcodeEngineConfig.GetEnabled"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeEngineConfig.SetEnabled"/>
        /// </summary>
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
                    // Only stores the flag through the wrapper; nothing in this class acts on it.
                    m_wgInstance.SetEnabled(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// BarcodeSpecificOptions Array
        /// <para/>Information: <see cref="IDRSNET.CBarcodeEngineConfig.GetSpecificOptions"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeEngineConfig.SetSpecificOptions"/>
        /// </summary>
        public CIDRSObjArray<CBarcodeSpecificOptions> SpecificOptions
        {
            get
            {
                try
                {
                    return m_wgInstance.GetSpecificOptions();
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
                    // Each array setter passes a whole array to the wrapper in one call; this
                    // class keeps no copy, so the getter always reads back from the wrapper.
                    m_wgInstance.SetSpecificOptions(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// BarcodeValidationCriteria Array.
        /// <para/>Information: <see cref="IDRSNET.CBarcodeEngineConfig.GetValidationCriteria"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeEngineConfig.SetValidationCriteria"/>
        /// </summary>
        public CIDRSObjArray<CBarcodeValidationCriteria> ValidationCriteria
        {
            get
            {
                try
                {
                    // Validation criteria are read from the native configuration on each access,
                    // like every other property here.
                    return m_wgInstance.GetValidationCriteria();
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
                    m_wgInstance.SetValidationCriteria(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// IBarcodeEnginePostprocess Array that contains the barcode postprocess operations.
        /// <para/>Information: <see cref="IDRSNET.CBarcodeEngineConfig.GetPostprocessOperations"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeEngineConfig.SetPostprocessOperations"/>
        /// </summary>
        public CIDRSObjArray<IBarcodeEnginePostprocess> PostprocessOperations
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPostprocessOperations();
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
                    // Postprocess operations are held as IBarcodeEnginePostprocess objects; this
                    // class does not run them itself.
                    m_wgInstance.SetPostprocessOperations(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Time, in milliseconds, before a barcode engine processing is canceled.
        /// <para/>Information: <see cref="IDRSNET.CBarcodeEngineConfig.GetTimeout"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeEngineConfig.SetTimeout"/>
        /// </summary>
        public uint Timeout
        {
            get
            {
                try
                {
                    // Reads the timeout from the native configuration on each access.
                    return m_wgInstance.GetTimeout();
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
                    // Timeout is in milliseconds; the value goes to the wrapper unchecked, so zero
                    // or very large values are not rejected in this class.
                    m_wgInstance.SetTimeout(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Barcode Engine object provided to the Barcode Reader.
        /// <para/>Information: <see cref="IDRSNET.CBarcodeEngineConfig.GetBarcodeEngine"/>
        /// </summary>
        public IBarcodeEngine BarcodeEngine
        {
            // Read-only here: this class offers no way to change the engine once the configuration
            // exists.
            get
            {
                try
                {
                    return m_wgInstance.GetBarcodeEngine();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// IBarcodeEnginePreprocess Array that contains the barcode preprocess operations.
        /// <para/>Information: <see cref="IDRSNET.CBarcodeEngineConfig.GetPreprocessOperations"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeEngineConfig.SetPreprocessOperations"/>
        /// </summary>
        public CIDRSObjArray<IBarcodeEnginePreprocess> PreprocessOperations
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPreprocessOperations();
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
                    // Preprocess operations, for example a CBarcodeEnginePreprocessDitherRemoval,
                    // are set as a whole array like the other list properties.
                    m_wgInstance.SetPreprocessOperations(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Workdepth range minimum.
        /// <para/>Information: <see cref="IDRSNET.CBarcodeEngineConfig.GetWorkdepthRangeMinimum"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeEngineConfig.SetWorkdepthRangeMinimum"/>
        /// </summary>
        public Workdepth WorkdepthRangeMinimum
        {
            get
            {
                try
                {
                    return m_wgInstance.GetWorkdepthRangeMinimum();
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
                    // The minimum is forwarded without comparing it to WorkdepthRangeMaximum.
                    m_wgInstance.SetWorkdepthRangeMinimum(value);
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
