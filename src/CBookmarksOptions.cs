/*
 * Holds a bookmark mode in a WGBookmarksOptions wrapper and offers a static helper that builds
 * page bookmarks from a CPageContent. The class has no base class, so its virtual GetPointer and
 * SetPointer reach only the wrapper. The public constructor calls Create, while the internal
 * constructor adopts an existing pointer. Dispose and the finalizer call Destroy once, guarded by
 * m_disposedValue.
 */
using System;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    public class CBookmarksOptions : IDisposable
    {
        #region Private variables

        private WGBookmarksOptions m_wgInstance;

        #endregion
        #region Private constructors

        /// <summary>
        /// Wraps an existing pointer and passes the caller's isFromCreate to the wrapper; Create is
        /// not called.
        /// </summary>
        internal CBookmarksOptions(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGBookmarksOptions(ptr, isFromCreate);
        }

        #endregion
        #region default Constructor

        public CBookmarksOptions()
        {
            try
            {
                m_wgInstance = new WGBookmarksOptions();
                m_wgInstance.Create();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }
        #endregion
        #region default Destructor

        ~CBookmarksOptions()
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
        /// Later calls skip Destroy but still call SuppressFinalize. After the first call
        /// m_wgInstance is null, so BookmarksMode throws NullReferenceException.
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
        internal virtual IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal virtual void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }
        #endregion
        #region Public functions

        /// <summary>
        /// This method is static and uses no BookmarksMode set on an instance. The content, the
        /// title and the destination page, which defaults to 0, go straight to WGBookmarksOptions,
        /// and its array is returned unchanged.
        /// </summary>
        public static CIDRSObjArray<CPageBookmark> GenerateBookmarks(CPageContent argPageContent, string strPageTitle, uint argDestinationPage = 0)
        {
            try
            {
                return WGBookmarksOptions.GenerateBookmarks(argPageContent, strPageTitle, argDestinationPage);
            }
            finally
            {
                GC.KeepAlive(argPageContent);
                GC.KeepAlive(strPageTitle);
                GC.KeepAlive(argDestinationPage);
            }
        }
        #endregion
        #region Public properties

        /// <summary>
        /// Each get or set is one wrapper call, and this object is kept reachable until the call
        /// returns.
        /// </summary>
        public BookmarksMode BookmarksMode
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBookmarksMode();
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
                    m_wgInstance.SetBookmarksMode(value);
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
