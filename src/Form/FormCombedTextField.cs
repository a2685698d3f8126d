using System;

namespace IDRSNET
{
    /// <summary>
    /// A combed text form field where each character occupies one unit of space.
    /// </summary>
    public class CFormCombedTextField : CFormField, IDisposable
    {
        private WGFormCombedTextField m_wgInstance;
        private bool m_disposedValue;

        internal CFormCombedTextField(IntPtr ptr, bool isFromCreate = false)
          : base(ptr) /// this is important because calling self destory will call destroy from base too!!! avoid that, and allow base to destroy
        {
            m_wgInstance = new(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CFormCombedTextField()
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
        ~CFormCombedTextField()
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
        /// Control the number of element parts in the text form field.<br/>
        /// <b>Default value:</b> 0.
        /// </summary>
        public uint PartsCount
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPartsCount();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetPartsCount(value);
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
        /// Control the value of the combed text field.<br/>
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
