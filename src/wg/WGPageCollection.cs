using System;
using System.Numerics;
using System.Runtime.InteropServices;

namespace IDRSNET
{
	// IPageCollection Wrapper Glue Class
	internal class WGPageCollection : IDRSNET.WrapperGlue, IDisposable
	{
		// Unmanaged Callback Definitions
		// In order to pin the delegate objects, and not chase the pointers
		// gcroot plays an important role so the proper ref could be taken inside
		// the invocation handling wrapper.

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate IDRSNET.PageCollectionType PtrGetTypeFn();
		// Can be null.
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate IntPtr PtrGetAtFn(uint uiPageIndex);
		// Can be null.
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void PtrSetAtFn(uint uiPageIndex, IntPtr argPage);
		// Can be null.
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void PtrAddTailFn(IntPtr argPage);
		// Can be null.
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void PtrSetPageProcessedFn(uint uiPageIndex, int argValue);
		// Can be null.
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate int PtrGetPageProcessedFn(uint uiPageIndex);
		// --

		// C Wrapper Glue Functions Imports
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IPageCollection_Create")]
		private static extern IntPtr IPageCollection_Create([MarshalAs(UnmanagedType.FunctionPtr)] PtrGetTypeFn ptrGetTypeFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrGetAtFn ptrGetAtFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrSetAtFn ptrSetAtFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrAddTailFn ptrAddTailFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrSetPageProcessedFn ptrSetPageProcessedFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrGetPageProcessedFn ptrGetPageProcessedFn, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IPageCollection_Destroy")]
		private static extern void IPageCollection_Destroy(IntPtr argPageCollection, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IsNullObject")]
		private static extern int IsNullObject(IntPtr argCObjPtr);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ArrayInterface_Destroy")]
		private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IPageCollection_GetType")]
		private static extern IDRSNET.PageCollectionType IPageCollection_GetType(IntPtr argIPageCollection, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IPageCollection_GetAt")]
		private static extern IntPtr IPageCollection_GetAt(IntPtr argIPageCollection, uint uiPageIndex, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IPageCollection_SetAt")]
		private static extern void IPageCollection_SetAt(IntPtr argIPageCollection, uint uiPageIndex, IntPtr argPage, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IPageCollection_AddTail")]
		private static extern void IPageCollection_AddTail(IntPtr argIPageCollection, IntPtr argPage, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IPageCollection_SetPageProcessed")]
		private static extern void IPageCollection_SetPageProcessed(IntPtr argIPageCollection, uint uiPageIndex, int argValue, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IPageCollection_GetPageProcessed")]
		private static extern int IPageCollection_GetPageProcessed(IntPtr argIPageCollection, uint uiPageIndex, ref IDRSNET.idrs_exception pargException);

		// C Wrapper Glue Functions Imports - END

		internal WGPageCollection()
		{
			IDRSNET.WrapperGlue.SetDllImportResolver();
		}
		internal WGPageCollection(IntPtr ptr, bool isFromCreate = false)
		{
			IDRSNET.WrapperGlue.SetDllImportResolver();

			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}


		// Wrapper Glue public methods

		// Create method.
		internal void Create(PtrGetTypeFn ptrGetTypeFn, PtrGetAtFn ptrGetAtFn, PtrSetAtFn ptrSetAtFn, PtrAddTailFn ptrAddTailFn, PtrSetPageProcessedFn ptrSetPageProcessedFn, PtrGetPageProcessedFn ptrGetPageProcessedFn)
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// m_classPointer will be updated inside Create.
			// Exception, if any, will be returned through the exception context.
			m_isClassPointerFromCreate = false;

			m_classPointer = IPageCollection_Create(ptrGetTypeFn, ptrGetAtFn, ptrSetAtFn, ptrAddTailFn, ptrSetPageProcessedFn, ptrGetPageProcessedFn, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			m_isClassPointerFromCreate = true;
		}

		// Wrapper Glue IDisposable
		// Also known in C++/CLI as destructor.
		internal void Destroy()
		{
			// If the pointer has not been created by the constructor,
			// do not release it, since the owner of the object is
			// the external library.
			if ((m_isClassPointerFromCreate == false) || (m_classPointer == IntPtr.Zero))
				return;

			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			IPageCollection_Destroy(m_classPointer, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			m_classPointer = IntPtr.Zero;
		}

		public void Dispose()
		{
			// Standard expected IDisposable code.
			Destroy();
			GC.SuppressFinalize(this);
		}
		// IDisposable - END

		// Regular methods.
		internal IDRSNET.PageCollectionType GetType()
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			IDRSNET.PageCollectionType retval;
			retval = IPageCollection_GetType(m_classPointer, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
			return retval;
		}

		internal IDRSNET.CPage GetAt(uint uiPageIndex)
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			IntPtr retval;
			retval = IPageCollection_GetAt(m_classPointer, uiPageIndex, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			var obj = new IDRSNET.CPage(retval, true);
			if (IsNullObject(retval) == 1)
			{
				obj.Dispose();
				return null;
			}

			// Return whatever our user requested, if any is expected.
			return obj;
		}

		internal void SetAt(uint uiPageIndex, IDRSNET.CPage argPage)
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			IPageCollection_SetAt(m_classPointer, uiPageIndex, argPage == null ? IntPtr.Zero : argPage.GetPointer(), ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
		}

		internal void AddTail(IDRSNET.CPage argPage)
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			IPageCollection_AddTail(m_classPointer, argPage == null ? IntPtr.Zero : argPage.GetPointer(), ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
		}

		internal void SetPageProcessed(uint uiPageIndex, bool argValue)
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			IPageCollection_SetPageProcessed(m_classPointer, uiPageIndex, argValue ? 1 : 0, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
		}

		internal bool GetPageProcessed(uint uiPageIndex)
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			int retval;
			retval = IPageCollection_GetPageProcessed(m_classPointer, uiPageIndex, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
			return (retval == 0 ? false : true);
		}
		// Wrapper Glue public methods - END
	}
}
