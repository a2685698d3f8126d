using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    /// <summary>
    /// Inner Wrapper, should not be instantiated by user, should not be documented.
    /// </summary>
    internal class WGBlankImageDetection : WrapperGlue, IDisposable
    {

        // IDRS_API CBlankImageDetection* CBlankImageDetection_Create(CIDRS* argIDRS)
        [DllImport("idrs",
            #region Windows parameter
#if !(SELECT_PLATFORM_FOR_NET6_x86) && !(SELECT_PLATFORM_FOR_NET6_x64)
        #if SELECT_PLATFORM_FOR_WINDOWS
        CharSet = CharSet.Ansi, // for x86 and x64, performance is better with Ansi on Windows, and no problem encoding-wise
        #else
        CharSet = CharSet.Unicode, // for x86 and x64, performance is better with Unicode on Mac/Linux, and there is a problem encoding-wise with Ansi
        #endif
#endif
            #endregion
            EntryPoint = "CBlankImageDetection_Create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBlankImageDetection_Create(IntPtr argIDRS, ref idrs_exception pargException);

        // IDRS_API void CBlankImageDetection_Destroy(CBlankImageDetection* argCBlankImageDetection)
        [DllImport("idrs",
            #region Windows parameter
#if !(SELECT_PLATFORM_FOR_NET6_x86) && !(SELECT_PLATFORM_FOR_NET6_x64)
        #if SELECT_PLATFORM_FOR_WINDOWS
        CharSet = CharSet.Ansi, // for x86 and x64, performance is better with Ansi on Windows, and no problem encoding-wise
        #else
        CharSet = CharSet.Unicode, // for x86 and x64, performance is better with Unicode on Mac/Linux, and there is a problem encoding-wise with Ansi
        #endif
#endif
            #endregion
            EntryPoint = "CBlankImageDetection_Destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBlankImageDetection_Destroy(IntPtr argCBlankImageDetection, ref idrs_exception pargException);

        // IDRS_DLL_API int IsNullObject(void* argCObjPtr) - implemented in idrs for convenience
        [DllImport("idrs",
            #region Windows parameter
#if !(SELECT_PLATFORM_FOR_NET6_x86) && !(SELECT_PLATFORM_FOR_NET6_x64)
        #if SELECT_PLATFORM_FOR_WINDOWS
        CharSet = CharSet.Ansi, // for x86 and x64, performance is better with Ansi on Windows, and no problem encoding-wise
        #else
        CharSet = CharSet.Unicode, // for x86 and x64, performance is better with Unicode on Mac/Linux, and there is a problem encoding-wise with Ansi
        #endif
#endif
            #endregion
            EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);


        // IDRS_API void CBlankImageDetection_SetDetectionMode(CBlankImageDetection* argCBlankImageDetection, BlankImageDetectionMode evBlankImageDetectionMode)
        [DllImport("idrs",
            #region Windows parameter
#if !(SELECT_PLATFORM_FOR_NET6_x86) && !(SELECT_PLATFORM_FOR_NET6_x64)
        #if SELECT_PLATFORM_FOR_WINDOWS
        CharSet = CharSet.Ansi, // for x86 and x64, performance is better with Ansi on Windows, and no problem encoding-wise
        #else
        CharSet = CharSet.Unicode, // for x86 and x64, performance is better with Unicode on Mac/Linux, and there is a problem encoding-wise with Ansi
        #endif
#endif
            #endregion
            EntryPoint = "CBlankImageDetection_SetDetectionMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBlankImageDetection_SetDetectionMode(IntPtr argCBlankImageDetection, BlankImageDetectionMode evBlankImageDetectionMode, ref idrs_exception pargException);

        // IDRS_API BlankImageDetectionMode CBlankImageDetection_GetDetectionMode(CBlankImageDetection* argCBlankImageDetection)
        [DllImport("idrs",
            #region Windows parameter
#if !(SELECT_PLATFORM_FOR_NET6_x86) && !(SELECT_PLATFORM_FOR_NET6_x64)
        #if SELECT_PLATFORM_FOR_WINDOWS
        CharSet = CharSet.Ansi, // for x86 and x64, performance is better with Ansi on Windows, and no problem encoding-wise
        #else
        CharSet = CharSet.Unicode, // for x86 and x64, performance is better with Unicode on Mac/Linux, and there is a problem encoding-wise with Ansi
        #endif
#endif
            #endregion
            EntryPoint = "CBlankImageDetection_GetDetectionMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern BlankImageDetectionMode CBlankImageDetection_GetDetectionMode(IntPtr argCBlankImageDetection, ref idrs_exception pargException);

        // IDRS_API void CBlankImageDetection_SetDetectionSensitivity(CBlankImageDetection* argCBlankImageDetection, BlankImageDetectionSensitivity evBlankImageDetectionSensitivity)
        [DllImport("idrs",
            #region Windows parameter
#if !(SELECT_PLATFORM_FOR_NET6_x86) && !(SELECT_PLATFORM_FOR_NET6_x64)
        #if SELECT_PLATFORM_FOR_WINDOWS
        CharSet = CharSet.Ansi, // for x86 and x64, performance is better with Ansi on Windows, and no problem encoding-wise
        #else
        CharSet = CharSet.Unicode, // for x86 and x64, performance is better with Unicode on Mac/Linux, and there is a problem encoding-wise with Ansi
        #endif
#endif
            #endregion
            EntryPoint = "CBlankImageDetection_SetDetectionSensitivity", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBlankImageDetection_SetDetectionSensitivity(IntPtr argCBlankImageDetection, BlankImageDetectionSensitivity evBlankImageDetectionSensitivity, ref idrs_exception pargException);

        // IDRS_API BlankImageDetectionSensitivity CBlankImageDetection_GetDetectionSensitivity(CBlankImageDetection* argCBlankImageDetection)
        [DllImport("idrs",
            #region Windows parameter
#if !(SELECT_PLATFORM_FOR_NET6_x86) && !(SELECT_PLATFORM_FOR_NET6_x64)
        #if SELECT_PLATFORM_FOR_WINDOWS
        CharSet = CharSet.Ansi, // for x86 and x64, performance is better with Ansi on Windows, and no problem encoding-wise
        #else
        CharSet = CharSet.Unicode, // for x86 and x64, performance is better with Unicode on Mac/Linux, and there is a problem encoding-wise with Ansi
        #endif
#endif
            #endregion
            EntryPoint = "CBlankImageDetection_GetDetectionSensitivity", CallingConvention = CallingConvention.Cdecl)]
        private static extern BlankImageDetectionSensitivity CBlankImageDetection_GetDetectionSensitivity(IntPtr argCBlankImageDetection, ref idrs_exception pargException);

        // IDRS_API bool CBlankImageDetection_IsBlank(CBlankImageDetection* argCBlankImageDetection, CImage* argImage)
        [DllImport("idrs",
            #region Windows parameter
#if !(SELECT_PLATFORM_FOR_NET6_x86) && !(SELECT_PLATFORM_FOR_NET6_x64)
        #if SELECT_PLATFORM_FOR_WINDOWS
        CharSet = CharSet.Ansi, // for x86 and x64, performance is better with Ansi on Windows, and no problem encoding-wise
        #else
        CharSet = CharSet.Unicode, // for x86 and x64, performance is better with Unicode on Mac/Linux, and there is a problem encoding-wise with Ansi
        #endif
#endif
            #endregion
            EntryPoint = "CBlankImageDetection_IsBlank", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CBlankImageDetection_IsBlank(IntPtr argCBlankImageDetection, IntPtr argImage, ref idrs_exception pargException);


        internal WGBlankImageDetection(IntPtr ptr, bool isFromCreate = false)
        {
            // don't work directly with CIDRS* pointer, this->m_classPointer should contain CBlankImageDetection* pointer (if converted will cause indirect corruption at dispose)
            SetDllImportResolver(); // sets import resolver for the ClientAssembly
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        #region Functions

        internal IntPtr Create(CIDRS? argIDRS)
        {
            idrs_exception exception = new idrs_exception();

            m_isClassPointerFromCreate = false;
            m_classPointer = CBlankImageDetection_Create(argIDRS == null ? IntPtr.Zero : (argIDRS as CIDRS)!.GetPointer(),  ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }


        internal void SetDetectionMode(BlankImageDetectionMode evBlankImageDetectionMode)
        {
            idrs_exception exception = new idrs_exception();

            CBlankImageDetection_SetDetectionMode(m_classPointer, evBlankImageDetectionMode,  ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }


        internal BlankImageDetectionMode GetDetectionMode()
        {
            idrs_exception exception = new idrs_exception();

            var returnValue = CBlankImageDetection_GetDetectionMode(m_classPointer,  ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            return returnValue;
        }


        internal void SetDetectionSensitivity(BlankImageDetectionSensitivity evBlankImageDetectionSensitivity)
        {
            idrs_exception exception = new idrs_exception();

            CBlankImageDetection_SetDetectionSensitivity(m_classPointer, evBlankImageDetectionSensitivity,  ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }


        internal BlankImageDetectionSensitivity GetDetectionSensitivity()
        {
            idrs_exception exception = new idrs_exception();

            var returnValue = CBlankImageDetection_GetDetectionSensitivity(m_classPointer,  ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            return returnValue;
        }


        internal bool IsBlank(CImage? argImage)
        {
            idrs_exception exception = new idrs_exception();

            var returnValue = CBlankImageDetection_IsBlank(m_classPointer, argImage == null ? IntPtr.Zero : (argImage as CImage)!.GetPointer(),  ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            return returnValue == 0 ? false : true;
        }


        #endregion

        /// <summary>
        /// Plain constructor, for internal use only.
        /// </summary> 
        internal WGBlankImageDetection()
        {
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            // if class pointer is default created from CIDRS_Init() via deserializer => prevent further usage of Destroy (will Access Violation)
            // added check for IntPtr.Zero, to be sure object is not destroyed twice (ex. CIDRS_Dispose() and explicit Destroy from used)
	    if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            {
                return;
            }

            idrs_exception exception = new idrs_exception();

            CBlankImageDetection_Destroy(m_classPointer,  ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            m_classPointer = IntPtr.Zero;
        }

        
        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer() => m_classPointer;

        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
