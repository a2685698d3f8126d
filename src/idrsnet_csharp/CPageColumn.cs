/*
 * Represents a column as a bounding rectangle plus an array of zones, both stored through a
 * WGPageColumn instance. Like the other CPageCustomData types shown here, its public constructor
 * creates an empty column and gives the pointer to the base. The internal constructor adopts an
 * existing pointer, and SetPointer updates the wrapper and the base together. Dispose or the
 * finalizer destroys the wrapper once.
 */
using System;


namespace IDRSNET
{

    /// <summary>
    /// Class pointing all page areas marked as Column for a single page in a document
    /// Each column consists of a list of zones
    /// </summary>
    public class CPageColumn : CPageCustomData, IDisposable
    {
        #region Private members

        // WGPageColumn instance

        private WGPageColumn m_wgInstance;

        /// <summary>
        /// Shared flag that makes Destroy run at most once across Dispose and the finalizer.
        /// </summary>
        private bool m_disposedValue;

        #endregion

        internal CPageColumn(IntPtr ptr, bool isFromCreate = false) : base(ptr)
        {
            // The base receives the pointer through its constructor and the wrapper through this
            // call, so both start in step.
            m_wgInstance = new WGPageColumn(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor, creates empty column
        /// </summary>
        public CPageColumn()
        {
            try
            {
                m_wgInstance = new WGPageColumn();
                IntPtr ptr = m_wgInstance.Create();
                // Only the base is set here; calling the override would pass the same pointer back
                // to the wrapper.
                base.SetPointer(ptr);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CPageColumn()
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
            // Once the wrapper is destroyed the finalizer has nothing left to release, so it is
            // suppressed.
            GC.SuppressFinalize(this);
        }

        internal override IntPtr GetPointer() 
        {
            return m_wgInstance.GetPointer();
        }
        internal override void SetPointer(IntPtr ptr) 
        { 
            m_wgInstance.SetPointer(ptr);
            // Keeps the base copy equal to the wrapper's, since GetPointer answers from the
            // wrapper.
            base.SetPointer(ptr);
        }


        #region Public functions

        /// <summary>
        /// Get the whole column bounding box
        /// </summary>
        /// <returns></returns>
        public CIDRSRect BoundingBox
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBoundingBox();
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
                    // The rectangle is passed on as given; no check against the positions of the
                    // column's zones is made here.
                    m_wgInstance.SetBoundingBox(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Zones contained in the column
        /// </summary>
        /// <returns>Array of zones</returns>
        public CIDRSObjArray<CPageZone> Zones
        {
            get
            {
                try
                {
                    // The zone array comes from the wrapper on each read; this class caches
                    // nothing between reads.
                    return m_wgInstance.GetZones();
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
                    m_wgInstance.SetZones(value);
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
