using System;

namespace IDRSNET
{
    /// <summary>
    /// A list box form field. A list box field contains a list of options that are always visible;
    /// it may support multi-select.
    /// </summary>
    public class CFormListBoxField : CFormField, IDisposable
    {
        private WGFormListBoxField m_wgInstance;
        private bool m_disposedValue;

        internal CFormListBoxField(IntPtr ptr, bool isFromCreate = false)
          : base(ptr) /// this is important because calling self destory will call destroy from base too!!! avoid that, and allow base to destroy
        {
            m_wgInstance = new(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CFormListBoxField()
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
        ~CFormListBoxField()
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
        /// Remove an item from the selected items list. The owner form field
        /// should be allowed to have multiple selections, otherwise
        /// selected item will not be removed.
        /// </summary>
        /// <param name="argOptionItem">The item to be removed.</param>
        public void RemoveSelectedItem(CFormFieldOptionItem argOptionItem)
        {
            try
            {
                m_wgInstance.RemoveSelectedItem(argOptionItem);
            }
            finally { GC.KeepAlive(argOptionItem); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Remove an item from the default selected items list. The owner form field
        /// should be allowed to have multiple selections, otherwise
        /// selected item will not be removed.
        /// </summary>
        /// <param name="argOptionItem">The item to be removed.</param>
        public void RemoveDefaultSelectedItem(CFormFieldOptionItem argOptionItem)
        {
            try
            {
                m_wgInstance.RemoveDefaultSelectedItem(argOptionItem);
            }
            finally { GC.KeepAlive(argOptionItem); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Clear the selected items list.
        /// </summary>
        public void ResetSelectedItems()
        {
            try
            {
                m_wgInstance.ResetSelectedItems();
            }
            finally { GC.KeepAlive(this); }
        }

        /// <summary>
        /// Clear the default selected items list.
        /// </summary>
        public void ResetDefaultSelectedItems()
        {
            try
            {
                m_wgInstance.ResetDefaultSelectedItems();
            }
            finally { GC.KeepAlive(this); }
        }

        /// <summary>
        /// Control the default selected item of a dropdown form field.
        /// </summary>
        public CFormFieldOptionItem DefaultSelectedItem
        {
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
        /// The read-only selected items list. To change the list, use the <see cref="CIDRSObjArray{T}.Clear"/>, <see cref="CIDRSObjArray{T}.AddOptionItem"/> or <see cref="CIDRSObjArray{T}.RemoveOptionItem"/> functions.
        /// </summary>
        public CIDRSObjArray<CFormFieldOptionItem> SelectedItems
        {
            get
            {
                try
                {
                    return m_wgInstance.GetSelectedItems();
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// The read-only default selected items list. To change the list, use the <see cref="CIDRSObjArray{T}.Clear"/>, <see cref="CIDRSObjArray{T}.AddOptionItem"/> or <see cref="CIDRSObjArray{T}.RemoveOptionItem"/> functions.
        /// </summary>
        public CIDRSObjArray<CFormFieldOptionItem> DefaultSelectedItems
        {
            get
            {
                try
                {
                    return m_wgInstance.GetDefaultSelectedItems();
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
        /// Control the multi-select flag of a list box form field.<br/>
        /// <b>Default value:</b> false.
        /// </summary>
        public bool MultiSelect
        {
            get
            {
                try
                {
                    return m_wgInstance.GetMultiSelect();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetMultiSelect(value);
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
        /// Control the selected item of a dropdown form field.
        /// </summary>
        public CFormFieldOptionItem SelectedItem
        {
            set
            {
                try
                {
                    m_wgInstance.SetSelectedItem(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
