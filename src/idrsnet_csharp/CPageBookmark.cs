/*
 * Wraps a bookmark whose title, zoom factor, display mode, destination rectangle and destination
 * page are stored through a WGPageBookmark instance. Its child bookmarks are an array of the same
 * type, so bookmarks can form a tree. It derives from CPageCustomData, which also holds the native
 * pointer. The public constructor creates the bookmark from a title and passes the returned
 * pointer to the base, the internal pointer constructor hands the pointer to both, and SetPointer
 * keeps the two in step. Properties forward to the wrapper and keep this object alive until the
 * call returns, and Dispose or the finalizer destroys the wrapper once.
 */
using System;

namespace IDRSNET
{

    /// <summary>
    /// This class provides interface functions for manipulating entire book-mark structure.
    /// The bookmarks are used to reference part of a page according to their location in a PDF file.
    /// </summary>
    public class CPageBookmark : CPageCustomData, IDisposable
    {
        #region Private members

        // WGPageBookmark instance

        private WGPageBookmark m_wgInstance;

        /// <summary>
        /// Ensures Destroy runs once, whichever of Dispose and the finalizer comes first.
        /// </summary>
        private bool m_disposedValue;

        #endregion

        /// <summary>
        /// Adopts an existing native bookmark; the base gets the pointer through its constructor
        /// and isFromCreate goes only to the wrapper.
        /// </summary>
        internal CPageBookmark(IntPtr ptr, bool isFromCreate = false):base(ptr)
        {
            m_wgInstance = new WGPageBookmark(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strTitle">Bookmark title</param>
        public CPageBookmark(string strTitle)
        {
            try
            {
                m_wgInstance = new WGPageBookmark();
                IntPtr ptr = m_wgInstance.Create(strTitle);
                // Goes to the base directly because the override would also call the wrapper's
                // SetPointer with the pointer that Create just returned.
                base.SetPointer(ptr);
            }
            finally
            {
                GC.KeepAlive(strTitle);
                // strTitle is kept reachable as well as this, so neither is collected before
                // Create returns.
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Leaves the pointer unset in both the wrapper and the base until SetPointer is called.
        /// </summary>
        internal CPageBookmark() 
        {
            m_wgInstance = new WGPageBookmark();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CPageBookmark()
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
            // Suppressing finalization after the first call means the finalizer will not call
            // Destroy a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Answers from the wrapper rather than the base, so the two copies must agree, which the
        /// SetPointer override below ensures.
        /// </summary>
        internal override IntPtr GetPointer() 
        {
            return m_wgInstance.GetPointer();
        }

        internal override void SetPointer(IntPtr ptr) 
        { 
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }

        #region Public functions

        /// <summary>
        /// Get the current zoom factor
        /// </summary>
        /// <returns></returns>
        public uint ZoomFactor
        {
            get
            {
                try
                {
                    return m_wgInstance.GetZoomFactor();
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
                    // The setter's value is passed by ref, so any change the wrapper makes to it
                    // stays in this local and is not seen by the caller.
                    m_wgInstance.SetZoomFactor(ref value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Get the bookmark title
        /// </summary>
        /// <returns></returns>
        public string Title
        {
            get
            {
                try
                {
                    return m_wgInstance.GetTitle();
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
                    // The title is handed to the wrapper as given; this class does no check for
                    // null or empty strings.
                    m_wgInstance.SetTitle(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// A function which returns the destionation in rectangle coodinates
        /// </summary>
        /// <returns></returns>
        public CIDRSRect Destination
        {
            get
            {
                try
                {
                    return m_wgInstance.GetDestination();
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
                    m_wgInstance.SetDestination(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Get currentlyy set display mode for bookmarks
        /// </summary>
        /// <returns></returns>
        public BookmarkDisplayMode DisplayMode
        {
            get
            {
                try
                {
                    return m_wgInstance.GetDisplayMode();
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
                    // Passed by ref like ZoomFactor, so the caller's variable is not affected by
                    // anything the wrapper writes back.
                    m_wgInstance.SetDisplayMode(ref value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Get the destination page number from a bookmark
        /// </summary>
        /// <returns></returns>
        public uint DestinationPage
        {
            get
            {
                try
                {
                    return m_wgInstance.GetDestinationPage();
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
                    m_wgInstance.SetDestinationPage(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// Get the whole children bookmark array
        /// </summary>
        /// <returns></returns>
        public CIDRSObjArray<CPageBookmark> Children
        {
            get
            {
                try
                {
                    // Each element is itself a CPageBookmark, so a caller walks the tree by
                    // reading Children on each child in turn.
                    return m_wgInstance.GetChildren();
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
                    // Replaces the child array as a whole; this class has no member to add or
                    // remove a single child.
                    m_wgInstance.SetChildren(value);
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
