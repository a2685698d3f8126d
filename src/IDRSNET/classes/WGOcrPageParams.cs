/*
 * Wraps a native page-parameters object held as a pointer, and passes its two flags, its table
 * detection mode and its attached OCR context to "idrs" exports. Each call passes a fresh
 * idrs_exception by reference and throws CIDRSException when its ErrorCode is nonzero. Ownership
 * follows a flag: both Create overloads claim it only after a successful native call, the pointer
 * constructor claims it only when isFromCreate is true, and SetPointer always gives it up. Destroy
 * and Dispose release the native object only when it is owned and the pointer is nonzero, and then
 * zero the pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGOcrPageParams : WrapperGlue, IDisposable
    {
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr COcrPageParams_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr COcrPageParams_Create2(IntPtr argContext,
                                                    ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void COcrPageParams_Destroy(IntPtr argCOcrPageParams,
                                                    ref idrs_exception pargException);

        /// <summary>
        /// GetContext uses this to test a returned context pointer; a result of 1 turns into a null
        /// return.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int COcrPageParams_GetComputeBackgroundImage(IntPtr argCOcrPageParams, 
                                                    ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void COcrPageParams_SetComputeBackgroundImage(IntPtr argCOcrPageParams,
                                                                    int bComputeBackgroundImage,
                                                                    ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int COcrPageParams_GetDetectEmptyFormFields(IntPtr argCOcrPageParams, 
                                                                    ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void COcrPageParams_SetDetectEmptyFormFields(IntPtr argCOcrPageParams, 
                                                                    int bDetectEmptyFormFields, 
                                                                    ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr COcrPageParams_GetContext(IntPtr argCOcrPageParams,
                                                        ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void COcrPageParams_SetContext(IntPtr argCOcrPageParams,
                                                        IntPtr argContext,
                                                        ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern TableDetectionMode COcrPageParams_GetTableDetectionMode(IntPtr argCOcrPageParams,
                                                        ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void COcrPageParams_SetTableDetectionMode(IntPtr argCOcrPageParams,
                                                                TableDetectionMode evTableDetection,
                                                                ref idrs_exception pargException);

        /// <summary>
        /// Wraps an existing pointer, treated as borrowed unless isFromCreate is true.
        /// </summary>
        internal WGOcrPageParams(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// Creates the native object from no arguments and returns its pointer, which this instance
        /// owns once the call has succeeded.
        /// </summary>
        internal IntPtr Create()
        {
            idrs_exception oException = new idrs_exception();
            // Ownership is cleared first, so a failed creation, which throws below, leaves nothing
            // for Destroy to release.
            m_isClassPointerFromCreate = false;
            m_classPointer = COcrPageParams_Create(ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal IntPtr Create(COcrContext argContext)
        {
            idrs_exception oException = new idrs_exception();
            m_isClassPointerFromCreate = false;
            // A null context is passed as IntPtr.Zero instead of throwing here.
            m_classPointer = COcrPageParams_Create2(argContext != null ? argContext.GetPointer() : IntPtr.Zero,
                                        ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal bool GetComputeBackgroundImage()
        {
            idrs_exception oException = new idrs_exception();
            int bRet = COcrPageParams_GetComputeBackgroundImage(m_classPointer, 
                                                        ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            // The native int flag maps to true for any nonzero value, so 0 gives false and 1 gives
            // true.
            return (bRet != 0);
        }

        internal void SetComputeBackgroundImage(bool bComputeBackgroundImage)
        {
            idrs_exception oException = new idrs_exception();
            // Booleans cross the native boundary as ints, with true sent as 1 and false as 0.
            COcrPageParams_SetComputeBackgroundImage(m_classPointer,
                                                        bComputeBackgroundImage ? 1 : 0,
                                                        ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
        }

        internal bool GetDetectEmptyFormFields()
        {
            idrs_exception oException = new idrs_exception();
            int bRet = COcrPageParams_GetDetectEmptyFormFields(m_classPointer, 
                                                        ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            return (bRet != 0);
        }

        internal void SetDetectEmptyFormFields(bool bDetectEmptyFormFields)
        {
            idrs_exception oException = new idrs_exception();
            COcrPageParams_SetDetectEmptyFormFields(m_classPointer,
                                                        bDetectEmptyFormFields ? 1 : 0,
                                                        ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
        }

        /// <summary>
        /// Builds the result from the pointer the native getter returns on each call; nothing is
        /// cached here, unlike the array getters in the other wrappers.
        /// </summary>
        internal COcrContext GetContext()
        {
            idrs_exception oException = new idrs_exception();
            IntPtr ptrGetContext = COcrPageParams_GetContext(m_classPointer,
                                                            ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            // The context wrapper is built with true as its second argument before the null check,
            // so it exists even when the native getter returned a null object.
            COcrContext objGetContext = new COcrContext(ptrGetContext, true);
            // When IsNullObject reports 1, the new wrapper is disposed at once and null is
            // returned, so callers check for null instead of receiving a wrapper around nothing.
            if(IsNullObject(ptrGetContext) == 1)
            {
                objGetContext.Dispose();
                return null;
            }
            // Every call creates a new COcrContext, so two calls give distinct managed objects
            // even when they wrap the same native context.
            return objGetContext;
        }

        internal void SetContext(COcrContext argContext)
        {
            idrs_exception oException = new idrs_exception();
            // A null argument is sent as IntPtr.Zero; otherwise the context's current pointer is
            // passed through.
            COcrPageParams_SetContext(m_classPointer,
                                        argContext != null ? argContext.GetPointer() : IntPtr.Zero,
                                        ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
        }

        internal TableDetectionMode GetTableDetectionMode()
        {
            idrs_exception oException = new idrs_exception();
            // The mode is returned as the native side produced it, and only after the error check
            // has passed.
            TableDetectionMode evGetTableDetectionMode = COcrPageParams_GetTableDetectionMode(m_classPointer,
                                                                                            ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            return evGetTableDetectionMode;
        }

        internal void SetTableDetectionMode(TableDetectionMode evTableDetection)
        {
            idrs_exception oException = new idrs_exception();
            COcrPageParams_SetTableDetectionMode(m_classPointer,
                                                        evTableDetection,
                                                        ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
        }

        /// <summary>
        /// Sets only the import resolver; the native pointer comes later from Create or SetPointer.
        /// </summary>
        internal WGOcrPageParams()
        {         
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            // Borrowed or already released pointers are skipped, so a second Destroy after a
            // successful one does nothing.
            if(!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            {
                return;
            }
            idrs_exception oException = new idrs_exception();
            COcrPageParams_Destroy(m_classPointer, 
                                    ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            // Reached only after the native destroy succeeded; on an error the pointer stays set
            // and still owned.
            m_classPointer = IntPtr.Zero;
        }

        /// <summary>
        /// GC.SuppressFinalize runs only when Destroy returns without throwing.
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
        /// Rebinds the wrapper to another native object as borrowed, so Destroy will not release
        /// it; the new modifier hides the base SetPointer.
        /// </summary>
        internal new void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    };
}
