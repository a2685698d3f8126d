/*
 * Wraps a native document-separation options object held in m_classPointer and exposes its maximum
 * document size and separation callback through P/Invoke calls into the idrs library. Each call
 * passes a fresh idrs_exception by reference and rethrows a nonzero ErrorCode as CIDRSException.
 * The native object is either made by Create, which marks the pointer as owned, or adopted through
 * the constructor or SetPointer, and Destroy frees only owned pointers. A managed callback is
 * bridged by a helper object kept in a field while it is registered.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    internal class WGDocumentSeparationOptions : WrapperGlue, IDisposable
    {

        /// <summary>
        /// Holds the helper whose pointer was last handed to the native object, keeping it
        /// referenced after the setter returns; it is replaced on each set and disposed in Destroy.
        /// </summary>
        private WGDocumentSeparationCallbackHelper m_objDocumentSeparationCallbackHelper;
        
		[DllImport("idrs", EntryPoint = "CDocumentSeparationOptions_Create", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static IntPtr CDocumentSeparationOptions_Create(ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentSeparationOptions_Destroy", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static void CDocumentSeparationOptions_Destroy(IntPtr argCDocumentSeparationOptions, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "IsNullObject", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static int IsNullObject(IntPtr argCObjPtr);

		[DllImport("idrs", EntryPoint = "CDocumentSeparationOptions_SetMaxDocumentSize", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static void CDocumentSeparationOptions_SetMaxDocumentSize(IntPtr argCDocumentSeparationOptions, UInt64 uiMaxDocumentSize, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentSeparationOptions_GetMaxDocumentSize", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static UInt64 CDocumentSeparationOptions_GetMaxDocumentSize(IntPtr argCDocumentSeparationOptions, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentSeparationOptions_SetDocumentSeparationCallback", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static void CDocumentSeparationOptions_SetDocumentSeparationCallback(IntPtr argCDocumentSeparationOptions, IntPtr argpDocumentSeparationCallback, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentSeparationOptions_GetDocumentSeparationCallback", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static IntPtr CDocumentSeparationOptions_GetDocumentSeparationCallback(IntPtr argCDocumentSeparationOptions, ref idrs_exception pargException);

				
		/// <summary>
		/// Adopts an existing native pointer; with isFromCreate left false, Destroy will not free
		/// it.
		/// </summary>
		internal WGDocumentSeparationOptions(IntPtr ptr, bool isFromCreate = false)
		{
			SetDllImportResolver();
        
			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}
        
		internal IntPtr Create()
		{
			idrs_exception exception = new idrs_exception();

			// Cleared before the native call so that, if creation reports an error and throws,
			// Destroy treats the pointer as not owned and skips the native destroy.
			m_isClassPointerFromCreate = false;

			m_classPointer = CDocumentSeparationOptions_Create(ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
        		
			// Ownership is recorded only after the error check passes.
			m_isClassPointerFromCreate = true;
			
			return m_classPointer;
		}

		internal void SetMaxDocumentSize(UInt64 uiMaxDocumentSize)
		{
			idrs_exception exception = new idrs_exception();

			// The size goes to native code with no managed check; any limit on it is applied there
			// and comes back as a CIDRSException.
			CDocumentSeparationOptions_SetMaxDocumentSize(m_classPointer, uiMaxDocumentSize, ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}

		}

		internal UInt64 GetMaxDocumentSize()
		{
			idrs_exception exception = new idrs_exception();

			UInt64 returnVarValue = CDocumentSeparationOptions_GetMaxDocumentSize(m_classPointer, ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}

			return returnVarValue;
		}

		internal void SetDocumentSeparationCallback(IDocumentSeparationCallback argpDocumentSeparationCallback)
		{
			// The earlier helper is destroyed before its replacement is built, so at most one
			// helper is held at a time.
			if (m_objDocumentSeparationCallbackHelper != null)
			{
				m_objDocumentSeparationCallbackHelper.Destroy();
				m_objDocumentSeparationCallbackHelper = null;
			}

			m_objDocumentSeparationCallbackHelper = new WGDocumentSeparationCallbackHelper(argpDocumentSeparationCallback);

			idrs_exception exception = new idrs_exception();

			// Native code receives the helper's pointer, not the managed callback object itself.
			CDocumentSeparationOptions_SetDocumentSeparationCallback(m_classPointer, m_objDocumentSeparationCallbackHelper.GetPointer(), ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}

		}

		internal IDocumentSeparationCallback GetDocumentSeparationCallback()
		{
			idrs_exception exception = new idrs_exception();

			IntPtr wgPointerValue = CDocumentSeparationOptions_GetDocumentSeparationCallback(m_classPointer, ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}

			// A zero pointer maps to null; otherwise each call builds a new non-owning wrapper, so
			// the result is not the object given to the setter and two calls return two distinct
			// objects.
			return wgPointerValue == IntPtr.Zero ? null : new WGDocumentSeparationCallbackImplement(wgPointerValue);
		}

        /// <summary>
        /// Leaves the pointer at its base default; Create or SetPointer has to run before the
        /// native-backed methods.
        /// </summary>
        internal WGDocumentSeparationOptions()
		{
			SetDllImportResolver();

		} 
	    
		internal void Destroy()
		{
			// The helper is released before the ownership check, so it is disposed even when an
			// adopted pointer is left alone.
			if (m_objDocumentSeparationCallbackHelper != null)
			{
				m_objDocumentSeparationCallbackHelper.Dispose();
				m_objDocumentSeparationCallbackHelper = null;
			}
			if (m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
			{
				return;
			}

			idrs_exception exception = new idrs_exception();


			CDocumentSeparationOptions_Destroy(m_classPointer, ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}

			// Zeroed only after a successful native destroy, so a repeat call returns early at the
			// check above; if the destroy reports an error the exception leaves the pointer
			// unchanged.
			m_classPointer = IntPtr.Zero;    	
		}

		public void Dispose()
		{
			Destroy();
			GC.SuppressFinalize(this);
		}
		
		internal IntPtr GetPointer()
		{
			return m_classPointer;
		}

		/// <summary>
		/// The adopted pointer is never freed by Destroy, because ownership is cleared here.
		/// </summary>
		internal void SetPointer(IntPtr ptr)
		{
			m_classPointer = ptr;
			m_isClassPointerFromCreate = false;
		}
        
    }

}
