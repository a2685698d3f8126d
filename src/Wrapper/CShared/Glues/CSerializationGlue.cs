/*
 * Wraps one native serialization object that loads and saves pages and page contents, each either
 * by file name or through a managed Stream. The SerializationFormat is chosen at Create and can be
 * changed later with SetFormat. File-name overloads turn the string into a native string wrapper
 * that lives only for the call. Stream overloads wrap the Stream in a byte-stream helper and keep
 * it reachable until the native call has returned. Loaders turn the returned handle into a new
 * CPage or CPageContent, or into null when the library reports a null object. Every call checks
 * the filled error record and throws CIDRSException on a nonzero code.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace IDRSNET
{
	internal class WGSerialization : WrapperGlue, IDisposable
	{
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CSerialization_Create(IntPtr argIdrs, SerializationFormat evSerializationVersion, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CSerialization_Destroy(IntPtr argCSerialization, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int IsNullObject(IntPtr argCObjPtr);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CSerialization_LoadPage(IntPtr argCSerialization, IntPtr strFileName, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CSerialization_LoadPage2(IntPtr argCSerialization, IntPtr argStream, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CSerialization_SavePage(IntPtr argCSerialization, IntPtr argPage, IntPtr strFileName, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CSerialization_SavePage2(IntPtr argCSerialization, IntPtr argPage, IntPtr argStream, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CSerialization_LoadPageContent(IntPtr argCSerialization, IntPtr strFileName, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CSerialization_LoadPageContent2(IntPtr argCSerialization, IntPtr argStream, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CSerialization_SavePageContent(IntPtr argCSerialization, IntPtr argPageContent, IntPtr strFileName, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CSerialization_SavePageContent2(IntPtr argCSerialization, IntPtr argPageContent, IntPtr argStream, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CSerialization_SetFormat(IntPtr argCSerialization, SerializationFormat evSerializationVersion, ref idrs_exception pargException);

		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern SerializationFormat CSerialization_GetFormat(IntPtr argCSerialization, ref idrs_exception pargException);

		/// <summary>
		/// Adopts a handle made elsewhere. Destroy frees it only if isFromCreate is passed as true.
		/// </summary>
		internal WGSerialization(IntPtr ptr, bool isFromCreate = false)
		{
			SetDllImportResolver();
			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}

		internal IntPtr Create(CIDRS argIdrs, SerializationFormat evSerializationVersion)
		{
			idrs_exception lException = new idrs_exception();
			// Held false during the native call, so if creation reports an error and the method
			// throws, this wrapper owns nothing.
			m_isClassPointerFromCreate = false;

			// The format given here is fixed on the native object at creation. SetFormat can
			// replace it later without rebuilding the object.
			m_classPointer = CSerialization_Create((argIdrs == null ? IntPtr.Zero : argIdrs.GetPointer()), evSerializationVersion, ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }

			m_isClassPointerFromCreate = true;
			return m_classPointer;
		}

		internal CPage LoadPage(String strFileName)
		{
			idrs_exception lException = new idrs_exception();

			// The native string exists only inside this using block, so the pointer handed to the
			// native call stays valid for the call. It is released once the result has been
			// wrapped.
			using (WGidrs_string lstFileName = new WGidrs_string(strFileName))
			{
				IntPtr resultLoadPage_ = CSerialization_LoadPage(m_classPointer, lstFileName.GetPointer(), ref lException);

				if (lException.ErrorCode != 0)
			   {
			       throw new CIDRSException(lException);
			   }

				// Wrapped before the null test. IsNullObject returning 1 disposes the new page and
				// the method returns null. A load that reports an error throws before this point,
				// so no wrapper is built then.
				CPage result = new CPage(resultLoadPage_, true);
				if (IsNullObject(resultLoadPage_) == 1)
				{
					result.Dispose();
					return null;
				}
				return result;

			}
		}

		internal CPage LoadPage(Stream argStream)
		{
			// The caller's Stream is wrapped in a helper, and the native load reads through that
			// helper's pointer. The helper is disposed when the block ends, after the page has
			// been wrapped.
			using (WGByteStreamHelper lstStream = new WGByteStreamHelper(argStream))
			{
				idrs_exception lException = new idrs_exception();

				IntPtr resultLoadPage_ = CSerialization_LoadPage2(m_classPointer, lstStream.GetPointer(), ref lException);

				if (lException.ErrorCode != 0)
			   {
			       throw new CIDRSException(lException);
			   }

				// KeepAlive marks the helper as reachable up to this point, so the runtime cannot
				// collect it while native code may still be using its pointer.
				GC.KeepAlive(lstStream);

				CPage result = new CPage(resultLoadPage_, true);
				if (IsNullObject(resultLoadPage_) == 1)
				{
					result.Dispose();
					return null;
				}
				return result;
			}
		}

		internal void SavePage(CPage argPage, String strFileName)
		{
			idrs_exception lException = new idrs_exception();

			using (WGidrs_string lstFileName = new WGidrs_string(strFileName))
			{
				// A null page goes across as a zero handle. Any complaint returns through
				// lException before the native file-name string is released.
				CSerialization_SavePage(m_classPointer, (argPage == null ? IntPtr.Zero : argPage.GetPointer()), lstFileName.GetPointer(), ref lException);

				if (lException.ErrorCode != 0)
			   {
			       throw new CIDRSException(lException);
			   }

			}
		}

		internal void SavePage(CPage argPage, Stream argStream)
		{
			using (WGByteStreamHelper lstStream = new WGByteStreamHelper(argStream))
			{
				idrs_exception lException = new idrs_exception();

				// The helper stays alive for the whole save because the native call writes through
				// its pointer.
				CSerialization_SavePage2(m_classPointer, (argPage == null ? IntPtr.Zero : argPage.GetPointer()), lstStream.GetPointer(), ref lException);

				if (lException.ErrorCode != 0)
			   {
			       throw new CIDRSException(lException);
			   }

				// Placed after the native call returns, so collection of the helper cannot happen
				// during the write.
				GC.KeepAlive(lstStream);
			}
		}

		internal CPageContent LoadPageContent(String strFileName)
		{
			idrs_exception lException = new idrs_exception();

			using (WGidrs_string lstFileName = new WGidrs_string(strFileName))
			{
				// Same pattern as LoadPage by file name, but the native result is wrapped as a
				// CPageContent.
				IntPtr resultLoadPageContent_ = CSerialization_LoadPageContent(m_classPointer, lstFileName.GetPointer(), ref lException);

				if (lException.ErrorCode != 0)
			   {
			       throw new CIDRSException(lException);
			   }

				// A native result reported as null by IsNullObject yields a disposed wrapper and a
				// null return, matching the page loaders.
				CPageContent result = new CPageContent(resultLoadPageContent_, true);
				if (IsNullObject(resultLoadPageContent_) == 1)
				{
					result.Dispose();
					return null;
				}
				return result;

			}
		}

		internal CPageContent LoadPageContent(Stream argStream)
		{
			using (WGByteStreamHelper lstStream = new WGByteStreamHelper(argStream))
			{
				idrs_exception lException = new idrs_exception();

				// Reads page content through the helper's native pointer. Errors reported here
				// throw before any CPageContent is created.
				IntPtr resultLoadPageContent_ = CSerialization_LoadPageContent2(m_classPointer, lstStream.GetPointer(), ref lException);

				if (lException.ErrorCode != 0)
			   {
			       throw new CIDRSException(lException);
			   }

				// Keeps the helper reachable until the native read has returned.
				GC.KeepAlive(lstStream);

				// Null handling follows the other loaders: a result of 1 from IsNullObject
				// disposes the new wrapper and returns null.
				CPageContent result = new CPageContent(resultLoadPageContent_, true);
				if (IsNullObject(resultLoadPageContent_) == 1)
				{
					result.Dispose();
					return null;
				}
				return result;
			}
		}

		internal void SavePageContent(CPageContent argPageContent, String strFileName)
		{
			idrs_exception lException = new idrs_exception();

			using (WGidrs_string lstFileName = new WGidrs_string(strFileName))
			{
				// A null page content is sent as a zero handle. The native file-name string is
				// freed when the using block ends.
				CSerialization_SavePageContent(m_classPointer, (argPageContent == null ? IntPtr.Zero : argPageContent.GetPointer()), lstFileName.GetPointer(), ref lException);

				if (lException.ErrorCode != 0)
			   {
			       throw new CIDRSException(lException);
			   }

			}
		}

		internal void SavePageContent(CPageContent argPageContent, Stream argStream)
		{
			using (WGByteStreamHelper lstStream = new WGByteStreamHelper(argStream))
			{
				idrs_exception lException = new idrs_exception();

				// Writes through the helper's pointer. A null page content is sent as a zero
				// handle rather than rejected.
				CSerialization_SavePageContent2(m_classPointer, (argPageContent == null ? IntPtr.Zero : argPageContent.GetPointer()), lstStream.GetPointer(), ref lException);

				if (lException.ErrorCode != 0)
			   {
			       throw new CIDRSException(lException);
			   }

				// Keeps the helper reachable until after the native save has returned.
				GC.KeepAlive(lstStream);
			}
		}

		internal void SetFormat(SerializationFormat evSerializationVersion)
		{
			idrs_exception lException = new idrs_exception();

			// Changes the format on the existing native object. The enum value is passed through
			// without managed validation.
			CSerialization_SetFormat(m_classPointer, evSerializationVersion, ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }
		}

		internal SerializationFormat GetFormat()
		{
			idrs_exception lException = new idrs_exception();

			// The format is read back from the native object on each call, so it reflects any
			// earlier SetFormat or the value given at Create.
			SerializationFormat resultGetFormat_ = CSerialization_GetFormat(m_classPointer, ref lException);

			if (lException.ErrorCode != 0)
		   {
		       throw new CIDRSException(lException);
		   }

			return resultGetFormat_;
		}

		/// <summary>
		/// Sets no handle, so Create or SetPointer must run before any load, save or format call.
		/// </summary>
		internal WGSerialization()
		{
			SetDllImportResolver();
		}

		internal void Destroy()
		{
			// Only handles created by this wrapper are freed, and the zero check lets Dispose run
			// more than once.
			if (m_isClassPointerFromCreate && m_classPointer != IntPtr.Zero)
			{
				idrs_exception lException = new idrs_exception();

				CSerialization_Destroy(m_classPointer, ref lException);

				if (lException.ErrorCode != 0)
			   {
			       throw new CIDRSException(lException);
			   }

				// Cleared only after a successful native destroy. If it reports an error, the
				// handle is kept and the exception propagates.
				m_classPointer = IntPtr.Zero;
			}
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

		internal void SetPointer(IntPtr ptr)
		{
			// Any handle installed here is treated as borrowed, since ownership is cleared.
			m_classPointer = ptr;
			m_isClassPointerFromCreate = false;
		}
	}
}
