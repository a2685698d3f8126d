namespace IDRSNET
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// A text line
  /// </summary>
  internal class WGPageTextLine : WrapperGlue, IDisposable
  {
    /// <summary>
    /// Array of words
    /// </summary>
    internal CIDRSObjArray<CPageWord> m_objarrGetWords;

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
    [DllImport("idrs", EntryPoint = "CPageTextLine_Create", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageTextLine_Create(ref idrs_exception pargException);

    /// <summary>
    /// Destroy
    /// </summary>
    /// <param name="argCPageTextLine">A text line</param>
    /// <param name="pargException">IDRS Exception</param>
    [DllImport("idrs", EntryPoint = "CPageTextLine_Destroy", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageTextLine_Destroy(IntPtr argCPageTextLine, ref idrs_exception pargException);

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
    /// <param name="argCPageTextLine">A text line</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>Returns the bounding polygon</returns>
    [DllImport("idrs", EntryPoint = "CPageTextLine_GetBoundingPolygon", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageTextLine_GetBoundingPolygon(IntPtr argCPageTextLine, ref idrs_exception pargException);

    /// <summary>
    /// Sets the bounding polygon
    /// </summary>
    /// <param name="argCPageTextLine">A text line</param>
    /// <param name="argBoundingPolygon">The bounding polygon</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>void</returns>
    [DllImport("idrs", EntryPoint = "CPageTextLine_SetBoundingPolygon", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageTextLine_SetBoundingPolygon(IntPtr argCPageTextLine, IntPtr argBoundingPolygon, ref idrs_exception pargException);

    /// <summary>
    /// Gets the baseline (in padded image coordinates).
    /// </summary>
    /// <param name="argCPageTextLine">A text line</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>Returns the baseline</returns>
    [DllImport("idrs", EntryPoint = "CPageTextLine_GetBaseline", CallingConvention = CallingConvention.Cdecl)]
    private static extern int CPageTextLine_GetBaseline(IntPtr argCPageTextLine, ref idrs_exception pargException);

    /// <summary>
    /// Sets the baseline (in padded image coordinates).
    /// </summary>
    /// <param name="argCPageTextLine">A text line</param>
    /// <param name="iBaseline">The baseline. Set to PAGE_INVALID if line baseline is unknown.</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>void</returns>
    [DllImport("idrs", EntryPoint = "CPageTextLine_SetBaseline", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageTextLine_SetBaseline(IntPtr argCPageTextLine, int iBaseline, ref idrs_exception pargException);

    /// <summary>
    /// Gets all the PageWords in this line
    /// </summary>
    /// <param name="argCPageTextLine">A text line</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>Returns all the PageWords in this line</returns>
    [DllImport("idrs", EntryPoint = "CPageTextLine_GetWords", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageTextLine_GetWords(IntPtr argCPageTextLine, ref idrs_exception pargException);

    /// <summary>
    /// Replaces line's words with the given ones
    /// </summary>
    /// <param name="argCPageTextLine">A text line</param>
    /// <param name="argxWords">The new word set for this text line. Pass NULL to clear existing words.</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>void</returns>
    [DllImport("idrs", EntryPoint = "CPageTextLine_SetWords", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageTextLine_SetWords(IntPtr argCPageTextLine, IntPtr argxWords, ref idrs_exception pargException);

    /// <summary>
    /// Constructor for WGPageTextLine
    /// </summary>
    /// <param name="ptr">A pointer for WGPageTextLine</param>
    /// <param name="isFromCreate">A boolean variable stating whether the pointer m_classPointer is equal to IntPtr.Zero or not</param>
    internal WGPageTextLine(IntPtr ptr, bool isFromCreate = false)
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
      m_classPointer = CPageTextLine_Create(ref exception);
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
      IntPtr objret_val = CPageTextLine_GetBoundingPolygon(m_classPointer, ref exception);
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
      CPageTextLine_SetBoundingPolygon(m_classPointer, argBoundingPolygon == null ? IntPtr.Zero : argBoundingPolygon.GetPointer(), ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);
    }
    /// <summary>
    /// Gets the baseline (in padded image coordinates).
    /// </summary>
    /// <returns>Returns the baseline</returns>
    internal int GetBaseline()
    {
      idrs_exception exception = new idrs_exception();
      int objret_val = CPageTextLine_GetBaseline(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      return objret_val;
    }

    /// <summary>
    /// Sets the baseline (in padded image coordinates).
    /// </summary>
    /// <param name="iBaseline">The baseline. Set to PAGE_INVALID if line baseline is unknown.</param>
    /// <returns>void</returns>
    internal void SetBaseline(int iBaseline)
    {
      idrs_exception exception = new idrs_exception();
      CPageTextLine_SetBaseline(m_classPointer, iBaseline, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);
    }

    /// <summary>
    /// Gets all the PageWords in this line
    /// </summary>
    /// <returns>Returns all the PageWords in this line</returns>
    internal CIDRSObjArray<CPageWord> GetWords()
    {
      idrs_exception exception = new idrs_exception();
      IntPtr objret_val = CPageTextLine_GetWords(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      if (m_objarrGetWords == null)
        m_objarrGetWords = new CIDRSObjArray<CPageWord>(objret_val, true);
      else
      {
        if (m_objarrGetWords.IsArrayPtrDifferent(objret_val))
        {
          var newobjarrGetWords = new CIDRSObjArray<CPageWord>(objret_val, true);
          m_objarrGetWords = newobjarrGetWords;
        }
        else
        {
          ArrayInterface_Destroy(objret_val, ref exception);
          if (exception.ErrorCode != 0)
            throw new CIDRSException(exception);
        }
      }
      return m_objarrGetWords;
    }

    /// <summary>
    /// Replaces line's words with the given ones
    /// </summary>
    /// <param name="argxWords">The new word set for this text line. Pass NULL to clear existing words.</param>
    /// <returns>void</returns>
    internal void SetWords(CIDRSObjArray<CPageWord> argxWords)
    {
      idrs_exception exception = new idrs_exception();
      CPageTextLine_SetWords(m_classPointer, argxWords == null ? IntPtr.Zero : argxWords.GetPointer(), ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);
    }
    /// <summary>
    /// Constructor for WGPageTextLine
    /// </summary>
    internal WGPageTextLine()
    {
      SetDllImportResolver();
    }

    /// <summary>
    /// Handles destruction of a CPageTextLine instance
    /// </summary>
    internal void Destroy()
    {
      bool destroyWrapperObj = (m_isClassPointerFromCreate && m_classPointer != IntPtr.Zero);
      if (!destroyWrapperObj)
        return;

      if (m_objarrGetWords != null)
      {
        m_objarrGetWords.Dispose();
      }
      idrs_exception exception = new idrs_exception();
      CPageTextLine_Destroy(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      m_classPointer = IntPtr.Zero;
    }

    /// <summary>
    /// Destructor for WGPageTextLine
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
