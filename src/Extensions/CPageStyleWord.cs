/*
 * Gives access to a tabulation array through a native object held in m_wgInstance. Its single
 * property forwards get and set to the wrapper and keeps the instance alive during the call. Like
 * CPageStyleTextElement it has no base class, so GetPointer and SetPointer are virtual here.
 * Dispose or the finalizer destroys the native object once under m_disposedValue.
 */
using System;

namespace IDRSNET
{
    public class CPageStyleWord : IDisposable
    {
        WGPageStyleWord m_wgInstance;

        internal CPageStyleWord(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGPageStyleWord(ptr, isFromCreate);
        }

        public CPageStyleWord()
        {
            try
            {
                m_wgInstance = new WGPageStyleWord();
                m_wgInstance.Create();
            }
            finally
            {
                 GC.KeepAlive(this);
            }
        }

        #region IDisposable Support

        private bool m_disposedValue = false;
        ~CPageStyleWord()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// After the first call m_wgInstance is null, so later use of PageStyleTabulations throws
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

      internal virtual IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal virtual void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

        #endregion

        #region Getter and Setter functions

        /// <summary>
        /// The array passes through the wrapper in both directions; nothing is cached here.
        /// </summary>
        public CIDRSObjArray<CPageStyleTabulation> PageStyleTabulations
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPageStyleTabulations();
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
                    m_wgInstance.SetPageStyleTabulations(value);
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
