/*
 * Wraps a native binarization object from the "idrs" library so managed code can create it, set
 * its options and turn an image into a binarized one. Each wrapper method builds a fresh
 * idrs_exception, passes it by reference to one native entry point, and throws CIDRSException when
 * the call leaves a nonzero ErrorCode. The native pointer m_classPointer is shared by all instance
 * methods, so Create or a pointer-taking constructor must set it before any other call.
 * m_isClassPointerFromCreate records whether this wrapper owns that pointer, and Destroy or
 * Dispose frees it only in that case. A registered callback is held in a helper that lives until
 * it is replaced or Destroy runs.
 */
using System;
using System.Runtime.InteropServices;
namespace IDRSNET
{
	internal class WGBinarize : WrapperGlue, IDisposable
	{
		/// <summary>
		/// Holds the managed helper whose native pointer was last passed to
		/// CBinarize_SetBinarizeCallback, keeping it reachable for as long as the native object may
		/// use it; null until SetBinarizeCallback runs and again after Destroy.
		/// </summary>
		private WGBinarizeCallbackHelper m_objBinarizeCallbackHelper;

		#region DllImports
		//IDRSDLL_API CBinarize* CBinarize_Create(CIDRS *argIDRS,idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CBinarize_Create(
		// CIDRS *argIDRS
				IntPtr argIDRS, 
				// idrs_exception *pargException
				ref idrs_exception pargException
				);

		//IDRSDLL_API void CBinarize_Destroy(CBinarize* argCBinarize,idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CBinarize_Destroy(
				// CBinarize* argCBinarize
				IntPtr argCBinarize,
				// idrs_exception *pargException
				ref idrs_exception pargException
				);

		//IDRSDLL_API int IsNullObject(CObjPtr argCObjPtr);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int IsNullObject(
				// CObjPtr argCObjPtr
				IntPtr argCObjPtr
				);
	
		//IDRSDLL_API CImage* CBinarize_Binarize(CBinarize* argCBinarize,CImage* argImage,idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CBinarize_Binarize(
				// CBinarize* argCBinarize
				IntPtr argCBinarize, 
				// CImage* argImage
				IntPtr argImage, 
				// idrs_exception *pargException
				ref idrs_exception pargException
				);

		//IDRSDLL_API CImage* CBinarize_Binarize2(CIDRS* argIDRS, CImage* argImage, idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CBinarize_Binarize2(
				// CIDRS* argIDRS
				IntPtr argIDRS, 
				// CImage* argImage
				IntPtr argImage, 
				// idrs_exception *pargException
				ref idrs_exception pargException
				);
		
		//IDRSDLL_API void CBinarize_SetBinarizationType(CBinarize* argCBinarize,BinarizationType evBinarizationType,idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CBinarize_SetBinarizationType(
				// CBinarize* argCBinarize
				IntPtr argCBinarize,
				// BinarizationType evBinarizationType
				BinarizationType evBinarizationType,
				// idrs_exception *pargException
				ref idrs_exception pargException
				);
				
		//IDRSDLL_API BinarizationType CBinarize_GetBinarizationType(CBinarize* argCBinarize,idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern BinarizationType CBinarize_GetBinarizationType(
				// CBinarize* argCBinarize
				IntPtr argCBinarize, 
				// idrs_exception *pargException
				ref idrs_exception pargException
				);
		
		//IDRSDLL_API void CBinarize_SetSmoothingLevel(CBinarize* argCBinarize,int iSmoothingLevel,idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CBinarize_SetSmoothingLevel(
				// CBinarize* argCBinarize
				IntPtr argCBinarize,
				// int iSmoothingLevel
				int iSmoothingLevel,
				// idrs_exception *pargException
				ref idrs_exception pargException
				);
				
		//IDRSDLL_API int CBinarize_GetSmoothingLevel(CBinarize* argCBinarize,idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int CBinarize_GetSmoothingLevel(
				// CBinarize* argCBinarize
				IntPtr argCBinarize,
				// idrs_exception *pargException
				ref idrs_exception pargException
				);
		
		//IDRSDLL_API void CBinarize_SetGlobalThreshold(CBinarize* argCBinarize,int iGlobalThreshold,idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CBinarize_SetGlobalThreshold(
				// CBinarize* argCBinarize
				IntPtr argCBinarize,
				// int iGlobalThreshold
				int iGlobalThreshold,
				// idrs_exception *pargException
				ref idrs_exception pargException
				);
				
		//IDRSDLL_API int CBinarize_GetGlobalThreshold(CBinarize* argCBinarize,idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int CBinarize_GetGlobalThreshold(
				// CBinarize* argCBinarize
				IntPtr argCBinarize,
				// idrs_exception *pargException
				ref idrs_exception pargException
				);
		
		//IDRSDLL_API void CBinarize_SetBrightness(CBinarize* argCBinarize,int iBrightness,idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CBinarize_SetBrightness(
				// CBinarize* argCBinarize
				IntPtr argCBinarize,
				// int iBrightness
				int iBrightness,
				// idrs_exception *pargException
				ref idrs_exception pargException
				);
				
		//IDRSDLL_API int CBinarize_GetBrightness(CBinarize* argCBinarize,idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int CBinarize_GetBrightness(
				// CBinarize* argCBinarize
				IntPtr argCBinarize,
				// idrs_exception *pargException
				ref idrs_exception pargException
				);
		
		//IDRSDLL_API void CBinarize_SetContrast(CBinarize* argCBinarize,int iContrast,idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CBinarize_SetContrast(
				// CBinarize* argCBinarize
				IntPtr argCBinarize,
				// int iContrast
				int iContrast,
				// idrs_exception *pargException
				ref idrs_exception pargException
				);
				
		//IDRSDLL_API int CBinarize_GetContrast(CBinarize* argCBinarize,idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int CBinarize_GetContrast(
				// CBinarize* argCBinarize
				IntPtr argCBinarize,
				// idrs_exception *pargException
				ref idrs_exception pargException
				);

		//IDRSDLL_API void CBinarize_SetUndithering(CBinarize* argCBinarize,int bUndithering,idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CBinarize_SetUndithering(
				// CBinarize* argCBinarize
				IntPtr argCBinarize,
				// int bUndithering
				int bUndithering,
				// idrs_exception *pargException
				ref idrs_exception pargException
				);

		//IDRSDLL_API int CBinarize_GetUndithering(CBinarize* argCBinarize,idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int CBinarize_GetUndithering(
				// CBinarize* argCBinarize
				IntPtr argCBinarize,
				// idrs_exception *pargException
				ref idrs_exception pargException
				);


		//IDRSDLL_API void CBinarize_SetBinarizeCallback(CBinarize* argCBinarize, BinarizeCallback* pBinarizeCallback, idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CBinarize_SetBinarizeCallback(
				// CBinarize* argCBinarize
				IntPtr argCBinarize,
				// BinarizeCallback* pBinarizeCallback
				IntPtr pBinarizeCallback, 
				// idrs_exception *pargException
				ref idrs_exception pargException
				);

		//IDRSDLL_API BinarizeCallback* CBinarize_GetBinarizeCallback(CBinarize* argCBinarize, idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CBinarize_GetBinarizeCallback(
				// CBinarize* argCBinarize
				IntPtr argCBinarize,
				// idrs_exception *pargException
				ref idrs_exception pargException
				);

		#endregion
		
		/// <summary>
		/// Wraps an existing native pointer; pass isFromCreate as true only when this wrapper
		/// should free the pointer in Destroy, otherwise the native object is left alone.
		/// </summary>
		internal WGBinarize(IntPtr ptr, bool isFromCreate = false)
		{
			// Runs before any native entry point of this class can be reached through this
			// instance.
			SetDllImportResolver();
			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}

		#region Methods
		/// <summary>
		/// Creates the native object for the given IDRS instance (a null argIDRS is passed as
		/// IntPtr.Zero) and makes this wrapper its owner.
		/// </summary>
		internal IntPtr Create(CIDRS argIDRS)
		{
			idrs_exception wgException = new idrs_exception();
			// Cleared before the native call so that, if creation fails and the method throws,
			// Destroy will not try to free whatever pointer the failed call returned.
			m_isClassPointerFromCreate = false;
			// The result is stored before the error check, so any previous pointer held by this
			// wrapper is overwritten even when creation fails, and it is not destroyed here.
			m_classPointer = CBinarize_Create(
			// argIDRS
				argIDRS == null ? IntPtr.Zero : argIDRS.GetPointer(), 
				// pargException
				ref wgException);

			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
			else
			{
				// Ownership is claimed only after a successful call, which lets Destroy release
				// this pointer later.
				m_isClassPointerFromCreate = true;
				return m_classPointer;
			}
		}

		/// <summary>
		/// Binarizes argImage with the settings stored on this native object and returns a new
		/// CImage, or null when the native side reports an empty result.
		/// </summary>
		internal CImage Binarize(CImage argImage)
		{
			idrs_exception wgException = new idrs_exception();
			IntPtr pPtr = CBinarize_Binarize(
			// argCBinarize
				m_classPointer, 
				// argImage
				argImage == null ? IntPtr.Zero : argImage.GetPointer(), 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
			else
			{
				// The CImage is built as the owner of the returned pointer before the null check,
				// so the null case has to dispose it rather than just drop it.
				CImage obj = new CImage(pPtr, true);
				// IsNullObject returning 1 means the native result is empty; disposing the wrapper
				// and returning null gives callers a plain null to test instead of a wrapper
				// around nothing.
				if (IsNullObject(pPtr) == 1)
				{
					obj.Dispose();
					return null;
				}
				else
					return obj;
			}
		}

		/// <summary>
		/// Binarizes without a CBinarize instance, passing the IDRS pointer to CBinarize_Binarize2
		/// instead, so none of the settings made through the instance setters apply here.
		/// </summary>
		internal static CImage Binarize(CIDRS argIDRS, CImage argImage)
		{
			// Called here because a static call does not go through either constructor.
			SetDllImportResolver();
			idrs_exception wgException = new idrs_exception();
			IntPtr pPtr = CBinarize_Binarize2(
					// argIDRS
					argIDRS == null ? IntPtr.Zero : argIDRS.GetPointer(), 
					// argImage
					argImage == null ? IntPtr.Zero : argImage.GetPointer(), 
					// pargException
					ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
			else
			{
				// Same ownership and null handling as the instance Binarize: the wrapper owns the
				// pointer and is disposed when IsNullObject reports 1.
				CImage obj = new CImage(pPtr, true);
				if (IsNullObject(pPtr) == 1)
				{
					obj.Dispose();
					return null;
				}
				else
					return obj;
			}
		}

		/// <summary>
		/// Forwards the type unchanged; whether a value is accepted is decided by the native call,
		/// which reports a rejection through ErrorCode.
		/// </summary>
		internal void SetBinarizationType(BinarizationType evBinarizationType)
		{
			idrs_exception wgException = new idrs_exception();
			CBinarize_SetBinarizationType(
			// argCBinarize
				m_classPointer, 
				// evBinarizationType
				evBinarizationType, 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
		}

		/// <summary>
		/// Reads the type back from the native object; the value is returned only when ErrorCode is
		/// zero.
		/// </summary>
		internal BinarizationType GetBinarizationType()
		{
			idrs_exception wgException = new idrs_exception();
			BinarizationType ret = CBinarize_GetBinarizationType(
			// argCBinarize
				m_classPointer, 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
			return ret;
		}

		/// <summary>
		/// Passes the level straight through; any range check happens natively and surfaces as
		/// CIDRSException.
		/// </summary>
		internal void SetSmoothingLevel(int iSmoothingLevel)
		{
			idrs_exception wgException = new idrs_exception();
			CBinarize_SetSmoothingLevel(
			// argCBinarize
				m_classPointer, 
				// iSmoothingLevel
				iSmoothingLevel, 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
		}

		/// <summary>
		/// Returns the level currently held by the native object.
		/// </summary>
		internal int GetSmoothingLevel()
		{
			idrs_exception wgException = new idrs_exception();
			int ret = CBinarize_GetSmoothingLevel(
			// argCBinarize
				m_classPointer, 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
			return ret;
		}

		/// <summary>
		/// Passes the threshold straight through with no managed range check.
		/// </summary>
		internal void SetGlobalThreshold(int iGlobalThreshold)
		{
			idrs_exception wgException = new idrs_exception();
			CBinarize_SetGlobalThreshold(
			// argCBinarize
				m_classPointer, 
				// iGlobalThreshold
				iGlobalThreshold, 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
		}

		/// <summary>
		/// Returns the threshold currently held by the native object.
		/// </summary>
		internal int GetGlobalThreshold()
		{
			idrs_exception wgException = new idrs_exception();
			int ret = CBinarize_GetGlobalThreshold(
			// argCBinarize
				m_classPointer, 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
			return ret;
		}

		/// <summary>
		/// Passes the brightness straight through with no managed range check.
		/// </summary>
		internal void SetBrightness(int iBrightness)
		{
			idrs_exception wgException = new idrs_exception();
			CBinarize_SetBrightness(
			// argCBinarize
				m_classPointer, 
				// iBrightness
				iBrightness, 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
		}

		/// <summary>
		/// Returns the brightness currently held by the native object.
		/// </summary>
		internal int GetBrightness()
		{
			idrs_exception wgException = new idrs_exception();
			int ret = CBinarize_GetBrightness(
			// argCBinarize
				m_classPointer, 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
			return ret;
		}

		/// <summary>
		/// Passes the contrast straight through with no managed range check.
		/// </summary>
		internal void SetContrast(int iContrast)
		{
			idrs_exception wgException = new idrs_exception();
			CBinarize_SetContrast(
			// argCBinarize
				m_classPointer, 
				// iContrast
				iContrast, 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
		}

		/// <summary>
		/// Returns the contrast currently held by the native object.
		/// </summary>
		internal int GetContrast()
		{
			idrs_exception wgException = new idrs_exception();
			int ret = CBinarize_GetContrast(
			// argCBinarize
				m_classPointer, 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
			return ret;
		}

		/// <summary>
		/// The native side takes an int flag, so true is sent as 1 and false as 0.
		/// </summary>
		internal void SetUndithering(bool bUndithering)
		{
			idrs_exception wgException = new idrs_exception();
			CBinarize_SetUndithering(
			// argCBinarize
				m_classPointer, 
				// bUndithering
                (bUndithering == false ? 0 : 1), 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
		}

		/// <summary>
		/// Returns the native undithering flag as a bool.
		/// </summary>
		internal bool GetUndithering()
		{
			idrs_exception wgException = new idrs_exception();
			int ret = CBinarize_GetUndithering(
			// argCBinarize
				m_classPointer, 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
			// Any nonzero value counts as true, so a native return of 2 also yields true, not only
			// 1.
			return (ret == 0 ? false : true);
		}

		/// <summary>
		/// Registers a managed callback with the native object by wrapping it in a
		/// WGBinarizeCallbackHelper and passing the helper's pointer.
		/// </summary>
		internal void SetBinarizeCallback(IBinarizeCallback pBinarizeCallback)
		{
			// The previous helper is torn down before the new one is made, so at most one helper
			// is held at a time; note that this path calls Destroy on it while Destroy of this
			// class calls Dispose.
			if (m_objBinarizeCallbackHelper != null)
			{
				m_objBinarizeCallbackHelper.Destroy();
				m_objBinarizeCallbackHelper = null;
			}
			// A helper is created even when pBinarizeCallback is null, and it is stored before the
			// native call, so it stays in the field if that call throws.
			m_objBinarizeCallbackHelper = new WGBinarizeCallbackHelper(pBinarizeCallback);
			idrs_exception wgException = new idrs_exception();
			CBinarize_SetBinarizeCallback(
			// argCBinarize
				m_classPointer, 
				// pBinarizeCallback
				m_objBinarizeCallbackHelper.GetPointer(), 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
		}

		/// <summary>
		/// Asks the native object for its current callback pointer and returns null when none is
		/// set.
		/// </summary>
		internal IBinarizeCallback GetBinarizeCallback()
		{
			idrs_exception wgException = new idrs_exception();
			IntPtr retPtr = CBinarize_GetBinarizeCallback(
			// argCBinarize
				m_classPointer, 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
			// Each call returns a new WGBinarizeCallbackImplement around the native pointer, not
			// the IBinarizeCallback instance passed to SetBinarizeCallback, so reference
			// comparison with that instance will not match.
			return retPtr == IntPtr.Zero ? null : new WGBinarizeCallbackImplement(retPtr);
		}

		#endregion
		
		/// <summary>
		/// Leaves m_classPointer unset; Create or SetPointer must run before any instance method
		/// that passes the pointer to native code.
		/// </summary>
		internal WGBinarize()
		{
			SetDllImportResolver();
		}
		
		/// <summary>
		/// Releases the callback helper first, then frees the native object only when this wrapper
		/// owns it.
		/// </summary>
		internal void Destroy()
		{
			// The helper is released even for wrappers that do not own the native pointer, because
			// the helper always belongs to this managed object.
			if (m_objBinarizeCallbackHelper != null)
			{
				m_objBinarizeCallbackHelper.Dispose();
				m_objBinarizeCallbackHelper = null;
			}
			// A borrowed pointer (from SetPointer or the constructor with isFromCreate false) or
			// an already cleared one is left alone, which also makes a second Destroy call do
			// nothing.
			if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
				return;

			idrs_exception wgException = new idrs_exception();
			CBinarize_Destroy(
			// argCBinarize
				m_classPointer,
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);

			// Clearing the pointer only after a successful native destroy means that, if
			// CBinarize_Destroy reports an error and throws, the pointer stays set.
			m_classPointer = IntPtr.Zero;
		}
		
		/// <summary>
		/// Disposing runs the same teardown as Destroy, so after Dispose the wrapper holds no
		/// helper, and an owned pointer has been freed.
		/// </summary>
		public void Dispose()
		{
			Destroy();
			// Called only after Destroy returns; if Destroy throws, this line is not reached.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Returns the raw native pointer, which stays valid only until Destroy frees it when
		/// owned.
		/// </summary>
		internal IntPtr GetPointer()
		{
			return m_classPointer;
		}

		/// <summary>
		/// Adopts ptr as a borrowed pointer: Destroy will never free it. A pointer this wrapper
		/// created earlier is overwritten here without being destroyed.
		/// </summary>
		internal void SetPointer(IntPtr ptr)
		{
			m_classPointer = ptr;
			m_isClassPointerFromCreate = false;
		}
	}
}
