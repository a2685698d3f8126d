/*
 * Wraps a native page style paragraph. Its settings are horizontal alignment, margins, a main and
 * a drop cap CPageStyleFont, foreground and background colours, first line indentation, line
 * height and an array of CPageStyleTabulation. Each accessor calls one idrs export with a fresh
 * idrs_exception and throws CIDRSException on a nonzero ErrorCode. Struct values cross the
 * boundary as MarginInfo, IDRS_COLOR or IDRS_COLOR2 and are converted to or from CMarginInfo and
 * CIDRSColor. Setters pass the struct by reference and afterwards copy it back into the caller's
 * object. The tabulation array wrapper is cached between calls, and an owning instance disposes
 * that cache before destroying the native paragraph.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace IDRSNET
{
    internal class WGPageStyleParagraph : WrapperGlue, IDisposable
    {
    /// <summary>
    /// Last tabulation array returned by GetPageStyleTabulations; reused while the native array
    /// pointer stays the same, and disposed by Destroy only when this instance owns the paragraph.
    /// </summary>
    internal CIDRSObjArray <CPageStyleTabulation> m_objarrGetPageStyleTabulations;
        /***********************************************/
        /*         BEGIN Platform dependent code.      */
        /***********************************************/

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageStyleParagraph_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleParagraph_Destroy(IntPtr argCPageStyleParagraph, ref idrs_exception pargException);
 
        /// <summary>
        /// Returns 1 for a native pointer that refers to a null object; GetFont and GetDropCapFont
        /// use it to return null instead of a wrapper.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);


        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern HorizontalAlignment CPageStyleParagraph_GetHorizontalAlignment(IntPtr argCPageStyleParagraph, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern MarginInfo CPageStyleParagraph_GetMargins(IntPtr argCPageStyleParagraph, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageStyleParagraph_GetFont(IntPtr argCPageStyleParagraph, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageStyleParagraph_GetDropCapFont(IntPtr argCPageStyleParagraph, ref idrs_exception pargException);
        /// <summary>
        /// The colour getters bind to entry points with the _internal suffix and receive an
        /// IDRS_COLOR2, while the setters send an IDRS_COLOR, so reading and writing a colour use
        /// different struct types.
        /// </summary>
        [DllImport("idrs", EntryPoint = "CPageStyleParagraph_GetForegroundColor_internal", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_COLOR2 CPageStyleParagraph_GetForegroundColor(IntPtr argCPageStyleParagraph, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageStyleParagraph_GetBackgroundColor_internal", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_COLOR2 CPageStyleParagraph_GetBackgroundColor(IntPtr argCPageStyleParagraph, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageStyleParagraph_GetFirstLineIndentation(IntPtr argCPageStyleParagraph, ref idrs_exception pargException);
        /// <summary>
        /// Returns a native array handle that GetPageStyleTabulations either wraps or releases with
        /// ArrayInterface_Destroy.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageStyleParagraph_GetPageStyleTabulations(IntPtr argCPageStyleParagraph, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageStyleParagraph_GetLineHeight(IntPtr argCPageStyleParagraph, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleParagraph_SetHorizontalAlignment(IntPtr argCPageStyleParagraph, HorizontalAlignment evHorizontalAlignment, ref idrs_exception pargException);
        /// <summary>
        /// Margins and colours are passed by reference, so the native side can write into the
        /// struct; the setters copy that back afterwards.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleParagraph_SetMargins(IntPtr argCPageStyleParagraph, ref MarginInfo stMargins, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleParagraph_SetFont(IntPtr argCPageStyleParagraph, IntPtr argFont, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleParagraph_SetDropCapFont(IntPtr argCPageStyleParagraph, IntPtr argDropCapFont, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleParagraph_SetForegroundColor(IntPtr argCPageStyleParagraph, ref IDRS_COLOR stColor, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleParagraph_SetBackgroundColor(IntPtr argCPageStyleParagraph, ref IDRS_COLOR stColor, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleParagraph_SetFirstLineIndentation(IntPtr argCPageStyleParagraph, int iFirstLineIndentation, ref idrs_exception pargException);
        /// <summary>
        /// Receives the pointer held by a CIDRSObjArray rather than marshalled elements.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleParagraph_SetPageStyleTabulations(IntPtr argCPageStyleParagraph, IntPtr xPageStyleTabulation, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleParagraph_SetLineHeight(IntPtr argCPageStyleParagraph, int iLineHeight, ref idrs_exception pargException);

        /***********************************************/
        /*           END Platform dependent code.       */
        /***********************************************/

        internal WGPageStyleParagraph(IntPtr ptr, bool isFromCreate = false)
            : base()
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            // Only a true isFromCreate lets Destroy free ptr and dispose the cached tabulation
            // array.
            m_isClassPointerFromCreate = isFromCreate;
        }
        internal IntPtr Create()
        {
            idrs_exception exception = new idrs_exception();
            // Cleared first so that a failed native create leaves the instance non-owning and
            // Destroy does nothing.
            m_isClassPointerFromCreate = false;
            m_classPointer = CPageStyleParagraph_Create(ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // Ownership begins only once the native create has reported no error.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /* Function definition:
         *     HorizontalAlignment   GetHorizontalAlignment();
 */
        internal HorizontalAlignment GetHorizontalAlignment()
        {

	idrs_exception exception = new idrs_exception();
            HorizontalAlignment result = CPageStyleParagraph_GetHorizontalAlignment(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            return result;
        }

        /* Function definition:
         *       MarginInfo GetMargins();
 */
        internal CMarginInfo GetMargins()
        {

	idrs_exception exception = new idrs_exception();
            MarginInfo result = CPageStyleParagraph_GetMargins(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // Each call builds a new CMarginInfo from the struct returned by value.
            return new CMarginInfo(result);
        }

        /* Function definition:
         *      CPageStyleFont* GetFont();
 */
        internal CPageStyleFont GetFont()
        {

	idrs_exception exception = new idrs_exception();
            IntPtr result = CPageStyleParagraph_GetFont(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // The wrapper is created with true as its second argument before the null test and
            // disposed again when the native object is null.
            CPageStyleFont ret = new CPageStyleFont(result, true);
	if (IsNullObject(result) == 1)
           {
              ret.Dispose();
            return null;
	 }
          else
            return ret;
        }


        /* Function definition:
         *     CPageStyleFont* GetDropCapFont();
 */
        internal CPageStyleFont GetDropCapFont()
        {

	idrs_exception exception = new idrs_exception();
            IntPtr result = CPageStyleParagraph_GetDropCapFont(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // Same null-object handling as GetFont, applied to the drop cap font.
            CPageStyleFont ret = new CPageStyleFont(result, true);
	if (IsNullObject(result) == 1)
           {
              ret.Dispose();
            return null;
	 }
          else
            return ret;
        }


        /* Function definition:
         *      IDRS_COLOR GetForegroundColor();
 */
        internal CIDRSColor GetForegroundColor()
        {

	idrs_exception exception = new idrs_exception();
            IDRS_COLOR2 result = CPageStyleParagraph_GetForegroundColor(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // Each call returns a new CIDRSColor built from the IDRS_COLOR2 value.
            return new CIDRSColor(result);
        }

        /* Function definition:
         *       IDRS_COLOR GetBackgroundColor();
 */
        internal CIDRSColor GetBackgroundColor()
        {

	idrs_exception exception = new idrs_exception();
            IDRS_COLOR2 result = CPageStyleParagraph_GetBackgroundColor(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            return new CIDRSColor(result);
        }

        /* Function definition:
         *       int         GetFirstLineIndentation();
 */
        internal int GetFirstLineIndentation()
        {

	idrs_exception exception = new idrs_exception();
            int result = CPageStyleParagraph_GetFirstLineIndentation(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            return result;
        }

        /* Function definition:
         *      CIDRSObjArray<CPageStyleTabulation>         GetPageStyleTabulations();
 */
        internal CIDRSObjArray<CPageStyleTabulation> GetPageStyleTabulations()
        {
              idrs_exception exception = new idrs_exception();
           	// Every call fetches the array handle again; what happens to that handle depends on
           	// the cache state checked below.
           	IntPtr result =  CPageStyleParagraph_GetPageStyleTabulations(m_classPointer, ref exception);
            	if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
             // First call: the handle is wrapped in a new CIDRSObjArray with true as its second
             // argument and kept as the cache.
             if (m_objarrGetPageStyleTabulations == null) {
                m_objarrGetPageStyleTabulations = 
                      new CIDRSObjArray<CPageStyleTabulation>(result, true);
             } 
              else if (m_objarrGetPageStyleTabulations.IsArrayPtrDifferent(result)) {
										       
		  // The native side returned a different array than the cached one: a new wrapper replaces
		  // the cache, and callers that kept the earlier object still hold the old wrapper.
		  CIDRSObjArray <CPageStyleTabulation> _objarrGetPageStyleTabulationsnew =
                      new CIDRSObjArray<CPageStyleTabulation>(result, true);
		    m_objarrGetPageStyleTabulations = _objarrGetPageStyleTabulationsnew;
             }
             else {
                // Same array as cached: the handle just returned is released and the cached
                // wrapper is returned instead, so repeated calls on an unchanged paragraph give
                // back the same object. The exception struct is reused; its ErrorCode was zero at
                // this point.
                ArrayInterface_Destroy(result, ref exception);
                if (exception.ErrorCode != 0)
                    throw new CIDRSException(exception);

             }
            // Example: calling twice with no change in between yields one CIDRSObjArray instance,
            // and the second call's extra handle is destroyed in the else branch.
            return m_objarrGetPageStyleTabulations;
        }

        /* Function definition:
         *       int         GetLineHeight();
 */
        internal int GetLineHeight()
        {

	idrs_exception exception = new idrs_exception();
            int result = CPageStyleParagraph_GetLineHeight(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            return result;
        }

        /* Function definition:
         *        void       SetHorizontalAlignment(HorizontalAlignment evHorizontalAlignment);
 */
        internal void SetHorizontalAlignment(HorizontalAlignment evHorizontalAlignment)
        {

	idrs_exception exception = new idrs_exception();
            CPageStyleParagraph_SetHorizontalAlignment(m_classPointer, evHorizontalAlignment,                                  ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }

        /* Function definition:
         *      void         SetMargins(MarginInfo& stMargins);
 */
        internal void SetMargins(CMarginInfo stMargins)
        {

	idrs_exception exception = new idrs_exception();
            // The caller's CMarginInfo is copied into a MarginInfo struct for marshalling.
            MarginInfo argstMargins = new MarginInfo(stMargins);
	CPageStyleParagraph_SetMargins(m_classPointer,  ref argstMargins ,                                  ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
	// Reached only on success: Update copies whatever the native call left in the struct back into
	// stMargins. If the call throws, stMargins is unchanged.
	stMargins.Update(argstMargins); 
        }

        /* Function definition:
         *       void        SetFont(CPageStyleFont* argFont);
 */
        internal void SetFont(CPageStyleFont argFont)
        {

	idrs_exception exception = new idrs_exception();
	// A null font is passed as IntPtr.Zero; otherwise the font's pointer is sent as is.
	CPageStyleParagraph_SetFont(m_classPointer, argFont==null?IntPtr.Zero : argFont.GetPointer(),                                  ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }

        /* Function definition:
         *       void       SetDropCapFont(CPageStyleFont* argDropCapFont);
 */
        internal void SetDropCapFont(CPageStyleFont argDropCapFont)
        {

	idrs_exception exception = new idrs_exception();
	// Same null handling as SetFont, for the drop cap font.
	CPageStyleParagraph_SetDropCapFont(m_classPointer, argDropCapFont==null?IntPtr.Zero : argDropCapFont.GetPointer(),                                  ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }

        /* Function definition:
         *     void       SetForegroundColor(IDRS_COLOR& stColor);
 */
        internal void SetForegroundColor(CIDRSColor stColor)
        {

	idrs_exception exception = new idrs_exception();
            // The CIDRSColor is converted to IDRS_COLOR here, although the getters return
            // IDRS_COLOR2.
            IDRS_COLOR argstColor = new IDRS_COLOR(stColor);
	CPageStyleParagraph_SetForegroundColor(m_classPointer,  ref argstColor ,                                  ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
	// Copy-back after success, as in SetMargins; a thrown error leaves stColor unchanged.
	stColor.Update(argstColor); 
        }

        /* Function definition:
         *      void        SetBackgroundColor(IDRS_COLOR& stColor);
 */
        internal void SetBackgroundColor(CIDRSColor stColor)
        {

	idrs_exception exception = new idrs_exception();
            IDRS_COLOR argstColor = new IDRS_COLOR(stColor);
	CPageStyleParagraph_SetBackgroundColor(m_classPointer,  ref argstColor ,                                  ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
	// Same copy-back as SetForegroundColor, for the background colour.
	stColor.Update(argstColor); 
        }

        /* Function definition:
         *       void      SetFirstLineIndentation(int iFirstLineIndentation);
 */
        internal void SetFirstLineIndentation(int iFirstLineIndentation)
        {

	idrs_exception exception = new idrs_exception();
            CPageStyleParagraph_SetFirstLineIndentation(m_classPointer, iFirstLineIndentation,  ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }

        /* Function definition:
         *        void  SetPageStyleTabulations(CIDRSObjArray<CPageStyleTabulation>& xPageStyleTabulation);
 */
        internal void SetPageStyleTabulations(CIDRSObjArray<CPageStyleTabulation> xPageStyleTabulation)
        {

	idrs_exception exception = new idrs_exception();
	// Unlike the font setters there is no null test: the argument must be non-null, or GetPointer
	// throws NullReferenceException before the native call. The cached tabulation array is not
	// touched, so the next GetPageStyleTabulations compares against it.
	CPageStyleParagraph_SetPageStyleTabulations(m_classPointer, xPageStyleTabulation.GetPointer(),                                  ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }

        /* Function definition:
         *         void       SetLineHeight(int iLineHeight);
 */
        internal void SetLineHeight(int iLineHeight)
        {

	idrs_exception exception = new idrs_exception();
            CPageStyleParagraph_SetLineHeight(m_classPointer, iLineHeight,  ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }

        internal WGPageStyleParagraph()
            : base()
        {
            SetDllImportResolver();
        }
        internal void Destroy()
        {
            // The early return also skips disposing the cached tabulation array for a borrowed
            // pointer.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
                return;
           // The cached tabulation array is disposed first, while the native paragraph it was read
           // from still exists.
           if (m_objarrGetPageStyleTabulations != null) { 
                m_objarrGetPageStyleTabulations.Dispose();
           }	
            idrs_exception exception = new idrs_exception();
            CPageStyleParagraph_Destroy(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // Zeroed only after the native destroy succeeds, so a repeated Destroy does nothing.
            m_classPointer = IntPtr.Zero;
        }
        public void Dispose()
        {
            Destroy();
            // Tells the runtime not to finalize this instance once Destroy has run.
            GC.SuppressFinalize(this);
        }
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            // The cached tabulation array is kept, so the next GetPageStyleTabulations compares
            // the adopted paragraph's array against it.
            m_isClassPointerFromCreate = false;
        }
    }
}
