using System;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    /// <summary>
    /// Internal Class - the native objects of barcode engine preprocess and postprocess operations,
    /// so that they can be added to the arrays of a CBarcodeEngineConfig.
    /// </summary>
    internal static class WGBarcodeEngineOperations
    {
        /// <summary>
        /// The helper of each caller's operation; it lives as long as the operation.
        /// </summary>
        private static readonly ConditionalWeakTable<object, object> m_helpers = new ConditionalWeakTable<object, object>();

        /// <summary>
        /// Returns the unmanaged pointer of an operation: the engine's own for the built-in
        /// preprocess operations, a helper's that calls the caller's operation otherwise.
        /// </summary>
        internal static IntPtr GetPointer(object argOperation)
        {
            if (argOperation is CBarcodeEnginePreprocessDitherRemoval objDitherRemoval)
            {
                return objDitherRemoval.GetPointer();
            }
            if (argOperation is CBarcodeEnginePreprocessWhitePixelsRemoval objWhitePixelsRemoval)
            {
                return objWhitePixelsRemoval.GetPointer();
            }
            if (argOperation is IBarcodeEnginePreprocess objPreprocess)
            {
                return ((WGBarcodeEnginePreprocessHelper)m_helpers.GetValue(argOperation, key => new WGBarcodeEnginePreprocessHelper(objPreprocess))).GetPointer();
            }
            return ((WGBarcodeEnginePostprocessHelper)m_helpers.GetValue(argOperation, key => new WGBarcodeEnginePostprocessHelper((IBarcodeEnginePostprocess)argOperation))).GetPointer();
        }
    }
}
