using System;


namespace IDRSNET
{

    /// <summary>
    /// This class is handling the needs of a document page
    /// 
    /// Page could be created based on CIDRS object or CImage
    /// 
    /// </summary>
    public class CPage : CIDRSObj, IDisposable
    {
        #region Private members

        // WGPage instance

        private WGPage m_wgInstance;

        private bool m_disposedValue;

        #endregion

        internal CPage(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGPage(ptr, isFromCreate);

        }

        /// <summary>
        /// Constructor creating page from CIDRS
        /// </summary>
        /// <param name="argIDRS">CIDRS class keeping the object and license needed</param>
        public CPage(CIDRS argIDRS)
        {
            try
            {
                m_wgInstance = new WGPage();
                m_wgInstance.Create(argIDRS);
            }
            finally
            {
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Constructor which is creating page based on CImage
        /// </summary>
        /// <param name="argImage"></param>
        public CPage(CImage argImage)
        {
            try
            {
                m_wgInstance = new WGPage();
                m_wgInstance.Create(argImage);
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(this);
            }
        }


        /// <summary>
        /// Empty constructor does no create any IntPtr object
        /// </summary>
        internal CPage()
        {
            m_wgInstance = new WGPage();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CPage()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }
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
        internal override void SetPointer(IntPtr ptr) { m_wgInstance.SetPointer(ptr); }

        #region Public functions

        /// <summary>
        /// Get reference to working image
        /// </summary>
        /// <returns>This functions returns reference to CImage object which is working image</returns>
        public CImage WorkImage
        {
            get
            {
                try
                {
                    return m_wgInstance.GetWorkImage();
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
                    m_wgInstance.SetWorkImage(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// A function which returns the values of a page width
        /// in pixels during page ccreation
        /// </summary>
        /// <returns>Width of the page</returns>
        public uint Width
        {
            get
            {
                try
                {
                    return m_wgInstance.GetWidth();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// Get an image representing the background of a page
        /// </summary>
        /// <returns>Background image of the page</returns>
        public CImage BackgroundImage
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBackgroundImage();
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
                    m_wgInstance.SetBackgroundImage(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        ///  Get an image from source page used for creating processed page above
        /// </summary>
        /// <returns>Source image of the page</returns>
        public CImage SourceImage
        {
            get
            {
                try
                {
                    return m_wgInstance.GetSourceImage();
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
                    m_wgInstance.SetSourceImage(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// A function which returns the values of a page height
        /// in pixels during page ccreation
        /// </summary>
        /// <returns>Height of the page</returns>
        public uint Height
        {
            get
            {
                try
                {
                    return m_wgInstance.GetHeight();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// A function which returns the values of a page resolution
        /// </summary>
        /// <returns>Resolution of the page</returns>
        public uint Resolution
        {
            get
            {
                try
                {
                    return m_wgInstance.GetResolution();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Get the content of the Page after applying various processing options
        /// </summary>
        /// <returns>Structure holding all the content of the page</returns>
        public CPageContent PageContent
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPageContent();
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
                    m_wgInstance.SetPageContent(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        #endregion;
    }
}
