using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace IDRSNET
{
    /// <summary>
    /// For managing Barcode Engines.
    /// </summary>
    internal class WGBarcodeEngineManager : WrapperGlue
    {
        /// <summary>
        /// Helper static object to use the callback of user implentation.
        /// </summary>
        private static WGBarcodeEngineHelper m_objBarcodeEngineHelper_static;

        /// <summary>
        /// Earlier helper objects kept alive since their engines may still be registered.
        /// </summary>
        private static readonly List<WGBarcodeEngineHelper> m_lstBarcodeEngineHelpers_static = new List<WGBarcodeEngineHelper>();

        /// <summary>
        /// Registers a unique barcode engine associated with a unique barcode engine identifier.
        /// </summary>
        /// <param name="argBarcodeEngine"></param>
        /// <returns></returns>
        [DllImport("idrs", EntryPoint = "CBarcodeEngineManager_RegisterBarcodeEngine", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_ERROR CBarcodeEngineManager_RegisterBarcodeEngine(IntPtr argBarcodeEngine,
    ref idrs_exception   pargException
        );

        /// <summary>
        /// Removes a unique barcode engine identifier of the associated barcode engine from the registry.
        /// </summary>
        /// <param name="evBarcodeUID"></param>
        /// <returns></returns>
        [DllImport("idrs", EntryPoint = "CBarcodeEngineManager_UnregisterBarcodeEngine", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_ERROR CBarcodeEngineManager_UnregisterBarcodeEngine(BarcodeEngineIdentifier evBarcodeUID,
    ref idrs_exception   pargException
        );

        /// <summary>
        /// Returns the total number of barcode engines registered in to the system.
        /// </summary>
        /// <returns></returns>
        [DllImport("idrs", EntryPoint = "CBarcodeEngineManager_GetBarcodeEngineCount", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint CBarcodeEngineManager_GetBarcodeEngineCount(
    ref idrs_exception   pargException
        );

        /// <summary>
        /// Returns the specified barcode engine pointer from the registry at the supplied index.
        /// </summary>
        /// <param name="uiIndex"></param>
        /// <returns></returns>
        [DllImport("idrs", EntryPoint = "CBarcodeEngineManager_GetAt", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeEngineManager_GetAt(uint uiIndex,
    ref idrs_exception   pargException
        );

        /// <summary>
        /// Check whether a unique barcode engine associated with a unique barcode engine identifier has been registered in to the system.
        /// </summary>
        /// <param name="evBarcodeUID"></param>
        /// <returns></returns>
        [DllImport("idrs", EntryPoint = "CBarcodeEngineManager_IsBarcodeEngineRegistered", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CBarcodeEngineManager_IsBarcodeEngineRegistered(BarcodeEngineIdentifier evBarcodeUID,
    ref idrs_exception   pargException
        );

        /// <summary>
        /// Returns the pointer to the specific barcode engine associated with a unique barcode engine image processor identifier.
        /// </summary>
        /// <param name="evBarcodeUID"></param>
        /// <returns></returns>
        [DllImport("idrs", EntryPoint = "CBarcodeEngineManager_GetEngineByUniqueIdentifier", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeEngineManager_GetEngineByUniqueIdentifier(BarcodeEngineIdentifier evBarcodeUID,
    ref idrs_exception   pargException
        );

        /// <summary>
        /// Registers a unique barcode engine associated with a unique barcode engine identifier.
        /// </summary>
        /// <param name="argBarcodeEngine"></param>
        /// <returns></returns>
        internal static IDRS_ERROR RegisterBarcodeEngine(IBarcodeEngine argBarcodeEngine)
        {
            // Every static entry calls this before its first native call, because static calls run
            // no constructor that could do it.
            SetDllImportResolver();

            // The previous helper moves into the list before it is replaced, so it stays reachable
            // after the static field changes. Its engine may still be registered and using it.
            // Nothing shown ever removes from this list, so each helper lives for the rest of the
            // process.
            if (m_objBarcodeEngineHelper_static != null)
            {
                m_lstBarcodeEngineHelpers_static.Add(m_objBarcodeEngineHelper_static);
                m_objBarcodeEngineHelper_static = null;
            }

            // The static field keeps the new helper reachable for as long as its pointer is held
            // by the native registry. It is assigned before the native call, so it stays
            // referenced even if registration throws.
            m_objBarcodeEngineHelper_static = new WGBarcodeEngineHelper(argBarcodeEngine);

            idrs_exception exp = new idrs_exception();

            // Failures arrive in two ways. Errors reported through exp become exceptions. Any
            // other status comes back in retval unchanged, so callers must still check it.
            IDRS_ERROR retval = CBarcodeEngineManager_RegisterBarcodeEngine(m_objBarcodeEngineHelper_static.GetPointer(), 
                    ref exp
                );

            if (exp.ErrorCode != 0)
            {
                throw new CIDRSException(exp);
            }

            return retval;
        }

        /// <summary>
        /// Removes a unique barcode engine identifier of the associated barcode engine from the registry.
        /// </summary>
        /// <param name="evBarcodeUID"></param>
        /// <returns></returns>
        internal static IDRS_ERROR UnregisterBarcodeEngine(BarcodeEngineIdentifier evBarcodeUID)
        {
            SetDllImportResolver();

            idrs_exception exp = new idrs_exception();
            // Helpers kept by RegisterBarcodeEngine are not released here. They stay referenced
            // after their engine is unregistered.
            IDRS_ERROR retval = CBarcodeEngineManager_UnregisterBarcodeEngine(evBarcodeUID, 
                    ref exp
                );

            if (exp.ErrorCode != 0)
            {
                throw new CIDRSException(exp);
            }

            return retval;
        }

        /// <summary>
        /// Returns the total number of barcode engines registered in to the system.
        /// </summary>
        /// <returns></returns>
        internal static uint GetBarcodeEngineCount()
        {
            SetDllImportResolver();

            idrs_exception exp = new idrs_exception();
            uint retval = CBarcodeEngineManager_GetBarcodeEngineCount(
                    ref exp
                );

            if (exp.ErrorCode != 0)
            {
                throw new CIDRSException(exp);
            }

            return retval;
        }

        /// <summary>
        /// Returns the specified barcode engine pointer from the registry at the supplied index.
        /// </summary>
        /// <param name="uiIndex"></param>
        /// <returns></returns>
        internal static IBarcodeEngine GetAt(uint uiIndex)
        {
            SetDllImportResolver();

            idrs_exception exp = new idrs_exception();
            // uiIndex is not checked here against GetBarcodeEngineCount.
            IntPtr retval = CBarcodeEngineManager_GetAt(uiIndex, 
                    ref exp
                );

            if (exp.ErrorCode != 0)
            {
                throw new CIDRSException(exp);
            }

            // Each call builds a new wrapper around the returned pointer, so two calls for the
            // same index give distinct objects. A zero pointer is wrapped as well.
            return new WGBarcodeEngineImplement(retval);
        }

        /// <summary>
        /// Check whether a unique barcode engine associated with a unique barcode engine identifier has been registered in to the system.
        /// </summary>
        /// <param name="evBarcodeUID"></param>
        /// <returns></returns>
        internal static bool IsBarcodeEngineRegistered(BarcodeEngineIdentifier evBarcodeUID)
        {
            SetDllImportResolver();

            idrs_exception exp = new idrs_exception();
            int retval = CBarcodeEngineManager_IsBarcodeEngineRegistered(evBarcodeUID, 
                    ref exp
                );

            if (exp.ErrorCode != 0)
            {
                throw new CIDRSException(exp);
            }

            // The native side returns a C-style flag: zero means false and any other value means
            // true.
            return (retval == 0 ? false : true);
        }

        /// <summary>
        /// Returns the pointer to the specific barcode engine associated with a unique barcode engine image processor identifier.
        /// </summary>
        /// <param name="evBarcodeUID"></param>
        /// <returns></returns>
        internal static IBarcodeEngine GetEngineByUniqueIdentifier(BarcodeEngineIdentifier evBarcodeUID)
        {
            SetDllImportResolver();

            idrs_exception exp = new idrs_exception();
            IntPtr retval = CBarcodeEngineManager_GetEngineByUniqueIdentifier(evBarcodeUID, 
                    ref exp
                );

            if (exp.ErrorCode != 0)
            {
                throw new CIDRSException(exp);
            }

            // As in GetAt, a new wrapper is built on every call, and the pointer is not checked
            // for zero.
            return new WGBarcodeEngineImplement(retval);
        }
    }
}
