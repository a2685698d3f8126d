using System;

namespace IDRSNET
{
    /// <summary>
    /// Internal Class - Barcode Engine Postprocess Helper
    /// </summary>
    internal class WGBarcodeEnginePostprocessHelper : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Internal instance of this class.
        /// </summary>
        private WGBarcodeEnginePostprocess m_wgBarcodeEnginePostprocess;

        /// <summary>
        /// User implentation of Barcode Engine Postprocess.
        /// </summary>
        private IBarcodeEnginePostprocess m_objUserBarcodeEnginePostprocess;

        /// <summary>
        /// Internal use - For storing delegate pointer.
        /// </summary>
        private WGBarcodeEnginePostprocess.PtrPostprocessFn m_ptrPostprocessFn = null;

        /// <summary>
        /// Creates a wrapper object of user type IBarcodeEnginePostprocess.
        /// </summary>
        /// <param name="argBarcodeEnginePostprocess"></param>
        internal WGBarcodeEnginePostprocessHelper(IBarcodeEnginePostprocess argBarcodeEnginePostprocess)
        {
            m_wgBarcodeEnginePostprocess = new WGBarcodeEnginePostprocess();

            m_ptrPostprocessFn = new WGBarcodeEnginePostprocess.PtrPostprocessFn(Postprocess);

            m_wgBarcodeEnginePostprocess.Create(m_ptrPostprocessFn);

            m_objUserBarcodeEnginePostprocess = argBarcodeEnginePostprocess;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~WGBarcodeEnginePostprocessHelper()
        {
            Destroy();
        }

        /// <summary>
        /// Destroys the internal object created by the Creator itself.
        /// </summary>
        internal void Destroy()
        {
            m_wgBarcodeEnginePostprocess.Destroy();
        }

        /// <summary>
        /// Deterministic disposal of managed/unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the unmanaged pointer of the object.
        /// </summary>
        /// <returns></returns>
        internal IntPtr GetPointer()
        {
            return m_wgBarcodeEnginePostprocess.GetPointer();
        }

        /// <summary>
        /// Internal use - Helper delegate.
        /// </summary>
        internal IDRS_ERROR Postprocess(IntPtr argResults, BarcodeEngineIdentifier uiSourceEngine)
        {
            return m_objUserBarcodeEnginePostprocess.Postprocess(new CIDRSObjArray<CBarcode>(argResults), uiSourceEngine);
        }
    }
}
