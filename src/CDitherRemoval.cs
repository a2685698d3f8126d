/*
 * Exposes one dither removal call on an image, passed to a private WGDitherRemoval wrapper inside
 * try/finally so GC.KeepAlive keeps the image and this object reachable. The handle comes from the
 * wrapper, and SetPointer also copies it into the CImageOperation base. Destroy runs once, from
 * Dispose or else from the finalizer.
 */
using System;


namespace IDRSNET
{
    public class CDitherRemoval : CImageOperation, IDisposable
    {
        /// <summary>
        /// Null after Destroy; every member uses it.
        /// </summary>
        private WGDitherRemoval m_wgInstance;
        /// <summary>
        /// Prevents a second Destroy.
        /// </summary>
        private Boolean m_disposedValue;

        internal CDitherRemoval(IntPtr ptr, Boolean isFromCreate = false) : base(ptr)
        {
            m_wgInstance = new WGDitherRemoval(ptr, isFromCreate);
        }

        /// <summary>
        /// The pointer from Create goes to base.SetPointer, which leaves the wrapper's own pointer
        /// as Create left it.
        /// </summary>
        public CDitherRemoval(CIDRS argIDRS)
        {
        try {
                m_wgInstance = new WGDitherRemoval();
                IntPtr ptr = m_wgInstance.Create(argIDRS);
                base.SetPointer(ptr);
            } finally {
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// No native object is created by this constructor.
        /// </summary>
        internal CDitherRemoval()
        {
            m_wgInstance = new WGDitherRemoval();
        }


        /// <summary>
        /// Reached only when Dispose never suppressed finalization.
        /// </summary>
        ~CDitherRemoval()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }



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
        /// Keeps the wrapper and base handles identical.
        /// </summary>
        internal override void SetPointer(System.IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }

        /// <summary>
        /// Has no return value, so any result is reported only by the wrapper call itself.
        /// </summary>
        public void RemoveDither(CImage argImage)
        {
        try {
                m_wgInstance.RemoveDither(argImage);
            } finally {
                GC.KeepAlive(argImage);
                GC.KeepAlive(this);
            }
        }

    }
}
