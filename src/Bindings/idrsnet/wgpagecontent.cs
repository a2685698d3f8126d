using System;
using System.Runtime.InteropServices;


namespace IDRSNET {
  /// <summary>Class to represent a Page Content.</summary>
  internal class WGPageContent : WrapperGlue, System.IDisposable
  {


    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);
    #pragma warning restore CS1591

    /// <summary>Create an empty Page Content.</summary>
    #pragma warning disable CS1591
    #pragma warning restore CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning disable 1591
    #pragma warning restore 1591
    static extern IntPtr CPageContent_Create(ref idrs_exception pargException);

    /// <summary>Create a new Page Content class with given parameters: page width, page height and page resolution.</summary>
    /// <param name="iPageWidth">The page width.</param>
    /// <param name="iPageHeight">The page height.</param>
    /// <param name="iPageResolution">The page resolution.</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern IntPtr CPageContent_Create2(int iPageWidth, int iPageHeight, int iPageResolution, ref idrs_exception pargException);

    /// <summary>Destroy Page Content.</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class to be destroyed.</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageContent_Destroy(IntPtr argCPageContent, ref idrs_exception pargException);
    #pragma warning restore CS1591

    /// <summary>Check if the object is a null object.</summary>
    /// <param name="argCObjPtr">The pointer of the Class to be tested.</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern int IsNullObject(IntPtr argCObjPtr);
    #pragma warning restore CS1591

    /// <summary>Return CPageContent page width</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern int CPageContent_GetPageWidth(IntPtr argCPageContent, ref idrs_exception pargException);

    /// <summary>Return CPageContent page height</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern int CPageContent_GetPageHeight(IntPtr argCPageContent, ref idrs_exception pargException);

    /// <summary>Return CPageContent resolution</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern int CPageContent_GetPageResolution(IntPtr argCPageContent, ref idrs_exception pargException);

    /// <summary>Return CPageContent page margins</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern MarginInfo CPageContent_GetPageMargins(IntPtr argCPageContent, ref idrs_exception pargException);

    /// <summary>Return CPageContent page language</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern Language CPageContent_GetPageMainLanguage(IntPtr argCPageContent, ref idrs_exception pargException);

    /// <summary>Return CPageContent Sections</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern IntPtr CPageContent_GetSections(IntPtr argCPageContent, ref idrs_exception pargException);

    /// <summary>Return CPageContent Graphic Shapes</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern IntPtr CPageContent_GetGraphicShapes(IntPtr argCPageContent, ref idrs_exception pargException);

    /// <summary>Return CPageContent Query page zones</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern IntPtr CPageContent_QueryPageZones(IntPtr argCPageContent, ref idrs_exception pargException);

    /// <summary>Set CPageContent page width</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageContent_SetPageWidth(IntPtr argCPageContent, int iPageWidth, ref idrs_exception pargException);

    /// <summary>Set CPageContent page height</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageContent_SetPageHeight(IntPtr argCPageContent, int iPageHeight, ref idrs_exception pargException);

    /// <summary>Set CPageContent resolution</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageContent_SetPageResolution(IntPtr argCPageContent, int iPageResolution, ref idrs_exception pargException);

    /// <summary>Sets CPageContent page margins</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageContent_SetPageMargins(IntPtr argCPageContent, ref MarginInfo stPageMargins, ref idrs_exception pargException);

    /// <summary>Sets CPageContent page language</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageContent_SetPageMainLanguage(IntPtr argCPageContent, Language evPageLanguage, ref idrs_exception pargException);

    /// <summary>Set CPageContent Sections</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageContent_SetSections(IntPtr argCPageContent, IntPtr argSections, ref idrs_exception pargException);

    /// <summary>Set CPageContent Graphic Shapes</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageContent_SetGraphicShapes(IntPtr argCPageContent, IntPtr argShapes, ref idrs_exception pargException);

    /// <summary>Return CPageContent page Style</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern IntPtr CPageContent_GetPageStyle(IntPtr argCPageContent, ref idrs_exception pargException);

    /// <summary>Set CPageContent page Style</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageContent_SetPageStyle(IntPtr argCPageContent, IntPtr argPageStyle, ref idrs_exception pargException);

    /// <summary>Return CPageContent page Metadata</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern IntPtr CPageContent_GetMetadata(IntPtr argCPageContent, ref idrs_exception pargException);

    /// <summary>Set CPageContent page Metadata</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageContent_SetMetadata(IntPtr argCPageContent, IntPtr argPageMetadata, ref idrs_exception pargException);

    internal CIDRSObjArray<CPageSection> m_objarrGetSections;
    internal CIDRSObjArray<CPageGraphicShape> m_objarrGetGraphicShapes;
    internal CIDRSObjArray<CPageZone> m_objarrQueryPageZones;

    /// <summary>Clears all non standard content from the PageContent.</summary>
    /// <param name="argCPageContent">The pointer of the CPageContent Class</param>
    /// <param name="pargException">An error container</param>
    #pragma warning disable CS1591
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    #pragma warning restore CS1591
    #pragma warning disable 1591
    static extern void CPageContent_Clear(IntPtr argCPageContent, ref idrs_exception pargException);

    internal WGPageContent(IntPtr ptr, bool isFromCreate = false)
    {
      SetDllImportResolver();
      m_classPointer = ptr;
      m_isClassPointerFromCreate = isFromCreate;
    }

    /// <summary>Create an empty Page Content.</summary>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal IntPtr Create()
    {
    idrs_exception exception = new idrs_exception();
      m_isClassPointerFromCreate = false;
      m_classPointer = CPageContent_Create(ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      m_isClassPointerFromCreate = true;
      return m_classPointer;
    }

    /// <summary>Create a new Page Content class with given parameters: page width, page height and page resolution.</summary>
    /// <param name="iPageWidth">The page width.</param>
    /// <param name="iPageHeight">The page height.</param>
    /// <param name="iPageResolution">The resolution page.</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal IntPtr Create(int iPageWidth, int iPageHeight, int iPageResolution)
    {
      idrs_exception exception = new idrs_exception();
      m_isClassPointerFromCreate = false;
      m_classPointer = CPageContent_Create2(iPageWidth, iPageHeight, iPageResolution, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      m_isClassPointerFromCreate = true;
      return m_classPointer;
    }

    /// <summary>Returns the page width.</summary>
    /// <returns>The page width.</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal int GetPageWidth()
    {
      idrs_exception exception = new idrs_exception();
      int receiver = CPageContent_GetPageWidth(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      return receiver;
    }

    /// <summary>Returns the page height.</summary>
    /// <returns>The page height.</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal int GetPageHeight()
    {
      idrs_exception exception = new idrs_exception();
      int receiver = CPageContent_GetPageHeight(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      return receiver;
    }

    /// <summary>Gets the page resolution.</summary>
    /// <returns>Page resolution.</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal int GetPageResolution()
    {
      idrs_exception exception = new idrs_exception();
      int receiver = CPageContent_GetPageResolution(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      return receiver;
    }

    /// <summary>Gets the page margins.</summary>
    /// <returns>The page margins.</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal CMarginInfo GetPageMargins()
    {
      idrs_exception exception = new idrs_exception();
      MarginInfo receiver = CPageContent_GetPageMargins(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      return new CMarginInfo(receiver);
    }

    /// <summary>Gets the page language.</summary>
    /// <returns>Page language</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal Language GetPageMainLanguage()
    {
      idrs_exception exception = new idrs_exception();
      Language receiver = CPageContent_GetPageMainLanguage(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      return receiver;
    }

    /// <summary>Gets the sections array.</summary>
    /// <returns>The sections of the page.</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal CIDRSObjArray<CPageSection> GetSections()
    {
      idrs_exception exception = new idrs_exception();
      IntPtr argGetSections = CPageContent_GetSections(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      if (m_objarrGetSections != null)
      {
        if (m_objarrGetSections.IsArrayPtrDifferent(argGetSections))
        {
          var temp = new CIDRSObjArray<CPageSection>(argGetSections, true);
          m_objarrGetSections = temp;
        }
        else
        {
          ArrayInterface_Destroy(argGetSections, ref exception);
          if (exception.ErrorCode != 0)
          {
            throw new CIDRSException(exception);
          }
        }
      }
      else
      {
        m_objarrGetSections = new CIDRSObjArray<CPageSection>(argGetSections, true);
      }

      return m_objarrGetSections;
    }

    /// <summary>Gets the graphic shapes array.</summary>
    /// <returns>The graphic shapes of the page.</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal CIDRSObjArray<CPageGraphicShape> GetGraphicShapes()
    {
      idrs_exception exception = new idrs_exception();
      IntPtr argGetGraphicShapes = CPageContent_GetGraphicShapes(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      if (m_objarrGetGraphicShapes != null)
      {
        if (m_objarrGetGraphicShapes.IsArrayPtrDifferent(argGetGraphicShapes))
        {
          var temp = new CIDRSObjArray<CPageGraphicShape>(argGetGraphicShapes, true);
          m_objarrGetGraphicShapes = temp;
        }
        else
        {
          ArrayInterface_Destroy(argGetGraphicShapes, ref exception);
          if (exception.ErrorCode != 0)
          {
            throw new CIDRSException(exception);
          }
        }
      }
      else
      {
        m_objarrGetGraphicShapes = new CIDRSObjArray<CPageGraphicShape>(argGetGraphicShapes, true);
      }

      return m_objarrGetGraphicShapes;
    }

    /// <summary>Gets the page page zones array.</summary>
    /// <returns>The zones of the page.</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal CIDRSObjArray<CPageZone> QueryPageZones()
    {
      idrs_exception exception = new idrs_exception();
      IntPtr argQueryPageZones = CPageContent_QueryPageZones(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      if (m_objarrQueryPageZones != null)
      {
        if (m_objarrQueryPageZones.IsArrayPtrDifferent(argQueryPageZones))
        {
          var temp = new CIDRSObjArray<CPageZone>(argQueryPageZones, true);
          m_objarrQueryPageZones = temp;
        }
        else
        {
          ArrayInterface_Destroy(argQueryPageZones, ref exception);
          if (exception.ErrorCode != 0)
          {
            throw new CIDRSException(exception);
          }
        }
      }
      else
      {
        m_objarrQueryPageZones = new CIDRSObjArray<CPageZone>(argQueryPageZones, true);
      }

      return m_objarrQueryPageZones;
    }

    /// <summary>Sets the page width.</summary>
    /// <param name="iPageWidth">The page width</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void SetPageWidth(int iPageWidth)
    {
      idrs_exception exception = new idrs_exception();
      CPageContent_SetPageWidth(m_classPointer, iPageWidth, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }
    }

    /// <summary>Sets the page height.</summary>
    /// <param name="iPageHeight">The page height</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void SetPageHeight(int iPageHeight)
    {
      idrs_exception exception = new idrs_exception();
      CPageContent_SetPageHeight(m_classPointer, iPageHeight, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }
    }

    /// <summary>Sets the page resolution.</summary>
    /// <param name="iPageResolution">Page resolution</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void SetPageResolution(int iPageResolution)
    {
      idrs_exception exception = new idrs_exception();
      CPageContent_SetPageResolution(m_classPointer, iPageResolution, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }
    }

    /// <summary>Sets the page margins.</summary>
    /// <param name="stPageMargins">The page margins.</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void SetPageMargins(CMarginInfo stPageMargins)
    {
      idrs_exception exception = new idrs_exception();
      var argStPageMargins = new MarginInfo(stPageMargins);

      CPageContent_SetPageMargins(m_classPointer, ref argStPageMargins, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      stPageMargins.Update(argStPageMargins);
    }

    /// <summary>Sets the page main language.</summary>
    /// <param name="evPageLanguage">The page language</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void SetPageMainLanguage(Language evPageLanguage)
    {
      idrs_exception exception = new idrs_exception();
      CPageContent_SetPageMainLanguage(m_classPointer, evPageLanguage, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }
    }

    /// <summary>Sets the sections array.</summary>
    /// <param name="argSections">The sections to set</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void SetSections(CIDRSObjArray<CPageSection> argSections)
    {
      idrs_exception exception = new idrs_exception();
      CPageContent_SetSections(m_classPointer, argSections.GetPointer(), ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }
    }

    /// <summary>Sets the graphic shapes array.</summary>
    /// <param name="argShapes">The graphic shapes to set</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void SetGraphicShapes(CIDRSObjArray<CPageGraphicShape> argShapes)
    {
      idrs_exception exception = new idrs_exception();
      CPageContent_SetGraphicShapes(m_classPointer, argShapes.GetPointer(), ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }
    }

    /// <summary>Gets the page page Style.</summary>
    /// <returns>The Page style of the page</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal CPageStyle GetPageStyle()
    {
      idrs_exception exception = new idrs_exception();
      IntPtr receiver = CPageContent_GetPageStyle(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      var pageStyle = new CPageStyle(receiver, true);
      if (IsNullObject(receiver) == 1)
      {
        pageStyle.Dispose();
        return null;
      }

      return pageStyle;
    }

    /// <summary>Sets the page page Style.</summary>
    /// <param name="argPageStyle">The Page Style to set</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void SetPageStyle(CPageStyle argPageStyle)
    {
      idrs_exception exception = new idrs_exception();
      CPageContent_SetPageStyle(m_classPointer, argPageStyle == null ? IntPtr.Zero : argPageStyle.GetPointer(), ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }
    }

    /// <summary>Gets the page page Metadata.</summary>
    /// <returns>The Metadata of the page</returns>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal CPageMetadata GetMetadata()
    {
      idrs_exception exception = new idrs_exception();
      IntPtr receiver = CPageContent_GetMetadata(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }

      var pageMetadata = new CPageMetadata(receiver, true);
      if (IsNullObject(receiver) == 1)
      {
        pageMetadata.Dispose();
        return null;
      }

      return pageMetadata;
    }

    /// <summary>Sets the page page Metadata.</summary>
    /// <param name="argPageMetadata">The Page Metadata to set</param>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void SetMetadata(CPageMetadata argPageMetadata)
    {
      idrs_exception exception = new idrs_exception();
      CPageContent_SetMetadata(m_classPointer, argPageMetadata == null ? IntPtr.Zero : argPageMetadata.GetPointer(), ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }
    }

    /// <summary>Removes all non standard content from the PageContent.</summary>
    /// <exception cref="IDRSNET.CIDRSException">The exception contains two properties</exception>
    internal void Clear()
    {
      idrs_exception exception = new idrs_exception();
      CPageContent_Clear(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
      {
        throw new CIDRSException(exception);
      }
    }

    internal WGPageContent()
    {
      SetDllImportResolver();
    }

    internal void Destroy()
    {
      if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
      {
        return;
      }

      if (m_objarrGetSections != null)
        m_objarrGetSections.Dispose();
      if (m_objarrGetGraphicShapes != null)
        m_objarrGetGraphicShapes.Dispose();
      if (m_objarrQueryPageZones != null)
        m_objarrQueryPageZones.Dispose();

    idrs_exception exception = new idrs_exception();
      CPageContent_Destroy(m_classPointer, ref exception);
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
