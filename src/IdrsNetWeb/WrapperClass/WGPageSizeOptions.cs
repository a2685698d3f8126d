using System;
using System.Runtime.InteropServices;
namespace IDRSNET;
class WGPageSizeOptions : WrapperGlue, System.IDisposable
{
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern IntPtr CPageSizeOptions_Create(ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void CPageSizeOptions_Destroy(IntPtr argCPageSizeOptions, ref idrs_exception pargException);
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
    static extern void CPageSizeOptions_EnablePageSize(IntPtr argCPageSizeOptions, PageSize evPageSize, PaperOrientation evPageOrientation, int bEnable, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern int CPageSizeOptions_IsPageSizeEnabled(IntPtr argCPageSizeOptions, PageSize evPageSize, PaperOrientation evPageOrientation, ref idrs_exception pargException);
    public WGPageSizeOptions(IntPtr ptr, bool isFromCreate = false)
    {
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
        m_isClassPointerFromCreate = false;
        m_classPointer = CPageSizeOptions_Create(ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        m_isClassPointerFromCreate = true;
        return m_classPointer;
    }
    /// <summary>
    /// Function which invokes Native Function
    /// </summary>
    public void EnablePageSize(PageSize evPageSize, PaperOrientation evPageOrientation, bool bEnable)
    {
        idrs_exception pargException = new idrs_exception();
        CPageSizeOptions_EnablePageSize(m_classPointer,evPageSize,evPageOrientation,bEnable == false ? 0 : 1,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
    }
    /// <summary>
    /// function which invokes Native Function and returns a bool value
    /// </summary>
    public bool IsPageSizeEnabled(PageSize evPageSize, PaperOrientation evPageOrientation)
    {
        idrs_exception pargException = new idrs_exception();
        int ret = CPageSizeOptions_IsPageSizeEnabled(m_classPointer,evPageSize,evPageOrientation,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        bool retValue = ret == 0 ? false : true;
        return retValue;
    }
    public WGPageSizeOptions()
    {
        WrapperGlue.SetDllImportResolver();
    }
    public void Destroy()
    {
        if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
        {
            return;
        }
        idrs_exception pargException = new idrs_exception();
        CPageSizeOptions_Destroy(m_classPointer, ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        m_classPointer = IntPtr.Zero;
    }
    public void Dispose()
    {
        Destroy();
        GC.SuppressFinalize(this);
    }
    public IntPtr GetPointer()
    {
        return m_classPointer;
    }
    public void SetPointer(IntPtr ptr)
    {
        m_classPointer = ptr;
        m_isClassPointerFromCreate = false;
    }
}
