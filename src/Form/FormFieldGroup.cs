using System;

namespace IDRSNET
{
    /// <summary>
    /// A container for other form fields, i.e. a radio group.
    /// </summary>
    public class CFormFieldGroup : CFormField, IDisposable
    {
        private WGFormFieldGroup m_wgInstance;
        private bool m_disposedValue;

        internal CFormFieldGroup(IntPtr ptr, bool isFromCreate = false)
          : base(ptr) /// this is important because calling self destory will call destroy from base too!!! avoid that, and allow base to destroy
        {
            m_wgInstance = new(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CFormFieldGroup()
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
        ~CFormFieldGroup()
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
        /// Overridden Control the alternate name of a radio group.<br/>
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
        /// The read-only option items list. To change the list, use the <see cref="CIDRSObjArray{T}.Clear"/>, <see cref="CIDRSObjArray{T}.AddFormField"/> or <see cref="CIDRSObjArray{T}.RemoveFormField"/> functions.
        /// </summary>
        public CIDRSObjArray<CFormField> Children
        {
            get
            {
                try
                {
                    return m_wgInstance.GetChildren();
                }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
