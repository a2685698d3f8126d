using System;

namespace IDRSNET
{
    /// <summary>
    /// A dropdown form field. A dropdown field contains a list of options that are always visible and support single-select.
    /// </summary>
    public class CFormDropdownField : CFormField, IDisposable
    {
        private WGFormDropdownField m_wgInstance;
        private bool m_disposedValue;

        internal CFormDropdownField(IntPtr ptr, bool isFromCreate = false)
          : base(ptr) /// this is important because calling self destory will call destroy from base too!!! avoid that, and allow base to destroy
        {
            m_wgInstance = new(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CFormDropdownField()
        {
            try
            {
                m_wgInstance = new();
                IntPtr ptr = m_wgInstance.Create();
                base.SetPointer(ptr);
            }
            finally { GC.KeepAlive(this); }
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~CFormDropdownField()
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
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }

        /// <summary>
        /// The read-only option items list. To change the list, use the <see cref="CIDRSObjArray{T}.Clear"/>, <see cref="CIDRSObjArray{T}.AddOptionItem"/> or <see cref="CIDRSObjArray{T}.RemoveOptionItem"/> functions.
        /// </summary>
        public CIDRSObjArray<CFormFieldOptionItem> OptionItems
        {
            get
            {
                try
                {
                    return m_wgInstance.GetOptionItems();
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control the default selected item of a dropdown form field.
        /// </summary>
        public CFormFieldOptionItem DefaultSelectedItem
        {
            get
            {
                try
                {
                    return m_wgInstance.GetDefaultSelectedItem();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetDefaultSelectedItem(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control the selected item of a dropdown form field.
        /// </summary>
        public CFormFieldOptionItem SelectedItem
        {
            get
            {
                try
                {
                    return m_wgInstance.GetSelectedItem();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetSelectedItem(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control the edit flag of a dropdown form field.<br/>
        /// <b>Default value:</b> false.
        /// </summary>
        public bool Editable
        {
            get
            {
                try
                {
                    return m_wgInstance.GetEditable();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetEditable(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Overridden Control the value of a dropdown form field.<br/>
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

        /// <summary>
        /// Overridden Control the bounding box of a text form field.<br/>
        /// <b>Default value:</b> IDRSError.BoundingBoxNoValue, See: <see cref="CIDRSRect(IDRSError)"/>
        /// </summary>
        public CIDRSRect BoundingBox
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBoundingBox();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetBoundingBox(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Overridden Control the name of a combed text form field.<br/>
        /// <b>Valid datatype:</b> string with at least one character length.
        /// </summary>
        public string AlternateName
        {
            get
            {
                try
                {
                    return m_wgInstance.GetAlternateName();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetAlternateName(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Overridden Control the default value of the combed text field.<br/>
        /// <b>Default value:</b> empty string.
        /// </summary>
        public string DefaultValue
        {
            get
            {
                try
                {
                    return m_wgInstance.GetDefaultValue();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetDefaultValue(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

    }
}
