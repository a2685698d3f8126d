using System;
using System.Runtime.InteropServices;


namespace IDRSNET {
  /// <summary>Class to represent a Custom Data object.</summary>
  internal class WGPageCustomData : WrapperGlue, System.IDisposable
  {
    /// <summary>Check if the object is a null object.</summary>
    /// <param name="argCObjPtr">The pointer of the Class to be tested.</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern int IsNullObject(IntPtr argCObjPtr);
    #pragma warning restore CS1591

    /// <summary>Sets Custom Data</summary>
    /// <param name="argCPageCustomData">The pointer of the CPageCustomData Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageCustomData_SetCustomData(IntPtr argCPageCustomData, IntPtr argCustomData, ref idrs_exception pargException);

    /// <summary>Return Custom Data</summary>
    /// <param name="argCPageCustomData">The pointer of the CPageCustomData Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern IntPtr CPageCustomData_GetCustomData(IntPtr argCPageCustomData, ref idrs_exception pargException);

    internal WGPageCustomData(IntPtr ptr, bool isFromCreate = false)
    {
      SetDllImportResolver();
      m_classPointer = ptr;
      m_isClassPointerFromCreate = isFromCreate;
    }

    /// <summary>Sets the custom data.</summary>
    /// <param name="argCustomData">The custom data</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void SetCustomData(byte[] argCustomData)
    {
      idrs_exception exception = new idrs_exception();
      CPageCustomData_SetCustomData(m_classPointer, argCustomData == null ? IntPtr.Zero : WGMemoryBuffer.GetWGMemoryStream(argCustomData), ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }
    }

    /// <summary>Gets the custom data.</summary>
    /// <returns>The custom Data</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal byte[] GetCustomData()
    {
      idrs_exception exception = new idrs_exception();
      IntPtr receiver = CPageCustomData_GetCustomData(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      return WGMemoryBuffer.GetBytes(receiver);
    }

    internal WGPageCustomData()
    {
      SetDllImportResolver();
    }

    public new void Dispose() {
      System.GC.SuppressFinalize(this);
    }

    internal IntPtr GetPointer()
    {
      return this.m_classPointer;
    }

    internal void SetPointer(IntPtr ptr)
    {
      this.m_classPointer = ptr;
      this.m_isClassPointerFromCreate = false;
    }
  }
}
