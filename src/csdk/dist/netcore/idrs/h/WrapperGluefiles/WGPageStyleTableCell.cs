/*
 * Exposes a native table-cell page-style object from the "idrs" library as internal getters and
 * setters for alignment, left and right padding, per-side border flags, colors and widths, and the
 * cell's font style. Every wrapper method follows one pattern: it makes a fresh idrs_exception,
 * passes it by reference to the native entry point together with the stored native pointer, and
 * throws CIDRSException when the native side leaves a nonzero ErrorCode. Only after that check
 * does it convert the result. The stored pointer and an ownership flag are shared by all methods,
 * and Destroy and Dispose consult the flag so that only a native object this wrapper created is
 * freed. Booleans cross the boundary as int 1 or 0. Colors go in as IDRS_COLOR and come back as
 * IDRS_COLOR2.
 */
using System.Runtime.InteropServices;
using System;
namespace IDRSNET{
 /// <summary>
 /// Holds one native cell pointer. Its ownership flag decides whether Destroy, and so Dispose,
 /// releases the native object or leaves it to whoever supplied the pointer.
 /// </summary>
 internal class WGPageStyleTableCell : WrapperGlue, IDisposable{
  /// <summary>
  /// Each extern below binds one Cdecl function in the "idrs" library. Every one takes a trailing
  /// ref idrs_exception that the managed wrappers check after the call returns.
  /// </summary>
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern IntPtr CPageStyleTableCell_Create(ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_Destroy(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern int IsNullObject(IntPtr argCObjPtr);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern HorizontalAlignment CPageStyleTableCell_GetHorizontalAlignment(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern VerticalAlignment CPageStyleTableCell_GetVerticalAlignment(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern int CPageStyleTableCell_GetLeftPadding(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern int CPageStyleTableCell_GetRightPadding(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern int CPageStyleTableCell_GetTopBorder(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern int CPageStyleTableCell_GetLeftBorder(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern int CPageStyleTableCell_GetBottomBorder(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern int CPageStyleTableCell_GetRightBorder(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  /// <summary>
  /// EntryPoint maps these color getters to the native names ending in "_internal". They return an
  /// IDRS_COLOR2 struct by value, while the matching setters take an IDRS_COLOR by reference, so
  /// reads and writes use different struct types.
  /// </summary>
  [DllImport("idrs", EntryPoint = "CPageStyleTableCell_GetBackgroundColor_internal", CallingConvention = CallingConvention.Cdecl)]
  private static extern IDRS_COLOR2 CPageStyleTableCell_GetBackgroundColor(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", EntryPoint = "CPageStyleTableCell_GetTopBorderColor_internal", CallingConvention = CallingConvention.Cdecl)]
  private static extern IDRS_COLOR2 CPageStyleTableCell_GetTopBorderColor(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", EntryPoint = "CPageStyleTableCell_GetLeftBorderColor_internal", CallingConvention = CallingConvention.Cdecl)]
  private static extern IDRS_COLOR2 CPageStyleTableCell_GetLeftBorderColor(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", EntryPoint = "CPageStyleTableCell_GetBottomBorderColor_internal", CallingConvention = CallingConvention.Cdecl)]
  private static extern IDRS_COLOR2 CPageStyleTableCell_GetBottomBorderColor(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", EntryPoint = "CPageStyleTableCell_GetRightBorderColor_internal", CallingConvention = CallingConvention.Cdecl)]
  private static extern IDRS_COLOR2 CPageStyleTableCell_GetRightBorderColor(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern int CPageStyleTableCell_GetTopBorderWidth(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern int CPageStyleTableCell_GetLeftBorderWidth(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern int CPageStyleTableCell_GetBottomBorderWidth(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern int CPageStyleTableCell_GetRightBorderWidth(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern IntPtr CPageStyleTableCell_GetFontStyle(IntPtr argCPageStyleTableCell, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetHorizontalAlignment(IntPtr argCPageStyleTableCell,HorizontalAlignment evHorizontalAlignment, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetVerticalAlignment(IntPtr argCPageStyleTableCell,VerticalAlignment evVerticalAlignment, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetLeftPadding(IntPtr argCPageStyleTableCell,int iLeftPadding, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetRightPadding(IntPtr argCPageStyleTableCell,int iRightPadding, ref idrs_exception pargException);
  /// <summary>
  /// The border flag is sent as int, and the managed setter supplies 1 for true and 0 for false.
  /// </summary>
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetTopBorder(IntPtr argCPageStyleTableCell,int bTopBorder, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetLeftBorder(IntPtr argCPageStyleTableCell,int bLeftBorder, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetBottomBorder(IntPtr argCPageStyleTableCell,int bBottomBorder, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetRightBorder(IntPtr argCPageStyleTableCell,int bRightBorder, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetBackgroundColor(IntPtr argCPageStyleTableCell,ref IDRS_COLOR stColorValue, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetTopBorderColor(IntPtr argCPageStyleTableCell,ref IDRS_COLOR stColorValue, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetLeftBorderColor(IntPtr argCPageStyleTableCell,ref IDRS_COLOR stColorValue, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetBottomBorderColor(IntPtr argCPageStyleTableCell,ref IDRS_COLOR stColorValue, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetRightBorderColor(IntPtr argCPageStyleTableCell,ref IDRS_COLOR stColorValue, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetTopBorderWidth(IntPtr argCPageStyleTableCell,int iTopBorderWidth, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetLeftBorderWidth(IntPtr argCPageStyleTableCell,int iLeftBorderWidth, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetBottomBorderWidth(IntPtr argCPageStyleTableCell,int iBottomBorderWidth, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetRightBorderWidth(IntPtr argCPageStyleTableCell,int iRightBorderWidth, ref idrs_exception pargException);
  [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
  private static extern void CPageStyleTableCell_SetFontStyle(IntPtr argCPageStyleTableCell,IntPtr argPageStyleFontSize, ref idrs_exception pargException);
  /// <summary>
  /// Wraps an existing native pointer. With isFromCreate left at false the wrapper only borrows the
  /// pointer, and Destroy will not free it. Passing true hands ownership to this wrapper.
  /// </summary>
  internal WGPageStyleTableCell(IntPtr ptr, bool isFromCreate = false){
   SetDllImportResolver();
   m_classPointer=ptr;
   m_isClassPointerFromCreate=isFromCreate;
  }
  /// <summary>
  /// Allocates a new native cell and stores its pointer. The ownership flag is cleared before the
  /// native call, so if creation fails and an exception is thrown, the wrapper does not claim
  /// ownership of whatever pointer was stored.
  /// </summary>
  internal IntPtr Create(){
   idrs_exception argException;
   argException=new idrs_exception();
   m_isClassPointerFromCreate=false;
   m_classPointer=CPageStyleTableCell_Create(ref argException);
   // A nonzero ErrorCode means the native call failed. The exception is built from the filled
   // structure, and every method below repeats this check.
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   // Ownership is marked only after a successful creation, which is what later lets Destroy free
   // this pointer.
   m_isClassPointerFromCreate=true;
   return m_classPointer;
  }
  /// <summary>
  /// Reads the horizontal alignment straight from the native object. The enum is marshalled as
  /// returned, with no managed-side range check.
  /// </summary>
  internal HorizontalAlignment GetHorizontalAlignment(){
   idrs_exception argException;
   argException=new idrs_exception();
   HorizontalAlignment Retval=CPageStyleTableCell_GetHorizontalAlignment(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   return Retval;
  }
  internal VerticalAlignment GetVerticalAlignment(){
   idrs_exception argException;
   argException=new idrs_exception();
   VerticalAlignment Retval=CPageStyleTableCell_GetVerticalAlignment(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   return Retval;
  }
  /// <summary>
  /// Padding values are returned unchanged from the native call. The same holds for the
  /// border-width getters below.
  /// </summary>
  internal int GetLeftPadding(){
   idrs_exception argException;
   argException=new idrs_exception();
   int Retval=CPageStyleTableCell_GetLeftPadding(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   return Retval;
  }
  internal int GetRightPadding(){
   idrs_exception argException;
   argException=new idrs_exception();
   int Retval=CPageStyleTableCell_GetRightPadding(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   return Retval;
  }
  /// <summary>
  /// Collapses the native int to bool: 0 gives false, and any other value, such as 1 or 2, gives
  /// true. The other three border getters follow the same rule.
  /// </summary>
  internal bool GetTopBorder(){
   idrs_exception argException;
   argException=new idrs_exception();
   int Retval=CPageStyleTableCell_GetTopBorder(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   return Retval!=0;
  }
  internal bool GetLeftBorder(){
   idrs_exception argException;
   argException=new idrs_exception();
   int Retval=CPageStyleTableCell_GetLeftBorder(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   return Retval!=0;
  }
  internal bool GetBottomBorder(){
   idrs_exception argException;
   argException=new idrs_exception();
   int Retval=CPageStyleTableCell_GetBottomBorder(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   return Retval!=0;
  }
  internal bool GetRightBorder(){
   idrs_exception argException;
   argException=new idrs_exception();
   int Retval=CPageStyleTableCell_GetRightBorder(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   return Retval!=0;
  }
  /// <summary>
  /// Each call builds a new CIDRSColor from the struct the native side returned. The border-color
  /// getters below do the same.
  /// </summary>
  internal CIDRSColor GetBackgroundColor(){
   idrs_exception argException;
   argException=new idrs_exception();
   IDRS_COLOR2 Retval=CPageStyleTableCell_GetBackgroundColor(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   return new CIDRSColor(Retval);
  }
  internal CIDRSColor GetTopBorderColor(){
   idrs_exception argException;
   argException=new idrs_exception();
   IDRS_COLOR2 Retval=CPageStyleTableCell_GetTopBorderColor(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   return new CIDRSColor(Retval);
  }
  internal CIDRSColor GetLeftBorderColor(){
   idrs_exception argException;
   argException=new idrs_exception();
   IDRS_COLOR2 Retval=CPageStyleTableCell_GetLeftBorderColor(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   return new CIDRSColor(Retval);
  }
  internal CIDRSColor GetBottomBorderColor(){
   idrs_exception argException;
   argException=new idrs_exception();
   IDRS_COLOR2 Retval=CPageStyleTableCell_GetBottomBorderColor(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   return new CIDRSColor(Retval);
  }
  internal CIDRSColor GetRightBorderColor(){
   idrs_exception argException;
   argException=new idrs_exception();
   IDRS_COLOR2 Retval=CPageStyleTableCell_GetRightBorderColor(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   return new CIDRSColor(Retval);
  }
  internal int GetTopBorderWidth(){
   idrs_exception argException;
   argException=new idrs_exception();
   int Retval=CPageStyleTableCell_GetTopBorderWidth(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   return Retval;
  }
  internal int GetLeftBorderWidth(){
   idrs_exception argException;
   argException=new idrs_exception();
   int Retval=CPageStyleTableCell_GetLeftBorderWidth(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   return Retval;
  }
  internal int GetBottomBorderWidth(){
   idrs_exception argException;
   argException=new idrs_exception();
   int Retval=CPageStyleTableCell_GetBottomBorderWidth(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   return Retval;
  }
  internal int GetRightBorderWidth(){
   idrs_exception argException;
   argException=new idrs_exception();
   int Retval=CPageStyleTableCell_GetRightBorderWidth(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   return Retval;
  }
  /// <summary>
  /// Fetches the cell's font style. The returned pointer is wrapped in a CPageStyleFont, with true
  /// as the second constructor argument, before it is tested for null.
  /// </summary>
  internal CPageStyleFont GetFontStyle(){
   idrs_exception argException;
   argException=new idrs_exception();
   IntPtr Retval=CPageStyleTableCell_GetFontStyle(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   CPageStyleFont argChildClass0 = new CPageStyleFont(Retval,true);
   // When the native side reports no font object, the wrapper that was just built is disposed and
   // the method returns null. Callers therefore have to handle a null result.
   if(IsNullObject(Retval) == 1)
   {
    argChildClass0.Dispose();
    return null;
   }
   else
    return argChildClass0;
  }
  /// <summary>
  /// The setters share one shape: pass the value and the pointer, then throw if the native side
  /// reports an error. None of them returns a value.
  /// </summary>
  internal void SetHorizontalAlignment(HorizontalAlignment evHorizontalAlignment){
   idrs_exception argException;
   argException=new idrs_exception();
   CPageStyleTableCell_SetHorizontalAlignment(m_classPointer,evHorizontalAlignment,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
  }
  internal void SetVerticalAlignment(VerticalAlignment evVerticalAlignment){
   idrs_exception argException;
   argException=new idrs_exception();
   CPageStyleTableCell_SetVerticalAlignment(m_classPointer,evVerticalAlignment,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
  }
  /// <summary>
  /// The padding is sent as given. There is no range check on this side, so a negative or oversized
  /// value is accepted or rejected only by the native call.
  /// </summary>
  internal void SetLeftPadding(int iLeftPadding){
   idrs_exception argException;
   argException=new idrs_exception();
   CPageStyleTableCell_SetLeftPadding(m_classPointer,iLeftPadding,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
  }
  internal void SetRightPadding(int iRightPadding){
   idrs_exception argException;
   argException=new idrs_exception();
   CPageStyleTableCell_SetRightPadding(m_classPointer,iRightPadding,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
  }
  /// <summary>
  /// Maps the bool to the int the native call expects: true becomes 1 and false becomes 0.
  /// </summary>
  internal void SetTopBorder(bool bTopBorder){
   idrs_exception argException;
   argException=new idrs_exception();
   CPageStyleTableCell_SetTopBorder(m_classPointer,bTopBorder ? 1 : 0,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
  }
  internal void SetLeftBorder(bool bLeftBorder){
   idrs_exception argException;
   argException=new idrs_exception();
   CPageStyleTableCell_SetLeftBorder(m_classPointer,bLeftBorder ? 1 : 0,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
  }
  internal void SetBottomBorder(bool bBottomBorder){
   idrs_exception argException;
   argException=new idrs_exception();
   CPageStyleTableCell_SetBottomBorder(m_classPointer,bBottomBorder ? 1 : 0,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
  }
  internal void SetRightBorder(bool bRightBorder){
   idrs_exception argException;
   argException=new idrs_exception();
   CPageStyleTableCell_SetRightBorder(m_classPointer,bRightBorder ? 1 : 0,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
  }
  /// <summary>
  /// Converts the managed color into an IDRS_COLOR and passes it by reference to the native setter.
  /// The three other border-color setters work the same way.
  /// </summary>
  internal void SetBackgroundColor(CIDRSColor stColorValue){
   idrs_exception argException;
   argException=new idrs_exception();
   IDRS_COLOR argstColorValue = new IDRS_COLOR(stColorValue);
   CPageStyleTableCell_SetBackgroundColor(m_classPointer,ref argstColorValue,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   // Runs only after a successful call. It copies the possibly changed struct back into the
   // caller's object, so any adjustment made on the native side becomes visible there. On failure
   // the exception skips this step and the caller's object is left as it was.
   stColorValue.Update(argstColorValue);
  }
  internal void SetTopBorderColor(CIDRSColor stColorValue){
   idrs_exception argException;
   argException=new idrs_exception();
   IDRS_COLOR argstColorValue = new IDRS_COLOR(stColorValue);
   CPageStyleTableCell_SetTopBorderColor(m_classPointer,ref argstColorValue,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   stColorValue.Update(argstColorValue);
  }
  internal void SetLeftBorderColor(CIDRSColor stColorValue){
   idrs_exception argException;
   argException=new idrs_exception();
   IDRS_COLOR argstColorValue = new IDRS_COLOR(stColorValue);
   CPageStyleTableCell_SetLeftBorderColor(m_classPointer,ref argstColorValue,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   stColorValue.Update(argstColorValue);
  }
  internal void SetBottomBorderColor(CIDRSColor stColorValue){
   idrs_exception argException;
   argException=new idrs_exception();
   IDRS_COLOR argstColorValue = new IDRS_COLOR(stColorValue);
   CPageStyleTableCell_SetBottomBorderColor(m_classPointer,ref argstColorValue,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   stColorValue.Update(argstColorValue);
  }
  internal void SetRightBorderColor(CIDRSColor stColorValue){
   idrs_exception argException;
   argException=new idrs_exception();
   IDRS_COLOR argstColorValue = new IDRS_COLOR(stColorValue);
   CPageStyleTableCell_SetRightBorderColor(m_classPointer,ref argstColorValue,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   stColorValue.Update(argstColorValue);
  }
  /// <summary>
  /// The width is sent unchanged, with no managed-side validation. The other width setters do the
  /// same.
  /// </summary>
  internal void SetTopBorderWidth(int iTopBorderWidth){
   idrs_exception argException;
   argException=new idrs_exception();
   CPageStyleTableCell_SetTopBorderWidth(m_classPointer,iTopBorderWidth,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
  }
  internal void SetLeftBorderWidth(int iLeftBorderWidth){
   idrs_exception argException;
   argException=new idrs_exception();
   CPageStyleTableCell_SetLeftBorderWidth(m_classPointer,iLeftBorderWidth,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
  }
  internal void SetBottomBorderWidth(int iBottomBorderWidth){
   idrs_exception argException;
   argException=new idrs_exception();
   CPageStyleTableCell_SetBottomBorderWidth(m_classPointer,iBottomBorderWidth,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
  }
  internal void SetRightBorderWidth(int iRightBorderWidth){
   idrs_exception argException;
   argException=new idrs_exception();
   CPageStyleTableCell_SetRightBorderWidth(m_classPointer,iRightBorderWidth,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
  }
  /// <summary>
  /// Only the font's raw pointer crosses the boundary, or IntPtr.Zero when the argument is null.
  /// This wrapper keeps no reference to the CPageStyleFont object.
  /// </summary>
  internal void SetFontStyle(CPageStyleFont argPageStyleFontSize){
   idrs_exception argException;
   argException=new idrs_exception();
   CPageStyleTableCell_SetFontStyle(m_classPointer,argPageStyleFontSize == null ? IntPtr.Zero : argPageStyleFontSize.GetPointer(),ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
  }
  /// <summary>
  /// Sets up import resolution but supplies no pointer. Create or SetPointer must run before any
  /// getter or setter is used.
  /// </summary>
  internal WGPageStyleTableCell(){
   SetDllImportResolver();
  }
  /// <summary>
  /// Frees the native cell only when this wrapper owns it and the pointer is non-zero. A borrowed
  /// or empty pointer returns at once without a native call.
  /// </summary>
  internal void Destroy(){
   if(m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
    return;
   idrs_exception argException;
   argException=new idrs_exception();
   CPageStyleTableCell_Destroy(m_classPointer,ref argException);
   if(argException.ErrorCode != 0u)
    throw new CIDRSException(argException);
   // Clearing the pointer after a successful destroy makes a second Destroy or Dispose return
   // early. If the native destroy reports an error, the exception leaves the pointer in place.
   m_classPointer=IntPtr.Zero;
  }
  /// <summary>
  /// Releases any owned native object and then suppresses finalization. If Destroy throws,
  /// GC.SuppressFinalize is not reached.
  /// </summary>
  public void Dispose(){
   Destroy();
   GC.SuppressFinalize(this);
  }
  /// <summary>
  /// Returns the stored pointer as is. Ownership stays with this wrapper.
  /// </summary>
  internal IntPtr GetPointer(){
   return m_classPointer;
  }
  /// <summary>
  /// Replaces the stored pointer and marks it as borrowed, so Destroy will not free the new
  /// pointer.
  /// </summary>
  internal void SetPointer(IntPtr ptr){
   m_classPointer=ptr;
   m_isClassPointerFromCreate=false;
  }
 }//endclass
}//endnamespace
