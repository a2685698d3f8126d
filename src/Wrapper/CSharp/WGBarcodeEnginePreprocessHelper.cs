using System;

namespace IDRSNET
{
    /// <summary>
    /// Internal Class - Barcode Engine Preprocess Helper
    /// </summary>
    internal class WGBarcodeEnginePreprocessHelper : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Internal instance of this class.
        /// </summary>
        private WGBarcodeEnginePreprocess m_wgBarcodeEnginePreprocess;

        /// <summary>
        /// User implentation of Barcode Engine Preprocess.
        /// </summary>
        private IBarcodeEnginePreprocess m_objUserBarcodeEnginePreprocess;

        /// <summary>
        /// Internal use - For storing delegate pointer.
        /// </summary>
        private WGBarcodeEnginePreprocess.PtrPreprocessFn m_ptrPreprocessFn = null;

        /// <summary>
        /// Creates a wrapper object of user type IBarcodeEnginePreprocess.
        /// </summary>
        /// <param name="argBarcodeEnginePreprocess"></param>
        internal WGBarcodeEnginePreprocessHelper(IBarcodeEnginePreprocess argBarcodeEnginePreprocess)
        {
            m_wgBarcodeEnginePreprocess = new WGBarcodeEnginePreprocess();

            m_ptrPreprocessFn = new WGBarcodeEnginePreprocess.PtrPreprocessFn(Preprocess);

            m_wgBarcodeEnginePreprocess.Create(m_ptrPreprocessFn);

            m_objUserBarcodeEnginePreprocess = argBarcodeEnginePreprocess;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~WGBarcodeEnginePreprocessHelper()
        {
            Destroy();
        }

        /// <summary>
        /// Destroys the internal object created by the Creator itself.
        /// </summary>
        internal void Destroy()
        {
            m_wgBarcodeEnginePreprocess.Destroy();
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
            return m_wgBarcodeEnginePreprocess.GetPointer();
        }

        /// <summary>
        /// Internal use - Helper delegate.
        /// </summary>
        internal IDRS_ERROR Preprocess(IntPtr argImage)
        {
            return m_objUserBarcodeEnginePreprocess.Preprocess(new CImage(argImage, false));
        }
    }
}
