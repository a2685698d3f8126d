namespace IDRSNET
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// A page zone that holds a graphic (such as an image or chart)
  /// </summary>
  internal class WGPageZoneGraphic : WrapperGlue, IDisposable
  {
    /// <summary>
    /// Create
    /// </summary>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>void</returns>
    [DllImport("idrs", EntryPoint = "CPageZoneGraphic_Create", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageZoneGraphic_Create(ref idrs_exception pargException);

    /// <summary>
    /// Create
    /// </summary>
    /// <param name="argPageZone">A single zone</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>void</returns>
    [DllImport("idrs", EntryPoint = "CPageZoneGraphic_Create2", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageZoneGraphic_Create2(IntPtr argPageZone, ref idrs_exception pargException);

    /// <summary>
    /// Destroy
    /// </summary>
    /// <param name="argCPageZoneGraphic">A page zone that holds a graphic</param>
    /// <param name="pargException">IDRS Exception</param>
    [DllImport("idrs", EntryPoint = "CPageZoneGraphic_Destroy", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageZoneGraphic_Destroy(IntPtr argCPageZoneGraphic, ref idrs_exception pargException);

    /// <summary>
    /// Checks whether the object is null
    /// </summary>
    /// <param name="argCObjPtr">Object returned from the library</param>
    /// <returns>Returns 1 if the object is null else 0</returns>
    [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
    private static extern int IsNullObject(IntPtr argCObjPtr);

    /// <summary>
    /// Gets the graphic source type
    /// </summary>
    /// <param name="argCPageZoneGraphic">A page zone that holds a graphic</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>Returns the graphic source type</returns>
    [DllImport("idrs", EntryPoint = "CPageZoneGraphic_GetGraphicSourceType", CallingConvention = CallingConvention.Cdecl)]
    private static extern PageZoneGraphicSource CPageZoneGraphic_GetGraphicSourceType(IntPtr argCPageZoneGraphic, ref idrs_exception pargException);

    /// <summary>
    /// Constructor for WGPageZoneGraphic
    /// </summary>
    /// <param name="ptr">A pointer for WGPageZoneGraphic</param>
    /// <param name="isFromCreate">A boolean variable stating whether the pointer m_classPointer is equal to IntPtr.Zero or not</param>
    internal WGPageZoneGraphic(IntPtr ptr, bool isFromCreate = false)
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
      m_classPointer = CPageZoneGraphic_Create(ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      m_isClassPointerFromCreate = true;
      return m_classPointer;
    }

    /// <summary>
    /// Create
    /// </summary>
    /// <param name="argPageZone">A single zone</param>
    /// <returns>void</returns>
    internal IntPtr Create(CPageZone argPageZone)
    {
      idrs_exception exception = new idrs_exception();
      m_isClassPointerFromCreate = false;
      m_classPointer = CPageZoneGraphic_Create2(argPageZone == null ? IntPtr.Zero : argPageZone.GetPointer(), ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      m_isClassPointerFromCreate = true;
      return m_classPointer;
    }

    /// <summary>
    /// Gets the graphic source type
    /// </summary>
    /// <returns>Returns the graphic source type</returns>
    internal PageZoneGraphicSource GetGraphicSourceType()
    {
      idrs_exception exception = new idrs_exception();
      PageZoneGraphicSource objret_val = CPageZoneGraphic_GetGraphicSourceType(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      return objret_val;
    }
    /// <summary>
    /// Constructor for WGPageZoneGraphic
    /// </summary>
    internal WGPageZoneGraphic()
    {
      SetDllImportResolver();
    }

    /// <summary>
    /// Handles destruction of a CPageZoneGraphic instance
    /// </summary>
    internal void Destroy()
    {
      bool destroyWrapperObj = (m_isClassPointerFromCreate && m_classPointer != IntPtr.Zero);
      if (!destroyWrapperObj)
        return;

      idrs_exception exception = new idrs_exception();
      CPageZoneGraphic_Destroy(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);
    
      m_classPointer = IntPtr.Zero;
    }

    /// <summary>
    /// Destructor for WGPageZoneGraphic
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
