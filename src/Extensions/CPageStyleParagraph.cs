/*
 * Wraps one native paragraph-style object behind managed properties. Every getter and setter
 * forwards to the WGPageStyleParagraph held in m_wgInstance, then calls GC.KeepAlive(this) in a
 * finally block. An instance either attaches to an existing pointer through the internal
 * constructor or has the wrapper Create a new object through the public constructor. Dispose and
 * the finalizer share one guarded release path that calls Destroy once and nulls the wrapper, so
 * no member may be used after either has run.
 */
using System;

namespace IDRSNET
{
    public class CPageStyleParagraph : CIDRSObj, IDisposable
    {
        /// <summary>
        /// Sole link to the native object. GetPointer, SetPointer and every property dereference
        /// it, and it becomes null after Destroy.
        /// </summary>
        WGPageStyleParagraph m_wgInstance;

        /// <summary>
        /// Attaches to an existing native pointer instead of creating one; ptr and isFromCreate
        /// reach the wrapper unchanged.
        /// </summary>
        internal CPageStyleParagraph(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGPageStyleParagraph(ptr, isFromCreate);
        }

        public CPageStyleParagraph()
        {
            try
            {
                m_wgInstance = new WGPageStyleParagraph();
                // Create's result is not kept in this class; GetPointer always reads the pointer
                // back from the wrapper.
                m_wgInstance.Create();
            }
            finally
            {
                 // Running KeepAlive in finally keeps this instance reachable until the native
                 // call has returned, even if Create throws, so the finalizer cannot Destroy the
                 // wrapper mid-call.
                 GC.KeepAlive(this);
            }
        }

        #region IDisposable Support

        /// <summary>
        /// Guard shared by the finalizer and Dispose. Once it is true both skip Destroy, so a
        /// second Dispose does nothing beyond SuppressFinalize.
        /// </summary>
        private bool m_disposedValue = false;
        /// <summary>
        /// Runs only if Dispose was never called, since Dispose suppresses finalization; it
        /// releases the native object with the same steps as Dispose.
        /// </summary>
        ~CPageStyleParagraph()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        public virtual void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }

            // Called even when already disposed; it stops a later finalizer run, which would skip
            // Destroy anyway because of the guard.
            GC.SuppressFinalize(this);
        }

      /// <summary>
      /// Returns the pointer held by the wrapper. After Dispose m_wgInstance is null and this call
      /// throws NullReferenceException.
      /// </summary>
      internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        /// <summary>
        /// Replaces the pointer inside the existing wrapper; this method does not call Destroy on
        /// the previous native object.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

        #endregion

        #region Getter and Setter functions

        /// <summary>
        /// Read and written straight through the wrapper with no caching, so a get right after a
        /// set returns whatever the wrapper reports.
        /// </summary>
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
        /// Kept apart from Font; in this class, setting one does not touch the other.
        /// </summary>
        public CPageStyleFont DropCapFont
        {
            get
            {
                try
                {
                    return m_wgInstance.GetDropCapFont();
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
                    m_wgInstance.SetDropCapFont(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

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
        /// Signed int, so negative values pass to the wrapper unchecked; this class applies no
        /// range test.
        /// </summary>
        public int FirstLineIndentation
        {
            get
            {
                try
                {
                    return m_wgInstance.GetFirstLineIndentation();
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
                    m_wgInstance.SetFirstLineIndentation(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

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

        public int LineHeight
        {
            get
            {
                try
                {
                    return m_wgInstance.GetLineHeight();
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
                    m_wgInstance.SetLineHeight(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The tabulation array is handed over and returned exactly as the wrapper provides it; the
        /// getter builds no new array here.
        /// </summary>
        public CIDRSObjArray<CPageStyleTabulation> PageStyleTabulations
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPageStyleTabulations();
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
                    m_wgInstance.SetPageStyleTabulations(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        public CMarginInfo Margins
        {
            get
            {
                try
                {
                    return m_wgInstance.GetMargins();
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
                    m_wgInstance.SetMargins(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        public CPageStyleFont Font
        {
            get
            {
                try
                {
                    return m_wgInstance.GetFont();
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
                    m_wgInstance.SetFont(value);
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
