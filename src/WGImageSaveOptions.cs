/*
 * Managed handle to a native save options object that is created for a given ImageFormat. The
 * pointer and ownership flag come from the WrapperGlue base: Create and the two-argument
 * constructor can mark the object as owned, SetPointer marks it borrowed, and Destroy, also
 * reached through Dispose, frees the native object only when it is owned and the pointer is
 * non-zero.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET {

  internal class WGImageSaveOptions : WrapperGlue, IDisposable {
    // ************************************************************
    // constructor
    // ************************************************************
    internal WGImageSaveOptions(IntPtr ptr, bool isFromCreate = false) {
      WrapperGlue.SetDllImportResolver();

      m_classPointer = ptr;
      // isFromCreate defaults to false, so a pointer passed in this way is borrowed and Destroy
      // leaves it alone.
      m_isClassPointerFromCreate = isFromCreate;
    }

    // ************************************************************
    // DllImport of C-library
    // ************************************************************
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern IntPtr CImageSaveOptions_Create(ImageFormat evImageFormat, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern void CImageSaveOptions_Destroy(IntPtr argCImageSaveOptions, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern int IsNullObject(IntPtr argCObjPtr);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern ImageFormat CImageSaveOptions_GetImageFormat(IntPtr argCImageSaveOptions, ref idrs_exception pargException);

    // ************************************************************
    // methods
    // ************************************************************
    internal IntPtr Create(ImageFormat evImageFormat) {
      idrs_exception l_objException = new idrs_exception();

      // Ownership is cleared before the native call, so if creation reports an error and throws,
      // Destroy will not free whatever pointer came back.
      this.m_isClassPointerFromCreate = false;
      this.m_classPointer = CImageSaveOptions_Create(evImageFormat, ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      this.m_isClassPointerFromCreate = true;
      return this.m_classPointer;
    }

    internal ImageFormat GetImageFormat() {
      idrs_exception l_objException = new idrs_exception();

      // The format is read from the native object on every call; nothing is cached on the managed
      // side.
      ImageFormat l_evImageFormat = CImageSaveOptions_GetImageFormat(this.m_classPointer, ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      return l_evImageFormat;
    }

    // ************************************************************
    // destructor
    // ************************************************************
    internal WGImageSaveOptions() : base() {
      // Leaves the pointer and flag as the base constructor sets them, so Create or SetPointer has
      // to supply the native object.
      WrapperGlue.SetDllImportResolver();
    }

    internal void Destroy() {
      // Borrowed or zero pointers are skipped, which makes a repeated Destroy or Dispose do
      // nothing.
      if ( !m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero )
        return;

      idrs_exception l_objException = new idrs_exception();

      CImageSaveOptions_Destroy(this.m_classPointer, ref l_objException);

      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      // The pointer is zeroed only after a successful native destroy; on error it is kept, and the
      // flag still marks it owned.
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
    // Ownership is dropped: Destroy will release neither this pointer nor the one it replaces.
    this.m_isClassPointerFromCreate = false;
	}
  }
}
