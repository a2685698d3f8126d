/*
 * Drives processing of a page. A caller sets switches for page analysis, text recognition and
 * barcode detection, supplies the matching parameter objects and a progress callback, and calls
 * ProcessPage with a CPage. Properties and ProcessPage all go to the same WGPageProcessing
 * wrapper, which the public constructor creates against a CIDRS instance. This class derives from
 * no base, so GetPointer and SetPointer are virtual here and touch only the wrapper. Dispose or
 * the finalizer destroys the wrapper once, and calls made afterwards throw NullReferenceException.
 */
using System;

namespace IDRSNET
{
    public class CPageProcessing : IDisposable
    {
        /// <summary>
        /// Receives every setting and the ProcessPage call; it is null once teardown has run.
        /// </summary>
        private WGPageProcessing m_wgInstance;
        /// <summary>
        /// Guards the shared teardown so Destroy runs at most once across Dispose and the
        /// finalizer.
        /// </summary>
        private bool m_disposedValue;

        /// <summary>
        /// Adopts an existing pointer; no CIDRS instance is involved on this path.
        /// </summary>
        internal CPageProcessing(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGPageProcessing(ptr, isFromCreate);
        }

        public CPageProcessing(CIDRS argIdrs)
        {
            try
            {
                m_wgInstance = new WGPageProcessing();
                // The CIDRS instance is passed through to Create; this class keeps no reference to
                // it.
                m_wgInstance.Create(argIdrs);
            }
            finally
            {
                // Keeps argIdrs reachable until Create returns, so the collector cannot reclaim it
                // while Create is still using it.
                GC.KeepAlive(argIdrs);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Internal constructor that only creates the wrapper instance
        /// </summary>
        internal CPageProcessing()
        {
            // Leaves the wrapper without Create or a pointer; SetPointer is the only member here
            // that supplies one.
            m_wgInstance = new WGPageProcessing();
        }

        ~CPageProcessing()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Virtual, so subclasses can replace it; repeated calls skip Destroy because of the flag.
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

        /// <summary>
        /// Virtual rather than override, since this class has no base with pointer members.
        /// </summary>
        internal virtual IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal virtual void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

        /// <summary>
        /// Processes the given page
        /// </summary>
        public void ProcessPage(CPage argPage)
        {
            try
            {
                m_wgInstance.ProcessPage(argPage);
            }
            finally
            {
                // Both the page and this object stay reachable until the wrapper's ProcessPage
                // returns, so neither can be collected mid-call.
                GC.KeepAlive(argPage);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Whether the page analysis should be made to the data.
        /// </summary>
        public bool RunPageAnalysis
        {
            get
            {
                try
                {
                    // The value is read from the wrapper on each access; no copy is cached in this
                    // class.
                    return m_wgInstance.GetRunPageAnalysis();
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
                    m_wgInstance.SetRunPageAnalysis(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Callback object notified of the progress of page processing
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
                    // The callback object goes to the wrapper; this class holds no reference of
                    // its own.
                    m_wgInstance.SetProgressCallback(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Whether or not text should be recognized on the page.
        /// </summary>
        public bool RunTextRecognition
        {
            get
            {
                try
                {
                    return m_wgInstance.GetRunTextRecognition();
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
                    m_wgInstance.SetRunTextRecognition(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Barcode parameters that control barcode detection.
        /// </summary>
        public CBarcodeParams BarcodeParams
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBarcodeParams();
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
                    // Parameter objects are stored through the wrapper as passed; whether
                    // detection runs is the separate RunBarcodeDetection flag.
                    m_wgInstance.SetBarcodeParams(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Whether barcodes should be detected on the page.
        /// </summary>
        public bool RunBarcodeDetection
        {
            get
            {
                try
                {
                    return m_wgInstance.GetRunBarcodeDetection();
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
                    m_wgInstance.SetRunBarcodeDetection(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// OCR text recognition parameters
        /// </summary>
        public COcrParams OcrParams
        {
            get
            {
                try
                {
                    return m_wgInstance.GetOcrParams();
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
                    // Like BarcodeParams, this is paired with its own switch, RunTextRecognition,
                    // and setting one does not change the other.
                    m_wgInstance.SetOcrParams(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Page analysis parameters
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
                    // Replaces the analysis parameters through the wrapper; RunPageAnalysis is set
                    // separately.
                    m_wgInstance.SetPageAnalysisParams(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
