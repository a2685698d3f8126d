/*
 * Removes dark borders from a given image through a CImageOperation backed by a
 * WGDarkBordersRemoval wrapper that shares the base class's pointer. An instance is created from a
 * CIDRS object, and MaxBorderWidth and MaxBorderHeight are set as needed. RemoveDarkBorders is
 * then called with a crop flag and three byte thresholds that have defaults. Every member forwards
 * one call to the wrapper and keeps this object reachable until it returns.
 */
using System;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    public class CDarkBordersRemoval : CImageOperation, IDisposable
    {
        #region Private variables

        private WGDarkBordersRemoval m_wgInstance;

        #endregion
        #region Private constructors

        /// <summary>
        /// The base is handed the pointer with isFromCreate forced to false; the wrapper gets the
        /// caller's flag.
        /// </summary>
        internal CDarkBordersRemoval(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGDarkBordersRemoval(ptr, isFromCreate);
        }

        #endregion
        #region Constructor

        public CDarkBordersRemoval(CIDRS argIDRS)
        {
            try
            {
                m_wgInstance = new WGDarkBordersRemoval();
                // argIDRS goes to Create, and the returned pointer is assigned to the base
                // directly, bypassing the wrapper's SetPointer.
                IntPtr wgPtr = m_wgInstance.Create(argIDRS);
                base.SetPointer(wgPtr);
            }
            finally
            {
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(this);
            }
        }
        #endregion
        #region Private constructor

        /// <summary>
        /// No Create and no base pointer are set here; SetPointer fills in both later.
        /// </summary>
        internal CDarkBordersRemoval()
        {
            m_wgInstance = new WGDarkBordersRemoval();
        }
        #endregion
        #region default Destructor

        ~CDarkBordersRemoval()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }
        #endregion
        #region public functions

        /// <summary>
        /// Destroys only this class's wrapper, once; base.Dispose is not called.
        /// </summary>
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
        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        /// <summary>
        /// Updates the wrapper and then the base, so GetPointer and the base agree on ptr.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }
        /// <summary>
        /// Returns nothing. Each threshold is a byte, limited to 0–255, and callers that omit them
        /// send 122, 122 and 30. The crop flag and all thresholds are forwarded unchanged.
        /// </summary>
        public void RemoveDarkBorders(CImage argImage, bool bCropImage, byte ubDarkBorder = 122, byte ubDarkInside = 122, byte ubDelta = 30)
        {
            try
            {
                m_wgInstance.RemoveDarkBorders(argImage, bCropImage, ubDarkBorder, ubDarkInside, ubDelta);
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(bCropImage);
                GC.KeepAlive(ubDarkBorder);
                GC.KeepAlive(ubDarkInside);
                GC.KeepAlive(ubDelta);
                GC.KeepAlive(this);
            }
        }
        #endregion
        #region Public properties

        /// <summary>
        /// Because the type is uint, negative heights cannot be given; MaxBorderWidth is the same,
        /// and neither is checked in this class.
        /// </summary>
        public uint MaxBorderHeight
        {
            get
            {
                try
                {
                    return m_wgInstance.GetMaxBorderHeight();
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
                    m_wgInstance.SetMaxBorderHeight(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        public uint MaxBorderWidth
        {
            get
            {
                try
                {
                    return m_wgInstance.GetMaxBorderWidth();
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
                    m_wgInstance.SetMaxBorderWidth(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        #endregion
        #region IDisposable Support
        private bool m_disposedValue = false;
        #endregion
    }
}
