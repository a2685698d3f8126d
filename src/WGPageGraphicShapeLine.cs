/*
 * Manages a native line shape: it can create one through the idrs library, read and write its
 * width, colour and two end points, and destroy it. The handle lives in m_classPointer, and
 * m_isClassPointerFromCreate records whether this wrapper owns it; Create sets the flag,
 * SetPointer and the default constructor argument clear it, and Destroy frees the native object
 * only when it is set. Each accessor passes an idrs_exception by reference and throws
 * CIDRSException on a nonzero ErrorCode. Setters that pass a struct by reference copy it back into
 * the caller's managed object afterwards.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// <para>Direct wrapper code for class CPageGraphicShapeLine </para>
/// <para>By using this c# code directly with DLLImport</para>
/// <para>Encapsulates all DLLImport stubs</para>
/// </summary>

namespace IDRSNET
{
    #region /*---  WGPageGraphicShapeLine C# code    ---*/
    internal class WGPageGraphicShapeLine : WrapperGlue, IDisposable
    {
        #region /*---  DllImport methods declaration    ---*/
        // 寿命管理系
        [DllImport("idrs", EntryPoint = "CPageGraphicShapeLine_Create", CallingConvention = CallingConvention.Cdecl)]
        static extern nint CPageGraphicShapeLine_Create(ref idrs_exception pargException);
        /// <summary>
        /// Called only from Destroy, and only for a handle this wrapper created.
        /// </summary>
        [DllImport("idrs", EntryPoint = "CPageGraphicShapeLine_Destroy", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageGraphicShapeLine_Destroy(nint argCPageGraphicShapeLine, ref idrs_exception pargException);

        // ガベージコレクション
        [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        static extern int IsNullObject(nint argCObjPtr);
        [DllImport("idrs", EntryPoint = "CPageGraphicShapeLine_SetLineWidth", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageGraphicShapeLine_SetLineWidth(nint argCPageGraphicShapeLine, uint uiValue, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageGraphicShapeLine_GetLineWidth", CallingConvention = CallingConvention.Cdecl)]
        static extern uint CPageGraphicShapeLine_GetLineWidth(nint argCPageGraphicShapeLine, ref idrs_exception pargException);
        /// <summary>
        /// The colour and point setters pass their struct by reference, which lets the native side
        /// write into it; the managed methods copy those values back after the call.
        /// </summary>
        [DllImport("idrs", EntryPoint = "CPageGraphicShapeLine_SetDrawingColor", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageGraphicShapeLine_SetDrawingColor(nint argCPageGraphicShapeLine, ref IDRS_COLOR stColor, ref idrs_exception pargException);
        /// <summary>
        /// The getter binds to a separate _internal entry point that returns the IDRS_COLOR2 layout
        /// rather than the IDRS_COLOR used by the setter.
        /// </summary>
        [DllImport("idrs", EntryPoint = "CPageGraphicShapeLine_GetDrawingColor_internal", CallingConvention = CallingConvention.Cdecl)]
        static extern IDRS_COLOR2 CPageGraphicShapeLine_GetDrawingColor(nint argCPageGraphicShapeLine, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageGraphicShapeLine_SetPoint1", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageGraphicShapeLine_SetPoint1(nint argCPageGraphicShapeLine, ref IDRS_POINT stPoint, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageGraphicShapeLine_GetPoint1", CallingConvention = CallingConvention.Cdecl)]
        static extern IDRS_POINT CPageGraphicShapeLine_GetPoint1(nint argCPageGraphicShapeLine, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageGraphicShapeLine_SetPoint2", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageGraphicShapeLine_SetPoint2(nint argCPageGraphicShapeLine, ref IDRS_POINT stPoint, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageGraphicShapeLine_GetPoint2", CallingConvention = CallingConvention.Cdecl)]
        static extern IDRS_POINT CPageGraphicShapeLine_GetPoint2(nint argCPageGraphicShapeLine, ref idrs_exception pargException);
        #endregion

        #region /*---  Create Destroy code    ---*/
        #region /*---  Constructor    ---*/
        /// <summary>
        /// isFromCreate defaults to false, so a wrapper built around a handle obtained elsewhere
        /// will not destroy it; pass true only when this wrapper should free the object.
        /// </summary>
        internal WGPageGraphicShapeLine(IntPtr ptr, bool isFromCreate= false)
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }
        #endregion

        #region /*--- 力NXのメソッド ---*/

        // ＩＤＲＳＮＥＴ用　ＷｒａｐｐｅｒＧｌｕｅ処理-start--------------
        //wrapma: One class WG Layer code for Create
        internal nint Create()
        {
            idrs_exception  except = new idrs_exception ();
        // The flag is cleared before the native call so that, if creation reports an error and
        // throws, Destroy treats the stored pointer as not owned and skips the native destroy.
        m_isClassPointerFromCreate = false;
            m_classPointer = CPageGraphicShapeLine_Create(ref except);
            if (except.ErrorCode != 0) {
                throw new CIDRSException(except);
            }
            // Ownership is recorded only after the create reported no error.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
#endregion
#endregion
        #region/*---  Get Set methods code    ---*/
        

        //wrapma: SetLineWidth
        internal void SetLineWidth(UInt32 uiValue)
        {
            idrs_exception except = new idrs_exception();
            CPageGraphicShapeLine_SetLineWidth(m_classPointer, uiValue    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
        }

        //wrapma: One class WG Layer code for GetLineWidth
        internal UInt32 GetLineWidth()
        {
            idrs_exception except = new idrs_exception();
            UInt32 uiRetStateGetLineWidth = CPageGraphicShapeLine_GetLineWidth(m_classPointer    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            return uiRetStateGetLineWidth;
        }

        //wrapma: SetDrawingColor
        internal void SetDrawingColor(CIDRSColor stColor)
        {
            idrs_exception except = new idrs_exception();
            // The managed colour is converted into the marshalled IDRS_COLOR layout for the native
            // call.
            IDRS_COLOR stCstColor = new IDRS_COLOR(stColor);
            CPageGraphicShapeLine_SetDrawingColor(m_classPointer, ref stCstColor    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            // Runs only when no error was reported, copying the struct back into stColor so the
            // caller's object reflects any values the native call wrote through the reference.
            stColor.Update(stCstColor);
        }

        //wrapma: One class WG Layer code for GetDrawingColor
        internal CIDRSColor GetDrawingColor()
        {
            idrs_exception except = new idrs_exception();
            // stColor0はこの関数止まりで参照が無いためDisposeする必要が無い。
            IDRS_COLOR2 stColor0 = CPageGraphicShapeLine_GetDrawingColor(m_classPointer    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            // A new managed CIDRSColor is built from the returned struct on every call.
            return new CIDRSColor(stColor0);
        }

        //wrapma: SetPoint1
        internal void SetPoint1(CIDRSPoint stPoint)
        {
            idrs_exception except = new idrs_exception();
            // Convert, call, check, then copy back: this order means stPoint is only updated when
            // the native setter succeeded.
            IDRS_POINT cstPoint = new IDRS_POINT(stPoint);
            CPageGraphicShapeLine_SetPoint1(m_classPointer, ref cstPoint    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            stPoint.Update(cstPoint);
        }

        //wrapma: One class WG Layer code for GetPoint1
        internal CIDRSPoint GetPoint1()
        {
            idrs_exception except = new idrs_exception();
            IDRS_POINT cstRetObjGetPoint1 = CPageGraphicShapeLine_GetPoint1(m_classPointer    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            // Returned on each call as a new CIDRSPoint built from the native struct.
            return new CIDRSPoint(cstRetObjGetPoint1);
        }

        //wrapma: SetPoint2
        internal void SetPoint2(CIDRSPoint stPoint)
        {
            idrs_exception except = new idrs_exception();
            IDRS_POINT cstPoint = new IDRS_POINT(stPoint);
            CPageGraphicShapeLine_SetPoint2(m_classPointer, ref cstPoint    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            // Point 2 follows the same convert, call, check and copy-back order as point 1.
            stPoint.Update(cstPoint);
        }

        //wrapma: One class WG Layer code for GetPoint2
        internal CIDRSPoint GetPoint2()
        {
            idrs_exception except = new idrs_exception();
            IDRS_POINT cstRetObjGetPoint2 = CPageGraphicShapeLine_GetPoint2(m_classPointer    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            return new CIDRSPoint(cstRetObjGetPoint2);
        }
#endregion
#region /*---  Other methods code    ---*/
#endregion
        #region /*---  Delete Dispose code    ---*/
        #region /*---  Destructor    ---*/
        /// <summary>
        /// Holds no handle after construction; Create or SetPointer must supply one before any
        /// accessor is used.
        /// </summary>
        internal WGPageGraphicShapeLine()
        {
            WrapperGlue.SetDllImportResolver();
        }
        #endregion

        internal void Destroy()
        {
            // Two early exits: a handle this wrapper did not create is left alone, and a zeroed
            // pointer means it was already destroyed, so repeated Destroy or Dispose calls return
            // without a native call.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) {
                return;
            }
            idrs_exception except = new idrs_exception();
            CPageGraphicShapeLine_Destroy(m_classPointer, ref except);
            // If the native destroy reports an error, the exception is thrown before the pointer
            // is zeroed, so m_classPointer still holds the handle.
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            // Zeroing the pointer while the ownership flag stays true is what makes a second
            // Destroy stop at the guard.
            m_classPointer = IntPtr.Zero;
        }
        public void Dispose()
        {
            Destroy();
            // Reached only if Destroy did not throw.
            GC.SuppressFinalize(this);
        }
        #endregion
        #region /*---  Get, Set code    ---*/
        internal IntPtr GetPointer() { return m_classPointer; }
        /// <summary>
        /// Adopting a handle clears ownership, so Destroy will not free it.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
        #endregion
    }
    #endregion
}
