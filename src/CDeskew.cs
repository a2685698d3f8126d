/*
 * Exposes skew detection and skew correction calls for images and pages by passing each call
 * straight to a private WGDeskew wrapper. Every public member wraps its call in try/finally with
 * GC.KeepAlive, so neither this object nor its arguments can be collected while the call runs. The
 * handle is read from the wrapper, and SetPointer copies it to both the wrapper and the
 * CImageOperation base. Destroy runs once, from Dispose or else from the finalizer, and after that
 * no member may be used.
 */
using System;


namespace IDRSNET
{
    public class CDeskew : CImageOperation, IDisposable
    {
        /// <summary>
        /// Every member forwards to this wrapper; it is set to null after Destroy, so any later
        /// call ends in a NullReferenceException.
        /// </summary>
        private WGDeskew m_wgInstance;
        /// <summary>
        /// Becomes true on the first Destroy, so Dispose and the finalizer together call Destroy at
        /// most once.
        /// </summary>
        private Boolean m_disposedValue;

        /// <summary>
        /// Wraps an existing pointer: the base receives ptr, and the wrapper receives ptr and
        /// isFromCreate unchanged.
        /// </summary>
        internal CDeskew(IntPtr ptr, Boolean isFromCreate = false) : base(ptr)
        {
            m_wgInstance = new WGDeskew(ptr, isFromCreate);
        }

        /// <summary>
        /// Makes a new native object with the wrapper's Create for argIDRS. The returned pointer
        /// goes to base.SetPointer rather than the override, so the wrapper's own pointer stays as
        /// Create left it.
        /// </summary>
        public CDeskew(CIDRS argIDRS)
        {
        try {
                m_wgInstance = new WGDeskew();
                IntPtr ptr = m_wgInstance.Create(argIDRS);
                base.SetPointer(ptr);
            } finally {
                // These KeepAlive calls keep argIDRS and this object reachable until Create
                // returns, so a collection cannot finalize either one mid-call.
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Calls no Create, so this constructor makes no native object and gives the base no
        /// pointer; one can be supplied later through SetPointer.
        /// </summary>
        internal CDeskew()
        {
            m_wgInstance = new WGDeskew();
        }


        /// <summary>
        /// Reached only when Dispose never ran, because Dispose suppresses finalization.
        /// </summary>
        ~CDeskew()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }



        /// <summary>
        /// A second call skips Destroy and only repeats SuppressFinalize.
        /// </summary>
        public override void Dispose()
        {
            if (m_disposedValue == false)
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
        /// Sets the wrapper first and the base second, so both hold the same handle.
        /// </summary>
        internal override void SetPointer(System.IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }

        /// <summary>
        /// Returns the wrapper's CSkewInfo unchanged; the CPage overload and both Deskew overloads
        /// follow the same pattern.
        /// </summary>
        public CSkewInfo DetectSkewAngle(CImage argImage)
        {
        try {
                return m_wgInstance.DetectSkewAngle(argImage);
            } finally {
                GC.KeepAlive(argImage);
                GC.KeepAlive(this);
            }
        }

        public CSkewInfo DetectSkewAngle(CPage argPage)
        {
        try {
                return m_wgInstance.DetectSkewAngle(argPage);
            } finally {
                GC.KeepAlive(argPage);
                GC.KeepAlive(this);
            }
        }

        public CSkewInfo Deskew(CImage argImage)
        {
        try {
                return m_wgInstance.Deskew(argImage);
            } finally {
                GC.KeepAlive(argImage);
                GC.KeepAlive(this);
            }
        }

        public CSkewInfo Deskew(CPage argPage)
        {
        try {
                return m_wgInstance.Deskew(argPage);
            } finally {
                GC.KeepAlive(argPage);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Also keeps stSkewInfo reachable, because the wrapper receives it with the image. A
        /// CSkewInfo returned by DetectSkewAngle has the type this parameter needs.
        /// </summary>
        public void CorrectSkewAngle(CImage argImage, CSkewInfo stSkewInfo)
        {
        try {
                m_wgInstance.CorrectSkewAngle(argImage, stSkewInfo);
            } finally {
                GC.KeepAlive(argImage);
                GC.KeepAlive(stSkewInfo);
                GC.KeepAlive(this);
            }
        }

        public void CorrectSkewAngle(CPage argPage, CSkewInfo stSkewInfo)
        {
        try {
                m_wgInstance.CorrectSkewAngle(argPage, stSkewInfo);
            } finally {
                GC.KeepAlive(argPage);
                GC.KeepAlive(stSkewInfo);
                GC.KeepAlive(this);
            }
        }

    /// <summary>
    /// Each get and set calls the wrapper directly; no value is cached on the managed side.
    /// </summary>
    public   DimensionAdjust DimensionAdjust
        {
            get
            {try {
                    return m_wgInstance.GetDimensionAdjust();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetDimensionAdjust(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    }
}
