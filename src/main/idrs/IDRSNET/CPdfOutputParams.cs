using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    using static palDelegates;
    // global class CPdfOutputParams
    public class CPdfOutputParams : COutputParams, IDisposable 
    {
        private WGPdfOutputParams m_wgInstance;
        private bool m_disposedValue;

        #region Internal

        // Create the Class from Pointer ( Used to call memebers derived from this class )
        internal CPdfOutputParams(IntPtr ptr, bool isFromCreate = false) : base( ptr, false)
        {
            m_wgInstance = new WGPdfOutputParams( ptr, isFromCreate);
        }
        #endregion

        // Constructor calls constructor of imported dll function
        public CPdfOutputParams(
            PdfVersion evPdfVersion, 
            PageDisplay evPageDisplay
            )
            : base( IntPtr.Zero, false) 
        {
            try
            {
                m_wgInstance = new WGPdfOutputParams();
                IntPtr ptr = m_wgInstance.Create(
                        evPdfVersion, 
                        evPageDisplay
                    );
                base.SetPointer( ptr);
            }
            finally
            {
                GC.KeepAlive(evPdfVersion);
                GC.KeepAlive(evPageDisplay);
                GC.KeepAlive(this);
            }
        }

        // Destructor calls destructor of imported dll function
        ~CPdfOutputParams()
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

        // Creates an instance of the CPdfOutputParams with default parameter values.
        internal CPdfOutputParams()
            : base( IntPtr.Zero, false) 
        {
            m_wgInstance = new WGPdfOutputParams();
        }
    
    
        #endregion

        #region Properties

        // Chooses if all fonts will be embedded in the PDF document (embedded and standard fonts). In order to guarantee searchability of the document, embedding fonts in the PDF document is required.
        // Value: TRUE if all used fonts are to be embedded in the PDF document, or FALSE otherwise.
        //
        public bool EmbedFonts
        {
            get
            {
                try
                {
                    return m_wgInstance.GetEmbedFonts();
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
                    m_wgInstance.SetEmbedFonts(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    
        public CDocumentSeparationOptions DocumentSeparationOptions
        {
            get
            {
                try
                {
                    return m_wgInstance.GetDocumentSeparationOptions();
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
                    m_wgInstance.SetDocumentSeparationOptions(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        // Indicates the PDF compression options that will be used during generation of the output PDF document.
        // Value:
        // Options to be used
        //
        public CPdfCompressionOptions PdfCompressionOptions
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPdfCompressionOptions();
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
                    m_wgInstance.SetPdfCompressionOptions(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    
        // Get the encryption options for the PDF document.
        // Value: Encryption options to be used
        //
        public CEncryptionOptions EncryptionOptions
        {
            get
            {
                try
                {
                    return m_wgInstance.GetEncryptionOptions();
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
                    m_wgInstance.SetEncryptionOptions(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        public CPdfCustomMetadata PdfCustomMetadata
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPdfCustomMetadata();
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
                    m_wgInstance.SetPdfCustomMetadata(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        // Indicates how the PDF document shall be displayed when opened in PDF viewer.
        // Value: Returns the type of display suggested for the PDF document to the PDF viewer.
        //
        public PageDisplay PageDisplay
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPageDisplay();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        // Sets/Retrieves attribute for usage of original rotation settings.
        // Value:  Parameter TRUE suppresses the extra rotation of image if original rotation angle for an alpha channel is not equal zero. Parameter FALSE sets extra rotation not use original rotation.
        //
        public bool UseOriginalRotation
        {
            get
            {
                try
                {
                    return m_wgInstance.GetUseOriginalRotation();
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
                    m_wgInstance.SetUseOriginalRotation(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        // Sets/Retrieves additional PDF Bookmarks (Outlines) options.
        // Value: Returns CBookmarksOptions object.
        //
        public CBookmarksOptions BookmarksOptions
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBookmarksOptions();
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
                    m_wgInstance.SetBookmarksOptions(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        
        // Returns the revision version for the PDF document that is generated by this output parameters object.
        // Type: Revision version denoted by one of the values from the table below:
        // Revision 	Value
        // 1.3 	vtPdf13
        // 1.4 	vtPdf14
        // 1.5 	vtPdf15
        // 1.6 	vtPdf16
        // 1.7 	vtPdf17
        // PDF/A-1a	vtPdf_A1a
        // PDF/A-1b	vtPdf_A1b
        // PDF/A-2a	vtPdf_A2a
        // PDF/A-2b	vtPdf_A2b
        // PDF/A-2u	vtPdf_A2u
        // PDF/A-3a	vtPdf_A3a
        // PDF/A-3b	vtPdf_A3b
        // PDF/A-3u	vtPdf_A3u
        //
        public PdfVersion PdfVersion
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPdfVersion();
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
