/*
 * Wraps a WGBarcodeEnginePreprocessWhitePixelsRemoval instance behind the IBarcodeEnginePreprocess
 * interface and forwards Preprocess and the pointer accessors to it. The public constructor builds
 * the wrapper and calls Create on it. The internal constructor adopts an existing pointer instead.
 * Dispose and the finalizer each call Destroy at most once, guarded by m_disposedValue, and then
 * drop the wrapper.
 */
using System;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    public class CBarcodeEnginePreprocessWhitePixelsRemoval : IBarcodeEnginePreprocess, IDisposable
    {
        #region Private variables

        private WGBarcodeEnginePreprocessWhitePixelsRemoval m_wgInstance;

        #endregion
        #region Private constructors

        /// <summary>
        /// Adopts a pointer that already exists; Create is not called, and the caller's
        /// isFromCreate goes to the wrapper unchanged.
        /// </summary>
        internal CBarcodeEnginePreprocessWhitePixelsRemoval(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGBarcodeEnginePreprocessWhitePixelsRemoval(ptr, isFromCreate);
        }

        #endregion
        #region public functions

        /// <summary>
        /// A second call skips Destroy because the flag is already set, yet SuppressFinalize still
        /// runs on every call. After disposal m_wgInstance is null, so any other member throws
        /// NullReferenceException.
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
        internal IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }
        #endregion
        #region default Constructor

        public CBarcodeEnginePreprocessWhitePixelsRemoval()
        {
            try
            {
                m_wgInstance = new WGBarcodeEnginePreprocessWhitePixelsRemoval();
                m_wgInstance.Create();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }
        #endregion
        #region default Destructor

        ~CBarcodeEnginePreprocessWhitePixelsRemoval()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }
        #endregion
        #region public functions

        public IDRS_ERROR Preprocess(CImage argImage)
        {
            try
            {
                return m_wgInstance.Preprocess(argImage);
            }
            finally
            {
                // Keeping the image and this object reachable until the wrapper call returns stops
                // the GC from collecting them during the call. It also keeps this object's
                // finalizer from calling Destroy in the middle of the call.
                GC.KeepAlive(argImage);
                GC.KeepAlive(this);
            }
        }
        #endregion
        #region IDisposable Support
        private bool m_disposedValue = false;
        #endregion
    }
}
