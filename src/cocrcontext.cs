/*
 * Holds OCR context settings in a native object reached through a WGOcrContext wrapper: languages,
 * text detection sensitivity, font info computation, character set and text type. Three public
 * constructors build it from one Language, a CIDRSObjArray of languages, or a plain Language
 * array, each forwarding to the matching Create overload. Every property is read-write and
 * forwards each get and set to the wrapper. IsEqual returns the wrapper's comparison with another
 * context. The same guarded Dispose and finalizer steps as the other wrappers release the native
 * object once.
 */
using System;

namespace IDRSNET
{
    public class COcrContext : IDisposable
    {
        /// <summary>
        /// Set to null by clean-up, after which every property and IsEqual throws
        /// NullReferenceException.
        /// </summary>
        private WGOcrContext m_wgInstance;

        private bool m_disposedValue;


        internal COcrContext(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGOcrContext(ptr, isFromCreate);
        }


        /// <summary>
        /// Single-language form, passing lLanguage straight to Create.
        /// </summary>
        public COcrContext(Language lLanguage)
        {
            try
            {

                m_wgInstance = new WGOcrContext();
                m_wgInstance.Create(lLanguage);

            }
            finally
            {
                GC.KeepAlive(lLanguage);
                GC.KeepAlive(this);
            }
        }


        public COcrContext(CIDRSObjArray<Language> xlLanguages)
        {
            try
            {

                m_wgInstance = new WGOcrContext();
                m_wgInstance.Create(xlLanguages);

            }
            finally
            {
                GC.KeepAlive(xlLanguages);
                GC.KeepAlive(this);
            }
        }


        /// <summary>
        /// Takes a plain array instead of a CIDRSObjArray and hands it to the wrapper as is. The
        /// array stays reachable until Create returns.
        /// </summary>
        public COcrContext(Language[] xlLanguages)
        {
            try
            {

                m_wgInstance = new WGOcrContext();
                m_wgInstance.Create(xlLanguages);

            }
            finally
            {
                GC.KeepAlive(xlLanguages);
                GC.KeepAlive(this);
            }
        }


        internal COcrContext()
        {
            m_wgInstance = new WGOcrContext();
        }


        ~COcrContext()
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
            GC.SuppressFinalize(this);
        }

        internal virtual IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal virtual void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }


        /// <summary>
        /// Delegates equality to the wrapper and keeps both contexts reachable during the call.
        /// Equals is not overridden, so == and Equals on COcrContext still compare references.
        /// </summary>
        public bool IsEqual(COcrContext argOcrContext)
        {
            try
            {
                return (m_wgInstance.IsEqual(argOcrContext));
            }
            finally
            {
                GC.KeepAlive(argOcrContext);
                GC.KeepAlive(this);
            }
        }


        /// <summary>
        /// Languages are changed by assigning a new array through the setter, which forwards it to
        /// the wrapper in one call.
        /// </summary>
        public CIDRSObjArray<Language> Languages
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetLanguages());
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
                    m_wgInstance.SetLanguages(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// The property shares its name and its spelling with its enum type, which C# allows.
        /// </summary>
        public TextDetectionSensivity TextDetectionSensivity
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetTextDetectionSensivity());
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
                    m_wgInstance.SetTextDetectionSensivity(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        public FontInfoComputation FontInfoComputation
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetFontInfoComputation());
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
                    m_wgInstance.SetFontInfoComputation(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// Passed through as a string, and this class does no check of it against Languages.
        /// </summary>
        public string CharacterSet
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetCharacterSet());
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
                    m_wgInstance.SetCharacterSet(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// Like the other properties, TextType is read from and written to the wrapper on each
        /// access, with no local copy.
        /// </summary>
        public TextType TextType
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetTextType());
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
                    m_wgInstance.SetTextType(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
