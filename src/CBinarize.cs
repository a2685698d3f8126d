/*
 * Converts images through a CImageOperation backed by a WGBinarize wrapper that shares the base
 * class's pointer. An instance is created from a CIDRS object, and its settings are set through
 * properties. These cover brightness, contrast, global threshold, smoothing, undithering,
 * binarization type and a callback, and each forwards one get or set to the wrapper. The instance
 * Binarize method then returns a CImage. A static Binarize overload goes straight to WGBinarize
 * with a CIDRS and an image and needs no instance.
 */
using System;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    public class CBinarize : CImageOperation, IDisposable
    {
        #region Private variables

        private WGBinarize m_wgInstance;

        #endregion
        #region Private constructors

        /// <summary>
        /// The base gets the same pointer with isFromCreate forced to false, while the wrapper gets
        /// the caller's flag.
        /// </summary>
        internal CBinarize(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGBinarize(ptr, isFromCreate);
        }

        #endregion
        #region Constructor

        /// <summary>
        /// argIDRS is passed to Create and kept reachable until construction ends. The returned
        /// pointer goes to the base through base.SetPointer, not the override.
        /// </summary>
        public CBinarize(CIDRS argIDRS)
        {
            try
            {
                m_wgInstance = new WGBinarize();
                IntPtr wgPtr = m_wgInstance.Create(argIDRS);
                base.SetPointer(wgPtr);
            }
            finally
            {
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(this);
            }
        }
        #endregion
        #region Private constructor

        /// <summary>
        /// Create is not called and the base is given no pointer; SetPointer sets both later.
        /// </summary>
        internal CBinarize()
        {
            m_wgInstance = new WGBinarize();
        }
        #endregion
        #region default Destructor

        ~CBinarize()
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

        /// <summary>
        /// Destroys this class's wrapper once and does not call base.Dispose. SuppressFinalize runs
        /// on every call, so the finalizer never repeats the work.
        /// </summary>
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

        /// <summary>
        /// Updates the wrapper first and then the base, so both sides hold the same handle.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }
        #endregion
        #region Public properties

        /// <summary>
        /// Forwards to this instance's wrapper. The image and this object stay reachable until the
        /// result comes back, so this object's finalizer cannot call Destroy during the call.
        /// </summary>
        public CImage Binarize(CImage argImage)
        {
            try
            {
                return m_wgInstance.Binarize(argImage);
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// This overload is static, so no instance exists and only the two arguments are kept
        /// alive. Values set through an instance's properties take no part in this path.
        /// </summary>
        public static CImage Binarize(CIDRS argIDRS, CImage argImage)
        {
            try
            {
                return WGBinarize.Binarize(argIDRS, argImage);
            }
            finally
            {
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(argImage);
            }
        }
        /// <summary>
        /// No range check is made here; the int goes to the wrapper unchanged, as do
        /// SmoothingLevel, GlobalThreshold and Contrast.
        /// </summary>
        public int Brightness
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBrightness();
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
                    m_wgInstance.SetBrightness(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        public bool Undithering
        {
            get
            {
                try
                {
                    return m_wgInstance.GetUndithering();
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
                    m_wgInstance.SetUndithering(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        public int SmoothingLevel
        {
            get
            {
                try
                {
                    return m_wgInstance.GetSmoothingLevel();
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
                    m_wgInstance.SetSmoothingLevel(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Stores the callback only through the wrapper; this class keeps no reference of its own
        /// to it.
        /// </summary>
        public IBinarizeCallback BinarizeCallback
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBinarizeCallback();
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
                    m_wgInstance.SetBinarizeCallback(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Reads and writes the BinarizationType enum through the wrapper without checking the
        /// value here.
        /// </summary>
        public BinarizationType BinarizationType
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBinarizationType();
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
                    m_wgInstance.SetBinarizationType(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        public int GlobalThreshold
        {
            get
            {
                try
                {
                    return m_wgInstance.GetGlobalThreshold();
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
                    m_wgInstance.SetGlobalThreshold(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        public int Contrast
        {
            get
            {
                try
                {
                    return m_wgInstance.GetContrast();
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
                    m_wgInstance.SetContrast(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        #endregion
        #region IDisposable Support
        private bool m_disposedValue = false;
        #endregion
    }
}
