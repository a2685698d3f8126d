/*
 * Wraps a native text-recognition object from the "idrs" library through P/Invoke. Each wrapper
 * method passes the held native pointer and a fresh idrs_exception to the native call, then throws
 * CIDRSException when the returned ErrorCode is nonzero. The m_isClassPointerFromCreate flag
 * decides ownership: Destroy frees the native object only when the pointer came from a successful
 * Create, not when it was supplied through a constructor or SetPointer. A progress-callback helper
 * is kept in a field between SetProgressCallback and Destroy.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    /// <summary>
    /// The m_classPointer and m_isClassPointerFromCreate fields and SetDllImportResolver are not
    /// declared here, so they come from WrapperGlue.
    /// </summary>
    internal class WGTextRecognition : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Every native entry point uses cdecl and reports failure through the ref idrs_exception
        /// rather than through its return value.
        /// </summary>
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CTextRecognition_Create(IntPtr argIdrs, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CTextRecognition_Create2(IntPtr argIdrs, IntPtr argOcrParams, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CTextRecognition_Destroy(IntPtr argCTextRecognition, ref idrs_exception pargException);
        /// <summary>
        /// The code treats a result of 1 as meaning the returned handle refers to no object.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CTextRecognition_GetOcrParams(IntPtr argCTextRecognition, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CTextRecognition_SetOcrParams(IntPtr argCTextRecognition, IntPtr argOcrParams, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CTextRecognition_GetProgressCallback(IntPtr argCTextRecognition, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CTextRecognition_SetProgressCallback(IntPtr argCTextRecognition, IntPtr argpProgressCallback, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CTextRecognition_RecognizeText(IntPtr argCTextRecognition, IntPtr argImage, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CTextRecognition_RecognizeText2(IntPtr argCTextRecognition, IntPtr argPage, ref idrs_exception pargException);
        /// <summary>
        /// Wraps an existing native pointer, which is not owned by default, so Destroy will not
        /// free it unless isFromCreate is true.
        /// </summary>
        internal WGTextRecognition(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create(CIDRS argIdrs)
            {
            idrs_exception argException = new idrs_exception();
            // The flag is cleared before the native call because m_classPointer is assigned even
            // when the call fails. After a throw, Destroy will skip whatever pointer was stored.
            m_isClassPointerFromCreate = false;
            // A null CIDRS is passed to the native side as IntPtr.Zero instead of being rejected
            // here.
            m_classPointer = CTextRecognition_Create(argIdrs==null?IntPtr.Zero:argIdrs.GetPointer(), ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            // Ownership is claimed only after the error check passes.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        internal IntPtr Create(CIDRS argIdrs, COcrParams argOcrParams)
            {
            idrs_exception argException = new idrs_exception();
            m_isClassPointerFromCreate = false;
            // Same sequence as the single-argument Create. A null COcrParams is also sent as
            // IntPtr.Zero.
            m_classPointer = CTextRecognition_Create2(argIdrs==null?IntPtr.Zero:argIdrs.GetPointer(), argOcrParams==null?IntPtr.Zero:argOcrParams.GetPointer(), ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        internal COcrParams GetOcrParams()
        {
            idrs_exception argException = new idrs_exception();
            IntPtr returnValueWG = CTextRecognition_GetOcrParams(m_classPointer, ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            // The wrapper is built with its ownership flag set before the null check. If
            // IsNullObject returns 1, that wrapper is disposed and the caller gets null instead of
            // an empty object.
            var returnValue = new COcrParams(returnValueWG,true);
            if (IsNullObject(returnValueWG) == 1)
            {
                returnValue.Dispose();
                return null; 
            }
            return returnValue;
        }
        internal void SetOcrParams(COcrParams argOcrParams)
        {
            idrs_exception argException = new idrs_exception();
            CTextRecognition_SetOcrParams(m_classPointer, argOcrParams==null?IntPtr.Zero:argOcrParams.GetPointer(), ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
        }
        /// <summary>
        /// Holds the helper passed to native code, so it stays reachable from this wrapper until it
        /// is replaced or Destroy runs.
        /// </summary>
        private WGProgressPageProcessingHelper m_objProgressCallbackHelper;
        internal IProgressPageProcessing GetProgressCallback()
        {
            idrs_exception argException = new idrs_exception();
            IntPtr returnValueWG = CTextRecognition_GetProgressCallback(m_classPointer, ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            // Each call builds a new wrapper with the ownership flag false around the native
            // pointer, not the object given to SetProgressCallback. A zero pointer maps to null.
            return returnValueWG == IntPtr.Zero ? null : new WGProgressPageProcessingImplement(returnValueWG, false);
        }
        internal void SetProgressCallback(IProgressPageProcessing argpProgressCallback)
        {
            // The previous helper is destroyed before a new one replaces it. A null argument still
            // creates a helper wrapping null.
            if (m_objProgressCallbackHelper != null)
            {
                m_objProgressCallbackHelper.Destroy();
                m_objProgressCallbackHelper = null;
            }
            m_objProgressCallbackHelper = new WGProgressPageProcessingHelper(argpProgressCallback);
            idrs_exception argException = new idrs_exception();
            CTextRecognition_SetProgressCallback(m_classPointer, m_objProgressCallbackHelper.GetPointer(), ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
        }
        /// <summary>
        /// A null image is sent as IntPtr.Zero. The result goes through the same owned-wrapper and
        /// IsNullObject check as GetOcrParams.
        /// </summary>
        internal CPageContent RecognizeText(CImage argImage)
        {
            idrs_exception argException = new idrs_exception();
            IntPtr returnValueWG = CTextRecognition_RecognizeText(m_classPointer, argImage == null ? IntPtr.Zero : argImage.GetPointer(), ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            var returnValue = new CPageContent(returnValueWG,true);
            if (IsNullObject(returnValueWG) == 1)
            {
                returnValue.Dispose();
                return null; 
            }
            return returnValue;
        }
        /// <summary>
        /// This overload writes its results into the given page and returns nothing.
        /// </summary>
        internal void RecognizeText(CPage argPage)
        {
            idrs_exception argException = new idrs_exception();
            CTextRecognition_RecognizeText2(m_classPointer, argPage == null ? IntPtr.Zero : argPage.GetPointer(), ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
        }
        /// <summary>
        /// Leaves m_classPointer and the ownership flag at whatever WrapperGlue initialises.
        /// </summary>
        internal WGTextRecognition()
        {
            SetDllImportResolver();
        }
        internal void Destroy()
        {
            // The callback helper is disposed first, even when the native object itself is not
            // owned.
            if (m_objProgressCallbackHelper != null)
            {
                m_objProgressCallbackHelper.Dispose();
                m_objProgressCallbackHelper = null;
            }
            // Skipping non-owned or zero pointers makes a second Destroy call a no-op, because a
            // successful destroy zeroes the pointer.
            if (m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
            {
                return;
            }
            idrs_exception argException = new idrs_exception();
            CTextRecognition_Destroy(m_classPointer, ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            // Reached only when the native destroy reported no error. On error the exception
            // leaves the pointer in place.
            m_classPointer = IntPtr.Zero;
        }
        public void Dispose()
        {
            Destroy();
            // Destroy has already released the native resources, so finalization is suppressed.
            GC.SuppressFinalize(this);
        }
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }
        /// <summary>
        /// A pointer set here is never freed by Destroy, since ownership is cleared.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
} // namespace IDRSNET
