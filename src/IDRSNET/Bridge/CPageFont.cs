/*
 * Exposes a font's family and PostScript names, bold, italic and Asian flags, family type and text
 * font set by forwarding each getter and setter to the WGPageFont wrapper held in m_wgInstance.
 * The internal constructor adopts an existing pointer, while the public constructor builds a new
 * wrapper and calls Create. Dispose and the finalizer share one guarded teardown that calls
 * Destroy once and sets the wrapper to null, so any member used afterwards dereferences null and
 * throws NullReferenceException. Every property wraps its call in try/finally with
 * GC.KeepAlive(this), so the finalizer cannot run while a wrapper call is in progress.
 */
using System;

namespace IDRSNET
{
    public class CPageFont : CIDRSObj, IDisposable
    {
        /// <summary>
        /// Holds all of this object's state; it is null after Dispose or finalization, which is the
        /// state m_disposedValue records.
        /// </summary>
        private WGPageFont m_wgInstance;
        /// <summary>
        /// Set once teardown has run, so a second Dispose, or the finalizer after Dispose, does not
        /// call Destroy again.
        /// </summary>
        private bool m_disposedValue;

        /// <summary>
        /// Adopts an existing pointer without calling Create; isFromCreate goes to the wrapper
        /// unchanged, and SetPointer is not called on this path.
        /// </summary>
        internal CPageFont(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGPageFont(ptr, isFromCreate);
        }

        public CPageFont()
        {
            try
            {
                m_wgInstance = new WGPageFont();
                // Create is what separates this constructor from the pointer-taking one, which
                // never calls it.
                m_wgInstance.Create();
            }
            finally
            {
                // Keeps the object reachable until Create returns, so the finalizer cannot start
                // Destroy while construction is still in progress.
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization; it
        /// repeats the same guarded teardown.
        /// </summary>
        ~CPageFont()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Safe to call repeatedly: the flag skips Destroy on later calls, while SuppressFinalize
        /// still runs each time. It is virtual, so a derived class can replace the teardown.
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
        /// Overrides CIDRSObj, so code holding the base type gets this font's pointer from the
        /// wrapper.
        /// </summary>
        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal override void SetPointer(IntPtr ptr)
        {
            // Only the wrapper is updated; the CIDRSObj implementation is not called.
            m_wgInstance.SetPointer(ptr);
        }

        /// <summary>
        /// Name of the font family
        /// </summary>
        public string FontFamilyName
        {
            get
            {
                try
                {
                    return m_wgInstance.GetFontFamilyName();
                }
                finally
                {
                    // KeepAlive after the call marks this object as still in use, so the finalizer
                    // cannot destroy the wrapper while GetFontFamilyName is running.
                    GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetFontFamilyName(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Whether this font is bold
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
        /// The PostScript name of the font
        /// </summary>
        public string FontPostscriptName
        {
            get
            {
                try
                {
                    return m_wgInstance.GetFontPostscriptName();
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
                    m_wgInstance.SetFontPostscriptName(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Getter and Setter for the value of the font family type
        /// </summary>
        public FontFamilyType FamilyType
        {
            get
            {
                try
                {
                    return m_wgInstance.GetFamilyType();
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
                    // value is passed by ref, but it is the setter's own parameter, so any change
                    // the wrapper makes to it is lost when the setter returns.
                    m_wgInstance.SetFamilyType(ref value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Whether this font is an asian font
        /// </summary>
        public bool Asian
        {
            get
            {
                try
                {
                    return m_wgInstance.IsAsian();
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
                    m_wgInstance.SetAsian(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Whether this font has Italic
        /// </summary>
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
        /// Text font set used for font info computation
        /// </summary>
        public FontInfoComputation TextFontSet
        {
            get
            {
                try
                {
                    return m_wgInstance.GetTextFontSet();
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
                    // Passed by value, unlike FamilyType above, which goes by ref.
                    m_wgInstance.SetTextFontSet(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
