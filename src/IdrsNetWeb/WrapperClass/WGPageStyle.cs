/*
 * Wraps a native page style through P/Invoke, exposing its array of page paragraph lists for
 * reading and replacement. Each native call reports failure through an idrs_exception passed by
 * reference, which is rethrown as CIDRSException. The handle in m_classPointer is freed by Destroy
 * only when m_isClassPointerFromCreate is set, which happens after a successful Create or through
 * the constructor flag. The paragraph list array read back from native code is cached and disposed
 * before the style itself.
 */
using System;
using System.Runtime.InteropServices;
namespace IDRSNET;
class WGPageStyle : WrapperGlue, System.IDisposable
{
    /// <summary>
    /// Cached wrapper returned by GetPageParagraphLists and disposed in Destroy.
    /// </summary>
    internal CIDRSObjArray<CPageStyleParagraphList> m_objarrGetPageParagraphLists;
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern IntPtr CPageStyle_Create(ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void CPageStyle_Destroy(IntPtr argCPageStyle, ref idrs_exception pargException);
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
    static extern IntPtr CPageStyle_GetPageParagraphLists(IntPtr argCPageStyle, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void CPageStyle_SetPageParagraphLists(IntPtr argCPageStyle, IntPtr argxPageParagraphLists, ref idrs_exception pargException);
    /// <summary>
    /// Wraps an existing handle; Destroy frees it only if isFromCreate is true.
    /// </summary>
    public WGPageStyle(IntPtr ptr, bool isFromCreate = false)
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
        // Ownership stays false until the native create call succeeds, so a failed create never
        // leads Destroy to free the result.
        m_isClassPointerFromCreate = false;
        m_classPointer = CPageStyle_Create(ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        m_isClassPointerFromCreate = true;
        return m_classPointer;
    }
    /// <summary>
    /// Get Method
    /// </summary>
    public CIDRSObjArray<CPageStyleParagraphList> GetPageParagraphLists()
    {
        idrs_exception pargException = new idrs_exception();
        // The returned array handle must be either wrapped into the cache or released below.
        IntPtr obj = CPageStyle_GetPageParagraphLists(m_classPointer,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        // The first call wraps and caches the handle.
        if(m_objarrGetPageParagraphLists == null)
        {
            m_objarrGetPageParagraphLists = new CIDRSObjArray<CPageStyleParagraphList>(obj, true);
        }
        else
        {
            // When the cached wrapper reports a different pointer, a new wrapper replaces it; the
            // previous wrapper is not disposed here.
            if (m_objarrGetPageParagraphLists.IsArrayPtrDifferent(obj))
            {
                CIDRSObjArray<CPageStyleParagraphList> objarrGetPageParagraphLists;
                objarrGetPageParagraphLists = new CIDRSObjArray<CPageStyleParagraphList>(obj,true);
                m_objarrGetPageParagraphLists = objarrGetPageParagraphLists;
            }
            else
            {
                // For a matching pointer, the duplicate handle from this call is destroyed and the
                // cached wrapper is returned.
                ArrayInterface_Destroy(obj,ref pargException);
                if (pargException.ErrorCode != 0)
                {
                    throw new CIDRSException(pargException);
                }
            }
        }
        return m_objarrGetPageParagraphLists;
    }
    /// <summary>
    /// Set Method
    /// </summary>
    public void SetPageParagraphLists(CIDRSObjArray<CPageStyleParagraphList> argxPageParagraphLists)
    {
        idrs_exception pargException = new idrs_exception();
        // A null argument throws on GetPointer before any native call is made.
        CPageStyle_SetPageParagraphLists(m_classPointer,argxPageParagraphLists.GetPointer(),ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
    }
    public WGPageStyle()
    {
        WrapperGlue.SetDllImportResolver();
    }
    public void Destroy()
    {
        // Borrowed or zeroed handles are skipped, so repeated calls after a successful destroy do
        // nothing.
        if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
        {
            return;
        }
        // The cached array is disposed before its owning style.
        if(m_objarrGetPageParagraphLists != null)
        {
            m_objarrGetPageParagraphLists.Dispose();
        }
        idrs_exception pargException = new idrs_exception();
        CPageStyle_Destroy(m_classPointer, ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        // Cleared only after the native destroy succeeds; on error the exception leaves the
        // pointer set.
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
    /// <summary>
    /// Attaching a pointer this way drops ownership, so Destroy leaves it alone.
    /// </summary>
    public void SetPointer(IntPtr ptr)
    {
        m_classPointer = ptr;
        m_isClassPointerFromCreate = false;
    }
}
