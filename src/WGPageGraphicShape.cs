/*
 * Wraps a native graphic-shape handle held in m_classPointer and exposes two read-only queries,
 * the shape type and the bounding box, each forwarded to an exported function of the idrs library.
 * Every call passes an idrs_exception struct by reference, and a nonzero ErrorCode after the call
 * is rethrown as CIDRSException before any result is used. The class has no create or destroy
 * entry points, so it never frees the handle it holds.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// <para>Direct wrapper code for class CPageGraphicShape</para>
/// <para>By using this c# code directly with DLLImport</para>
/// <para>Encapsulates all DLLImport stubs</para>
/// </summary>

namespace IDRSNET
{
    #region /*---  WGPageGraphicShape C# code    ---*/
    internal class WGPageGraphicShape : WrapperGlue, IDisposable
    {
        #region /*---  DllImport methods declaration    ---*/
        [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        static extern int IsNullObject(nint argCObjPtr);
        /// <summary>
        /// Both queries share the same contract: the native side fills the exception struct passed
        /// by reference, and the managed caller must inspect ErrorCode itself.
        /// </summary>
        [DllImport("idrs", EntryPoint = "CPageGraphicShape_GetGraphicShapeType", CallingConvention = CallingConvention.Cdecl)]
        static extern GraphicShapeType CPageGraphicShape_GetGraphicShapeType(nint argCPageGraphicShape, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CPageGraphicShape_GetBoundingBox", CallingConvention = CallingConvention.Cdecl)]
        static extern IDRS_RECT CPageGraphicShape_GetBoundingBox(nint argCPageGraphicShape, ref idrs_exception pargException);
        #endregion

        #region /*---  Create Destroy code    ---*/
        #region /*---  Constructor    ---*/
        /// <summary>
        /// Adopts an existing native handle; isFromCreate is only recorded in the base ownership
        /// field, and nothing in this class acts on it.
        /// </summary>
        internal WGPageGraphicShape(IntPtr ptr, bool isFromCreate= false)
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }
        #endregion

        #region /*--- 力NXのメソッド ---*/

        // ＩＤＲＳＮＥＴ用　ＷｒａｐｐｅｒＧｌｕｅ処理-start--------------
        //wrapma: One class WG Layer code for GetGraphicShapeType
        internal GraphicShapeType GetGraphicShapeType()
        {
            idrs_exception except = new idrs_exception();
            GraphicShapeType nRetStateGetGraphicShapeType = CPageGraphicShape_GetGraphicShapeType(m_classPointer    , ref except);
            // The check runs before the return, so a failed call throws instead of handing back
            // whatever enum value came with the error.
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            return nRetStateGetGraphicShapeType;
        }
#endregion
#endregion
        #region/*---  Get Set methods code    ---*/

        #endregion
        #region /*---  Other methods code    ---*/

        //wrapma: Call for GetBoundingBox
        internal CIDRSRect GetBoundingBox()
        {
            idrs_exception except = new idrs_exception();
            IDRS_RECT cRetObjGetBoundingBox = CPageGraphicShape_GetBoundingBox(m_classPointer    , ref except);
            if (except.ErrorCode != 0) { throw new CIDRSException(except); }
            // The native IDRS_RECT struct is wrapped into a managed CIDRSRect for the caller.
            return new CIDRSRect(cRetObjGetBoundingBox);
        }
#endregion
        #region /*---  Delete Dispose code    ---*/
        #region /*---  Destructor    ---*/
        /// <summary>
        /// Assigns no handle; SetPointer must supply one before either query is used.
        /// </summary>
        internal WGPageGraphicShape()
        {
            WrapperGlue.SetDllImportResolver();
        }
        #endregion

        /// <summary>
        /// Only suppresses finalization; no native call is made and the handle is left as is.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
        #endregion
        #region /*---  Get, Set code    ---*/
        internal IntPtr GetPointer() { return m_classPointer; }
        /// <summary>
        /// Adopting a handle this way also clears the ownership flag.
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
