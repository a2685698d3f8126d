using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    /// <summary>
    /// For using additional built-in image preprocessing routines.
    /// </summary>
    internal class WGBarcodeEnginePreprocessWhitePixelsRemoval : WrapperGlue, IDisposable
    {
        [DllImport("idrs", EntryPoint = "CBarcodeEnginePreprocessWhitePixelsRemoval_Create2", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeEnginePreprocessWhitePixelsRemoval_Create2(
    ref idrs_exception   pargException
        );

        [DllImport("idrs", EntryPoint = "CBarcodeEnginePreprocessWhitePixelsRemoval_Destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeEnginePreprocessWhitePixelsRemoval_Destroy(IntPtr argCBarcodeEnginePreprocessWhitePixelsRemoval,
    ref idrs_exception   pargException
        );

        [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", EntryPoint = "CBarcodeEnginePreprocessWhitePixelsRemoval_Preprocess", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_ERROR CBarcodeEnginePreprocessWhitePixelsRemoval_Preprocess(IntPtr argCBarcodeEnginePreprocessWhitePixelsRemoval, IntPtr argImage,
    ref idrs_exception   pargException
        );

        /// <summary>
        /// Wraps an existing unmanaged pointer.
        /// </summary>
        /// <param name="ptr"></param>
        /// <param name="isFromCreate"></param>
        internal WGBarcodeEnginePreprocessWhitePixelsRemoval(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();

            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// Creates a new object based on the white pixels removal method.
        /// </summary>
        /// <returns></returns>
        internal IntPtr Create()
        {
            idrs_exception exp = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CBarcodeEnginePreprocessWhitePixelsRemoval_Create2(
                    ref exp
                );

            if (exp.ErrorCode != 0)
            {
                throw new CIDRSException(exp);
            }

            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /// <summary>
        /// Preprocesses an image to remove white pixels by the morphological closing method to enhance barcode finding and image decoding.
        /// </summary>
        /// <param name="argImage"></param>
        internal IDRS_ERROR Preprocess(CImage argImage)
        {
            idrs_exception exp = new idrs_exception();
            IDRS_ERROR retval = CBarcodeEnginePreprocessWhitePixelsRemoval_Preprocess(m_classPointer, (argImage == null ? IntPtr.Zero : argImage.GetPointer()),
                    ref exp
                );

            if (exp.ErrorCode != 0)
            {
                throw new CIDRSException(exp);
            }

            return retval;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        internal WGBarcodeEnginePreprocessWhitePixelsRemoval()
        {
            SetDllImportResolver();
        }

        /// <summary>
        /// Destroys the internal object created by the Creator itself.
        /// </summary>
        internal void Destroy()
        {
            if (m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
            {
                return;
            }

            idrs_exception exp = new idrs_exception();
            CBarcodeEnginePreprocessWhitePixelsRemoval_Destroy(m_classPointer,
                    ref exp
                );

            if (exp.ErrorCode != 0)
            {
                throw new CIDRSException(exp);
            }

            m_classPointer = IntPtr.Zero;
        }

        /// <summary>
        /// Disposing.
        /// </summary>
        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the pointer of object.
        /// </summary>
        /// <returns></returns>
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// Sets the handle pointer.
        /// </summary>
        /// <param name="ptr"></param>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            // Mark that this object is NOT created by this class.  
            // Called functions should take note, if need be, to call Destroy at the end of their run.
            m_isClassPointerFromCreate = false;   
        }
    }
}
