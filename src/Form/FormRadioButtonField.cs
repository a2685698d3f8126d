using System;

namespace IDRSNET
{
    /// <summary>
    /// A radio button form field: a group of radio button items of which at most one is selected.
    /// </summary>
    public class CFormRadioButtonField : CFormField, IDisposable
    {
        private WGFormRadioButtonField m_wgInstance;
        private bool m_disposedValue;

        internal CFormRadioButtonField(IntPtr ptr, bool isFromCreate = false)
          : base(ptr) /// the base only wraps the pointer: this object destroys it
        {
            m_wgInstance = new(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CFormRadioButtonField()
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
        ~CFormRadioButtonField()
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
        /// Control the alternate name of the radio button field.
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
                finally { GC.KeepAlive(value); GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control whether clicking the selected item deselects it.
        /// </summary>
        public bool ToggleOffAllowed
        {
            get
            {
                try
                {
                    return m_wgInstance.GetToggleOffAllowed();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetToggleOffAllowed(value);
                }
                finally { GC.KeepAlive(value); GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control whether items with the same name are selected together.
        /// </summary>
        public bool ToggleInUnison
        {
            get
            {
                try
                {
                    return m_wgInstance.GetToggleInUnison();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetToggleInUnison(value);
                }
                finally { GC.KeepAlive(value); GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// The radio button items of the field.
        /// </summary>
        public CIDRSObjArray<CFormRadioButtonItem> RadioButtonItems
        {
            get
            {
                try
                {
                    return m_wgInstance.GetRadioButtonItems();
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control the selected item (null when none is selected).
        /// </summary>
        public CFormRadioButtonItem SelectedItem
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
                finally { GC.KeepAlive(value); GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control the item selected by default (null when none).
        /// </summary>
        public CFormRadioButtonItem DefaultSelectedItem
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
                finally { GC.KeepAlive(value); GC.KeepAlive(this); }
            }
        }
    }
}
