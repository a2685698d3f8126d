using System;


namespace IDRSNET
{
    /// <summary>
    /// Represent parameters for post-processing results in Epub format.<br/>
    /// <i>Supported by: WordExtractor, PageConverter WordExtractor.</i>
    /// </summary>
    public class CEpubOutputParams : COutputParams, IDisposable
    {
        private WGEpubOutputParams m_wgInstance;
        private bool m_disposedValue;


        internal CEpubOutputParams(IntPtr ptr, bool isFromCreate = false)
          : base(ptr) /// this is important because calling self destory will call destroy from base too!!! avoid that, and allow base to destroy
        {
            m_wgInstance = new(ptr, isFromCreate);
        }

        /// <summary>
        ///Constructor.
        /// </summary>
        public CEpubOutputParams()
        {
            try
            {
                m_wgInstance = new();
                IntPtr ptr = m_wgInstance.Create();
                base.SetPointer(ptr);
            }
            finally { GC.KeepAlive(this); }
        }

        /// <summary>
        ///Destructor.
        /// </summary>
        ~CEpubOutputParams()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;

                m_disposedValue = true;
            }
        }


        /// <inheritdoc cref="IDisposable.Dispose"/>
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


        /// <inheritdoc />
        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        /// <inheritdoc />
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }
    }
}
