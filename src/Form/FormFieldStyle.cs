using System;

namespace IDRSNET
{
    /// <summary>
    /// Style of a form field.
    /// </summary>
    public class CFormFieldStyle : CIDRSObj, IDisposable
    {
        private WGFormFieldStyle m_wgInstance;
        private bool m_disposedValue;

        internal CFormFieldStyle(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CFormFieldStyle()
        {
            try
            {
                m_wgInstance = new();
                m_wgInstance.Create();
            }
            finally { GC.KeepAlive(this); }
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~CFormFieldStyle()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;

                m_disposedValue = true;
            }
        }


        /// <inheritdoc cref="IDisposable.Dispose"/>
        public virtual void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;

                m_disposedValue = true;
            }

            GC.SuppressFinalize(this);
        }


        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

        /// <summary>
        /// Control the border color of a form field.<br/>
        /// <b>Setters:</b><br/>
        /// <see cref="CFormFieldStyle.HasBorderColor components"/> are automatically set to true.<br/><br/>
        /// <b>Getter:</b><br/>
        /// If <see cref="HasBorderColor"/> is true, the real value will be returned.
        /// Otherwise, value would be black.
        /// </summary>
        /// <inheritdoc cref="CIDRSColor"/>
        public CIDRSColor BorderColor
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBorderColor();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetBorderColor(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control if this form field has a text color.
        /// </summary>
        public bool HasTextColor
        {
            get
            {
                try
                {
                    return m_wgInstance.GetHasTextColor();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetHasTextColor(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control the text color of a form field. When the set text color is not RGB or gray,
        /// it will be translated to:<br/>
        /// T-type -> white.<br/>
        /// A-type -> gray if 0 &lt; [A] &lt; 1, black if [A] &gt;= 1, white if [A] &lt;= 0.<br/>
        /// K-type -> gray if 0 &lt; [K] &lt; 1, black if [K] &gt;= 1, white if [K] &lt;= 0.<br/>
        /// RGB-type -> black if [R,G,B] == [0,0,0], white if [R,G,B] == [1,1,1], red if [R,G,B] == [1,0,0], green if [R,G,B] == [0,1,0], blue if [R,G,B] == 0,0,1], and {@link IDRS_EXTENSIONS COLOR_TRANSLATOR_FOR_UNDEFINED_COLOR_SPACE} otherwise for [R, G, B] are floating-point values between (0,1).
        /// CMYK-type -> black if [C,M,Y,K] == [0,0,0,1], white if [C,M,Y,K] == [0,0,0,0], blue if [C,M,Y,K] == [1,1,0,0], red if [C,M,Y,K] == [0,1,1,0], green if [C,M,Y,K] == [1,0,1,0], and {@link IDRS_EXTENSIONS COLOR_TRANSLATOR_FOR_UNDEFINED_COLOR_SPACE} otherwise for [C, M, Y, K] are floating-point values between (0,1).<br/><b>Setters:</b><br/>
        /// <see cref="CFormFieldStyle.HasTextColor components"/> is automatically set to true.<br/><br/>
        /// <b>Getter:</b><br/>
        /// If <see cref="HasTextColor"/> is true, the real value will be returned.
        /// Otherwise, it would be black.
        /// </summary>
        /// <inheritdoc cref="CIDRSColor"/>
        public CIDRSColor TextColor
        {
            get
            {
                try
                {
                    return m_wgInstance.GetTextColor();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetTextColor(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control if this form field has a border color.<br/>
        /// This property gets reset to <c>false</c> automatically when calling <see cref="BorderColor"/> with
        /// a <c>CIDRSColor</c> that is empty or has <see cref="CIDRSColor.GetColorSpaceType() NOCOLOR"/> type.
        /// </summary>
        public bool HasBorderColor
        {
            get
            {
                try
                {
                    return m_wgInstance.GetHasBorderColor();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetHasBorderColor(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control the text alignment of a text field.<br/>
        /// <b>Default value:</b> FormFieldTextAlignment.FFTAlign_Left.
        /// </summary>
        public FormFieldTextAlignment TextAlignment
        {
            get
            {
                try
                {
                    return m_wgInstance.GetTextAlignment();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetTextAlignment(ref value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control if this form field has a background color.<br/>
        /// This property gets reset to <c>false</c> automatically when calling <see cref="BackgroundColor"/> with
        /// a <c>CIDRSColor</c> that is empty or has <see cref="CIDRSColor.GetColorSpaceType() NOCOLOR"/> type.
        /// </summary>
        public bool HasBackgroundColor
        {
            get
            {
                try
                {
                    return m_wgInstance.GetHasBackgroundColor();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetHasBackgroundColor(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control the border width of a form field.<br/>
        /// When set to 0, no border should be rendered.<br/>
        /// <b>Setters:</b><br/>
        /// When set to 0, some unused components will reset to default values automatically.<br/><br/>
        /// <b>Getter:</b><br/>
        /// If the border width is 0, the <see cref="BorderColor components"/> might be all 0's.
        /// </summary>
        public int BorderWidth
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBorderWidth();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetBorderWidth(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control the background color of a form field.<br/>
        /// <b>Getter:</b><br/>
        /// If <see cref="HasBackgroundColor"/> is true, the real value will be returned.
        /// Otherwise, it would be white.<br/>
        /// <b>Setters:</b><br/>
        /// <see cref="CFormFieldStyle.HasBackgroundColor components"/> are automatically set to true.
        /// </summary>
        /// <inheritdoc cref="CIDRSColor"/>
        public CIDRSColor BackgroundColor
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBackgroundColor();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetBackgroundColor(value);
                }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Control the border style of a form field.<br/>
        /// <b>Default value:</b> FormFieldBorderStyle.FFBS_Solid.
        /// </summary>
        public FormFieldBorderStyle BorderStyle
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBorderStyle();
                }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try
                {
                    m_wgInstance.SetBorderStyle(ref value);
                }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
