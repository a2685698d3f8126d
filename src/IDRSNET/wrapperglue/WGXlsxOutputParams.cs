/*
 * Wraps a native XLSX output parameter object that is created with a spreadsheet layout and
 * carries optional JPEG compression options. The getters and setters pass the stored pointer to
 * native functions and rethrow any nonzero idrs_exception code as CIDRSException. A null native
 * options object is reported to callers as null, and null passed in is sent to the native side as
 * a zero pointer. Only a pointer created here, or one passed with isFromCreate true, is freed by
 * Destroy or Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGXlsxOutputParams : WrapperGlue, IDisposable
    {
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CXlsxOutputParams_Create(SpreadsheetLayout evSpreadsheetLayout, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CXlsxOutputParams_Destroy(IntPtr argCXlsxOutputParams, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern SpreadsheetLayout CXlsxOutputParams_GetSpreadsheetLayout(IntPtr argCXlsxOutputParams, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CXlsxOutputParams_GetJpegCompressionOptions(IntPtr argCXlsxOutputParams, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CXlsxOutputParams_SetJpegCompressionOptions(IntPtr argCXlsxOutputParams, IntPtr argJpegCompressionOptions, ref idrs_exception pargException);
        /// <summary>
        /// With isFromCreate true, this wrapper destroys the native object when it is disposed.
        /// </summary>
        internal WGXlsxOutputParams(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create(SpreadsheetLayout evSpreadsheetLayout)
            {
            idrs_exception argException = new idrs_exception();
            // Ownership is cleared before the call, so a failed creation is not later destroyed.
            m_isClassPointerFromCreate = false;
            m_classPointer = CXlsxOutputParams_Create(evSpreadsheetLayout, ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            // Ownership is recorded only after a successful creation.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        internal SpreadsheetLayout GetSpreadsheetLayout()
        {
            idrs_exception argException = new idrs_exception();
            SpreadsheetLayout returnValueWG = CXlsxOutputParams_GetSpreadsheetLayout(m_classPointer, ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            return returnValueWG;
        }
        internal CJpegCompressionOptions GetJpegCompressionOptions()
        {
            idrs_exception argException = new idrs_exception();
            IntPtr returnValueWG = CXlsxOutputParams_GetJpegCompressionOptions(m_classPointer, ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            // The pointer is wrapped before the null-object check, so the wrapper must be disposed
            // when that check fails.
            var returnValue = new CJpegCompressionOptions(returnValueWG,true);
            // A native null object is reported as null after its wrapper is disposed, so callers
            // see either real options or null.
            if (IsNullObject(returnValueWG) == 1)
            {
                returnValue.Dispose();
                return null; 
            }
            return returnValue;
        }
        internal void SetJpegCompressionOptions(CJpegCompressionOptions argJpegCompressionOptions)
        {
            idrs_exception argException = new idrs_exception();
            // Passing null sends a zero pointer, which is how the options are cleared on the
            // native side.
            CXlsxOutputParams_SetJpegCompressionOptions(m_classPointer, argJpegCompressionOptions==null?IntPtr.Zero:argJpegCompressionOptions.GetPointer(), ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
        }
        /// <summary>
        /// Holds no pointer until Create or SetPointer supplies one.
        /// </summary>
        internal WGXlsxOutputParams()
        {
            SetDllImportResolver();
        }
        internal void Destroy()
        {
            // Borrowed or already-destroyed pointers return early, so repeated calls are harmless.
            if (m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
            {
                return;
            }
            idrs_exception argException = new idrs_exception();
            CXlsxOutputParams_Destroy(m_classPointer, ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            // The pointer is zeroed only after the native destroy succeeds, so a failure leaves it
            // for a retry.
            m_classPointer = IntPtr.Zero;
        }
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
        /// Treats the pointer as borrowed so Destroy leaves it alone.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
} // namespace IDRSNET
