/*
 * Implements ILogger by passing each message and its severity to a WGConsoleLogger wrapper. The
 * wrapper is created by the public constructor or adopted from a pointer by the internal one.
 * Dispose and the finalizer call Destroy at most once.
 */
using System;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    public class CConsoleLogger : ILogger, IDisposable
    {
        #region Private variables

        private WGConsoleLogger m_wgInstance;

        #endregion
        #region Private constructors

        internal CConsoleLogger(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGConsoleLogger(ptr, isFromCreate);
        }

        #endregion
        #region default Constructor

        public CConsoleLogger()
        {
            try
            {
                m_wgInstance = new WGConsoleLogger();
                m_wgInstance.Create();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }
        #endregion
        #region default Destructor

        ~CConsoleLogger()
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
        /// Once disposed, m_wgInstance is null, so a later OnReceivedMessage throws
        /// NullReferenceException instead of logging.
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
        /// Forwards the severity and text unchanged; this class filters nothing by severity. The
        /// arguments and this object are kept reachable until the wrapper call returns.
        /// </summary>
        public void OnReceivedMessage(SeverityLevel evMessageSeverityLevel, string strMessage)
        {
            try
            {
                m_wgInstance.OnReceivedMessage(evMessageSeverityLevel, strMessage);
            }
            finally
            {
                GC.KeepAlive(evMessageSeverityLevel);
                GC.KeepAlive(strMessage);
                GC.KeepAlive(this);
            }
        }
        #endregion
        #region IDisposable Support
        private bool m_disposedValue = false;
        #endregion
    }
}
