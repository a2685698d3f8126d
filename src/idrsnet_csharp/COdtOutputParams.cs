/*
 * Wraps an ODT output parameter set kept in a WGOdtOutputParams instance, on top of the
 * COutputParams base that also holds the raw pointer. The public constructor builds a new native
 * set from a page layout and hands the returned pointer to the base. The internal constructors
 * either adopt an existing pointer or leave the pointer to be supplied later through SetPointer.
 * Every property forwards to the wrapper inside try/finally with GC.KeepAlive(this), and Dispose
 * or the finalizer destroys the wrapper once, after which the wrapper field is null.
 */
using System;

namespace IDRSNET
{
    
    /// <summary>
    /// Structure keeping all the parameters for ODT output
    /// </summary>
    public class COdtOutputParams : COutputParams, IDisposable
    {
        #region Private members

        // WGOdtOutputParams instance

        private WGOdtOutputParams m_wgInstance;

        /// <summary>
        /// Set by whichever of Dispose and the finalizer runs first, so the wrapper's Destroy is
        /// called at most once.
        /// </summary>
        private bool m_disposedValue;

        #endregion       

        
        /// <summary>
        /// Adopts an existing pointer: the base stores it through its constructor and the wrapper
        /// gets it too, with isFromCreate passed through unchanged.
        /// </summary>
        internal COdtOutputParams(IntPtr ptr, bool isFromCreate = false):base(ptr)
        {
            m_wgInstance = new WGOdtOutputParams(ptr, isFromCreate);
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public COdtOutputParams(PageLayout evPageLayout)
        {
            try
            {
                m_wgInstance = new WGOdtOutputParams();
                IntPtr ptr = m_wgInstance.Create(evPageLayout);
                // Calls the base version directly, so only the base copy is set here; the override
                // below would also hand the pointer back to the wrapper.
                base.SetPointer(ptr);
            }
            finally
            {
                GC.KeepAlive(evPageLayout);
                // Keeps this object reachable until Create has returned, so the finalizer cannot
                // destroy the wrapper while construction is still running.
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Leaves both the wrapper and the base without a pointer until SetPointer is called.
        /// </summary>
        internal COdtOutputParams():base()
        {
            m_wgInstance = new WGOdtOutputParams();
            
        }
        /// <summary>
        /// Destructor
        /// </summary>
        ~COdtOutputParams()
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
            // Once the wrapper is released the finalizer is no longer needed; a second Dispose
            // call skips Destroy and only repeats this call.
            GC.SuppressFinalize(this);
        }

        internal override IntPtr GetPointer() 
        {
            return m_wgInstance.GetPointer();
        }
        
        internal override void SetPointer(IntPtr ptr) 
        { 
            m_wgInstance.SetPointer(ptr);
            // Both copies are updated because GetPointer answers from the wrapper, so the wrapper
            // and the base must name the same native object.
            base.SetPointer(ptr);
        }

        #region Public functions

        /// <summary>
        /// Get description of page layout
        /// </summary>
        /// <returns>
        /// Returns the page layout used for the ODT output.
        /// </returns>
        public PageLayout PageLayout
        {
            get
            {
                try
                {
                    // This class has no setter for the layout; the value is read from the wrapper,
                    // which received it from Create when the public constructor was used.
                    return m_wgInstance.GetPageLayout();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        public CPageSizeOptions PageSizeOptions
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPageSizeOptions();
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
                    m_wgInstance.SetPageSizeOptions(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        public CJpegCompressionOptions JpegCompressionOptions
        {
            get
            {
                try
                {
                    return m_wgInstance.GetJpegCompressionOptions();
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
                    m_wgInstance.SetJpegCompressionOptions(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        #endregion Public functions
    }
}
