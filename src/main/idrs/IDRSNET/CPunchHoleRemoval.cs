/*
 * Wraps a native punch-hole removal operation through a WGPunchHoleRemoval instance created from a
 * CIDRS object. The class derives from no image-operation base, so the native pointer lives only
 * in the wrapper, and GetPointer and SetPointer are virtual roots. RemovePunchHole takes an image
 * and returns nothing, so its effect reaches the caller only through that image. Dispose and the
 * finalizer share one guarded teardown.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    using static palDelegates;
    // global class CPunchHoleRemoval
    public class CPunchHoleRemoval : IDisposable 
    {
        private WGPunchHoleRemoval m_wgInstance;
        private bool m_disposedValue;

        #region Internal

        // Create the Class from Pointer ( Used to call memebers derived from this class )
        internal CPunchHoleRemoval(IntPtr ptr, bool isFromCreate = false)
            
        {
            m_wgInstance = new WGPunchHoleRemoval( ptr, isFromCreate);
        }
        #endregion

        // Constructor calls constructor of imported dll function
        public CPunchHoleRemoval(
            CIDRS argIDRS
            )
            
        {
            try
            {
                m_wgInstance = new WGPunchHoleRemoval();
                // The CIDRS argument is kept alive through this call, so it cannot be collected
                // while the native object is being created from it.
                m_wgInstance.Create(
                        argIDRS
                    );
            }
            finally
            {
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(this);
            }
        }

        // Destructor calls destructor of imported dll function
        ~CPunchHoleRemoval()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Destroy runs only on the first call; later calls still suppress finalization but
        /// otherwise do nothing.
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
        #region Internal

        internal virtual IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal virtual void SetPointer( IntPtr ptr)
        {
            m_wgInstance.SetPointer( ptr);
        }
        #endregion



        #region Constructor

        // Creates an instance of the CPunchHoleRemoval.
        internal CPunchHoleRemoval()
            
        {
            // Builds the wrapper without calling Create, so no native object is made here.
            m_wgInstance = new WGPunchHoleRemoval();
        }
    
    
        #endregion

        #region API

        public void RemovePunchHole(
            CImage argImage
            )
        {
            try
            {
                // Forwards the image as given, with no check of its state here.
                m_wgInstance.RemovePunchHole(
                        argImage
                    );
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(this);
            }
        }

        #endregion
    }
}
