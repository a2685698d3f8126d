/*
 * Holds the style values of a text element in a native object behind m_wgInstance. These are a
 * font, colors, a baseline, a direction, flags for bold, italic, underline, subscript and
 * superscript, and an indexed list of blob cleanup rectangles. Unlike the CIDRSObj-based styles it
 * derives from no base type, so GetPointer and SetPointer are declared virtual here rather than
 * overriding. Every call forwards to the wrapper inside try/finally and then keeps the instance
 * alive. Dispose or the finalizer destroys the native object once.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// Not a CIDRSObj, so it cannot be passed where a CIDRSObj is expected.
    /// </summary>
    public class CPageStyleTextElement : IDisposable
    {
        WGPageStyleTextElement m_wgInstance;

        internal CPageStyleTextElement(IntPtr ptr, bool isFromCreate = false)
        {
            // Attaches to an existing native object; nothing is created.
            m_wgInstance = new WGPageStyleTextElement(ptr, isFromCreate);
        }

        /// <summary>
        /// Creates a new native object. Create's result is not kept here, and the finally keeps
        /// this reachable until Create has returned.
        /// </summary>
        public CPageStyleTextElement()
        {
            try
            {
                m_wgInstance = new WGPageStyleTextElement();
                m_wgInstance.Create();
            }
            finally
            {
                 GC.KeepAlive(this);
            }
        }

        #region IDisposable Support

        /// <summary>
        /// One guard for both release paths, so Destroy runs at most once.
        /// </summary>
        private bool m_disposedValue = false;
        /// <summary>
        /// Runs only when Dispose never ran.
        /// </summary>
        ~CPageStyleTextElement()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// The first call destroys and nulls the wrapper; later calls skip that and only repeat
        /// SuppressFinalize. Any member used afterwards throws NullReferenceException.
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
      /// Virtual, not override, because the class has no base type declaring it; a derived class
      /// can replace it.
      /// </summary>
      internal virtual IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        /// <summary>
        /// Changes the wrapper's pointer only; the prior native object is not destroyed here.
        /// </summary>
        internal virtual void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

        #endregion

        #region Getter and Setter functions

        /// <summary>
        /// The index passes straight to the wrapper. This class does no bounds test against
        /// BlobCleanupRectanglesCount, so what an out-of-range index does is left to the wrapper.
        /// </summary>
        public CIDRSRect GetBlobCleanupRectangleAt(int iIndex)
        {
            try
            {
                return m_wgInstance.GetBlobCleanupRectangleAt(iIndex);
            }
            finally
            {
                 GC.KeepAlive(iIndex);
                 GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Hands the rectangle to the wrapper; this instance stays reachable until the call
        /// returns, even if it throws.
        /// </summary>
        public void AddBlobCleanupRectangle(CIDRSRect stRectangle)
        {
            try
            {
                m_wgInstance.AddBlobCleanupRectangle( stRectangle);
            }
            finally
            {
                 GC.KeepAlive(stRectangle);
                 GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Replaces the rectangle at iIndex; the index and rectangle go to the wrapper unchecked.
        /// </summary>
        public void SetBlobCleanupRectangleAt(int iIndex, CIDRSRect stRectangle)
        {
            try
            {
                m_wgInstance.SetBlobCleanupRectangleAt( iIndex,  stRectangle);
            }
            finally
            {
                 GC.KeepAlive(iIndex);
                 GC.KeepAlive(stRectangle);
                 GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The index is not checked against the count here; the wrapper decides what an invalid
        /// index does.
        /// </summary>
        public void RemoveBlobCleanupRectangleAt(int iIndex)
        {
            try
            {
                m_wgInstance.RemoveBlobCleanupRectangleAt( iIndex);
            }
            finally
            {
                 GC.KeepAlive(iIndex);
                 GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The boolean getters call the wrapper's Is* methods rather than Get*, but work the same
        /// way: one native read per access, with no cache.
        /// </summary>
        public bool FixedFont
        {
            get
            {
                try
                {
                    return m_wgInstance.IsFixedFont();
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
                    m_wgInstance.SetFixedFont(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The font object comes from the wrapper. Setting it is separate from Bold, Italic and the
        /// other flags in this class.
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

        /// <summary>
        /// Bold is its own flag, independent of FontStyle in this class.
        /// </summary>
        public bool Bold
        {
            get
            {
                try
                {
                    return m_wgInstance.IsBold();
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
                    m_wgInstance.SetBold(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// UnderlineStart, UnderlineEnd and Underlined are three independent flags here; setting
        /// one does not change the others in this class.
        /// </summary>
        public bool UnderlineEnd
        {
            get
            {
                try
                {
                    return m_wgInstance.IsUnderlineEnd();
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
                    m_wgInstance.SetUnderlineEnd(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        public bool DropCapital
        {
            get
            {
                try
                {
                    return m_wgInstance.IsDropCapital();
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
                    m_wgInstance.SetDropCapital(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Signed int, forwarded without a range check.
        /// </summary>
        public int Baseline
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBaseline();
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
                    m_wgInstance.SetBaseline(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The enum is forwarded without conversion.
        /// </summary>
        public TextDirection TextDirection
        {
            get
            {
                try
                {
                    return m_wgInstance.GetTextDirection();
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
                    m_wgInstance.SetTextDirection(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Has no setter. In this class the list changes only through AddBlobCleanupRectangle,
        /// SetBlobCleanupRectangleAt and RemoveBlobCleanupRectangleAt.
        /// </summary>
        public int BlobCleanupRectanglesCount
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBlobCleanupRectanglesCount();
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        public bool Underlined
        {
            get
            {
                try
                {
                    return m_wgInstance.IsUnderlined();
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
                    m_wgInstance.SetUnderlined(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        public CIDRSColor ForegroundColor
        {
            get
            {
                try
                {
                    return m_wgInstance.GetForegroundColor();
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
                    m_wgInstance.SetForegroundColor(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Background and foreground colors are independent properties, each with its own wrapper
        /// call.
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

        public bool Italic
        {
            get
            {
                try
                {
                    return m_wgInstance.IsItalic();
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
                    m_wgInstance.SetItalic(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Subscript and Superscript are separate flags; this class does not clear one when the
        /// other is set.
        /// </summary>
        public bool Subscript
        {
            get
            {
                try
                {
                    return m_wgInstance.IsSubscript();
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
                    m_wgInstance.SetSubscript(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        public bool UnderlineStart
        {
            get
            {
                try
                {
                    return m_wgInstance.IsUnderlineStart();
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
                    m_wgInstance.SetUnderlineStart(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Like Subscript, it is read fresh from the wrapper each time.
        /// </summary>
        public bool Superscript
        {
            get
            {
                try
                {
                    return m_wgInstance.IsSuperscript();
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
                    m_wgInstance.SetSuperscript(value);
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
