/*
 * Wraps one native image handle from the idrs library and tracks in m_isClassPointerFromCreate
 * whether this wrapper must free it. Each method passes a fresh idrs_exception by reference to its
 * native call and throws a CIDRSException when ErrorCode comes back nonzero, before any result is
 * used. A Create overload or the pointer constructor must supply the handle before the other
 * methods run, since they all pass m_classPointer unchecked. Dispose calls Destroy, which frees
 * the native object only when a Create call succeeded on this instance.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET;

internal class WGImage : WrapperGlue, IDisposable
{
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CImage_Create(IntPtr argIDRS, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CImage_Create2(IntPtr argIDRS, uint uiWidth, uint uiHeight, ColorMode colorMode, uint uiResolution, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CImage_Create3(IntPtr argImage, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CImage_Destroy(IntPtr argCImage, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern int IsNullObject(IntPtr argCObjPtr);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CImage_CreateBitmap(IntPtr argCImage, uint uiWidth, uint uiHeight, ColorMode colorMode, uint uiResolution, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CImage_CreateBitmap2(IntPtr argCImage, uint uiWidth, uint uiHeight, ColorMode colorMode, uint uiResolution, IntPtr lrLineReader, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CImage_Clone(IntPtr argCImage, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint CImage_GetWidth(IntPtr argCImage, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint CImage_GetHeight(IntPtr argCImage, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint CImage_GetByteWidth(IntPtr argCImage, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint CImage_GetImageSize(IntPtr argCImage, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint CImage_GetResolution(IntPtr argCImage, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern uint CImage_GetBitsPerPixel(IntPtr argCImage, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CImage_SetResolution(IntPtr argCImage, uint uiResolution, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CImage_GetImagePixels(IntPtr argCImage, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern ColorMode CImage_GetColorMode(IntPtr argCImage, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CImage_GetIDRS(IntPtr argCImage, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern int CImage_IsDefaultResolution(IntPtr argCImage, ref idrs_exception pargException);

    /// <summary>
    /// Wraps a handle obtained elsewhere; with the default isFromCreate of false, Destroy leaves
    /// that handle alone, so its owner must free it.
    /// </summary>
    internal WGImage(IntPtr ptr, bool isFromCreate = false)
    {
        // The resolver is set up before any native call on this instance can run.
        SetDllImportResolver();
        m_classPointer = ptr;
        m_isClassPointerFromCreate = isFromCreate;
    }

    internal IntPtr Create(CIDRS argIDRS)
    {
        idrs_exception exception = new idrs_exception();
        // The flag is cleared before the call, so if the call reports an error and throws, Destroy
        // will not free whatever handle the call returned.
        m_isClassPointerFromCreate = false;
        // A null CIDRS is passed as IntPtr.Zero rather than raising a managed exception.
        m_classPointer = CImage_Create(argIDRS == null ? IntPtr.Zero : argIDRS.GetPointer(), ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        else
        {
            // The flag is set only after the error check passes, so only a successful Create makes
            // Destroy free the handle.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
    }

    internal IntPtr Create(CIDRS argIDRS, uint uiWidth, uint uiHeight, ColorMode colorMode, uint uiResolution)
    {
        idrs_exception exception = new idrs_exception();
        m_isClassPointerFromCreate = false;
        m_classPointer = CImage_Create2(argIDRS == null ? IntPtr.Zero : argIDRS.GetPointer(), uiWidth, uiHeight, colorMode, uiResolution, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        else
        {
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
    }

    internal IntPtr Create(CImage argImage)
    {
        idrs_exception exception = new idrs_exception();
        m_isClassPointerFromCreate = false;
        // Builds a new native image from another image's handle; a null argImage becomes
        // IntPtr.Zero.
        m_classPointer = CImage_Create3(argImage == null ? IntPtr.Zero : argImage.GetPointer(), ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        else
        {
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
    }

    /// <summary>
    /// Works on the handle already held, so the native image must exist first; no ownership state
    /// changes here.
    /// </summary>
    internal void CreateBitmap(uint uiWidth, uint uiHeight, ColorMode colorMode, uint uiResolution)
    {
        idrs_exception exception = new idrs_exception();
        CImage_CreateBitmap(m_classPointer, uiWidth, uiHeight, colorMode, uiResolution, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
    }

    internal void CreateBitmap(uint uiWidth, uint uiHeight, ColorMode colorMode, uint uiResolution, ILineReader lrLineReader)
    {
        // The using block disposes the line-reader helper after the call, including when the error
        // check throws.
        using (WGLineReaderHelper tmplrLineReader = new WGLineReaderHelper(lrLineReader))
        {
            idrs_exception exception = new idrs_exception();
            CImage_CreateBitmap2(m_classPointer, uiWidth, uiHeight, colorMode, uiResolution, tmplrLineReader.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            // Keeps the helper reachable until the native call has returned, so it is not
            // collected while its pointer is in use.
            GC.KeepAlive(tmplrLineReader);
        }
    }

    internal CImage Clone()
    {
        idrs_exception exception = new idrs_exception();
        IntPtr ret = CImage_Clone(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }

        // The returned handle is wrapped with true as the second constructor argument before the
        // null check, so a null handle is disposed through that wrapper before returning null.
        CImage tmp_ret = new CImage(ret, true);
        if (IsNullObject(ret) == 1)
        {
            tmp_ret.Dispose();
            return null;
        }

        return tmp_ret;
    }

    internal uint GetWidth()
    {
        idrs_exception exception = new idrs_exception();
        uint ret = CImage_GetWidth(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }

        return ret;
    }

    internal uint GetHeight()
    {
        idrs_exception exception = new idrs_exception();
        uint ret = CImage_GetHeight(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }

        return ret;
    }

    /// <summary>
    /// Returns the native byte width unchanged; nothing here computes it from width or bits per
    /// pixel.
    /// </summary>
    internal uint GetByteWidth()
    {
        idrs_exception exception = new idrs_exception();
        uint ret = CImage_GetByteWidth(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }

        return ret;
    }

    internal uint GetImageSize()
    {
        idrs_exception exception = new idrs_exception();
        uint ret = CImage_GetImageSize(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }

        return ret;
    }

    internal uint GetResolution()
    {
        idrs_exception exception = new idrs_exception();
        uint ret = CImage_GetResolution(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }

        return ret;
    }

    internal uint GetBitsPerPixel()
    {
        idrs_exception exception = new idrs_exception();
        uint ret = CImage_GetBitsPerPixel(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }

        return ret;
    }

    internal void SetResolution(uint uiResolution)
    {
        idrs_exception exception = new idrs_exception();
        CImage_SetResolution(m_classPointer, uiResolution, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
    }

    internal CImagePixels GetImagePixels()
    {
        idrs_exception exception = new idrs_exception();
        IntPtr ret = CImage_GetImagePixels(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }

        // Same pattern as Clone: wrap first, then dispose and return null if IsNullObject reports
        // 1.
        CImagePixels tmp_ret = new CImagePixels(ret, true);
        if (IsNullObject(ret) == 1)
        {
            tmp_ret.Dispose();
            return null;
        }

        return tmp_ret;
    }

    internal ColorMode GetColorMode()
    {
        idrs_exception exception = new idrs_exception();
        ColorMode ret = CImage_GetColorMode(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }

        return ret;
    }

    internal CIDRS GetIDRS()
    {
        idrs_exception exception = new idrs_exception();
        IntPtr ret = CImage_GetIDRS(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }

        // A new CIDRS wrapper is built around the returned pointer each call; it does not reuse
        // the argument given to Create.
        CIDRS tmp_ret = new CIDRS(ret, true);
        if (IsNullObject(ret) == 1)
        {
            tmp_ret.Dispose();
            return null;
        }

        return tmp_ret;
    }

    internal bool IsDefaultResolution()
    {
        idrs_exception exception = new idrs_exception();
        int ret = CImage_IsDefaultResolution(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }

        // Any nonzero native result counts as true, not only 1.
        return ret != 0 ? true : false;
    }

    /// <summary>
    /// Leaves the handle at its default value, so Create or SetPointer must run before the other
    /// methods.
    /// </summary>
    internal WGImage()
    {
        SetDllImportResolver();
    }

    internal void Destroy()
    {
        // Skips borrowed handles and handles already freed, so after one successful Destroy, later
        // calls do nothing.
        if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            return;
        idrs_exception exception = new idrs_exception();
        CImage_Destroy(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        else
        {
            // The handle is zeroed only after a successful native destroy; if the call fails, the
            // handle and flag stay as they were.
            m_classPointer = IntPtr.Zero;
            return;
        }
    }

    public void Dispose()
    {
        Destroy();
        // The native handle has already been handled by Destroy, so finalization is suppressed.
        GC.SuppressFinalize(this);
    }

    internal IntPtr GetPointer()
    {
        return m_classPointer;
    }

    /// <summary>
    /// The new handle is treated as borrowed: Destroy will not free it, and the caller keeps
    /// responsibility for it.
    /// </summary>
    internal void SetPointer(IntPtr ptr)
    {
        m_classPointer = ptr;
        m_isClassPointerFromCreate = false;
    }
}
