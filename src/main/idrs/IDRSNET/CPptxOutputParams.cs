using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    using static palDelegates;
    // global class CPptxOutputParams
    public class CPptxOutputParams : COutputParams, IDisposable 
    {
        private WGPptxOutputParams m_wgInstance;
        private bool m_disposedValue;

        #region Internal

        // Create the Class from Pointer ( Used to call memebers derived from this class )
        internal CPptxOutputParams(IntPtr ptr, bool isFromCreate = false) : base( ptr, false)
        {
            m_wgInstance = new WGPptxOutputParams( ptr, isFromCreate);
        }
        #endregion

        // Constructor calls constructor of imported dll function
        public CPptxOutputParams(
            SlideSize evSlideSize
            )
            : base( IntPtr.Zero, false) 
        {
            try
            {
                m_wgInstance = new WGPptxOutputParams();
                IntPtr ptr = m_wgInstance.Create(
                        evSlideSize
                    );
                base.SetPointer( ptr);
            }
            finally
            {
                GC.KeepAlive(evSlideSize);
                GC.KeepAlive(this);
            }
        }

        // Destructor calls destructor of imported dll function
        ~CPptxOutputParams()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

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
        #region Internal

        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal override void SetPointer( IntPtr ptr)
        {
            m_wgInstance.SetPointer( ptr);
            base.SetPointer( ptr);
        }
        #endregion



        #region Constructor

        // Creates an instance of the CPptxOutputParams with default parameter values.
        internal CPptxOutputParams()
            : base( IntPtr.Zero, false) 
        {
            m_wgInstance = new WGPptxOutputParams();
        }
    
    
        #endregion

        #region Properties

        //
        // Indicates the settings related to the JPEG compression used when generating the PPTX document.
        // Value: Compression options used for generating the PPTX document.
        // Remarks:
        // JPEG compression is applied to non-binary images in the document in order to control the output PPTX file size.
        //
        public CJpegCompressionOptions JpegCompressionOptions
        {
            get
            {
                try
                {
                    return m_wgInstance.GetJpegCompressionOptions();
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
                    m_wgInstance.SetJpegCompressionOptions(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    
        //
        // Indicates the size of slides of the PPTX document.
        // Value: SlideSize value of the slides.
        //
        public SlideSize SlideSize
        {
            get
            {
                try
                {
                    return m_wgInstance.GetSlideSize();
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
