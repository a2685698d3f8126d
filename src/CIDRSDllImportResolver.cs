using System;

namespace IDRSNET
{
    /// <summary>
    /// Names used to import the native IDRS library.
    /// </summary>
    public static class CIDRSDllImportResolver
    {
        /// <summary>
        /// The library name given to <c>DllImport</c>; the import resolver maps it to the platform's file name.
        /// </summary>
        public const string IDRS_DLL = "idrs";
    }
}
