/*
 * Wraps one native tabulation-stop object from the idrs library behind a held pointer. Each getter
 * and setter passes that pointer and a fresh error struct to the matching native export, then
 * throws CIDRSException when the struct comes back with a nonzero error code. The pointer either
 * comes from Create, which marks it as owned, or is handed in through the constructor or
 * SetPointer. Destroy and Dispose free the native object only when it is owned and nonzero, and
 * then clear the pointer. The getters and setters assume a pointer has been supplied first.
 */
using System.Runtime.InteropServices;
using System;
namespace IDRSNET {
  internal class WGPageStyleTabulation : WrapperGlue, IDisposable {
    #region Methods Imported from idrs
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageStyleTabulation_Create(ref idrs_exception pargException);
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageStyleTabulation_Destroy(
      IntPtr argCPageStyleTabulation,
      ref idrs_exception pargException);
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern int IsNullObject(IntPtr argCObjPtr);
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern int CPageStyleTabulation_GetStopValue(
      IntPtr argCPageStyleTabulation,
      ref idrs_exception pargException);
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern HorizontalAlignment CPageStyleTabulation_GetHorizontalAlignment(
      IntPtr argCPageStyleTabulation,
      ref idrs_exception pargException);
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern TabulationLeader CPageStyleTabulation_GetTabulationLeader(
      IntPtr argCPageStyleTabulation,
      ref idrs_exception pargException);
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageStyleTabulation_SetStopValue(
      IntPtr argCPageStyleTabulation,
      int iStopValue,
      ref idrs_exception pargException);
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageStyleTabulation_SetHorizontalAlignment(
      IntPtr argCPageStyleTabulation,
      HorizontalAlignment evHorizontalAlignment,
      ref idrs_exception pargException);
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageStyleTabulation_SetTabulationLeader(
      IntPtr argCPageStyleTabulation,
      TabulationLeader evTabLeader,
      ref idrs_exception pargException);
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint CPageStyleTabulation_GetId(
      IntPtr argCPageStyleTabulation,
      ref idrs_exception pargException);
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint CPageStyleTabulation_GetCellWidth(
      IntPtr argCPageStyleTabulation,
      ref idrs_exception pargException);
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern int CPageStyleTabulation_GetLeftPadding(
      IntPtr argCPageStyleTabulation,
      ref idrs_exception pargException);
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern int CPageStyleTabulation_GetRightPadding(
      IntPtr argCPageStyleTabulation,
      ref idrs_exception pargException);
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageStyleTabulation_SetId(
      IntPtr argCPageStyleTabulation,
      uint uiId,
      ref idrs_exception pargException);
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageStyleTabulation_SetCellWidth(
      IntPtr argCPageStyleTabulation,
      uint uiCellWidth,
      ref idrs_exception pargException);
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageStyleTabulation_SetLeftPadding(
      IntPtr argCPageStyleTabulation,
      int iLeftPadding,
      ref idrs_exception pargException);
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageStyleTabulation_SetRightPadding(
      IntPtr argCPageStyleTabulation,
      int iRightPadding,
      ref idrs_exception pargException);
    #endregion
    /// <summary>
    /// Wraps a pointer obtained elsewhere; isFromCreate defaults to false, so the wrapper will not
    /// free the object unless the caller passes true.
    /// </summary>
    internal WGPageStyleTabulation(IntPtr ptr, bool isFromCreate = false) {
      SetDllImportResolver();
      m_classPointer = ptr;
      m_isClassPointerFromCreate = isFromCreate;
    }
    internal IntPtr Create() {
      idrs_exception ex = new idrs_exception();
      // Ownership is cleared before the native call. If creation fails, the flag stays false even
      // though the returned value has already been stored, so Destroy will return early and not
      // free it.
      m_isClassPointerFromCreate = false;
      m_classPointer = CPageStyleTabulation_Create(
        ref ex);
      if (ex.ErrorCode != 0) {
        throw new CIDRSException(ex);
      }
      // Ownership is marked only after a successful create, which is what lets Destroy free this
      // object later.
      m_isClassPointerFromCreate = true;
      return m_classPointer;
    }
    internal int GetStopValue() {
      // A new struct is used on each call so that an error code from an earlier call cannot
      // trigger this check.
      idrs_exception ex = new idrs_exception();
      int ret = CPageStyleTabulation_GetStopValue(
        m_classPointer,
        ref ex);
      if (ex.ErrorCode != 0) {
        throw new CIDRSException(ex);
      }
      return ret;
    }
    /// <summary>
    /// The native return is marshalled straight into the managed enum; the wrapper does not check
    /// that the value is a defined member.
    /// </summary>
    internal HorizontalAlignment GetHorizontalAlignment() {
      idrs_exception ex = new idrs_exception();
      HorizontalAlignment ret = CPageStyleTabulation_GetHorizontalAlignment(
        m_classPointer,
        ref ex);
      if (ex.ErrorCode != 0) {
        throw new CIDRSException(ex);
      }
      return ret;
    }
    internal TabulationLeader GetTabulationLeader() {
      idrs_exception ex = new idrs_exception();
      TabulationLeader ret = CPageStyleTabulation_GetTabulationLeader(
        m_classPointer,
        ref ex);
      if (ex.ErrorCode != 0) {
        throw new CIDRSException(ex);
      }
      return ret;
    }
    /// <summary>
    /// No range check is done here; any value the native side rejects comes back through the error
    /// code and is thrown as CIDRSException.
    /// </summary>
    internal void SetStopValue(int iStopValue) {
      idrs_exception ex = new idrs_exception();
      CPageStyleTabulation_SetStopValue(
        m_classPointer,
        iStopValue,
        ref ex);
      if (ex.ErrorCode != 0) {
        throw new CIDRSException(ex);
      }
    }
    internal void SetHorizontalAlignment(HorizontalAlignment evHorizontalAlignment) {
      idrs_exception ex = new idrs_exception();
      CPageStyleTabulation_SetHorizontalAlignment(
        m_classPointer,
        evHorizontalAlignment,
        ref ex);
      if (ex.ErrorCode != 0) {
        throw new CIDRSException(ex);
      }
    }
    internal void SetTabulationLeader(TabulationLeader evTabLeader) {
      idrs_exception ex = new idrs_exception();
      CPageStyleTabulation_SetTabulationLeader(
        m_classPointer,
        evTabLeader,
        ref ex);
      if (ex.ErrorCode != 0) {
        throw new CIDRSException(ex);
      }
    }
    /// <summary>
    /// Id and cell width are unsigned on both sides of the call, while stop value and the paddings
    /// are signed ints.
    /// </summary>
    internal uint GetId() {
      idrs_exception ex = new idrs_exception();
      uint ret = CPageStyleTabulation_GetId(
        m_classPointer,
        ref ex);
      if (ex.ErrorCode != 0) {
        throw new CIDRSException(ex);
      }
      return ret;
    }
    internal uint GetCellWidth() {
      idrs_exception ex = new idrs_exception();
      uint ret = CPageStyleTabulation_GetCellWidth(
        m_classPointer,
        ref ex);
      if (ex.ErrorCode != 0) {
        throw new CIDRSException(ex);
      }
      return ret;
    }
    internal int GetLeftPadding() {
      idrs_exception ex = new idrs_exception();
      int ret = CPageStyleTabulation_GetLeftPadding(
        m_classPointer,
        ref ex);
      if (ex.ErrorCode != 0) {
        throw new CIDRSException(ex);
      }
      return ret;
    }
    internal int GetRightPadding() {
      idrs_exception ex = new idrs_exception();
      int ret = CPageStyleTabulation_GetRightPadding(
        m_classPointer,
        ref ex);
      if (ex.ErrorCode != 0) {
        throw new CIDRSException(ex);
      }
      return ret;
    }
    internal void SetId(uint uiId) {
      idrs_exception ex = new idrs_exception();
      CPageStyleTabulation_SetId(
        m_classPointer,
        uiId,
        ref ex);
      if (ex.ErrorCode != 0) {
        throw new CIDRSException(ex);
      }
    }
    /// <summary>
    /// Same pattern as the other setters: the value is passed through unchanged and the error
    /// struct is checked afterwards.
    /// </summary>
    internal void SetCellWidth(uint uiCellWidth) {
      idrs_exception ex = new idrs_exception();
      CPageStyleTabulation_SetCellWidth(
        m_classPointer,
        uiCellWidth,
        ref ex);
      if (ex.ErrorCode != 0) {
        throw new CIDRSException(ex);
      }
    }
    internal void SetLeftPadding(int iLeftPadding) {
      idrs_exception ex = new idrs_exception();
      CPageStyleTabulation_SetLeftPadding(
        m_classPointer,
        iLeftPadding,
        ref ex);
      if (ex.ErrorCode != 0) {
        throw new CIDRSException(ex);
      }
    }
    internal void SetRightPadding(int iRightPadding) {
      idrs_exception ex = new idrs_exception();
      CPageStyleTabulation_SetRightPadding(
        m_classPointer,
        iRightPadding,
        ref ex);
      if (ex.ErrorCode != 0) {
        throw new CIDRSException(ex);
      }
    }
    /// <summary>
    /// Only installs the import resolver; Create or SetPointer must supply a pointer before any
    /// getter or setter is used.
    /// </summary>
    internal WGPageStyleTabulation() {
      SetDllImportResolver();
    }
    internal void Destroy() {
      // Returns early for borrowed pointers and for a zero pointer. A second Destroy after an
      // owned create therefore does nothing, because the first call zeroed the pointer.
      if(!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) {
        return;
      }
      idrs_exception ex = new idrs_exception();
      CPageStyleTabulation_Destroy(
        m_classPointer, ref ex);
      // If the native destroy reports an error, the throw happens before the pointer is cleared,
      // so the wrapper still holds it and still counts as owning it.
      if (ex.ErrorCode != 0) {
        throw new CIDRSException(ex);
      }
      // Zeroing the pointer is what makes repeated Destroy or Dispose calls a no-op.
      m_classPointer = IntPtr.Zero;
    }
    public void Dispose() {
      // If Destroy throws, SuppressFinalize below is not reached.
      Destroy();
      GC.SuppressFinalize(this);
    }
    /// <summary>
    /// Returns the raw pointer without transferring ownership, so whoever receives it must not free
    /// an object this wrapper owns.
    /// </summary>
    internal IntPtr GetPointer() {
      return m_classPointer;
    }
    /// <summary>
    /// Replaces the held pointer without destroying any object held before, and marks the new one
    /// as not owned so that Destroy will leave it alone.
    /// </summary>
    internal void SetPointer(IntPtr ptr) {
      m_classPointer = ptr;
      m_isClassPointerFromCreate = false;
    }
  }
}
