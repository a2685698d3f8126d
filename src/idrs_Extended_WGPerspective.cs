using System;
using System.Runtime.InteropServices;
namespace IDRSNET
{
    /// <summary>
    /// Wraps a native CPerspective pointer. Destroy frees that pointer only if it came from Create
    /// or the constructor was given isFromCreate true. Borrowed pointers are left to whoever owns
    /// them.
    /// </summary>
    internal class WGPerspective : WrapperGlue, IDisposable
    {
        /// <summary>
        /// this function creates a derived class of CPerspective
        /// </summary>
        /// <param name="objIdrs">An IDRS object containing a valid state</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        /// <returns>A new CPerspective</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPerspective_Create(IntPtr objIdrs, ref idrs_exception pargException);
        /// <summary>
        /// this function destroys and frees a CPerspective.
        /// </summary>
        /// <param name="argCPerspective">An object whose type is derived from CPerspective.</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPerspective_Destroy(IntPtr argCPerspective, ref idrs_exception pargException);
        /// <summary>
        /// Returns true(=1), if the passed pointer is a null pointer
        /// </summary>
        /// <param name="argCObjPtr">A c object pointer</param>
        /// <returns>returns '1', if the passed pointer is a null pointer, otherwise '0'.</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        /// <summary>
        /// Detects the corners of the physical document within an image.
        /// </summary>
        /// <param name="argCPerspective">An object whose type is derived from CPerspective.</param>
        /// <param name="argImage">A IDRS image</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        /// <returns>A pointer to an image</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern PerspectiveCorners CPerspective_DetectDocumentCorners(IntPtr argCPerspective, IntPtr argImage, ref idrs_exception pargException);
        /// <summary>
        /// This function corrects the perspective of an image based on the corner points detected in function OutputParams_DetectDocumentCorners().
        /// </summary>
        /// <param name="argCPerspective">An object whose type is derived from CPerspective.</param>
        /// <param name="argImage">A IDRS image</param>
        /// <param name="stPerspectiveCorners">The Perspecive Corners</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPerspective_CorrectPerspective(IntPtr argCPerspective, IntPtr argImage, ref PerspectiveCorners stPerspectiveCorners, ref idrs_exception pargException);
        /// <summary>
        /// Sets whether the perspective corrector should return the entire original frame or crop it to the detected document area.
        /// </summary>
        /// <param name="argCPerspective">Pointer to a perspective corrector.</param>
        /// <param name="bCropToDocumentArea">If true, the output image will be cropped to the detected document area. Otherwise, the output will be warped but not cropped, resulting in some black margins in the frame.</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPerspective_SetCropToDocumentArea(IntPtr argCPerspective, int bCropToDocumentArea, ref idrs_exception pargException);
        /// <summary>
        /// Gets whether the perspective corrector return the whole frame or crop it to the detected document area.
        /// </summary>
        /// <param name="argCPerspective">Pointer to a perspective correction.</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        /// <returns>If true, the output image will be cropped to the detected document area. Otherwise, the output will be warped but not cropped, resulting in some black margins in the frame.</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPerspective_GetCropToDocumentArea(IntPtr argCPerspective, ref idrs_exception pargException);
        /// <summary>
        /// Adopts an existing native pointer. With the default isFromCreate of false, Destroy and
        /// Dispose never free it.
        /// </summary>
        internal WGPerspective(IntPtr ptr, bool isFromCreate=false)
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;

        }

        internal IntPtr Create(CIDRS objIdrs)
        {
            idrs_exception objException=new idrs_exception();
            // The ownership flag is cleared before the native call. If creation fails and throws,
            // Destroy will not try to free whatever pointer was stored on the next line.
            m_isClassPointerFromCreate = false;
            m_classPointer  =CPerspective_Create( (objIdrs!=null)?objIdrs.GetPointer():IntPtr.Zero , ref objException );
            if( objException.ErrorCode!=(int)idrs_errorCodes.IDRS_SUCCESS)
            {
                  throw new CIDRSException(objException);
            }
            // Ownership is claimed only after the error code is checked, so Destroy frees only an
            // object that was created successfully.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        
        /// <summary>
        /// A null image is passed to native code as IntPtr.Zero, and any error reported there
        /// surfaces as CIDRSException. The corners come back by value and are copied into a new
        /// managed CPerspectiveCorners.
        /// </summary>
        internal CPerspectiveCorners DetectDocumentCorners( CImage argImage )
        {
            idrs_exception objException = new idrs_exception();
            PerspectiveCorners retval;
            retval = CPerspective_DetectDocumentCorners( m_classPointer, (argImage != null) ? argImage.GetPointer() : IntPtr.Zero, ref objException );
            if ( objException.ErrorCode != (int) idrs_errorCodes.IDRS_SUCCESS ) {
                throw new CIDRSException( objException );
            }
            return new CPerspectiveCorners( retval );

        }
        
        internal void CorrectPerspective( CImage argImage, CPerspectiveCorners stPerspectiveCorners )
        {
            idrs_exception objException = new idrs_exception();
            PerspectiveCorners nativeArg = new PerspectiveCorners(stPerspectiveCorners);
            CPerspective_CorrectPerspective( m_classPointer, (argImage != null) ? argImage.GetPointer() : IntPtr.Zero, ref nativeArg, ref objException );
            if ( objException.ErrorCode != (int) idrs_errorCodes.IDRS_SUCCESS ) {
                throw new CIDRSException( objException );
            }
            stPerspectiveCorners.Update( nativeArg );
        }
        
        internal void SetCropToDocumentArea( bool bCropToDocumentArea )
        {
            idrs_exception objException = new idrs_exception();
            // The native side takes an int flag, so true becomes 1 and false becomes 0.
            CPerspective_SetCropToDocumentArea( m_classPointer, (bCropToDocumentArea) ? 1 : 0, ref objException );
            if ( objException.ErrorCode != (int) idrs_errorCodes.IDRS_SUCCESS ) {
                throw new CIDRSException( objException );
            }
        }
        
        internal bool GetCropToDocumentArea()
        {
            idrs_exception objException = new idrs_exception();
            int retval;
            retval = CPerspective_GetCropToDocumentArea( m_classPointer, ref objException );
            if ( objException.ErrorCode != (int) idrs_errorCodes.IDRS_SUCCESS ) {
                throw new CIDRSException( objException );
            }
            // Any nonzero native value counts as true.
            return ((retval) != 0) ? true : false;

        }
        internal WGPerspective(): base() { WrapperGlue.SetDllImportResolver();}
        internal void Destroy()
        {
             // Returns without a native call for a borrowed pointer or one already freed, so a
             // second Destroy or Dispose does nothing.
             if(  m_isClassPointerFromCreate==false ||  m_classPointer==IntPtr.Zero )
                    return;
            idrs_exception objException=new idrs_exception();
            CPerspective_Destroy(m_classPointer, ref objException );
            if( objException.ErrorCode!=(int)idrs_errorCodes.IDRS_SUCCESS)
               {
                    throw new CIDRSException(objException);
                }
            // Zeroed only after a successful destroy. If the native call throws, the pointer and
            // the ownership flag stay as they were.
            m_classPointer=IntPtr.Zero;
        
            }
              //// IDisposable

        /// <summary>
        /// Implements the IDisposable interface to clean the resources
        /// </summary>
        public void Dispose()
        {
           // If Destroy throws, SuppressFinalize is not reached.
           Destroy();
           GC.SuppressFinalize(this);
          }

        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// The new pointer is treated as borrowed, so Destroy will never free it.
        /// </summary>
        internal  void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
