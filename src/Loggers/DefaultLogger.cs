using System;

namespace IDRSNET
{
    /// <summary>
    /// It records all messages in the application into a user-defined file.
    /// </summary>
    public class CFileLogger : ILogger, IDisposable
    {
        private WGFileLogger m_wgInstance;
        private bool m_disposedValue;

        internal CFileLogger(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="strFilePath">The file name in which the log is recorded.</param>
        public CFileLogger(string strFilePath)
        {
            try
            {
                m_wgInstance = new();
                m_wgInstance.Create(strFilePath);
            }
            finally { GC.KeepAlive(strFilePath); GC.KeepAlive(this); }
        }

        internal CFileLogger()
        {
            m_wgInstance = new();
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~CFileLogger()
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
        /// Pass the message to the logger.
        /// </summary>
        /// <param name="evMessageSeverityLevel">the severity level of the message.</param>
        /// <param name="strMessage">Message.</param>
        public void OnReceivedMessage(SeverityLevel evMessageSeverityLevel, string strMessage)
        {
            try
            {
                m_wgInstance.OnReceivedMessage(evMessageSeverityLevel, strMessage);
            }
            finally { GC.KeepAlive(evMessageSeverityLevel); GC.KeepAlive(strMessage); GC.KeepAlive(this); }
        }
    }
}
