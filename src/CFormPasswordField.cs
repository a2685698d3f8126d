using System;

namespace IDRSNET
{
    /// <summary>
    /// A password form field: a text field whose characters are not shown.
    /// </summary>
    public class CFormPasswordField : CFormField, IDisposable
    {
        private WGFormPasswordField m_wgInstance;
        private bool m_disposedValue;

        internal CFormPasswordField(IntPtr ptr, bool isFromCreate = false)
          : base(ptr) /// this is important because calling self destory will call destroy from base too!!! avoid that, and allow base to destroy
        {
            m_wgInstance = new(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CFormPasswordField()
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
        ~CFormPasswordField()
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
        /// Control the bounding box of a password form field.<br/>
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
        /// Control the maximum number of characters of the password field; 0 for no limit.<br/>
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
        /// Control the default value of the password field.<br/>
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
        /// Control the alternate name of a password form field.<br/>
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
        /// Control the value of the password field.<br/>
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
