namespace IDRSNET
{
    using System;

    /// <summary>
    /// Turns a managed <see cref="ILogger"/> into the engine's logger callback object.
    /// </summary>
    internal class WGLoggerHelper
        : WrapperGlue, System.IDisposable
    {
        WGLogger m_wgLogger;
        ILogger m_objUserLogger;

        // Kept in a field so that it stays alive while the engine may call it.
        WGLogger.PtrOnReceivedMessageFn m_ptrOnReceivedMessageFn = null;

        internal WGLoggerHelper(ILogger argLogger)
        {
            m_objUserLogger = argLogger;
            m_wgLogger = new WGLogger();
            m_ptrOnReceivedMessageFn = OnReceivedMessage;
            m_wgLogger.Create(m_ptrOnReceivedMessageFn);
        }

        ~WGLoggerHelper()
        {
            Destroy();
        }

        internal void Destroy()
        {
            m_wgLogger.Destroy();
        }

        public void Dispose()
        {
            Destroy();

            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            return m_wgLogger.GetPointer();
        }

        // The message is a borrowed idrs_string handle.
        internal void OnReceivedMessage(SeverityLevel evSeverityLevel, IntPtr strMessage)
        {
            try
            {
                if (m_objUserLogger != null)
                {
                    string message = strMessage == IntPtr.Zero ? string.Empty : new WGidrs_string(strMessage, false).GetBuffer();
                    m_objUserLogger.OnReceivedMessage(evSeverityLevel, message);
                }
            }
            catch (Exception)
            {
                // A logger must not let an exception escape into native code.
            }
        }
    }
}
