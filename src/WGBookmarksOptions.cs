using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    /// <summary>
    /// Inner Wrapper, should not be instantiated by user, should not be documented.
    /// </summary>
    internal class WGBookmarksOptions : WrapperGlue, IDisposable
    {
        internal static CIDRSObjArray<CPageBookmark>? m_objarrGenerateBookmarks;

        // IDRS_API void ArrayInterface_Destroy(void* pargArray)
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
            EntryPoint = "ArrayInterface_Destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);


        // IDRS_API CBookmarksOptions* CBookmarksOptions_Create()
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
            EntryPoint = "CBookmarksOptions_Create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBookmarksOptions_Create(ref idrs_exception pargException);

        // IDRS_API void CBookmarksOptions_Destroy(CBookmarksOptions* argCBookmarksOptions)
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
            EntryPoint = "CBookmarksOptions_Destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBookmarksOptions_Destroy(IntPtr argCBookmarksOptions, ref idrs_exception pargException);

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


        // IDRS_API void CBookmarksOptions_SetBookmarksMode(CBookmarksOptions* argCBookmarksOptions, BookmarksMode evBookmarksMode)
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
            EntryPoint = "CBookmarksOptions_SetBookmarksMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBookmarksOptions_SetBookmarksMode(IntPtr argCBookmarksOptions, BookmarksMode evBookmarksMode, ref idrs_exception pargException);

        // IDRS_API BookmarksMode CBookmarksOptions_GetBookmarksMode(CBookmarksOptions* argCBookmarksOptions)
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
            EntryPoint = "CBookmarksOptions_GetBookmarksMode", CallingConvention = CallingConvention.Cdecl)]
        private static extern BookmarksMode CBookmarksOptions_GetBookmarksMode(IntPtr argCBookmarksOptions, ref idrs_exception pargException);

        // IDRS_API IDRS_ARRAY_CPageBookmark CBookmarksOptions_GenerateBookmarks(CPageContent* argPageContent, cstring strPageTitle, unsigned int argDestinationPage)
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
            EntryPoint = "CBookmarksOptions_GenerateBookmarks", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBookmarksOptions_GenerateBookmarks(IntPtr argPageContent, IntPtr strPageTitle, UInt32 argDestinationPage, ref idrs_exception pargException);

        internal WGBookmarksOptions(IntPtr ptr, bool isFromCreate = false)
        {
            // don't work directly with CIDRS* pointer, this->m_classPointer should contain CBookmarksOptions* pointer (if converted will cause indirect corruption at dispose)
            SetDllImportResolver(); // sets import resolver for the ClientAssembly
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        #region Functions

        internal IntPtr Create()
        {
            idrs_exception exception = new idrs_exception();

            m_isClassPointerFromCreate = false;
            m_classPointer = CBookmarksOptions_Create( ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }


        internal void SetBookmarksMode(BookmarksMode evBookmarksMode)
        {
            idrs_exception exception = new idrs_exception();

            CBookmarksOptions_SetBookmarksMode(m_classPointer, evBookmarksMode,  ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }


        internal BookmarksMode GetBookmarksMode()
        {
            idrs_exception exception = new idrs_exception();

            var returnValue = CBookmarksOptions_GetBookmarksMode(m_classPointer,  ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            return returnValue;
        }


        internal static CIDRSObjArray<CPageBookmark> GenerateBookmarks(CPageContent? argPageContent, string strPageTitle, UInt32 argDestinationPage)
        {
            // this static function doesn't require Idrs class pointer
            SetDllImportResolver(); // sets import resolver for the ClientAssembly
            idrs_exception exception = new idrs_exception();
            using (var strPageTitle_g = new WGidrs_string(strPageTitle))
            {
                var returnValue = CBookmarksOptions_GenerateBookmarks(argPageContent == null ? IntPtr.Zero : (argPageContent as CPageContent)!.GetPointer(), strPageTitle_g.GetPointer(),argDestinationPage, ref exception);

                if (exception.ErrorCode != 0)
                {
                    throw new CIDRSException(exception);
                }

                if (m_objarrGenerateBookmarks == null)
                {
                    m_objarrGenerateBookmarks = new CIDRSObjArray<CPageBookmark>(returnValue, true);
                }
                else if (m_objarrGenerateBookmarks.IsArrayPtrDifferent(returnValue))
                {
                    CIDRSObjArray<CPageBookmark> signedArrayPtr = new CIDRSObjArray<CPageBookmark>(returnValue, true);
                    m_objarrGenerateBookmarks = signedArrayPtr;
                }
                else
                {
                    // free the pointer here, no longer need it
                    ArrayInterface_Destroy(returnValue, ref exception);
                    if (exception.ErrorCode != 0)
                    {
                        throw new CIDRSException(exception);
                    }
                }

                return m_objarrGenerateBookmarks;
            }
        }


        #endregion


        /// <summary>
        /// Plain constructor, for internal use only.
        /// </summary> 
        internal WGBookmarksOptions()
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

            CBookmarksOptions_Destroy(m_classPointer,  ref exception);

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
