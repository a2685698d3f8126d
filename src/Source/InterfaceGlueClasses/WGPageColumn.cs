/*
 * Wraps a native page column and gives access to its bounding box and its zones array through idrs
 * P/Invoke calls. Each call reports failure through an idrs_exception, which is turned into a
 * CIDRSException. GetZones caches the zones wrapper and reuses it while native code returns the
 * same array, releasing redundant handles with ArrayInterface_Destroy. Destroy disposes that cache
 * before freeing the column, and it frees only pointers made by Create or passed with isFromCreate
 * true.
 */
namespace IDRSNET;

using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

internal class WGPageColumn : WrapperGlue, IDisposable
{
    /// <summary>
    /// Cached zones wrapper from the last GetZones call. It stays null until the first call and is
    /// disposed by Destroy.
    /// </summary>
    internal CIDRSObjArray<CPageZone> m_objarrGetZones;

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageColumn_Create(ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageColumn_Destroy(IntPtr argCPageColumn, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern int IsNullObject(IntPtr argCObjPtr);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IDRS_RECT CPageColumn_GetBoundingBox(IntPtr argCPageColumn, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageColumn_SetBoundingBox(IntPtr argCPageColumn, ref IDRS_RECT rcBoundingBox , ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageColumn_GetZones(IntPtr argCPageColumn, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageColumn_SetZones(IntPtr argCPageColumn, IntPtr xZones , ref idrs_exception pargException);

    internal WGPageColumn(IntPtr ptr, bool isFromCreate = false)
    {
        SetDllImportResolver();
        m_classPointer = ptr;
        m_isClassPointerFromCreate = isFromCreate;
    }

    internal IntPtr Create()
    {
        idrs_exception exception = new idrs_exception();
        // Ownership is cleared before the native call and restored only after success, so a failed
        // create is never freed by Destroy.
        m_isClassPointerFromCreate = false;
        m_classPointer = CPageColumn_Create(ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        m_isClassPointerFromCreate = true;
        return m_classPointer;
    }

    internal CIDRSRect GetBoundingBox()
    {
        idrs_exception exception = new idrs_exception();
        IDRS_RECT _retVal = CPageColumn_GetBoundingBox(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        return new CIDRSRect(_retVal);
    }

    internal void SetBoundingBox(CIDRSRect rcBoundingBox)
    {
        idrs_exception exception = new idrs_exception();
        // The rectangle is copied into an IDRS_RECT and passed by reference. After success, Update
        // copies the struct back, so rcBoundingBox reflects any change native code made. A thrown
        // error leaves it untouched.
        IDRS_RECT _rcBoundingBox = new IDRS_RECT(rcBoundingBox);
        CPageColumn_SetBoundingBox(m_classPointer, ref _rcBoundingBox, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        rcBoundingBox.Update(_rcBoundingBox);
    }

    /// <summary>
    /// Returns the zones, keeping one wrapper while IsArrayPtrDifferent reports the same array. For
    /// example, a second call that yields the same array returns the cached instance and releases
    /// its own handle. A different array gets a new wrapper that replaces the cache.
    /// </summary>
    internal CIDRSObjArray<CPageZone> GetZones()
    {
        idrs_exception exception = new idrs_exception();
        IntPtr _retVal = CPageColumn_GetZones(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        if (m_objarrGetZones == null)
        {
            m_objarrGetZones = new CIDRSObjArray<CPageZone>(_retVal, true);
            return m_objarrGetZones;
        }
        else
        {
            if (m_objarrGetZones.IsArrayPtrDifferent(_retVal))
            {
                CIDRSObjArray<CPageZone> _objarrTemp = new CIDRSObjArray<CPageZone>(_retVal, true);
                m_objarrGetZones = _objarrTemp;
            }
            else
            {
                // The cached wrapper already covers this array, so the extra handle is released.
                ArrayInterface_Destroy(_retVal, ref exception);
                if (exception.ErrorCode != 0)
                {
                    throw new CIDRSException(exception);
                }
            }
            return m_objarrGetZones;
        }
    }

    internal void SetZones(CIDRSObjArray<CPageZone> xZones)
    {
        idrs_exception exception = new idrs_exception();
         
        // xZones must be non-null because its native pointer is read directly.
        CPageColumn_SetZones(m_classPointer, xZones.GetPointer(), ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
    }

    internal WGPageColumn()
    {
        SetDllImportResolver();
    }

    internal void Destroy()
    {
        // Non-owned or already freed pointers are skipped, so repeated calls do nothing.
        if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
        {
            return;
        }

        // The zones wrapper is disposed before the column itself is destroyed.
        if (m_objarrGetZones != null)
        {
            m_objarrGetZones.Dispose();
        }
        
        idrs_exception exception = new idrs_exception();
        CPageColumn_Destroy(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        // Cleared only after the native destroy succeeds. If it throws, a later Destroy tries
        // again.
        m_classPointer = IntPtr.Zero;
    }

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
    /// Adopts another native object without ownership, so Destroy will not free it.
    /// </summary>
    internal void SetPointer(IntPtr ptr)
    {
        m_classPointer = ptr; 
        m_isClassPointerFromCreate = false;
    }
}
