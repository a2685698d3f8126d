using System;

namespace IDRSNET
{
    /// <summary>
    /// Base class for form field.
    /// </summary>
    public class CFormField : CPageCustomData, IDisposable
    {
        private WGFormField m_wgInstance;
        private bool m_disposedValue;

        internal CFormField(IntPtr ptr, bool isFromCreate = false)
          : base(ptr) /// this is important because calling self destory will call destroy from base too!!! avoid that, and allow base to destroy
        {
            m_wgInstance = new(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="argFormFieldType">The form field type.</param>
        public CFormField(FormFieldType argFormFieldType)
        {
            try
            {
                m_wgInstance = new();
                IntPtr ptr = m_wgInstance.Create(argFormFieldType);
                base.SetPointer(ptr);
            }
            finally { GC.KeepAlive(argFormFieldType); GC.KeepAlive(this); }
        }

        /// <param name="argFormFieldType">The form field type.</param>
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="argBoundingBox">The bounding box of the form field.</param>
        public CFormField(FormFieldType argFormFieldType, CIDRSRect argBoundingBox)
        {
            try
            {
                m_wgInstance = new();
                IntPtr ptr = m_wgInstance.Create(argFormFieldType, argBoundingBox);
                base.SetPointer(ptr);
            }
            finally { GC.KeepAlive(argFormFieldType); GC.KeepAlive(argBoundingBox); GC.KeepAlive(this); }
        }

        internal CFormField()
        {
            m_wgInstance = new();
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~CFormField()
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
        /// Get the event form action of the form field.
        /// </summary>
        /// <param name="argEvent">The event.</param>
        /// <returns>The form action.</returns>
        public CFormAction GetFormAction(FormFieldEventType argEvent)
        {
            try
            {
                return m_wgInstance.GetFormAction(argEvent);
            }
            finally { GC.KeepAlive(argEvent); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Set the event form action of the form field.
        /// </summary>
        /// <param name="argEvent">The event.</param>
        /// <param name="argAction">Form action to be set.</param>
        public void SetFormAction(FormFieldEventType argEvent, CFormAction argAction)
        {
            try
            {
                m_wgInstance.SetFormAction(argEvent, argAction);
            }
            finally { GC.KeepAlive(argEvent); GC.KeepAlive(argAction); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Remove action from this form field related to this event.
        /// </summary>
        /// <param name="argEvent">Form field event.</param>
        public void UnbindFormAction(FormFieldEventType argEvent)
        {
            try
            {
                m_wgInstance.UnbindFormAction(argEvent);
            }
            finally { GC.KeepAlive(argEvent); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Control the style of a form field.
        /// </summary>
        public CFormFieldStyle Style
        {
            get
            {
                try
                {
                    return m_wgInstance.GetStyle();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetStyle(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Output the form field type.
        /// </summary>
        public FormFieldType FormFieldType
        {
            get
            {
                try
                {
                    return m_wgInstance.GetFormFieldType();
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control the calculation priority of a form field.<br/>
        /// <b>Default value:</b> 0.
        /// </summary>
        public int CalculationPriority
        {
            get
            {
                try
                {
                    return m_wgInstance.GetCalculationPriority();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetCalculationPriority(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// The name. If explicitly given,
        /// name must be non-empty string with at least one character.
        /// Otherwise, it must be left empty.
        /// </summary>
        public string Name
        {
            get
            {
                try
                {
                    return m_wgInstance.GetName();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetName(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control the parent of the form field.<br/>
        /// <b>Default value:</b> null.
        /// </summary>
        public CFormField Parent
        {
            get
            {
                try
                {
                    return m_wgInstance.GetParent();
                }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
