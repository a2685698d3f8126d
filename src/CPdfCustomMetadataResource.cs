/*
 * Wraps a native PDF custom metadata resource and exposes its namespace prefix and name, its
 * description and its resource type. Each property reads or writes through the wrapper on every
 * access, and SetNamespace updates prefix and name in one call. Keep-alive calls after each call
 * hold this object and any string argument until the wrapper returns. Dispose or the finalizer
 * releases the wrapper at most once.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// Base class of the PDF custom metadata resources (container, property list).
    /// </summary>
    public class CPdfCustomMetadataResource : IDisposable
    {
        #region Private members

        private WGPdfCustomMetadataResource m_wgInstance;

        private bool m_disposedValue;

        #endregion

        /// <summary>
        /// Wraps an existing handle; the flag goes to the wrapper unchanged.
        /// </summary>
        internal CPdfCustomMetadataResource(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGPdfCustomMetadataResource(ptr, isFromCreate);
        }

        /// <summary>
        /// Both constructors are internal, so outside code cannot create this type directly.
        /// </summary>
        internal CPdfCustomMetadataResource()
        {
            m_wgInstance = new WGPdfCustomMetadataResource();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CPdfCustomMetadataResource()
        {
            // Skipped when Dispose already ran, so the wrapper is not released twice through this
            // class.
            if (!m_disposedValue)
            {
                m_wgInstance.Dispose();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public virtual void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Dispose();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            // Runs even on a repeated Dispose, which then does nothing apart from this call.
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

        /// <summary>
        /// The namespace prefix of the resource.
        /// </summary>
        public string NamespacePrefix
        {
            get
            {
                try
                {
                    // Getters return what the wrapper reports at call time; nothing is cached in
                    // this class.
                    return m_wgInstance.GetNamespacePrefix();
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
                    // The prefix and the name each have their own setter; SetNamespace sets both
                    // through one wrapper call.
                    m_wgInstance.SetNamespacePrefix(value);
                }
                finally
                {
                    // Holds the string until the native call returns, so it stays reachable while
                    // the wrapper may still read it.
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The namespace name (URI) of the resource.
        /// </summary>
        public string NamespaceName
        {
            get
            {
                try
                {
                    return m_wgInstance.GetNamespaceName();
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
                    m_wgInstance.SetNamespaceName(value);
                }
                finally
                {
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The description of the resource.
        /// </summary>
        public string Description
        {
            get
            {
                try
                {
                    return m_wgInstance.GetDescription();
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
                    m_wgInstance.SetDescription(value);
                }
                finally
                {
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The type of the resource.
        /// </summary>
        public PdfCustomMetadataResourceType PdfCustomMetadataType
        {
            get
            {
                try
                {
                    // No setter is offered here; the type is read from the wrapper on each access.
                    return m_wgInstance.GetPdfCustomMetadataType();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Sets the namespace prefix and name of the resource.
        /// </summary>
        /// <param name="strPrefix">The namespace prefix</param>
        /// <param name="strNamespaceName">The namespace name</param>
        public void SetNamespace(string strPrefix, string strNamespaceName)
        {
            try
            {
                // One wrapper call sets both parts, rather than two property assignments each
                // making its own call.
                m_wgInstance.SetNamespace(strPrefix, strNamespaceName);
            }
            finally
            {
                // Both strings and this object are kept reachable until the combined call
                // completes.
                GC.KeepAlive(strPrefix);
                GC.KeepAlive(strNamespaceName);
                GC.KeepAlive(this);
            }
        }
    }
}
