/*
 * Wraps a native quality-assessment object through a WGQualityAssessment instance created from a
 * CIDRS object and returns its estimates as unsigned integers. EstimateOcrQuality has a plain
 * overload and one that also takes CPerspectiveCorners, the type
 * CPerspective.DetectDocumentCorners returns. EstimateResolution returns a separate estimate for
 * the same kind of image. Each estimate is passed back exactly as the wrapper computes it, with no
 * scaling or checks here, and each call keeps the image and this object reachable until it
 * returns.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    using static palDelegates;
    // global class CQualityAssessment
    public class CQualityAssessment : IDisposable 
    {
        /// <summary>
        /// Set to null by Dispose or the finalizer, after which every estimate call throws
        /// NullReferenceException.
        /// </summary>
        private WGQualityAssessment m_wgInstance;
        private bool m_disposedValue;

        #region Internal

        // Create the Class from Pointer ( Used to call memebers derived from this class )
        internal CQualityAssessment(IntPtr ptr, bool isFromCreate = false)
            
        {
            m_wgInstance = new WGQualityAssessment( ptr, isFromCreate);
        }
        #endregion

        // Constructor calls constructor of imported dll function
        public CQualityAssessment(
            CIDRS argIdrs
            )
            
        {
            try
            {
                m_wgInstance = new WGQualityAssessment();
                // The result of Create is not stored; the pointer is held only inside the wrapper.
                m_wgInstance.Create(
                        argIdrs
                    );
            }
            finally
            {
                GC.KeepAlive(argIdrs);
                GC.KeepAlive(this);
            }
        }

        // Destructor calls destructor of imported dll function
        ~CQualityAssessment()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Virtual, so derived classes can extend teardown; the m_disposedValue check keeps Destroy
        /// from running twice.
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

        // Creates new and empty instance of the CQualityAssessment.
        internal CQualityAssessment()
            
        {
            m_wgInstance = new WGQualityAssessment();
        }
    
    
        #endregion

        #region API

        public uint EstimateOcrQuality(
            CImage argImage
            )
        {
            try
            {
                return m_wgInstance.EstimateOcrQuality(
                        argImage
                    );
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(this);
            }
        }

        public uint EstimateOcrQuality(
            CImage argImage,
            CPerspectiveCorners pcPerspectiveCorners
            )
        {
            try
            {
                // The corners object is passed as given; this method does not check that its four
                // points are set.
                return m_wgInstance.EstimateOcrQuality(
                        argImage,
                        pcPerspectiveCorners
                    );
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(pcPerspectiveCorners);
                GC.KeepAlive(this);
            }
        }

        public uint EstimateResolution(
            CImage argImage
            )
        {
            try
            {
                // The value comes back unchanged; this method adds no bounds check or unit
                // conversion.
                return m_wgInstance.EstimateResolution(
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
