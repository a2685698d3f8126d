/*
 * Static wrappers over the native language utilities: checking whether languages can be combined,
 * computing the charset of one language or a set, and listing the languages supported for
 * detection. Each method calls WrapperGlue.SetDllImportResolver before its native call and passes
 * a fresh idrs_exception by reference. It throws CIDRSException when the native side sets a
 * nonzero ErrorCode, so a native result is used only after that check.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    /// <summary>
    /// Wrapper glue of <see cref="CLngUtils"/>: language compatibility and charsets.
    /// </summary>
    internal static class WGLngUtils
    {
        /// <summary>
        /// Each import uses the C calling convention and reports errors through the idrs_exception
        /// argument rather than through its return value.
        /// </summary>
        [DllImport("idrs", EntryPoint = "CLngUtils_TestCompatibility", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CLngUtils_TestCompatibility(Language lMainLng, Language lSecLng, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CLngUtils_TestCompatibility2", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CLngUtils_TestCompatibility2(IntPtr argLanguages, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CLngUtils_ComputeCharset", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CLngUtils_ComputeCharset(Language lLanguage, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CLngUtils_ComputeCharset2", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CLngUtils_ComputeCharset2(IntPtr argLanguages, ref idrs_exception pargException);

        [DllImport("idrs", EntryPoint = "CLngUtils_GetLanguageDetectionSupportedLanguages", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CLngUtils_GetLanguageDetectionSupportedLanguages(ref idrs_exception pargException);

        internal static bool TestCompatibility(Language lMainLng, Language lSecLng)
        {
            WrapperGlue.SetDllImportResolver();
            idrs_exception exception = new idrs_exception();
            // The native function returns an int flag; any nonzero value counts as compatible.
            int iResult = CLngUtils_TestCompatibility(lMainLng, lSecLng, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            return iResult != 0;
        }

        internal static bool TestCompatibility(CIDRSObjArray<Language> argLanguages)
        {
            WrapperGlue.SetDllImportResolver();
            idrs_exception exception = new idrs_exception();
            // Passes the native handle of the language array instead of two separate language
            // values.
            int iResult = CLngUtils_TestCompatibility2(argLanguages.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            return iResult != 0;
        }

        internal static string ComputeCharset(Language lLanguage)
        {
            WrapperGlue.SetDllImportResolver();
            idrs_exception exception = new idrs_exception();
            IntPtr pTemp = CLngUtils_ComputeCharset(lLanguage, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            // The returned string handle is wrapped with true and disposed by the using block
            // after GetBuffer has produced the managed string that is returned.
            using (WGidrs_string wsTemp = new WGidrs_string(pTemp, true))
            {
                return wsTemp.GetBuffer();
            }
        }

        internal static string ComputeCharset(CIDRSObjArray<Language> xLanguages)
        {
            WrapperGlue.SetDllImportResolver();
            idrs_exception exception = new idrs_exception();
            IntPtr pTemp = CLngUtils_ComputeCharset2(xLanguages.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            // Same handling as the single-language overload: the native string is released when
            // the using block ends, after its text has been taken.
            using (WGidrs_string wsTemp = new WGidrs_string(pTemp, true))
            {
                return wsTemp.GetBuffer();
            }
        }

        internal static CIDRSObjArray<Language> GetLanguageDetectionSupportedLanguages()
        {
            WrapperGlue.SetDllImportResolver();
            idrs_exception exception = new idrs_exception();
            IntPtr ptrArray = CLngUtils_GetLanguageDetectionSupportedLanguages(ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            // Wraps the returned array handle with true, as is done for the returned charset
            // strings above.
            return new CIDRSObjArray<Language>(ptrArray, true);
        }
    }
}
