using System;

namespace IDRSNET
{
    /// <summary>
    /// A checkbox form field that is either selected or not selected.
    /// </summary>
    public class CFormCheckboxField : CFormField, IDisposable
    {
        private WGFormCheckboxField m_wgInstance;
        private bool m_disposedValue;

        internal CFormCheckboxField(IntPtr ptr, bool isFromCreate = false)
          : base(ptr) /// this is important because calling self destory will call destroy from base too!!! avoid that, and allow base to destroy
        {
            m_wgInstance = new(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CFormCheckboxField()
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
        ~CFormCheckboxField()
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
        /// Control the bounding box of a checkbox form field.<br/>
        /// <b>Default value:</b> IDRSError.BoundingBoxNoValue, See:  <see cref="CIDRSRect(IDRSError)" />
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
        /// Control the default value of the check box field.<br/>
        /// <b>Default value:</b> false (unchecked).
        /// </summary>
        public bool DefaultValue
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

        /// <summary>
        /// Overridden Control the name of a checkbox form field.<br/>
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
        /// Control the value of the check box field.<br/>
        /// <b>Default value:</b> false (unchecked).
        /// </summary>
        public bool Value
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
