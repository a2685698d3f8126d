/*
 * Wraps a native table zone for PDF pages. It creates or adopts the native handle, reads and
 * writes the column and row counts, and exchanges the cells as a CIDRSObjArray of CPageTableCell.
 * GetCells keeps the last array wrapper in m_objarrGetCells and returns that same wrapper again
 * while the native side hands back the same array, so callers share one instance. Each native call
 * reports failure through an idrs_exception that is turned into CIDRSException. Destroy disposes
 * the cached array wrapper and then frees the native table, but only when this wrapper created the
 * table.
 */
using System;
using System.Runtime.InteropServices; // DllImport

#pragma warning disable CS8632 // nullable warning
#pragma warning disable CS1591 // no comments warning

namespace IDRSNET
{
    /// <summary>
    ///   <para>Defines a PDF table (stored in a 'Table' type zone).</para>
    /// </summary>
    /// <include file='Pdfenh_CPageZoneTable.xml' path='Class[@name="CPageZoneTable"]/TypeTags/*' />
    internal class WGPageZoneTable : WrapperGlue, IDisposable
    {
        //GetObject Declarations
        internal CIDRSObjArray<CPageTableCell> m_objarrGetCells;

        /// <summary>
        /// Frees a native array handle; GetCells uses it to drop a redundant handle when the cached
        /// wrapper already covers the same array.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(nint pargArray, ref idrs_exception pargException);

        //Class Import Create Declaration
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern nint CPageZoneTable_Create(ref idrs_exception pargException);
        //Overloads
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern nint CPageZoneTable_Create2(nint argPageZone, ref idrs_exception pargException);

        //Class Import Destroy Declaration
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageZoneTable_Destroy(nint argCPageZoneTable, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(nint argCObjPtr);

        //Set/Get Method Declarations
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageZoneTable_GetColsCount(nint argCPageZoneTable, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageZoneTable_GetRowsCount(nint argCPageZoneTable, ref idrs_exception pargException);

        /// <summary>
        /// The count setters send the value unchanged with no range check here, so a negative or
        /// oversized value is left to the native side to accept or reject through the exception.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageZoneTable_SetColsCount(nint argCPageZoneTable, int iColsCount, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageZoneTable_SetRowsCount(nint argCPageZoneTable, int iRowsCount, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern nint CPageZoneTable_GetCells(nint argCPageZoneTable, ref idrs_exception pargException);

        /// <summary>
        /// Takes the native array handle obtained from CIDRSObjArray.GetPointer.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageZoneTable_SetCells(nint argCPageZoneTable, nint argCells, ref idrs_exception pargException);

        //CLASS CONSTRUCTOR
        internal WGPageZoneTable(nint ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            // Ownership follows isFromCreate; by default the handle is adopted, and Destroy will
            // neither free it nor dispose the cached cell array.
            m_isClassPointerFromCreate = isFromCreate;
        }

        
        //Create Class
        internal nint Create()
        {
            idrs_exception exception = new idrs_exception();
            // Cleared first so a failed creation that throws leaves nothing for Destroy to free.
            m_isClassPointerFromCreate = false;
            m_classPointer = CPageZoneTable_Create(ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        //Overloads
        internal nint Create(CPageZone argPageZone)
        {
            idrs_exception exception = new idrs_exception();
            m_isClassPointerFromCreate = false;
            // Passes the zone's handle, or IntPtr.Zero for a null zone, to the native constructor.
            m_classPointer = CPageZoneTable_Create2((argPageZone == null) ? IntPtr.Zero : argPageZone.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            // Ownership is taken only on success, matching the parameterless overload.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }


        /// <summary>
        ///   <para>Returns the number of columns.</para>
        /// </summary>
        /// <include file='Pdfenh_CPageZoneTable.xml' path='Class[@name="CPageZoneTable"]/GetColsCount/TypeTags/*' />
        internal int GetColsCount()
        {
            idrs_exception exception = new idrs_exception();
            // Reads the count from the native object on each call; nothing is cached on the
            // managed side.
            int returnValue = CPageZoneTable_GetColsCount(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            return returnValue;
        }
        
        /// <summary>
        ///   <para>Returns the number of rows.</para>
        /// </summary>
        /// <include file='Pdfenh_CPageZoneTable.xml' path='Class[@name="CPageZoneTable"]/GetRowsCount/TypeTags/*' />
        internal int GetRowsCount()
        {
            idrs_exception exception = new idrs_exception();
            int returnValue = CPageZoneTable_GetRowsCount(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            return returnValue;
        }
        
        
        /// <summary>
        ///   <para>Specifies the number of columns.</para>
        /// </summary>
        /// <include file='Pdfenh_CPageZoneTable.xml' path='Class[@name="CPageZoneTable"]/SetColsCount/TypeTags/*' />
        internal void SetColsCount(int iColsCount)
        {
            idrs_exception exception = new idrs_exception();
            CPageZoneTable_SetColsCount(m_classPointer, iColsCount, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }
        
        /// <summary>
        ///   <para>Specifies the number of rows.</para>
        /// </summary>
        /// <include file='Pdfenh_CPageZoneTable.xml' path='Class[@name="CPageZoneTable"]/SetRowsCount/TypeTags/*' />
        internal void SetRowsCount(int iRowsCount)
        {
            idrs_exception exception = new idrs_exception();
            CPageZoneTable_SetRowsCount(m_classPointer, iRowsCount, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }
        
        /// <summary>
        ///   <para>Returns the table cells.</para>
        /// </summary>
        /// <include file='Pdfenh_CPageZoneTable.xml' path='Class[@name="CPageZoneTable"]/GetCells/TypeTags/*' />
        internal CIDRSObjArray<CPageTableCell> GetCells()
        {
            idrs_exception exception = new idrs_exception();
            // Each call yields an array handle that the code below either wraps or releases.
            nint returnValue = CPageZoneTable_GetCells(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            // On the first call the handle is wrapped and cached, so later calls can return the
            // same wrapper.
            if (m_objarrGetCells == null)
            {
                m_objarrGetCells = new CIDRSObjArray<CPageTableCell>(returnValue, true);
            }
            else
            {
                // When IsArrayPtrDifferent reports a different array, a new wrapper replaces the
                // cached one, and callers holding the old reference keep the earlier wrapper.
                if (m_objarrGetCells.IsArrayPtrDifferent(returnValue))
                {
                    CIDRSObjArray<CPageTableCell> tempObjArr = new CIDRSObjArray<CPageTableCell>(returnValue, true);
                    m_objarrGetCells = tempObjArr;
                }
                else
                {
                    // When the array matches the cached wrapper, this extra handle is released and
                    // the cached wrapper is returned; reusing exception works because its
                    // ErrorCode was already checked to be zero above.
                    ArrayInterface_Destroy(returnValue, ref exception);
                    if (exception.ErrorCode != 0)
                    {
                        throw new CIDRSException(exception);
                    }
                }
            }
            // Repeated calls therefore return the same object while the native array is unchanged,
            // and Destroy disposes that shared object.
            return m_objarrGetCells;
        }
        
        /// <summary>
        ///   <para>Specifies the table cells.</para>
        /// </summary>
        /// <include file='Pdfenh_CPageZoneTable.xml' path='Class[@name="CPageZoneTable"]/SetCells/TypeTags/*' />
        internal void SetCells(CIDRSObjArray<CPageTableCell> argCells)
        {
            idrs_exception exception = new idrs_exception();
            // Unlike the zone argument to Create, argCells is not mapped from null; a null array
            // throws NullReferenceException before the native call.
            CPageZoneTable_SetCells(m_classPointer, argCells.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }
        
        

        /// <summary>
        /// Sets no handle or ownership flag; a handle comes later from Create or SetPointer.
        /// </summary>
        internal WGPageZoneTable()
        {
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            // Only an owned, non-null table is torn down; for an adopted handle, neither the
            // cached cells nor the native table are released here.
            if (m_isClassPointerFromCreate && m_classPointer != IntPtr.Zero)
            {
                // The cached cell array is disposed before the table it came from is destroyed.
                if (m_objarrGetCells != null)
                {
                    m_objarrGetCells.Dispose();
                }
                idrs_exception exception = new idrs_exception();
                CPageZoneTable_Destroy(m_classPointer, ref exception);
                if (exception.ErrorCode != 0)
                {
                    throw new CIDRSException(exception);
                }
                // Zeroed only after success, which makes a second Dispose skip the whole block.
                m_classPointer = IntPtr.Zero;
            }
        }

        public void Dispose()
        {
            Destroy();
            // Suppresses finalization once Destroy has run.
            GC.SuppressFinalize(this);
        }

        internal nint GetPointer()
        {
            return m_classPointer;
        }

        internal void SetPointer(nint ptr)
        {
            m_classPointer = ptr;
            // The adopted handle is not owned, so Destroy will skip both it and any cached cell
            // array.
            m_isClassPointerFromCreate = false;
        }
    }
}
