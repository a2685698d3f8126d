namespace IDRSNET
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Turns a managed <see cref="IStreamFactory"/> into the engine's stream factory callback object.
    /// Each stream the factory creates is handed to the engine as a byte stream, until the engine closes it.
    /// </summary>
    internal class WGStreamFactoryHelper
        : WrapperGlue, System.IDisposable
    {
        WGStreamFactory m_wgStreamFactory;
        IStreamFactory m_objUserStreamFactory;

        // The streams created and not closed yet, by the handle given to the engine.
        Dictionary<IntPtr, WGByteStreamHelper> m_dictOpenStreams = new Dictionary<IntPtr, WGByteStreamHelper>();

        // Kept in fields so that they stay alive while the engine may call them.
        WGStreamFactory.PtrCreateStreamFn m_ptrCreateStreamFn = null;
        WGStreamFactory.PtrCloseStreamFn m_ptrCloseStreamFn = null;

        internal WGStreamFactoryHelper(IStreamFactory argStreamFactory)
        {
            m_objUserStreamFactory = argStreamFactory;
            m_wgStreamFactory = new WGStreamFactory();
            m_ptrCreateStreamFn = CreateStream;
            m_ptrCloseStreamFn = CloseStream;
            m_wgStreamFactory.Create(m_ptrCreateStreamFn, m_ptrCloseStreamFn);
        }

        ~WGStreamFactoryHelper()
        {
            Destroy();
        }

        internal void Destroy()
        {
            m_wgStreamFactory.Destroy();
            lock (m_dictOpenStreams)
            {
                foreach (WGByteStreamHelper helper in m_dictOpenStreams.Values)
                {
                    helper.Destroy();
                }
                m_dictOpenStreams.Clear();
            }
        }

        public void Dispose()
        {
            Destroy();

            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            return m_wgStreamFactory.GetPointer();
        }

        internal IntPtr CreateStream()
        {
            try
            {
                System.IO.Stream stream = m_objUserStreamFactory.CreateStream();
                if (stream == null)
                {
                    return IntPtr.Zero;
                }
                WGByteStreamHelper helper = new WGByteStreamHelper(stream);
                IntPtr ptr = helper.GetPointer();
                lock (m_dictOpenStreams)
                {
                    m_dictOpenStreams[ptr] = helper;
                }
                return ptr;
            }
            catch (Exception)
            {
                return IntPtr.Zero;
            }
        }

        internal void CloseStream(IntPtr pStream)
        {
            try
            {
                WGByteStreamHelper helper = null;
                lock (m_dictOpenStreams)
                {
                    if (m_dictOpenStreams.TryGetValue(pStream, out helper))
                    {
                        m_dictOpenStreams.Remove(pStream);
                    }
                }
                if (helper != null)
                {
                    m_objUserStreamFactory.CloseStream(helper.GetStream());
                    helper.Dispose();
                }
                else if (pStream != IntPtr.Zero)
                {
                    m_objUserStreamFactory.CloseStream(new WGStreamImplement(pStream));
                }
            }
            catch (Exception)
            {
                // A callback must not let an exception escape into native code.
            }
        }
    }
}
