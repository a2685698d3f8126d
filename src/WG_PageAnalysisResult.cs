/*
 * Wraps a native page-analysis result handle and exposes its detected orientation, skew, language
 * candidates and orientation confidence through P/Invoke calls into "idrs". Each call uses a
 * by-reference error struct, and a nonzero code becomes a CIDRSException. Ownership works as in
 * the parameter wrapper: only a pointer made by Create is freed by Destroy, which first disposes
 * the cached language array. ComputeSkewAngle is static and needs no native result object; it
 * copies a CSkewInfo into the native struct and writes the struct back to the caller after the
 * call.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal partial class WGPageAnalysisResult : WrapperGlue, IDisposable
    {
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CPageAnalysisResult_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageAnalysisResult_Destroy(IntPtr argCPageAnalysisResult, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern PageOrientation CPageAnalysisResult_GetPageOrientation(IntPtr argCPageAnalysisResult, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern SkewInfo CPageAnalysisResult_GetSkew(IntPtr argCPageAnalysisResult, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CPageAnalysisResult_GetLanguages(IntPtr argCPageAnalysisResult, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern uint CPageAnalysisResult_GetPageOrientationConfidence(IntPtr argCPageAnalysisResult, ref idrs_exception pargException);

        /// <summary>
        /// The skew struct is passed by reference, so the native side can change it as well as
        /// return the angle.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern Double CPageAnalysisResult_ComputeSkewAngle(ref SkewInfo stSkewInfo, ref idrs_exception pargException);

        /// <summary>
        /// Cache for GetLanguages; it is reused while the native array pointer stays the same and
        /// is disposed in Destroy.
        /// </summary>
        internal CIDRSObjArray<IDRSNET.CLanguageCandidate> m_objarrGetLanguages = null;

        internal WGPageAnalysisResult(IntPtr ptr, bool isFromCreate = false)
        {
            WrapperGlue.SetDllImportResolver();

            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// The ownership flag becomes true only after the native create returns without error.
        /// </summary>
        internal IntPtr Create()
        {
            idrs_exception vException = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CPageAnalysisResult_Create(ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal PageOrientation GetPageOrientation()
        {
            idrs_exception vException = new idrs_exception();
            PageOrientation vRetVal = CPageAnalysisResult_GetPageOrientation(m_classPointer, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
            return vRetVal;
        }

        /// <summary>
        /// The native struct comes back by value and is wrapped in a new CSkewInfo on each call, so
        /// callers get separate objects.
        /// </summary>
        internal IDRSNET.CSkewInfo GetSkew()
        {
            idrs_exception vException = new idrs_exception();
            SkewInfo vRetVal = CPageAnalysisResult_GetSkew(m_classPointer, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
            return new CSkewInfo(vRetVal);
        }

        /// <summary>
        /// Wraps the first returned array, replaces the cache when the pointer changes, and
        /// otherwise releases the duplicate handle and returns the cached wrapper.
        /// </summary>
        internal CIDRSObjArray<IDRSNET.CLanguageCandidate> GetLanguages()
        {
            idrs_exception vException = new idrs_exception();
            IntPtr vTempArrPtr = CPageAnalysisResult_GetLanguages(m_classPointer, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }

            if (m_objarrGetLanguages == null)
            {
                m_objarrGetLanguages = new CIDRSObjArray<IDRSNET.CLanguageCandidate>(vTempArrPtr, true);
            }
            else if (m_objarrGetLanguages.IsArrayPtrDifferent(vTempArrPtr))
            {
                CIDRSObjArray<IDRSNET.CLanguageCandidate> vTempObj = new CIDRSObjArray<IDRSNET.CLanguageCandidate>(vTempArrPtr, true);
                m_objarrGetLanguages = vTempObj;
            }
            else
            {
                ArrayInterface_Destroy(vTempArrPtr, ref vException);
                if (vException.ErrorCode != 0)
                {
                    throw new CIDRSException(vException);
                }
            }

            return m_objarrGetLanguages;
        }

        internal uint GetPageOrientationConfidence()
        {
            idrs_exception vException = new idrs_exception();
            uint vRetVal = CPageAnalysisResult_GetPageOrientationConfidence(m_classPointer, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
            return vRetVal;
        }

        /// <summary>
        /// Static, so it sets the import resolver itself because no constructor has run.
        /// </summary>
        internal static Double ComputeSkewAngle(IDRSNET.CSkewInfo stSkewInfo)
        {
            WrapperGlue.SetDllImportResolver();
            idrs_exception vException = new idrs_exception();
            // Copies the managed object into the interop struct passed to the native call.
            SkewInfo vRetVal_Param1 = new SkewInfo(stSkewInfo);
            Double vRetVal = CPageAnalysisResult_ComputeSkewAngle(ref vRetVal_Param1, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
            // Writes any changes the native call made to the struct back into the caller's
            // CSkewInfo; this runs only when no error was reported.
            stSkewInfo.Update(vRetVal_Param1);
            return vRetVal;
        }
    }

    internal partial class WGPageAnalysisResult
    {
        internal WGPageAnalysisResult()
        {
            WrapperGlue.SetDllImportResolver();
        }

        /// <summary>
        /// Skips borrowed or already zeroed pointers, disposes the cached language array, then
        /// destroys the native object and zeroes the pointer only on success.
        /// </summary>
        internal void Destroy()
        {
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            {
                return;
            }

            if (m_objarrGetLanguages != null)
            {
                m_objarrGetLanguages.Dispose();
            }

            idrs_exception vException = new idrs_exception();
            CPageAnalysisResult_Destroy(m_classPointer, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
            m_classPointer = IntPtr.Zero;
        }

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
        /// The adopted pointer is treated as borrowed, so Destroy will leave it alone.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
			m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
