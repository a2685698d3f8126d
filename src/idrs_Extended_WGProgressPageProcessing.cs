using System;
namespace IDRSNET
{
    /// <summary>
    /// A helper interface to handle progress events. Derive a class from this interface in order to implement the required functions
    /// in language level. This class can be used in the CImportDocumentHelper class implementation in the foreign language
    /// </summary>
    internal class WGProgressPageProcessingHelper : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Keeps the wrapped native object whose pointer is handed out by GetPointer.
        /// </summary>
        private WGProgressPageProcessing m_wgProgressPageProcessing;
        private IProgressPageProcessing m_objUserProgressPageProcessing;
        /// <summary>
        /// Delegates are held in fields so those passed to Create remain reachable for the helper's
        /// whole lifetime.
        /// </summary>
        WGProgressPageProcessing.PtrOnPercentageUpdateFn m_ptrOnPercentageUpdateFn = null;
        WGProgressPageProcessing.PtrGetAbortFlagFn m_ptrGetAbortFlagFn = null;
        internal WGProgressPageProcessingHelper(IProgressPageProcessing argProgressPageProcessing)
        {
            m_wgProgressPageProcessing = new WGProgressPageProcessing();
            m_ptrOnPercentageUpdateFn = new WGProgressPageProcessing.PtrOnPercentageUpdateFn(this.OnPercentageUpdate);
            m_ptrGetAbortFlagFn = new WGProgressPageProcessing.PtrGetAbortFlagFn(this.GetAbortFlag);
            // The user object is assigned after Create. Until then, callbacks see null and do
            // nothing, or report no abort.
            m_wgProgressPageProcessing.Create(m_ptrOnPercentageUpdateFn,m_ptrGetAbortFlagFn);
            m_objUserProgressPageProcessing = argProgressPageProcessing;
        }
        /// <summary>
        /// Frees the native object if Dispose was skipped. Dispose suppresses this finalizer.
        /// </summary>
        ~WGProgressPageProcessingHelper()
        {
           this.Destroy();

        }
        internal void Destroy()
        {
            m_wgProgressPageProcessing.Destroy();
        }
        public void Dispose()
        {
           Destroy();
           GC.SuppressFinalize(this);
          }

        internal IntPtr GetPointer()
        {
            return m_wgProgressPageProcessing.GetPointer();
        }
        internal void OnPercentageUpdate(uint uiPercent) {
            if(m_objUserProgressPageProcessing != null) {
                m_objUserProgressPageProcessing.OnPercentageUpdate(uiPercent);
            }
        }
        /// <summary>
        /// Without a user object this returns 0 (continue). A true abort flag is sent to native
        /// code as 1.
        /// </summary>
        internal int GetAbortFlag() {
            if(m_objUserProgressPageProcessing != null) {
                return m_objUserProgressPageProcessing.GetAbortFlag() ? 1 : 0;
            }
            else {
                return 0; 
            }
        }

    }
    /// <summary>
    /// A helper interface to handle progress events. Derive a class from this interface in order to implement the required functions
    /// in language level. This class can be used in the CImportDocumentHelper class implementation in the foreign language
    /// </summary>
    internal class WGProgressPageProcessingImplement : IProgressPageProcessing, IDisposable
    {
        private WGProgressPageProcessing m_wgInstance = null;
        /// <summary>
        /// Guards Destroy so it runs once across Dispose and the finalizer. Afterwards m_wgInstance
        /// is null, and the forwarding methods must not be called.
        /// </summary>
        private bool m_disposedValue = false;

        /// <summary>
        /// Adopts an existing pointer, which is freed only when isFromCreate is true.
        /// </summary>
        public WGProgressPageProcessingImplement (IntPtr ptr, bool isFromCreate=false) {
            m_wgInstance = new WGProgressPageProcessing(ptr, isFromCreate);
        }

        ~WGProgressPageProcessingImplement()
        {
            if(!m_disposedValue) { 
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        public void Dispose()
        {
            if(!m_disposedValue) { 
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
           GC.SuppressFinalize(this);
           
        }
        public virtual void OnPercentageUpdate(uint uiPercent)
        {
            m_wgInstance.OnPercentageUpdate(uiPercent);
        }
        public virtual bool GetAbortFlag()
        {
            return m_wgInstance.GetAbortFlag();
        }
    }
}
