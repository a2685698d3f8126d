/*
 * Carries per-page metadata: an interactive form, the original orientation and the detected
 * barcodes, all stored behind a WGPageMetadata wrapper that every property forwards to.
 * Construction either wraps an existing pointer or calls Create and passes the result to the
 * CPageCustomData base, so both levels address the same object. Teardown runs Destroy once, from
 * Dispose or the finalizer, and then sets the wrapper to null.
 */
using System;
using System.Collections.Generic;

namespace IDRSNET
{
    public class CPageMetadata : CPageCustomData, IDisposable
    {
        private WGPageMetadata m_wgInstance;
        private bool m_disposedValue;

        /// <summary>
        /// The caller's isFromCreate reaches only this class's wrapper; the base gets false.
        /// </summary>
        internal CPageMetadata(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGPageMetadata(ptr, isFromCreate);
        }

        public CPageMetadata()
        {
            try
            {
                m_wgInstance = new WGPageMetadata();
                IntPtr result = m_wgInstance.Create();
                // The explicit base call updates only CPageCustomData, leaving this class's
                // SetPointer override out of construction.
                base.SetPointer(result);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Reached only if Dispose never ran, since Dispose suppresses finalization.
        /// </summary>
        ~CPageMetadata()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        public override void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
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
            base.SetPointer(ptr);
        }

        /// <summary>
        /// Interactive form object
        /// </summary>
        public CPageInteractiveForm InteractiveForm
        {
            get
            {
                try
                {
                    // Each get asks the wrapper anew; the result is not cached in this class.
                    return m_wgInstance.GetInteractiveForm();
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
                    // The form object is handed to the wrapper as it is; this class keeps no
                    // reference of its own to it.
                    m_wgInstance.SetInteractiveForm(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Original page orientation
        /// </summary>
        public PageOrientation OriginalOrientation
        {
            get
            {
                try
                {
                    return m_wgInstance.GetOriginalOrientation();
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
                    m_wgInstance.SetOriginalOrientation(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// List of the barcodes detected on the page
        /// </summary>
        public CIDRSObjArray<CBarcode> Barcodes
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBarcodes();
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
                    // The barcode array is replaced through the wrapper in one call, and no copy
                    // is kept here.
                    m_wgInstance.SetBarcodes(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
