/*
 * Wraps a native page section through P/Invoke calls into the "idrs" library, exposing its
 * bounding box, its column and zone arrays and a flag for a line between columns. Every native
 * call takes an idrs_exception by reference; a nonzero ErrorCode afterwards is rethrown as
 * CIDRSException before any result is used. The native handle lives in m_classPointer, and
 * m_isClassPointerFromCreate decides whether Destroy frees it, so only handles produced by Create
 * are released here. Column and zone arrays read back from native code are cached in fields, and
 * Destroy disposes them before the section itself.
 */
using System;
using System.Runtime.InteropServices;
namespace IDRSNET;
class WGPageSection : WrapperGlue, System.IDisposable
{
    /// <summary>
    /// Cached wrapper from GetColumns, reused while the native array pointer is not reported as
    /// different, and disposed by Destroy when this object owns its handle.
    /// </summary>
    internal CIDRSObjArray<CPageColumn> m_objarrGetColumns;
    /// <summary>
    /// Cached wrapper from GetZones, with the same reuse and disposal rules as the column cache.
    /// </summary>
    internal CIDRSObjArray<CPageZone> m_objarrGetZones;
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern IntPtr CPageSection_Create(ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void CPageSection_Destroy(IntPtr argCPageSection, ref idrs_exception pargException);
    ///<summary>
    /// Native function to check whethere the object is null
    ///</summary>
    /// <param name="argCObjPtr">:
    /// The pointer to the native object
    /// </param>
    /// <returns>
    /// Returns 1 if Object is Null<br/>
    /// Returns 0 if Object is not Null
    /// </returns>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern int IsNullObject(IntPtr argCObjPtr);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern IDRS_RECT CPageSection_GetBoundingBox(IntPtr argCPageSection, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void CPageSection_SetBoundingBox(IntPtr argCPageSection, ref IDRS_RECT rcBoundingBox, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern IntPtr CPageSection_GetColumns(IntPtr argCPageSection, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern IntPtr CPageSection_GetZones(IntPtr argCPageSection, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void CPageSection_SetColumns(IntPtr argCPageSection, IntPtr xColumns, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void CPageSection_SetZones(IntPtr argCPageSection, IntPtr xZones, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern int CPageSection_HasLineBetweenColumns(IntPtr argCPageSection, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void CPageSection_SetHasLineBetweenColumns(IntPtr argCPageSection, int bValue, ref idrs_exception pargException);
    /// <summary>
    /// Wraps an existing native handle; ownership is taken only when isFromCreate is true, so by
    /// default Destroy leaves the handle alone.
    /// </summary>
    public WGPageSection(IntPtr ptr, bool isFromCreate = false)
    {
        // The DLL import resolver is set before any native entry point of this class can be
        // called.
        WrapperGlue.SetDllImportResolver();
        m_classPointer = ptr;
        m_isClassPointerFromCreate = isFromCreate;
    }
    /// <summary>
    /// Create Method
    /// </summary>
    public IntPtr Create()
    {
        idrs_exception pargException = new idrs_exception();
        // Ownership is cleared first so that, if creation fails and throws, a later Destroy does
        // not free whatever pointer the failed call returned.
        m_isClassPointerFromCreate = false;
        m_classPointer = CPageSection_Create(ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        // Ownership is marked only after the error check passes.
        m_isClassPointerFromCreate = true;
        return m_classPointer;
    }
    /// <summary>
    /// Get Method
    /// </summary>
    public CIDRSRect GetBoundingBox()
    {
        idrs_exception pargException = new idrs_exception();
        // The rectangle comes back by value, so nothing needs freeing; it is converted to
        // CIDRSRect only after the error check.
        IDRS_RECT ret = CPageSection_GetBoundingBox(m_classPointer,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        CIDRSRect retValue = new CIDRSRect(ret);
        return retValue;
    }
    /// <summary>
    /// Set Method
    /// </summary>
    public void SetBoundingBox(CIDRSRect rcBoundingBox)
    {
        idrs_exception pargException = new idrs_exception();
        // The managed rectangle is copied into a native struct that is passed by reference, so the
        // native side may write to it.
        IDRS_RECT argRcBoundingBox = new IDRS_RECT(rcBoundingBox);
        CPageSection_SetBoundingBox(m_classPointer,ref argRcBoundingBox,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        // The possibly changed struct is copied back into the caller's rectangle, but only on
        // success, because a failure throws before this point.
        rcBoundingBox.Update(argRcBoundingBox);
    }
    /// <summary>
    /// Get Method
    /// </summary>
    public CIDRSObjArray<CPageColumn> GetColumns()
    {
        idrs_exception pargException = new idrs_exception();
        // Each call yields a native array handle that this method must either wrap or destroy.
        IntPtr obj = CPageSection_GetColumns(m_classPointer,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        // On the first read, the handle is simply wrapped and cached.
        if(m_objarrGetColumns == null)
        {
            m_objarrGetColumns = new CIDRSObjArray<CPageColumn>(obj, true);
        }
        else
        {
            // When the cache reports a different pointer, a new wrapper replaces the cached one;
            // the old wrapper is not disposed here.
            if (m_objarrGetColumns.IsArrayPtrDifferent(obj))
            {
                CIDRSObjArray<CPageColumn> objarrGetColumns;
                objarrGetColumns = new CIDRSObjArray<CPageColumn>(obj,true);
                m_objarrGetColumns = objarrGetColumns;
            }
            else
            {
                // When the pointer matches the cached one, the extra handle from this call is
                // released and the existing wrapper is returned, so repeated calls return the same
                // object.
                ArrayInterface_Destroy(obj,ref pargException);
                if (pargException.ErrorCode != 0)
                {
                    throw new CIDRSException(pargException);
                }
            }
        }
        // Callers get the cached instance, which stays owned by this object and is disposed by
        // Destroy.
        return m_objarrGetColumns;
    }
    /// <summary>
    /// Get Method
    /// </summary>
    public CIDRSObjArray<CPageZone> GetZones()
    {
        idrs_exception pargException = new idrs_exception();
        IntPtr obj = CPageSection_GetZones(m_classPointer,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        if(m_objarrGetZones == null)
        {
            m_objarrGetZones = new CIDRSObjArray<CPageZone>(obj, true);
        }
        else
        {
            if (m_objarrGetZones.IsArrayPtrDifferent(obj))
            {
                CIDRSObjArray<CPageZone> objarrGetZones;
                objarrGetZones = new CIDRSObjArray<CPageZone>(obj,true);
                m_objarrGetZones = objarrGetZones;
            }
            else
            {
                ArrayInterface_Destroy(obj,ref pargException);
                if (pargException.ErrorCode != 0)
                {
                    throw new CIDRSException(pargException);
                }
            }
        }
        return m_objarrGetZones;
    }
    /// <summary>
    /// Set Method
    /// </summary>
    public void SetColumns(CIDRSObjArray<CPageColumn> xColumns)
    {
        idrs_exception pargException = new idrs_exception();
        // The native array pointer is taken from the argument, so a null xColumns throws before
        // the native call.
        CPageSection_SetColumns(m_classPointer,xColumns.GetPointer(),ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
    }
    /// <summary>
    /// Set Method
    /// </summary>
    public void SetZones(CIDRSObjArray<CPageZone> xZones)
    {
        idrs_exception pargException = new idrs_exception();
        CPageSection_SetZones(m_classPointer,xZones.GetPointer(),ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
    }
    /// <summary>
    /// Get Method
    /// </summary>
    public bool HasLineBetweenColumns()
    {
        idrs_exception pargException = new idrs_exception();
        int ret = CPageSection_HasLineBetweenColumns(m_classPointer,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        // Any nonzero native value counts as true, so for example 2 maps to true and only 0 maps
        // to false.
        bool retValue = ret == 0 ? false : true;
        return retValue;
    }
    /// <summary>
    /// Set Method
    /// </summary>
    public void SetHasLineBetweenColumns(bool bValue)
    {
        idrs_exception pargException = new idrs_exception();
        // True is sent as 1 and false as 0.
        CPageSection_SetHasLineBetweenColumns(m_classPointer,bValue == false ? 0 : 1,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
    }
    /// <summary>
    /// Only sets up the resolver; the handle and ownership flag keep the base class's values until
    /// Create or SetPointer runs.
    /// </summary>
    public WGPageSection()
    {
        WrapperGlue.SetDllImportResolver();
    }
    public void Destroy()
    {
        // Does nothing for borrowed or already cleared handles, which makes repeated calls
        // harmless once the pointer has been zeroed.
        if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
        {
            return;
        }
        // Cached arrays are disposed before the section they were read from is destroyed.
        if(m_objarrGetColumns != null)
        {
            m_objarrGetColumns.Dispose();
        }
        if(m_objarrGetZones != null)
        {
            m_objarrGetZones.Dispose();
        }
        idrs_exception pargException = new idrs_exception();
        // If native destruction reports an error, the exception is thrown and m_classPointer keeps
        // its value.
        CPageSection_Destroy(m_classPointer, ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        // Zeroing the pointer makes a second Destroy or Dispose return early.
        m_classPointer = IntPtr.Zero;
    }
    public void Dispose()
    {
        // If Destroy throws, SuppressFinalize is skipped.
        Destroy();
        GC.SuppressFinalize(this);
    }
    public IntPtr GetPointer()
    {
        return m_classPointer;
    }
    public void SetPointer(IntPtr ptr)
    {
        // Replacing the pointer drops ownership, so Destroy will not free a handle that was
        // attached this way.
        m_classPointer = ptr;
        m_isClassPointerFromCreate = false;
    }
}
