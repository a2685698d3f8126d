/*
 * Offers dither removal as an IBarcodeEnginePreprocess step that a barcode engine configuration
 * can hold in its preprocess list. A WGBarcodeEnginePreprocessDitherRemoval holds the native
 * pointer and does the work in Preprocess; this class forwards to it and releases the native
 * object once through Dispose or the finalizer.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// <para/>IBarcodeEnginePreprocess Implementation, which removes all the dithered noise from an image.
    /// </summary>
    public class CBarcodeEnginePreprocessDitherRemoval : IBarcodeEnginePreprocess, IDisposable
    {
        #region Constructor
        /// <summary>
        /// Wraps an existing native preprocess object without creating one; isFromCreate defaults
        /// to false.
        /// </summary>
        internal CBarcodeEnginePreprocessDitherRemoval(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGBarcodeEnginePreprocessDitherRemoval(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor: <see cref="IDRSNET.CBarcodeEnginePreprocessDitherRemoval.CBarcodeEnginePreprocessDitherRemoval()"/>
        /// </summary>
        public CBarcodeEnginePreprocessDitherRemoval()
        {
            try
            {
                m_wgInstance = new WGBarcodeEnginePreprocessDitherRemoval();
                m_wgInstance.Create();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }


        #endregion

        #region Destructor

        ~CBarcodeEnginePreprocessDitherRemoval()
        {
            // Destroy runs once across the finalizer and Dispose; afterwards m_wgInstance is null,
            // so Preprocess throws NullReferenceException.
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Destructs a dither removal preprocess object.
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
        #endregion

        #region Relevant for Gluing
        internal IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }
        #endregion

        #region InterfaceIBarcodeEnginePreprocess

        /// <summary>
        /// Preprocesses the CImage object. The IBarcodeEngine calls this method before detection.
        /// <para/>Preprocess: <see cref="IDRSNET.CBarcodeEnginePreprocessDitherRemoval.Preprocess(CImage)"/>
        /// </summary>
        public IDRS_ERROR Preprocess(CImage argImage)
        {
            try
            {
                // The wrapper's IDRS_ERROR result is passed back to the caller unchanged.
                return m_wgInstance.Preprocess(argImage);
            }
            finally
            {
                // The image and this object are kept reachable until preprocessing returns, so no
                // finalizer can call Destroy on either while native code still uses it.
                GC.KeepAlive(argImage);
                GC.KeepAlive(this);
            }
        }
        #endregion

        #region Internal Member Variables
        private WGBarcodeEnginePreprocessDitherRemoval m_wgInstance;
        private bool m_disposedValue;
        #endregion
    }
}
