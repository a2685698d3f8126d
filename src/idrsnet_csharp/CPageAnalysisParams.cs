/*
 * Exposes the settings used for page analysis, such as skew detection, orientation and language
 * detection and their allowed values, and dimension adjustment. Unlike the output-parameter
 * classes it has no base class, so its native object is reached only through a
 * WGPageAnalysisParams wrapper. The public constructor creates a fresh set and the internal one
 * adopts a pointer. Each property getter and setter forwards to the wrapper and then calls
 * GC.KeepAlive(this), and Dispose or the finalizer destroys the wrapper and nulls the field.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// Class keeping parameters which preferences for page analysis
    /// </summary>
    public class CPageAnalysisParams : IDisposable
    {                
        #region Private members

        // WGPageAnalysisParams instance

        private WGPageAnalysisParams m_wgInstance;

        /// <summary>
        /// Guards Destroy so that whichever of Dispose and the finalizer runs first releases the
        /// wrapper and the other does nothing.
        /// </summary>
        private bool m_disposedValue;
        #endregion

        internal CPageAnalysisParams(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGPageAnalysisParams(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CPageAnalysisParams()
        {
            try
            {
                m_wgInstance = new WGPageAnalysisParams();
                // No base class needs a copy of the pointer here, so nothing is passed on after
                // Create.
                m_wgInstance.Create();
            }
            finally
            {
                // Keeps this object reachable until Create has finished, so the finalizer cannot
                // destroy the wrapper mid-construction.
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CPageAnalysisParams()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// After this call m_wgInstance is null, so reading or setting any property, or calling
        /// GetPointer, throws NullReferenceException.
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


        internal virtual IntPtr GetPointer() { return m_wgInstance.GetPointer(); }

        /// <summary>
        /// Replaces the pointer in the wrapper only; there is no second copy in a base class to
        /// keep in step.
        /// </summary>
        internal virtual void SetPointer(IntPtr ptr) { m_wgInstance.SetPointer(ptr); }

        #region Public functions

        /// <summary>
        /// Get the value used to perform skew detection
        /// </summary>
        /// <returns></returns>
        public SkewDetection SkewDetection
        {
            get
            {
                try
                {
                    return m_wgInstance.GetSkewDetection();
                }
                finally
                {
                    // Holds this object until the wrapper call has returned; without it the
                    // finalizer could run and destroy the wrapper while the call is still using
                    // it.
                    GC.KeepAlive(this);
                }
            }
            set
            {
                try
                {
                    m_wgInstance.SetSkewDetection(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Get analysis state for automatic orientation detection
        /// </summary>
        /// <returns>If automatic orientation detection was switched on (return true)</returns>
        public bool DetectOrientation
        {
            get
            {
                try
                {
                    // DetectOrientation and Orientations are stored separately; this class
                    // enforces no link between the flag and the allowed list.
                    return m_wgInstance.GetDetectOrientation();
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
                    m_wgInstance.SetDetectOrientation(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// A function which returns allowed page orientations for analysis process
        /// </summary>
        /// <returns></returns>
        public CIDRSObjArray<PageOrientation> Orientations
        {
            get
            {
                try
                {
                    // The getter returns whatever array the wrapper builds; this class keeps no
                    // copy of it between reads.
                    return m_wgInstance.GetOrientations();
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
                    // The array goes to the wrapper as given; this class does no check for empty
                    // or repeated entries.
                    m_wgInstance.SetOrientations(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// This function is returning list of languages allowed during languages detection
        /// </summary>
        /// <returns>Language array CIDRSObjArray keeping all allowed languages</returns>
        public CIDRSObjArray<Language> AllowedLanguages
        {
            get
            {
                try
                {
                    return m_wgInstance.GetAllowedLanguages();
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
                    // Like Orientations, the language list is stored apart from its DetectLanguage
                    // switch, and no check ties the two together here.
                    m_wgInstance.SetAllowedLanguages(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// Get the dimension automatic adjust value
        /// </summary>
        /// <returns></returns>
        public DimensionAdjust DimensionAdjust
        {
            get
            {
                try
                {
                    return m_wgInstance.GetDimensionAdjust();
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
                    m_wgInstance.SetDimensionAdjust(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Get analysis state for language detection
        /// </summary>
        /// <returns>If language detection was switched on (return true)</returns>

        public bool DetectLanguage
        {
            get
            {
                try
                {
                    return m_wgInstance.GetDetectLanguage();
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
                    m_wgInstance.SetDetectLanguage(value);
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
