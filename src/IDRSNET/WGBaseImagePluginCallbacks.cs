/*
 * Binds one native image plug-in object to a set of managed callbacks and lets managed code call
 * that native object's load, save, page-count, can-load and capabilities entry points. Create
 * hands five Cdecl delegates to the native library and stores the returned handle in
 * m_classPointer; every later call passes that handle back, so Create, or the pointer constructor,
 * must run before any wrapper method. Each call returns errors through an idrs_exception filled in
 * by reference, and a nonzero ErrorCode becomes a CIDRSException. Managed streams are wrapped in
 * WGByteStreamHelper for the length of one call. Destroy releases the handle only when Create
 * produced it.
 */
namespace IDRSNET
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// This interface is used to implement custom image file plug-ins in client applications.
    /// 
    /// Each instance of this interface describes a certain file format.
    /// </summary>
    internal class WGBaseImagePlugin : WrapperGlue, IDisposable
    {
        /// Callback
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int PtrCanLoadFileFn(IntPtr argInputStream);
        /// Callback
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IntPtr PtrGetCapabilitiesFn();
        /// Callback
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate uint PtrGetPageCountFn(IntPtr argInputStream, IntPtr argLoadOptions);
        /// Callback
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int PtrLoadImageFn(IntPtr argImage, IntPtr argInputStream, uint uiImageIndex, IntPtr argLoadOptions);
        /// Callback
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int PtrSaveImageFn(IntPtr argImage, IntPtr argStream, IntPtr argSaveOptions);

        /// This is a C-wrapper function <see cref="IWrapperlib.IBaseImagePlugin.CBaseImagePlugin(System.Action{System.IntPtr, System.IO.Stream, Wrapperlib.CImageSaveOptions},System.Action{System.IntPtr, System.IO.Stream},System.Func{System.IntPtr, System.IO.Stream, Wrapperlib.CImageLoadOptions, uint},System.Func{System.IntPtr, System.IO.Stream, uint, Wrapperlib.CImageLoadOptions, bool},System.Func{System.IntPtr, Wrapperlib.CImagePluginCapabilities})"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IBaseImagePlugin_Create([MarshalAs(UnmanagedType.FunctionPtr)] PtrSaveImageFn ptrSaveImageFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrCanLoadFileFn ptrCanLoadFileFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrGetPageCountFn ptrGetPageCountFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrLoadImageFn ptrLoadImageFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrGetCapabilitiesFn ptrGetCapabilitiesFn, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IBaseImagePlugin.Dispose"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void IBaseImagePlugin_Destroy(IntPtr argBaseImagePlugin, ref idrs_exception pargException);
        /// This is a C-wrapper function
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        /// This is a C-wrapper function
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IBaseImagePlugin.SaveImage(Wrapperlib.CImage,System.IO.Stream,Wrapperlib.CImageSaveOptions)"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IBaseImagePlugin_SaveImage(IntPtr argIBaseImagePlugin, IntPtr argImage, IntPtr argStream, IntPtr argSaveOptions, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IBaseImagePlugin.CanLoadFile(System.IO.Stream)"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IBaseImagePlugin_CanLoadFile(IntPtr argIBaseImagePlugin, IntPtr argInputStream, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IBaseImagePlugin.GetPageCount(System.IO.Stream,Wrapperlib.CImageLoadOptions)"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint IBaseImagePlugin_GetPageCount(IntPtr argIBaseImagePlugin, IntPtr argInputStream, IntPtr argLoadOptions, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IBaseImagePlugin.LoadImage(Wrapperlib.CImage,System.IO.Stream,uint,Wrapperlib.CImageLoadOptions)"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IBaseImagePlugin_LoadImage(IntPtr argIBaseImagePlugin, IntPtr argImage, IntPtr argInputStream, uint uiImageIndex, IntPtr argLoadOptions, ref idrs_exception pargException);
        /// This is a C-wrapper function <see cref="IWrapperlib.IBaseImagePlugin.GetCapabilities()"/>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IBaseImagePlugin_GetCapabilities(IntPtr argIBaseImagePlugin, ref idrs_exception pargException);

        /// <summary>
        /// Builds an empty wrapper with no native handle; Create must be called before any of the
        /// wrapper methods.
        /// </summary>
        internal WGBaseImagePlugin() : base() {
            // Each constructor calls this before any native entry point of the class is used.
            SetDllImportResolver();
        }
        /// <summary>
        /// Wraps an existing native handle; with isFromCreate left false, Destroy will not release
        /// it, so its owner stays responsible for freeing it.
        /// </summary>
        internal WGBaseImagePlugin(IntPtr ptr, bool isFromCreate = false) : base() {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// This Create function is a wrapper for C.
        ///   There is no original Create function in the IBaseImagePlugin API.
        internal void Create(PtrSaveImageFn ptrSaveImageFn, PtrCanLoadFileFn ptrCanLoadFileFn, PtrGetPageCountFn ptrGetPageCountFn, PtrLoadImageFn ptrLoadImageFn, PtrGetCapabilitiesFn ptrGetCapabilitiesFn)
        {
          // Native errors come back through this struct rather than as a return value, so it
          // starts fresh for each call.
          idrs_exception lException = new idrs_exception();
          // Cleared before the native call so that, if creation fails and throws, Destroy returns
          // early instead of releasing whatever value m_classPointer was left with.
          m_isClassPointerFromCreate = false;
          // Only function pointers reach native code, and this class keeps no reference to the
          // delegates, so the caller must keep them reachable for as long as the native object may
          // call them.
          m_classPointer = IBaseImagePlugin_Create(ptrSaveImageFn, ptrCanLoadFileFn, ptrGetPageCountFn, ptrLoadImageFn, ptrGetCapabilitiesFn, ref lException);
          if(lException.ErrorCode != 0)
          {
            throw new CIDRSException(lException);
          }
          // Set only after a successful create, which marks the handle as owned by this wrapper.
          m_isClassPointerFromCreate = true;
        }


        /// This Destroy function is a wrapper for C.
        ///   There is no original Destroy function in the IBaseImagePlugin API.
        internal void Destroy()
        {
          // Handles that were passed in from elsewhere, and handles already released, are skipped,
          // so repeated Destroy or Dispose calls do nothing.
          if(m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
            return;
          idrs_exception lException = new idrs_exception();
          // If this reports an error, the exception is thrown before the pointer is cleared, so
          // the handle stays recorded.
          IBaseImagePlugin_Destroy(m_classPointer, ref lException);
          if(lException.ErrorCode != 0)
          {
            throw new CIDRSException(lException);
          }
          // Zeroing the handle makes a second Destroy return at the early check.
          m_classPointer = IntPtr.Zero;
        }

        public void Dispose()
        {
          // Any CIDRSException from Destroy passes out of Dispose, and in that case
          // SuppressFinalize is not reached.
          Destroy();
          // Tells the runtime that this object needs no finalizer run, because cleanup has already
          // happened.
          GC.SuppressFinalize(this);
        }


        /// This is a wrapper function for C.
        ///   See <see cref="IBaseImagePlugin.SaveImage(CImage, System.IO.Stream, CImageSaveOptions)"/>
        internal bool SaveImage(CImage argImage, System.IO.Stream argStream, CImageSaveOptions argSaveOptions)
        {
          // The helper exposes the managed stream to native code through a pointer, and the using
          // block disposes it when the call ends, including when an exception is thrown.
          using(WGByteStreamHelper inputStreamHelper = new WGByteStreamHelper(argStream))
          {
            idrs_exception lException = new idrs_exception();
            // A null image or null options object is passed as IntPtr.Zero; this wrapper does not
            // decide whether native code accepts that.
            int lReturnValue = IBaseImagePlugin_SaveImage(m_classPointer, argImage == null ? IntPtr.Zero : argImage.GetPointer(), inputStreamHelper.GetPointer(), argSaveOptions == null ? IntPtr.Zero : argSaveOptions.GetPointer(), ref lException);
            if(lException.ErrorCode != 0)
            {
              throw new CIDRSException(lException);
            }
            // Keeps the helper reachable until the native call has returned.
            GC.KeepAlive(inputStreamHelper);
            // Any nonzero native result counts as success, so 1 and -1 both give true and only 0
            // gives false.
            return lReturnValue != 0;
          }
        }


        /// This is a wrapper function for C.
        ///   See <see cref="IBaseImagePlugin.CanLoadFile(System.IO.Stream)"/>
        internal bool CanLoadFile(System.IO.Stream argInputStream)
        {
          // The stream is wrapped the same way as in SaveImage, and only for the length of this
          // call.
          using(WGByteStreamHelper inputStreamHelper = new WGByteStreamHelper(argInputStream))
          {
            idrs_exception lException = new idrs_exception();
            // Only the stream handle is passed, with no options, and the native int result is
            // reduced to a bool.
            int lReturnValue = IBaseImagePlugin_CanLoadFile(m_classPointer, inputStreamHelper.GetPointer(), ref lException);
            if(lException.ErrorCode != 0)
            {
              throw new CIDRSException(lException);
            }
            GC.KeepAlive(inputStreamHelper);
            return lReturnValue != 0;
          }
        }


        /// This is a wrapper function for C.
        ///   See <see cref="IBaseImagePlugin.GetPageCount(System.IO.Stream, CImageLoadOptions)"/>
        internal uint GetPageCount(System.IO.Stream argInputStream, CImageLoadOptions argLoadOptions)
        {
          // The helper wraps the input stream, and the page count comes from native code reading
          // through it.
          using(WGByteStreamHelper inputStreamHelper = new WGByteStreamHelper(argInputStream))
          {
            idrs_exception lException = new idrs_exception();
            // Null load options become IntPtr.Zero, and the returned count is passed back
            // unchanged, so zero is returned as zero rather than treated as an error.
            uint lReturnValue = IBaseImagePlugin_GetPageCount(m_classPointer, inputStreamHelper.GetPointer(), argLoadOptions == null ? IntPtr.Zero : argLoadOptions.GetPointer(), ref lException);
            if(lException.ErrorCode != 0)
            {
              throw new CIDRSException(lException);
            }
            GC.KeepAlive(inputStreamHelper);
            return lReturnValue;
          }
        }


        /// This is a wrapper function for C.
        ///   See <see cref="IBaseImagePlugin.LoadImage(CImage, System.IO.Stream, uint, CImageLoadOptions)"/>
        internal bool LoadImage(CImage argImage, System.IO.Stream argInputStream, uint uiImageIndex, CImageLoadOptions argLoadOptions)
        {
          // The image, stream and options follow the same null-to-IntPtr.Zero rule as in
          // SaveImage.
          using(WGByteStreamHelper inputStreamHelper = new WGByteStreamHelper(argInputStream))
          {
            idrs_exception lException = new idrs_exception();
            // uiImageIndex is forwarded unchanged with no range check here, so checking it against
            // GetPageCount is left to native code.
            int lReturnValue = IBaseImagePlugin_LoadImage(m_classPointer, argImage == null ? IntPtr.Zero : argImage.GetPointer(), inputStreamHelper.GetPointer(), uiImageIndex, argLoadOptions == null ? IntPtr.Zero : argLoadOptions.GetPointer(), ref lException);
            if(lException.ErrorCode != 0)
            {
              throw new CIDRSException(lException);
            }
            GC.KeepAlive(inputStreamHelper);
            return lReturnValue != 0;
          }
        }


        /// This is a wrapper function for C.
        ///   See <see cref="IBaseImagePlugin.GetCapabilities()"/>
        internal CImagePluginCapabilities GetCapabilities()
        {
          // Unlike the stream methods, this call takes no managed arguments, so no helper is
          // created.
          idrs_exception lException = new idrs_exception();
          IntPtr ptrToObjectCapabilities = IBaseImagePlugin_GetCapabilities(m_classPointer, ref lException);
          if(lException.ErrorCode != 0)
          {
            throw new CIDRSException(lException);
          }
          // The wrapper is built with true as its second argument before the null test, so even a
          // null result gets a wrapper that is disposed again below.
          CImagePluginCapabilities objectCapabilities = new CImagePluginCapabilities(ptrToObjectCapabilities, true);
          // When native code reports a null object, the wrapper is disposed and null is returned,
          // so callers of GetCapabilities must handle a null result.
          if(IsNullObject(ptrToObjectCapabilities) == 1)
          {
            objectCapabilities.Dispose();
            objectCapabilities = null;
          }
          return objectCapabilities;
        }


    }

}
