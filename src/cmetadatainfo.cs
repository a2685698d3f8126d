/*
 * Holds document metadata as string fields kept by a native object, reached through a
 * WGMetadataInfo in m_wgInstance. Each property getter and setter forwards to the matching Get or
 * Set call on the wrapper and keeps this object alive until that call returns. The public
 * constructor creates a new native object, while the internal one attaches to an existing pointer.
 * Dispose and the finalizer share one guarded clean-up, after which the wrapper reference is null
 * and every property throws NullReferenceException.
 */
using System;

namespace IDRSNET
{
    public class CMetadataInfo : IDisposable
    {
        /// <summary>
        /// The only path to the native object, used by all twelve properties.
        /// </summary>
        private WGMetadataInfo m_wgInstance;

        /// <summary>
        /// Becomes true on the first clean-up, so Destroy is not called a second time by either
        /// Dispose or the finalizer.
        /// </summary>
        private bool m_disposedValue;


        /// <summary>
        /// isFromCreate is forwarded to the wrapper as given. There is no base class here to
        /// receive the pointer, unlike the image-operation classes.
        /// </summary>
        internal CMetadataInfo(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGMetadataInfo(ptr, isFromCreate);
        }


        /// <summary>
        /// Creates the native object with no arguments, and no metadata field is given a value by
        /// this constructor.
        /// </summary>
        public CMetadataInfo()
        {
            try
            {

                m_wgInstance = new WGMetadataInfo();
                m_wgInstance.Create();

            }
            finally
            {
                GC.KeepAlive(this);
            }
        }


        ~CMetadataInfo()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Virtual, so a subclass can extend clean-up. GC.SuppressFinalize runs on every call, even
        /// after the first.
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
        /// Both pointer accessors are virtual and touch only the wrapper.
        /// </summary>
        internal virtual IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal virtual void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }


        /// <summary>
        /// Nothing is cached in this class, so every get asks the wrapper again and returns
        /// whatever it currently reports, including after a set.
        /// </summary>
        public string Category
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetCategory());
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
                    m_wgInstance.SetCategory(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// Comment and Description are separate values, each with its own Get and Set call on the
        /// wrapper.
        /// </summary>
        public string Comment
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetComment());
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
                    m_wgInstance.SetComment(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        public string Description
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetDescription());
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
                    m_wgInstance.SetDescription(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// Producer and Creator are distinct fields, and assigning one here makes no call that
        /// touches the other.
        /// </summary>
        public string Producer
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetProducer());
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
                    m_wgInstance.SetProducer(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        public string Creator
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetCreator());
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
                    m_wgInstance.SetCreator(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// Company, Author and Manager follow the same forward-and-keep-alive pattern as every
        /// other field.
        /// </summary>
        public string Company
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetCompany());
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
                    m_wgInstance.SetCompany(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        public string Author
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetAuthor());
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
                    m_wgInstance.SetAuthor(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// Kept as a string, not a DateTime. The setter passes the text on unchanged, and this
        /// class does no parsing or formatting, so the accepted format is whatever the wrapper
        /// takes.
        /// </summary>
        public string CreationTime
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetCreationTime());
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
                    m_wgInstance.SetCreationTime(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        public string Manager
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetManager());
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
                    m_wgInstance.SetManager(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        public string Title
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetTitle());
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
                    m_wgInstance.SetTitle(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// A single string, and this class neither splits nor joins keywords, so choosing any
        /// separator is left to the caller.
        /// </summary>
        public string Keywords
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetKeywords());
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
                    m_wgInstance.SetKeywords(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// Like the others, both accessors keep this alive until the wrapper call returns, so the
        /// finalizer cannot destroy the native object mid-call.
        /// </summary>
        public string Subject
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetSubject());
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
                    m_wgInstance.SetSubject(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
