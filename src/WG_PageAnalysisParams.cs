/*
 * Wraps a native page-analysis parameter object behind a handle: each getter and setter makes one
 * P/Invoke call into the "idrs" library, passes an error struct by reference, and turns any
 * nonzero error code into a CIDRSException. Ownership of the native object is tracked by
 * m_isClassPointerFromCreate, which is set only after Create succeeds and cleared by SetPointer,
 * so Destroy releases only objects this wrapper created. The two array getters cache one
 * CIDRSObjArray each, and Destroy disposes those caches before destroying the native object.
 * Create (or a pointer-taking constructor) must run before any getter or setter is called.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal partial class WGPageAnalysisParams : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Releases an array handle returned by a native getter; the array getters below call it
        /// when the cached wrapper already covers the same array, so the extra handle is not
        /// leaked.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CPageAnalysisParams_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageAnalysisParams_Destroy(IntPtr argCPageAnalysisParams, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern SkewDetection CPageAnalysisParams_GetSkewDetection(IntPtr argCPageAnalysisParams, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageAnalysisParams_SetSkewDetection(IntPtr argCPageAnalysisParams, SkewDetection evSkewDetection, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern DimensionAdjust CPageAnalysisParams_GetDimensionAdjust(IntPtr argCPageAnalysisParams, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageAnalysisParams_SetDimensionAdjust(IntPtr argCPageAnalysisParams, DimensionAdjust evDimensionAdjust, ref idrs_exception pargException);

        /// <summary>
        /// Native booleans cross the boundary as int; the Get/SetDetect methods convert 0 to false
        /// and any other value to true.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int CPageAnalysisParams_GetDetectOrientation(IntPtr argCPageAnalysisParams, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageAnalysisParams_SetDetectOrientation(IntPtr argCPageAnalysisParams, int bDetectOrientation, ref idrs_exception pargException);

        /// <summary>
        /// Returns a native array handle that GetOrientations either wraps in its cache or releases
        /// at once.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CPageAnalysisParams_GetOrientations(IntPtr argCPageAnalysisParams, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageAnalysisParams_SetOrientations(IntPtr argCPageAnalysisParams, IntPtr argxOrientations, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int CPageAnalysisParams_GetDetectLanguage(IntPtr argCPageAnalysisParams, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageAnalysisParams_SetDetectLanguage(IntPtr argCPageAnalysisParams, int bDetectLanguage, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CPageAnalysisParams_GetAllowedLanguages(IntPtr argCPageAnalysisParams, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageAnalysisParams_SetAllowedLanguages(IntPtr argCPageAnalysisParams, IntPtr xLanguages, ref idrs_exception pargException);

        /// <summary>
        /// Caches that let repeated calls to GetOrientations and GetAllowedLanguages return the
        /// same wrapper while the native array stays the same; Destroy disposes them.
        /// </summary>
        internal CIDRSObjArray<PageOrientation> m_objarrGetOrientations = null;
        internal CIDRSObjArray<Language> m_objarrGetAllowedLanguages = null;

        /// <summary>
        /// Wraps an existing native pointer; the wrapper owns it only when isFromCreate is true,
        /// which defaults to false.
        /// </summary>
        internal WGPageAnalysisParams(IntPtr ptr, bool isFromCreate = false)
        {
            WrapperGlue.SetDllImportResolver();

            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// Allocates a new native object and returns its pointer.
        /// </summary>
        internal IntPtr Create()
        {
            idrs_exception vException = new idrs_exception();
            // The flag is cleared before the native call and set only after it succeeds, so if
            // creation throws, Destroy will not try to release the failed pointer.
            m_isClassPointerFromCreate = false;
            m_classPointer = CPageAnalysisParams_Create(ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /// <summary>
        /// Every getter and setter follows the same pattern: a fresh error struct, one native call
        /// on m_classPointer, then a throw if ErrorCode is nonzero.
        /// </summary>
        internal SkewDetection GetSkewDetection()
        {
            idrs_exception vException = new idrs_exception();
            SkewDetection vRetVal = CPageAnalysisParams_GetSkewDetection(m_classPointer, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
            return vRetVal;
        }

        internal void SetSkewDetection(SkewDetection evSkewDetection)
        {
            idrs_exception vException = new idrs_exception();
            CPageAnalysisParams_SetSkewDetection(m_classPointer, evSkewDetection, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
        }

        internal DimensionAdjust GetDimensionAdjust()
        {
            idrs_exception vException = new idrs_exception();
            DimensionAdjust vRetVal = CPageAnalysisParams_GetDimensionAdjust(m_classPointer, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
            return vRetVal;
        }

        internal void SetDimensionAdjust(DimensionAdjust evDimensionAdjust)
        {
            idrs_exception vException = new idrs_exception();
            CPageAnalysisParams_SetDimensionAdjust(m_classPointer, evDimensionAdjust, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
        }

        /// <summary>
        /// Any nonzero native value maps to true, so a returned 2 reads as true just like 1.
        /// </summary>
        internal Boolean GetDetectOrientation()
        {
            idrs_exception vException = new idrs_exception();
            int vRetVal = CPageAnalysisParams_GetDetectOrientation(m_classPointer, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
            return (vRetVal == 0 ? false : true);
        }

        internal void SetDetectOrientation(Boolean bDetectOrientation)
        {
            idrs_exception vException = new idrs_exception();
            CPageAnalysisParams_SetDetectOrientation(m_classPointer, (bDetectOrientation ? 1 : 0), ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
        }

        /// <summary>
        /// Gets the orientations list, reusing the cached wrapper when the native call returns the
        /// same array.
        /// </summary>
        internal CIDRSObjArray<PageOrientation> GetOrientations()
        {
            idrs_exception vException = new idrs_exception();
            IntPtr vTempArrPtr = CPageAnalysisParams_GetOrientations(m_classPointer, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }

            // On the first call the returned handle is wrapped and cached.
            if (m_objarrGetOrientations == null)
            {
                m_objarrGetOrientations = new CIDRSObjArray<PageOrientation>(vTempArrPtr, true);
            }
            else if (m_objarrGetOrientations.IsArrayPtrDifferent(vTempArrPtr))
            {
                // A different array pointer replaces the cache with a new wrapper around the new
                // handle.
                CIDRSObjArray<PageOrientation> vTempObj = new CIDRSObjArray<PageOrientation>(vTempArrPtr, true);
                m_objarrGetOrientations = vTempObj;
            }
            else
            {
                // Same array as the cache: this extra handle is released, and the existing wrapper
                // is returned.
                ArrayInterface_Destroy(vTempArrPtr, ref vException);
                if (vException.ErrorCode != 0)
                {
                    throw new CIDRSException(vException);
                }
            }

            return m_objarrGetOrientations;
        }

        /// <summary>
        /// Hands the native side the array's own pointer; a null argument throws
        /// NullReferenceException at the GetPointer call, before any native call.
        /// </summary>
        internal void SetOrientations(CIDRSObjArray<PageOrientation> argxOrientations)
        {
            idrs_exception vException = new idrs_exception();
            CPageAnalysisParams_SetOrientations(m_classPointer, argxOrientations.GetPointer(), ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
        }

        internal Boolean GetDetectLanguage()
        {
            idrs_exception vException = new idrs_exception();
            int vRetVal = CPageAnalysisParams_GetDetectLanguage(m_classPointer, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
            return (vRetVal == 0 ? false : true);
        }

        /// <summary>
        /// true is sent as 1 and false as 0.
        /// </summary>
        internal void SetDetectLanguage(Boolean bDetectLanguage)
        {
            idrs_exception vException = new idrs_exception();
            CPageAnalysisParams_SetDetectLanguage(m_classPointer, (bDetectLanguage ? 1 : 0), ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
        }

        /// <summary>
        /// Same caching rules as GetOrientations: wrap on first call, replace when the pointer
        /// differs, otherwise release the duplicate handle.
        /// </summary>
        internal CIDRSObjArray<Language> GetAllowedLanguages()
        {
            idrs_exception vException = new idrs_exception();
            IntPtr vTempArrPtr = CPageAnalysisParams_GetAllowedLanguages(m_classPointer, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }

            if (m_objarrGetAllowedLanguages == null)
            {
                m_objarrGetAllowedLanguages = new CIDRSObjArray<Language>(vTempArrPtr, true);
            }
            else if (m_objarrGetAllowedLanguages.IsArrayPtrDifferent(vTempArrPtr))
            {
                CIDRSObjArray<Language> vTempObj = new CIDRSObjArray<Language>(vTempArrPtr, true);
                m_objarrGetAllowedLanguages = vTempObj;
            }
            else
            {
                ArrayInterface_Destroy(vTempArrPtr, ref vException);
                if (vException.ErrorCode != 0)
                {
                    throw new CIDRSException(vException);
                }
            }

            return m_objarrGetAllowedLanguages;
        }

        /// <summary>
        /// Passes the pointer of the given array; as with SetOrientations, the argument must not be
        /// null.
        /// </summary>
        internal void SetAllowedLanguages(CIDRSObjArray<Language> xLanguages)
        {
            idrs_exception vException = new idrs_exception();
            CPageAnalysisParams_SetAllowedLanguages(m_classPointer, xLanguages.GetPointer(), ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
        }
    }

    internal partial class WGPageAnalysisParams
    {
        /// <summary>
        /// Leaves the pointer and ownership flag at their defaults, so Destroy does nothing until
        /// Create or a pointer is supplied.
        /// </summary>
        internal WGPageAnalysisParams()
        {
            WrapperGlue.SetDllImportResolver();
        }

        /// <summary>
        /// Does nothing for borrowed pointers or an already zeroed one, which makes repeated calls
        /// harmless once a destroy has succeeded.
        /// </summary>
        internal void Destroy()
        {
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            {
                return;
            }

            // The cached array wrappers are disposed before the native parameter object they came
            // from is destroyed.
            if (m_objarrGetOrientations != null)
            {
                m_objarrGetOrientations.Dispose();
            }

            if (m_objarrGetAllowedLanguages != null)
            {
                m_objarrGetAllowedLanguages.Dispose();
            }

            idrs_exception vException = new idrs_exception();
            CPageAnalysisParams_Destroy(m_classPointer, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
            // The pointer is zeroed only after a successful native destroy; if that call throws,
            // the pointer stays set.
            m_classPointer = IntPtr.Zero;
        }

        /// <summary>
        /// Suppresses finalization after the native resources have been released.
        /// </summary>
        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
			return this.m_classPointer;
        }

        /// <summary>
        /// Adopting a foreign pointer clears ownership, so Destroy will not free it.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
			m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
