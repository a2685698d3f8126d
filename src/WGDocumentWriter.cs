/*
 * Wraps a native document writer that saves either a CDocument or a set of pages to a file path, a
 * System.IO.Stream or an IStreamFactory, and exposes its output parameters, font data provider,
 * memory limit and progress callback. Every native call follows one pattern: a fresh
 * idrs_exception passed by reference, with a nonzero ErrorCode rethrown as CIDRSException. Strings
 * and streams are turned into native pointers by wrappers that live only for one call. Callback
 * and plugin helpers live in fields until they are replaced or Destroy disposes them. Ownership of
 * m_classPointer is tracked so Destroy frees only writers made by Create.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    internal class WGDocumentWriter : WrapperGlue, IDisposable
    {

        /// <summary>
        /// Each of these helpers has had its pointer handed to the native writer, and the field
        /// keeps it referenced until its setter replaces it or Destroy disposes it.
        /// </summary>
        private WGProgressDocumentWritingHelper m_objProgressHelper;
        private WGFontDataProviderCallbackHelper m_objFontProviderCallbackHelper;
        /// <summary>
        /// Set only by the two-argument Create, the one place an image plugin is supplied.
        /// </summary>
        private WGBaseImagePluginHelper m_objImagePluginHelper;
        
		[DllImport("idrs", EntryPoint = "CDocumentWriter_Create", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static IntPtr CDocumentWriter_Create(IntPtr argIDRS, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_Create2", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static IntPtr CDocumentWriter_Create2(IntPtr argIDRS, IntPtr argImagePlugin, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_Destroy", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static void CDocumentWriter_Destroy(IntPtr argCDocumentWriter, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "IsNullObject", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static int IsNullObject(IntPtr argCObjPtr);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_Save", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static IDRS_ERROR CDocumentWriter_Save(IntPtr argCDocumentWriter, IntPtr strOutputFilePath, IntPtr argDocument, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_Save2", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static IDRS_ERROR CDocumentWriter_Save2(IntPtr argCDocumentWriter, IntPtr argOutputStream, IntPtr argDocument, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_Save3", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static IDRS_ERROR CDocumentWriter_Save3(IntPtr argCDocumentWriter, IntPtr strOutputFilePath, IntPtr argPageArray, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_Save4", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static IDRS_ERROR CDocumentWriter_Save4(IntPtr argCDocumentWriter, IntPtr argOutputStream, IntPtr argPageArray, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_Save5", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static IDRS_ERROR CDocumentWriter_Save5(IntPtr argCDocumentWriter, IntPtr strOutputFilePath, IntPtr[] xargPageBuffer, UInt32 uiPageCount, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_Save6", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static IDRS_ERROR CDocumentWriter_Save6(IntPtr argCDocumentWriter, IntPtr argOutputStream, IntPtr[] xargPageBuffer, UInt32 uiPageCount, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_Save7", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static IDRS_ERROR CDocumentWriter_Save7(IntPtr argCDocumentWriter, IntPtr argStreamFactory, IntPtr argDocument, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_Save8", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static IDRS_ERROR CDocumentWriter_Save8(IntPtr argCDocumentWriter, IntPtr argStreamFactory, IntPtr argPageArray, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_Save9", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static IDRS_ERROR CDocumentWriter_Save9(IntPtr argCDocumentWriter, IntPtr argStreamFactory, IntPtr[] xargPageBuffer, UInt32 uiPageCount, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_SetOutputParams", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static void CDocumentWriter_SetOutputParams(IntPtr argCDocumentWriter, IntPtr argOutputParams, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_GetOutputParams", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static IntPtr CDocumentWriter_GetOutputParams(IntPtr argCDocumentWriter, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_GetFontDataProvider", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static IntPtr CDocumentWriter_GetFontDataProvider(IntPtr argCDocumentWriter, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_SetFontDataProvider", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static void CDocumentWriter_SetFontDataProvider(IntPtr argCDocumentWriter, IntPtr argpFontProviderCallback, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_SetDocumentMaxMemoryConsumption", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static void CDocumentWriter_SetDocumentMaxMemoryConsumption(IntPtr argCDocumentWriter, UInt64 uiMaxMemoryConsumption, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_GetDocumentMaxMemoryConsumption", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static UInt64 CDocumentWriter_GetDocumentMaxMemoryConsumption(IntPtr argCDocumentWriter, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_SetOutputProgressCallback", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static void CDocumentWriter_SetOutputProgressCallback(IntPtr argCDocumentWriter, IntPtr argpProgress, ref idrs_exception pargException);

		[DllImport("idrs", EntryPoint = "CDocumentWriter_GetOutputProgressCallback", 
				CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, 
				ExactSpelling = false)]
		extern static IntPtr CDocumentWriter_GetOutputProgressCallback(IntPtr argCDocumentWriter, ref idrs_exception pargException);

				
		/// <summary>
		/// Adopts an existing native writer; with isFromCreate left false, Destroy will not free
		/// it.
		/// </summary>
		internal WGDocumentWriter(IntPtr ptr, bool isFromCreate = false)
		{
			SetDllImportResolver();
        
			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}
        
		internal IntPtr Create(CIDRS argIDRS)
		{
			idrs_exception exception = new idrs_exception();

			// Ownership is cleared before the native call, so a create that throws leaves Destroy
			// skipping the native destroy; it is set again only once the error check passes.
			m_isClassPointerFromCreate = false;

			// A null CIDRS is passed as IntPtr.Zero; whether that is accepted is decided by native
			// code.
			m_classPointer = CDocumentWriter_Create((argIDRS == null) ? IntPtr.Zero : argIDRS.GetPointer(), ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
        		
			m_isClassPointerFromCreate = true;
        		
			return m_classPointer;
		}

		internal IntPtr Create(CIDRS argIDRS, IBaseImagePlugin argImagePlugin)
		{
			// A helper from an earlier Create is destroyed first, and the new helper is built
			// before the writer because the native create needs its pointer.
			if (m_objImagePluginHelper != null)
			{
				m_objImagePluginHelper.Destroy();
				m_objImagePluginHelper = null;
			}

			m_objImagePluginHelper = new WGBaseImagePluginHelper(argImagePlugin);

			idrs_exception exception = new idrs_exception();

			m_isClassPointerFromCreate = false;

			// The plugin helper stays in the field after creation, since the native writer was
			// given its pointer.
			m_classPointer = CDocumentWriter_Create2((argIDRS == null) ? IntPtr.Zero : argIDRS.GetPointer(), m_objImagePluginHelper.GetPointer(), ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
        		
			m_isClassPointerFromCreate = true;
        		
			return m_classPointer;
		}

		internal IDRS_ERROR Save(String strOutputFilePath, CDocument argDocument)
		{
			idrs_exception exception = new idrs_exception();

			// The path is converted inside using, so the native string is valid during the call
			// and released once the result is returned or the exception thrown.
			using (WGidrs_string strOutputFilePathWrapped = new WGidrs_string(strOutputFilePath))
			{

				// A null document becomes IntPtr.Zero. The IDRS_ERROR from native code is returned
				// only when ErrorCode is zero; otherwise the exception replaces it.
				IDRS_ERROR returnVarValue = CDocumentWriter_Save(m_classPointer, strOutputFilePathWrapped.GetPointer(), (argDocument == null) ? IntPtr.Zero : argDocument.GetPointer(), ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}

				return returnVarValue;
			}
		}

		internal IDRS_ERROR Save(System.IO.Stream argOutputStream, CDocument argDocument)
		{
			// The stream is adapted for this call only; the writer keeps no reference to the
			// helper afterwards.
			using (WGByteStreamHelper argOutputStreamWrapped = new WGByteStreamHelper(argOutputStream))
			{
				idrs_exception exception = new idrs_exception();

				IDRS_ERROR returnVarValue = CDocumentWriter_Save2(m_classPointer, argOutputStreamWrapped.GetPointer(), (argDocument == null) ? IntPtr.Zero : argDocument.GetPointer(), ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}
				// Keeps the stream helper reachable through the native call and the error check,
				// before using disposes it.
				GC.KeepAlive(argOutputStreamWrapped);

				return returnVarValue;
			}
		}

		internal IDRS_ERROR Save(String strOutputFilePath, CIDRSObjArray<CPage> argPageArray)
		{
			idrs_exception exception = new idrs_exception();

			using (WGidrs_string strOutputFilePathWrapped = new WGidrs_string(strOutputFilePath))
			{

				// Unlike the CDocument overloads, the page array is not mapped from null to
				// IntPtr.Zero; GetPointer is called on it directly, so a null array throws
				// NullReferenceException.
				IDRS_ERROR returnVarValue = CDocumentWriter_Save3(m_classPointer, strOutputFilePathWrapped.GetPointer(), argPageArray.GetPointer(), ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}

				return returnVarValue;
			}
		}

		internal IDRS_ERROR Save(System.IO.Stream argOutputStream, CIDRSObjArray<CPage> argPageArray)
		{
			using (WGByteStreamHelper argOutputStreamWrapped = new WGByteStreamHelper(argOutputStream))
			{
				idrs_exception exception = new idrs_exception();

				IDRS_ERROR returnVarValue = CDocumentWriter_Save4(m_classPointer, argOutputStreamWrapped.GetPointer(), argPageArray.GetPointer(), ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}
				// Same reachability guarantee as the other stream overloads: the helper outlives
				// the native call.
				GC.KeepAlive(argOutputStreamWrapped);

				return returnVarValue;
			}
		}

		internal IDRS_ERROR Save(String strOutputFilePath, CPage[] xargPageBuffer)
		{
			idrs_exception exception = new idrs_exception();

			using (WGidrs_string strOutputFilePathWrapped = new WGidrs_string(strOutputFilePath))
			{
				// Each CPage is reduced to its native pointer in order: for three pages the native
				// call gets a three-entry IntPtr array and a count of 3. A null array or a null
				// entry throws NullReferenceException before native code runs.
				IntPtr[] unwrappedxargPageBuffer = new IntPtr[xargPageBuffer.Length];
				for (int i = 0; i < xargPageBuffer.Length; i++)
					unwrappedxargPageBuffer[i] = xargPageBuffer[i].GetPointer();

				// The count is the array length cast to UInt32; an empty array sends a zero-length
				// array with count 0.
				IDRS_ERROR returnVarValue = CDocumentWriter_Save5(m_classPointer, strOutputFilePathWrapped.GetPointer(), unwrappedxargPageBuffer, (UInt32) xargPageBuffer.Length, ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}

				return returnVarValue;
			}
		}

		internal IDRS_ERROR Save(System.IO.Stream argOutputStream, CPage[] xargPageBuffer)
		{
			using (WGByteStreamHelper argOutputStreamWrapped = new WGByteStreamHelper(argOutputStream))
			{
				idrs_exception exception = new idrs_exception();

				// Pages are flattened to native pointers in the same order and with the same null
				// behaviour as the file-path overload.
				IntPtr[] unwrappedxargPageBuffer = new IntPtr[xargPageBuffer.Length];
				for (int i = 0; i < xargPageBuffer.Length; i++)
					unwrappedxargPageBuffer[i] = xargPageBuffer[i].GetPointer();

				IDRS_ERROR returnVarValue = CDocumentWriter_Save6(m_classPointer, argOutputStreamWrapped.GetPointer(), unwrappedxargPageBuffer, (UInt32) xargPageBuffer.Length, ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}
				GC.KeepAlive(argOutputStreamWrapped);

				return returnVarValue;
			}
		}

		internal IDRS_ERROR Save(IStreamFactory argStreamFactory, CDocument argDocument)
		{
			// The factory is wrapped for this call only, and the helper is disposed when the using
			// block ends.
			using (WGStreamFactoryHelper argStreamFactoryWrapped = new WGStreamFactoryHelper(argStreamFactory))
			{
				idrs_exception exception = new idrs_exception();

				// A null document becomes IntPtr.Zero, as in the path and stream overloads.
				IDRS_ERROR returnVarValue = CDocumentWriter_Save7(m_classPointer, argStreamFactoryWrapped.GetPointer(), (argDocument == null) ? IntPtr.Zero : argDocument.GetPointer(), ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}
				GC.KeepAlive(argStreamFactoryWrapped);

				return returnVarValue;
			}
		}

		internal IDRS_ERROR Save(IStreamFactory argStreamFactory, CIDRSObjArray<CPage> argPageArray)
		{
			using (WGStreamFactoryHelper argStreamFactoryWrapped = new WGStreamFactoryHelper(argStreamFactory))
			{
				idrs_exception exception = new idrs_exception();

				// As with the other page-array overloads, a null argPageArray throws
				// NullReferenceException here instead of being passed as IntPtr.Zero.
				IDRS_ERROR returnVarValue = CDocumentWriter_Save8(m_classPointer, argStreamFactoryWrapped.GetPointer(), argPageArray.GetPointer(), ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}
				GC.KeepAlive(argStreamFactoryWrapped);

				return returnVarValue;
			}
		}

		internal IDRS_ERROR Save(IStreamFactory argStreamFactory, CPage[] xargPageBuffer)
		{
			using (WGStreamFactoryHelper argStreamFactoryWrapped = new WGStreamFactoryHelper(argStreamFactory))
			{
				idrs_exception exception = new idrs_exception();

				// The CPage array is unwrapped into native pointers in order, with the count
				// passed as UInt32 beside it.
				IntPtr[] unwrappedxargPageBuffer = new IntPtr[xargPageBuffer.Length];
				for (int i = 0; i < xargPageBuffer.Length; i++)
					unwrappedxargPageBuffer[i] = xargPageBuffer[i].GetPointer();

				IDRS_ERROR returnVarValue = CDocumentWriter_Save9(m_classPointer, argStreamFactoryWrapped.GetPointer(), unwrappedxargPageBuffer, (UInt32) xargPageBuffer.Length, ref exception);
				if (exception.ErrorCode != 0)
				{
					throw new CIDRSException(exception);
				}
				GC.KeepAlive(argStreamFactoryWrapped);

				return returnVarValue;
			}
		}

		internal void SetOutputParams(COutputParams argOutputParams)
		{
			idrs_exception exception = new idrs_exception();

			// A null COutputParams is passed as IntPtr.Zero, leaving native code to decide what
			// that means.
			CDocumentWriter_SetOutputParams(m_classPointer, (argOutputParams == null) ? IntPtr.Zero : argOutputParams.GetPointer(), ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}

		}

		internal COutputParams GetOutputParams()
		{
			idrs_exception exception = new idrs_exception();

			IntPtr wgPointerValue = CDocumentWriter_GetOutputParams(m_classPointer, ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}
			// The pointer is wrapped, with true as the second argument, before the null check. If
			// IsNullObject reports 1, that wrapper is disposed and null is returned; otherwise the
			// caller gets the wrapper.
			COutputParams returnClassValue = new COutputParams(wgPointerValue, true);

			if (IsNullObject(wgPointerValue) == 1)
			{
				returnClassValue.Dispose();
				return null;
			}

			return returnClassValue;
		}

		internal IFontDataProviderCallback GetFontDataProvider()
		{
			idrs_exception exception = new idrs_exception();

			IntPtr wgPointerValue = CDocumentWriter_GetFontDataProvider(m_classPointer, ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}

			// A zero pointer maps to null; otherwise a new non-owning wrapper is built on each
			// call, not the object given to SetFontDataProvider.
			return wgPointerValue == IntPtr.Zero ? null : new WGFontDataProviderCallbackImplement(wgPointerValue);
		}

		internal void SetFontDataProvider(IFontDataProviderCallback argpFontProviderCallback)
		{
			// The previous provider helper is destroyed before the new one is built, so only one
			// is held.
			if (m_objFontProviderCallbackHelper != null)
			{
				m_objFontProviderCallbackHelper.Destroy();
				m_objFontProviderCallbackHelper = null;
			}

			m_objFontProviderCallbackHelper = new WGFontDataProviderCallbackHelper(argpFontProviderCallback);

			idrs_exception exception = new idrs_exception();

			// Native code stores the helper's pointer, and the field keeps that helper alive until
			// it is replaced or disposed.
			CDocumentWriter_SetFontDataProvider(m_classPointer, m_objFontProviderCallbackHelper.GetPointer(), ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}

		}

		internal void SetDocumentMaxMemoryConsumption(UInt64 uiMaxMemoryConsumption)
		{
			idrs_exception exception = new idrs_exception();

			// The limit is passed through unchecked; any range rule is applied in native code and
			// comes back as a CIDRSException.
			CDocumentWriter_SetDocumentMaxMemoryConsumption(m_classPointer, uiMaxMemoryConsumption, ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}

		}

		internal UInt64 GetDocumentMaxMemoryConsumption()
		{
			idrs_exception exception = new idrs_exception();

			UInt64 returnVarValue = CDocumentWriter_GetDocumentMaxMemoryConsumption(m_classPointer, ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}

			return returnVarValue;
		}

		internal void SetOutputProgressCallback(IProgressDocumentWriting argpProgress)
		{
			// Same replacement order as the font provider: the old progress helper goes first,
			// then the new one is built and registered.
			if (m_objProgressHelper != null)
			{
				m_objProgressHelper.Destroy();
				m_objProgressHelper = null;
			}

			m_objProgressHelper = new WGProgressDocumentWritingHelper(argpProgress);

			idrs_exception exception = new idrs_exception();

			CDocumentWriter_SetOutputProgressCallback(m_classPointer, m_objProgressHelper.GetPointer(), ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}

		}

		internal IProgressDocumentWriting GetOutputProgressCallback()
		{
			idrs_exception exception = new idrs_exception();

			IntPtr wgPointerValue = CDocumentWriter_GetOutputProgressCallback(m_classPointer, ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}

			// A zero pointer gives null; any other value gets a fresh non-owning
			// WGProgressDocumentWritingImplement on each call.
			return wgPointerValue == IntPtr.Zero ? null : new WGProgressDocumentWritingImplement(wgPointerValue);
		}

        /// <summary>
        /// Leaves the pointer at its base default; one of the Create overloads or SetPointer has to
        /// run before saving.
        /// </summary>
        internal WGDocumentWriter()
		{
			SetDllImportResolver();

		} 
	    
		internal void Destroy()
		{
			// All three helpers are disposed before the ownership check, so they are released
			// whether or not this writer frees its native object; the order is font provider,
			// image plugin, then progress.
			if (m_objFontProviderCallbackHelper != null)
			{
				m_objFontProviderCallbackHelper.Dispose();
				m_objFontProviderCallbackHelper = null;
			}
			if (m_objImagePluginHelper != null)
			{
				m_objImagePluginHelper.Dispose();
				m_objImagePluginHelper = null;
			}
			if (m_objProgressHelper != null)
			{
				m_objProgressHelper.Dispose();
				m_objProgressHelper = null;
			}
			// An adopted or already destroyed writer stops here, with no native call.
			if (m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
			{
				return;
			}

			idrs_exception exception = new idrs_exception();


			CDocumentWriter_Destroy(m_classPointer, ref exception);
			if (exception.ErrorCode != 0)
			{
				throw new CIDRSException(exception);
			}

			// Zeroed only after a successful native destroy, so a repeat Destroy returns early; a
			// destroy that reports an error throws and leaves the pointer set.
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
		/// Ownership is cleared, so a writer adopted this way is never freed by Destroy.
		/// </summary>
		internal void SetPointer(IntPtr ptr)
		{
			m_classPointer = ptr;
			m_isClassPointerFromCreate = false;
		}
        
    }

}
