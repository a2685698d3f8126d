/*
 * Adapts a WGStreamFactory to the IStreamFactory interface, forwarding CreateStream and
 * CloseStream to the inner instance. The inner instance is destroyed once, by Dispose or by the
 * finalizer, whichever runs first. After that the field is null, so further calls throw
 * NullReferenceException.
 */
using System;

namespace IDRSNET
{
    internal class WGStreamFactoryImplement : IStreamFactory, IDisposable
    {
        private WGStreamFactory m_wgInstance;
        /// <summary>
        /// Guards the single destroy that is shared by Dispose and the finalizer.
        /// </summary>
        private bool m_disposedValue = false;
        public WGStreamFactoryImplement(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGStreamFactory(ptr, isFromCreate);
        }

        ~WGStreamFactoryImplement()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        public void Dispose()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            GC.SuppressFinalize(this);
        }
        
        public virtual System.IO.Stream CreateStream()
        {
            return m_wgInstance.CreateStream();
        }
        
        public virtual void CloseStream(System.IO.Stream pStream)
        {
            m_wgInstance.CloseStream(pStream);
        }
    }
} // namespace IDRSNET
