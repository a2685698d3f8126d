/*
 * Wraps a native logger that calls back into managed code through a delegate. Create hands the
 * delegate to native code as a function pointer and records that this instance owns the resulting
 * handle, so Dispose frees it through Destroy. OnReceivedMessage passes a severity and text to the
 * native logger, with the text marshaled through a temporary WGidrs_string.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET;

internal class WGLogger : WrapperGlue, IDisposable
{
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr ILogger_Create([MarshalAs(UnmanagedType.FunctionPtr)] PtrOnReceivedMessageFn ptrOnReceivedMessageFn, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void ILogger_Destroy(IntPtr argLogger, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern int IsNullObject(IntPtr argCObjPtr);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

    internal WGLogger()
    {
        SetDllImportResolver();
    }

    internal WGLogger(IntPtr ptr, bool isFromCreate = false)
    {
        SetDllImportResolver();
        m_classPointer = ptr;
        m_isClassPointerFromCreate = isFromCreate;
    }

    /// <summary>
    /// This class keeps no reference to the delegate, so the caller must keep it alive for as long
    /// as the native logger may invoke it.
    /// </summary>
    internal void Create(PtrOnReceivedMessageFn ptrOnReceivedMessageFn)
    {
        idrs_exception exception = new idrs_exception();
        // Cleared first so a failed creation leaves Destroy with nothing to free.
        m_isClassPointerFromCreate = false;
        m_classPointer = ILogger_Create(ptrOnReceivedMessageFn, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        else
        {
            m_isClassPointerFromCreate = true;
        }
    }

    internal void Destroy()
    {
        // Only a handle from a successful Create is freed, and a zeroed handle makes repeated
        // calls no-ops.
        if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            return;
        idrs_exception exception = new idrs_exception();
        ILogger_Destroy(m_classPointer, ref exception);
        if (exception.ErrorCode != 0)
        {
            throw new CIDRSException(exception);
        }
        else
        {
            m_classPointer = IntPtr.Zero;
            return;
        }
    }

    public void Dispose()
    {
        Destroy();
        GC.SuppressFinalize(this);
    }

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    private static extern void ILogger_OnReceivedMessage(IntPtr argILogger, SeverityLevel evSeverityLevel, IntPtr strMessage, ref idrs_exception pargException);

    /// <summary>
    /// Native code calls this with Cdecl, passing the message as a raw pointer that the handler
    /// must read itself.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void PtrOnReceivedMessageFn(SeverityLevel evSeverityLevel, IntPtr strMessage);

    internal void OnReceivedMessage(SeverityLevel evSeverityLevel, string strMessage)
    {
        idrs_exception exception = new idrs_exception();
        // The temporary native string is disposed after the call, even when the error check
        // throws.
        using (WGidrs_string tmpstrMessage = new WGidrs_string(strMessage))
        {
            ILogger_OnReceivedMessage(m_classPointer, evSeverityLevel, tmpstrMessage.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }
    }
}
