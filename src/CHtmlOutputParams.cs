/*
 * Holds the settings for writing HTML documents, forwarded to a WGHtmlOutputParams wrapper that
 * owns the native object. The public constructor fixes the page layout when the native object is
 * created and passes its pointer to the COutputParams base. Afterwards the page layout can only be
 * read, while the JPEG compression options can be read and replaced. Dispose and the finalizer
 * share one flag, so the native object is destroyed at most once.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// Output parameters of HTML documents.
    /// </summary>
    public class CHtmlOutputParams : COutputParams, IDisposable
    {
        private WGHtmlOutputParams m_wgInstance;
        private bool m_disposedValue;

        /// <summary>
        /// Wraps an existing pointer; the base receives false whatever isFromCreate is.
        /// </summary>
        internal CHtmlOutputParams(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            this.m_wgInstance = new WGHtmlOutputParams(ptr, isFromCreate);
        }

        /// <summary>
        /// Creates HTML output parameters with the given page layout.
        /// </summary>
        public CHtmlOutputParams(
            PageLayout evPageLayout)
        {
            try
            {
                this.m_wgInstance = new WGHtmlOutputParams();
                // Create returns the native pointer, and base.SetPointer must follow so the base
                // class refers to the same object.
                var am = m_wgInstance.Create(evPageLayout);
                base.SetPointer(am);
            }
            finally
            {
                GC.KeepAlive(evPageLayout);
                GC.KeepAlive(this);
            }
        }

        internal CHtmlOutputParams()
        {
            this.m_wgInstance = new WGHtmlOutputParams();
        }

        ~CHtmlOutputParams()
        {
            if (!m_disposedValue)
            {
                this.m_wgInstance.Destroy();
                this.m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public override void Dispose()
        {
            if (!m_disposedValue)
            {
                this.m_wgInstance.Destroy();
                this.m_wgInstance = null;
                this.m_disposedValue = true;
            }
            GC.SuppressFinalize(this);
        }

        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        /// <summary>
        /// Updates the wrapper and the base together so both keep the same pointer.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            this.m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }

        /// <summary>
        /// The page layout of the HTML document.
        /// </summary>
        public PageLayout PageLayout
        {
            // No setter exists, so the layout chosen in the constructor stays fixed.
            get
            {
                try
                {
                    return this.m_wgInstance.GetPageLayout();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The JPEG compression of the images of the HTML document.
        /// </summary>
        public CJpegCompressionOptions JpegCompressionOptions
        {
            get
            {
                try
                {
                    return this.m_wgInstance.GetJpegCompressionOptions();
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
                    this.m_wgInstance.SetJpegCompressionOptions(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
