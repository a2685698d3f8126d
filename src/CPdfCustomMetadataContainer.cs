/*
 * Models a named native collection of PDF custom metadata resources and forwards every operation
 * to a WGPdfCustomMetadataContainer helper. The public constructor creates the container with its
 * name and pushes the handle into the CPdfCustomMetadataResource base. The internal parameterless
 * constructor leaves the helper empty for CPdfCustomMetadata, which supplies the handle through
 * SetPointer. Native errors raised while adding items or reading the name surface as exceptions
 * thrown in the helper. Each call keeps this object and its arguments alive with GC.KeepAlive
 * until it returns.
 */
using System;

namespace IDRSNET
{
    public class CPdfCustomMetadataContainer : CPdfCustomMetadataResource, IDisposable
    {
        private WGPdfCustomMetadataContainer m_wgInstance;
        private bool m_disposedValue;

        internal CPdfCustomMetadataContainer(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGPdfCustomMetadataContainer(ptr, isFromCreate);
        }

        /// <summary>
        /// The name is marshalled as ANSI; it can be read back through ContainerName, which has no
        /// setter.
        /// </summary>
        public CPdfCustomMetadataContainer(String strContainerName)
        {
            try
            {
                m_wgInstance = new WGPdfCustomMetadataContainer();
                IntPtr handle = m_wgInstance.Create(strContainerName);
                base.SetPointer(handle);
            }
            finally
            {
                GC.KeepAlive(strContainerName);
                GC.KeepAlive(this);
            }
        }

        internal CPdfCustomMetadataContainer()
        {
            m_wgInstance = new WGPdfCustomMetadataContainer();
        }

        ~CPdfCustomMetadataContainer()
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
            GC.SuppressFinalize(this);
        }

        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }

        public void Add(CPdfCustomMetadataResource pPdfCustomMetadataResource)
        {
            try
            {
                m_wgInstance.Add(pPdfCustomMetadataResource);
            }
            finally
            {
                GC.KeepAlive(pPdfCustomMetadataResource);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Adds several resources in one native call; the helper converts the array to an IntPtr
        /// array first.
        /// </summary>
        public void Add(CPdfCustomMetadataResource[] xPdfCustomMetadataResource)
        {
            try
            {
                m_wgInstance.Add(xPdfCustomMetadataResource);
            }
            finally
            {
                GC.KeepAlive(xPdfCustomMetadataResource);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Returns a CPdfCustomMetadataResource wrapper built with ownership false, typed as the
        /// base resource class whatever the item actually is.
        /// </summary>
        public CPdfCustomMetadataResource GetAt(UInt32 uiIndex)
        {
            try
            {
                return m_wgInstance.GetAt(uiIndex);
            }
            finally
            {
                GC.KeepAlive(uiIndex);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The index range is not checked on the managed side.
        /// </summary>
        public void RemoveAt(UInt32 uiIndex)
        {
            try
            {
                m_wgInstance.RemoveAt(uiIndex);
            }
            finally
            {
                GC.KeepAlive(uiIndex);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Forwarded as a single native call with no managed-side bookkeeping.
        /// </summary>
        public void RemoveAll()
        {
            try
            {
                m_wgInstance.RemoveAll();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Unsigned count read from native code on each access.
        /// </summary>
        public UInt32 Count
        {
            get
            {
                try { return m_wgInstance.GetCount(); }
                finally { GC.KeepAlive(this); }
            }
        }

        public String ContainerName
        {
            get
            {
                try { return m_wgInstance.GetContainerName(); }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
