using System;

namespace IDRSNET
{
    /// <summary>
    /// The IDRS engine context. Every processing object is created for a CIDRS instance.
    /// </summary>
    public class CIDRS : IDisposable
    {
        #region Private members

        private WGIDRS m_wgInstance;

        private bool m_disposedValue;

        #endregion

        internal CIDRS(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGIDRS(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor: creates a new engine context.
        /// </summary>
        public CIDRS()
        {
            try
            {
                m_wgInstance = new WGIDRS();
                m_wgInstance.Create();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CIDRS()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <inheritdoc cref="IDisposable.Dispose"/>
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
        /// Sets the logger that receives this context's messages at or above the given severity level.
        /// </summary>
        /// <param name="argLogger">The logger</param>
        /// <param name="evLevel">The lowest severity level of the messages to receive</param>
        public void SetLoggerCallback(ILogger argLogger, SeverityLevel evLevel)
        {
            try
            {
                m_wgInstance.SetLoggerCallback(argLogger, evLevel);
            }
            finally
            {
                GC.KeepAlive(argLogger);
                GC.KeepAlive(this);
            }
        }
    }
}
