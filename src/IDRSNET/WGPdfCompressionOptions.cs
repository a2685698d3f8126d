using System;
using System.Runtime.InteropServices; // DllImport

#pragma warning disable CS8632 // nullable warning
#pragma warning disable CS1591 // no comments warning

namespace IDRSNET
{
    /// <summary>
    ///   <para>Defines a structure of options that can be supplied to the library, when a PDF is selected for compression.</para>
    /// </summary>
    /// <include file='Pdfenh_CPdfCompressionOptions.xml' path='Class[@name="CPdfCompressionOptions"]/TypeTags/*' />
    internal class WGPdfCompressionOptions : WrapperGlue, IDisposable
    {
        //Class Import Create Declaration
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern nint CPdfCompressionOptions_Create(ref idrs_exception pargException);

        //Class Import Destroy Declaration
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPdfCompressionOptions_Destroy(nint argCPdfCompressionOptions, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(nint argCObjPtr);

        //Set/Get Method Declarations
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPdfCompressionOptions_SetCompressionQuality(nint argCPdfCompressionOptions, CompressionQuality evCompressionQuality, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern CompressionQuality CPdfCompressionOptions_GetCompressionQuality(nint argCPdfCompressionOptions, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPdfCompressionOptions_SetBitonalFormat(nint argCPdfCompressionOptions, ImageFormat evBitonalFormat, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern ImageFormat CPdfCompressionOptions_GetBitonalFormat(nint argCPdfCompressionOptions, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPdfCompressionOptions_SetColorFormat(nint argCPdfCompressionOptions, ImageFormat evColorFormat, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern ImageFormat CPdfCompressionOptions_GetColorFormat(nint argCPdfCompressionOptions, ref idrs_exception pargException);

        //CLASS CONSTRUCTOR
        internal WGPdfCompressionOptions(nint ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        //Create Class
        internal nint Create()
        {
            idrs_exception exception = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CPdfCompressionOptions_Create(ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }


        //Setting class properties

        /// <summary>
        ///   <para>Specifies the PDF compression quality, for lossy compression of pages that contain images. The default value is CQ_BALANCED.</para>
        /// </summary>
        /// <include file='Pdfenh_CPdfCompressionOptions.xml' path='Class[@name="CPdfCompressionOptions"]/SetCompressionQuality/TypeTags/*' />
        internal void SetCompressionQuality(CompressionQuality evCompressionQuality)
        {
            idrs_exception exception = new idrs_exception();
            CPdfCompressionOptions_SetCompressionQuality(m_classPointer, evCompressionQuality, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }
        
        /// <summary>
        ///   <para>Specifies the PDF compression quality, for lossy compression of pages that contain images. The default value is CQ_BALANCED.</para>
        /// </summary>
        /// <include file='Pdfenh_CPdfCompressionOptions.xml' path='Class[@name="CPdfCompressionOptions"]/GetCompressionQuality/TypeTags/*' />
        internal CompressionQuality GetCompressionQuality()
        {
            idrs_exception exception = new idrs_exception();
            CompressionQuality returnValue = CPdfCompressionOptions_GetCompressionQuality(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            return returnValue;
        }
        
        /// <summary>
        ///   <para>Specifies the internal image format for re-compression of bi-tonal images found in the original PDF. In the default case, when the property is set to IF_AUTO, then TIFF G4 format is used to maximize compression ratio, but images with font or other thin (usually red) text may suffer glyph losses (please make sure to check the output in such cases). There are '_TEXT' enumeration values for all explicitly suitable formats to compress text: the 'COMPRESSED_TEXT_JBIG2_LOSSLESS' and 'COMPRESSED_PCL_RASTER_MMR' formats. Use those formats to better retain sharp pixels of fonts and text drawings. JBIG2 format is enabled only if incoming PDF is linearized, there are no per-page OCR documents and the product is licensed for PDF/A-2 and above (JBIG2 is required for PDF/A-2b and above).</para>
        /// </summary>
        /// <include file='Pdfenh_CPdfCompressionOptions.xml' path='Class[@name="CPdfCompressionOptions"]/SetBitonalFormat/TypeTags/*' />
        internal void SetBitonalFormat(ImageFormat evBitonalFormat)
        {
            idrs_exception exception = new idrs_exception();
            CPdfCompressionOptions_SetBitonalFormat(m_classPointer, evBitonalFormat, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }
        
        /// <summary>
        ///   <para>Returns the internal image format for re-compression of bi-tonal images found in the original PDF. In the default case, when the property is set to IF_AUTO, then TIFF G4 format is used to maximize compression ratio, but images with font or other thin (usually red) text may suffer glyph losses (please make sure to check the output in such cases). There are '_TEXT' enumeration values for all explicitly suitable formats to compress text: the 'COMPRESSED_TEXT_JBIG2_LOSSLESS' and 'COMPRESSED_PCL_RASTER_MMR' formats. Use those formats to better retain sharp pixels of fonts and text drawings. JBIG2 format is enabled only if incoming PDF is linearized, there are no per-page OCR documents and the product is licensed for PDF/A-2 and above (JBIG2 is required for PDF/A-2b and above).</para>
        /// </summary>
        /// <include file='Pdfenh_CPdfCompressionOptions.xml' path='Class[@name="CPdfCompressionOptions"]/GetBitonalFormat/TypeTags/*' />
        internal ImageFormat GetBitonalFormat()
        {
            idrs_exception exception = new idrs_exception();
            ImageFormat returnValue = CPdfCompressionOptions_GetBitonalFormat(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            return returnValue;
        }
        
        /// <summary>
        ///   <para>Specifies the internal image format for re-compression of color images found in the original PDF. When set to IF_AUTO, then JPEG/JPEG2000 formats are used to compress natural color images, and Flate format is used to maximize compression ratio for graphics images. Photographed color documents are compressed at 25 dpi resolution.</para>
        /// </summary>
        /// <include file='Pdfenh_CPdfCompressionOptions.xml' path='Class[@name="CPdfCompressionOptions"]/SetColorFormat/TypeTags/*' />
        internal void SetColorFormat(ImageFormat evColorFormat)
        {
            idrs_exception exception = new idrs_exception();
            CPdfCompressionOptions_SetColorFormat(m_classPointer, evColorFormat, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }
        
        /// <summary>
        ///   <para>Returns the internal image format for re-compression of color images found in the original PDF. When set to IF_AUTO, then JPEG/JPEG2000 formats are used to compress natural color images, and Flate format is used to maximize compression ratio for graphics images. Photographed color documents are compressed at 25 dpi resolution.</para>
        /// </summary>
        /// <include file='Pdfenh_CPdfCompressionOptions.xml' path='Class[@name="CPdfCompressionOptions"]/GetColorFormat/TypeTags/*' />
        internal ImageFormat GetColorFormat()
        {
            idrs_exception exception = new idrs_exception();
            ImageFormat returnValue = CPdfCompressionOptions_GetColorFormat(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            return returnValue;
        }
        
        

        internal WGPdfCompressionOptions()
        {
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            if (m_isClassPointerFromCreate && m_classPointer != IntPtr.Zero)
            {
                idrs_exception exception = new idrs_exception();
                CPdfCompressionOptions_Destroy(m_classPointer, ref exception);
                if (exception.ErrorCode != 0)
                {
                    throw new CIDRSException(exception);
                }
                m_classPointer = IntPtr.Zero;
            }
        }

        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal nint GetPointer()
        {
            return m_classPointer;
        }

        internal void SetPointer(nint ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
