/*
 * Wraps a native polygon through a WGPolygon instance built either from a bounding rectangle or
 * from an array of points. The class passes no IntPtr to a base constructor and relies on the
 * parameterless constructor of CIDRSObj. It keeps the native pointer only in the wrapper, so
 * GetPointer and SetPointer override the base without calling it. BoundingBox is read-only, while
 * Points can be read or replaced. Accessors keep the object alive with GC.KeepAlive for the length
 * of each forwarded call, and Dispose or the finalizer destroys the native object once.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    using static palDelegates;
    // global class CPolygon
    public class CPolygon : CIDRSObj, IDisposable 
    {
        private WGPolygon m_wgInstance;
        private bool m_disposedValue;

        #region Internal

        // Create the Class from Pointer ( Used to call memebers derived from this class )
        internal CPolygon(IntPtr ptr, bool isFromCreate = false)
            
        {
            // isFromCreate goes to the wrapper unchanged; the base gets nothing from this
            // constructor.
            m_wgInstance = new WGPolygon( ptr, isFromCreate);
        }
        #endregion

        // Constructor calls constructor of imported dll function
        public CPolygon(
            CIDRSRect stBoundingRect
            )
            
        {
            try
            {
                m_wgInstance = new WGPolygon();
                // No pointer is taken from Create here, since no base copy needs it.
                m_wgInstance.Create(
                        stBoundingRect
                    );
            }
            finally
            {
                GC.KeepAlive(stBoundingRect);
                GC.KeepAlive(this);
            }
        }

        // Constructor calls constructor of imported dll function
        public CPolygon(
            CIDRSObjArray<CIDRSPoint> xPoints
            )
            
        {
            try
            {
                m_wgInstance = new WGPolygon();
                m_wgInstance.Create(
                        xPoints
                    );
            }
            finally
            {
                GC.KeepAlive(xPoints);
                GC.KeepAlive(this);
            }
        }

        // Destructor calls destructor of imported dll function
        ~CPolygon()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Declared virtual, not override, so it is the starting point for subclasses that extend
        /// teardown.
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

        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal override void SetPointer( IntPtr ptr)
        {
            // Only the wrapper is updated; this class keeps no base copy of the pointer to sync.
            m_wgInstance.SetPointer( ptr);
        }
        #endregion



        #region Constructor

        // Creates a new and empty of the CPolygon.
        internal CPolygon()
            
        {
            // Skips Create, so this constructor makes no native polygon.
            m_wgInstance = new WGPolygon();
        }
    
    
        #endregion

        #region Properties

    
        // Returns the polygon's defining bounding rectangle.
        // Type: CIDRSRect.class
        //
        public CIDRSRect BoundingBox
        {
            get
            {
                try
                {
                    // Read-only on the managed side; any change to the box can come only from the
                    // wrapper.
                    return m_wgInstance.GetBoundingBox();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

    
        // Returns or sets the polygon's defining points collection.
        // Type: CIDRSObjArray<CIDRSPoint.class>
        //
        public CIDRSObjArray<CIDRSPoint> Points
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPoints();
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
                    // Replaces the collection as a whole through the wrapper; there is no
                    // per-point setter here.
                    m_wgInstance.SetPoints(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

    
        #endregion
    }
}
