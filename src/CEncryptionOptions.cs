/*
 * Holds encryption settings for output: an algorithm chosen at construction, two passwords, and
 * copy, text, edit and print permissions, all through a private WGEncryptionOptions wrapper. Each
 * property get or set calls the wrapper directly inside try/finally with GC.KeepAlive(this). The
 * class has no base, so the handle lives only in the wrapper. Destroy runs once, from Dispose or
 * else from the finalizer.
 */
using System;


namespace IDRSNET
{
    public   class CEncryptionOptions : IDisposable
    {
        /// <summary>
        /// Null after Destroy; all properties depend on it.
        /// </summary>
        private WGEncryptionOptions m_wgInstance;
        /// <summary>
        /// Makes sure Destroy is called only once.
        /// </summary>
        private Boolean m_disposedValue;

        internal CEncryptionOptions(IntPtr ptr, Boolean isFromCreate = false)
        {
            m_wgInstance = new WGEncryptionOptions(ptr, isFromCreate);
        }

        /// <summary>
        /// The algorithm passed here is the only way to set the level, which EncryptionLevel then
        /// reports read-only.
        /// </summary>
        public CEncryptionOptions(EncryptionAlgorithm evEncryptionAlgorithm)
        {
        try {
                m_wgInstance = new WGEncryptionOptions();
                m_wgInstance.Create(evEncryptionAlgorithm);
            } finally {
                GC.KeepAlive(evEncryptionAlgorithm);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Makes no native options object.
        /// </summary>
        internal CEncryptionOptions()
        {
            m_wgInstance = new WGEncryptionOptions();
        }


        /// <summary>
        /// Runs only if Dispose never happened.
        /// </summary>
        ~CEncryptionOptions()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }



        /// <summary>
        /// Calling it twice skips the second Destroy.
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
        /// Only the wrapper stores the pointer.
        /// </summary>
        internal virtual void SetPointer(System.IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

    /// <summary>
    /// True or false is passed straight to the wrapper; no default is set here.
    /// </summary>
    public   Boolean EnableContentCopy
        {
            get
            {try {
                    return m_wgInstance.GetEnableContentCopy();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetEnableContentCopy(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// EditPermission is an enum value, stored on the wrapper.
    /// </summary>
    public   EditPermission EditPermission
        {
            get
            {try {
                    return m_wgInstance.GetEditPermission();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetEditPermission(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// Passwords are stored only on the wrapper side; this class never holds a copy of its own.
    /// </summary>
    public   String UserPassword
        {
            get
            {try {
                    return m_wgInstance.GetUserPassword();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetUserPassword(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// The owner password is read and written in the same way as the user password.
    /// </summary>
    public   String OwnerPassword
        {
            get
            {try {
                    return m_wgInstance.GetOwnerPassword();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetOwnerPassword(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// Has no setter, because the algorithm comes only from the constructor.
    /// </summary>
    public   EncryptionAlgorithm EncryptionLevel
        {
            get
            {try {
                    return m_wgInstance.GetEncryptionLevel();
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// Print permission is stored on the wrapper like the edit permission.
    /// </summary>
    public   PrintPermission PrintPermission
        {
            get
            {try {
                    return m_wgInstance.GetPrintPermission();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetPrintPermission(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// The last flag, read and written directly through the wrapper.
    /// </summary>
    public   Boolean EnableTextAccess
        {
            get
            {try {
                    return m_wgInstance.GetEnableTextAccess();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetEnableTextAccess(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    }
}
