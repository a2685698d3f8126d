/*
 * Reads and writes the recognition type, threading mode and work depth of a native OCR parameters
 * object reached through a pointer. Each value goes through an "idrs" export whose idrs_exception
 * becomes a CIDRSException when its ErrorCode is nonzero. This wrapper has no create or destroy
 * export of its own, so it never releases the native object, and Dispose only suppresses
 * finalization.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGOcrParams : WrapperGlue, IDisposable
    {
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern RecognitionType COcrParams_GetType(IntPtr argCOcrParams,
                                                            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern ThreadingMode COcrParams_GetThreadingMode(IntPtr argCOcrParams,
                                                                ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void COcrParams_SetThreadingMode(IntPtr argCOcrParams,
                                                        ThreadingMode evThreadingMode,
                                                        ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern Workdepth COcrParams_GetWorkdepth(IntPtr argCOcrParams,
                                                        ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void COcrParams_SetWorkdepth(IntPtr argCOcrParams,
                                                    Workdepth evWorkdepth,
                                                    ref idrs_exception pargException);

        /// <summary>
        /// Wraps a pointer obtained elsewhere; the constructor only records the pointer and the
        /// flag.
        /// </summary>
        internal WGOcrParams(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// This GetType hides Object.GetType, so a call through a WGOcrParams-typed reference
        /// returns the native recognition type rather than the runtime Type.
        /// </summary>
        internal RecognitionType GetType()
        {
            idrs_exception oException = new idrs_exception();
            // The type is read from the native object on every call; nothing is cached.
            RecognitionType evGetType = COcrParams_GetType(m_classPointer,
                                                        ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            return evGetType;
        }

        internal ThreadingMode GetThreadingMode()
        {
            idrs_exception oException = new idrs_exception();
            ThreadingMode evGetThreadingMode = COcrParams_GetThreadingMode(m_classPointer,
                                                                            ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            return evGetThreadingMode;
        }

        internal void SetThreadingMode(ThreadingMode evThreadingMode)
        {
            idrs_exception oException = new idrs_exception();
            COcrParams_SetThreadingMode(m_classPointer,
                                            evThreadingMode,
                                            ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
        }

        internal Workdepth GetWorkdepth()
        {
            idrs_exception oException = new idrs_exception();
            Workdepth evGetWorkdepth = COcrParams_GetWorkdepth(m_classPointer,
                                                                ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            return evGetWorkdepth;
        }

        /// <summary>
        /// The new work depth goes straight to the native object, and GetWorkdepth reads it back
        /// from the native side each time it is called.
        /// </summary>
        internal void SetWorkdepth(Workdepth evWorkdepth)
        {
            idrs_exception oException = new idrs_exception();
            COcrParams_SetWorkdepth(m_classPointer,
                                    evWorkdepth,
                                    ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
        }

        /// <summary>
        /// Sets only the import resolver; a pointer arrives through SetPointer.
        /// </summary>
        internal WGOcrParams()
        {         
            SetDllImportResolver();
        }

        /// <summary>
        /// No native release happens here, unlike the wrappers that have a Destroy; disposing
        /// leaves both the pointer and the native object as they were.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// Rebinds the wrapper to another native object and marks it as borrowed; the new modifier
        /// hides the base SetPointer.
        /// </summary>
        internal new void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    };
}
