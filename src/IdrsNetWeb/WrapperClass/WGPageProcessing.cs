/*
 * Wraps a native page-processing object from the "idrs" library for managed callers: run flags for
 * page analysis, barcode detection and text recognition, parameter objects, a progress callback,
 * and the page-processing call itself. Each method passes the stored native pointer to an imported
 * function along with a fresh idrs_exception record, then throws CIDRSException when that record's
 * ErrorCode is nonzero. Create, the pointer constructor or SetPointer must supply the native
 * pointer before other calls. The ownership flag decides whether Destroy releases the native
 * object, and Destroy also drops the progress helper held in m_objProgressCallbackHelper.
 */
using System;
using System.Runtime.InteropServices;
namespace IDRSNET;
class WGPageProcessing : WrapperGlue, System.IDisposable
{
    /// <summary>
    /// Holds the helper whose pointer was last handed to the native side in SetProgressCallback.
    /// The field keeps that object referenced after the call returns. It is replaced on each set
    /// and disposed in Destroy.
    /// </summary>
    WGProgressPageProcessingHelper m_objProgressCallbackHelper;
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern IntPtr CPageProcessing_Create(IntPtr argIdrs, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void CPageProcessing_Destroy(IntPtr argCPageProcessing, ref idrs_exception pargException);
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
    static extern IntPtr CPageProcessing_GetPageAnalysisParams(IntPtr argCPageProcessing, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void CPageProcessing_SetPageAnalysisParams(IntPtr argCPageProcessing, IntPtr argPageAnalysisParams, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern int CPageProcessing_GetRunPageAnalysis(IntPtr argCPageProcessing, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void CPageProcessing_SetRunPageAnalysis(IntPtr argCPageProcessing, int bAnalysePage, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern int CPageProcessing_GetRunBarcodeDetection(IntPtr argCPageProcessing, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void CPageProcessing_SetRunBarcodeDetection(IntPtr argCPageProcessing, int bDetectBarcodes, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern int CPageProcessing_GetRunTextRecognition(IntPtr argCPageProcessing, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void CPageProcessing_SetRunTextRecognition(IntPtr argCPageProcessing, int bRecognizeText, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern IntPtr CPageProcessing_GetBarcodeParams(IntPtr argCPageProcessing, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void CPageProcessing_SetBarcodeParams(IntPtr argCPageProcessing, IntPtr argBarcodeParams, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern IntPtr CPageProcessing_GetOcrParams(IntPtr argCPageProcessing, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void CPageProcessing_SetOcrParams(IntPtr argCPageProcessing, IntPtr argOcrParams, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern IntPtr CPageProcessing_GetProgressCallback(IntPtr argCPageProcessing, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void CPageProcessing_SetProgressCallback(IntPtr argCPageProcessing, IntPtr pProgressCallback, ref idrs_exception pargException);
    /// <summary>
    /// Imported Function from Shared Library
    /// </summary>
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)] 
    static extern void CPageProcessing_ProcessPage(IntPtr argCPageProcessing, IntPtr argPage, ref idrs_exception pargException);
    /// <summary>
    /// Wraps an existing native pointer. With isFromCreate left at false, Destroy will not release
    /// the pointer, so the caller's owner stays responsible for it.
    /// </summary>
    public WGPageProcessing(IntPtr ptr, bool isFromCreate = false)
    {
        WrapperGlue.SetDllImportResolver();
        m_classPointer = ptr;
        m_isClassPointerFromCreate = isFromCreate;
    }
    /// <summary>
    /// Create Method
    /// </summary>
    public IntPtr Create(CIDRS argIdrs)
    {
        // A fresh exception record per call means an error code from an earlier call cannot leak
        // into this check.
        idrs_exception pargException = new idrs_exception();
        // The flag is cleared before the native call, so if creation fails and throws, Destroy
        // returns early instead of releasing whatever pointer was stored.
        m_isClassPointerFromCreate = false;
        // A null CIDRS argument is passed through as IntPtr.Zero rather than rejected here. What
        // happens then is up to the native side.
        m_classPointer = CPageProcessing_Create(argIdrs == null ? IntPtr.Zero : argIdrs.GetPointer(),ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        // Ownership is marked only after the error check passes, so only a successfully created
        // pointer is later freed by Destroy.
        m_isClassPointerFromCreate = true;
        return m_classPointer;
    }
    /// <summary>
    /// Get Method
    /// </summary>
    public CPageAnalysisParams GetPageAnalysisParams()
    {
        idrs_exception pargException = new idrs_exception();
        IntPtr obj = CPageProcessing_GetPageAnalysisParams(m_classPointer,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        // The wrapper is built before the null check because the check is made on the native side
        // through IsNullObject, not by comparing obj with IntPtr.Zero.
        CPageAnalysisParams objPageAnalysisParams = new CPageAnalysisParams(obj,true);
        // When the native side reports no object, the temporary wrapper is disposed and callers
        // get null instead of a wrapper around nothing.
        if (IsNullObject(obj) == 1)
        {
            objPageAnalysisParams.Dispose();
            return null;
        }
        return objPageAnalysisParams;
    }
    /// <summary>
    /// Set Method
    /// </summary>
    public void SetPageAnalysisParams(CPageAnalysisParams argPageAnalysisParams)
    {
        idrs_exception pargException = new idrs_exception();
        // Passing null hands IntPtr.Zero to the native setter. How a zero pointer is treated is
        // decided there.
        CPageProcessing_SetPageAnalysisParams(m_classPointer,argPageAnalysisParams == null ? IntPtr.Zero : argPageAnalysisParams.GetPointer(),ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
    }
    /// <summary>
    /// Get Method
    /// </summary>
    public bool GetRunPageAnalysis()
    {
        idrs_exception pargException = new idrs_exception();
        int ret = CPageProcessing_GetRunPageAnalysis(m_classPointer,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        // Any nonzero native value counts as true. For example, a return of 1 or 2 gives true, and
        // only 0 gives false.
        bool retValue = ret == 0 ? false : true;
        return retValue;
    }
    /// <summary>
    /// Set Method
    /// </summary>
    public void SetRunPageAnalysis(bool bAnalysePage)
    {
        idrs_exception pargException = new idrs_exception();
        // The bool is sent as 0 or 1 because the imported function takes an int flag.
        CPageProcessing_SetRunPageAnalysis(m_classPointer,bAnalysePage == false ? 0 : 1,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
    }
    /// <summary>
    /// Get Method
    /// </summary>
    public bool GetRunBarcodeDetection()
    {
        idrs_exception pargException = new idrs_exception();
        int ret = CPageProcessing_GetRunBarcodeDetection(m_classPointer,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        // Same mapping as GetRunPageAnalysis: 0 becomes false, anything else becomes true.
        bool retValue = ret == 0 ? false : true;
        return retValue;
    }
    /// <summary>
    /// Set Method
    /// </summary>
    public void SetRunBarcodeDetection(bool bDetectBarcodes)
    {
        idrs_exception pargException = new idrs_exception();
        CPageProcessing_SetRunBarcodeDetection(m_classPointer,bDetectBarcodes == false ? 0 : 1,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
    }
    /// <summary>
    /// Get Method
    /// </summary>
    public bool GetRunTextRecognition()
    {
        idrs_exception pargException = new idrs_exception();
        int ret = CPageProcessing_GetRunTextRecognition(m_classPointer,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        // Same mapping as the other run-flag getters: 0 becomes false, anything else becomes true.
        bool retValue = ret == 0 ? false : true;
        return retValue;
    }
    /// <summary>
    /// Set Method
    /// </summary>
    public void SetRunTextRecognition(bool bRecognizeText)
    {
        idrs_exception pargException = new idrs_exception();
        CPageProcessing_SetRunTextRecognition(m_classPointer,bRecognizeText == false ? 0 : 1,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
    }
    /// <summary>
    /// Get Method
    /// </summary>
    public CBarcodeParams GetBarcodeParams()
    {
        idrs_exception pargException = new idrs_exception();
        IntPtr obj = CPageProcessing_GetBarcodeParams(m_classPointer,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        // Follows the same pattern as GetPageAnalysisParams. The wrapper is created first, then
        // disposed and replaced by null if IsNullObject reports 1.
        CBarcodeParams objBarcodeParams = new CBarcodeParams(obj,true);
        if (IsNullObject(obj) == 1)
        {
            objBarcodeParams.Dispose();
            return null;
        }
        return objBarcodeParams;
    }
    /// <summary>
    /// Set Method
    /// </summary>
    public void SetBarcodeParams(CBarcodeParams argBarcodeParams)
    {
        idrs_exception pargException = new idrs_exception();
        CPageProcessing_SetBarcodeParams(m_classPointer,argBarcodeParams == null ? IntPtr.Zero : argBarcodeParams.GetPointer(),ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
    }
    /// <summary>
    /// Get Method
    /// </summary>
    public COcrParams GetOcrParams()
    {
        idrs_exception pargException = new idrs_exception();
        IntPtr obj = CPageProcessing_GetOcrParams(m_classPointer,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        // Follows the same pattern as the other parameter getters. A native null object yields a
        // null result after the temporary wrapper is disposed.
        COcrParams objOcrParams = new COcrParams(obj,true);
        if (IsNullObject(obj) == 1)
        {
            objOcrParams.Dispose();
            return null;
        }
        return objOcrParams;
    }
    /// <summary>
    /// Set Method
    /// </summary>
    public void SetOcrParams(COcrParams argOcrParams)
    {
        idrs_exception pargException = new idrs_exception();
        CPageProcessing_SetOcrParams(m_classPointer,argOcrParams == null ? IntPtr.Zero : argOcrParams.GetPointer(),ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
    }
    /// <summary>
    /// Get Method
    /// </summary>
    public IProgressPageProcessing GetProgressCallback()
    {
        idrs_exception pargException = new idrs_exception();
        IntPtr ret = CPageProcessing_GetProgressCallback(m_classPointer,ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        // Here a zero pointer alone decides the null result. Otherwise every call builds a new
        // WGProgressPageProcessingImplement around the returned pointer, so two calls give two
        // distinct managed objects.
        return ret == IntPtr.Zero ? null : new WGProgressPageProcessingImplement(ret, false);
    }
    /// <summary>
    /// Set Method
    /// </summary>
    public void SetProgressCallback(IProgressPageProcessing pProgressCallback)
    {
        // The previous helper is destroyed before a new one is built, so at most one helper is
        // held by this wrapper at a time.
        if (m_objProgressCallbackHelper != null)
        {
            m_objProgressCallbackHelper.Destroy();
            m_objProgressCallbackHelper = null;
        }
        // A helper is created even when pProgressCallback is null, so the native side always
        // receives the new helper's pointer, never IntPtr.Zero, from this method.
        m_objProgressCallbackHelper = new WGProgressPageProcessingHelper(pProgressCallback);
        idrs_exception pargException = new idrs_exception();
        // The pointer passed here belongs to the helper stored in the field, which keeps that
        // helper referenced while the native object may still use it.
        CPageProcessing_SetProgressCallback(m_classPointer,m_objProgressCallbackHelper.GetPointer(),ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
    }
    /// <summary>
    /// function which invokes Native Function from which the Native function are called
    /// </summary>
    public void ProcessPage(CPage argPage)
    {
        idrs_exception pargException = new idrs_exception();
        // The page is passed by its native pointer, with null mapped to IntPtr.Zero. Any error
        // raised during processing surfaces as CIDRSException through the record checked below.
        CPageProcessing_ProcessPage(m_classPointer, argPage == null ? IntPtr.Zero : argPage.GetPointer(),ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
    }
    /// <summary>
    /// Assigns no native pointer. Create or SetPointer has to run before the other methods have an
    /// object to work on.
    /// </summary>
    public WGPageProcessing()
    {
        WrapperGlue.SetDllImportResolver();
    }
    public void Destroy()
    {
        // The progress helper is released first and regardless of ownership, so even a wrapper
        // around a borrowed pointer drops its helper here.
        if(m_objProgressCallbackHelper != null)
        {
            m_objProgressCallbackHelper.Dispose();
            m_objProgressCallbackHelper = null;
        }
        // A pointer not obtained through Create, or one already released, is left alone. Because
        // the pointer is zeroed after a successful destroy, repeated Destroy or Dispose calls
        // return here.
        if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
        {
            return;
        }
        idrs_exception pargException = new idrs_exception();
        CPageProcessing_Destroy(m_classPointer, ref pargException);
        if (pargException.ErrorCode != 0)
        {
            throw new CIDRSException(pargException);
        }
        // Reached only when the native destroy reported no error. If it throws, the pointer keeps
        // its value.
        m_classPointer = IntPtr.Zero;
    }
    public void Dispose()
    {
        Destroy();
        // Tells the runtime not to run a finalizer for this object, since Destroy has already done
        // the cleanup.
        GC.SuppressFinalize(this);
    }
    public IntPtr GetPointer()
    {
        return m_classPointer;
    }
    /// <summary>
    /// Replaces the wrapped pointer and clears ownership, so Destroy will not release the new
    /// pointer. A previously owned pointer is not released by this method.
    /// </summary>
    public void SetPointer(IntPtr ptr)
    {
        m_classPointer = ptr;
        m_isClassPointerFromCreate = false;
    }
}
