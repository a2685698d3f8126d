/*
 * Static managed front for the native image plugin registry, where each method makes one native
 * call and turns a nonzero ErrorCode in its by-reference idrs_exception into a CIDRSException.
 * RegisterPlugin wraps a managed plugin in a WGBaseImagePluginHelper, records it in a static list
 * and passes the helper's pointer to the native side. GetAt and GetDefaultPlugin go the other way,
 * wrapping a returned native pointer in a new WGBaseImagePluginImplement. RemoveAt and RemoveAll
 * act only on the native registry, and only Unload destroys the helpers and empties the list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace IDRSNET {

  internal class WGImagePluginManager : WrapperGlue {
    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern void CImagePluginManager_RegisterPlugin(IntPtr argImagePlugin, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern uint CImagePluginManager_GetPluginCount(ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern IntPtr CImagePluginManager_GetAt(uint uiIndex, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern void CImagePluginManager_RemoveAt(uint uiIndex, ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern void CImagePluginManager_RemoveAll(ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern IntPtr CImagePluginManager_GetDefaultPlugin(ref idrs_exception pargException);

    [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
    static extern void CImagePluginManager_Unload(ref idrs_exception pargException);

    /// <summary>
    /// Holds a reference to every helper whose pointer was handed to the native registry, so those
    /// helpers stay reachable until Unload destroys them; native removals do not shrink this list.
    /// </summary>
    static List<WGBaseImagePluginHelper> m_objImagePluginHelper_static = new List<WGBaseImagePluginHelper>();

    internal static void RegisterPlugin(IBaseImagePlugin argImagePlugin) {
      WrapperGlue.SetDllImportResolver();
      idrs_exception l_objException = new idrs_exception();

      WGBaseImagePluginHelper helper = new WGBaseImagePluginHelper(argImagePlugin);
      // The helper is added before the native call, so it stays in the list, and is later
      // destroyed by Unload, even when registration throws.
      WGImagePluginManager.m_objImagePluginHelper_static.Add(helper);

      CImagePluginManager_RegisterPlugin(helper.GetPointer(), ref l_objException);
      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);
    }

    internal static uint GetPluginCount() {
      WrapperGlue.SetDllImportResolver();
      idrs_exception l_objException = new idrs_exception();

      uint l_uiResult = CImagePluginManager_GetPluginCount(ref l_objException);
      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      return l_uiResult;
    }

    internal static IBaseImagePlugin GetAt(uint uiIndex) {
      WrapperGlue.SetDllImportResolver();
      idrs_exception l_objException = new idrs_exception();

      IntPtr l_uiResult = CImagePluginManager_GetAt(uiIndex, ref l_objException);
      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      // Each call builds a new wrapper around the returned pointer, so two calls with the same
      // index give two distinct managed objects.
      return new WGBaseImagePluginImplement(l_uiResult);
    }

    internal static void RemoveAt(uint uiIndex) {
      WrapperGlue.SetDllImportResolver();
      idrs_exception l_objException = new idrs_exception();

      // The index goes through unchanged; only a nonzero ErrorCode reported by the native call
      // becomes an exception here.
      CImagePluginManager_RemoveAt(uiIndex, ref l_objException);
      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);
    }

    internal static void RemoveAll() {
      WrapperGlue.SetDllImportResolver();
      idrs_exception l_objException = new idrs_exception();

      CImagePluginManager_RemoveAll(ref l_objException);
      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);
    }

    internal static IBaseImagePlugin GetDefaultPlugin() {
      WrapperGlue.SetDllImportResolver();
      idrs_exception l_objException = new idrs_exception();

      IntPtr l_uiResult = CImagePluginManager_GetDefaultPlugin(ref l_objException);
      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      return new WGBaseImagePluginImplement(l_uiResult);
    }

    internal static void Unload() {
      WrapperGlue.SetDllImportResolver();
      idrs_exception l_objException = new idrs_exception();

      // Native unload runs first; if it reports an error, the exception leaves every helper and
      // the list untouched.
      CImagePluginManager_Unload(ref l_objException);
      if ( l_objException.ErrorCode != 0 )
        throw new CIDRSException(l_objException);

      foreach ( WGBaseImagePluginHelper helper in m_objImagePluginHelper_static ) {
        helper.Destroy();
      }
      // Dropping the references after the loop means a later RegisterPlugin starts from an empty
      // list.
      m_objImagePluginHelper_static.Clear();
    }
  }
}
