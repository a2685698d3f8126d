/*
 * Holds DOCX output settings, a fixed page layout plus page size and JPEG compression options, as
 * a COutputParams subclass backed by a private WGDocxOutputParams wrapper. The layout is given
 * once to the constructor's Create and afterwards can only be read. The handle comes from the
 * wrapper, and SetPointer copies it into the base too. Each property access goes to the wrapper
 * inside try/finally with GC.KeepAlive(this). Destroy runs once, from Dispose or else from the
 * finalizer.
 */
using System;


namespace IDRSNET
{
    public class CDocxOutputParams : COutputParams, IDisposable
    {
        /// <summary>
        /// Null after Destroy; every property reads through it.
        /// </summary>
        private WGDocxOutputParams m_wgInstance;
        /// <summary>
        /// Blocks a second Destroy between Dispose and the finalizer.
        /// </summary>
        private Boolean m_disposedValue;

        /// <summary>
        /// ptr goes both to the COutputParams base and to the wrapper.
        /// </summary>
        internal CDocxOutputParams(IntPtr ptr, Boolean isFromCreate = false) : base(ptr)
        {
            m_wgInstance = new WGDocxOutputParams(ptr, isFromCreate);
        }

        /// <summary>
        /// evPageLayout fixes the layout at creation, and the returned pointer goes to
        /// base.SetPointer, which leaves the wrapper's own pointer as Create set it.
        /// </summary>
        public CDocxOutputParams(PageLayout evPageLayout)
        {
        try {
                m_wgInstance = new WGDocxOutputParams();
                IntPtr ptr = m_wgInstance.Create(evPageLayout);
                base.SetPointer(ptr);
            } finally {
                GC.KeepAlive(evPageLayout);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// No Create call, so no native parameters exist yet.
        /// </summary>
        internal CDocxOutputParams()
        {
            m_wgInstance = new WGDocxOutputParams();
        }


        /// <summary>
        /// Reached only if Dispose was never called.
        /// </summary>
        ~CDocxOutputParams()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }



        /// <summary>
        /// Overrides the base Dispose; a second call skips Destroy.
        /// </summary>
        public override void Dispose()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;

            }
            GC.SuppressFinalize(this);
        }

      
        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }


        /// <summary>
        /// Writes the wrapper first and then the base, so both hold the same handle.
        /// </summary>
        internal override void SetPointer(System.IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }

    /// <summary>
    /// Read-only, because the layout can be chosen only through the constructor.
    /// </summary>
    public   PageLayout PageLayout
        {
            get
            {try {
                    return m_wgInstance.GetPageLayout();
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// Page size options are replaced as a whole object on set.
    /// </summary>
    public   CPageSizeOptions PageSizeOptions
        {
            get
            {try {
                    return m_wgInstance.GetPageSizeOptions();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetPageSizeOptions(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// JPEG compression options are read and written through the wrapper, with no local copy.
    /// </summary>
    public   CJpegCompressionOptions JpegCompressionOptions
        {
            get
            {try {
                    return m_wgInstance.GetJpegCompressionOptions();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetJpegCompressionOptions(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    }
}
