/*
 * Wraps a native image resize operation. The class derives from CImageOperation and forwards to a
 * WGResize instance whose pointer is also handed to the base. Three methods change an image
 * through the wrapper: by a percentage, to an explicit width and height, or to a target
 * resolution. None of them returns a value or checks its numbers here, so zero or very large
 * arguments reach the wrapper unchanged. Each call keeps the image and this object alive with
 * GC.KeepAlive until the wrapper returns.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    using static palDelegates;
    // global class CResize
    public class CResize : CImageOperation, IDisposable 
    {
        private WGResize m_wgInstance;
        /// <summary>
        /// Guards against a second Destroy when Dispose runs before the finalizer.
        /// </summary>
        private bool m_disposedValue;

        #region Internal

        // Create the Class from Pointer ( Used to call memebers derived from this class )
        internal CResize(IntPtr ptr, bool isFromCreate = false) : base( ptr, false)
        {
            m_wgInstance = new WGResize( ptr, isFromCreate);
        }
        #endregion

        // Constructor calls constructor of imported dll function
        public CResize(
            CIDRS argIDRS
            )
            : base( IntPtr.Zero, false) 
        {
            try
            {
                m_wgInstance = new WGResize();
                IntPtr ptr = m_wgInstance.Create(
                        argIDRS
                    );
                // The returned pointer goes only to the base here, so the base holds the same
                // handle that Create produced.
                base.SetPointer( ptr);
            }
            finally
            {
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(this);
            }
        }

        // Destructor calls destructor of imported dll function
        ~CResize()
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
        #region Internal

        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal override void SetPointer( IntPtr ptr)
        {
            m_wgInstance.SetPointer( ptr);
            // Keeps the wrapper and base copies equal; updating only one would make GetPointer,
            // which reads the wrapper, disagree with the base.
            base.SetPointer( ptr);
        }
        #endregion



        #region Constructor

        // Creates an instance of the CResize object.
        internal CResize()
            : base( IntPtr.Zero, false) 
        {
            // No Create call is made, so this constructor builds no native resize object, and the
            // base keeps IntPtr.Zero.
            m_wgInstance = new WGResize();
        }
    
    
        #endregion

        #region API

        public void Resize(
            CImage argImage,
            uint uiPercentage
            )
        {
            try
            {
                // uiPercentage is passed as is, with no check here that it is above zero.
                m_wgInstance.Resize(
                        argImage,
                        uiPercentage
                    );
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(uiPercentage);
                GC.KeepAlive(this);
            }
        }

        public void Resize(
            CImage argImage,
            uint uiNewWidth,
            uint uiNewHeight
            )
        {
            try
            {
                // Width and height are passed independently, with no check here that either is
                // nonzero.
                m_wgInstance.Resize(
                        argImage,
                        uiNewWidth,
                        uiNewHeight
                    );
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(uiNewWidth);
                GC.KeepAlive(uiNewHeight);
                GC.KeepAlive(this);
            }
        }

        public void ResizeToResolution(
            CImage argImage,
            uint uiTargetResolution
            )
        {
            try
            {
                // The target resolution goes to the wrapper unchanged; nothing here reads the
                // image's current resolution.
                m_wgInstance.ResizeToResolution(
                        argImage,
                        uiTargetResolution
                    );
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(uiTargetResolution);
                GC.KeepAlive(this);
            }
        }
        #endregion
    }
}
