/*
 * Serves as the base for graphic shapes on a page. It forwards the bounding box and shape type to
 * a WGPageGraphicShape wrapper and also keeps the CPageCustomData base pointed at the same object.
 */
using System;

namespace IDRSNET
{
    public class CPageGraphicShape : CPageCustomData, IDisposable
    {
        private WGPageGraphicShape m_wgInstance;
        private bool m_disposedValue;

        /// <summary>
        /// The base always receives false for isFromCreate; only this class's wrapper gets the
        /// caller's flag.
        /// </summary>
        internal CPageGraphicShape(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGPageGraphicShape(ptr, isFromCreate);
        }

        /// <summary>
        /// Internal constructor used by the derived shape classes
        /// </summary>
        internal CPageGraphicShape()
        {
            // Creates a wrapper without calling Create; a derived constructor supplies the pointer
            // later through SetPointer.
            m_wgInstance = new WGPageGraphicShape();
        }

        ~CPageGraphicShape(){}

        /// <summary>
        /// Only suppresses finalization; no Destroy is called at this level.
        /// </summary>
        public override void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            // The pointer goes to both this wrapper and CPageCustomData, so both levels refer to
            // one object.
            base.SetPointer(ptr);
        }

        /// <summary>
        /// Getter to access enclosing rectangle for the shape
        /// </summary>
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
        }
        /// <summary>
        /// Graphic shape type
        /// </summary>
        public GraphicShapeType GraphicShapeTypeValue
        {
            get
            {
                try
                {
                    return m_wgInstance.GetGraphicShapeType();
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
