/*
 * Wraps a native default page collection object from the idrs library behind internal methods,
 * each reaching native code through P/Invoke. The handle lives in m_classPointer, which a
 * constructor, Create or SetPointer sets, and every other method passes it as the first native
 * argument. Each call hands a fresh idrs_exception to native code by reference and turns a nonzero
 * ErrorCode into a CIDRSException before any result is used. m_isClassPointerFromCreate records
 * ownership: Destroy and Dispose release only a handle from a successful Create, or one given to
 * the constructor with isFromCreate set to true; other handles are left alone.
 */
namespace IDRSNET
{
    using System;
    using System.Runtime.InteropServices;
	using System.Security;
	
	internal class WGDefaultPageCollection
		: WrapperGlue, System.IDisposable
    {
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CDefaultPageCollection_Create(IntPtr argIDRS, int bBlocking, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CDefaultPageCollection_Destroy(IntPtr argCDefaultPageCollection, ref idrs_exception pargException);
		/// <summary>
		/// Returns 1 when native code reports the pointer as a null object; GetAt and
		/// GetStorageOptions use it to decide whether to return null instead of a wrapper.
		/// </summary>
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int IsNullObject(IntPtr argCObjPtr);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern PageCollectionType CDefaultPageCollection_GetType(IntPtr argCDefaultPageCollection, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CDefaultPageCollection_GetAt(IntPtr argCDefaultPageCollection, UInt32 uiPageIndex, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CDefaultPageCollection_SetAt(IntPtr argCDefaultPageCollection, UInt32 uiPageIndex, IntPtr argPage, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CDefaultPageCollection_AddTail(IntPtr argCDefaultPageCollection, IntPtr argPage, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CDefaultPageCollection_SetPageProcessed(IntPtr argCDefaultPageCollection, UInt32 uiPageIndex, int bValue, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int CDefaultPageCollection_GetPageProcessed(IntPtr argCDefaultPageCollection, UInt32 uiPageIndex, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CDefaultPageCollection_SetStorageOptions(IntPtr argCDefaultPageCollection, IntPtr argStorageOptions, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CDefaultPageCollection_GetStorageOptions(IntPtr argCDefaultPageCollection, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CDefaultPageCollection_SetReadyToClose(IntPtr argCDefaultPageCollection, int bValue, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int CDefaultPageCollection_GetReadyToClose(IntPtr argCDefaultPageCollection, ref idrs_exception pargException);
		
		/// <summary>
		/// Adopts an existing native handle without calling native code; with isFromCreate left
		/// false, Destroy treats the handle as borrowed and never releases it.
		/// </summary>
		internal WGDefaultPageCollection(IntPtr ptr, bool isFromCreate = false)
		{
			SetDllImportResolver();
			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}
		
		internal IntPtr Create(CIDRS argIDRS, bool bBlocking)
		{
            idrs_exception evException;
            evException = new idrs_exception();

			// Cleared before the native call so that, if creation fails and the exception is
			// thrown, Destroy will not pass the stored pointer to CDefaultPageCollection_Destroy.
			m_isClassPointerFromCreate = false;

            // A null CIDRS is sent as IntPtr.Zero and bBlocking as 1 or 0; the returned pointer is
            // stored even when the error check below then throws.
            m_classPointer = CDefaultPageCollection_Create(((argIDRS == null) ? IntPtr.Zero : argIDRS.GetPointer()), (bBlocking ? 1 : 0), ref evException);
            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

			// Set only after the error check has passed, which makes this instance the owner that
			// Destroy releases.
			m_isClassPointerFromCreate = true;

            return m_classPointer;
		}
		
		/// <summary>
		/// m_classPointer must already be set by Create, SetPointer or a constructor, since it is
		/// passed on without any check.
		/// </summary>
		internal PageCollectionType GetType()
		{
            idrs_exception evException;
            evException = new idrs_exception();

            PageCollectionType ret;
            ret = CDefaultPageCollection_GetType(m_classPointer, ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

            return ret;
		}
		
		internal CPage GetAt(UInt32 uiPageIndex)
		{
            idrs_exception evException;
            evException = new idrs_exception();

            IntPtr ret;
            // The index goes to native code unchanged; no bounds check is made here, so an
            // out-of-range index surfaces only if native code reports it through ErrorCode.
            ret = CDefaultPageCollection_GetAt(m_classPointer, uiPageIndex, ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

            CPage objPage;
            // The wrapper is built first so it can be disposed at once when IsNullObject returns
            // 1; the caller then gets null rather than a wrapper around a null object.
            objPage = new CPage(ret, true);
            if (IsNullObject(ret) == 1)
            {
            	objPage.Dispose();
                objPage = null;
            }

            return objPage;
		}
		
		internal void SetAt(UInt32 uiPageIndex, CPage argPage)
		{
            idrs_exception evException;
            evException = new idrs_exception();

            // A null page is sent as IntPtr.Zero; whether that is accepted is decided by native
            // code, and a rejection comes back as a CIDRSException.
            CDefaultPageCollection_SetAt(m_classPointer, uiPageIndex, ((argPage == null) ? IntPtr.Zero : argPage.GetPointer()), ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);
		}
		
		internal void AddTail(CPage argPage)
		{
            idrs_exception evException;
            evException = new idrs_exception();

            // Only the page's handle is passed; this wrapper keeps no reference to argPage.
            CDefaultPageCollection_AddTail(m_classPointer, ((argPage == null) ? IntPtr.Zero : argPage.GetPointer()), ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);
		}
		
		internal void SetPageProcessed(UInt32 uiPageIndex, bool bValue)
		{
            idrs_exception evException;
            evException = new idrs_exception();

            // bValue travels as 1 or 0, and GetPageProcessed reads it back with ret != 0.
            CDefaultPageCollection_SetPageProcessed(m_classPointer, uiPageIndex, (bValue ? 1 : 0), ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);
		}
		
		internal bool GetPageProcessed(UInt32 uiPageIndex)
		{
            idrs_exception evException;
            evException = new idrs_exception();

            int ret;
            ret = CDefaultPageCollection_GetPageProcessed(m_classPointer, uiPageIndex, ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

            // Any nonzero native value counts as true, so both 1 and 2 give true.
            return (ret != 0);
		}
		
		internal void SetStorageOptions(CPageCollectionStorageOptions argStorageOptions)
		{
            idrs_exception evException;
            evException = new idrs_exception();

            // A null options object is sent as IntPtr.Zero.
            CDefaultPageCollection_SetStorageOptions(m_classPointer, ((argStorageOptions == null) ? IntPtr.Zero : argStorageOptions.GetPointer()), ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);
		}
		
		internal CPageCollectionStorageOptions GetStorageOptions()
		{
            idrs_exception evException;
            evException = new idrs_exception();

            IntPtr ret;
            ret = CDefaultPageCollection_GetStorageOptions(m_classPointer, ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

            CPageCollectionStorageOptions objPageCollectionStorageOptions;
            // Same null-object handling as GetAt: the wrapper is disposed and null returned when
            // IsNullObject reports 1.
            objPageCollectionStorageOptions = new CPageCollectionStorageOptions(ret, true);
            if (IsNullObject(ret) == 1)
            {
            	objPageCollectionStorageOptions.Dispose();
                objPageCollectionStorageOptions = null;
            }

            return objPageCollectionStorageOptions;
		}
		
		internal void SetReadyToClose(bool bValue)
		{
            idrs_exception evException;
            evException = new idrs_exception();

            CDefaultPageCollection_SetReadyToClose(m_classPointer, (bValue ? 1 : 0), ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);
		}
		
		internal bool GetReadyToClose()
		{
            idrs_exception evException;
            evException = new idrs_exception();

            int ret;
            ret = CDefaultPageCollection_GetReadyToClose(m_classPointer, ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

            // Any nonzero native value reads as true.
            return (ret != 0);
		}

		/// <summary>
		/// Sets no handle; Create or SetPointer must run before the other methods are used.
		/// </summary>
		internal WGDefaultPageCollection()
		{
			SetDllImportResolver();
		}

		internal void Destroy()
		{
            // A borrowed handle is never released, and a zero handle means it has already been
            // destroyed, so a second call after a successful Destroy does nothing.
            if ( ! m_isClassPointerFromCreate)
                return;
            if (m_classPointer == IntPtr.Zero)
                return;

            idrs_exception evException;
            evException = new idrs_exception();

            CDefaultPageCollection_Destroy(m_classPointer, ref evException);
            // On a native error the exception is thrown before the handle is cleared, so
            // m_classPointer still holds it afterwards.
            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);
			m_classPointer = IntPtr.Zero;
		}

		public void Dispose()
		{
			// If Destroy throws, GC.SuppressFinalize is not reached.
			Destroy();

			GC.SuppressFinalize(this);
		}

		internal IntPtr GetPointer()
		{
			return m_classPointer;
		}
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
			// Marks the adopted handle as borrowed so Destroy will not release it; the handle held
			// before is not released either.
			m_isClassPointerFromCreate = false;
        }
	}
}
