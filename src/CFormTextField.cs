using System;

namespace IDRSNET
{
    /// <summary>
    /// A text form field.
    /// </summary>
    public class CFormTextField : CFormField, IDisposable
    {
        private WGFormTextField m_wgInstance;
        private bool m_disposedValue;

        internal CFormTextField(IntPtr ptr, bool isFromCreate = false)
          : base(ptr) /// this is important because calling self destory will call destroy from base too!!! avoid that, and allow base to destroy
        {
            m_wgInstance = new(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CFormTextField()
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
        ~CFormTextField()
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
        /// Control the bounding box of a text form field.<br/>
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
        /// Control the maximum number of characters of the text field; 0 for no limit.<br/>
        /// <b>Default value:</b> 0.
        /// </summary>
        public uint MaxLength
        {
            get
            {
                try
                {
                    return m_wgInstance.GetMaxLength();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetMaxLength(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control whether the text field may hold several lines.<br/>
        /// <b>Default value:</b> false.
        /// </summary>
        public bool Multiline
        {
            get
            {
                try
                {
                    return m_wgInstance.GetMultiline();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetMultiline(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control the default value of the text field.<br/>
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

        /// <summary>
        /// Control the alternate name of a text form field.<br/>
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
        /// Control the value of the text field.<br/>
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
