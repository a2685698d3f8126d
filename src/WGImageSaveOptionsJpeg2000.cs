/*
 * Managed handle to a native JPEG 2000 save options object, exposing its compression quality
 * through a getter and a setter that call straight into the native library. Lifetime follows the
 * pointer and ownership flag inherited from WrapperGlue. A pointer obtained through Create, or
 * passed to the constructor with isFromCreate true, is freed by Destroy or Dispose. A pointer set
 * through SetPointer, or passed with the default flag, is only borrowed. Each native call reports
 * failure through an idrs_exception, and a nonzero ErrorCode is rethrown as CIDRSException.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET {

  internal class WGImageSaveOptionsJpeg2000 : WrapperGlue, IDisposable {
    // ************************************************************
    // constructor
    // ************************************************************
    internal WGImageSaveOptionsJpeg2000(IntPtr ptr, bool isFromCreate = false) {
      WrapperGlue.SetDllImportResolver();

      m_classPointer = ptr;
      // With the default false, Destroy will not free this pointer, so whoever created it keeps
      // responsibility for it.
      m_isClassPointerFromCreate = isFromCreate;
    }

    // ************************************************************
    // DllImport of C-library
    // ************************************************************
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern IntPtr CImageSaveOptionsJpeg2000_Create(ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern void CImageSaveOptionsJpeg2000_Destroy(IntPtr argCImageSaveOptionsJpeg2000, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern int IsNullObject(IntPtr argCObjPtr);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern CompressionQuality CImageSaveOptionsJpeg2000_GetCompressionQuality(IntPtr argCImageSaveOptionsJpeg2000, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern void CImageSaveOptionsJpeg2000_SetCompressionQuality(IntPtr argCImageSaveOptionsJpeg2000, CompressionQuality evCompressionQuality, ref idrs_exception pargException);

    // ************************************************************
    // methods
    // ************************************************************
    internal IntPtr Create() {
      idrs_exception l_objException = new idrs_exception();

      // Clearing the flag first means a failed native create, which throws below, leaves an object
      // that Destroy treats as not owned.
      this.m_isClassPointerFromCreate = false;
      this.m_classPointer = CImageSaveOptionsJpeg2000_Create(ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      // Only a successful create reaches this point, and from here on Destroy frees the native
      // object.
      this.m_isClassPointerFromCreate = true;
      return this.m_classPointer;
    }

    internal CompressionQuality GetCompressionQuality() {
      idrs_exception l_objException = new idrs_exception();

      // The quality value is read back from the native object itself, so a value set through
      // SetCompressionQuality is seen only if the native side kept it.
      CompressionQuality l_evCompressionQuality = CImageSaveOptionsJpeg2000_GetCompressionQuality(this.m_classPointer, ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      return l_evCompressionQuality;
    }

    internal void SetCompressionQuality(CompressionQuality evCompressionQuality) {
      idrs_exception l_objException = new idrs_exception();

      // The enum is passed to the native setter unchecked; rejection of a value shows up only as a
      // nonzero ErrorCode.
      CImageSaveOptionsJpeg2000_SetCompressionQuality(this.m_classPointer, evCompressionQuality, ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);
    }

    // ************************************************************
    // destructor
    // ************************************************************
    internal WGImageSaveOptionsJpeg2000() : base() {
      // No pointer is assigned here; Create or SetPointer must be called before any getter or
      // setter is useful.
      WrapperGlue.SetDllImportResolver();
    }

    internal void Destroy() {
      // Returns early for borrowed objects and for a zero pointer, so calling Destroy twice frees
      // the native object at most once.
      if ( !m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero )
        return;

      idrs_exception l_objException = new idrs_exception();

      CImageSaveOptionsJpeg2000_Destroy(this.m_classPointer, ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      // Reached only when the native destroy succeeded; after an error the pointer stays set and
      // remains owned.
      this.m_classPointer = IntPtr.Zero;
    }

    public void Dispose() {
      this.Destroy();
      // Destroy runs first, so if it throws, SuppressFinalize is not reached.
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
      // Replacing the pointer also marks it borrowed, so neither the new nor the previous native
      // object is freed by Destroy.
      this.m_isClassPointerFromCreate = false;
    }
  }
}
