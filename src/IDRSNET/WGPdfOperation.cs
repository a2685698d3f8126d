/*
 * Signs PDF documents through the native idrs library. The four static ApplySignature overloads
 * differ only in how the document is given: separate input and output paths, one document path,
 * separate input and output Streams, or one document Stream. Each overload first calls
 * WrapperGlue.SetDllImportResolver, turns its strings and streams into native pointers held in
 * using blocks, passes IntPtr.Zero for a null signature or update-params object, and makes one
 * native call. Failures come back in an idrs_exception filled by the native side. A nonzero
 * ErrorCode becomes a thrown CIDRSException; otherwise the native IDRS_ERROR value is returned
 * unchanged.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace IDRSNET
{
	internal class WGPdfOperation : WrapperGlue
	{
		#region "Import"
		/// <summary>
		/// The four imports take the same password, signature and update-params pointers and differ
		/// only in the document arguments: two paths, one path, two stream handles or one stream
		/// handle.
		/// </summary>
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IDRS_ERROR CPdfOperation_ApplySignature(IntPtr strInputFilePath, IntPtr strOutputFilePath, IntPtr strPassword, IntPtr argDigitalSignature, IntPtr argPdfUpdateParams, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IDRS_ERROR CPdfOperation_ApplySignature2(IntPtr strDocumentFilePath, IntPtr strPassword, IntPtr argDigitalSignature, IntPtr argPdfUpdateParams, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IDRS_ERROR CPdfOperation_ApplySignature3(IntPtr argInputStream, IntPtr argOutputStream, IntPtr strPassword, IntPtr argDigitalSignature, IntPtr argPdfUpdateParams, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IDRS_ERROR CPdfOperation_ApplySignature4(IntPtr argDocumentStream, IntPtr strPassword, IntPtr argDigitalSignature, IntPtr argPdfUpdateParams, ref idrs_exception pargException);
		#endregion
		/// <summary>
		/// The WGidrs_string wrappers hold the native forms of the three strings. Their using
		/// blocks end only after the native call has returned and the error check is done, so the
		/// pointers stay valid for the whole call.
		/// </summary>
		internal static IDRS_ERROR ApplySignature(String strInputFilePath, String strOutputFilePath, String strPassword, CDigitalSignature argDigitalSignature, CPdfUpdateParams argPdfUpdateParams)
		{
			
			WrapperGlue.SetDllImportResolver();idrs_exception exception = new idrs_exception();
			using (WGidrs_string wg_strInputFilePath = new WGidrs_string(strInputFilePath))
			using (WGidrs_string wg_strOutputFilePath = new WGidrs_string(strOutputFilePath))
			using (WGidrs_string wg_strPassword = new WGidrs_string(strPassword))
			{
				IDRS_ERROR result = CPdfOperation_ApplySignature(wg_strInputFilePath.GetPointer(), 
						 wg_strOutputFilePath.GetPointer(), 
						 wg_strPassword.GetPointer(), 
						 ((argDigitalSignature == null) ? IntPtr.Zero : argDigitalSignature.GetPointer()), 
						 ((argPdfUpdateParams == null) ? IntPtr.Zero : argPdfUpdateParams.GetPointer()), 
						 ref exception);
				// The exception is checked before the result is returned, so a caller gets either
				// a thrown CIDRSException or the IDRS_ERROR value, never both. A result returned
				// with ErrorCode 0 is passed back as it is.
				if(exception.ErrorCode != 0) throw new CIDRSException(exception);
				return result;
			}
		}
		/// <summary>
		/// Works like the two-path overload, but takes a single document path and no output path.
		/// </summary>
		internal static IDRS_ERROR ApplySignature(String strDocumentFilePath, String strPassword, CDigitalSignature argDigitalSignature, CPdfUpdateParams argPdfUpdateParams)
		{
			
			WrapperGlue.SetDllImportResolver();idrs_exception exception = new idrs_exception();
			using (WGidrs_string wg_strDocumentFilePath = new WGidrs_string(strDocumentFilePath))
			using (WGidrs_string wg_strPassword = new WGidrs_string(strPassword))
			{
				IDRS_ERROR result = CPdfOperation_ApplySignature2(wg_strDocumentFilePath.GetPointer(), 
						 wg_strPassword.GetPointer(), 
						 ((argDigitalSignature == null) ? IntPtr.Zero : argDigitalSignature.GetPointer()), 
						 ((argPdfUpdateParams == null) ? IntPtr.Zero : argPdfUpdateParams.GetPointer()), 
						 ref exception);
				if(exception.ErrorCode != 0) throw new CIDRSException(exception);
				return result;
			}
		}
		/// <summary>
		/// Each Stream is wrapped in a WGByteStreamHelper, and the helper's pointer is handed to
		/// the native call in place of the Stream.
		/// </summary>
		internal static IDRS_ERROR ApplySignature(Stream argInputStream, Stream argOutputStream, String strPassword, CDigitalSignature argDigitalSignature, CPdfUpdateParams argPdfUpdateParams)
		{
			
			WrapperGlue.SetDllImportResolver();
			using(WGByteStreamHelper wg_argInputStream = new WGByteStreamHelper(argInputStream))
			using(WGByteStreamHelper wg_argOutputStream = new WGByteStreamHelper(argOutputStream))
			{idrs_exception exception = new idrs_exception();
			using (WGidrs_string wg_strPassword = new WGidrs_string(strPassword))
			{
				IDRS_ERROR result = CPdfOperation_ApplySignature3(wg_argInputStream.GetPointer(), 
						 wg_argOutputStream.GetPointer(), 
						 wg_strPassword.GetPointer(), 
						 ((argDigitalSignature == null) ? IntPtr.Zero : argDigitalSignature.GetPointer()), 
						 ((argPdfUpdateParams == null) ? IntPtr.Zero : argPdfUpdateParams.GetPointer()), 
						 ref exception);
				// Keeps both helpers reachable until the native call has returned, so the garbage
				// collector cannot reclaim them while native code may still use their pointers.
				GC.KeepAlive(wg_argInputStream);
				GC.KeepAlive(wg_argOutputStream);
				if(exception.ErrorCode != 0) throw new CIDRSException(exception);
				return result;
			}}
		}
		internal static IDRS_ERROR ApplySignature(Stream argDocumentStream, String strPassword, CDigitalSignature argDigitalSignature, CPdfUpdateParams argPdfUpdateParams)
		{
			
			WrapperGlue.SetDllImportResolver();
			using(WGByteStreamHelper wg_argDocumentStream = new WGByteStreamHelper(argDocumentStream))
			{idrs_exception exception = new idrs_exception();
			using (WGidrs_string wg_strPassword = new WGidrs_string(strPassword))
			{
				IDRS_ERROR result = CPdfOperation_ApplySignature4(wg_argDocumentStream.GetPointer(), 
						 wg_strPassword.GetPointer(), 
						 ((argDigitalSignature == null) ? IntPtr.Zero : argDigitalSignature.GetPointer()), 
						 ((argPdfUpdateParams == null) ? IntPtr.Zero : argPdfUpdateParams.GetPointer()), 
						 ref exception);
				// As in the two-stream overload, the helper must stay reachable until the native
				// call that uses its pointer has returned.
				GC.KeepAlive(wg_argDocumentStream);
				if(exception.ErrorCode != 0) throw new CIDRSException(exception);
				return result;
			}}
		}
	}
}
