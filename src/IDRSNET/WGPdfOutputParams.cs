/*
 * Wraps one native PDF output-parameters object behind an IntPtr and forwards each getter and
 * setter to the idrs export of the same name. The pointer and an ownership flag, m_classPointer
 * and m_isClassPointerFromCreate, come from one of two places. Create builds a new native object
 * and marks it owned, while the constructor and SetPointer adopt an existing pointer. Every
 * accessor passes a fresh idrs_exception by ref and throws CIDRSException when its ErrorCode is
 * nonzero. Object-valued getters wrap the returned pointer in a new managed option object, or
 * return null when the native side reports a null object. Destroy, reached through Dispose, frees
 * the native object only if this wrapper created it.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
	internal class WGPdfOutputParams : WrapperGlue, IDisposable
	{
		#region "Import"
		/// <summary>
		/// The native object is made by CPdfOutputParams_Create and released by
		/// CPdfOutputParams_Destroy; only Create and Destroy below call them, and they use the
		/// ownership flag to decide whether this wrapper may free the pointer.
		/// </summary>
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CPdfOutputParams_Create(PdfVersion evPdfVersion, PageDisplay evPageDisplay, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CPdfOutputParams_Destroy(IntPtr argCPdfOutputParams, ref idrs_exception pargException);
		
		
		/// <summary>
		/// Returns 1 when the given pointer stands for a null native object. The object getters use
		/// it to choose between returning a wrapper and returning null.
		/// </summary>
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int IsNullObject(IntPtr argCObjPtr);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern PdfVersion CPdfOutputParams_GetPdfVersion(IntPtr argCPdfOutputParams, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern PageDisplay CPdfOutputParams_GetPageDisplay(IntPtr argCPdfOutputParams, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CPdfOutputParams_GetPdfCustomMetadata(IntPtr argCPdfOutputParams, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CPdfOutputParams_SetPdfCustomMetadata(IntPtr argCPdfOutputParams, IntPtr argPdfCustomMetadata, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CPdfOutputParams_GetEncryptionOptions(IntPtr argCPdfOutputParams, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CPdfOutputParams_SetEncryptionOptions(IntPtr argCPdfOutputParams, IntPtr argEncryptionOptions, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CPdfOutputParams_GetBookmarksOptions(IntPtr argCPdfOutputParams, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CPdfOutputParams_SetBookmarksOptions(IntPtr argCPdfOutputParams, IntPtr argBookmarksOptions, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CPdfOutputParams_GetPdfCompressionOptions(IntPtr argCPdfOutputParams, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CPdfOutputParams_SetPdfCompressionOptions(IntPtr argCPdfOutputParams, IntPtr argPdfCompressionOptions, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CPdfOutputParams_GetDocumentSeparationOptions(IntPtr argCPdfOutputParams, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CPdfOutputParams_SetDocumentSeparationOptions(IntPtr argCPdfOutputParams, IntPtr argDocumentSeparationOptions, ref idrs_exception pargException);
		
		/// <summary>
		/// Booleans cross the boundary as int. Setters send 1 or 0, and getters treat any nonzero
		/// value as true.
		/// </summary>
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int CPdfOutputParams_GetUseOriginalRotation(IntPtr argCPdfOutputParams, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CPdfOutputParams_SetUseOriginalRotation(IntPtr argCPdfOutputParams, int bUseOriginalRotation, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int CPdfOutputParams_GetEmbedFonts(IntPtr argCPdfOutputParams, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CPdfOutputParams_SetEmbedFonts(IntPtr argCPdfOutputParams, int bEmbedFonts, ref idrs_exception pargException);
		#endregion
		/// <summary>
		/// Adopts an existing native pointer. With the default isFromCreate of false the wrapper
		/// does not own the pointer, so Destroy leaves it alone. Pass true only when this wrapper
		/// is the one that must free it.
		/// </summary>
		internal WGPdfOutputParams(IntPtr ptr, bool isFromCreate = false)
		{
			WrapperGlue.SetDllImportResolver();m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}
		/// <summary>
		/// Builds a new native object from the PDF version and page display, stores its pointer and
		/// takes ownership of it.
		/// </summary>
		internal IntPtr Create(PdfVersion evPdfVersion, PageDisplay evPageDisplay)
		{
			idrs_exception exception = new idrs_exception();
			
			// The flag is cleared before the call and set only after the error check passes. If
			// the native call throws, the wrapper is left unowned, so Destroy will not try to free
			// whatever pointer was stored.
			m_isClassPointerFromCreate = false;
			m_classPointer = CPdfOutputParams_Create(evPdfVersion, evPageDisplay, ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);m_isClassPointerFromCreate = true;
			return m_classPointer;
		}
		/// <summary>
		/// Like every accessor here, this reads through m_classPointer, so Create, SetPointer or
		/// the adopting constructor must have set it first.
		/// </summary>
		internal PdfVersion GetPdfVersion()
		{
			idrs_exception exception = new idrs_exception();
			
			PdfVersion result = CPdfOutputParams_GetPdfVersion(m_classPointer, ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
			return result;
		}
		internal PageDisplay GetPageDisplay()
		{
			idrs_exception exception = new idrs_exception();
			
			PageDisplay result = CPdfOutputParams_GetPageDisplay(m_classPointer, ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
			return result;
		}
		/// <summary>
		/// Returns a new CPdfCustomMetadata around the pointer the native side hands back, or null
		/// when that pointer is a null object.
		/// </summary>
		internal CPdfCustomMetadata GetPdfCustomMetadata()
		{
			idrs_exception exception = new idrs_exception();
			
			IntPtr result = CPdfOutputParams_GetPdfCustomMetadata(m_classPointer, ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
			// The wrapper is built before the null check, so on the null path it is disposed
			// before null is returned rather than handed to the caller.
			CPdfCustomMetadata pdfCustomMetadata = new CPdfCustomMetadata(result, true);
			if(IsNullObject(result) == 1) {pdfCustomMetadata.Dispose(); return null;}
			return pdfCustomMetadata;
		}
		internal void SetPdfCustomMetadata(CPdfCustomMetadata argPdfCustomMetadata)
		{
			idrs_exception exception = new idrs_exception();
			
			// No null check happens here: a null argument reaches the native setter as
			// IntPtr.Zero.
			CPdfOutputParams_SetPdfCustomMetadata(m_classPointer, ((argPdfCustomMetadata == null) ? IntPtr.Zero : argPdfCustomMetadata.GetPointer()), ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
		}
		/// <summary>
		/// Same pattern as GetPdfCustomMetadata: wrap the returned pointer, then dispose the
		/// wrapper and return null if IsNullObject reports 1.
		/// </summary>
		internal CEncryptionOptions GetEncryptionOptions()
		{
			idrs_exception exception = new idrs_exception();
			
			IntPtr result = CPdfOutputParams_GetEncryptionOptions(m_classPointer, ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
			CEncryptionOptions encryptionOptions = new CEncryptionOptions(result, true);
			if(IsNullObject(result) == 1) {encryptionOptions.Dispose(); return null;}
			return encryptionOptions;
		}
		internal void SetEncryptionOptions(CEncryptionOptions argEncryptionOptions)
		{
			idrs_exception exception = new idrs_exception();
			
			CPdfOutputParams_SetEncryptionOptions(m_classPointer, ((argEncryptionOptions == null) ? IntPtr.Zero : argEncryptionOptions.GetPointer()), ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
		}
		/// <summary>
		/// Same wrap-then-null-check pattern as the other object getters.
		/// </summary>
		internal CBookmarksOptions GetBookmarksOptions()
		{
			idrs_exception exception = new idrs_exception();
			
			IntPtr result = CPdfOutputParams_GetBookmarksOptions(m_classPointer, ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
			CBookmarksOptions bookmarksOptions = new CBookmarksOptions(result, true);
			if(IsNullObject(result) == 1) {bookmarksOptions.Dispose(); return null;}
			return bookmarksOptions;
		}
		internal void SetBookmarksOptions(CBookmarksOptions argBookmarksOptions)
		{
			idrs_exception exception = new idrs_exception();
			
			CPdfOutputParams_SetBookmarksOptions(m_classPointer, ((argBookmarksOptions == null) ? IntPtr.Zero : argBookmarksOptions.GetPointer()), ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
		}
		/// <summary>
		/// Same wrap-then-null-check pattern; a null-object result is disposed and reported as
		/// null.
		/// </summary>
		internal CPdfCompressionOptions GetPdfCompressionOptions()
		{
			idrs_exception exception = new idrs_exception();
			
			IntPtr result = CPdfOutputParams_GetPdfCompressionOptions(m_classPointer, ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
			CPdfCompressionOptions pdfCompressionOptions = new CPdfCompressionOptions(result, true);
			if(IsNullObject(result) == 1) {pdfCompressionOptions.Dispose(); return null;}
			return pdfCompressionOptions;
		}
		internal void SetPdfCompressionOptions(CPdfCompressionOptions argPdfCompressionOptions)
		{
			idrs_exception exception = new idrs_exception();
			
			CPdfOutputParams_SetPdfCompressionOptions(m_classPointer, ((argPdfCompressionOptions == null) ? IntPtr.Zero : argPdfCompressionOptions.GetPointer()), ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
		}
		/// <summary>
		/// Same wrap-then-null-check pattern as the other object getters.
		/// </summary>
		internal CDocumentSeparationOptions GetDocumentSeparationOptions()
		{
			idrs_exception exception = new idrs_exception();
			
			IntPtr result = CPdfOutputParams_GetDocumentSeparationOptions(m_classPointer, ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
			CDocumentSeparationOptions documentSeparationOptions = new CDocumentSeparationOptions(result, true);
			if(IsNullObject(result) == 1) {documentSeparationOptions.Dispose(); return null;}
			return documentSeparationOptions;
		}
		internal void SetDocumentSeparationOptions(CDocumentSeparationOptions argDocumentSeparationOptions)
		{
			idrs_exception exception = new idrs_exception();
			
			CPdfOutputParams_SetDocumentSeparationOptions(m_classPointer, ((argDocumentSeparationOptions == null) ? IntPtr.Zero : argDocumentSeparationOptions.GetPointer()), ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
		}
		/// <summary>
		/// Converts the native int to bool. For example, 0 gives false, and 1 or 2 give true.
		/// </summary>
		internal bool GetUseOriginalRotation()
		{
			idrs_exception exception = new idrs_exception();
			
			int result = CPdfOutputParams_GetUseOriginalRotation(m_classPointer, ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
			return (result == 0 ? false : true);
		}
		internal void SetUseOriginalRotation(bool bUseOriginalRotation)
		{
			idrs_exception exception = new idrs_exception();
			
			// true is sent as 1 and false as 0.
			CPdfOutputParams_SetUseOriginalRotation(m_classPointer, (bUseOriginalRotation ? 1 : 0), ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
		}
		internal bool GetEmbedFonts()
		{
			idrs_exception exception = new idrs_exception();
			
			int result = CPdfOutputParams_GetEmbedFonts(m_classPointer, ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
			return (result == 0 ? false : true);
		}
		internal void SetEmbedFonts(bool bEmbedFonts)
		{
			idrs_exception exception = new idrs_exception();
			
			CPdfOutputParams_SetEmbedFonts(m_classPointer, (bEmbedFonts ? 1 : 0), ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
		}
		/// <summary>
		/// Sets no pointer, so Create or SetPointer must run before any accessor is used.
		/// </summary>
		internal WGPdfOutputParams() { WrapperGlue.SetDllImportResolver();}
		/// <summary>
		/// Frees the native object only when this wrapper created it and the pointer is not already
		/// zero.
		/// </summary>
		internal void Destroy()
		{
			if(m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero) return;
			
			
			idrs_exception exception = new idrs_exception();
			CPdfOutputParams_Destroy(m_classPointer, ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
			// Zeroing the pointer makes a second Destroy or Dispose return at the guard instead of
			// freeing twice. If the native call reports an error, the exception is thrown first
			// and the pointer is kept.
			m_classPointer = IntPtr.Zero;
		}
		public void Dispose()
		{
			Destroy();
			// Runs only when Destroy did not throw.
			GC.SuppressFinalize(this);
		}
		internal IntPtr GetPointer() { return m_classPointer; }
		/// <summary>
		/// Adopts a pointer without taking ownership, so a later Destroy will not free it.
		/// </summary>
		internal void SetPointer(IntPtr ptr) { m_classPointer = ptr; m_isClassPointerFromCreate = false;}
	}
}
