using System;

namespace IDRSNET
{
    /// <summary>
    /// Static helpers only. Every call goes straight to WGLngUtils, and no state is kept between
    /// calls.
    /// </summary>
    public class CLngUtils
    {
        /// <summary>
        /// Test the compatibility of 2 languages.
        /// </summary>
        public static bool TestCompatibility(Language lMainLng, Language lSecLng)
        {
            try
            {
                return (WGLngUtils.TestCompatibility(lMainLng, lSecLng));
            }
            finally
            {
                GC.KeepAlive(lMainLng);
                GC.KeepAlive(lSecLng);
            }
        }


        /// <summary>
        /// This function test if a group of Languages are compatible.
        /// </summary>
        public static bool TestCompatibility(CIDRSObjArray<Language> argLanguages)
        {
            try
            {
                // Gives one answer for the whole group, not a result per pair.
                return (WGLngUtils.TestCompatibility(argLanguages));
            }
            finally
            {
                GC.KeepAlive(argLanguages);
            }
        }


        /// <summary>
        /// This function computes the charset of the language
        /// </summary>
        public static string ComputeCharset(Language lLanguage)
        {
            try
            {
                return (WGLngUtils.ComputeCharset(lLanguage));
            }
            finally
            {
                GC.KeepAlive(lLanguage);
            }
        }


        /// <summary>
        /// This function combines the charsets of the languages into one
        /// </summary>
        public static string ComputeCharset(CIDRSObjArray<Language> xLanguages)
        {
            try
            {
                // Returns a single combined charset string for every language in the array.
                return (WGLngUtils.ComputeCharset(xLanguages));
            }
            finally
            {
                GC.KeepAlive(xLanguages);
            }
        }


        /// <summary>
        /// returns the languages supported for textual content detection.
        /// </summary>
        public static CIDRSObjArray<Language> LanguageDetectionSupportedLanguages
        {
            // No KeepAlive is needed here because there is no instance and no argument to hold.
            get
            {
                return (WGLngUtils.GetLanguageDetectionSupportedLanguages());
            }
        }
    }
}
