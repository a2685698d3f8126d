/*
 * Wraps a native IDRS text-element alternative, giving access to its text value, OCR confidence
 * and local score. Each accessor calls a Cdecl export with a fresh idrs_exception and throws
 * CIDRSException when the ErrorCode is non-zero. Text moves through short-lived WGidrs_string
 * wrappers. m_classPointer holds the native object, and m_isClassPointerFromCreate limits Destroy
 * to objects made by Create or passed in with isFromCreate true.
 */
#pragma warning disable CS0108


using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
#pragma warning restore CS0108
    internal class WGPageTextElementAlternative : WrapperGlue, IDisposable
    {
#pragma warning disable CS1591, CA1707, CA5393, CS3001, CS3002, CS0108

        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageTextElementAlternative_Create(ref idrs_exception pargException);

        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTextElementAlternative_Destroy(IntPtr argCPageTextElementAlternative, ref idrs_exception pargException);

        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageTextElementAlternative_GetTextValue(IntPtr argCPageTextElementAlternative, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTextElementAlternative_SetTextValue(IntPtr argCPageTextElementAlternative, IntPtr strTextValue, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint CPageTextElementAlternative_GetOcrConfidence(IntPtr argCPageTextElementAlternative, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTextElementAlternative_SetOcrConfidence(IntPtr argCPageTextElementAlternative, uint uiOcrConfidence, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint CPageTextElementAlternative_GetOcrLocalScore(IntPtr argCPageTextElementAlternative, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTextElementAlternative_SetOcrLocalScore(IntPtr argCPageTextElementAlternative, uint uiOcrLocalScore, ref idrs_exception pargException);



        /// <summary>
        /// Wraps an existing pointer; the default false leaves the native alternative alive when
        /// this wrapper is destroyed.
        /// </summary>
        internal WGPageTextElementAlternative(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create() {
            idrs_exception exc = new idrs_exception();
            // The owned flag is set only after a successful create, so a failed creation that
            // throws never leaves Destroy releasing that pointer.
            m_isClassPointerFromCreate = false;
            m_classPointer = CPageTextElementAlternative_Create(ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal string GetTextValue(){
            idrs_exception exc = new idrs_exception();

            IntPtr al0 = CPageTextElementAlternative_GetTextValue( m_classPointer,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
            // The native string wrapper is disposed by the using block right after its buffer is
            // copied into the returned managed string.
            using (WGidrs_string al1 = new WGidrs_string(al0,true)){
                string rv = al1.GetBuffer();
                return rv;
            }
        }
        internal void SetTextValue(string strTextValue){
            idrs_exception exc = new idrs_exception();
            // The native copy of strTextValue lives only for this call; the using block disposes
            // it even when the exception is thrown inside.
            using ( WGidrs_string argstrTextValue = new WGidrs_string(strTextValue)){

                CPageTextElementAlternative_SetTextValue(m_classPointer,argstrTextValue.GetPointer(),ref exc);
                if (exc.ErrorCode != 0){
                    throw new CIDRSException(exc);
                }
            }
        }
        internal uint GetOcrConfidence(){
            idrs_exception exc = new idrs_exception();

            // The unsigned confidence is passed through unchanged, with no range or scale applied
            // here.
            uint al0 = CPageTextElementAlternative_GetOcrConfidence( m_classPointer,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
            return al0;
        }
        internal void SetOcrConfidence(uint uiOcrConfidence){
            idrs_exception exc = new idrs_exception();
            CPageTextElementAlternative_SetOcrConfidence(m_classPointer,uiOcrConfidence,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
        }
        internal uint GetOcrLocalScore(){
            idrs_exception exc = new idrs_exception();

            uint al0 = CPageTextElementAlternative_GetOcrLocalScore( m_classPointer,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
            return al0;
        }
        internal void SetOcrLocalScore(uint uiOcrLocalScore){
            idrs_exception exc = new idrs_exception();
            CPageTextElementAlternative_SetOcrLocalScore(m_classPointer,uiOcrLocalScore,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
        }

#pragma warning restore CS1591, CA1707, CA5393, CS3001, CS3002, CS0108

        internal WGPageTextElementAlternative()
        {
            SetDllImportResolver();
        }

        internal void Destroy() {
            // Borrowed or already cleared pointers return at once; there is no cached array to
            // dispose here.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) {
                return;
            }
            idrs_exception exc = new idrs_exception();
            CPageTextElementAlternative_Destroy(m_classPointer, ref exc);
            if (exc.ErrorCode != 0) {
                throw new CIDRSException(exc);
            }
            // Zeroing the pointer after a successful native destroy makes a second Destroy or
            // Dispose return early.
            m_classPointer = IntPtr.Zero;

        }

        public void Dispose() {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer() { return m_classPointer; }
        /// <summary>
        /// Adopts a pointer as not owned, so Destroy will skip it; the previous pointer is
        /// overwritten, not released.
        /// </summary>
        internal void SetPointer(IntPtr ptr){
            m_classPointer = ptr ;
            m_isClassPointerFromCreate = false;
        }
    }
}
