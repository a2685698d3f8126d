using System;

namespace IDRSNET
{
    /// <summary>
    /// <para/>This class contains static methods that allow consumers to access the registered Barcode engines.
    /// </summary>
    public class CBarcodeEngineManager
    {

        /// <summary>
        /// Register barcode engine.
        /// <para/>RegisterBarcodeEngine: <see cref="IDRSNET.CBarcodeEngineManager.RegisterBarcodeEngine(IBarcodeEngine)"/>
        /// </summary>
        public static IDRS_ERROR RegisterBarcodeEngine(IBarcodeEngine argBarcodeEngine)
        {
            try
            {
                // The result comes back as an IDRS_ERROR for the caller to check.
                return WGBarcodeEngineManager.RegisterBarcodeEngine(argBarcodeEngine);
            }
            finally
            {
                // The engine stays reachable until registration returns, so it cannot be collected
                // during the native call.
                GC.KeepAlive(argBarcodeEngine);
            }
        }

        /// <summary>
        /// Unregister one interface pointer.
        /// <para/>UnregisterBarcodeEngine: <see cref="IDRSNET.CBarcodeEngineManager.UnregisterBarcodeEngine(BarcodeEngineIdentifier)"/>
        /// </summary>
        public static IDRS_ERROR UnregisterBarcodeEngine(BarcodeEngineIdentifier evBarcodeUID)
        {
            try
            {
                return WGBarcodeEngineManager.UnregisterBarcodeEngine(evBarcodeUID);
            }
            finally
            {
                GC.KeepAlive(evBarcodeUID);
            }
        }

        /// <summary>
        /// Retrieves the registered IBarcodeEngine interface pointer at index.
        /// <para/>GetAt: <see cref="IDRSNET.CBarcodeEngineManager.GetAt(UInt32)"/>
        /// </summary>
        public static IBarcodeEngine GetAt(UInt32 uiIndex)
        {
            try
            {
                // The index is forwarded without a bounds check against BarcodeEngineCount.
                return WGBarcodeEngineManager.GetAt(uiIndex);
            }
            finally
            {
                GC.KeepAlive(uiIndex);
            }
        }

        /// <summary>
        /// Check if a barcode engine is registered.
        /// <para/>IsBarcodeEngineRegistered: <see cref="IDRSNET.CBarcodeEngineManager.IsBarcodeEngineRegistered(BarcodeEngineIdentifier)"/>
        /// </summary>
        public static bool IsBarcodeEngineRegistered(BarcodeEngineIdentifier evBarcodeUID)
        {
            try
            {
                return WGBarcodeEngineManager.IsBarcodeEngineRegistered(evBarcodeUID);
            }
            finally
            {
                GC.KeepAlive(evBarcodeUID);
            }
        }

        /// <summary>
        ///  Retrieve a barcode engine by unique identifier.
        /// <para/>GetEngineByUniqueIdentifier: <see cref="IDRSNET.CBarcodeEngineManager.GetEngineByUniqueIdentifier(BarcodeEngineIdentifier)"/>
        /// </summary>
        public static IBarcodeEngine GetEngineByUniqueIdentifier(BarcodeEngineIdentifier evBarcodeUID)
        {
            try
            {
                return WGBarcodeEngineManager.GetEngineByUniqueIdentifier(evBarcodeUID);
            }
            finally
            {
                GC.KeepAlive(evBarcodeUID);
            }
        }

        /// <summary>
        /// <para/>Gets the number of registered IBarcodeEngine.
        /// </summary>
        public static uint BarcodeEngineCount
        {
            get 
            {
                // No try/finally is needed because there is no argument or instance to keep alive.
                return WGBarcodeEngineManager.GetBarcodeEngineCount(); 
            }
        }
    }
}
