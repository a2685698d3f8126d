/*
 * Wraps one native page bookmark held through a pointer inherited from WrapperGlue. It exposes the
 * bookmark's title, children, display mode, destination page and rectangle, and zoom factor
 * through P/Invoke calls into the idrs library. Every accessor creates an idrs_exception, passes
 * it by reference to the native function, and throws CIDRSException when its ErrorCode is nonzero,
 * before any returned value is wrapped. A pointer is either adopted through the constructor or
 * SetPointer, or made by Create. Destroy frees the native object only when
 * m_isClassPointerFromCreate is true, and it first disposes the cached children wrapper kept by
 * GetChildren.
 */
namespace IDRSNET;

using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

internal class WGPageBookmark : WrapperGlue, IDisposable
{
    /// <summary>
    /// Cached wrapper for the children array last returned by GetChildren. It is null until the
    /// first call, is replaced when the native side hands back a different array, and is disposed
    /// by Destroy.
    /// </summary>
    internal CIDRSObjArray<CPageBookmark> m_objarrGetChildren;

    /// <summary>
    /// Releases a native array handle. GetChildren uses it to drop a freshly returned handle when
    /// the cached wrapper already refers to the same array.
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageBookmark_Create(IntPtr strTitle , ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageBookmark_Destroy(IntPtr argCPageBookmark, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern int IsNullObject(IntPtr argCObjPtr);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageBookmark_GetChildren(IntPtr argCPageBookmark, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageBookmark_SetChildren(IntPtr argCPageBookmark, IntPtr xChildren , ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageBookmark_GetTitle(IntPtr argCPageBookmark, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageBookmark_SetTitle(IntPtr argCPageBookmark, IntPtr strTitle , ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern BookmarkDisplayMode CPageBookmark_GetDisplayMode(IntPtr argCPageBookmark, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageBookmark_SetDisplayMode(IntPtr argCPageBookmark, ref BookmarkDisplayMode evDisplayMode , ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern UInt32 CPageBookmark_GetDestinationPage(IntPtr argCPageBookmark, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageBookmark_SetDestinationPage(IntPtr argCPageBookmark, UInt32 uiDestinationPageIndex , ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IDRS_RECT CPageBookmark_GetDestination(IntPtr argCPageBookmark, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageBookmark_SetDestination(IntPtr argCPageBookmark, ref IDRS_RECT stDestination , ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern UInt32 CPageBookmark_GetZoomFactor(IntPtr argCPageBookmark, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageBookmark_SetZoomFactor(IntPtr argCPageBookmark, ref UInt32 uiZoomFactor , ref idrs_exception pargException);

    /// <summary>
    /// Adopts an existing native pointer. With the default isFromCreate of false, Destroy leaves
    /// the native object alone.
    /// </summary>
    internal WGPageBookmark(IntPtr ptr, bool isFromCreate = false)
    {
        SetDllImportResolver();
        m_classPointer = ptr;
        m_isClassPointerFromCreate = isFromCreate;
    }

    internal IntPtr Create(string strTitle)
    {
        idrs_exception exception = new idrs_exception();
        // Ownership is cleared before the native call so that, if creation fails and throws,
        // Destroy will not try to free whatever pointer was stored.
        m_isClassPointerFromCreate = false;
        // The title is marshalled through a WGidrs_string that lives only for the duration of the
        // native call.
        using (WGidrs_string _strTitle = new WGidrs_string(strTitle))
        {
            m_classPointer = CPageBookmark_Create(_strTitle.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            // Set only after a successful create, marking the pointer as one that Destroy must
            // free.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
    }

    /// <summary>
    /// Returns the children, reusing the cached wrapper when IsArrayPtrDifferent reports the same
    /// array. For example, two calls in a row that yield the same array return the same
    /// CIDRSObjArray instance, and the second call's handle is released with
    /// ArrayInterface_Destroy. The exception check runs before any wrapper is built, so a failed
    /// call leaves the cache unchanged.
    /// </summary>
    internal CIDRSObjArray<CPageBookmark> GetChildren()
    {
        idrs_exception exception = new idrs_exception();
        IntPtr _retVal = CPageBookmark_GetChildren(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        if (m_objarrGetChildren == null)
        {
            m_objarrGetChildren = new CIDRSObjArray<CPageBookmark>(_retVal, true);
            return m_objarrGetChildren;
        }
        else
        {
            // When IsArrayPtrDifferent is true, the new handle gets its own wrapper, which
            // replaces the cached one.
            if (m_objarrGetChildren.IsArrayPtrDifferent(_retVal))
            {
                CIDRSObjArray<CPageBookmark> _objarrTemp = new CIDRSObjArray<CPageBookmark>(_retVal, true);
                m_objarrGetChildren = _objarrTemp;
            }
            else
            {
                // The cached wrapper already covers this array, so the extra handle from this call
                // is released rather than kept.
                ArrayInterface_Destroy(_retVal, ref exception);
                if (exception.ErrorCode != 0)
                {
                    throw new CIDRSException(exception);
                }
            }
            return m_objarrGetChildren;
        }
    }

    internal void SetChildren(CIDRSObjArray<CPageBookmark> xChildren)
    {
        idrs_exception exception = new idrs_exception();
         
        // Passes only the array's native pointer. xChildren must be non-null because GetPointer is
        // called on it directly.
        CPageBookmark_SetChildren(m_classPointer, xChildren.GetPointer(), ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
    }

    internal string GetTitle()
    {
        idrs_exception exception = new idrs_exception();
        IntPtr _retVal = CPageBookmark_GetTitle(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        // The returned native string is wrapped with true as its second argument and read through
        // GetBuffer before the using block disposes the wrapper.
        using (WGidrs_string wgRetVal = new WGidrs_string(_retVal, true))
        {
            return wgRetVal.GetBuffer();
        }
    }

    internal void SetTitle(string strTitle)
    {
        idrs_exception exception = new idrs_exception();
        using (WGidrs_string _strTitle = new WGidrs_string(strTitle))
        {
            CPageBookmark_SetTitle(m_classPointer, _strTitle.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }
    }

    internal BookmarkDisplayMode GetDisplayMode()
    {
        idrs_exception exception = new idrs_exception();
        BookmarkDisplayMode _retVal = CPageBookmark_GetDisplayMode(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        return _retVal;
    }

    /// <summary>
    /// The mode goes to native code by reference, so after the call the caller's variable holds
    /// whatever the native function left in it.
    /// </summary>
    internal void SetDisplayMode(ref BookmarkDisplayMode evDisplayMode)
    {
        idrs_exception exception = new idrs_exception();
         
        CPageBookmark_SetDisplayMode(m_classPointer, ref evDisplayMode, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
    }

    internal uint GetDestinationPage()
    {
        idrs_exception exception = new idrs_exception();
        uint _retVal = CPageBookmark_GetDestinationPage(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        return _retVal;
    }

    internal void SetDestinationPage(uint uiDestinationPageIndex)
    {
        idrs_exception exception = new idrs_exception();
         
        CPageBookmark_SetDestinationPage(m_classPointer, uiDestinationPageIndex, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
    }

    /// <summary>
    /// Converts the IDRS_RECT returned by value from native code into a managed CIDRSRect.
    /// </summary>
    internal CIDRSRect GetDestination()
    {
        idrs_exception exception = new idrs_exception();
        IDRS_RECT _retVal = CPageBookmark_GetDestination(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        return new CIDRSRect(_retVal);
    }

    internal void SetDestination(CIDRSRect stDestination)
    {
        idrs_exception exception = new idrs_exception();
        // The managed rectangle is copied into an IDRS_RECT and passed by reference. After a
        // successful call, Update writes that struct back into stDestination, so the caller's
        // rectangle reflects any change the native side made. If the call throws, stDestination is
        // left untouched.
        IDRS_RECT _stDestination = new IDRS_RECT(stDestination);
        CPageBookmark_SetDestination(m_classPointer, ref _stDestination, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        stDestination.Update(_stDestination);
    }

    internal uint GetZoomFactor()
    {
        idrs_exception exception = new idrs_exception();
        uint _retVal = CPageBookmark_GetZoomFactor(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        return _retVal;
    }

    /// <summary>
    /// Uses the same by-reference pattern as SetDisplayMode, so the caller's zoom value can be
    /// changed by the native call.
    /// </summary>
    internal void SetZoomFactor(ref uint uiZoomFactor)
    {
        idrs_exception exception = new idrs_exception();
         
        CPageBookmark_SetZoomFactor(m_classPointer, ref uiZoomFactor, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
    }

    /// <summary>
    /// Sets up only the import resolver. The pointer is not assigned here but by Create or
    /// SetPointer.
    /// </summary>
    internal WGPageBookmark()
    {
        SetDllImportResolver();
    }

    internal void Destroy()
    {
        // Non-owned or already freed pointers are skipped, so repeated calls after a successful
        // destroy do nothing.
        if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
        {
            return;
        }

        // The children wrapper is disposed before the bookmark itself is destroyed.
        if (m_objarrGetChildren != null)
        {
            m_objarrGetChildren.Dispose();
        }
        
        idrs_exception exception = new idrs_exception();
        CPageBookmark_Destroy(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        // Cleared only after the native destroy succeeds. If it throws, the pointer and ownership
        // flag remain, and a later Destroy tries again.
        m_classPointer = IntPtr.Zero;
    }

    /// <summary>
    /// If Destroy throws, SuppressFinalize is not reached.
    /// </summary>
    public void Dispose()
    {
        Destroy();
        GC.SuppressFinalize(this);
    }

    internal IntPtr GetPointer() 
    {
        return m_classPointer;
    }

    /// <summary>
    /// Points the wrapper at another native object without taking ownership, so Destroy will not
    /// free it.
    /// </summary>
    internal void SetPointer(IntPtr ptr)
    {
        m_classPointer = ptr; 
        m_isClassPointerFromCreate = false;
    }

}
