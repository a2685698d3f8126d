namespace IDRSNET
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// A word
  /// </summary>
  internal class WGPageWord : WrapperGlue, IDisposable
  {
    /// <summary>
    /// Array of text elements
    /// </summary>
    internal CIDRSObjArray<CPageTextElement> m_objarrGetTextElements;

    /// <summary>
    /// Destroy an array of CIDRSObj
    /// </summary>
    /// <returns></returns>
    [DllImport("idrs", EntryPoint = "ArrayInterface_Destroy", CallingConvention = CallingConvention.Cdecl)]
    private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

    /// <summary>
    /// Create
    /// </summary>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>void</returns>
    [DllImport("idrs", EntryPoint = "CPageWord_Create", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageWord_Create(ref idrs_exception pargException);

    /// <summary>
    /// Destroy
    /// </summary>
    /// <param name="argCPageWord">A word</param>
    /// <param name="pargException">IDRS Exception</param>
    [DllImport("idrs", EntryPoint = "CPageWord_Destroy", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageWord_Destroy(IntPtr argCPageWord, ref idrs_exception pargException);

    /// <summary>
    /// Checks whether the object is null
    /// </summary>
    /// <param name="argCObjPtr">Object returned from the library</param>
    /// <returns>Returns 1 if the object is null else 0</returns>
    [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
    private static extern int IsNullObject(IntPtr argCObjPtr);

    /// <summary>
    /// Gets the bounding polygon
    /// </summary>
    /// <param name="argCPageWord">A word</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>Returns the bounding polygon</returns>
    [DllImport("idrs", EntryPoint = "CPageWord_GetBoundingPolygon", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageWord_GetBoundingPolygon(IntPtr argCPageWord, ref idrs_exception pargException);

    /// <summary>
    /// Sets the bounding polygon
    /// </summary>
    /// <param name="argCPageWord">A word</param>
    /// <param name="argBoundingPolygon">The bounding polygon</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>void</returns>
    [DllImport("idrs", EntryPoint = "CPageWord_SetBoundingPolygon", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageWord_SetBoundingPolygon(IntPtr argCPageWord, IntPtr argBoundingPolygon, ref idrs_exception pargException);

    /// <summary>
    /// Gets the style
    /// </summary>
    /// <param name="argCPageWord">A word</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>Returns the style</returns>
    [DllImport("idrs", EntryPoint = "CPageWord_GetStyle", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageWord_GetStyle(IntPtr argCPageWord, ref idrs_exception pargException);

    /// <summary>
    /// Sets the style
    /// </summary>
    /// <param name="argCPageWord">A word</param>
    /// <param name="argStyleWord">The style</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>void</returns>
    [DllImport("idrs", EntryPoint = "CPageWord_SetStyle", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageWord_SetStyle(IntPtr argCPageWord, IntPtr argStyleWord, ref idrs_exception pargException);

    /// <summary>
    /// Gets the text elements
    /// </summary>
    /// <param name="argCPageWord">A word</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>Returns the text elements</returns>
    [DllImport("idrs", EntryPoint = "CPageWord_GetTextElements", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageWord_GetTextElements(IntPtr argCPageWord, ref idrs_exception pargException);

    /// <summary>
    /// Sets the text elements.
    /// </summary>
    /// <param name="argCPageWord">A word</param>
    /// <param name="argTextElements">The text elements</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>void</returns>
    [DllImport("idrs", EntryPoint = "CPageWord_SetTextElements", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageWord_SetTextElements(IntPtr argCPageWord, IntPtr argTextElements, ref idrs_exception pargException);

    /// <summary>
    /// Gets the hyperlink type
    /// </summary>
    /// <param name="argCPageWord">A word</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>Returns one of the constants defined in Hyperlink</returns>
    [DllImport("idrs", EntryPoint = "CPageWord_GetHyperlinkType", CallingConvention = CallingConvention.Cdecl)]
    private static extern Hyperlink CPageWord_GetHyperlinkType(IntPtr argCPageWord, ref idrs_exception pargException);

    /// <summary>
    /// Sets the hyperlink type
    /// </summary>
    /// <param name="argCPageWord">A word</param>
    /// <param name="evHyperlinkType">The hyperlink type</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>void</returns>
    [DllImport("idrs", EntryPoint = "CPageWord_SetHyperlinkType", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageWord_SetHyperlinkType(IntPtr argCPageWord, Hyperlink evHyperlinkType, ref idrs_exception pargException);

    /// <summary>
    /// Constructor for WGPageWord
    /// </summary>
    /// <param name="ptr">A pointer for WGPageWord</param>
    /// <param name="isFromCreate">A boolean variable stating whether the pointer m_classPointer is equal to IntPtr.Zero or not</param>
    internal WGPageWord(IntPtr ptr, bool isFromCreate = false)
    {
      SetDllImportResolver();
      this.m_classPointer = ptr;
      this.m_isClassPointerFromCreate = isFromCreate;
    }

    /// <summary>
    /// Create
    /// </summary>
    /// <returns>void</returns>
    internal IntPtr Create()
    {
      idrs_exception exception = new idrs_exception();
      m_isClassPointerFromCreate = false;
      m_classPointer = CPageWord_Create(ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      m_isClassPointerFromCreate = true;
      return m_classPointer;
    }

    /// <summary>
    /// Gets the bounding polygon
    /// </summary>
    /// <returns>Returns the bounding polygon</returns>
    internal CPolygon GetBoundingPolygon()
    {
      idrs_exception exception = new idrs_exception();
      IntPtr objret_val = CPageWord_GetBoundingPolygon(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      var objreturn = new CPolygon(objret_val, true);
      bool isNull = IsNullObject(objret_val) == 1;
      if(isNull)
      {
        objreturn.Dispose();
        return null;
      }
      return objreturn;
    }

    /// <summary>
    /// Sets the bounding polygon
    /// </summary>
    /// <param name="argBoundingPolygon">The bounding polygon</param>
    /// <returns>void</returns>
    internal void SetBoundingPolygon(CPolygon argBoundingPolygon)
    {
      idrs_exception exception = new idrs_exception();
      CPageWord_SetBoundingPolygon(m_classPointer, argBoundingPolygon == null ? IntPtr.Zero : argBoundingPolygon.GetPointer(), ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);
    }
    /// <summary>
    /// Gets the style
    /// </summary>
    /// <returns>Returns the style</returns>
    internal CPageStyleWord GetStyle()
    {
      idrs_exception exception = new idrs_exception();
      IntPtr objret_val = CPageWord_GetStyle(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      var objreturn = new CPageStyleWord(objret_val, true);
      bool isNull = IsNullObject(objret_val) == 1;
      if(isNull)
      {
        objreturn.Dispose();
        return null;
      }
      return objreturn;
    }

    /// <summary>
    /// Sets the style
    /// </summary>
    /// <param name="argStyleWord">The style</param>
    /// <returns>void</returns>
    internal void SetStyle(CPageStyleWord argStyleWord)
    {
      idrs_exception exception = new idrs_exception();
      CPageWord_SetStyle(m_classPointer, argStyleWord == null ? IntPtr.Zero : argStyleWord.GetPointer(), ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);
    }

    /// <summary>
    /// Gets the text elements
    /// </summary>
    /// <returns>Returns the text elements</returns>
    internal CIDRSObjArray<CPageTextElement> GetTextElements()
    {
      idrs_exception exception = new idrs_exception();
      IntPtr objret_val = CPageWord_GetTextElements(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      if (m_objarrGetTextElements == null)
        m_objarrGetTextElements = new CIDRSObjArray<CPageTextElement>(objret_val, true);
      else
      {
        if (m_objarrGetTextElements.IsArrayPtrDifferent(objret_val))
        {
          var newobjarrGetTextElements = new CIDRSObjArray<CPageTextElement>(objret_val, true);
          m_objarrGetTextElements = newobjarrGetTextElements;
        }
        else
        {
          ArrayInterface_Destroy(objret_val, ref exception);
          if (exception.ErrorCode != 0)
            throw new CIDRSException(exception);
        }
      }
      return m_objarrGetTextElements;
    }

    /// <summary>
    /// Sets the text elements.
    /// </summary>
    /// <param name="argTextElements">The text elements</param>
    /// <returns>void</returns>
    internal void SetTextElements(CIDRSObjArray<CPageTextElement> argTextElements)
    {
      idrs_exception exception = new idrs_exception();
      CPageWord_SetTextElements(m_classPointer, argTextElements.GetPointer(), ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);
    }
    /// <summary>
    /// Gets the hyperlink type
    /// </summary>
    /// <returns>Returns one of the constants defined in Hyperlink</returns>
    internal Hyperlink GetHyperlinkType()
    {
      idrs_exception exception = new idrs_exception();
      Hyperlink objret_val = CPageWord_GetHyperlinkType(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      return objret_val;
    }

    /// <summary>
    /// Sets the hyperlink type
    /// </summary>
    /// <param name="evHyperlinkType">The hyperlink type</param>
    /// <returns>void</returns>
    internal void SetHyperlinkType(Hyperlink evHyperlinkType)
    {
      idrs_exception exception = new idrs_exception();
      CPageWord_SetHyperlinkType(m_classPointer, evHyperlinkType, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);
    }
    /// <summary>
    /// Constructor for WGPageWord
    /// </summary>
    internal WGPageWord()
    {
      SetDllImportResolver();
    }

    /// <summary>
    /// Handles destruction of a CPageWord instance
    /// </summary>
    internal void Destroy()
    {
      bool destroyWrapperObj = (m_isClassPointerFromCreate && m_classPointer != IntPtr.Zero);
      if (!destroyWrapperObj)
        return;

      if (m_objarrGetTextElements != null)
      {
        m_objarrGetTextElements.Dispose();
      }
      idrs_exception exception = new idrs_exception();
      CPageWord_Destroy(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      m_classPointer = IntPtr.Zero;
    }

    /// <summary>
    /// Destructor for WGPageWord
    /// </summary>
    public void Dispose()
    {
      Destroy();
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// A getter for pointer of an object
    /// </summary>
    /// <returns>Returns the pointer</returns>
    internal IntPtr GetPointer()
    {
      return this.m_classPointer;
    }

    /// <summary>
    /// A setter for pointer of an object
    /// </summary>
    /// <param name="ptr">A pointer of an object</param>
    internal void SetPointer(IntPtr ptr)
    {
      m_classPointer = ptr;
      m_isClassPointerFromCreate = false;
    }
  }
}
