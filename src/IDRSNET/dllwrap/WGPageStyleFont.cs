/*
 * Wraps a native page style font object behind internal get and set methods that call exports of
 * the idrs library. The object holds a CPageFont, an int size and an int stretch. Every call
 * passes a fresh idrs_exception by reference and throws CIDRSException when the native side leaves
 * a nonzero ErrorCode. The native pointer and an owner flag, m_classPointer and
 * m_isClassPointerFromCreate, come from the WrapperGlue base. Create, or the two-argument
 * constructor given true, makes the instance the owner. Only an owner frees the native object in
 * Destroy, which Dispose calls. SetPointer adopts a pointer without owning it.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace IDRSNET
{
    internal class WGPageStyleFont : WrapperGlue, IDisposable
    {
        /***********************************************/
        /*         BEGIN Platform dependent code.      */
        /***********************************************/

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageStyleFont_Create(ref idrs_exception pargException);

        /// <summary>
        /// Called only from Destroy, and only for a pointer this instance owns.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleFont_Destroy(IntPtr argCPageStyleFont, ref idrs_exception pargException);
 
        /// <summary>
        /// Returns 1 when the given native pointer refers to a null object; GetPageFont uses it to
        /// turn an empty result into null.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);


        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageStyleFont_GetPageFont(IntPtr argCPageStyleFont, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageStyleFont_GetFontSize(IntPtr argCPageStyleFont, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageStyleFont_GetFontStretch(IntPtr argCPageStyleFont, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleFont_SetPageFont(IntPtr argCPageStyleFont, IntPtr argPageFont, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleFont_SetFontSize(IntPtr argCPageStyleFont, int iFontSize, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleFont_SetFontStretch(IntPtr argCPageStyleFont, int iFontStretch, ref idrs_exception pargException);

        /***********************************************/
        /*           END Platform dependent code.       */
        /***********************************************/

        internal WGPageStyleFont(IntPtr ptr, bool isFromCreate = false)
            : base()
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            // With the default false, Destroy will not free ptr, so pass true only when this
            // wrapper must take over the native object.
            m_isClassPointerFromCreate = isFromCreate;
        }
        internal IntPtr Create()
        {
            idrs_exception exception = new idrs_exception();
            // Cleared before the native call so that, if creation fails and throws, Destroy does
            // not try to free a pointer this instance never received.
            m_isClassPointerFromCreate = false;
            m_classPointer = CPageStyleFont_Create(ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // Set only after ErrorCode is checked, so ownership starts only on a successful
            // Create.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /* Function definition:
         * *********************
CPageFont* GetPageFont()
 */
        internal CPageFont GetPageFont()
        {

	idrs_exception exception = new idrs_exception();
            IntPtr result = CPageStyleFont_GetPageFont(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // The wrapper is built with true as its second argument before the null test, so in
            // the null case it is disposed instead of being handed out.
            CPageFont ret = new CPageFont(result, true);
	// A returned handle can still stand for an empty object; the caller then gets null rather than
	// a wrapper around nothing.
	if (IsNullObject(result) == 1)
           {
              ret.Dispose();
            return null;
	 }
          else
            return ret;
        }


        /* Function definition:
         *       int          GetFontSize();
 */
        internal int GetFontSize()
        {

	idrs_exception exception = new idrs_exception();
            int result = CPageStyleFont_GetFontSize(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            return result;
        }

        /* Function definition:
         *      int           GetFontStretch();
 */
        internal int GetFontStretch()
        {

	idrs_exception exception = new idrs_exception();
            int result = CPageStyleFont_GetFontStretch(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            return result;
        }

        /* Function definition:
         *      void         SetPageFont(CPageFont* pargPageFont);
 */
        internal void SetPageFont(CPageFont argPageFont)
        {

	idrs_exception exception = new idrs_exception();
	// A null CPageFont is sent as IntPtr.Zero; for a non-null one its pointer is passed and no
	// ownership flag on the managed side changes.
	CPageStyleFont_SetPageFont(m_classPointer, argPageFont==null?IntPtr.Zero : argPageFont.GetPointer(),                                  ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }

        /* Function definition:
         *          void     SetFontSize(int iFontSize);
 */
        internal void SetFontSize(int iFontSize)
        {

	idrs_exception exception = new idrs_exception();
            // No range check is made here; the int goes straight to the native call.
            CPageStyleFont_SetFontSize(m_classPointer, iFontSize,  ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }

        /* Function definition:
         *       void        SetFontStretch(int iFontStretch);
 */
        internal void SetFontStretch(int iFontStretch)
        {

	idrs_exception exception = new idrs_exception();
            CPageStyleFont_SetFontStretch(m_classPointer, iFontStretch,  ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }

        internal WGPageStyleFont()
            : base()
        {
            SetDllImportResolver();
        }
        internal void Destroy()
        {
            // Nothing is freed when the pointer is borrowed or already released, which makes a
            // second Destroy or Dispose a no-op.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
                return;
            idrs_exception exception = new idrs_exception();
            CPageStyleFont_Destroy(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // Zeroed only after the native destroy succeeds; if it throws, the pointer and owner
            // flag stay as they were.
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
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            // Adopting a pointer drops ownership, so Destroy will not free it.
            m_isClassPointerFromCreate = false;
        }
    }
}
