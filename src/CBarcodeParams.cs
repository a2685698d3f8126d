/*
 * Exposes barcode recognition settings by forwarding every property to a WGBarcodeParams wrapper
 * that holds the native pointer. Instances are only built internally, either around an existing
 * pointer or with no pointer given, and the pointer can later be read or replaced through
 * GetPointer and SetPointer. Each accessor calls the wrapper inside try/finally with GC.KeepAlive,
 * so this object cannot be finalized, and its wrapper disposed, while a call is still running.
 * Dispose and the finalizer share one flag, so the wrapper is disposed at most once.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// Base class of the barcode recognition parameters (page or zonal).
    /// </summary>
    public class CBarcodeParams : IDisposable
    {
        #region Private members

        /// <summary>
        /// Owns the native handle and is set to null on disposal, so any accessor used after
        /// Dispose fails on a null reference.
        /// </summary>
        private WGBarcodeParams m_wgInstance;

        private bool m_disposedValue;

        #endregion

        /// <summary>
        /// Wraps a pointer obtained elsewhere; isFromCreate is passed through unchanged to the
        /// wrapper.
        /// </summary>
        internal CBarcodeParams(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGBarcodeParams(ptr, isFromCreate);
        }

        /// <summary>
        /// Builds the wrapper without a pointer; SetPointer is the member that can supply one
        /// afterwards.
        /// </summary>
        internal CBarcodeParams()
        {
            m_wgInstance = new WGBarcodeParams();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CBarcodeParams()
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
            // Once Dispose has run the finalizer is suppressed, so the wrapper is never disposed a
            // second time on collection.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Virtual, so a derived class may return the pointer of its own wrapper instead.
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
        /// The recognition type: page or zonal.
        /// </summary>
        public RecognitionType Type
        {
            get
            {
                try
                {
                    // Type has only a getter, so the recognition type cannot be changed through
                    // this class.
                    return m_wgInstance.GetType();
                }
                finally
                {
                    // KeepAlive holds this object reachable until the native read returns; without
                    // it the finalizer could dispose the wrapper during the call.
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The threading mode of the barcode recognition.
        /// </summary>
        public ThreadingMode ThreadingMode
        {
            get
            {
                try
                {
                    return m_wgInstance.GetThreadingMode();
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
                    m_wgInstance.SetThreadingMode(value);
                }
                finally
                {
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The work depth of the barcode recognition.
        /// </summary>
        public Workdepth Workdepth
        {
            get
            {
                try
                {
                    return m_wgInstance.GetWorkdepth();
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
                    m_wgInstance.SetWorkdepth(value);
                }
                finally
                {
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Whether errors of the barcode engines are raised.
        /// </summary>
        public bool RaiseEngineErrors
        {
            get
            {
                try
                {
                    return m_wgInstance.GetRaiseEngineErrors();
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
                    m_wgInstance.SetRaiseEngineErrors(value);
                }
                finally
                {
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The settings of the barcode engines.
        /// </summary>
        public CIDRSObjArray<CBarcodeEngineConfig> EngineConfigs
        {
            get
            {
                try
                {
                    return m_wgInstance.GetEngineConfigs();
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
                    m_wgInstance.SetEngineConfigs(value);
                }
                finally
                {
                    GC.KeepAlive(value);
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
