/*
 * Managed handle to a native PDF save options object with two settings: whether saving appends to
 * an existing file, and the JPEG compression quality factor. The append flag crosses the boundary
 * as an int. The getter maps any nonzero value to true, and the setter sends 1 or 0. The
 * compression factor passes through as the CompressionQuality enum. Ownership uses the inherited
 * pointer and flag. Create or a constructor call with isFromCreate true makes the object owned, so
 * Destroy and Dispose free it. SetPointer, or the default constructor argument, makes the object
 * borrowed. Every native call returns errors through idrs_exception, which becomes a
 * CIDRSException.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET {

  internal class WGImageSaveOptionsPdf : WrapperGlue, IDisposable {
    // ************************************************************
    // constructor
    // ************************************************************
    internal WGImageSaveOptionsPdf(IntPtr ptr, bool isFromCreate = false) {
      WrapperGlue.SetDllImportResolver();

      m_classPointer = ptr;
      // isFromCreate defaults to false, so a wrapped pointer is treated as borrowed unless the
      // caller marks it as created.
      m_isClassPointerFromCreate = isFromCreate;
    }

    // ************************************************************
    // DllImport of C-library
    // ************************************************************
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern IntPtr CImageSaveOptionsPdf_Create(ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern void CImageSaveOptionsPdf_Destroy(IntPtr argCImageSaveOptionsPdf, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern int IsNullObject(IntPtr argCObjPtr);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern int CImageSaveOptionsPdf_GetAppendIfExists(IntPtr argCImageSaveOptionsPdf, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern void CImageSaveOptionsPdf_SetAppendIfExists(IntPtr argCImageSaveOptionsPdf, int bAppendIfExists, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern CompressionQuality CImageSaveOptionsPdf_GetJpegCompressionQualityFactor(IntPtr argCImageSaveOptionsPdf, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern void CImageSaveOptionsPdf_SetJpegCompressionQualityFactor(IntPtr argCImageSaveOptionsPdf, CompressionQuality evJpegCompressionQualityFactor, ref idrs_exception pargException);

    // ************************************************************
    // methods
    // ************************************************************
    internal IntPtr Create() {
      idrs_exception l_objException = new idrs_exception();

      // The flag is cleared before creating so that, if the native call fails and this method
      // throws, a later Destroy does not free the returned pointer.
      this.m_isClassPointerFromCreate = false;
      this.m_classPointer = CImageSaveOptionsPdf_Create(ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      this.m_isClassPointerFromCreate = true;
      return this.m_classPointer;
    }

    internal bool GetAppendIfExists() {
      idrs_exception l_objException = new idrs_exception();

      // The native getter returns an int rather than a bool, so the value is converted below.
      int l_bAppendIfExists = CImageSaveOptionsPdf_GetAppendIfExists(this.m_classPointer, ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      // Any nonzero value counts as true: a native result of 1 or 2 gives true, and only 0 gives
      // false.
      return l_bAppendIfExists != 0;
    }

    internal void SetAppendIfExists(bool bAppendIfExists) {
      idrs_exception l_objException = new idrs_exception();

      // true is sent as 1 and false as 0, so a value read back through GetAppendIfExists compares
      // equal to what was set.
      CImageSaveOptionsPdf_SetAppendIfExists(this.m_classPointer, bAppendIfExists ? 1 : 0, ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);
    }

    internal CompressionQuality GetJpegCompressionQualityFactor() {
      idrs_exception l_objException = new idrs_exception();

      // The factor is read from the native object each time rather than kept in a managed field.
      CompressionQuality l_evJpegCompressionQualityFactor = CImageSaveOptionsPdf_GetJpegCompressionQualityFactor(this.m_classPointer, ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      return l_evJpegCompressionQualityFactor;
    }

    internal void SetJpegCompressionQualityFactor(CompressionQuality evJpegCompressionQualityFactor) {
      idrs_exception l_objException = new idrs_exception();

      // The enum value goes to the native setter as is; an out-of-range value is only caught if
      // the native call reports an error.
      CImageSaveOptionsPdf_SetJpegCompressionQualityFactor(this.m_classPointer, evJpegCompressionQualityFactor, ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);
    }

    // ************************************************************
    // destructor
    // ************************************************************
    internal WGImageSaveOptionsPdf() : base() {
      // No native object is attached here; call Create or SetPointer before using the accessors.
      WrapperGlue.SetDllImportResolver();
    }

    internal void Destroy() {
      // Skips borrowed objects and a zero pointer, so Dispose after Destroy does nothing further.
      if ( !m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero )
        return;

      idrs_exception l_objException = new idrs_exception();

      CImageSaveOptionsPdf_Destroy(this.m_classPointer, ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      // Cleared only after the native destroy succeeds; if it throws, the pointer and ownership
      // are left as they were.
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
      // The new pointer is treated as borrowed, and the object it replaces is no longer freed
      // through Destroy.
      this.m_classPointer = ptr;
      this.m_isClassPointerFromCreate = false;
    }
  }
}
