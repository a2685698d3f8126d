using System;

namespace IDRSNET
{

    /// <summary>
    /// This class is  providing basic page analysis including orientation and skew detection.
    /// CPageAnalysis keeps analysis results as a basis of initial page formatting and text processing.
    /// </summary>
    public class CPageAnalysis : IDisposable
    {
        #region Private members

        // WGPageAnalysis instance

        private WGPageAnalysis m_wgInstance;

        private bool m_disposedValue;

        #endregion

        internal CPageAnalysis(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGPageAnalysis(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="argIdrs">CIDRS class</param>
        public CPageAnalysis(CIDRS argIdrs)
        {
            try
            {
                m_wgInstance = new WGPageAnalysis();
                m_wgInstance.Create(argIdrs);
            }
            finally
            {
                GC.KeepAlive(argIdrs);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="argIdrs">CIDRS class</param>
        /// <param name="argPageAnalysisParams">Page analysis parameters</param>
        public CPageAnalysis(CIDRS argIdrs, CPageAnalysisParams argPageAnalysisParams)
        {
            try
            {
                m_wgInstance = new WGPageAnalysis();
                m_wgInstance.Create(argIdrs, argPageAnalysisParams);
            }
            finally
            {
                GC.KeepAlive(argIdrs);
                GC.KeepAlive(argPageAnalysisParams);
                GC.KeepAlive(this);
            }
        }

        internal CPageAnalysis()
        {
            m_wgInstance = new WGPageAnalysis();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CPageAnalysis()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }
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

        internal virtual IntPtr GetPointer() { return m_wgInstance.GetPointer(); }

        internal virtual void SetPointer(IntPtr ptr) { m_wgInstance.SetPointer(ptr); }

        #region Public functions

        /// <summary>
        /// Analyze given image, performs orientation and skew detection
        /// </summary>
        /// <param name="argImage">IDRSimage</param>
        /// <returns>Report of the analysis process</returns>
        public CPageAnalysisResult AnalyzePage(CImage argImage)
        {
            try
            {
                return m_wgInstance.AnalyzePage(argImage);
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// Perform page analysis on given page object
        /// </summary>
        /// <param name="argPage">CPage instance</param>
        /// <param name="bUpdatePage">If true, provided page is updated accordingly to detected angle</param>
        /// <returns>Analysis result</returns>
        public CPageAnalysisResult AnalyzePage(CPage argPage, bool bUpdatePage = true)
        {
            try
            {
                return m_wgInstance.AnalyzePage(argPage, bUpdatePage);
            }
            finally
            {
                GC.KeepAlive(argPage);
                GC.KeepAlive(bUpdatePage);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Get page analysis parameters structure
        /// </summary>
        public CPageAnalysisParams PageAnalysisParams
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPageAnalysisParams();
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
                    m_wgInstance.SetPageAnalysisParams(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Set analysis callback
        /// </summary>
        public IProgressPageProcessing ProgressCallback
        {
            get
            {
                try
                {
                    return m_wgInstance.GetProgressCallback();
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
                    m_wgInstance.SetProgressCallback(value);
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
