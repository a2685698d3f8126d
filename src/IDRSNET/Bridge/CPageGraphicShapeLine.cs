/*
 * Represents a line shape whose two end points, width and drawing colour are read and written
 * through a WGPageGraphicShapeLine wrapper. The class keeps its own private wrapper alongside the
 * one in CPageGraphicShape. The public constructor creates the line and pushes the resulting
 * pointer up the chain, so the shape and custom-data levels address the same object. Dispose or
 * the finalizer calls Destroy on this class's wrapper once, guarded by m_disposedValue, after
 * which every property dereferences null.
 */
using System;

namespace IDRSNET
{
    public class CPageGraphicShapeLine : CPageGraphicShape, IDisposable
    {
        /// <summary>
        /// Separate from the base class's private field of the same name; GetPointer and all
        /// properties here use this one.
        /// </summary>
        private WGPageGraphicShapeLine m_wgInstance;
        private bool m_disposedValue;

        /// <summary>
        /// The base gets the same pointer with isFromCreate forced to false, while this wrapper
        /// receives the caller's flag.
        /// </summary>
        internal CPageGraphicShapeLine(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGPageGraphicShapeLine(ptr, isFromCreate);
        }

        public CPageGraphicShapeLine()
        {
            try
            {
                m_wgInstance = new WGPageGraphicShapeLine();
                // The pointer returned by Create is the one then shared with the base levels.
                IntPtr result = m_wgInstance.Create();
                // base.SetPointer reaches CPageGraphicShape.SetPointer, which updates that class's
                // wrapper and then CPageCustomData. The override in this class is bypassed, so
                // this wrapper's SetPointer is not called here.
                base.SetPointer(result);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        ~CPageGraphicShapeLine()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Overrides CPageGraphicShape.Dispose; the teardown here acts on this class's wrapper
        /// only.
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

        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            // Updating this wrapper and then the base keeps GetPointer here and both base levels
            // in step with the same pointer.
            base.SetPointer(ptr);
        }

        /// <summary>
        /// Point 1 of the line
        /// </summary>
        public CIDRSPoint Point1
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPoint1();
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
                    m_wgInstance.SetPoint1(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Point 2 of the line
        /// </summary>
        public CIDRSPoint Point2
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPoint2();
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
                    m_wgInstance.SetPoint2(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Width of the line
        /// </summary>
        public uint LineWidth
        {
            get
            {
                try
                {
                    return m_wgInstance.GetLineWidth();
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
                    // The width is unsigned, so a negative width cannot be passed at this level.
                    m_wgInstance.SetLineWidth(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Color of the line
        /// </summary>
        public CIDRSColor DrawingColor
        {
            get
            {
                try
                {
                    return m_wgInstance.GetDrawingColor();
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
                    m_wgInstance.SetDrawingColor(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
