/*
 * Specializes CPageZone for table zones and exposes the cell list and the row and column counts
 * through a WGPageZoneTable helper. Public constructors create an empty native table, or one built
 * from an existing zone, then call base.SetPointer so that CPageZone's helper and the
 * CPageCustomData layer share the handle. The internal pointer constructor passes false down the
 * chain, so only this layer's helper can own the handle.
 */
using System;

namespace IDRSNET
{
    public class CPageZoneTable : CPageZone, IDisposable
    {
        private WGPageZoneTable m_wgInstance;
        private bool m_disposedValue;

        internal CPageZoneTable(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGPageZoneTable(ptr, isFromCreate);
        }

        public CPageZoneTable()
        {
            try
            {
                m_wgInstance = new WGPageZoneTable();
                IntPtr handle = m_wgInstance.Create();
                base.SetPointer(handle);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The source zone's handle is passed to native code, or IntPtr.Zero if it is null, and the
        /// zone is kept alive until creation returns.
        /// </summary>
        public CPageZoneTable(CPageZone argPageZone)
        {
            try
            {
                m_wgInstance = new WGPageZoneTable();
                IntPtr handle = m_wgInstance.Create(argPageZone);
                base.SetPointer(handle);
            }
            finally
            {
                GC.KeepAlive(argPageZone);
                GC.KeepAlive(this);
            }
        }

        ~CPageZoneTable()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Releases this layer's helper and suppresses this object's finalizer.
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
            base.SetPointer(ptr);
        }

        /// <summary>
        /// Cells come back as a non-owning array wrapper; assigning null sends IntPtr.Zero.
        /// </summary>
        public CIDRSObjArray<CPageTableCell> Cells
        {
            get
            {
                try { return m_wgInstance.GetCells(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetCells(value); }
                finally { GC.KeepAlive(this); }
            }
        }

        /// <summary>
        /// Signed counts forwarded unchanged; nothing here checks them against the number of cells.
        /// </summary>
        public Int32 RowsCount
        {
            get
            {
                try { return m_wgInstance.GetRowsCount(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetRowsCount(value); }
                finally { GC.KeepAlive(this); }
            }
        }

        public Int32 ColsCount
        {
            get
            {
                try { return m_wgInstance.GetColsCount(); }
                finally { GC.KeepAlive(this); }
            }
            set
            {
                try { m_wgInstance.SetColsCount(value); }
                finally { GC.KeepAlive(this); }
            }
        }
    }
}
