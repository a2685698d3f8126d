/*
 * Wraps a native text-output parameter object that is created with a character encoding, which
 * GetCharacterEncoding reads back. Each native call fills an idrs_exception, and a nonzero
 * ErrorCode is rethrown as CIDRSException. Only a pointer created here, or one passed with
 * isFromCreate true, is freed by Destroy or Dispose. SetPointer adopts a borrowed pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGTextOutputParams : WrapperGlue, IDisposable
    {
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CTextOutputParams_Create(CharacterEncoding evCharacterEncoding, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CTextOutputParams_Destroy(IntPtr argCTextOutputParams, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern CharacterEncoding CTextOutputParams_GetCharacterEncoding(IntPtr argCTextOutputParams, ref idrs_exception pargException);
        /// <summary>
        /// isFromCreate true makes this wrapper responsible for the native object's destruction.
        /// </summary>
        internal WGTextOutputParams(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create(CharacterEncoding evCharacterEncoding)
            {
            idrs_exception argException = new idrs_exception();
            // Ownership is cleared before creation, so a failed call leaves Destroy with nothing
            // to free.
            m_isClassPointerFromCreate = false;
            m_classPointer = CTextOutputParams_Create(evCharacterEncoding, ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            // Ownership is set only after the native call succeeds.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        internal CharacterEncoding GetCharacterEncoding()
        {
            idrs_exception argException = new idrs_exception();
            // The encoding is returned unchanged from the native object.
            CharacterEncoding returnValueWG = CTextOutputParams_GetCharacterEncoding(m_classPointer, ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            return returnValueWG;
        }
        internal WGTextOutputParams()
        {
            SetDllImportResolver();
        }
        internal void Destroy()
        {
            // Borrowed or already-destroyed pointers are skipped, which makes a second Dispose do
            // nothing.
            if (m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
            {
                return;
            }
            idrs_exception argException = new idrs_exception();
            CTextOutputParams_Destroy(m_classPointer, ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            // The pointer is cleared only after a successful native destroy, so a failure can be
            // retried.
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
        /// The adopted pointer is treated as borrowed and is never destroyed here.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
} // namespace IDRSNET
