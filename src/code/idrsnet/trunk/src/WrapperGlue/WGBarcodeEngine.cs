/*
 * Wraps a native barcode-engine configuration object from the idrs library through P/Invoke,
 * exposing its enabled flag, workdepth range, timeout and four object arrays. Each accessor passes
 * the stored native pointer and a fresh error record to the matching export, and turns a nonzero
 * ErrorCode into a CIDRSException. The wrapper either adopts an existing pointer (constructor or
 * SetPointer) or builds one with Create, and Destroy releases only a pointer marked as owned, by
 * Create or by passing isFromCreate true to the constructor. The array getters keep one cached
 * wrapper per array kind and reuse it while the native side keeps returning the same handle.
 * Destroy disposes those cached wrappers before destroying the native config, and Dispose routes
 * to Destroy.
 */
using System;
using System.Runtime.InteropServices;

#pragma warning disable CA1401
#pragma warning disable CS0105

namespace IDRSNET
{
    /// <summary>
    /// Implements IDisposable so that a using block or an explicit Dispose call releases the owned
    /// native config, its engine helper and any cached array wrappers through Destroy.
    /// </summary>
    internal class WGBarcodeEngineConfig : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Helper built by Create from the caller's IBarcodeEngine. The native create receives the
        /// helper's pointer, not the engine object itself. The helper is torn down on a repeat
        /// Create and in Destroy, whether or not the config pointer is owned.
        /// </summary>
        private WGBarcodeEngineHelper m_objBarcodeEngineHelper = null;

        /// <summary>
        /// Releases a native array handle. The getters use it to drop a fresh handle when the
        /// cached wrapper already covers the same array.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        /// <summary>
        /// Per-getter caches. Each one holds the wrapper last returned by its Get method, so
        /// repeated calls can hand back the same object. Destroy disposes any that are set, but
        /// only when the config pointer is owned.
        /// </summary>
        internal CIDRSObjArray<CBarcodeValidationCriteria> m_objarrGetValidationCriteria = null;
        internal CIDRSObjArray<IBarcodeEnginePreprocess> m_objarrGetPreprocessOperations = null;
        internal CIDRSObjArray<IBarcodeEnginePostprocess> m_objarrGetPostprocessOperations = null;
        internal CIDRSObjArray<CBarcodeSpecificOptions> m_objarrGetSpecificOptions = null;
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeEngineConfig_Create(IntPtr pBarcodeEngine, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeEngineConfig_Destroy(IntPtr argCBarcodeEngineConfig, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeEngineConfig_GetBarcodeEngine(IntPtr argCBarcodeEngineConfig, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CBarcodeEngineConfig_GetEnabled(IntPtr argCBarcodeEngineConfig, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeEngineConfig_SetEnabled(IntPtr argCBarcodeEngineConfig, int bEnabled, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Workdepth CBarcodeEngineConfig_GetWorkdepthRangeMinimum(IntPtr argCBarcodeEngineConfig, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeEngineConfig_SetWorkdepthRangeMinimum(IntPtr argCBarcodeEngineConfig, Workdepth evWorkdepth, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Workdepth CBarcodeEngineConfig_GetWorkdepthRangeMaximum(IntPtr argCBarcodeEngineConfig, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeEngineConfig_SetWorkdepthRangeMaximum(IntPtr argCBarcodeEngineConfig, Workdepth evWorkdepth, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint CBarcodeEngineConfig_GetTimeout(IntPtr argCBarcodeEngineConfig, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeEngineConfig_SetTimeout(IntPtr argCBarcodeEngineConfig, uint uiTimeout, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeEngineConfig_GetValidationCriteria(IntPtr argCBarcodeEngineConfig, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeEngineConfig_SetValidationCriteria(IntPtr argCBarcodeEngineConfig, IntPtr xValidationCriterias, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeEngineConfig_GetPreprocessOperations(IntPtr argCBarcodeEngineConfig, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeEngineConfig_SetPreprocessOperations(IntPtr argCBarcodeEngineConfig, IntPtr xPreprocessOperations, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeEngineConfig_GetPostprocessOperations(IntPtr argCBarcodeEngineConfig, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeEngineConfig_SetPostprocessOperations(IntPtr argCBarcodeEngineConfig, IntPtr xPostprocessOperations, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeEngineConfig_GetSpecificOptions(IntPtr argCBarcodeEngineConfig, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeEngineConfig_SetSpecificOptions(IntPtr argCBarcodeEngineConfig, IntPtr xSpecificOptions, ref idrs_exception pargException);

        /// <summary>
        /// Adopts an existing native pointer. With isFromCreate left false, Destroy returns early
        /// and never passes this pointer to CBarcodeEngineConfig_Destroy. Pass true only when this
        /// wrapper should own and free the pointer.
        /// </summary>
        internal WGBarcodeEngineConfig(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }
        /// <summary>
        /// Builds a new native config bound to the given engine and makes this wrapper its owner. A
        /// helper left from an earlier Create is destroyed first, so at most one helper is held at
        /// a time.
        /// </summary>
        internal IntPtr Create(IBarcodeEngine pBarcodeEngine)
        {
            if (!(m_objBarcodeEngineHelper is null))
            {
                m_objBarcodeEngineHelper.Destroy();
                m_objBarcodeEngineHelper = null;
            }

            m_objBarcodeEngineHelper = new WGBarcodeEngineHelper(pBarcodeEngine);

            idrs_exception idrsCallRetVal = new idrs_exception();

            // Ownership is cleared before the native call. If the call reports an error and the
            // exception escapes, a later Destroy then returns early instead of freeing whatever
            // pointer came back. The flag becomes true only after the error check passes.
            m_isClassPointerFromCreate = false;
            m_classPointer = CBarcodeEngineConfig_Create(m_objBarcodeEngineHelper.GetPointer(), ref idrsCallRetVal);
            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /// <summary>
        /// Builds a new wrapper around the engine pointer that the native config reports, on every
        /// call. Unlike the array getters nothing is cached, so two calls yield two distinct
        /// wrapper objects.
        /// </summary>
        internal IBarcodeEngine GetBarcodeEngine()
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            IntPtr ptrRetVal = CBarcodeEngineConfig_GetBarcodeEngine(m_classPointer, ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }


            return new WGBarcodeEngineImplement(ptrRetVal, false);
        }

        internal bool GetEnabled()
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            int intRetVal = CBarcodeEngineConfig_GetEnabled(m_classPointer, ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            // Any nonzero native value counts as enabled, so 1 or 2 both give true; only 0 gives
            // false.
            return intRetVal == 0 ? false : true;
        }

        internal void SetEnabled(bool bEnabled)
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            // The flag is always marshalled as exactly 1 or 0.
            CBarcodeEngineConfig_SetEnabled(m_classPointer, bEnabled == false ? 0 : 1, ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            return;
        }

        /// <summary>
        /// Returns the native enum value unchanged; the maximum getter below works the same way.
        /// </summary>
        internal Workdepth GetWorkdepthRangeMinimum()
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            Workdepth intRetVal = CBarcodeEngineConfig_GetWorkdepthRangeMinimum(m_classPointer, ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            return intRetVal;
        }

        /// <summary>
        /// Neither workdepth setter compares the minimum with the maximum. Values go to the native
        /// config as given, and any error the native call reports surfaces as a CIDRSException.
        /// </summary>
        internal void SetWorkdepthRangeMinimum(Workdepth evWorkdepth)
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            CBarcodeEngineConfig_SetWorkdepthRangeMinimum(m_classPointer, evWorkdepth, ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            return;
        }

        internal Workdepth GetWorkdepthRangeMaximum()
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            Workdepth intRetVal = CBarcodeEngineConfig_GetWorkdepthRangeMaximum(m_classPointer, ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            return intRetVal;
        }

        internal void SetWorkdepthRangeMaximum(Workdepth evWorkdepth)
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            CBarcodeEngineConfig_SetWorkdepthRangeMaximum(m_classPointer, evWorkdepth, ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            return;
        }

        /// <summary>
        /// The timeout is read and written as a raw unsigned value, with no unit conversion in this
        /// wrapper.
        /// </summary>
        internal uint GetTimeout()
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            uint intRetVal = CBarcodeEngineConfig_GetTimeout(m_classPointer, ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            return intRetVal;
        }

        internal void SetTimeout(uint uiTimeout)
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            CBarcodeEngineConfig_SetTimeout(m_classPointer, uiTimeout, ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            return;
        }

        /// <summary>
        /// Each native call returns a handle to the criteria array. The first result creates the
        /// cached wrapper, and a handle that IsArrayPtrDifferent reports as different replaces it.
        /// Otherwise the fresh handle is released and the existing wrapper is returned, so callers
        /// keep getting the same object while the native array stays the same.
        /// </summary>
        internal CIDRSObjArray<CBarcodeValidationCriteria> GetValidationCriteria()
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            IntPtr ptrRetVal = CBarcodeEngineConfig_GetValidationCriteria(m_classPointer, ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            if (m_objarrGetValidationCriteria is null)
                m_objarrGetValidationCriteria = new CIDRSObjArray<CBarcodeValidationCriteria>(ptrRetVal, returnLocal: true);
            else if (m_objarrGetValidationCriteria.IsArrayPtrDifferent(ptrRetVal))
                m_objarrGetValidationCriteria = new CIDRSObjArray<CBarcodeValidationCriteria>(ptrRetVal, returnLocal: true);
            else
            {
                // duplicate handle returned
                ArrayInterface_Destroy(ptrRetVal, ref idrsCallRetVal);
                // The error record still holds the zero code left by the successful get, so this
                // check reflects only the destroy call.
                if (idrsCallRetVal.ErrorCode != 0)
                {
                    throw new CIDRSException(idrsCallRetVal);
                }
            }

            return m_objarrGetValidationCriteria;
        }

        /// <summary>
        /// Passes the array's native pointer. A null argument throws NullReferenceException at
        /// GetPointer before any native call. The cached getter wrapper is left as it is, and the
        /// next Get decides whether to keep it by comparing handles.
        /// </summary>
        internal void SetValidationCriteria(CIDRSObjArray<CBarcodeValidationCriteria> xValidationCriterias)
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            CBarcodeEngineConfig_SetValidationCriteria(m_classPointer, xValidationCriterias.GetPointer(), ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            return;
        }

        /// <summary>
        /// Uses the same caching scheme as GetValidationCriteria, with its own cache field for
        /// preprocess operations.
        /// </summary>
        internal CIDRSObjArray<IBarcodeEnginePreprocess> GetPreprocessOperations()
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            IntPtr ptrRetVal = CBarcodeEngineConfig_GetPreprocessOperations(m_classPointer, ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            if (m_objarrGetPreprocessOperations is null)
                m_objarrGetPreprocessOperations = new CIDRSObjArray<IBarcodeEnginePreprocess>(ptrRetVal, returnLocal: true);
            else if (m_objarrGetPreprocessOperations.IsArrayPtrDifferent(ptrRetVal))
                m_objarrGetPreprocessOperations = new CIDRSObjArray<IBarcodeEnginePreprocess>(ptrRetVal, returnLocal: true);
            else
            {
                // duplicate handle returned
                ArrayInterface_Destroy(ptrRetVal, ref idrsCallRetVal);
                if (idrsCallRetVal.ErrorCode != 0)
                {
                    throw new CIDRSException(idrsCallRetVal);
                }
            }

            return m_objarrGetPreprocessOperations;
        }

        /// <summary>
        /// Follows the same pattern as SetValidationCriteria. A null argument fails at GetPointer
        /// before the native call.
        /// </summary>
        internal void SetPreprocessOperations(CIDRSObjArray<IBarcodeEnginePreprocess> xPreprocessOperations)
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            CBarcodeEngineConfig_SetPreprocessOperations(m_classPointer, xPreprocessOperations.GetPointer(), ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            return;
        }

        /// <summary>
        /// Uses the same caching scheme as GetValidationCriteria, with its own cache field for
        /// postprocess operations.
        /// </summary>
        internal CIDRSObjArray<IBarcodeEnginePostprocess> GetPostprocessOperations()
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            IntPtr ptrRetVal = CBarcodeEngineConfig_GetPostprocessOperations(m_classPointer, ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            if (m_objarrGetPostprocessOperations is null)
                m_objarrGetPostprocessOperations = new CIDRSObjArray<IBarcodeEnginePostprocess>(ptrRetVal, returnLocal: true);
            else if (m_objarrGetPostprocessOperations.IsArrayPtrDifferent(ptrRetVal))
                m_objarrGetPostprocessOperations = new CIDRSObjArray<IBarcodeEnginePostprocess>(ptrRetVal, returnLocal: true);
            else
            {
                // duplicate handle returned
                ArrayInterface_Destroy(ptrRetVal, ref idrsCallRetVal);
                if (idrsCallRetVal.ErrorCode != 0)
                {
                    throw new CIDRSException(idrsCallRetVal);
                }
            }

            return m_objarrGetPostprocessOperations;
        }

        /// <summary>
        /// Follows the same pattern as SetValidationCriteria, for postprocess operations.
        /// </summary>
        internal void SetPostprocessOperations(CIDRSObjArray<IBarcodeEnginePostprocess> xPostprocessOperations)
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            CBarcodeEngineConfig_SetPostprocessOperations(m_classPointer, xPostprocessOperations.GetPointer(), ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            return;
        }

        /// <summary>
        /// Uses the same caching scheme as GetValidationCriteria, with its own cache field for
        /// specific options.
        /// </summary>
        internal CIDRSObjArray<CBarcodeSpecificOptions> GetSpecificOptions()
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            IntPtr ptrRetVal = CBarcodeEngineConfig_GetSpecificOptions(m_classPointer, ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            if (m_objarrGetSpecificOptions is null)
                m_objarrGetSpecificOptions = new CIDRSObjArray<CBarcodeSpecificOptions>(ptrRetVal, returnLocal: true);
            else if (m_objarrGetSpecificOptions.IsArrayPtrDifferent(ptrRetVal))
                m_objarrGetSpecificOptions = new CIDRSObjArray<CBarcodeSpecificOptions>(ptrRetVal, returnLocal: true);
            else
            {
                // duplicate handle returned
                ArrayInterface_Destroy(ptrRetVal, ref idrsCallRetVal);
                if (idrsCallRetVal.ErrorCode != 0)
                {
                    throw new CIDRSException(idrsCallRetVal);
                }
            }

            return m_objarrGetSpecificOptions;
        }

        /// <summary>
        /// Follows the same pattern as SetValidationCriteria, for specific options.
        /// </summary>
        internal void SetSpecificOptions(CIDRSObjArray<CBarcodeSpecificOptions> xSpecificOptions)
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            CBarcodeEngineConfig_SetSpecificOptions(m_classPointer, xSpecificOptions.GetPointer(), ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            return;
        }


        /// <summary>
        /// Leaves the native pointer unassigned here. Create or SetPointer must run before any
        /// accessor, because each accessor passes the stored pointer straight to native code.
        /// </summary>
        internal WGBarcodeEngineConfig()
        {
            SetDllImportResolver();
        }

        /// <summary>
        /// Tears down in this order: the helper first, then the cached array wrappers, then the
        /// native config itself.
        /// </summary>
        internal void Destroy()
        {
            // The helper is disposed even when this wrapper does not own the config pointer,
            // because only Create ever builds a helper.
            if (!(m_objBarcodeEngineHelper is null))
            {
                m_objBarcodeEngineHelper.Dispose();
                m_objBarcodeEngineHelper = null;
            }

            // Non-owned or already released pointers stop here. A second Destroy after a
            // successful one therefore does nothing, because the pointer is then zero. In this
            // early-return case the cached array wrappers are not disposed.
            if (!m_isClassPointerFromCreate || (m_classPointer == IntPtr.Zero))
            {
                return;
            }

            // Array wrappers obtained from the config are disposed before the config they came
            // from is destroyed.
            if (!(m_objarrGetValidationCriteria is null)) m_objarrGetValidationCriteria.Dispose();
            if (!(m_objarrGetPreprocessOperations is null)) m_objarrGetPreprocessOperations.Dispose();
            if (!(m_objarrGetPostprocessOperations is null)) m_objarrGetPostprocessOperations.Dispose();
            if (!(m_objarrGetSpecificOptions is null)) m_objarrGetSpecificOptions.Dispose();

            idrs_exception idrsCallRetVal = new idrs_exception();

            CBarcodeEngineConfig_Destroy(m_classPointer, ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            // Cleared only after the native destroy succeeds. If that call throws, the pointer
            // stays set and the ownership flag stays true, so a later Destroy attempts the release
            // again.
            m_classPointer = IntPtr.Zero;
        }
        /// <summary>
        /// Public entry point for using blocks. GC.SuppressFinalize tells the runtime not to
        /// finalize this object once Destroy has completed. If Destroy throws, that call is never
        /// reached.
        /// </summary>
        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the raw pointer without handing over ownership. It is zero after a successful
        /// Destroy.
        /// </summary>
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// Adopts ptr as non-owned, so Destroy will not free it. The cached array wrappers and the
        /// helper from the previous pointer remain in their fields.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }

#pragma warning restore

}
