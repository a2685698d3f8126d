/*
 * Binds the native table zone functions and exposes the cell list and the row and column counts as
 * typed methods for CPageZoneTable. One handle is kept in m_ptr. Create makes it either from
 * nothing or from an existing page element, or the pointer constructor adopts it with ownership
 * given by isFromCreate. The cell getter wraps the returned list without ownership, and the setter
 * forwards the list's handle or IntPtr.Zero, keeping the list alive until the call returns.
 * Release destroys the table only when OwnsHandle is true.
 */
using System;

namespace IDRSNET
{
    internal class WGPageZoneTable : IDisposable
    {
        #region PInvoke
        
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_table_create();

        /// <summary>
        /// Takes an existing page element handle; Create sends IntPtr.Zero for a null zone.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_table_create_with_pageelement(IntPtr argpageelement);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_table_destroy(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_table_get_cells(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_table_set_cells(IntPtr handle, IntPtr cells);

        /// <summary>
        /// Counts cross as plain signed ints in both directions.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static int pageelement_table_get_rows_count(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_table_set_rows_count(IntPtr handle, int nRowsCount);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static int pageelement_table_get_cols_count(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_table_set_cols_count(IntPtr handle, int nColsCount);

        #endregion

        internal WGPageZoneTable()
        {
        }

        /// <summary>
        /// When isFromCreate is false, release clears the pointer but never destroys the table.
        /// </summary>
        internal WGPageZoneTable(IntPtr ptr, bool isFromCreate)
        {
            m_ptr = ptr;
            OwnsHandle = isFromCreate;
        }

        ~WGPageZoneTable()
        {
            Dispose(false);
        }

        /// <summary>
        /// The early return on a cleared handle makes a repeated release harmless; m_ptr is zeroed
        /// after the optional destroy.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_ptr == IntPtr.Zero) return;

            if (OwnsHandle)
                pageelement_table_destroy(m_ptr);
            m_ptr = IntPtr.Zero;
        }

        /// <summary>
        /// Check IDisposable documentation for information about Dispose function
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            return m_ptr;
        }

        internal void SetPointer(IntPtr ptr)
        {
            m_ptr = ptr;
        }

        #region Methods
        /// <summary>
        /// Replaces m_ptr with a new empty table; an older handle is not released.
        /// </summary>
        internal IntPtr Create()
        {
            m_ptr = pageelement_table_create();
            return m_ptr;
        }
        internal IntPtr Create(CPageZone argPageZone)
        {
            // The source zone is only read for its handle; keeping it alive is left to
            // CPageZoneTable's constructor.
            m_ptr = pageelement_table_create_with_pageelement(argPageZone == null ? IntPtr.Zero : argPageZone.GetPointer());
            return m_ptr;
        }
        #endregion
        #region Class Methods
        /// <summary>
        /// Delegates to Dispose, which also suppresses this helper's finalizer.
        /// </summary>
        internal void Destroy()
        {
            Dispose();
        }
        #endregion
        #region Instance Methods
        internal unsafe CIDRSObjArray<CPageTableCell> GetCells()
        {
            var ___ret = pageelement_table_get_cells(GetPointer());
            // The wrapper does not own the cell list; disposing it leaves the table's cells alone.
            return new CIDRSObjArray<CPageTableCell>(___ret, false);
        }
        internal unsafe void SetCells(CIDRSObjArray<CPageTableCell> cells)
        {
            pageelement_table_set_cells(GetPointer(), cells == null ? IntPtr.Zero : cells.GetPointer());
            // Prevents the list wrapper from being finalized before native code has its handle.
            GC.KeepAlive(cells);
        }
        internal unsafe Int32 GetRowsCount()
        {
            var ___ret = pageelement_table_get_rows_count(GetPointer());
            return ___ret;
        }
        internal unsafe void SetRowsCount(Int32 nRowsCount)
        {
            // Not checked against the cell list; the value goes to native code unchanged.
            pageelement_table_set_rows_count(GetPointer(), nRowsCount);
        }
        internal unsafe Int32 GetColsCount()
        {
            var ___ret = pageelement_table_get_cols_count(GetPointer());
            return ___ret;
        }
        internal unsafe void SetColsCount(Int32 nColsCount)
        {
            pageelement_table_set_cols_count(GetPointer(), nColsCount);
        }
        #endregion
        #region Properties
        #endregion
        /// <summary>
        /// True by default; only the pointer constructor can clear it.
        /// </summary>
        private bool OwnsHandle { get; set; } = true;
        private IntPtr m_ptr;
    }
}
