using System;
using System.Runtime.InteropServices;
namespace IDRSNET
{
    /// <summary>
    /// Wraps a native CPptxOutputParams. Destroy frees it only when it came from Create or was
    /// adopted with isFromCreate true.
    /// </summary>
    internal class WGPptxOutputParams : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Creates new Pptx output parameters for an output file
        /// </summary>
        /// <param name="evSlideSize">The desired slide size in the output Pptx to be generated</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        /// <returns>Upon successful completion, returns a pointer to the new object. Returns NULL upon failure, details instead a 0 error code.</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPptxOutputParams_Create(SlideSize evSlideSize, ref idrs_exception pargException);
        /// <summary>
        /// this function destroys and frees a CPptxOutputParams.
        /// </summary>
        /// <param name="argCPptxOutputParams">An object whose type is derived from CPptxOutputParams.</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPptxOutputParams_Destroy(IntPtr argCPptxOutputParams, ref idrs_exception pargException);
        /// <summary>
        /// Returns true(=1), if the passed pointer is a null pointer
        /// </summary>
        /// <param name="argCObjPtr">A c object pointer</param>
        /// <returns>returns '1', if the passed pointer is a null pointer, otherwise '0'.</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        /// <summary>
        /// Returns the slide size of the Pptx file creation
        /// </summary>
        /// <param name="argCPptxOutputParams">An object whose type is derived from CPptxOutputParams</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        /// <returns>The slide size to be used in an Pptx output</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern SlideSize CPptxOutputParams_GetSlideSize(IntPtr argCPptxOutputParams, ref idrs_exception pargException);
        /// <summary>
        /// Gets the jpeg compression options to use within the generated Pptx file
        /// </summary>
        /// <param name="argCPptxOutputParams">An object whose type is derived from CPptxOutputParams</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        /// <returns>A pointer to a jpeg compression setting object, NULL on failure.</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPptxOutputParams_GetJpegCompressionOptions(IntPtr argCPptxOutputParams, ref idrs_exception pargException);
        /// <summary>
        /// Sets the jpeg compression options to use within the generated Pptx file
        /// </summary>
        /// <param name="argCPptxOutputParams">An object whose type is derived from CPptxOutputParams</param>
        /// <param name="argJpegCompressionOptions">Jpeg Compression Options to use within the generated Pptx</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPptxOutputParams_SetJpegCompressionOptions(IntPtr argCPptxOutputParams, IntPtr argJpegCompressionOptions, ref idrs_exception pargException);
        /// <summary>
        /// Adopts an existing pointer. By default it is borrowed and never freed by this wrapper.
        /// </summary>
        internal WGPptxOutputParams(IntPtr ptr, bool isFromCreate=false)
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;

        }

        internal IntPtr Create(SlideSize evSlideSize)
        {
            idrs_exception objException=new idrs_exception();
            // Cleared before the native call, so a failed creation that throws leaves nothing for
            // Destroy to free.
            m_isClassPointerFromCreate = false;
            // No managed range check is made on evSlideSize. Any rejection comes back from the
            // native call as CIDRSException.
            m_classPointer  =CPptxOutputParams_Create( evSlideSize, ref objException );
            if( objException.ErrorCode!=(int)idrs_errorCodes.IDRS_SUCCESS)
            {
                  throw new CIDRSException(objException);
            }
            // Set only after the error check passes.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        
        internal SlideSize GetSlideSize(  )
        {
            idrs_exception objException = new idrs_exception();
            SlideSize retval;
            retval = CPptxOutputParams_GetSlideSize( m_classPointer, ref objException );
            if ( objException.ErrorCode != (int) idrs_errorCodes.IDRS_SUCCESS ) {
                throw new CIDRSException( objException );
            }
            return retval;

        }
        
        internal CJpegCompressionOptions GetJpegCompressionOptions(  )
        {
            idrs_exception objException = new idrs_exception();
            IntPtr retval;
            retval = CPptxOutputParams_GetJpegCompressionOptions( m_classPointer, ref objException );
            if ( objException.ErrorCode != (int) idrs_errorCodes.IDRS_SUCCESS ) {
                throw new CIDRSException( objException );
            }
            // The wrapper is built before the null test. When native code returned a null object,
            // the wrapper is disposed and null is returned instead. Callers must therefore handle
            // a null result, not an empty wrapper.
            CJpegCompressionOptions retObjectJpegCompressionOptions = new CJpegCompressionOptions( retval, true );
            // free if a null object
            if( IsNullObject( retval ) == 1 )
            {
                retObjectJpegCompressionOptions.Dispose();
                retObjectJpegCompressionOptions = null;
            }
            return retObjectJpegCompressionOptions;
        }
        
        internal void SetJpegCompressionOptions( CJpegCompressionOptions argJpegCompressionOptions )
        {
            idrs_exception objException = new idrs_exception();
            // Passing null sends IntPtr.Zero to native code.
            CPptxOutputParams_SetJpegCompressionOptions( m_classPointer, (argJpegCompressionOptions != null) ? argJpegCompressionOptions.GetPointer() : IntPtr.Zero, ref objException );
            if ( objException.ErrorCode != (int) idrs_errorCodes.IDRS_SUCCESS ) {
                throw new CIDRSException( objException );
            }
        }
        internal WGPptxOutputParams(): base() { WrapperGlue.SetDllImportResolver();}
        internal void Destroy()
        {
             // Skips the native call for borrowed or already-freed pointers, so repeated Dispose
             // calls do nothing.
             if(  m_isClassPointerFromCreate==false ||  m_classPointer==IntPtr.Zero )
                    return;
            idrs_exception objException=new idrs_exception();
            CPptxOutputParams_Destroy(m_classPointer, ref objException );
            if( objException.ErrorCode!=(int)idrs_errorCodes.IDRS_SUCCESS)
               {
                    throw new CIDRSException(objException);
                }
            // Reached only if the native destroy succeeded. Otherwise the pointer stays set and a
            // later Destroy tries again.
            m_classPointer=IntPtr.Zero;
        
            }
              //// IDisposable

        /// <summary>
        /// Implements the IDisposable interface to clean the resources
        /// </summary>
        public void Dispose()
        {
           Destroy();
           GC.SuppressFinalize(this);
          }

        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// The adopted pointer is marked as borrowed, so Destroy will not free it.
        /// </summary>
        internal  void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
