using System;
using System.Numerics;
using System.Runtime.InteropServices;

namespace IDRSNET
{
	// CImageSaveOptionsTiff Wrapper Glue Class
	internal class WGImageSaveOptionsTiff : IDRSNET.WrapperGlue, IDisposable
	{
		// C Wrapper Glue Functions Imports
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CImageSaveOptionsTiff_Create")]
		private static extern IntPtr CImageSaveOptionsTiff_Create(ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CImageSaveOptionsTiff_Create2")]
		private static extern IntPtr CImageSaveOptionsTiff_Create2(int bAppendIfExists, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CImageSaveOptionsTiff_Destroy")]
		private static extern void CImageSaveOptionsTiff_Destroy(IntPtr argCImageSaveOptionsTiff, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IsNullObject")]
		private static extern int IsNullObject(IntPtr argCObjPtr);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CImageSaveOptionsTiff_GetBitonalCompression")]
		private static extern IDRSNET.TiffCompression CImageSaveOptionsTiff_GetBitonalCompression(IntPtr argCImageSaveOptionsTiff, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CImageSaveOptionsTiff_SetBitonalCompression")]
		private static extern void CImageSaveOptionsTiff_SetBitonalCompression(IntPtr argCImageSaveOptionsTiff, IDRSNET.TiffCompression evTiffCompression, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CImageSaveOptionsTiff_GetColorCompression")]
		private static extern IDRSNET.TiffCompression CImageSaveOptionsTiff_GetColorCompression(IntPtr argCImageSaveOptionsTiff, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CImageSaveOptionsTiff_SetColorCompression")]
		private static extern void CImageSaveOptionsTiff_SetColorCompression(IntPtr argCImageSaveOptionsTiff, IDRSNET.TiffCompression evTiffCompression, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CImageSaveOptionsTiff_SetRowsPerStrip")]
		private static extern void CImageSaveOptionsTiff_SetRowsPerStrip(IntPtr argCImageSaveOptionsTiff, uint uiRowsPerStrip, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CImageSaveOptionsTiff_GetRowsPerStrip")]
		private static extern uint CImageSaveOptionsTiff_GetRowsPerStrip(IntPtr argCImageSaveOptionsTiff, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CImageSaveOptionsTiff_GetAppendIfExists")]
		private static extern int CImageSaveOptionsTiff_GetAppendIfExists(IntPtr argCImageSaveOptionsTiff, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CImageSaveOptionsTiff_SetAppendIfExists")]
		private static extern void CImageSaveOptionsTiff_SetAppendIfExists(IntPtr argCImageSaveOptionsTiff, int bAppendIfExists, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CImageSaveOptionsTiff_GetWriteTiffHeader")]
		private static extern int CImageSaveOptionsTiff_GetWriteTiffHeader(IntPtr argCImageSaveOptionsTiff, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CImageSaveOptionsTiff_SetWriteTiffHeader")]
		private static extern void CImageSaveOptionsTiff_SetWriteTiffHeader(IntPtr argCImageSaveOptionsTiff, int bWriteTiffHeader, ref IDRSNET.idrs_exception pargException);

		// C Wrapper Glue Functions Imports - END

		internal WGImageSaveOptionsTiff(IntPtr ptr, bool isFromCreate = false)
		{
			IDRSNET.WrapperGlue.SetDllImportResolver();

			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}


		// Wrapper Glue public methods

		// Create method.
		internal IntPtr Create()
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// m_classPointer will be updated inside Create.
			// Exception, if any, will be returned through the exception context.
			m_isClassPointerFromCreate = false;

			m_classPointer = CImageSaveOptionsTiff_Create(ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			m_isClassPointerFromCreate = true;

			return m_classPointer;
		}

		// Create method.
		internal IntPtr Create(bool bAppendIfExists)
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// m_classPointer will be updated inside Create.
			// Exception, if any, will be returned through the exception context.
			m_isClassPointerFromCreate = false;

			m_classPointer = CImageSaveOptionsTiff_Create2(bAppendIfExists ? 1 : 0, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			m_isClassPointerFromCreate = true;

			return m_classPointer;
		}

		// Regular methods.
		internal IDRSNET.TiffCompression GetBitonalCompression()
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			IDRSNET.TiffCompression retval;
			retval = CImageSaveOptionsTiff_GetBitonalCompression(m_classPointer, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
			return retval;
		}

		internal void SetBitonalCompression(IDRSNET.TiffCompression evTiffCompression)
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			CImageSaveOptionsTiff_SetBitonalCompression(m_classPointer, evTiffCompression, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
		}

		internal IDRSNET.TiffCompression GetColorCompression()
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			IDRSNET.TiffCompression retval;
			retval = CImageSaveOptionsTiff_GetColorCompression(m_classPointer, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
			return retval;
		}

		internal void SetColorCompression(IDRSNET.TiffCompression evTiffCompression)
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			CImageSaveOptionsTiff_SetColorCompression(m_classPointer, evTiffCompression, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
		}

		internal void SetRowsPerStrip(uint uiRowsPerStrip)
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			CImageSaveOptionsTiff_SetRowsPerStrip(m_classPointer, uiRowsPerStrip, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
		}

		internal uint GetRowsPerStrip()
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			uint retval;
			retval = CImageSaveOptionsTiff_GetRowsPerStrip(m_classPointer, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
			return retval;
		}

		internal bool GetAppendIfExists()
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			int retval;
			retval = CImageSaveOptionsTiff_GetAppendIfExists(m_classPointer, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
			return (retval == 0 ? false : true);
		}

		internal void SetAppendIfExists(bool bAppendIfExists)
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			CImageSaveOptionsTiff_SetAppendIfExists(m_classPointer, bAppendIfExists ? 1 : 0, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
		}

		internal bool GetWriteTiffHeader()
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			int retval;
			retval = CImageSaveOptionsTiff_GetWriteTiffHeader(m_classPointer, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
			return (retval == 0 ? false : true);
		}

		internal void SetWriteTiffHeader(bool bWriteTiffHeader)
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			CImageSaveOptionsTiff_SetWriteTiffHeader(m_classPointer, bWriteTiffHeader ? 1 : 0, ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
		}
		// Wrapper Glue public methods - END

		// Wrapper Glue private methods
		internal WGImageSaveOptionsTiff()
		{
			IDRSNET.WrapperGlue.SetDllImportResolver();
		}
		// Wrapper Glue private methods - END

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

			CImageSaveOptionsTiff_Destroy(m_classPointer, ref e);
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

		// Wrapper Glue Classpointer methods.
		// Each wrapper class inherits from InteropSWIG::WrapperGlue class and
		// therefore this method needs to be declared here.
		internal IntPtr GetPointer()
		{
			return m_classPointer;
		}

		// Set classpointer. It is mainly used when wrapper is called
		// by internal library code.
		internal void SetPointer(IntPtr ptr)
		{
			m_classPointer = ptr;
			m_isClassPointerFromCreate = false;
		}
		// Wrapper Glue Classpointer methods - END
	}
}
