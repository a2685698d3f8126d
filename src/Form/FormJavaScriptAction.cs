/*
 * Wraps a native JavaScript form action with its own WGFormJavaScriptAction, kept beside the
 * CFormAction base wrapper and pointed at the same native object. The public constructor first
 * runs the base's parameterless constructor, creates the native object, and then passes its
 * pointer to the base. The SetPointer override updates both wrappers in the same way. Dispose and
 * the finalizer act only on this class's wrapper, guarded by this class's own flag.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// Form field action for javascript.
    /// </summary>
    public class CFormJavaScriptAction : CFormAction, IDisposable
    {
        private WGFormJavaScriptAction m_wgInstance;
        private bool m_disposedValue;

        /// <summary>
        /// The base receives ptr with isFromCreate left false, while this wrapper gets the caller's
        /// flag.
        /// </summary>
        internal CFormJavaScriptAction(IntPtr ptr, bool isFromCreate = false)
          : base(ptr) /// this is important because calling self destory will call destroy from base too!!! avoid that, and allow base to destroy
        {
            m_wgInstance = new(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CFormJavaScriptAction()
        {
            try
            {
                m_wgInstance = new();
                IntPtr ptr = m_wgInstance.Create();
                // The base wrapper starts empty, and base members such as NextFormActions read it,
                // so it must share the new pointer.
                base.SetPointer(ptr);
            }
            finally { GC.KeepAlive(this); }
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~CFormJavaScriptAction()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;

                m_disposedValue = true;
            }
        }


        /// <inheritdoc cref="IDisposable.Dispose"/>
        public override void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;

                m_disposedValue = true;
            }

            GC.SuppressFinalize(this);
        }


        /// <inheritdoc />
        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        /// <inheritdoc />
        internal override void SetPointer(IntPtr ptr)
        {
            // Updating both keeps Script and the inherited properties on one native object.
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }

        /// <summary>
        /// Control the script.
        /// </summary>
        public string Script
        {
            get
            {
                try
                {
                    return m_wgInstance.GetScript();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetScript(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
