/*
 * Writes documents or page sets to an output through a private WGDocumentWriter wrapper. The nine
 * Save overloads cover three destinations (file path, Stream or IStreamFactory) crossed with three
 * sources (CDocument, CIDRSObjArray<CPage> or CPage[]), and each returns the wrapper's IDRS_ERROR
 * as is. The progress and font callbacks, OutputParams and the memory limit are properties on the
 * wrapper, set before a Save. Every call keeps its arguments and this object reachable with
 * GC.KeepAlive until it returns. Destroy runs once, from Dispose or else from the finalizer.
 */
using System;


namespace IDRSNET
{
    public   class CDocumentWriter : IDisposable
    {
        /// <summary>
        /// Null once Destroy has run, so Save and the properties are only valid before disposal.
        /// </summary>
        private WGDocumentWriter m_wgInstance;
        /// <summary>
        /// Makes Destroy run at most once.
        /// </summary>
        private Boolean m_disposedValue;

        internal CDocumentWriter(IntPtr ptr, Boolean isFromCreate = false)
        {
            m_wgInstance = new WGDocumentWriter(ptr, isFromCreate);
        }

        /// <summary>
        /// Creates the writer for argIDRS alone.
        /// </summary>
        public CDocumentWriter(CIDRS argIDRS)
        {
        try {
                m_wgInstance = new WGDocumentWriter();
                m_wgInstance.Create(argIDRS);
            } finally {
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Also passes an image plugin to Create. The plugin is kept reachable only until Create
        /// returns; keeping it alive afterwards is up to the caller.
        /// </summary>
        public CDocumentWriter(CIDRS argIDRS, IBaseImagePlugin argImagePlugin)
        {
        try {
                m_wgInstance = new WGDocumentWriter();
                m_wgInstance.Create(argIDRS, argImagePlugin);
            } finally {
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(argImagePlugin);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This constructor makes no native writer.
        /// </summary>
        internal CDocumentWriter()
        {
            m_wgInstance = new WGDocumentWriter();
        }


        /// <summary>
        /// Runs only when Dispose never suppressed finalization.
        /// </summary>
        ~CDocumentWriter()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }



        /// <summary>
        /// Virtual, so subclasses may extend it; a repeated call skips Destroy.
        /// </summary>
        public virtual void Dispose()
        {
            if (m_disposedValue == false)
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


        /// <summary>
        /// Only the wrapper keeps the pointer, because this class has no base handle.
        /// </summary>
        internal virtual void SetPointer(System.IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

        /// <summary>
        /// The path string and the document are both kept reachable until the wrapper's Save
        /// returns.
        /// </summary>
        public IDRS_ERROR Save(String strOutputFilePath, CDocument argDocument)
        {
        try {
                return m_wgInstance.Save(strOutputFilePath, argDocument);
            } finally {
                GC.KeepAlive(strOutputFilePath);
                GC.KeepAlive(argDocument);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The Stream is kept alive only for the duration of the call; closing it is left to the
        /// caller.
        /// </summary>
        public IDRS_ERROR Save(System.IO.Stream argOutputStream, CDocument argDocument)
        {
        try {
                return m_wgInstance.Save(argOutputStream, argDocument);
            } finally {
                GC.KeepAlive(argOutputStream);
                GC.KeepAlive(argDocument);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Saves a typed page array instead of a document, so document-level metadata is not part
        /// of this argument.
        /// </summary>
        public IDRS_ERROR Save(String strOutputFilePath, CIDRSObjArray<CPage> argPageArray)
        {
        try {
                return m_wgInstance.Save(strOutputFilePath, argPageArray);
            } finally {
                GC.KeepAlive(strOutputFilePath);
                GC.KeepAlive(argPageArray);
                GC.KeepAlive(this);
            }
        }

        public IDRS_ERROR Save(System.IO.Stream argOutputStream, CIDRSObjArray<CPage> argPageArray)
        {
        try {
                return m_wgInstance.Save(argOutputStream, argPageArray);
            } finally {
                GC.KeepAlive(argOutputStream);
                GC.KeepAlive(argPageArray);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Takes a plain CPage[]; the array itself is kept reachable during the call.
        /// </summary>
        public IDRS_ERROR Save(String strOutputFilePath, CPage[] xargPageBuffer)
        {
        try {
                return m_wgInstance.Save(strOutputFilePath, xargPageBuffer);
            } finally {
                GC.KeepAlive(strOutputFilePath);
                GC.KeepAlive(xargPageBuffer);
                GC.KeepAlive(this);
            }
        }

        public IDRS_ERROR Save(System.IO.Stream argOutputStream, CPage[] xargPageBuffer)
        {
        try {
                return m_wgInstance.Save(argOutputStream, xargPageBuffer);
            } finally {
                GC.KeepAlive(argOutputStream);
                GC.KeepAlive(xargPageBuffer);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Passes an IStreamFactory, letting the wrapper obtain its output streams from the
        /// caller's factory.
        /// </summary>
        public IDRS_ERROR Save(IStreamFactory argStreamFactory, CDocument argDocument)
        {
        try {
                return m_wgInstance.Save(argStreamFactory, argDocument);
            } finally {
                GC.KeepAlive(argStreamFactory);
                GC.KeepAlive(argDocument);
                GC.KeepAlive(this);
            }
        }

        public IDRS_ERROR Save(IStreamFactory argStreamFactory, CIDRSObjArray<CPage> argPageArray)
        {
        try {
                return m_wgInstance.Save(argStreamFactory, argPageArray);
            } finally {
                GC.KeepAlive(argStreamFactory);
                GC.KeepAlive(argPageArray);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The last of the nine overloads, pairing the stream factory with a plain CPage array.
        /// </summary>
        public IDRS_ERROR Save(IStreamFactory argStreamFactory, CPage[] xargPageBuffer)
        {
        try {
                return m_wgInstance.Save(argStreamFactory, xargPageBuffer);
            } finally {
                GC.KeepAlive(argStreamFactory);
                GC.KeepAlive(xargPageBuffer);
                GC.KeepAlive(this);
            }
        }

    /// <summary>
    /// The progress callback lives on the wrapper, so setting it before Save makes it visible to
    /// that call.
    /// </summary>
    public   IProgressDocumentWriting OutputProgressCallback
        {
            get
            {try {
                    return m_wgInstance.GetOutputProgressCallback();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetOutputProgressCallback(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// Font data provider, stored and fetched through the wrapper in the same way.
    /// </summary>
    public   IFontDataProviderCallback FontDataProvider
        {
            get
            {try {
                    return m_wgInstance.GetFontDataProvider();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetFontDataProvider(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// Typed as the COutputParams base, so subclasses such as CDocxOutputParams can be assigned.
    /// </summary>
    public   COutputParams OutputParams
        {
            get
            {try {
                    return m_wgInstance.GetOutputParams();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetOutputParams(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// Unsigned 64-bit, so the limit cannot be negative, and values beyond 4 GB are allowed.
    /// </summary>
    public   UInt64 DocumentMaxMemoryConsumption
        {
            get
            {try {
                    return m_wgInstance.GetDocumentMaxMemoryConsumption();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetDocumentMaxMemoryConsumption(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    }
}
