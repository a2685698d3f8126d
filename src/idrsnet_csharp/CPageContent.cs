/*
 * Holds a page's content model, including its pixel size and resolution, margins, main language,
 * style, metadata, graphic shapes and sections, all stored through a WGPageContent instance. It
 * derives from CPageCustomData, so the native pointer is given to both the wrapper and the base.
 * The public constructors create either a default content or one sized from width, height and
 * resolution, and the internal constructor adopts an existing pointer. QueryPageZones and Clear
 * are the two methods; every other member is a property that forwards to the wrapper and then
 * calls GC.KeepAlive(this). Dispose or the finalizer destroys the wrapper once.
 */
using System;

namespace IDRSNET {

    /// <summary>
    /// Class representing entire page content consisting of representation of the page in the defined resolution 
    /// that was used to load page for analysis, and a structure of blocks, corresponding zones to the structure content.
    /// </summary>
    public class CPageContent : CPageCustomData, IDisposable
    {
                
        #region Private members

        // WGPageContent instance

        private WGPageContent m_wgInstance;

        /// <summary>
        /// Guards Destroy so that Dispose and the finalizer together release the wrapper only once.
        /// </summary>
        private bool m_disposedValue;
        #endregion

        /// <summary>
        /// Adopts an existing pointer for both the base and the wrapper; isFromCreate reaches only
        /// the wrapper.
        /// </summary>
        internal CPageContent(IntPtr ptr, bool isFromCreate = false) : base (ptr)
        {
            m_wgInstance = new WGPageContent(ptr, isFromCreate);
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public CPageContent()
        {
            try
            {
                m_wgInstance = new WGPageContent();
                IntPtr ptr = m_wgInstance.Create();
                // The base gets the pointer directly; the SetPointer override would also call the
                // wrapper again with it.
                base.SetPointer(ptr);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Constructor taking dimensions
        /// </summary>
        /// <param name="iPageWidth"></param>
        /// <param name="iPageHeight"></param>
        /// <param name="iPageResolution"></param>
        public CPageContent(int iPageWidth, int iPageHeight, int iPageResolution)
        {
            try
            {
                m_wgInstance = new WGPageContent();
                // The three values go to Create in the order width, height, resolution; the
                // matching properties below read and write through the same wrapper.
                IntPtr ptr = m_wgInstance.Create(iPageWidth, iPageHeight, iPageResolution);
                base.SetPointer(ptr);
            }
            finally
            {
                GC.KeepAlive(iPageWidth);
                GC.KeepAlive(iPageHeight);
                GC.KeepAlive(iPageResolution);
                // This object is kept alive until Create and the base SetPointer have both
                // finished, so the finalizer cannot destroy the wrapper during construction.
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CPageContent()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }
        /// <summary>
        /// After the first call the wrapper field is null, so every later property or method call
        /// on this object throws NullReferenceException.
        /// </summary>
        public override void  Dispose()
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
            // Updates the base too, since GetPointer answers from the wrapper and both must name
            // the same native object.
            base.SetPointer(ptr);
        }

        #region Public functions

        /// <summary>
        /// Query all zones of the page
        /// </summary>
        /// <returns></returns>
        public CIDRSObjArray<CPageZone> QueryPageZones()
        {
            try
            {
                // Returns the array built by the wrapper; this class keeps no reference to it.
                return m_wgInstance.QueryPageZones();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Clear page structure
        /// </summary>
        public void Clear()
        {
            try
            {
                // Only the wrapper's Clear runs; the wrapper field and the disposed flag are left
                // as they were.
                m_wgInstance.Clear();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Get the detected page margins
        /// </summary>
        /// <returns></returns>
        public CMarginInfo PageMargins
        {
            get
            {
                try
                {
                    // Margins come back as a CMarginInfo from the wrapper; the getter adds nothing
                    // beyond keeping this object alive.
                    return m_wgInstance.GetPageMargins();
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
                    m_wgInstance.SetPageMargins(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// A function which returns the page height
        /// </summary>
        /// <returns></returns>
        public int PageHeight
        {
            get
            {
                try
                {
                    // PageHeight, PageWidth and PageResolution are signed int here, while CPage
                    // exposes its size as uint, so values moved between the two need a cast.
                    return m_wgInstance.GetPageHeight();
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
                    // The new height goes straight to the wrapper; this class does no range check,
                    // so zero or negative values are not rejected here.
                    m_wgInstance.SetPageHeight(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Get main detected page language
        /// </summary>
        /// <returns></returns>
        public Language PageMainLanguage
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPageMainLanguage();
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
                    m_wgInstance.SetPageMainLanguage(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// A function which returns the basic style information in use for the page
        /// </summary>
        /// <returns></returns>
        public CPageStyle PageStyle
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPageStyle();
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
                    m_wgInstance.SetPageStyle(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// A function which returns the page width
        /// </summary>
        /// <returns></returns>
        public int PageWidth
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPageWidth();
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
                    m_wgInstance.SetPageWidth(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Get all graphical shapes detected in the document
        /// </summary>
        /// <returns></returns>
        public CIDRSObjArray<CPageGraphicShape> GraphicShapes
        {
            get
            {
                try
                {
                    return m_wgInstance.GetGraphicShapes();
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
                    // The shape array is stored separately from sections and zones; setting it
                    // here does not touch the other arrays in this class.
                    m_wgInstance.SetGraphicShapes(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Get page metadata class with information about document related data
        /// </summary>
        /// <returns></returns>
        public CPageMetadata Metadata
        {
            get
            {
                try
                {
                    return m_wgInstance.GetMetadata();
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
                    // Metadata is replaced as a whole object; this class offers no per-field
                    // update.
                    m_wgInstance.SetMetadata(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Get list of sections, representing divisions of columns (layouts) on a page
        /// </summary>
        /// <returns></returns>
        public CIDRSObjArray<CPageSection> Sections
        {
            get
            {
                try
                {
                    return m_wgInstance.GetSections();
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
                    // Sections are set as a whole array; this class has no per-section add or
                    // remove.
                    m_wgInstance.SetSections(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// A function returning page resolution
        /// </summary>
        /// <returns></returns>
        public int PageResolution
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPageResolution();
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
                    // Setting the resolution does not change PageWidth or PageHeight here, since
                    // this class holds no copies of them; the caller must keep the three
                    // consistent.
                    m_wgInstance.SetPageResolution(value);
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
