/*
 * Wraps native output parameters for a document format and exposes which format they target.
 * Construction builds the inner wrapper, and the format getter and handle access forward to it.
 * Dispose or the finalizer releases the wrapper at most once.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// Base class of the output parameters of every document output format.
    /// </summary>
    public class COutputParams : IDisposable
    {
        #region Private members

        private WGOutputParams m_wgInstance;

        private bool m_disposedValue;

        #endregion

        internal COutputParams(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGOutputParams(ptr, isFromCreate);
        }

        internal COutputParams()
        {
            m_wgInstance = new WGOutputParams();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~COutputParams()
        {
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
            // Release runs only while the flag is clear; the reference is then dropped, so later
            // member access throws NullReferenceException.
            if (!m_disposedValue)
            {
                m_wgInstance.Dispose();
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

        /// <summary>
        /// The output format these parameters are for.
        /// </summary>
        public OutputFormat OutputFormat
        {
            get
            {
                try
                {
                    // No setter exists in this class; the format comes from the wrapper on each
                    // read.
                    return m_wgInstance.GetOutputFormat();
                }
                finally
                {
                    // Prevents finalization of this object, and so release of the wrapper, before
                    // the read finishes.
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
