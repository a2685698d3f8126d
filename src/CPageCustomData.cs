/*
 * Attaches a byte array to a native page content object through a wrapper. Its base class stores a
 * raw handle, but this class keeps the handle in the wrapper and overrides GetPointer and
 * SetPointer to go there. It also adds disposal that releases the wrapper once.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// Base class of the page content objects that can carry custom data.
    /// </summary>
    public class CPageCustomData : CIDRSObj, IDisposable
    {
        #region Private members

        private WGPageCustomData m_wgInstance;

        private bool m_disposedValue;

        #endregion

        internal CPageCustomData(IntPtr ptr, bool isFromCreate = false)
        {
            // The base constructor taking a handle is not called, so CIDRSObj's own handle field
            // stays IntPtr.Zero; the overrides below leave that field unused by this class.
            m_wgInstance = new WGPageCustomData(ptr, isFromCreate);
        }

        internal CPageCustomData()
        {
            m_wgInstance = new WGPageCustomData();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CPageCustomData()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Dispose();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public virtual void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Dispose();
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
        /// The custom data attached to the object.
        /// </summary>
        public byte[] CustomData
        {
            get
            {
                try
                {
                    // The bytes are returned as the wrapper provides them; nothing in this class
                    // interprets their content.
                    return m_wgInstance.GetCustomData();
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
                    m_wgInstance.SetCustomData(value);
                }
                finally
                {
                    // Keeps the array reachable until the wrapper call returns.
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
