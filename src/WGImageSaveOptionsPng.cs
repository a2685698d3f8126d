/*
 * Managed handle to a native PNG save options object with two settings passed as enums:
 * transparency mode and compression level. Each getter and setter calls the native library
 * directly on the stored pointer. When the call's idrs_exception comes back with a nonzero
 * ErrorCode, it throws CIDRSException. The pointer and its ownership flag are inherited from
 * WrapperGlue. Create marks the object as owned, and the two-argument constructor does so when its
 * flag is true, so that Destroy or Dispose frees it. SetPointer marks it borrowed, so that Destroy
 * leaves the native object alone.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET {

  internal class WGImageSaveOptionsPng : WrapperGlue, IDisposable {
    // ************************************************************
    // constructor
    // ************************************************************
    internal WGImageSaveOptionsPng(IntPtr ptr, bool isFromCreate = false) {
      WrapperGlue.SetDllImportResolver();

      m_classPointer = ptr;
      // A pointer wrapped with the default flag is borrowed, and Destroy will not release it.
      m_isClassPointerFromCreate = isFromCreate;
    }

    // ************************************************************
    // DllImport of C-library
    // ************************************************************
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern IntPtr CImageSaveOptionsPng_Create(ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern void CImageSaveOptionsPng_Destroy(IntPtr argCImageSaveOptionsPng, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern int IsNullObject(IntPtr argCObjPtr);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern PngTransparencyMode CImageSaveOptionsPng_GetTransparencyMode(IntPtr argCImageSaveOptionsPng, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern void CImageSaveOptionsPng_SetTransparencyMode(IntPtr argCImageSaveOptionsPng, PngTransparencyMode evPngTransparencyMode, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern CompressionLevel CImageSaveOptionsPng_GetCompressionLevel(IntPtr argCImageSaveOptionsPng, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern void CImageSaveOptionsPng_SetCompressionLevel(IntPtr argCImageSaveOptionsPng, CompressionLevel evCompressionLevel, ref idrs_exception pargException);

    // ************************************************************
    // methods
    // ************************************************************
    internal IntPtr Create() {
      idrs_exception l_objException = new idrs_exception();

      // Ownership is withdrawn before the native create, so an error, which throws below, leaves
      // the object marked as not owned.
      this.m_isClassPointerFromCreate = false;
      this.m_classPointer = CImageSaveOptionsPng_Create(ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      this.m_isClassPointerFromCreate = true;
      return this.m_classPointer;
    }

    internal PngTransparencyMode GetTransparencyMode() {
      idrs_exception l_objException = new idrs_exception();

      // The transparency mode is fetched from the native object on every call; no copy is kept in
      // this wrapper.
      PngTransparencyMode l_evPngTransparencyMode = CImageSaveOptionsPng_GetTransparencyMode(this.m_classPointer, ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      return l_evPngTransparencyMode;
    }

    internal void SetTransparencyMode(PngTransparencyMode evPngTransparencyMode) {
      idrs_exception l_objException = new idrs_exception();

      // The mode is handed to the native setter unchanged; a rejected value surfaces only as a
      // CIDRSException from the error check.
      CImageSaveOptionsPng_SetTransparencyMode(this.m_classPointer, evPngTransparencyMode, ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);
    }

    internal CompressionLevel GetCompressionLevel() {
      idrs_exception l_objException = new idrs_exception();

      // Like the transparency mode, the level is always read back from the native object.
      CompressionLevel l_evCompressionLevel = CImageSaveOptionsPng_GetCompressionLevel(this.m_classPointer, ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      return l_evCompressionLevel;
    }

    internal void SetCompressionLevel(CompressionLevel evCompressionLevel) {
      idrs_exception l_objException = new idrs_exception();

      // The level is not range-checked here; a nonzero ErrorCode from the native setter is the
      // only failure signal.
      CImageSaveOptionsPng_SetCompressionLevel(this.m_classPointer, evCompressionLevel, ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);
    }

    // ************************************************************
    // destructor
    // ************************************************************
    internal WGImageSaveOptionsPng() : base() {
      // Only the base construction and the DLL resolver call happen here; a native object still
      // has to be attached through Create or SetPointer.
      WrapperGlue.SetDllImportResolver();
    }

    internal void Destroy() {
      // Borrowed objects and a zero pointer return at once, so repeated Destroy or Dispose calls
      // free the native object no more than once.
      if ( !m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero )
        return;

      idrs_exception l_objException = new idrs_exception();

      CImageSaveOptionsPng_Destroy(this.m_classPointer, ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      // Zeroed only after a successful native destroy, which is what turns a second Destroy into a
      // no-op.
      this.m_classPointer = IntPtr.Zero;
    }

    public void Dispose() {
      this.Destroy();
      GC.SuppressFinalize(this);
    }

    // ************************************************************
    // Pointer access
    // ************************************************************
    internal IntPtr GetPointer() {
      return this.m_classPointer;
    }

    internal void SetPointer(IntPtr ptr) {
      this.m_classPointer = ptr;
      // Marks the new pointer borrowed, so Destroy frees neither it nor any object this wrapper
      // created earlier.
      this.m_isClassPointerFromCreate = false;
    }
  }
}
