/*
 * Exposes a table-cell style backed by a native object held in m_wgInstance: a border flag, width
 * and color for each side, plus padding, alignment, background and font. Each accessor forwards
 * one call and then runs GC.KeepAlive(this) in a finally block, so the object is not finalized
 * while the native call runs. The public constructor creates the native object through the wrapper
 * and the internal one attaches to an existing pointer. Dispose or the finalizer destroys the
 * object once.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// Each side has three separate properties, for example LeftBorder, LeftBorderWidth and
    /// LeftBorderColor. This class links none of them, so enabling a border and giving it a width
    /// are distinct calls.
    /// </summary>
    public class CPageStyleTableCell : CIDRSObj, IDisposable
    {
        /// <summary>
        /// Null after Dispose or finalization; every member dereferences it without a check.
        /// </summary>
        WGPageStyleTableCell m_wgInstance;

        /// <summary>
        /// Used when the native cell style already exists; ptr and isFromCreate reach the wrapper
        /// as given.
        /// </summary>
        internal CPageStyleTableCell(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGPageStyleTableCell(ptr, isFromCreate);
        }

        public CPageStyleTableCell()
        {
            try
            {
                m_wgInstance = new WGPageStyleTableCell();
                // Whatever Create returns is not kept here; GetPointer asks the wrapper.
                m_wgInstance.Create();
            }
            finally
            {
                 // The finally block runs even if Create throws, so this instance stays reachable
                 // until the native call is over.
                 GC.KeepAlive(this);
            }
        }

        #region IDisposable Support

        /// <summary>
        /// Shared by the finalizer and Dispose, so Destroy runs at most once per instance.
        /// </summary>
        private bool m_disposedValue = false;
        /// <summary>
        /// Runs only when Dispose was never called, and releases the native object with the same
        /// guarded steps.
        /// </summary>
        ~CPageStyleTableCell()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Virtual, so a derived class can override it. This body destroys and nulls the wrapper
        /// once and suppresses finalization on every call.
        /// </summary>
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

      /// <summary>
      /// After Dispose this throws NullReferenceException, since the wrapper field is null.
      /// </summary>
      internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        /// <summary>
        /// Changes which native object the wrapper points at; this method does not destroy the
        /// previous one.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

        #endregion

        #region Getter and Setter functions

        /// <summary>
        /// The width is a plain int forwarded unchanged; setting it does not switch LeftBorder on
        /// here.
        /// </summary>
        public int LeftBorderWidth
        {
            get
            {
                try
                {
                    return m_wgInstance.GetLeftBorderWidth();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetLeftBorderWidth(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The color reaches the wrapper as passed; it is not checked against LeftBorder.
        /// </summary>
        public CIDRSColor LeftBorderColor
        {
            get
            {
                try
                {
                    return m_wgInstance.GetLeftBorderColor();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetLeftBorderColor(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Flag only; the width and color for the right side are set through RightBorderWidth and
        /// RightBorderColor.
        /// </summary>
        public bool RightBorder
        {
            get
            {
                try
                {
                    return m_wgInstance.GetRightBorder();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetRightBorder(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Independent of BottomBorder: setting the width to 2, for example, leaves BottomBorder
        /// unchanged in this class.
        /// </summary>
        public int BottomBorderWidth
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBottomBorderWidth();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetBottomBorderWidth(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Signed, so negative padding is not rejected in this class.
        /// </summary>
        public int LeftPadding
        {
            get
            {
                try
                {
                    return m_wgInstance.GetLeftPadding();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetLeftPadding(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The getter calls GetTopBorder on the wrapper on every read; no value is cached.
        /// </summary>
        public bool TopBorder
        {
            get
            {
                try
                {
                    return m_wgInstance.GetTopBorder();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetTopBorder(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Returns whatever CPageStyleFont the wrapper gives, without caching; the setter hands the
        /// caller's object to the wrapper.
        /// </summary>
        public CPageStyleFont FontStyle
        {
            get
            {
                try
                {
                    return m_wgInstance.GetFontStyle();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetFontStyle(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        public CIDRSColor TopBorderColor
        {
            get
            {
                try
                {
                    return m_wgInstance.GetTopBorderColor();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetTopBorderColor(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Signed int forwarded unchanged, under the same rule as the other three border widths.
        /// </summary>
        public int TopBorderWidth
        {
            get
            {
                try
                {
                    return m_wgInstance.GetTopBorderWidth();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetTopBorderWidth(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        public bool LeftBorder
        {
            get
            {
                try
                {
                    return m_wgInstance.GetLeftBorder();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetLeftBorder(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Set through a wrapper call separate from HorizontalAlignment, so the two can be set in
        /// any order.
        /// </summary>
        public VerticalAlignment VerticalAlignment
        {
            get
            {
                try
                {
                    return m_wgInstance.GetVerticalAlignment();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetVerticalAlignment(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Pairs with LeftPadding; each value is held natively, not in this class.
        /// </summary>
        public int RightPadding
        {
            get
            {
                try
                {
                    return m_wgInstance.GetRightPadding();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetRightPadding(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The background color is independent of the four border colors here.
        /// </summary>
        public CIDRSColor BackgroundColor
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBackgroundColor();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetBackgroundColor(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        public CIDRSColor BottomBorderColor
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBottomBorderColor();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetBottomBorderColor(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Uses the same HorizontalAlignment enum as the paragraph and tabulation styles, forwarded
        /// without conversion.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                try
                {
                    return m_wgInstance.GetHorizontalAlignment();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetHorizontalAlignment(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Together with TopBorder, LeftBorder and RightBorder it completes the four side flags,
        /// each read through the wrapper on every access.
        /// </summary>
        public bool BottomBorder
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBottomBorder();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetBottomBorder(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Any int, including zero or a negative value, reaches the wrapper; this class enforces no
        /// minimum.
        /// </summary>
        public int RightBorderWidth
        {
            get
            {
                try
                {
                    return m_wgInstance.GetRightBorderWidth();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetRightBorderWidth(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Like the other side properties it holds no local copy, so two reads can differ if the
        /// native object changes between them.
        /// </summary>
        public CIDRSColor RightBorderColor
        {
            get
            {
                try
                {
                    return m_wgInstance.GetRightBorderColor();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetRightBorderColor(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        #endregion
    }
}
