/*
 * Reports whether an image is blank through a CImageOperation backed by a WGBlankImageDetection
 * wrapper that shares the base class's pointer. An instance is created from a CIDRS object and
 * tuned with DetectionMode and DetectionSensitivity. It is then asked IsBlank for each image, with
 * every call going to the wrapper. The internal constructors either adopt a pointer for both
 * wrapper and base or create a bare wrapper that SetPointer fills later.
 */
using System;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    public class CBlankImageDetection : CImageOperation, IDisposable
    {
        #region Private variables

        private WGBlankImageDetection m_wgInstance;

        #endregion
        #region Private constructors

        /// <summary>
        /// The base receives the pointer with isFromCreate forced to false; only the wrapper sees
        /// the caller's value.
        /// </summary>
        internal CBlankImageDetection(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGBlankImageDetection(ptr, isFromCreate);
        }

        #endregion
        #region Constructor

        public CBlankImageDetection(CIDRS argIDRS)
        {
            try
            {
                m_wgInstance = new WGBlankImageDetection();
                // The pointer returned by Create goes to the base directly, so the wrapper's
                // SetPointer is not called here.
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
        /// Neither Create nor base.SetPointer is called, so both sides get a pointer only through
        /// SetPointer.
        /// </summary>
        internal CBlankImageDetection()
        {
            m_wgInstance = new WGBlankImageDetection();
        }
        #endregion
        #region default Destructor

        ~CBlankImageDetection()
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
        /// Destroys this wrapper once and leaves base.Dispose uncalled. Afterwards IsBlank and the
        /// properties throw NullReferenceException because m_wgInstance is null.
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

        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }
        #endregion
        #region Public properties

        /// <summary>
        /// Returns the wrapper's bool unchanged. argImage and this object stay reachable until the
        /// call returns, so the finalizer cannot call Destroy during it.
        /// </summary>
        public bool IsBlank(CImage argImage)
        {
            try
            {
                return m_wgInstance.IsBlank(argImage);
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Forwards the mode enum to the wrapper with no check here; DetectionSensitivity below
        /// works the same way.
        /// </summary>
        public BlankImageDetectionMode DetectionMode
        {
            get
            {
                try
                {
                    return m_wgInstance.GetDetectionMode();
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
                    m_wgInstance.SetDetectionMode(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        public BlankImageDetectionSensitivity DetectionSensitivity
        {
            get
            {
                try
                {
                    return m_wgInstance.GetDetectionSensitivity();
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
                    m_wgInstance.SetDetectionSensitivity(value);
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
