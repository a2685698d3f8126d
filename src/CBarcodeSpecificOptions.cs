/*
 * Exposes the barcode type that a set of barcode options applies to, reading it through a
 * WGBarcodeSpecificOptions wrapper that holds the native pointer. As a CIDRSObj it overrides
 * GetPointer and SetPointer to hand out that wrapper's pointer and to replace it. Dispose and the
 * finalizer share one flag, so the wrapper is disposed at most once.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// Base class of the options specific to a barcode type.
    /// </summary>
    public class CBarcodeSpecificOptions : CIDRSObj, IDisposable
    {
        #region Private members

        private WGBarcodeSpecificOptions m_wgInstance;

        private bool m_disposedValue;

        #endregion

        internal CBarcodeSpecificOptions(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGBarcodeSpecificOptions(ptr, isFromCreate);
        }

        internal CBarcodeSpecificOptions()
        {
            m_wgInstance = new WGBarcodeSpecificOptions();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CBarcodeSpecificOptions()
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

        /// <summary>
        /// Overrides the CIDRSObj member, so code working on the base type gets this wrapper's
        /// pointer.
        /// </summary>
        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        /// <summary>
        /// Updates only this wrapper; no base SetPointer call is made here.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

        /// <summary>
        /// The barcode type these options are for.
        /// </summary>
        public BarcodeType BarcodeType
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBarcodeType();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
