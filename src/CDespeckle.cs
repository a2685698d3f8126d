/*
 * Exposes speckle removal for a whole image or for a polygon region of it, and holds the
 * operation's settings and callback. Each public member passes its call to a private WGDespeckle
 * wrapper inside try/finally, and GC.KeepAlive keeps this object and its arguments reachable until
 * the call returns. The handle is read from the wrapper, and SetPointer copies it to the
 * CImageOperation base as well. Dispose or the finalizer destroys the wrapper once, after which
 * members must not be used.
 */
using System;


namespace IDRSNET
{
    public class CDespeckle : CImageOperation, IDisposable
    {
        /// <summary>
        /// Target of every forwarded call; it is null after Destroy.
        /// </summary>
        private WGDespeckle m_wgInstance;
        /// <summary>
        /// Guards Destroy so it runs once across Dispose and the finalizer.
        /// </summary>
        private Boolean m_disposedValue;

        /// <summary>
        /// The base and the wrapper both receive ptr; isFromCreate only reaches the wrapper.
        /// </summary>
        internal CDespeckle(IntPtr ptr, Boolean isFromCreate = false) : base(ptr)
        {
            m_wgInstance = new WGDespeckle(ptr, isFromCreate);
        }

        /// <summary>
        /// Uses base.SetPointer for the pointer that Create returns, which leaves the wrapper's
        /// pointer as Create set it.
        /// </summary>
        public CDespeckle(CIDRS argIDRS)
        {
        try {
                m_wgInstance = new WGDespeckle();
                IntPtr ptr = m_wgInstance.Create(argIDRS);
                base.SetPointer(ptr);
            } finally {
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// No Create is called here, so the wrapper starts without a native object made by this
        /// class.
        /// </summary>
        internal CDespeckle()
        {
            m_wgInstance = new WGDespeckle();
        }


        /// <summary>
        /// Reached only when Dispose never ran, since Dispose suppresses finalization.
        /// </summary>
        ~CDespeckle()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }



        /// <summary>
        /// Destroy runs only on the first call; later calls only suppress finalization again.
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
        /// Writes the wrapper and then the base, so GetPointer and the base agree.
        /// </summary>
        internal override void SetPointer(System.IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }

        public void Despeckle(CImage argImage)
        {
        try {
                m_wgInstance.Despeckle(argImage);
            } finally {
                GC.KeepAlive(argImage);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Also keeps argPolygon reachable until the call returns, because the wrapper receives it
        /// along with the image.
        /// </summary>
        public void Despeckle(CImage argImage, CPolygon argPolygon)
        {
        try {
                m_wgInstance.Despeckle(argImage, argPolygon);
            } finally {
                GC.KeepAlive(argImage);
                GC.KeepAlive(argPolygon);
                GC.KeepAlive(this);
            }
        }

    /// <summary>
    /// SpeckleMaxSize, Dilatation and DespeckleType are stored only on the wrapper side, so every
    /// read asks it again.
    /// </summary>
    public   UInt32 SpeckleMaxSize
        {
            get
            {try {
                    return m_wgInstance.GetSpeckleMaxSize();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetSpeckleMaxSize(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    public   UInt32 Dilatation
        {
            get
            {try {
                    return m_wgInstance.GetDilatation();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetDilatation(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    public   DespeckleType DespeckleType
        {
            get
            {try {
                    return m_wgInstance.GetDespeckleType();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetDespeckleType(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    /// <summary>
    /// Setting this hands the callback object to the wrapper. The managed reference held here is
    /// the property value the caller keeps.
    /// </summary>
    public   IDespeckleCallback DespeckleCallback
        {
            get
            {try {
                    return m_wgInstance.GetDespeckleCallback();
                } finally {
                    GC.KeepAlive(this);
                }
}
            set
            {try {
                    m_wgInstance.SetDespeckleCallback(value);
                } finally {
                    GC.KeepAlive(this);
                }
}
        }

    }
}
