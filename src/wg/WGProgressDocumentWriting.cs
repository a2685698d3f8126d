using System;
using System.Numerics;
using System.Runtime.InteropServices;

namespace IDRSNET
{
	// IProgressDocumentWriting Wrapper Glue Class
	internal class WGProgressDocumentWriting : IDRSNET.WrapperGlue, IDisposable
	{
		// Unmanaged Callback Definitions
		// In order to pin the delegate objects, and not chase the pointers
		// gcroot plays an important role so the proper ref could be taken inside
		// the invocation handling wrapper.

		// Can be null.
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate void PtrBeginPageProcessFn(uint uiPageIndex);
		// Can be null.
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate int PtrGetAbortFlagFn();
		// --

		// C Wrapper Glue Functions Imports
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IProgressDocumentWriting_Create")]
		private static extern IntPtr IProgressDocumentWriting_Create([MarshalAs(UnmanagedType.FunctionPtr)] PtrBeginPageProcessFn ptrBeginPageProcessFn, [MarshalAs(UnmanagedType.FunctionPtr)] PtrGetAbortFlagFn ptrGetAbortFlagFn, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IProgressDocumentWriting_Destroy")]
		private static extern void IProgressDocumentWriting_Destroy(IntPtr argProgressDocumentWriting, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IsNullObject")]
		private static extern int IsNullObject(IntPtr argCObjPtr);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ArrayInterface_Destroy")]
		private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IProgressDocumentWriting_BeginPageProcess")]
		private static extern void IProgressDocumentWriting_BeginPageProcess(IntPtr argIProgressDocumentWriting, uint uiPageIndex, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IProgressDocumentWriting_GetAbortFlag")]
		private static extern int IProgressDocumentWriting_GetAbortFlag(IntPtr argIProgressDocumentWriting, ref IDRSNET.idrs_exception pargException);

		// C Wrapper Glue Functions Imports - END

		internal WGProgressDocumentWriting()
		{
			IDRSNET.WrapperGlue.SetDllImportResolver();
		}
		internal WGProgressDocumentWriting(IntPtr ptr, bool isFromCreate = false)
		{
			IDRSNET.WrapperGlue.SetDllImportResolver();

			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}


		// Wrapper Glue public methods

		// Create method.
		internal void Create(PtrBeginPageProcessFn ptrBeginPageProcessFn, PtrGetAbortFlagFn ptrGetAbortFlagFn)
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// m_classPointer will be updated inside Create.
			// Exception, if any, will be returned through the exception context.
			m_isClassPointerFromCreate = false;

			m_classPointer = IProgressDocumentWriting_Create(ptrBeginPageProcessFn, ptrGetAbortFlagFn, ref e);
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

			IProgressDocumentWriting_Destroy(m_classPointer, ref e);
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
		internal void BeginPageProcess(uint uiPageIndex)
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			IProgressDocumentWriting_BeginPageProcess(m_classPointer, uiPageIndex, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
		}

		internal bool GetAbortFlag()
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			int retval;
			retval = IProgressDocumentWriting_GetAbortFlag(m_classPointer, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
			return (retval == 0 ? false : true);
		}
		// Wrapper Glue public methods - END
	}
}
