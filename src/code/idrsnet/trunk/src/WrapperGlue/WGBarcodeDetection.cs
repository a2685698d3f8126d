/*
 * Wraps a native barcode detection object from the "idrs" library through P/Invoke, holding its
 * handle in m_classPointer and recording in m_isClassPointerFromCreate whether this wrapper owns
 * it. Every native call gets the handle plus an idrs_exception passed by ref, and a non-zero
 * ErrorCode afterwards is turned into a CIDRSException. Create or the pointer constructor must run
 * before the other methods, which all use the stored handle. The progress callback helper and the
 * last detected barcode array are kept in fields, and Destroy releases them before the native
 * object.
 */
using System;
using System.Runtime.InteropServices;

#pragma warning disable CA1401
#pragma warning disable CS0105

namespace IDRSNET
{
    using IDRSWORKDEPTH = System.Int32;

    internal class WGBarcodeDetection : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Holds the helper whose pointer was handed to native code, keeping it reachable while
        /// this wrapper holds it. SetProgressCallback replaces it and Destroy disposes it.
        /// </summary>
        private WGProgressPageProcessingHelper m_objProgressCallbackHelper = null;

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        /// <summary>
        /// Last array returned by DetectBarcodes(CImage). It is reused when native code hands back
        /// the same handle, and disposed in Destroy only when the handle is owned.
        /// </summary>
        internal CIDRSObjArray<CBarcode> m_objarrDetectBarcodes = null;
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeDetection_Create(IntPtr argIdrs, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeDetection_Create2(IntPtr argIdrs, IntPtr argBarcodeParams, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeDetection_Destroy(IntPtr argCBarcodeDetection, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeDetection_GetBarcodeParams(IntPtr argCBarcodeDetection, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeDetection_SetBarcodeParams(IntPtr argCBarcodeDetection, IntPtr argBarcodeParams, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeDetection_GetProgressCallback(IntPtr argCBarcodeDetection, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeDetection_SetProgressCallback(IntPtr argCBarcodeDetection, IntPtr argpProgressCallback, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeDetection_DetectBarcodes(IntPtr argCBarcodeDetection, IntPtr argImage, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeDetection_DetectBarcodes2(IntPtr argCBarcodeDetection, IntPtr argPage, ref idrs_exception pargException);

        /// <summary>
        /// Wraps an existing handle. isFromCreate decides whether Destroy will free the native
        /// object; the default of false leaves freeing to someone else.
        /// </summary>
        internal WGBarcodeDetection(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }
        internal IntPtr Create(CIDRS argIdrs)
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            // Cleared before the call so that, if the call fails and throws, a later Destroy does
            // not free a pointer this wrapper never owned. m_classPointer is still overwritten on
            // failure.
            m_isClassPointerFromCreate = false;
            m_classPointer = CBarcodeDetection_Create(argIdrs is null ? IntPtr.Zero : argIdrs.GetPointer(), ref idrsCallRetVal);
            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            // Ownership is recorded only after the native call reported success.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /// <summary>
        /// Same flow as the single-argument Create; a null argBarcodeParams is sent as IntPtr.Zero.
        /// </summary>
        internal IntPtr Create(CIDRS argIdrs, CBarcodeParams argBarcodeParams)
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            m_isClassPointerFromCreate = false;
            m_classPointer = CBarcodeDetection_Create2(argIdrs is null ? IntPtr.Zero : argIdrs.GetPointer(), argBarcodeParams is null ? IntPtr.Zero : argBarcodeParams.GetPointer(), ref idrsCallRetVal);
            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }


        internal CBarcodeParams GetBarcodeParams()
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            IntPtr ptrRetVal = CBarcodeDetection_GetBarcodeParams(m_classPointer, ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            // The wrapper is built before the null check so that it can be disposed through the
            // normal path if native code returned a null object.
            CBarcodeParams returnObjDirty = new CBarcodeParams(ptrRetVal, true);
            // A result of 1 marks an empty native object; the caller then gets null instead of a
            // wrapper around it.
            if (IsNullObject(ptrRetVal) == 1)
            {
                returnObjDirty.Dispose();
                return null;
            }

            return returnObjDirty;
        }

        internal void SetBarcodeParams(CBarcodeParams argBarcodeParams)
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            CBarcodeDetection_SetBarcodeParams(m_classPointer, argBarcodeParams is null ? IntPtr.Zero : argBarcodeParams.GetPointer(), ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            return;
        }

        internal IProgressPageProcessing GetProgressCallback()
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            IntPtr ptrRetVal = CBarcodeDetection_GetProgressCallback(m_classPointer, ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            // A zero pointer means no callback is set and yields null; otherwise a new wrapper is
            // made on each call, with false as its second argument.
            return ptrRetVal == IntPtr.Zero ? null : new WGProgressPageProcessingImplement(ptrRetVal, false);
        }

        internal void SetProgressCallback(IProgressPageProcessing argpProgressCallback)
        {
            // The previous helper is destroyed first, then a new helper is always made, even for a
            // null argument, and its pointer is passed to native code. If the native call fails,
            // the new helper stays stored and is released later by Destroy.
            if (!(m_objProgressCallbackHelper is null))
            {
                m_objProgressCallbackHelper.Destroy();
                m_objProgressCallbackHelper = null;
            }

            m_objProgressCallbackHelper = new WGProgressPageProcessingHelper(argpProgressCallback);

            idrs_exception idrsCallRetVal = new idrs_exception();

            CBarcodeDetection_SetProgressCallback(m_classPointer, m_objProgressCallbackHelper.GetPointer(), ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            return;
        }

        internal CIDRSObjArray<CBarcode> DetectBarcodes(CImage argImage)
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            IntPtr ptrRetVal = CBarcodeDetection_DetectBarcodes(m_classPointer, argImage is null ? IntPtr.Zero : argImage.GetPointer(), ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            // First call: wrap the returned handle. If native code returns a new handle, a new
            // wrapper replaces the cached one. If it returns the handle already cached, for
            // example A then A, the extra reference is released with ArrayInterface_Destroy and
            // the same wrapper object is returned. idrsCallRetVal can be reused here because its
            // ErrorCode was checked to be 0.
            if (m_objarrDetectBarcodes is null)
                m_objarrDetectBarcodes = new CIDRSObjArray<CBarcode>(ptrRetVal, returnLocal: true);
            else if (m_objarrDetectBarcodes.IsArrayPtrDifferent(ptrRetVal))
                m_objarrDetectBarcodes = new CIDRSObjArray<CBarcode>(ptrRetVal, returnLocal: true);
            else
            {
                // duplicate handle returned
                ArrayInterface_Destroy(ptrRetVal, ref idrsCallRetVal);
                if (idrsCallRetVal.ErrorCode != 0)
                {
                    throw new CIDRSException(idrsCallRetVal);
                }
            }

            return m_objarrDetectBarcodes;
        }

        /// <summary>
        /// Works on a whole page and returns nothing; no results come back through this wrapper.
        /// </summary>
        internal void DetectBarcodes(CPage argPage)
        {
            idrs_exception idrsCallRetVal = new idrs_exception();

            CBarcodeDetection_DetectBarcodes2(m_classPointer, argPage is null ? IntPtr.Zero : argPage.GetPointer(), ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            return;
        }

        /// <summary>
        /// Sets no handle; Create or SetPointer must supply one before the native calls are used.
        /// </summary>
        internal WGBarcodeDetection()
        {
            SetDllImportResolver();
        }

        /// <summary>
        /// The callback helper is disposed even when the handle is not owned. The cached array is
        /// disposed before the native object that produced it. The handle is zeroed only after a
        /// successful destroy, so a repeat call returns early, while a failed destroy throws and
        /// leaves the handle for another try.
        /// </summary>
        internal void Destroy()
        {
            if (!(m_objProgressCallbackHelper is null))
            {
                m_objProgressCallbackHelper.Dispose();
                m_objProgressCallbackHelper = null;
            }

            if (!m_isClassPointerFromCreate || (m_classPointer == IntPtr.Zero))
            {
                return;
            }

            if (!(m_objarrDetectBarcodes is null)) m_objarrDetectBarcodes.Dispose();

            idrs_exception idrsCallRetVal = new idrs_exception();

            CBarcodeDetection_Destroy(m_classPointer, ref idrsCallRetVal);

            if (idrsCallRetVal.ErrorCode != 0)
            {
                throw new CIDRSException(idrsCallRetVal);
            }

            m_classPointer = IntPtr.Zero;
        }
        /// <summary>
        /// If Destroy throws, SuppressFinalize is not reached.
        /// </summary>
        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// An adopted pointer is marked as not owned, so Destroy will not free it.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }

#pragma warning restore

}
