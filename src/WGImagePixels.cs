/*
 * Wraps one native image pixel object behind the handle in m_classPointer and forwards each read
 * or write of pixels, colors and dimensions to an export of the "idrs" library. Every call passes
 * an idrs_exception by reference and turns a nonzero ErrorCode into a CIDRSException, so a native
 * failure never returns a result. Instances adopt an existing pointer, and only one built with
 * isFromCreate true frees its native object on Destroy or Dispose. SetPointer drops that
 * ownership. Two static helpers compute buffer geometry from a width, height and color mode
 * without any instance.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
     /// <summary>
     /// Keeps no fields of its own; every instance member reads or writes the handle and the
     /// ownership flag inherited from WrapperGlue.
     /// </summary>
     internal class WGImagePixels : WrapperGlue, IDisposable 
     {
        [DllImport("idrs", EntryPoint = "CImagePixels_Destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CImagePixels_Destroy(IntPtr argCImagePixels, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", EntryPoint = "CImagePixels_SetPixelColor", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CImagePixels_SetPixelColor(IntPtr argCImagePixels, UInt32 uiCol, UInt32 uiRow, ref IDRS_COLOR color, ref idrs_exception pargException);
        /// <summary>
        /// The managed GetPixelColor binds to the _internal export, which returns the color as an
        /// IDRS_COLOR2 value instead of filling a struct passed by reference.
        /// </summary>
        [DllImport("idrs", EntryPoint = "CImagePixels_GetPixelColor_internal", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_COLOR2 CImagePixels_GetPixelColor(IntPtr argCImagePixels, UInt32 uiCol, UInt32 uiRow, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePixels_FillBitmap", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CImagePixels_FillBitmap(IntPtr argCImagePixels, ref IDRS_COLOR color, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePixels_GetPixels", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CImagePixels_GetPixels(IntPtr argCImagePixels, ref idrs_exception pargException);
        /// <summary>
        /// A Byte[] is marshaled as a pointer to its data, so the length has to travel separately
        /// in uiBufferSize.
        /// </summary>
        [DllImport("idrs", EntryPoint = "CImagePixels_SetPixelsBuffer", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CImagePixels_SetPixelsBuffer(IntPtr argCImagePixels, Byte[] xbPixelsBuffer, UInt32 uiBufferSize, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePixels_GetPixelsBufferSize", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 CImagePixels_GetPixelsBufferSize(IntPtr argCImagePixels, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePixels_GetPixelsBuffer", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CImagePixels_GetPixelsBuffer(IntPtr argCImagePixels, Byte[] xbPixelsBuffer, UInt32 uiBufferSize, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePixels_GetWidth", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 CImagePixels_GetWidth(IntPtr argCImagePixels, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePixels_GetHeight", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 CImagePixels_GetHeight(IntPtr argCImagePixels, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePixels_GetByteWidth", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 CImagePixels_GetByteWidth(IntPtr argCImagePixels, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePixels_GetColorMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern ColorMode CImagePixels_GetColorMode(IntPtr argCImagePixels, ref idrs_exception pargException);
        /// <summary>
        /// Unlike the other imports, these two take no object handle, only the geometry arguments.
        /// </summary>
        [DllImport("idrs", EntryPoint = "CImagePixels_GetImageSize", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 CImagePixels_GetImageSize(UInt32 uiWidth, UInt32 uiHeight, ColorMode cmColorMode, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint = "CImagePixels_GetByteWidth2", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 CImagePixels_GetByteWidth2(UInt32 uiWidth, ColorMode cmColorMode, ref idrs_exception pargException);

        /// <summary>
        /// Adopts an existing native pointer. Ownership defaults to false, so Destroy leaves the
        /// native object alone unless the caller passes true. WrapperGlue.SetDllImportResolver runs
        /// first, as it does in every constructor and static entry point here.
        /// </summary>
        internal WGImagePixels(IntPtr ptr, bool isFromCreate = false) 
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal void SetPixelColor(UInt32 uiCol, UInt32 uiRow, CIDRSColor color)
        {
            idrs_exception exc = new idrs_exception();
            // Converts the managed color into the native struct layout that the export expects.
            IDRS_COLOR nativecolor = new IDRS_COLOR(color);
            
            CImagePixels_SetPixelColor(m_classPointer, uiCol, uiRow, ref nativecolor, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }

            // The struct went by reference, so its value after the call is passed back into the
            // caller's color. Because this runs after the error check, a failed call leaves the
            // caller's color untouched.
            color.Update(nativecolor);
        }

        internal CIDRSColor GetPixelColor(UInt32 uiCol, UInt32 uiRow)
        {
            idrs_exception exc = new idrs_exception();
            var nativeResult = CImagePixels_GetPixelColor(m_classPointer, uiCol, uiRow, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            // Wraps the returned IDRS_COLOR2 value in a new managed color. No handle is involved,
            // so there is nothing to dispose.
            return new CIDRSColor(nativeResult);
        }

        internal void FillBitmap(CIDRSColor color)
        {
            idrs_exception exc = new idrs_exception();

            IDRS_COLOR nativecolor = new IDRS_COLOR(color);
            CImagePixels_FillBitmap(m_classPointer, ref nativecolor, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }

            // Like SetPixelColor, this copies the struct's post-call value back into the caller's
            // color only when the native fill succeeded.
            color.Update(nativecolor);
        }

        internal IntPtr GetPixels()
        {
            idrs_exception exc = new idrs_exception();
            var nativeResult = CImagePixels_GetPixels(m_classPointer, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            // Returns the native address unchanged. No pixel data is copied into managed memory,
            // unlike GetPixelsBuffer.
            return nativeResult;
        }

        internal void SetPixelsBuffer(Byte[] xbPixelsBuffer)
        {
            idrs_exception exc = new idrs_exception();
            // The size comes from the array's own length, so a 12-byte array sends uiBufferSize
            // 12. A null array throws from Length before any native call.
            var uiBufferSize = (UInt32)xbPixelsBuffer.Length;
            CImagePixels_SetPixelsBuffer(m_classPointer, xbPixelsBuffer, uiBufferSize, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
        }

        internal UInt32 GetPixelsBufferSize()
        {
            idrs_exception exc = new idrs_exception();
            var nativeResult = CImagePixels_GetPixelsBufferSize(m_classPointer, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            return nativeResult;
        }

        internal Byte[] GetPixelsBuffer()
        {
            idrs_exception exc = new idrs_exception();
            // Uses two native calls: first the required size, then a copy into an array of exactly
            // that size. For example, a reported size of 12 gives a 12-byte array that
            // CImagePixels_GetPixelsBuffer fills. If the size query fails it throws on its own, so
            // no array is allocated.
            var uiBufferSize = GetPixelsBufferSize();
            Byte[] xbPixelsBuffer = new Byte[(int)uiBufferSize];
            CImagePixels_GetPixelsBuffer(m_classPointer, xbPixelsBuffer, uiBufferSize, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            return xbPixelsBuffer;
        }

        internal UInt32 GetWidth()
        {
            idrs_exception exc = new idrs_exception();
            var nativeResult = CImagePixels_GetWidth(m_classPointer, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            return nativeResult;
        }

        internal UInt32 GetHeight()
        {
            idrs_exception exc = new idrs_exception();
            var nativeResult = CImagePixels_GetHeight(m_classPointer, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            return nativeResult;
        }

        /// <summary>
        /// Reads the byte width of this image. The static overload below computes the same kind of
        /// value for an arbitrary width and color mode.
        /// </summary>
        internal UInt32 GetByteWidth()
        {
            idrs_exception exc = new idrs_exception();
            var nativeResult = CImagePixels_GetByteWidth(m_classPointer, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            return nativeResult;
        }

        internal ColorMode GetColorMode()
        {
            idrs_exception exc = new idrs_exception();
            var nativeResult = CImagePixels_GetColorMode(m_classPointer, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            return nativeResult;
        }

        /// <summary>
        /// Static helpers run without any constructor, so they call SetDllImportResolver themselves
        /// before the native export.
        /// </summary>
        internal static UInt32 GetImageSize(UInt32 uiWidth, UInt32 uiHeight, ColorMode cmColorMode)
        {
            WrapperGlue.SetDllImportResolver();
            idrs_exception exc = new idrs_exception();
            var nativeResult = CImagePixels_GetImageSize(uiWidth, uiHeight, cmColorMode, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            return nativeResult;
        }

        /// <summary>
        /// Overloads the instance GetByteWidth by parameter list. It maps to the separate export
        /// CImagePixels_GetByteWidth2 because it takes a width and color mode instead of a handle.
        /// </summary>
        internal static UInt32 GetByteWidth(UInt32 uiWidth, ColorMode cmColorMode)
        {
            WrapperGlue.SetDllImportResolver();
            idrs_exception exc = new idrs_exception();
            var nativeResult = CImagePixels_GetByteWidth2(uiWidth, cmColorMode, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            return nativeResult;
        }

        /// <summary>
        /// Runs only the resolver setup. The handle and ownership flag keep the values the base
        /// class gives them, and this class has no Create to fill them.
        /// </summary>
        internal WGImagePixels() 
        {
            WrapperGlue.SetDllImportResolver();
        }

        /// <summary>
        /// Frees the native object only when both checks pass: the wrapper owns the handle and the
        /// handle is nonzero.
        /// </summary>
        internal void Destroy()
        {
            if(m_isClassPointerFromCreate == false)
            {
                // Not a handle created by this class
                return;        
            }
            if(m_classPointer == IntPtr.Zero)
            {
                // NULL handle, nothing to destroy
                return;
            }
            idrs_exception exc = new idrs_exception();
            CImagePixels_Destroy(m_classPointer, ref exc);
            if(exc.ErrorCode != 0)
            {
                throw new CIDRSException(exc);
            }
            // The handle is zeroed only after a successful destroy, so a second Destroy or Dispose
            // stops at the null-handle check. If the native call reports an error, the exception
            // leaves the handle unchanged.
            m_classPointer = IntPtr.Zero;
        }

        /// <summary>
        /// Calls Destroy and then GC.SuppressFinalize, so a Destroy that throws also leaves Dispose
        /// before finalization is suppressed.
        /// </summary>
        public void Dispose() 
        {
            Destroy();
            GC.SuppressFinalize(this);
        }
 
        /// <summary>
        /// Hands out the raw handle without touching the ownership flag.
        /// </summary>
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// Replaces the handle and clears ownership, so Destroy will not free the new pointer. A
        /// previously owned native object is not destroyed here.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
     }
}
