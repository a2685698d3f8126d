/*
 * Holds an interactive form's default field style and its array of form fields, reading and
 * writing them through a WGPageInteractiveForm wrapper. The public constructor calls Create and
 * hands the new pointer to the CPageCustomData base, while the internal constructor wraps an
 * existing pointer. Dispose and the finalizer share a one-time Destroy guarded by m_disposedValue.
 */
using System;

namespace IDRSNET
{
    public class CPageInteractiveForm : CPageCustomData, IDisposable
    {
        private WGPageInteractiveForm m_wgInstance;
        private bool m_disposedValue;

        /// <summary>
        /// The base always receives false for isFromCreate, whatever the caller passed.
        /// </summary>
        internal CPageInteractiveForm(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGPageInteractiveForm(ptr, isFromCreate);
        }

        public CPageInteractiveForm()
        {
            try
            {
                m_wgInstance = new WGPageInteractiveForm();
                IntPtr result = m_wgInstance.Create();
                // Calls CPageCustomData.SetPointer directly, skipping this class's override, so
                // the wrapper's SetPointer is not called here.
                base.SetPointer(result);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        ~CPageInteractiveForm()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Repeat calls skip Destroy because of the flag; SuppressFinalize then keeps the finalizer
        /// from running the teardown a second time.
        /// </summary>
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

        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        /// <summary>
        /// The wrapper is updated first, then the base, with the same pointer.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }

        /// <summary>
        /// Default style of the form fields for the InteractiveForm object
        /// </summary>
        public CFormFieldStyle DefaultFieldStyle
        {
            get
            {
                try
                {
                    return m_wgInstance.GetDefaultFieldStyle();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetDefaultFieldStyle(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Array of form fields
        /// </summary>
        public CIDRSObjArray<CFormField> FormFields
        {
            // Has no setter; each get asks the wrapper for the array again.
            get
            {
                try
                {
                    return m_wgInstance.GetFormFields();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
