using System;

namespace IDRSNET
{
    /// <summary>
    /// A licence for one IDRS module, and the extensions enabled with it.
    /// </summary>
    public class CIDRSLicense : IDisposable
    {
        #region Private members

        private WGIDRSLicense m_wgInstance;

        private bool m_disposedValue;

        #endregion

        internal CIDRSLicense(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGIDRSLicense(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor: an empty licence.
        /// </summary>
        public CIDRSLicense()
        {
            try
            {
                m_wgInstance = new WGIDRSLicense();
                m_wgInstance.Create();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="evModule">The module the licence is for</param>
        /// <param name="evLicenseType">The licence type</param>
        /// <param name="strSoftwareKey">The software key</param>
        public CIDRSLicense(Module evModule, LicenseType evLicenseType, string strSoftwareKey)
        {
            try
            {
                m_wgInstance = new WGIDRSLicense();
                m_wgInstance.Create(evModule, evLicenseType, strSoftwareKey);
            }
            finally
            {
                GC.KeepAlive(strSoftwareKey);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CIDRSLicense()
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

        internal IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

        /// <summary>
        /// The licence type.
        /// </summary>
        public LicenseType LicenseType
        {
            get
            {
                try
                {
                    return m_wgInstance.GetLicenseType();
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
                    m_wgInstance.SetLicenseType(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The module the licence is for.
        /// </summary>
        public Module Module
        {
            get
            {
                try
                {
                    return m_wgInstance.GetModule();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The software key.
        /// </summary>
        public string SoftwareKey
        {
            get
            {
                try
                {
                    return m_wgInstance.GetSoftwareKey();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The number of extensions enabled in the licence.
        /// </summary>
        public uint ExtensionCount
        {
            get
            {
                try
                {
                    return m_wgInstance.GetExtensionCount();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Whether the licence is empty.
        /// </summary>
        public bool IsNull
        {
            get
            {
                try
                {
                    return m_wgInstance.IsNull();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Tells whether an extension is enabled.
        /// </summary>
        /// <param name="eExtension">The extension</param>
        /// <returns>true if the extension is enabled</returns>
        public bool IsExtensionEnabled(Extension eExtension)
        {
            try
            {
                return m_wgInstance.IsExtensionEnabled(eExtension);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Gets the software key of an extension.
        /// </summary>
        /// <param name="eExtension">The extension</param>
        /// <returns>The software key</returns>
        public string GetExtensionSoftwareKey(Extension eExtension)
        {
            try
            {
                return m_wgInstance.GetExtensionSoftwareKey(eExtension);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Enables an extension with its software key.
        /// </summary>
        /// <param name="eExtension">The extension</param>
        /// <param name="strExtensionSoftwareKey">The extension's software key</param>
        public void EnableExtension(Extension eExtension, string strExtensionSoftwareKey)
        {
            try
            {
                m_wgInstance.EnableExtension(eExtension, strExtensionSoftwareKey);
            }
            finally
            {
                GC.KeepAlive(strExtensionSoftwareKey);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Disables an extension.
        /// </summary>
        /// <param name="eExtension">The extension</param>
        public void DisableExtension(Extension eExtension)
        {
            try
            {
                m_wgInstance.DisableExtension(eExtension);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Gets an enabled extension by its index.
        /// </summary>
        /// <param name="uiIndex">The index, below <see cref="ExtensionCount"/></param>
        /// <returns>The extension</returns>
        public Extension GetExtensionAt(uint uiIndex)
        {
            try
            {
                return m_wgInstance.GetExtensionAt(uiIndex);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }
    }
}
