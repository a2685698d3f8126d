/*
 * Describes one table cell through a native object held in m_wgInstance: row and column index, row
 * and column span, cell style, text lines and bounding box. It is also a CPageCustomData, and the
 * base class is given the same native pointer. The internal constructor passes ptr to the base,
 * the public one hands the base the pointer returned by Create, and SetPointer updates both.
 * Properties forward to the wrapper and keep the instance alive. Dispose overrides the base
 * Dispose and, like the finalizer, destroys the wrapper's object once.
 */
using System;

namespace IDRSNET
{
    public class CPageTableCell : CPageCustomData, IDisposable
    {
        WGPageTableCell m_wgInstance;

        /// <summary>
        /// The base receives ptr with false, while the wrapper receives the caller's isFromCreate;
        /// the two flags can differ.
        /// </summary>
        internal CPageTableCell(IntPtr ptr, bool isFromCreate = false) :base(ptr, false)
        {
            m_wgInstance = new WGPageTableCell(ptr, isFromCreate);
        }

        public CPageTableCell()
        {
            try
            {
                m_wgInstance = new WGPageTableCell();
          // Unlike the other wrappers, Create's result is used here. The new pointer is passed to
          // the base so both views refer to the same native object.
          IntPtr ptr = m_wgInstance.Create();
          base.SetPointer(ptr);
            }
            finally
            {
                 GC.KeepAlive(this);
            }
        }

        #region IDisposable Support

        private bool m_disposedValue = false;
        ~CPageTableCell()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Overrides the base Dispose. This body releases only the wrapper's object and does not
        /// call base.Dispose.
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

      /// <summary>
      /// Reads the pointer from the wrapper, not from the base.
      /// </summary>
      internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        /// <summary>
        /// Both pointers are updated so the wrapper and the CPageCustomData base stay on the same
        /// native object; skipping either step would split them.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
      base.SetPointer(ptr);
        }

        #endregion

        #region Getter and Setter functions

        public int ColIndex
        {
            get
            {
                try
                {
                    return m_wgInstance.GetColIndex();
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
                    m_wgInstance.SetColIndex(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Spans and indices are signed ints forwarded unchecked; for example, a RowSpan of 0 or -1
        /// is not rejected here.
        /// </summary>
        public int RowSpan
        {
            get
            {
                try
                {
                    return m_wgInstance.GetRowSpan();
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
                    m_wgInstance.SetRowSpan(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        public int RowIndex
        {
            get
            {
                try
                {
                    return m_wgInstance.GetRowIndex();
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
                    m_wgInstance.SetRowIndex(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        public int ColSpan
        {
            get
            {
                try
                {
                    return m_wgInstance.GetColSpan();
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
                    m_wgInstance.SetColSpan(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The style object comes from the wrapper on each read; this class keeps no reference to
        /// it.
        /// </summary>
        public CPageStyleTableCell CellStyle
        {
            get
            {
                try
                {
                    return m_wgInstance.GetCellStyle();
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
                    m_wgInstance.SetCellStyle(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Text lines are exchanged as a whole array through the wrapper; there is no per-line
        /// accessor here.
        /// </summary>
        public CIDRSObjArray<CPageTextLine> TextLines
        {
            get
            {
                try
                {
                    return m_wgInstance.GetTextLines();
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
                    m_wgInstance.SetTextLines(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Held natively; this class does not derive it from RowIndex, ColIndex or the spans.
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
            set
            {
                try
                {
                    m_wgInstance.SetBoundingBox(value);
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
