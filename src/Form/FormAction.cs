/*
 * Wraps a native form action so that every member forwards to the WGFormAction held in
 * m_wgInstance, and GC.KeepAlive in finally blocks keeps the wrapper reachable until each
 * forwarded call returns. An instance either adopts an existing native pointer or builds a new
 * native object for a given action type. The finalizer and Dispose share the m_disposedValue flag,
 * so this wrapper's native object is destroyed at most once, and Dispose then suppresses
 * finalization.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// Represent form filed action.
    /// </summary>
    public class CFormAction : CIDRSObj, IDisposable
    {
        /// <summary>
        /// Set to null after Destroy, so members must not be used after Dispose or finalization.
        /// </summary>
        private WGFormAction m_wgInstance;
        private bool m_disposedValue;

        /// <summary>
        /// Adopts an existing native pointer, and derived classes reach it through base(ptr).
        /// </summary>
        internal CFormAction(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="argFormActionType">The form action type.</param>
        public CFormAction(FormActionType argFormActionType)
        {
            try
            {
                m_wgInstance = new();
                m_wgInstance.Create(argFormActionType);
            }
            finally { GC.KeepAlive(argFormActionType); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Leaves the wrapper without a native object. A derived public constructor, such as
        /// CFormJavaScriptAction(), runs this implicitly and then supplies its pointer through
        /// SetPointer.
        /// </summary>
        internal CFormAction()
        {
            m_wgInstance = new();
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~CFormAction()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;

                m_disposedValue = true;
            }
        }


        /// <inheritdoc cref="IDisposable.Dispose"/>
        public virtual void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;

                m_disposedValue = true;
            }

            // Runs even when the wrapper is already disposed, so later Dispose calls are harmless.
            GC.SuppressFinalize(this);
        }


        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        /// <summary>
        /// Derived classes call this through base.SetPointer so that FormActionType and
        /// NextFormActions act on their native object.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

        /// <summary>
        /// Output the value as a read only value.
        /// </summary>
        public FormActionType FormActionType
        {
            get
            {
                try
                {
                    return m_wgInstance.GetFormActionType();
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Next form action belonging to this form action.
        /// </summary>
        public CIDRSObjArray<CFormAction> NextFormActions
        {
            get
            {
                try
                {
                    return m_wgInstance.GetNextFormActions();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetNextFormActions(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
