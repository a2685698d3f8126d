using System;
using System.Numerics;
using System.Runtime.InteropServices;

namespace IDRSNET
{
	// CImageSource Wrapper Glue Class
	internal class WGImageSource : IDRSNET.WrapperGlue, IDisposable
	{
		// C Wrapper Glue Functions Imports
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CImageSource_Create")]
		private static extern IntPtr CImageSource_Create(IntPtr argIDRS, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CImageSource_Destroy")]
		private static extern void CImageSource_Destroy(IntPtr argCImageSource, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IsNullObject")]
		private static extern int IsNullObject(IntPtr argCObjPtr);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CImageSource_EstimateSourceType")]
		private static extern IDRSNET.ImageSource CImageSource_EstimateSourceType(IntPtr argCImageSource, IntPtr argImage, ref IDRSNET.idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CImageSource_EstimateSourceType2")]
		private static extern IDRSNET.ImageSource CImageSource_EstimateSourceType2(IntPtr argCImageSource, IntPtr strFilePath, ref IDRSNET.idrs_exception pargException);

		// C Wrapper Glue Functions Imports - END

		internal WGImageSource(IntPtr ptr, bool isFromCreate = false)
		{
			IDRSNET.WrapperGlue.SetDllImportResolver();

			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}


		// Wrapper Glue public methods

		// Create method.
		internal IntPtr Create(IDRSNET.CIDRS argIDRS)
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// m_classPointer will be updated inside Create.
			// Exception, if any, will be returned through the exception context.
			m_isClassPointerFromCreate = false;

			m_classPointer = CImageSource_Create(argIDRS == null ? IntPtr.Zero : argIDRS.GetPointer(), ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			m_isClassPointerFromCreate = true;

			return m_classPointer;
		}

		// Regular methods.
		internal IDRSNET.ImageSource EstimateSourceType(IDRSNET.CImage argImage)
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			// Call the wrapped methods.
			IDRSNET.ImageSource retval;
			retval = CImageSource_EstimateSourceType(m_classPointer, argImage == null ? IntPtr.Zero : argImage.GetPointer(), ref e);
			if (e.ErrorCode != 0)
				throw new IDRSNET.CIDRSException(e);

			// Return whatever our user requested, if any is expected.
			return retval;
		}

		internal IDRSNET.ImageSource EstimateSourceType(String strFilePath)
		{
			// Create exception context.
			IDRSNET.idrs_exception e = new IDRSNET.idrs_exception();

			using (var strPFilePath = new IDRSNET.WGidrs_string(strFilePath))
			{
				// Call the wrapped methods.
				IDRSNET.ImageSource retval;
				retval = CImageSource_EstimateSourceType2(m_classPointer, strPFilePath.GetPointer(), ref e);
				if (e.ErrorCode != 0)
					throw new IDRSNET.CIDRSException(e);

				// Return whatever our user requested, if any is expected.
				return retval;
			}
		}
		// Wrapper Glue public methods - END

		// Wrapper Glue private methods
		internal WGImageSource()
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

			CImageSource_Destroy(m_classPointer, ref e);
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
