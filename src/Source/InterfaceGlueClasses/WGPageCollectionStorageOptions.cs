/*
 * Wraps a native page collection storage options object. It exposes the storage folder, memory
 * threshold, image compression options and keep-processed-pages flag through idrs P/Invoke calls.
 * Each call checks the idrs_exception filled in by native code and throws CIDRSException on a
 * nonzero ErrorCode. Create, or a constructor call with isFromCreate true, marks the pointer as
 * owned, and Destroy frees only owned, non-zero pointers.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace IDRSNET;

internal class WGPageCollectionStorageOptions : WrapperGlue, IDisposable
{
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageCollectionStorageOptions_Create(ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageCollectionStorageOptions_Destroy(IntPtr argCPageCollectionStorageOptions, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern int IsNullObject(IntPtr argCObjPtr);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageCollectionStorageOptions_SetStorageFolder(IntPtr argCPageCollectionStorageOptions, IntPtr strFolderPath , ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageCollectionStorageOptions_GetStorageFolder(IntPtr argCPageCollectionStorageOptions, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageCollectionStorageOptions_SetMemoryThreshold(IntPtr argCPageCollectionStorageOptions, UInt64 argMemoryThreshold , ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern UInt64 CPageCollectionStorageOptions_GetMemoryThreshold(IntPtr argCPageCollectionStorageOptions, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageCollectionStorageOptions_SetImageCompression(IntPtr argCPageCollectionStorageOptions, IntPtr argImageSaveOptions , ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageCollectionStorageOptions_GetImageCompression(IntPtr argCPageCollectionStorageOptions, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageCollectionStorageOptions_SetKeepProcessedPages(IntPtr argCPageCollectionStorageOptions, int bValue , ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern int CPageCollectionStorageOptions_GetKeepProcessedPages(IntPtr argCPageCollectionStorageOptions, ref idrs_exception pargException);

    /// <summary>
    /// Adopts an existing pointer. The default isFromCreate of false means Destroy will not free
    /// it.
    /// </summary>
    internal WGPageCollectionStorageOptions(IntPtr ptr, bool isFromCreate = false)
    {
        SetDllImportResolver();
        m_classPointer = ptr;
        m_isClassPointerFromCreate = isFromCreate;
    }

    internal IntPtr Create()
    {
        idrs_exception exception = new idrs_exception();
        // Ownership is cleared before creating and set only after success, so a failed create
        // leaves nothing for Destroy to free.
        m_isClassPointerFromCreate = false;
        m_classPointer = CPageCollectionStorageOptions_Create(ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        m_isClassPointerFromCreate = true;
        return m_classPointer;
    }

    internal void SetStorageFolder(string strFolderPath)
    {
        idrs_exception exception = new idrs_exception();
        // The path string is marshalled into a WGidrs_string that is disposed as soon as the
        // native call returns.
        using (WGidrs_string _strFolderPath = new WGidrs_string(strFolderPath))
        {
            CPageCollectionStorageOptions_SetStorageFolder(m_classPointer, _strFolderPath.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }
    }

    internal string GetStorageFolder()
    {
        idrs_exception exception = new idrs_exception();
        IntPtr _retVal = CPageCollectionStorageOptions_GetStorageFolder(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        // The returned native string is wrapped with true as its second argument, and its contents
        // are read through GetBuffer before the wrapper is disposed.
        using (WGidrs_string wgRetVal = new WGidrs_string(_retVal, true))
        {
            return wgRetVal.GetBuffer();
        }
    }

    internal void SetMemoryThreshold(UInt64 argMemoryThreshold)
    {
        idrs_exception exception = new idrs_exception();
        CPageCollectionStorageOptions_SetMemoryThreshold(m_classPointer, argMemoryThreshold, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
    }

    internal UInt64 GetMemoryThreshold()
    {
        idrs_exception exception = new idrs_exception();
        UInt64 _retVal = CPageCollectionStorageOptions_GetMemoryThreshold(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        return _retVal;
    }

    internal void SetImageCompression(CImageSaveOptions argImageSaveOptions)
    {
        idrs_exception exception = new idrs_exception();
        // A null options object is sent to native code as IntPtr.Zero.
        CPageCollectionStorageOptions_SetImageCompression(m_classPointer, argImageSaveOptions == null? IntPtr.Zero : argImageSaveOptions.GetPointer(), ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
    }

    /// <summary>
    /// Wraps the returned pointer first, then asks native code whether it denotes a null object. If
    /// IsNullObject returns 1, the wrapper is disposed and null is returned, so callers must handle
    /// a null result.
    /// </summary>
    internal CImageSaveOptions GetImageCompression()
    {
        idrs_exception exception = new idrs_exception();
        IntPtr _retVal = CPageCollectionStorageOptions_GetImageCompression(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        CImageSaveOptions wgRetVal =  new CImageSaveOptions(_retVal, true);
        if(IsNullObject(_retVal) == 1)
        {
            wgRetVal.Dispose();
            return null;
        }
        return wgRetVal;
    }

    internal void SetKeepProcessedPages(bool bValue)
    {
        idrs_exception exception = new idrs_exception();
        // The flag crosses the boundary as an int, with true sent as 1 and false as 0.
        CPageCollectionStorageOptions_SetKeepProcessedPages(m_classPointer, bValue == true? 1 : 0, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
    }

    internal bool GetKeepProcessedPages()
    {
        idrs_exception exception = new idrs_exception();
        int _retVal = CPageCollectionStorageOptions_GetKeepProcessedPages(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        // Any nonzero int reads as true. For example, 2 gives true, and only 0 gives false.
        return _retVal == 0? false : true;
    }

    /// <summary>
    /// Sets up only the import resolver. The pointer comes later from Create or SetPointer.
    /// </summary>
    internal WGPageCollectionStorageOptions()
    {
        SetDllImportResolver();
    }

    internal void Destroy()
    {
        // Skips pointers that are not owned or are already freed, so calling again after a
        // successful destroy does nothing.
        if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
        {
            return;
        }
        
        idrs_exception exception = new idrs_exception();
        CPageCollectionStorageOptions_Destroy(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        // Cleared only after a successful native destroy. If it throws, the pointer stays and a
        // later call retries.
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
    /// Switches to another native object without taking ownership, so Destroy will not free it.
    /// </summary>
    internal void SetPointer(IntPtr ptr)
    {
        m_classPointer = ptr; 
        m_isClassPointerFromCreate = false;
    }

}
