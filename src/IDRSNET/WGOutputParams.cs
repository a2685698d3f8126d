/*
 * Reads the output format of a native output parameters object through P/Invoke and raises a
 * CIDRSException when the native call reports a nonzero ErrorCode. No native create or destroy
 * entry point is declared, so the object is reached only through a pointer given to the
 * constructor or to SetPointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace IDRSNET
{
    //-------------------------------------------------------------------------
    // Class: WGOutputParams
    //
    //-------------------------------------------------------------------------
    internal class WGOutputParams : WrapperGlue, IDisposable
    {

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern OutputFormat COutputParams_GetOutputFormat(IntPtr argCOutputParams,
        ref idrs_exception pargException);

        internal WGOutputParams(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal OutputFormat GetOutputFormat()
        {
            idrs_exception exception = new idrs_exception();
            OutputFormat result = COutputParams_GetOutputFormat(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            return result;
        }

        internal WGOutputParams()
        {
            SetDllImportResolver();

        }

        /// <summary>
        /// Makes no native call, so the native object is not released through this wrapper; only
        /// finalization is suppressed.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
