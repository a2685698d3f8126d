using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    /// <summary>
    /// For setting page specific parameters during Barcode Recognition - PDF/TIFF image.
    /// </summary>
    internal class WGBarcodePageParams : WrapperGlue, IDisposable
    {
        [DllImport("idrs", EntryPoint = "CBarcodePageParams_Create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodePageParams_Create(
    ref idrs_exception   pargException
        );

        [DllImport("idrs", EntryPoint = "CBarcodePageParams_Create2", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodePageParams_Create2(IntPtr argBarcodeContext,
    ref idrs_exception   pargException
        );

        [DllImport("idrs", EntryPoint = "CBarcodePageParams_Destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodePageParams_Destroy(IntPtr argCBarcodePageParams,
    ref idrs_exception   pargException
        );

        [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", EntryPoint = "CBarcodePageParams_GetContext", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodePageParams_GetContext(IntPtr argCBarcodePageParams,
    ref idrs_exception   pargException
        );

        [DllImport("idrs", EntryPoint = "CBarcodePageParams_SetContext", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodePageParams_SetContext(IntPtr argCBarcodePageParams, IntPtr argContext,
    ref idrs_exception   pargException
        );

        /// <summary>
        /// Wraps an existing unmanaged pointer.
        /// </summary>
        /// <param name="ptr"></param>
        /// <param name="isFromCreate"></param>
        internal WGBarcodePageParams(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();

            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// Creates a new object for BarCode Page Params type.
        /// </summary>
        /// <returns></returns>
        internal IntPtr Create()
        {
            idrs_exception exp = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CBarcodePageParams_Create(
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
        /// Creates a new object based on the input template with the user specified barcode context specific to the page..
        /// </summary>
        /// <param name="argBarcodeContext"></param>
        /// <returns></returns>
        internal IntPtr Create(CBarcodeContext argBarcodeContext)
        {
            idrs_exception exp = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CBarcodePageParams_Create2((argBarcodeContext == null ? IntPtr.Zero : argBarcodeContext.GetPointer()), 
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
        /// Retrieves the current barcode context property from the barcode page params.
        /// </summary>
        /// <returns></returns>
        internal CBarcodeContext GetContext()
        {
            idrs_exception exp = new idrs_exception();
            IntPtr retval = CBarcodePageParams_GetContext(m_classPointer, 
                    ref exp
                );

            if (exp.ErrorCode != 0)
            {
                throw new CIDRSException(exp);
            }

            CBarcodeContext ins = new CBarcodeContext(retval, true);
            if (IsNullObject(retval) == 1)
            {
                ins.Dispose();
                return null;
            }
            else
            {
                return ins;
            }
        }

        /// <summary>
        /// Assigns the barcode context to be used in the current page.
        /// </summary>
        /// <param name="argContext"></param>
        internal void SetContext(CBarcodeContext argContext)
        {
            idrs_exception exp = new idrs_exception();
            CBarcodePageParams_SetContext(m_classPointer, (argContext == null ? IntPtr.Zero : argContext.GetPointer()), 
                    ref exp
                );

            if (exp.ErrorCode != 0)
            {
                throw new CIDRSException(exp);
            }

        }

        /// <summary>
        /// Constructor
        /// </summary>
        internal WGBarcodePageParams()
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
            CBarcodePageParams_Destroy(m_classPointer,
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
