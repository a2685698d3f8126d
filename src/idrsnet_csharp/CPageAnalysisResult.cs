using System;

namespace IDRSNET {

    /// <summary>
    /// Structure returned by the page analysis function containing detailed results about the
    /// analysed page including skew angle and page orientation
    /// </summary>
    public class CPageAnalysisResult : IDisposable
    {
                
        #region Private members

        // WGPageAnalysisResult instance

        private WGPageAnalysisResult m_wgInstance;

        private bool m_disposedValue;

        #endregion

        internal CPageAnalysisResult(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGPageAnalysisResult(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CPageAnalysisResult()
        {
            try
            {
                m_wgInstance = new WGPageAnalysisResult();
                m_wgInstance.Create();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CPageAnalysisResult()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        public virtual void  Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            GC.SuppressFinalize(this);
        }


        internal virtual IntPtr GetPointer() { return m_wgInstance.GetPointer(); }

        internal virtual void SetPointer(IntPtr ptr) { m_wgInstance.SetPointer(ptr); }

        #region Public functions

        /// <summary>
        /// Calculate skew angle based on skew result
        /// </summary>
        /// <returns></returns>
        public static double ComputeSkewAngle(CSkewInfo stSkewInfo)
        {
            try
            {
                return WGPageAnalysisResult.ComputeSkewAngle(stSkewInfo);
            }
            finally
            {
                GC.KeepAlive(stSkewInfo);
            }
        }

        
        /// <summary>
        /// Get list of reported languages with corresponding confidences from CIDRS page analysis result
        /// </summary>
        public CIDRSObjArray<CLanguageCandidate> Languages
        {
            get
            {
                try
                {
                    return m_wgInstance.GetLanguages();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Get orientation confidence factor
        /// </summary>
        /// <returns></returns>
        public uint PageOrientationConfidence
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPageOrientationConfidence();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Get reported orientation
        /// </summary>
        /// <returns></returns>
        public PageOrientation PageOrientation
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPageOrientation();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// A function which returns reported skew information
        /// </summary>
        /// <returns></returns>
        public CSkewInfo Skew
        {
            get
            {
                try
                {
                    return m_wgInstance.GetSkew();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        #endregion Public functions
    }
}
