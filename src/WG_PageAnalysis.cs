/*
 * Wraps a native page-analysis object from the "idrs" library. Each method calls a Cdecl export
 * with the stored class pointer and an idrs_exception passed by ref, then throws CIDRSException if
 * ErrorCode is nonzero. The class pointer and m_isClassPointerFromCreate are the shared state.
 * Create marks the pointer as owned only after the native call succeeds, while SetPointer and the
 * pointer-taking constructor can store a borrowed one, and Destroy frees the native object only
 * when it is owned. Params and results returned from native code are wrapped, then disposed and
 * replaced by null when the native side reports a null object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal partial class WGPageAnalysis : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Holds the helper whose pointer was handed to native code, keeping it referenced until it
        /// is replaced or Destroy releases it.
        /// </summary>
        private WGProgressPageProcessingHelper m_objProgressCallbackHelper;

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CPageAnalysis_Create(IntPtr argIdrs, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CPageAnalysis_Create2(IntPtr argIdrs, IntPtr argPageAnalysisParams, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageAnalysis_Destroy(IntPtr argCPageAnalysis, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CPageAnalysis_GetPageAnalysisParams(IntPtr argCPageAnalysis, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageAnalysis_SetPageAnalysisParams(IntPtr argCPageAnalysis, IntPtr argPageAnalysisParams, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CPageAnalysis_GetProgressCallback(IntPtr argCPageAnalysis, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void CPageAnalysis_SetProgressCallback(IntPtr argCPageAnalysis, IntPtr argpProgressCallback, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CPageAnalysis_AnalyzePage(IntPtr argCPageAnalysis, IntPtr argImage, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CPageAnalysis_AnalyzePage2(IntPtr argCPageAnalysis, IntPtr argPage, int bUpdatePage, ref idrs_exception pargException);

        internal WGPageAnalysis(IntPtr ptr, bool isFromCreate = false)
        {
            // Runs before the pointer is stored, ahead of any native call made through this
            // instance.
            WrapperGlue.SetDllImportResolver();

            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create(CIDRS argIdrs)
        {
            idrs_exception vException = new idrs_exception();
            // Clearing the flag first means that, if the native call reports an error and this
            // method throws, Destroy will not try to free the pointer returned by the failed call.
            m_isClassPointerFromCreate = false;
            // A null argIdrs is passed as IntPtr.Zero, and the native side decides how to handle
            // it.
            m_classPointer = CPageAnalysis_Create(((argIdrs == null) ? IntPtr.Zero : argIdrs.GetPointer()), ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
            // The pointer is marked as owned only once the call has succeeded, so Destroy will
            // release it.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal IntPtr Create(CIDRS argIdrs, CPageAnalysisParams argPageAnalysisParams)
        {
            idrs_exception vException = new idrs_exception();
            m_isClassPointerFromCreate = false;
            // Null arguments become IntPtr.Zero, as in the single-argument Create.
            m_classPointer = CPageAnalysis_Create2(((argIdrs == null) ? IntPtr.Zero : argIdrs.GetPointer()), ((argPageAnalysisParams == null) ? IntPtr.Zero : argPageAnalysisParams.GetPointer()), ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal CPageAnalysisParams GetPageAnalysisParams()
        {
            idrs_exception vException = new idrs_exception();
            IntPtr vObjPtr = CPageAnalysis_GetPageAnalysisParams(m_classPointer, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }

            // The pointer is wrapped first and checked afterwards. When IsNullObject returns 1,
            // the wrapper is disposed and null is returned, so callers must handle null.
            CPageAnalysisParams arg = new CPageAnalysisParams(vObjPtr, true);
            if (IsNullObject(vObjPtr) == 1)
            {
                arg.Dispose();
                arg = null;
            }
            return arg;
        }

        internal void SetPageAnalysisParams(CPageAnalysisParams argPageAnalysisParams)
        {
            idrs_exception vException = new idrs_exception();
            CPageAnalysis_SetPageAnalysisParams(m_classPointer, ((argPageAnalysisParams == null) ? IntPtr.Zero : argPageAnalysisParams.GetPointer()), ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
        }

        internal IProgressPageProcessing GetProgressCallback()
        {
            idrs_exception vException = new idrs_exception();
            IntPtr vObjPtr = CPageAnalysis_GetProgressCallback(m_classPointer, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }

            // Unlike the other getters, a zero pointer rather than IsNullObject decides null here,
            // and the wrapper is built with false.
            return vObjPtr == IntPtr.Zero ? null : new WGProgressPageProcessingImplement(vObjPtr, false);
        }

        internal void SetProgressCallback(IProgressPageProcessing argpProgressCallback)
        {
            // Setting a new callback destroys the previous helper first, so at most one helper is
            // held at a time.
            if (m_objProgressCallbackHelper != null)
            {
                m_objProgressCallbackHelper.Destroy();
                m_objProgressCallbackHelper = null;
            }

            // A new helper is created even for a null argpProgressCallback, and its pointer is
            // what native code receives.
            m_objProgressCallbackHelper = new WGProgressPageProcessingHelper(argpProgressCallback);
            idrs_exception vException = new idrs_exception();
            // If this call throws, the new helper stays in the field and is released later by
            // Destroy.
            CPageAnalysis_SetProgressCallback(m_classPointer, m_objProgressCallbackHelper.GetPointer(), ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
        }

        internal CPageAnalysisResult AnalyzePage(CImage argImage)
        {
            idrs_exception vException = new idrs_exception();
            IntPtr vObjPtr = CPageAnalysis_AnalyzePage(m_classPointer, ((argImage == null) ? IntPtr.Zero : argImage.GetPointer()), ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }

            // Same wrap-then-check pattern as GetPageAnalysisParams: a native null object yields a
            // null result.
            CPageAnalysisResult arg = new CPageAnalysisResult(vObjPtr, true);
            if (IsNullObject(vObjPtr) == 1)
            {
                arg.Dispose();
                arg = null;
            }
            return arg;
        }

        internal CPageAnalysisResult AnalyzePage(CPage argPage, bool bUpdatePage)
        {
            idrs_exception vException = new idrs_exception();
            // bUpdatePage crosses the boundary as an int, 1 for true and 0 for false.
            IntPtr vObjPtr = CPageAnalysis_AnalyzePage2(m_classPointer, ((argPage == null) ? IntPtr.Zero : argPage.GetPointer()), (bUpdatePage ? 1 : 0), ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }

            CPageAnalysisResult arg = new CPageAnalysisResult(vObjPtr, true);
            if (IsNullObject(vObjPtr) == 1)
            {
                arg.Dispose();
                arg = null;
            }
            return arg;
        }
    }

    internal partial class WGPageAnalysis
    {
        internal WGPageAnalysis()
        {
            // Only registers the resolver. The pointer must be supplied later through Create or
            // SetPointer before any native call.
            WrapperGlue.SetDllImportResolver();
        }

        internal void Destroy()
        {
            // The callback helper is disposed even when the native object is borrowed and will not
            // be freed.
            if (m_objProgressCallbackHelper != null)
            {
                m_objProgressCallbackHelper.Dispose();
                m_objProgressCallbackHelper = null;
            }

            // Borrowed or zero pointers are left alone. For example, after SetPointer(p), Destroy
            // releases only the helper and returns without calling CPageAnalysis_Destroy.
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            {
                return;
            }
            idrs_exception vException = new idrs_exception();
            CPageAnalysis_Destroy(m_classPointer, ref vException);
            if (vException.ErrorCode != 0)
            {
                throw new CIDRSException(vException);
            }
            // Zeroing the pointer after a successful destroy makes a second Destroy or Dispose
            // return early. If the native call reports an error, the throw happens first and the
            // pointer is kept.
            m_classPointer = IntPtr.Zero;
        }

        public void Dispose()
        {
            Destroy();
            // Destroy runs first, so if it throws, SuppressFinalize is not reached.
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
			return this.m_classPointer;
        }

        /// <summary>
        /// The new pointer is treated as borrowed, and the previous pointer is overwritten without
        /// being destroyed.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
			m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
