using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    /// <summary>
    /// Inner Wrapper, should not be instantiated by user, should not be documented.
    /// </summary>
    internal class WGDarkBordersRemoval : WrapperGlue, IDisposable
    {

        // IDRS_API CDarkBordersRemoval* CDarkBordersRemoval_Create(CIDRS* argIDRS)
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
            EntryPoint = "CDarkBordersRemoval_Create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CDarkBordersRemoval_Create(IntPtr argIDRS, ref idrs_exception pargException);

        // IDRS_API void CDarkBordersRemoval_Destroy(CDarkBordersRemoval* argCDarkBordersRemoval)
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
            EntryPoint = "CDarkBordersRemoval_Destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDarkBordersRemoval_Destroy(IntPtr argCDarkBordersRemoval, ref idrs_exception pargException);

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


        // IDRS_API void CDarkBordersRemoval_RemoveDarkBorders(CDarkBordersRemoval* argCDarkBordersRemoval, CImage* argImage, int bCropImage, unsigned char ubDarkBorder, unsigned char ubDarkInside, unsigned char ubDelta)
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
            EntryPoint = "CDarkBordersRemoval_RemoveDarkBorders", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDarkBordersRemoval_RemoveDarkBorders(IntPtr argCDarkBordersRemoval, IntPtr argImage, int bCropImage, byte ubDarkBorder, byte ubDarkInside, byte ubDelta, ref idrs_exception pargException);

        // IDRS_API void CDarkBordersRemoval_SetMaxBorderWidth(CDarkBordersRemoval* argCDarkBordersRemoval, unsigned int uiMaxBorderWidth)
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
            EntryPoint = "CDarkBordersRemoval_SetMaxBorderWidth", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDarkBordersRemoval_SetMaxBorderWidth(IntPtr argCDarkBordersRemoval, UInt32 uiMaxBorderWidth, ref idrs_exception pargException);

        // IDRS_API unsigned int CDarkBordersRemoval_GetMaxBorderWidth(CDarkBordersRemoval* argCDarkBordersRemoval)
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
            EntryPoint = "CDarkBordersRemoval_GetMaxBorderWidth", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 CDarkBordersRemoval_GetMaxBorderWidth(IntPtr argCDarkBordersRemoval, ref idrs_exception pargException);

        // IDRS_API void CDarkBordersRemoval_SetMaxBorderHeight(CDarkBordersRemoval* argCDarkBordersRemoval, unsigned int uiMaxBorderHeight)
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
            EntryPoint = "CDarkBordersRemoval_SetMaxBorderHeight", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDarkBordersRemoval_SetMaxBorderHeight(IntPtr argCDarkBordersRemoval, UInt32 uiMaxBorderHeight, ref idrs_exception pargException);

        // IDRS_API unsigned int CDarkBordersRemoval_GetMaxBorderHeight(CDarkBordersRemoval* argCDarkBordersRemoval)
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
            EntryPoint = "CDarkBordersRemoval_GetMaxBorderHeight", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 CDarkBordersRemoval_GetMaxBorderHeight(IntPtr argCDarkBordersRemoval, ref idrs_exception pargException);


        internal WGDarkBordersRemoval(IntPtr ptr, bool isFromCreate = false)
        {
            // don't work directly with CIDRS* pointer, this->m_classPointer should contain CDarkBordersRemoval* pointer (if converted will cause indirect corruption at dispose)
            SetDllImportResolver(); // sets import resolver for the ClientAssembly
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        #region Functions

        internal IntPtr Create(CIDRS? argIDRS)
        {
            idrs_exception exception = new idrs_exception();

            m_isClassPointerFromCreate = false;
            m_classPointer = CDarkBordersRemoval_Create(argIDRS == null ? IntPtr.Zero : (argIDRS as CIDRS)!.GetPointer(),  ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }


        internal void RemoveDarkBorders(CImage? argImage, bool bCropImage, byte ubDarkBorder, byte ubDarkInside, byte ubDelta)
        {
            idrs_exception exception = new idrs_exception();

            CDarkBordersRemoval_RemoveDarkBorders(m_classPointer, argImage == null ? IntPtr.Zero : (argImage as CImage)!.GetPointer(), bCropImage == false ? 0 : 1, ubDarkBorder, ubDarkInside, ubDelta,  ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }


        internal void SetMaxBorderWidth(UInt32 uiMaxBorderWidth)
        {
            idrs_exception exception = new idrs_exception();

            CDarkBordersRemoval_SetMaxBorderWidth(m_classPointer, uiMaxBorderWidth,  ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }


        internal UInt32 GetMaxBorderWidth()
        {
            idrs_exception exception = new idrs_exception();

            var returnValue = CDarkBordersRemoval_GetMaxBorderWidth(m_classPointer,  ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            return returnValue;
        }


        internal void SetMaxBorderHeight(UInt32 uiMaxBorderHeight)
        {
            idrs_exception exception = new idrs_exception();

            CDarkBordersRemoval_SetMaxBorderHeight(m_classPointer, uiMaxBorderHeight,  ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }


        internal UInt32 GetMaxBorderHeight()
        {
            idrs_exception exception = new idrs_exception();

            var returnValue = CDarkBordersRemoval_GetMaxBorderHeight(m_classPointer,  ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            return returnValue;
        }


        #endregion

        /// <summary>
        /// Plain constructor, for internal use only.
        /// </summary> 
        internal WGDarkBordersRemoval()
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

            CDarkBordersRemoval_Destroy(m_classPointer,  ref exception);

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
