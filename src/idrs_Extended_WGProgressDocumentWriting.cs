using System;
namespace IDRSNET
{
    /// <summary>
    /// A helper interface to handle progress events. Derive a class from this interface in order to implement the required functions
    /// in language level. This class can be used in the ProgressDocumentWriting class implementation in the foreign language
    /// </summary>
    internal class WGProgressDocumentWritingHelper : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Delegates are kept in fields, not locals, so those passed to Create stay reachable for
        /// as long as this helper lives.
        /// </summary>
        private WGProgressDocumentWriting m_wgProgressDocumentWriting;
        private IProgressDocumentWriting m_objUserProgressDocumentWriting;
        WGProgressDocumentWriting.PtrBeginPageProcessFn m_ptrBeginPageProcessFn = null;
        WGProgressDocumentWriting.PtrGetAbortFlagFn m_ptrGetAbortFlagFn = null;
        internal WGProgressDocumentWritingHelper(IProgressDocumentWriting argProgressDocumentWriting)
        {
            m_wgProgressDocumentWriting = new WGProgressDocumentWriting();
            m_ptrBeginPageProcessFn = new WGProgressDocumentWriting.PtrBeginPageProcessFn(this.BeginPageProcess);
            m_ptrGetAbortFlagFn = new WGProgressDocumentWriting.PtrGetAbortFlagFn(this.GetAbortFlag);
            // The user object is stored after Create. A callback arriving before this line sees
            // null and falls back to the defaults below.
            m_wgProgressDocumentWriting.Create(m_ptrBeginPageProcessFn,m_ptrGetAbortFlagFn);
            m_objUserProgressDocumentWriting = argProgressDocumentWriting;
        }
        /// <summary>
        /// Releases the native object when Dispose was never called. Dispose suppresses this
        /// finalizer.
        /// </summary>
        ~WGProgressDocumentWritingHelper()
        {
           this.Destroy();

        }
        internal void Destroy()
        {
            m_wgProgressDocumentWriting.Destroy();
        }
        public void Dispose()
        {
           Destroy();
           GC.SuppressFinalize(this);
          }

        internal IntPtr GetPointer()
        {
            return m_wgProgressDocumentWriting.GetPointer();
        }
        internal void BeginPageProcess(uint uiPageIndex) {
            if(m_objUserProgressDocumentWriting != null) {
                m_objUserProgressDocumentWriting.BeginPageProcess(uiPageIndex);
            }
        }
        /// <summary>
        /// Without a user object this returns 0, so writing is never aborted. Native code receives
        /// 1 for abort and 0 to continue.
        /// </summary>
        internal int GetAbortFlag() {
            if(m_objUserProgressDocumentWriting != null) {
                return m_objUserProgressDocumentWriting.GetAbortFlag() ? 1 : 0;
            }
            else {
                return 0; 
            }
        }

    }
    /// <summary>
    /// A helper interface to handle progress events. Derive a class from this interface in order to implement the required functions
    /// in language level. This class can be used in the ProgressDocumentWriting class implementation in the foreign language
    /// </summary>
    internal class WGProgressDocumentWritingImplement : IProgressDocumentWriting, IDisposable
    {
        private WGProgressDocumentWriting m_wgInstance = null;
        /// <summary>
        /// Makes Destroy run once, whether Dispose or the finalizer comes first. After that
        /// m_wgInstance is null, so the callbacks must not be used after Dispose.
        /// </summary>
        private bool m_disposedValue = false;

        /// <summary>
        /// Wraps an existing native pointer, which is freed only if isFromCreate is true.
        /// </summary>
        public WGProgressDocumentWritingImplement (IntPtr ptr, bool isFromCreate=false) {
            m_wgInstance = new WGProgressDocumentWriting(ptr, isFromCreate);
        }

        ~WGProgressDocumentWritingImplement()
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
        public virtual void BeginPageProcess(uint uiPageIndex)
        {
            m_wgInstance.BeginPageProcess(uiPageIndex);
        }
        public virtual bool GetAbortFlag()
        {
            return m_wgInstance.GetAbortFlag();
        }
    }
}
