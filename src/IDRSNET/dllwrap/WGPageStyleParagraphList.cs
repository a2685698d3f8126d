/*
 * Wraps a native paragraph list style made of a ListType, a ListStyle, an unsigned starting
 * number, a post character held as a uint and an IDRS_RECT of coordinates. Getters and setters
 * each call one idrs export with a fresh idrs_exception and throw CIDRSException when ErrorCode is
 * nonzero. The rectangle is converted between the IDRS_RECT struct and CIDRSRect in both
 * directions, and the setter copies the struct back after the call. Ownership follows the same
 * scheme as the other wrappers: Destroy frees the pointer only when it came from Create or from
 * the constructor given true. SetPointer switches the instance to borrowing.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace IDRSNET
{
    /// <summary>
    /// The owner flag and native pointer it works with are inherited from WrapperGlue; non-owning
    /// instances never free the native object.
    /// </summary>
    internal class WGPageStyleParagraphList : WrapperGlue, IDisposable
    {
        /***********************************************/
        /*         BEGIN Platform dependent code.      */
        /***********************************************/

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageStyleParagraphList_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleParagraphList_Destroy(IntPtr argCPageStyleParagraphList, ref idrs_exception pargException);
 
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);


        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern ListType CPageStyleParagraphList_GetListType(IntPtr argCPageStyleParagraphList, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern ListStyle CPageStyleParagraphList_GetListStyle(IntPtr argCPageStyleParagraphList, ref idrs_exception pargException);
        /// <summary>
        /// The starting number and post character cross the boundary as raw uint values with no
        /// conversion; a .NET char must be cast to uint by the caller.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint CPageStyleParagraphList_GetStartingNumber(IntPtr argCPageStyleParagraphList, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint CPageStyleParagraphList_GetPostCharacter(IntPtr argCPageStyleParagraphList, ref idrs_exception pargException);
        /// <summary>
        /// Returned by value; GetCoordinates wraps it in a new CIDRSRect on every call.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_RECT CPageStyleParagraphList_GetCoordinates(IntPtr argCPageStyleParagraphList, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleParagraphList_SetListType(IntPtr argCPageStyleParagraphList, ListType evListType, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleParagraphList_SetListStyle(IntPtr argCPageStyleParagraphList, ListStyle evListStyle, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleParagraphList_SetStartingNumber(IntPtr argCPageStyleParagraphList, uint uiStartingNumber, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleParagraphList_SetPostCharacter(IntPtr argCPageStyleParagraphList, uint chPostCharacter, ref idrs_exception pargException);
        /// <summary>
        /// Passed by reference so the native side can write into the rectangle, which
        /// SetCoordinates then copies back.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleParagraphList_SetCoordinates(IntPtr argCPageStyleParagraphList, ref IDRS_RECT  rcCoordinates, ref idrs_exception pargException);

        /***********************************************/
        /*           END Platform dependent code.       */
        /***********************************************/

        internal WGPageStyleParagraphList(IntPtr ptr, bool isFromCreate = false)
            : base()
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            // Only a true isFromCreate lets Destroy free ptr.
            m_isClassPointerFromCreate = isFromCreate;
        }
        internal IntPtr Create()
        {
            idrs_exception exception = new idrs_exception();
            // Cleared before the native call, so a failed create leaves nothing for Destroy to
            // free.
            m_isClassPointerFromCreate = false;
            m_classPointer = CPageStyleParagraphList_Create(ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // Ownership starts only after the error check has passed.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /* Function definition:
         *      ListType GetListType();
 */
        internal ListType GetListType()
        {

	idrs_exception exception = new idrs_exception();
            ListType result = CPageStyleParagraphList_GetListType(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            return result;
        }

        /* Function definition:
         *      ListStyle GetListStyle();
 */
        internal ListStyle GetListStyle()
        {

	idrs_exception exception = new idrs_exception();
            ListStyle result = CPageStyleParagraphList_GetListStyle(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            return result;
        }

        /* Function definition:
         *      uint GetStartingNumber();
 */
        internal uint GetStartingNumber()
        {

	idrs_exception exception = new idrs_exception();
            uint result = CPageStyleParagraphList_GetStartingNumber(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            return result;
        }

        /* Function definition:
         *      uint GetPostCharacter();
 */
        internal uint GetPostCharacter()
        {

	idrs_exception exception = new idrs_exception();
            uint result = CPageStyleParagraphList_GetPostCharacter(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            return result;
        }

        /* Function definition:
         *      IDRS_RECT GetCoordinates();
 */
        internal CIDRSRect GetCoordinates()
        {

	idrs_exception exception = new idrs_exception();
            IDRS_RECT result = CPageStyleParagraphList_GetCoordinates(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            return new CIDRSRect(result);
        }

        /* Function definition:
         *      void SetListType(ListType evListType);
 */
        internal void SetListType(ListType evListType)
        {

	idrs_exception exception = new idrs_exception();
            // Enum values are marshalled as their underlying integer; this wrapper does not check
            // that evListType is a defined ListType member.
            CPageStyleParagraphList_SetListType(m_classPointer, evListType,                                  ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }

        /* Function definition:
         *      void SetListStyle(ListStyle evListStyle);
 */
        internal void SetListStyle(ListStyle evListStyle)
        {

	idrs_exception exception = new idrs_exception();
            CPageStyleParagraphList_SetListStyle(m_classPointer, evListStyle,                                  ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }

        /* Function definition:
         *       void SetStartingNumber(uint uiStartingNumber);
 */
        internal void SetStartingNumber(uint uiStartingNumber)
        {

	idrs_exception exception = new idrs_exception();
            // Any uint is forwarded unchanged, including 0; no range check happens here.
            CPageStyleParagraphList_SetStartingNumber(m_classPointer, uiStartingNumber,  ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }

        /* Function definition:
         *      void SetPostCharacter(uint chPostCharacter);
 */
        internal void SetPostCharacter(uint chPostCharacter)
        {

	idrs_exception exception = new idrs_exception();
            CPageStyleParagraphList_SetPostCharacter(m_classPointer, chPostCharacter,  ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
        }

        /* Function definition:
         *      void SetCoordinates(IDRS_RECT& rcCoordinates);
 */
        internal void SetCoordinates(CIDRSRect rcCoordinates)
        {

	idrs_exception exception = new idrs_exception();
            // The caller's CIDRSRect is copied into an IDRS_RECT struct for the call.
            IDRS_RECT argrcCoordinates = new IDRS_RECT(rcCoordinates);
	CPageStyleParagraphList_SetCoordinates(m_classPointer,  ref argrcCoordinates ,                                  ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
	// Reached only on success: Update copies the possibly modified struct back into the caller's
	// CIDRSRect. On failure rcCoordinates keeps its old values.
	rcCoordinates.Update(argrcCoordinates); 
        }

        internal WGPageStyleParagraphList()
            : base()
        {
            SetDllImportResolver();
        }
        internal void Destroy()
        {
            // Returns without a native call for a borrowed or already released pointer, so Destroy
            // and Dispose can be called more than once.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
                return;
            idrs_exception exception = new idrs_exception();
            CPageStyleParagraphList_Destroy(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
                throw new CIDRSException(exception);
            // Zeroed only after a successful native destroy; if that throws, the pointer stays
            // set.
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
            // Adopting a pointer drops ownership, so Destroy will not free it.
            m_isClassPointerFromCreate = false;
        }
    }
}
