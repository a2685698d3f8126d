/*
 * Implements IPageCollection over a WGDefaultPageCollection wrapper created from a CIDRS object
 * and an optional blocking flag that defaults to false. Pages are appended with AddTail, read and
 * replaced by index with GetAt and SetAt, and marked with SetPageProcessed and read back with
 * GetPageProcessed. StorageOptions and ReadyToClose are read and written through properties. Every
 * member forwards one call to the wrapper and keeps this object reachable until it returns, and no
 * index check is made in this class.
 */
using System;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    public class CDefaultPageCollection : IPageCollection, IDisposable
    {
        #region Private variables

        private WGDefaultPageCollection m_wgInstance;

        #endregion
        #region Private constructors

        /// <summary>
        /// Adopts an existing pointer without calling Create; the caller's isFromCreate goes to the
        /// wrapper.
        /// </summary>
        internal CDefaultPageCollection(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGDefaultPageCollection(ptr, isFromCreate);
        }
        #endregion
        #region Constructor

        /// <summary>
        /// bBlocking is passed to Create as given; this class adds no behaviour of its own for it.
        /// </summary>
        public CDefaultPageCollection(CIDRS argIDRS, bool bBlocking = false)
        {
            try
            {
                m_wgInstance = new WGDefaultPageCollection();
                m_wgInstance.Create(argIDRS, bBlocking);
            }
            finally
            {
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(bBlocking);
                GC.KeepAlive(this);
            }
        }
        #endregion
        #region Private constructor

        /// <summary>
        /// The wrapper is created without Create, so SetPointer is the shown way to give it a
        /// pointer.
        /// </summary>
        internal CDefaultPageCollection()
        {
            m_wgInstance = new WGDefaultPageCollection();
        }
        #endregion
        #region default Destructor

        ~CDefaultPageCollection()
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
        /// After the first call m_wgInstance is null, so any page access afterwards throws
        /// NullReferenceException.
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
        internal IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }
        /// <summary>
        /// This method has the same signature as object.GetType and hides it, returning a
        /// PageCollectionType. A call through an object-typed reference reaches object.GetType
        /// instead and returns a System.Type.
        /// </summary>
        public PageCollectionType GetType()
        {
            try
            {
                return m_wgInstance.GetType();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// uiPageIndex is passed to the wrapper unchecked, so what an out-of-range index does is
        /// decided there.
        /// </summary>
        public CPage GetAt(uint uiPageIndex)
        {
            try
            {
                return m_wgInstance.GetAt(uiPageIndex);
            }
            finally
            {
                GC.KeepAlive(uiPageIndex);
                GC.KeepAlive(this);
            }
        }
        public void SetAt(uint uiPageIndex, CPage argPage)
        {
            try
            {
                m_wgInstance.SetAt(uiPageIndex, argPage);
            }
            finally
            {
                GC.KeepAlive(uiPageIndex);
                GC.KeepAlive(argPage);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Appends through the wrapper; the page and this object stay reachable until the call
        /// returns.
        /// </summary>
        public void AddTail(CPage argPage)
        {
            try
            {
                m_wgInstance.AddTail(argPage);
            }
            finally
            {
                GC.KeepAlive(argPage);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// bValue defaults to true, so SetPageProcessed(3) sends index 3 with true to the wrapper.
        /// </summary>
        public void SetPageProcessed(uint uiPageIndex, bool bValue = true)
        {
            try
            {
                m_wgInstance.SetPageProcessed(uiPageIndex, bValue);
            }
            finally
            {
                GC.KeepAlive(uiPageIndex);
                GC.KeepAlive(bValue);
                GC.KeepAlive(this);
            }
        }
        public bool GetPageProcessed(uint uiPageIndex)
        {
            try
            {
                return m_wgInstance.GetPageProcessed(uiPageIndex);
            }
            finally
            {
                GC.KeepAlive(uiPageIndex);
                GC.KeepAlive(this);
            }
        }
        #endregion
        #region Public properties

        public CPageCollectionStorageOptions StorageOptions
        {
            get
            {
                try
                {
                    return m_wgInstance.GetStorageOptions();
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
                    m_wgInstance.SetStorageOptions(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Read and written only through the wrapper; Dispose does not check it before calling
        /// Destroy.
        /// </summary>
        public bool ReadyToClose
        {
            get
            {
                try
                {
                    return m_wgInstance.GetReadyToClose();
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
                    m_wgInstance.SetReadyToClose(value);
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
