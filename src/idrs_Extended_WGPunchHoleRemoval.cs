using System;
using System.Runtime.InteropServices;
namespace IDRSNET
{
    /// <summary>
    /// Wraps a native CPunchHoleRemoval. Destroy frees it only when it came from Create or was
    /// adopted with isFromCreate true.
    /// </summary>
    internal class WGPunchHoleRemoval : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Creates a new Punch Hole Removal object
        /// </summary>
        /// <param name="argIDRS">An IDRS object</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        /// <returns>A new Punch Hole Removal</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPunchHoleRemoval_Create(IntPtr argIDRS, ref idrs_exception pargException);
        /// <summary>
        /// this function destroys and frees a CPunchHoleRemoval.
        /// </summary>
        /// <param name="argCPunchHoleRemoval">An object whose type is derived from CPunchHoleRemoval.</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPunchHoleRemoval_Destroy(IntPtr argCPunchHoleRemoval, ref idrs_exception pargException);
        /// <summary>
        /// Returns true(=1), if the passed pointer is a null pointer
        /// </summary>
        /// <param name="argCObjPtr">A c object pointer</param>
        /// <returns>returns '1', if the passed pointer is a null pointer, otherwise '0'.</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        /// <summary>
        /// Removes punch hole from an image.
        /// </summary>
        /// <param name="argCPunchHoleRemoval">An object whose type is derived from CPunchHoleRemoval.</param>
        /// <param name="argImage">A IDRS image</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPunchHoleRemoval_RemovePunchHole(IntPtr argCPunchHoleRemoval, IntPtr argImage, ref idrs_exception pargException);
        /// <summary>
        /// Adopts an existing pointer. With the default isFromCreate of false, it is never freed
        /// here.
        /// </summary>
        internal WGPunchHoleRemoval(IntPtr ptr, bool isFromCreate=false)
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;

        }

        internal IntPtr Create(CIDRS argIDRS)
        {
            idrs_exception objException=new idrs_exception();
            // Cleared before the native call, so a failed creation that throws is not freed later
            // by Destroy.
            m_isClassPointerFromCreate = false;
            // A null CIDRS is passed as IntPtr.Zero. Whether that is accepted is decided by the
            // native call and reported through the exception structure.
            m_classPointer  =CPunchHoleRemoval_Create( (argIDRS!=null)?argIDRS.GetPointer():IntPtr.Zero , ref objException );
            if( objException.ErrorCode!=(int)idrs_errorCodes.IDRS_SUCCESS)
            {
                  throw new CIDRSException(objException);
            }
            // Ownership is taken only after the error check succeeds.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        
        internal void RemovePunchHole( CImage argImage )
        {
            idrs_exception objException = new idrs_exception();
            // A null image reaches native code as IntPtr.Zero. Any failure there surfaces as
            // CIDRSException.
            CPunchHoleRemoval_RemovePunchHole( m_classPointer, (argImage != null) ? argImage.GetPointer() : IntPtr.Zero, ref objException );
            if ( objException.ErrorCode != (int) idrs_errorCodes.IDRS_SUCCESS ) {
                throw new CIDRSException( objException );
            }
        }
        internal WGPunchHoleRemoval(): base() { WrapperGlue.SetDllImportResolver();}
        internal void Destroy()
        {
             // Borrowed or already-freed pointers are skipped, so calling Destroy or Dispose again
             // does nothing.
             if(  m_isClassPointerFromCreate==false ||  m_classPointer==IntPtr.Zero )
                    return;
            idrs_exception objException=new idrs_exception();
            CPunchHoleRemoval_Destroy(m_classPointer, ref objException );
            if( objException.ErrorCode!=(int)idrs_errorCodes.IDRS_SUCCESS)
               {
                    throw new CIDRSException(objException);
                }
            // Cleared only after a successful destroy. If the native call throws, the pointer
            // stays set for a retry.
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

        internal  void SetPointer(IntPtr ptr)
        {
            // The new pointer is treated as borrowed, and Destroy will never free it.
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
