using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    /// <summary>
    /// Inner Wrapper, should not be instantiated by user, should not be documented.
    /// </summary>
    internal class WGConsoleLogger : WrapperGlue, IDisposable
    {
        // IDRS_API CConsoleLogger* CConsoleLogger_Create()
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
            EntryPoint = "CConsoleLogger_Create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CConsoleLogger_Create( ref idrs_exception pargException);

        // IDRS_API void CConsoleLogger_Destroy(CConsoleLogger* argCConsoleLogger)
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
            EntryPoint = "CConsoleLogger_Destroy", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CConsoleLogger_Destroy(IntPtr argCConsoleLogger, ref idrs_exception pargException);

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


        // IDRS_API void CConsoleLogger_OnReceivedMessage(CConsoleLogger* argCConsoleLogger, SeverityLevel evMessageSeverityLevel, cstring strMessage)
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
            EntryPoint = "CConsoleLogger_OnReceivedMessage", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CConsoleLogger_OnReceivedMessage(IntPtr argCConsoleLogger, SeverityLevel evMessageSeverityLevel, IntPtr strMessage, ref idrs_exception pargException);

        internal WGConsoleLogger(IntPtr ptr, bool isFromCreate = false)
        {
            // don't work directly with CIDRS* pointer, this->m_classPointer should contain CConsoleLogger* pointer (if converted will cause indirect corruption at dispose)
            SetDllImportResolver(); // sets import resolver for the ClientAssembly
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        #region Functions

        internal IntPtr Create()
        {
            idrs_exception exception = new idrs_exception();

            m_isClassPointerFromCreate = false;
            m_classPointer = CConsoleLogger_Create( ref exception);

            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }

            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }


        internal void OnReceivedMessage(SeverityLevel evMessageSeverityLevel, string strMessage)
        {
            idrs_exception exception = new idrs_exception();
            using (var strMessage_g = new WGidrs_string(strMessage))
            {
                CConsoleLogger_OnReceivedMessage(m_classPointer, evMessageSeverityLevel, strMessage_g.GetPointer(), ref exception);

                if (exception.ErrorCode != 0)
                {
                    throw new CIDRSException(exception);
                }
            }
        }


        #endregion


        /// <summary>
        /// Plain constructor, for internal use only.
        /// </summary> 
        internal WGConsoleLogger()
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

            CConsoleLogger_Destroy(m_classPointer,  ref exception);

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
