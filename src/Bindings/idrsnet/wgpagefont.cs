using System;
using System.Runtime.InteropServices;


namespace IDRSNET {
  /// <summary>Class to represent a CPageFont object.</summary>
  internal class WGPageFont : WrapperGlue, System.IDisposable
  {
    /// <summary>Create an empty CPageFont.</summary>
    #pragma warning disable CS1591
    #pragma warning restore CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning disable 1591
    #pragma warning restore 1591
    static extern IntPtr CPageFont_Create(ref idrs_exception pargException);

    /// <summary>Destroy CPageFont.</summary>
    /// <param name="argCPageFont">The pointer of the CPageFont Class to be destroyed.</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageFont_Destroy(IntPtr argCPageFont, ref idrs_exception pargException);
    #pragma warning restore CS1591

    /// <summary>Check if the object is a null object.</summary>
    /// <param name="argCObjPtr">The pointer of the Class to be tested.</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern int IsNullObject(IntPtr argCObjPtr);
    #pragma warning restore CS1591

    /// <summary>Returns CPageFont family name.</summary>
    /// <param name="argCPageFont">The pointer of the CPageFont Class to be used.</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern IntPtr CPageFont_GetFontFamilyName(IntPtr argCPageFont, ref idrs_exception pargException);

    /// <summary>Returns CPageFont postscript name.</summary>
    /// <param name="argCPageFont">The pointer of the CPageFont Class to be used.</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern IntPtr CPageFont_GetFontPostscriptName(IntPtr argCPageFont, ref idrs_exception pargException);

    /// <summary>Returns CPageFont if bold.</summary>
    /// <param name="argCPageFont">The pointer of the CPageFont Class to be used.</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern int CPageFont_IsBold(IntPtr argCPageFont, ref idrs_exception pargException);

    /// <summary>Returns CPageFont if italic.</summary>
    /// <param name="argCPageFont">The pointer of the CPageFont Class to be used.</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern int CPageFont_IsItalic(IntPtr argCPageFont, ref idrs_exception pargException);

    /// <summary>Returns CPageFont if Asian.</summary>
    /// <param name="argCPageFont">The pointer of the CPageFont Class to be used.</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern int CPageFont_IsAsian(IntPtr argCPageFont, ref idrs_exception pargException);

    /// <summary>Gets font family type</summary>
    /// <param name="argCPageFont">The pointer of the CPageFont Class.</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern FontFamilyType CPageFont_GetFamilyType(IntPtr argCPageFont, ref idrs_exception pargException);

    /// <summary>Sets CPageFont family name.</summary>
    /// <param name="argCPageFont">The pointer of the CPageFont Class to be appended.</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageFont_SetFontFamilyName(IntPtr argCPageFont, IntPtr strFontFamilyName, ref idrs_exception pargException);

    /// <summary>Sets CPageFont postscript name.</summary>
    /// <param name="argCPageFont">The pointer of the CPageFont Class to be appended.</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageFont_SetFontPostscriptName(IntPtr argCPageFont, IntPtr strFontPostscriptName, ref idrs_exception pargException);

    /// <summary>Sets CPageFont if bold.</summary>
    /// <param name="argCPageFont">The pointer of the CPageFont Class to be appended.</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageFont_SetBold(IntPtr argCPageFont, int bValue, ref idrs_exception pargException);

    /// <summary>Sets CPageFont if italic.</summary>
    /// <param name="argCPageFont">The pointer of the CPageFont Class to be appended.</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageFont_SetItalic(IntPtr argCPageFont, int bValue, ref idrs_exception pargException);

    /// <summary>Sets CPageFont if Asian.</summary>
    /// <param name="argCPageFont">The pointer of the CPageFont Class to be appended.</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageFont_SetAsian(IntPtr argCPageFont, int bValue, ref idrs_exception pargException);

    /// <summary>Sets font family type</summary>
    /// <param name="argCPageFont">The pointer of the CPageFont Class.</param>
    /// <param name="evFamilyType">The Font Family Type</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageFont_SetFamilyType(IntPtr argCPageFont, ref FontFamilyType evFamilyType, ref idrs_exception pargException);

    /// <summary>Adds a font set to analyse PDF text.</summary>
    /// <param name="argCPageFont">The pointer of the CPageFont Class to be appended.</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageFont_SetTextFontSet(IntPtr argCPageFont, FontInfoComputation evFontSet, ref idrs_exception pargException);

    /// <summary>Returns font sets used to analyse PDF text.</summary>
    /// <param name="argCPageFont">The pointer of the CPageFont Class to be appended.</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern FontInfoComputation CPageFont_GetTextFontSet(IntPtr argCPageFont, ref idrs_exception pargException);

    internal WGPageFont(IntPtr ptr, bool isFromCreate = false)
    {
      SetDllImportResolver();
      m_classPointer = ptr;
      m_isClassPointerFromCreate = isFromCreate;
    }

    /// <summary>Create an empty CPageFont.</summary>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal IntPtr Create()
    {
    idrs_exception exception = new idrs_exception();
      m_isClassPointerFromCreate = false;
      m_classPointer = CPageFont_Create(ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      m_isClassPointerFromCreate = true;
      return m_classPointer;
    }

    /// <summary>Returns CPageFont family name.</summary>
    /// <returns>The family Name.</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal string GetFontFamilyName()
    {
    idrs_exception exception = new idrs_exception();
      IntPtr receiver = CPageFont_GetFontFamilyName(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      using (var receiverString = new WGidrs_string(receiver, true))
      {
        return receiverString.GetBuffer();
      }
    }

    /// <summary>Returns CPageFont postscript name.</summary>
    /// <returns>The postscript Name.</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal string GetFontPostscriptName()
    {
    idrs_exception exception = new idrs_exception();
      IntPtr receiver = CPageFont_GetFontPostscriptName(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      using (var receiverString = new WGidrs_string(receiver, true))
      {
        return receiverString.GetBuffer();
      }
    }

    /// <summary>Returns font if bold.</summary>
    /// <returns>True if font is bold.</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal bool IsBold()
    {
    idrs_exception exception = new idrs_exception();
      int receiver = CPageFont_IsBold(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      return receiver != 0;
    }

    /// <summary>Returns font if italic.</summary>
    /// <returns>True if font is italic.</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal bool IsItalic()
    {
    idrs_exception exception = new idrs_exception();
      int receiver = CPageFont_IsItalic(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      return receiver != 0;
    }

    /// <summary>Returns font if Asian.</summary>
    /// <returns>True if font is Asian.</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal bool IsAsian()
    {
    idrs_exception exception = new idrs_exception();
      int receiver = CPageFont_IsAsian(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      return receiver != 0;
    }

    /// <summary>Returns CPageFont family type.</summary>
    /// <returns>The family Type.</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal FontFamilyType GetFamilyType()
    {
    idrs_exception exception = new idrs_exception();
      FontFamilyType receiver = CPageFont_GetFamilyType(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      return receiver;
    }

    /// <summary>Sets CPageFont family name.</summary>
    /// <param name="strFontFamilyName">The font family name</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void SetFontFamilyName(string strFontFamilyName)
    {
    idrs_exception exception = new idrs_exception();
      using (var argStrFontFamilyName = new WGidrs_string(strFontFamilyName))
      {
        CPageFont_SetFontFamilyName(m_classPointer, argStrFontFamilyName.GetPointer(), ref exception);
        if (exception.ErrorCode != 0)
        {
          throw new CIDRSException(exception);
        }
      }
    }

    /// <summary>Sets CPageFont postscript name.</summary>
    /// <param name="strFontPostscriptName">The font postscript name</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void SetFontPostscriptName(string strFontPostscriptName)
    {
    idrs_exception exception = new idrs_exception();
      using (var argStrFontPostscriptName = new WGidrs_string(strFontPostscriptName))
      {
        CPageFont_SetFontPostscriptName(m_classPointer, argStrFontPostscriptName.GetPointer(), ref exception);
        if (exception.ErrorCode != 0)
        {
          throw new CIDRSException(exception);
        }
      }
    }

    /// <summary>Sets font if bold.</summary>
    /// <param name="bValue">The value</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void SetBold(bool bValue)
    {
    idrs_exception exception = new idrs_exception();
      CPageFont_SetBold(m_classPointer, bValue ? 1 : 0, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }
    }

    /// <summary>Sets font if italic.</summary>
    /// <param name="bValue">The value</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void SetItalic(bool bValue)
    {
    idrs_exception exception = new idrs_exception();
      CPageFont_SetItalic(m_classPointer, bValue ? 1 : 0, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }
    }

    /// <summary>Sets font if Asian.</summary>
    /// <param name="bValue">The value</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void SetAsian(bool bValue)
    {
    idrs_exception exception = new idrs_exception();
      CPageFont_SetAsian(m_classPointer, bValue ? 1 : 0, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }
    }

    /// <summary>Sets CPageFont family type.</summary>
    /// <param name="evFamilyType">The family Type</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void SetFamilyType(ref FontFamilyType evFamilyType)
    {
    idrs_exception exception = new idrs_exception();
      CPageFont_SetFamilyType(m_classPointer, ref evFamilyType, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }
    }

    /// <summary>Adds a font set to analyse PDF text.</summary>
    /// <param name="evFontSet">The font set</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void SetTextFontSet(FontInfoComputation evFontSet)
    {
    idrs_exception exception = new idrs_exception();
      CPageFont_SetTextFontSet(m_classPointer, evFontSet, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }
    }

    /// <summary>Returns font sets to analyse PDF text.</summary>
    /// <returns>The font set used to recognize PDF text.</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal FontInfoComputation GetTextFontSet()
    {
    idrs_exception exception = new idrs_exception();
      FontInfoComputation receiver = CPageFont_GetTextFontSet(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      return receiver;
    }

    internal WGPageFont()
    {
      SetDllImportResolver();
    }

    internal void Destroy()
    {
      if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
      {
        return;
      }

    idrs_exception exception = new idrs_exception();
      CPageFont_Destroy(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      m_classPointer = IntPtr.Zero;
    }

    public new void Dispose() {
      Destroy();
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
