namespace IDRSNET
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// A single zone
  /// </summary>
  internal class WGPageZone : WrapperGlue, IDisposable
  {
    /// <summary>
    /// Create
    /// </summary>
    /// <param name="evZoneType">The zone type</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>void</returns>
    [DllImport("idrs", EntryPoint = "CPageZone_Create", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageZone_Create(ZoneType evZoneType, ref idrs_exception pargException);

    /// <summary>
    /// Create with defined bounding polygon
    /// </summary>
    /// <param name="evZoneType">The zone type</param>
    /// <param name="objBoundingPolygon">A polygon</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>void</returns>
    [DllImport("idrs", EntryPoint = "CPageZone_Create2", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageZone_Create2(ZoneType evZoneType, IntPtr objBoundingPolygon, ref idrs_exception pargException);

    /// <summary>
    /// Destroy
    /// </summary>
    /// <param name="argCPageZone">A single zone</param>
    /// <param name="pargException">IDRS Exception</param>
    [DllImport("idrs", EntryPoint = "CPageZone_Destroy", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageZone_Destroy(IntPtr argCPageZone, ref idrs_exception pargException);

    /// <summary>
    /// Checks whether the object is null
    /// </summary>
    /// <param name="argCObjPtr">Object returned from the library</param>
    /// <returns>Returns 1 if the object is null else 0</returns>
    [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
    private static extern int IsNullObject(IntPtr argCObjPtr);

    /// <summary>
    /// Gets the zone type
    /// </summary>
    /// <param name="argCPageZone">A single zone</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>Returns the zone type</returns>
    [DllImport("idrs", EntryPoint = "CPageZone_GetZoneType", CallingConvention = CallingConvention.Cdecl)]
    private static extern ZoneType CPageZone_GetZoneType(IntPtr argCPageZone, ref idrs_exception pargException);

    /// <summary>
    /// Gets the bounding polygon
    /// </summary>
    /// <param name="argCPageZone">A single zone</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>Returns the bounding polygon</returns>
    [DllImport("idrs", EntryPoint = "CPageZone_GetBoundingPolygon", CallingConvention = CallingConvention.Cdecl)]
    private static extern IntPtr CPageZone_GetBoundingPolygon(IntPtr argCPageZone, ref idrs_exception pargException);

    /// <summary>
    /// Sets the bounding polygon
    /// </summary>
    /// <param name="argCPageZone">A single zone</param>
    /// <param name="argBoundingPolygon">The bounding polygon</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>void</returns>
    [DllImport("idrs", EntryPoint = "CPageZone_SetBoundingPolygon", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageZone_SetBoundingPolygon(IntPtr argCPageZone, IntPtr argBoundingPolygon, ref idrs_exception pargException);

    /// <summary>
    /// Gets the padding data for this zone. If it returns NULL, refer to parent page / document object. For page zone, the padding is reset to 0 each time context changes.
    /// </summary>
    /// <param name="argCPageZone">A single zone</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>Returns the padding data for this zone. If it returns NULL, refer to parent page / document object</returns>
    [DllImport("idrs", EntryPoint = "CPageZone_GetPadding", CallingConvention = CallingConvention.Cdecl)]
    private static extern PaddingInfo CPageZone_GetPadding(IntPtr argCPageZone, ref idrs_exception pargException);

    /// <summary>
    /// Sets the padding data list
    /// </summary>
    /// <param name="argCPageZone">A single zone</param>
    /// <param name="stPaddingInfo">A padding object</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>void</returns>
    [DllImport("idrs", EntryPoint = "CPageZone_SetPadding", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageZone_SetPadding(IntPtr argCPageZone, ref PaddingInfo stPaddingInfo, ref idrs_exception pargException);

    /// <summary>
    /// Gets the base text direction of this zone
    /// </summary>
    /// <param name="argCPageZone">A single zone</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>Returns the base text direction of this zone</returns>
    [DllImport("idrs", EntryPoint = "CPageZone_GetTextDirection", CallingConvention = CallingConvention.Cdecl)]
    private static extern TextDirection CPageZone_GetTextDirection(IntPtr argCPageZone, ref idrs_exception pargException);

    /// <summary>
    /// Sets the text direction
    /// </summary>
    /// <param name="argCPageZone">A single zone</param>
    /// <param name="evTextDirection">The text direction</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>void</returns>
    [DllImport("idrs", EntryPoint = "CPageZone_SetTextDirection", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageZone_SetTextDirection(IntPtr argCPageZone, TextDirection evTextDirection, ref idrs_exception pargException);

    /// <summary>
    /// Gets the zone order, that is, the order in which the typical human is expected to read this zone with respect to all zones in the current block.
    /// Zone order starts at 0 (i.e., topmost, leftmost zone).
    /// </summary>
    /// <param name="argCPageZone">A single zone</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>Returns the zone order</returns>
    [DllImport("idrs", EntryPoint = "CPageZone_GetZoneOrder", CallingConvention = CallingConvention.Cdecl)]
    private static extern int CPageZone_GetZoneOrder(IntPtr argCPageZone, ref idrs_exception pargException);

    /// <summary>
    /// Sets the zone order
    /// </summary>
    /// <param name="argCPageZone">A single zone</param>
    /// <param name="iZoneOrder">The zone order</param>
    /// <param name="pargException">IDRS Exception</param>
    /// <returns>void</returns>
    [DllImport("idrs", EntryPoint = "CPageZone_SetZoneOrder", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CPageZone_SetZoneOrder(IntPtr argCPageZone, int iZoneOrder, ref idrs_exception pargException);

    /// <summary>
    /// Constructor for WGPageZone
    /// </summary>
    /// <param name="ptr">A pointer for WGPageZone</param>
    /// <param name="isFromCreate">A boolean variable stating whether the pointer m_classPointer is equal to IntPtr.Zero or not</param>
    internal WGPageZone(IntPtr ptr, bool isFromCreate = false)
    {
      SetDllImportResolver();
      this.m_classPointer = ptr;
      this.m_isClassPointerFromCreate = isFromCreate;
    }

    /// <summary>
    /// Create
    /// </summary>
    /// <returns>void</returns>
    internal IntPtr Create(ZoneType evZoneType)
    {
      idrs_exception exception = new idrs_exception();
      m_isClassPointerFromCreate = false;
      m_classPointer = CPageZone_Create(evZoneType, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      m_isClassPointerFromCreate = true;
      return m_classPointer;
    }

    /// <summary>
    /// Create with defined bounding polygon
    /// </summary>
    /// <param name="objBoundingPolygon">A polygon</param>
    /// <returns>void</returns>
    internal IntPtr Create(ZoneType evZoneType, CPolygon objBoundingPolygon)
    {
      idrs_exception exception = new idrs_exception();
      m_isClassPointerFromCreate = false;
      m_classPointer = CPageZone_Create2(evZoneType, objBoundingPolygon == null ? IntPtr.Zero : objBoundingPolygon.GetPointer(), ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      m_isClassPointerFromCreate = true;
      return m_classPointer;
    }

    /// <summary>
    /// Gets the zone type
    /// </summary>
    /// <returns>Returns the zone type</returns>
    internal ZoneType GetZoneType()
    {
      idrs_exception exception = new idrs_exception();
      ZoneType objret_val = CPageZone_GetZoneType(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      return objret_val;
    }

    /// <summary>
    /// Gets the bounding polygon
    /// </summary>
    /// <returns>Returns the bounding polygon</returns>
    internal CPolygon GetBoundingPolygon()
    {
      idrs_exception exception = new idrs_exception();
      IntPtr objret_val = CPageZone_GetBoundingPolygon(m_classPointer, ref exception);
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
      CPageZone_SetBoundingPolygon(m_classPointer, argBoundingPolygon == null ? IntPtr.Zero : argBoundingPolygon.GetPointer(), ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);
    }

    /// <summary>
    /// Gets the padding data for this zone. If it returns NULL, refer to parent page / document object. For page zone, the padding is reset to 0 each time context changes.
    /// </summary>
    /// <returns>Returns the padding data for this zone. If it returns NULL, refer to parent page / document object</returns>
    internal CPaddingInfo GetPadding()
    {
      idrs_exception exception = new idrs_exception();
      PaddingInfo objret_val = CPageZone_GetPadding(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      return new CPaddingInfo(objret_val);
    }

    /// <summary>
    /// Sets the padding data list
    /// </summary>
    /// <param name="stPaddingInfo">A padding info object</param>
    /// <returns>void</returns>
    internal void SetPadding(CPaddingInfo stPaddingInfo)
    {
      idrs_exception exception = new idrs_exception();
      PaddingInfo stPaddingInfo_handle = new PaddingInfo(stPaddingInfo);
      CPageZone_SetPadding(m_classPointer, ref stPaddingInfo_handle, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      stPaddingInfo.Update(stPaddingInfo_handle);
    }
    /// <summary>
    /// Gets the base text direction of this zone
    /// </summary>
    /// <returns>Returns the base text direction of this zone</returns>
    internal TextDirection GetTextDirection()
    {
      idrs_exception exception = new idrs_exception();
      TextDirection objret_val = CPageZone_GetTextDirection(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      return objret_val;
    }

    /// <summary>
    /// Sets the text direction
    /// </summary>
    /// <param name="evTextDirection">The text direction</param>
    /// <returns>void</returns>
    internal void SetTextDirection(TextDirection evTextDirection)
    {
      idrs_exception exception = new idrs_exception();
      CPageZone_SetTextDirection(m_classPointer, evTextDirection, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);
    }
    /// <summary>
    /// Gets the zone order, that is, the order in which the typical human is expected to read this zone with respect to all zones in the current block.
    /// Zone order starts at 0 (i.e., topmost, leftmost zone).
    /// </summary>
    /// <returns>Returns the zone order</returns>
    internal int GetZoneOrder()
    {
      idrs_exception exception = new idrs_exception();
      int objret_val = CPageZone_GetZoneOrder(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      return objret_val;
    }

    /// <summary>
    /// Sets the zone order
    /// </summary>
    /// <param name="iZoneOrder">The zone order</param>
    /// <returns>void</returns>
    internal void SetZoneOrder(int iZoneOrder)
    {
      idrs_exception exception = new idrs_exception();
      CPageZone_SetZoneOrder(m_classPointer, iZoneOrder, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);
    }

    /// <summary>
    /// Constructor for WGPageZone
    /// </summary>
    internal WGPageZone()
    {
      SetDllImportResolver();
    }

    /// <summary>
    /// Handles destruction of a CPageZone instance
    /// </summary>
    internal void Destroy()
    {
      bool destroyWrapperObj = (m_isClassPointerFromCreate && m_classPointer != IntPtr.Zero);
      if (!destroyWrapperObj)
        return;

      idrs_exception exception = new idrs_exception();
      CPageZone_Destroy(m_classPointer, ref exception);
      if (exception.ErrorCode != 0)
        throw new CIDRSException(exception);

      m_classPointer = IntPtr.Zero;
    }

    /// <summary>
    /// Destructor for WGPageZone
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
