using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    using static palDelegates;
    // global class CPdfUpdateParams
    public class CPdfUpdateParams : IDisposable 
    {
        private WGPdfUpdateParams m_wgInstance;
        private bool m_disposedValue;

        #region Internal

        // Create the Class from Pointer ( Used to call memebers derived from this class )
        internal CPdfUpdateParams(IntPtr ptr, bool isFromCreate = false)
            
        {
            m_wgInstance = new WGPdfUpdateParams( ptr, isFromCreate);
        }
        #endregion

        // Constructor calls constructor of imported dll function
        public CPdfUpdateParams()
            
        {
            try
            {
                m_wgInstance = new WGPdfUpdateParams();
                m_wgInstance.Create();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        // Constructor calls constructor of imported dll function
        public CPdfUpdateParams(
            bool bEmbedSignatureFonts,
            CPdfCompressionOptions argPdfSignatureCompressionOptions
            )
            
        {
            try
            {
                m_wgInstance = new WGPdfUpdateParams();
                m_wgInstance.Create(
                        bEmbedSignatureFonts,
                        argPdfSignatureCompressionOptions
                    );
            }
            finally
            {
                GC.KeepAlive(bEmbedSignatureFonts);
                GC.KeepAlive(argPdfSignatureCompressionOptions);
                GC.KeepAlive(this);
            }
        }

        // Destructor calls destructor of imported dll function
        ~CPdfUpdateParams()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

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
        #region Internal

        internal virtual IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal virtual void SetPointer( IntPtr ptr)
        {
            m_wgInstance.SetPointer( ptr);
        }
        #endregion



        #region Properties

        // Specifies whether fonts will be embedded into PDF document.
        // Value: TRUE if all used fonts are to be embedded in the PDF document, or FALSE otherwise.
        // Remarks:
        // If all the fonts used in the original PDF document containing signature are not embedded in this PDF document, this property is ignored and fonts are not embedded.
        // If the original PDF document doesn't contain a signature, this property specifies whether fonts will be embedded or not.
        //
        public bool EmbedSignatureFonts
        {
            get
            {
                try
                {
                    return m_wgInstance.GetEmbedSignatureFonts();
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
                    m_wgInstance.SetEmbedSignatureFonts(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        // Specifies a set of PDF compression options that are to be applied to the graphical elements related to the signature (e.g. signature background image or seal).
        // Value: CPdfCompressionOptions that are to be applied to the graphical signature elements.
        // Remarks:
        // Images in the PDF may be compressed with lossy or lossless compression. In most cases, lossy JPEG compression is recommended (applied by default by this method) as it guarantees smaller file size with almost no effect on visual appearance.
        // Note that in cases where the signature given by the signature background image or the seal is critical for the document and should not be compromised, the compression options should allow for a "Constant" image quality.
        //
        public CPdfCompressionOptions SignatureCompressionOptions
        {
            get
            {
                try
                {
                    return m_wgInstance.GetSignatureCompressionOptions();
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
                    m_wgInstance.SetSignatureCompressionOptions(value);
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
