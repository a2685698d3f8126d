/*
 * Wraps a native IDRS text-element object, exposing its polygon, text, language, style, OCR
 * confidence, local score and list of alternatives through internal methods. Each method forwards
 * to a Cdecl export with a fresh idrs_exception and throws CIDRSException on a non-zero ErrorCode.
 * Strings cross the boundary as WGidrs_string wrappers that are disposed right after each call.
 * m_isClassPointerFromCreate decides whether Destroy releases the native object. The alternatives
 * array returned by GetAlternatives is cached in m_objarrGetAlternatives and disposed by Destroy
 * before the element.
 */
#pragma warning disable CS0108


using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
#pragma warning restore CS0108
    internal class WGPageTextElement : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Cache of the alternatives array wrapper; GetAlternatives reuses it while the native
        /// handle is unchanged, and Destroy disposes it.
        /// </summary>
        internal CIDRSObjArray<CPageTextElementAlternative> m_objarrGetAlternatives;
#pragma warning disable CS1591, CA1707, CA5393, CS3001, CS3002, CS0108

        /// <summary>
        /// Releases a native array handle; GetAlternatives calls it when the returned handle
        /// duplicates the cached one.
        /// </summary>
        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageTextElement_Create(ref idrs_exception pargException);

        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTextElement_Destroy(IntPtr argCPageTextElement, ref idrs_exception pargException);

        /// <summary>
        /// Returns 1 for a null native object; GetBoundingPolygon and GetStyle use it to decide
        /// whether to return null instead of a wrapper.
        /// </summary>
        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageTextElement_GetBoundingPolygon(IntPtr argCPageTextElement, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTextElement_SetBoundingPolygon(IntPtr argCPageTextElement, IntPtr argBoundingPolygon, ref idrs_exception pargException);


        /// <summary>
        /// Returns a native string handle that GetTextValue wraps in WGidrs_string to copy out and
        /// then release.
        /// </summary>
        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageTextElement_GetTextValue(IntPtr argCPageTextElement, ref idrs_exception pargException);


        /// <summary>
        /// Takes a native string handle, so SetTextValue must build a WGidrs_string from the
        /// managed text first.
        /// </summary>
        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTextElement_SetTextValue(IntPtr argCPageTextElement, IntPtr strTextValue, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern Language CPageTextElement_GetLanguage(IntPtr argCPageTextElement, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageTextElement_GetStyle(IntPtr argCPageTextElement, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint CPageTextElement_GetOcrConfidence(IntPtr argCPageTextElement, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTextElement_SetOcrConfidence(IntPtr argCPageTextElement, uint uiOcrConfidence, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint CPageTextElement_GetOcrLocalScore(IntPtr argCPageTextElement, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTextElement_SetOcrLocalScore(IntPtr argCPageTextElement, uint uiOcrLocalScore, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageTextElement_GetAlternatives(IntPtr argCPageTextElement, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTextElement_SetLanguage(IntPtr argCPageTextElement, Language evLanguage, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTextElement_SetStyle(IntPtr argCPageTextElement, IntPtr argStyle, ref idrs_exception pargException);


        [DllImport(CIDRSDllImportResolver.IDRS_DLL, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageTextElement_SetAlternatives(IntPtr argCPageTextElement, IntPtr xAlternatives, ref idrs_exception pargException);



        /// <summary>
        /// Wraps an existing pointer; with the default isFromCreate false, Destroy will not release
        /// the native element.
        /// </summary>
        internal WGPageTextElement(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create() {
            idrs_exception exc = new idrs_exception();
            // The flag stays false until creation succeeds, so an error thrown after
            // m_classPointer is assigned never makes Destroy release that pointer.
            m_isClassPointerFromCreate = false;
            m_classPointer = CPageTextElement_Create(ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal CPolygon GetBoundingPolygon()
        {
            idrs_exception exc = new idrs_exception();


            IntPtr al0 = CPageTextElement_GetBoundingPolygon(m_classPointer, ref exc);

            if (exc.ErrorCode != 0) {
                throw new CIDRSException(exc);
            }
            // The polygon wrapper is created before the null check; if IsNullObject returns 1 it
            // is disposed and null is returned, so a missing polygon shows up as null.
            CPolygon al1 = new CPolygon(al0, true);
            if (IsNullObject(al0) == 1) {
                al1.Dispose();
                return null;
            } else {
                return al1;
            }
        }
        internal void SetBoundingPolygon(CPolygon argBoundingPolygon) {
            idrs_exception exc = new idrs_exception();


            // Null maps to IntPtr.Zero; otherwise the polygon wrapper's pointer is passed.
            IntPtr argargBoundingPolygon = (argBoundingPolygon == null) ? (IntPtr.Zero) : (argBoundingPolygon.GetPointer()) ;


            CPageTextElement_SetBoundingPolygon(m_classPointer, argargBoundingPolygon, ref exc);

            if (exc.ErrorCode != 0) {
                throw new CIDRSException(exc);
            }

        }
        internal string GetTextValue(){
            idrs_exception exc = new idrs_exception();

            IntPtr al0 = CPageTextElement_GetTextValue( m_classPointer,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
            // The native string is wrapped, its buffer copied into a managed string, and the
            // wrapper disposed by the using block on return.
            using (WGidrs_string al1 = new WGidrs_string(al0,true)){
                string rv = al1.GetBuffer();
                return rv;
            }
        }
        internal void SetTextValue(string strTextValue){
            idrs_exception exc = new idrs_exception();
            // The managed text is turned into a native string that lives only for this call; the
            // using block disposes it even when the exception is thrown inside.
            using ( WGidrs_string argstrTextValue = new WGidrs_string(strTextValue)){

                CPageTextElement_SetTextValue(m_classPointer,argstrTextValue.GetPointer(),ref exc);
                if (exc.ErrorCode != 0){
                    throw new CIDRSException(exc);
                }
            }
        }
        internal Language GetLanguage(){
            idrs_exception exc = new idrs_exception();

            // The Language value comes straight from the native call with no conversion or check.
            Language al0 = CPageTextElement_GetLanguage( m_classPointer,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
            return al0;
        }
        internal CPageStyleTextElement GetStyle()
        {
            idrs_exception exc = new idrs_exception();


            IntPtr al0 = CPageTextElement_GetStyle(m_classPointer, ref exc);

            if (exc.ErrorCode != 0) {
                throw new CIDRSException(exc);
            }
            // Same null handling as GetBoundingPolygon: built, then disposed and replaced by null
            // when the native style is null.
            CPageStyleTextElement al1 = new CPageStyleTextElement(al0, true);
            if (IsNullObject(al0) == 1) {
                al1.Dispose();
                return null;
            } else {
                return al1;
            }
        }
        internal uint GetOcrConfidence(){
            idrs_exception exc = new idrs_exception();

            // The unsigned value is returned as is; no scale or range is applied on the managed
            // side.
            uint al0 = CPageTextElement_GetOcrConfidence( m_classPointer,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
            return al0;
        }
        internal void SetOcrConfidence(uint uiOcrConfidence){
            idrs_exception exc = new idrs_exception();
            CPageTextElement_SetOcrConfidence(m_classPointer,uiOcrConfidence,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
        }
        internal uint GetOcrLocalScore(){
            idrs_exception exc = new idrs_exception();

            uint al0 = CPageTextElement_GetOcrLocalScore( m_classPointer,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
            return al0;
        }
        internal void SetOcrLocalScore(uint uiOcrLocalScore){
            idrs_exception exc = new idrs_exception();
            CPageTextElement_SetOcrLocalScore(m_classPointer,uiOcrLocalScore,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
        }
        internal CIDRSObjArray<CPageTextElementAlternative> GetAlternatives(){
            idrs_exception exc = new idrs_exception();

            IntPtr al0 = CPageTextElement_GetAlternatives( m_classPointer,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
            // The first call wraps and caches the returned handle; later calls compare the new
            // handle with the cached wrapper's.
            if (m_objarrGetAlternatives == null) {
                m_objarrGetAlternatives = new CIDRSObjArray<CPageTextElementAlternative>(al0,true);
            } else {
                // A changed handle gets a new wrapper, which takes the cached wrapper's place and
                // is returned.
                if (m_objarrGetAlternatives.IsArrayPtrDifferent(al0)) {
                    CIDRSObjArray<CPageTextElementAlternative> al1 = new CIDRSObjArray<CPageTextElementAlternative>(al0,true);
                    m_objarrGetAlternatives = al1;
                } else {
                    // Unchanged handle: the duplicate handle from this call is released and the
                    // cached wrapper is returned.
                    ArrayInterface_Destroy(al0,ref exc);
                    if (exc.ErrorCode != 0){
                        throw new CIDRSException(exc);
                    }
                }
            }
            return m_objarrGetAlternatives;
        }
        internal void SetLanguage(Language evLanguage){
            idrs_exception exc = new idrs_exception();
            CPageTextElement_SetLanguage(m_classPointer,evLanguage,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
        }

        internal void SetStyle(CPageStyleTextElement argStyle) {
            idrs_exception exc = new idrs_exception();


            // A null style is sent as IntPtr.Zero, otherwise the style wrapper's pointer.
            IntPtr argargStyle = (argStyle == null) ? (IntPtr.Zero) : (argStyle.GetPointer()) ;


            CPageTextElement_SetStyle(m_classPointer, argargStyle, ref exc);

            if (exc.ErrorCode != 0) {
                throw new CIDRSException(exc);
            }

        }
        internal void SetAlternatives(CIDRSObjArray<CPageTextElementAlternative> xAlternatives){
            idrs_exception exc = new idrs_exception();

            // xAlternatives must not be null: GetPointer is called on it directly, so null throws
            // NullReferenceException before the native call, unlike the null-to-zero mapping in
            // SetStyle.
            IntPtr argxAlternatives = xAlternatives.GetPointer();
            CPageTextElement_SetAlternatives(m_classPointer,argxAlternatives,ref exc);
            if (exc.ErrorCode != 0){
                throw new CIDRSException(exc);
            }
        }

#pragma warning restore CS1591, CA1707, CA5393, CS3001, CS3002, CS0108

        /// <summary>
        /// Only sets up the DLL import resolver; a pointer must come from Create or SetPointer
        /// before other calls.
        /// </summary>
        internal WGPageTextElement()
        {
            SetDllImportResolver();
        }

        internal void Destroy() {
            // Returns at once for borrowed pointers and for a wrapper already destroyed, so
            // Destroy and Dispose may be called more than once.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) {
                return;
            }
            // The cached alternatives wrapper is disposed before the element that produced it is
            // destroyed.
            if (m_objarrGetAlternatives != null) m_objarrGetAlternatives.Dispose();
            idrs_exception exc = new idrs_exception();
            CPageTextElement_Destroy(m_classPointer, ref exc);
            if (exc.ErrorCode != 0) {
                throw new CIDRSException(exc);
            }
            // Zeroing the pointer makes later Destroy calls return early; if the native destroy
            // reports an error, the throw happens first and the pointer stays set.
            m_classPointer = IntPtr.Zero;

        }

        public void Dispose() {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer() { return m_classPointer; }
        /// <summary>
        /// Replaces the pointer without releasing the old one and marks the new one as not owned,
        /// so Destroy will skip it.
        /// </summary>
        internal void SetPointer(IntPtr ptr){
            m_classPointer = ptr ;
            m_isClassPointerFromCreate = false;
        }
    }
}
