/*
 * Wraps a native list of custom PDF metadata properties in a managed class that forwards every
 * call to a WGPdfCustomMetadataPropertyList instance. The public constructor has the wrapper
 * create the native object and then hands the returned pointer to the base resource. The internal
 * constructor adopts an existing pointer for both the base and the wrapper. Each API call and the
 * Count getter run inside try/finally with GC.KeepAlive, so this object and its arguments stay
 * reachable until the forwarded call returns. Dispose and the finalizer share one guarded teardown
 * path.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    using static palDelegates;
    // global class CPdfCustomMetadataPropertyList
    public class CPdfCustomMetadataPropertyList : CPdfCustomMetadataResource, IDisposable 
    {
        /// <summary>
        /// Holds the forwarding wrapper and is set to null once the native object is destroyed, so
        /// any member used after Dispose throws NullReferenceException.
        /// </summary>
        private WGPdfCustomMetadataPropertyList m_wgInstance;
        /// <summary>
        /// Guards teardown so Destroy runs at most once, whether Dispose or the finalizer comes
        /// first.
        /// </summary>
        private bool m_disposedValue;

        #region Internal

        // Create the Class from Pointer ( Used to call memebers derived from this class )
        internal CPdfCustomMetadataPropertyList(IntPtr ptr, bool isFromCreate = false) : base( ptr, false)
        {
            // The base always receives false here; only the wrapper learns the caller's
            // isFromCreate value.
            m_wgInstance = new WGPdfCustomMetadataPropertyList( ptr, isFromCreate);
        }
        #endregion

        // Constructor calls constructor of imported dll function
        public CPdfCustomMetadataPropertyList()
            : base( IntPtr.Zero, false) 
        {
            try
            {
                m_wgInstance = new WGPdfCustomMetadataPropertyList();
                IntPtr ptr = m_wgInstance.Create();
                // Calling base.SetPointer instead of the override updates only the base copy of
                // the pointer and leaves the wrapper as Create left it.
                base.SetPointer( ptr);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        // Destructor calls destructor of imported dll function
        ~CPdfCustomMetadataPropertyList()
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
            // Runs even on a repeated Dispose, so finalization is suppressed after any call to
            // Dispose.
            GC.SuppressFinalize(this);
        }
        #region Internal

        internal override IntPtr GetPointer()
        {
            // Reads the pointer from the wrapper rather than the base, so the wrapper's copy is
            // what callers get.
            return m_wgInstance.GetPointer();
        }

        internal override void SetPointer( IntPtr ptr)
        {
            // Updates the wrapper first and then the base, so both copies hold the same pointer
            // afterwards.
            m_wgInstance.SetPointer( ptr);
            base.SetPointer( ptr);
        }
        #endregion



        #region API

        public void AddProperty(
            CPdfCustomMetadataProperty objPdfCustomMetadataProperty
            )
        {
            try
            {
                m_wgInstance.AddProperty(
                        objPdfCustomMetadataProperty
                    );
            }
            finally
            {
                GC.KeepAlive(objPdfCustomMetadataProperty);
                GC.KeepAlive(this);
            }
        }

        public void AddPropertyList(
            CPdfCustomMetadataPropertyList objPdfCustomMetadataPropertyList
            )
        {
            try
            {
                m_wgInstance.AddPropertyList(
                        objPdfCustomMetadataPropertyList
                    );
            }
            finally
            {
                GC.KeepAlive(objPdfCustomMetadataPropertyList);
                GC.KeepAlive(this);
            }
        }

        public CPdfCustomMetadataProperty GetAt(
            uint uiIndex
            )
        {
            try
            {
                // No range check on uiIndex is made here, so an index at or past Count is passed
                // through to the wrapper as is.
                return m_wgInstance.GetAt(
                        uiIndex
                    );
            }
            finally
            {
                GC.KeepAlive(uiIndex);
                GC.KeepAlive(this);
            }
        }

        public void RemoveAt( uint uiIndex)
        {
            try
            {
                m_wgInstance.RemoveAt( uiIndex);
            }
            finally
            {
                GC.KeepAlive( uiIndex);
                GC.KeepAlive(this);
            }
        }

        public void RemoveAll()
        {
            try
            {
                // Clears through the wrapper; Count read afterwards comes from the wrapper as
                // well, since nothing is cached on the managed side.
                m_wgInstance.RemoveAll();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        #endregion

        #region Properties

        public uint Count
        {
            get
            {
                try
                {
                    return m_wgInstance.GetCount();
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
