using System;

namespace IDRSNET
{
    /// <summary>
    /// One button of a radio button form field; selecting it deselects the other buttons of its field.
    /// </summary>
    public class CFormRadioButtonItem : CFormField, IDisposable
    {
        private WGFormRadioButtonItem m_wgInstance;
        private bool m_disposedValue;

        internal CFormRadioButtonItem(IntPtr ptr, bool isFromCreate = false)
          : base(ptr) /// the base only wraps the pointer: this object destroys it
        {
            m_wgInstance = new(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CFormRadioButtonItem()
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
        ~CFormRadioButtonItem()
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
        /// Control the name (export value) of the radio button item.
        /// </summary>
        public new string Name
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
                finally { GC.KeepAlive(value); GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control the bounding box of the radio button item.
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
                finally { GC.KeepAlive(value); GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// The radio button field the item belongs to.
        /// </summary>
        public new CFormRadioButtonField Parent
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

        /// <summary>
        /// Control the style of the radio button item.
        /// </summary>
        public new CFormFieldStyle Style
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
                finally { GC.KeepAlive(value); GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Whether the item is selected. Select an item with <see cref="CFormRadioButtonField.SelectedItem"/>.
        /// </summary>
        public bool State
        {
            get
            {
                try
                {
                    return m_wgInstance.GetState();
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Whether the item is selected by default. Set it with <see cref="CFormRadioButtonField.DefaultSelectedItem"/>.
        /// </summary>
        public bool DefaultState
        {
            get
            {
                try
                {
                    return m_wgInstance.GetDefaultState();
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Get the event form action of the radio button item.
        /// </summary>
        /// <param name="argEvent">The event.</param>
        /// <returns>The form action.</returns>
        public new CFormAction GetFormAction(FormFieldEventType argEvent)
        {
            try
            {
                return m_wgInstance.GetFormAction(argEvent);
            }
            finally { GC.KeepAlive(argEvent); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Set the event form action of the radio button item.
        /// </summary>
        /// <param name="argEvent">The event.</param>
        /// <param name="argAction">Form action to be set.</param>
        public new void SetFormAction(FormFieldEventType argEvent, CFormAction argAction)
        {
            try
            {
                m_wgInstance.SetFormAction(argEvent, argAction);
            }
            finally { GC.KeepAlive(argEvent); GC.KeepAlive(argAction); GC.KeepAlive(this); }
        }

        /// <summary>
        /// Remove the form action bound to an event of the radio button item.
        /// </summary>
        /// <param name="argEvent">The event.</param>
        public new void UnbindFormAction(FormFieldEventType argEvent)
        {
            try
            {
                m_wgInstance.UnbindFormAction(argEvent);
            }
            finally { GC.KeepAlive(argEvent); GC.KeepAlive(this); }
        }
    }
}
