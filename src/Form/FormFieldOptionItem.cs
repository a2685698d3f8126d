using System;

namespace IDRSNET
{
    /// <summary>
    /// An option item belonging to a choice form field, such as a list box item, a dropdown item, a radio button, and etc.
    /// </summary>
    public class CFormFieldOptionItem : CIDRSObj, IDisposable
    {
        private WGFormFieldOptionItem m_wgInstance;
        private bool m_disposedValue;

        internal CFormFieldOptionItem(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CFormFieldOptionItem()
        {
            try
            {
                m_wgInstance = new();
                m_wgInstance.Create();
            }
            finally { GC.KeepAlive(this); }
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~CFormFieldOptionItem()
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

            GC.SuppressFinalize(this);
        }


        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

        /// <summary>
        /// Control the export value of a check box form field.<br/>
        /// <b>Default value:</b> empty string.
        /// </summary>
        public string ExportValue
        {
            get
            {
                try
                {
                    return m_wgInstance.GetExportValue();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetExportValue(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control the value of the check box form field.<br/>
        /// When this option item is written to, the <see cref="CFormField.CalculationPriority"/> will be set with 1.<br/>
        /// When used as a single option or a dropdown item, the value must always be empty string.<br/>
        /// <b>Default value:</b> empty string.
        /// </summary>
        public string Value
        {
            get
            {
                try
                {
                    return m_wgInstance.GetValue();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetValue(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
