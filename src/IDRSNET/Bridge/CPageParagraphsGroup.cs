/*
 * Describes a group of paragraphs: the paragraphs themselves, their list style and paragraph
 * style, the paragraph type and a bounding polygon. Every property is a pass-through to a
 * WGPageParagraphsGroup wrapper, bracketed by GC.KeepAlive so the object cannot be finalized
 * during a call. The public constructor creates the object and registers its pointer with
 * CPageCustomData. The internal constructor adopts an existing pointer and gives the base the same
 * pointer with isFromCreate set to false. Dispose and the finalizer destroy the wrapper once,
 * after which property access throws NullReferenceException.
 */
using System;

namespace IDRSNET
{
    public class CPageParagraphsGroup : CPageCustomData, IDisposable
    {
        /// <summary>
        /// Private to this class; CPageCustomData keeps its own record of the same pointer.
        /// </summary>
        private WGPageParagraphsGroup m_wgInstance;
        private bool m_disposedValue;

        /// <summary>
        /// Used when the object already exists; no Create call is made on this path.
        /// </summary>
        internal CPageParagraphsGroup(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGPageParagraphsGroup(ptr, isFromCreate);
        }

        public CPageParagraphsGroup()
        {
            try
            {
                m_wgInstance = new WGPageParagraphsGroup();
                // The pointer from Create is the only link between this wrapper and the base; it
                // is passed on in the next step.
                IntPtr result = m_wgInstance.Create();
                // Bypasses this class's SetPointer override, so only CPageCustomData is updated
                // here.
                base.SetPointer(result);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        ~CPageParagraphsGroup()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Guarded, so repeated calls do no harm; SuppressFinalize then stops the finalizer from
        /// repeating the work.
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
            // The order is the wrapper first and then the base, both with the same pointer, so
            // GetPointer here and in CPageCustomData agree.
            base.SetPointer(ptr);
        }

        /// <summary>
        /// Style of the paragraph list if any
        /// </summary>
        public CPageStyleParagraphList ParagraphListStyle
        {
            get
            {
                try
                {
                    // Style objects and the polygon come back from the wrapper on each get; this
                    // class stores none of them.
                    return m_wgInstance.GetParagraphListStyle();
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
                    m_wgInstance.SetParagraphListStyle(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Style of the paragraph if any
        /// </summary>
        public CPageStyleParagraph Style
        {
            get
            {
                try
                {
                    return m_wgInstance.GetStyle();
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
                    m_wgInstance.SetStyle(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Paragraph type
        /// </summary>
        public ParagraphType ParagraphType
        {
            get
            {
                try
                {
                    return m_wgInstance.GetParagraphType();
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
                    m_wgInstance.SetParagraphType(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Getter for BoundingPolygon object of the paragraph
        /// </summary>
        public CPolygon BoundingPolygon
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBoundingPolygon();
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
                    // This setter does no validation of its own before handing the polygon to the
                    // wrapper.
                    m_wgInstance.SetBoundingPolygon(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Array of paragraphs
        /// </summary>
        public CIDRSObjArray<CPageParagraph> Paragraphs
        {
            get
            {
                try
                {
                    return m_wgInstance.GetParagraphs();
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
                    // The whole paragraph array is replaced through the wrapper in one call.
                    m_wgInstance.SetParagraphs(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
