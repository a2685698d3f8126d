/*
 * Wraps a native PDF update-parameters object, which holds a signature font-embedding flag and
 * signature compression options, and forwards its getters and setters to idrs exports. It uses the
 * same ownership scheme as WGPdfOutputParams. Either Create overload builds a native object and
 * marks it owned, while the constructor and SetPointer adopt a pointer without owning it. Destroy,
 * reached through Dispose, frees only owned objects. Each call passes an idrs_exception by ref and
 * throws CIDRSException on a nonzero ErrorCode.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
	internal class WGPdfUpdateParams : WrapperGlue, IDisposable
	{
		#region "Import"
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CPdfUpdateParams_Create(ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CPdfUpdateParams_Create2(int bEmbedSignatureFonts, IntPtr argPdfSignatureCompressionOptions, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CPdfUpdateParams_Destroy(IntPtr argCPdfUpdateParams, ref idrs_exception pargException);
		
		
		/// <summary>
		/// Returns 1 for a null native object; GetSignatureCompressionOptions uses it to decide
		/// whether to return null.
		/// </summary>
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int IsNullObject(IntPtr argCObjPtr);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int CPdfUpdateParams_GetEmbedSignatureFonts(IntPtr argCPdfUpdateParams, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CPdfUpdateParams_SetEmbedSignatureFonts(IntPtr argCPdfUpdateParams, int bEmbedSignatureFonts, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CPdfUpdateParams_GetSignatureCompressionOptions(IntPtr argCPdfUpdateParams, ref idrs_exception pargException);
		
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CPdfUpdateParams_SetSignatureCompressionOptions(IntPtr argCPdfUpdateParams, IntPtr argPdfSignatureCompressionOptions, ref idrs_exception pargException);
		#endregion
		internal WGPdfUpdateParams(IntPtr ptr, bool isFromCreate = false)
		{
			WrapperGlue.SetDllImportResolver();m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}
		internal IntPtr Create()
		{
			idrs_exception exception = new idrs_exception();
			
			m_isClassPointerFromCreate = false;
			m_classPointer = CPdfUpdateParams_Create(ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);m_isClassPointerFromCreate = true;
			return m_classPointer;
		}
		/// <summary>
		/// Builds the native object with both values set at once. The bool is sent as 1 or 0, and a
		/// null compression-options argument is passed as IntPtr.Zero.
		/// </summary>
		internal IntPtr Create(bool bEmbedSignatureFonts, CPdfCompressionOptions argPdfSignatureCompressionOptions)
		{
			idrs_exception exception = new idrs_exception();
			
			// Ownership is set only after the error check, so Destroy never frees the result of a
			// failed creation.
			m_isClassPointerFromCreate = false;
			m_classPointer = CPdfUpdateParams_Create2((bEmbedSignatureFonts ? 1 : 0), ((argPdfSignatureCompressionOptions == null) ? IntPtr.Zero : argPdfSignatureCompressionOptions.GetPointer()), ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);m_isClassPointerFromCreate = true;
			return m_classPointer;
		}
		internal bool GetEmbedSignatureFonts()
		{
			idrs_exception exception = new idrs_exception();
			
			int result = CPdfUpdateParams_GetEmbedSignatureFonts(m_classPointer, ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
			// Any nonzero native value reads as true.
			return (result == 0 ? false : true);
		}
		internal void SetEmbedSignatureFonts(bool bEmbedSignatureFonts)
		{
			idrs_exception exception = new idrs_exception();
			
			CPdfUpdateParams_SetEmbedSignatureFonts(m_classPointer, (bEmbedSignatureFonts ? 1 : 0), ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
		}
		internal CPdfCompressionOptions GetSignatureCompressionOptions()
		{
			idrs_exception exception = new idrs_exception();
			
			IntPtr result = CPdfUpdateParams_GetSignatureCompressionOptions(m_classPointer, ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
			// Wrapped before the null check, so the null path can dispose the wrapper and return
			// null instead of an empty wrapper.
			CPdfCompressionOptions signatureCompressionOptions = new CPdfCompressionOptions(result, true);
			if(IsNullObject(result) == 1) {signatureCompressionOptions.Dispose(); return null;}
			return signatureCompressionOptions;
		}
		internal void SetSignatureCompressionOptions(CPdfCompressionOptions argPdfSignatureCompressionOptions)
		{
			idrs_exception exception = new idrs_exception();
			
			CPdfUpdateParams_SetSignatureCompressionOptions(m_classPointer, ((argPdfSignatureCompressionOptions == null) ? IntPtr.Zero : argPdfSignatureCompressionOptions.GetPointer()), ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
		}
		/// <summary>
		/// Sets no pointer; Create or SetPointer must come before any accessor.
		/// </summary>
		internal WGPdfUpdateParams() { WrapperGlue.SetDllImportResolver();}
		internal void Destroy()
		{
			// Adopted pointers and already-destroyed ones are skipped.
			if(m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero) return;
			
			
			idrs_exception exception = new idrs_exception();
			CPdfUpdateParams_Destroy(m_classPointer, ref exception);
			if(exception.ErrorCode != 0) throw new CIDRSException(exception);
			// Cleared so that a repeated Dispose returns at the guard above.
			m_classPointer = IntPtr.Zero;
		}
		public void Dispose()
		{
			Destroy();
			GC.SuppressFinalize(this);
		}
		internal IntPtr GetPointer() { return m_classPointer; }
		/// <summary>
		/// A pointer adopted here is never freed by this wrapper.
		/// </summary>
		internal void SetPointer(IntPtr ptr) { m_classPointer = ptr; m_isClassPointerFromCreate = false;}
	}
}
