/*
 * Managed wrapper around a native barcode zonal settings object, reached through P/Invoke into the
 * idrs library. The pointer comes either from the constructor or from Create, and
 * m_isClassPointerFromCreate records whether this wrapper owns it, which Destroy checks before
 * freeing anything. Every native call passes an idrs_exception by reference and throws
 * CIDRSException when its ErrorCode is non-zero. GetContext and GetZones wrap returned pointers in
 * managed objects, and the zones array is cached so repeated calls return the same wrapper while
 * the native array pointer is unchanged.
 */
using System;
using System.Runtime.InteropServices;
namespace IDRSNET
{
	internal class WGBarcodeZonalSettings : WrapperGlue, IDisposable
	{
		/// <summary>
		/// Cache for GetZones, reused while the native array pointer is the same; it is disposed in
		/// Destroy before the native object is freed.
		/// </summary>
		internal CIDRSObjArray<CPolygon> m_objarrGetZones;
		#region DllImports
		// idrs_exception *pargException
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);
		//CIDRSBARCODEDLL_API CBarcodeZonalSettings * CBarcodeZonalSettings_Create(
		//		idrs_exception *pargException
		//		);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CBarcodeZonalSettings_Create(
		// idrs_exception *pargException
				ref idrs_exception pargException
				);

		//CIDRSBARCODEDLL_API void CBarcodeZonalSettings_Destroy(
		//		CBarcodeZonalSettings* argCBarcodeZonalSettings, idrs_exception *pargException
		//		);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CBarcodeZonalSettings_Destroy(
				// CBarcodeZonalSettings* argCBarcodeZonalSettings
				IntPtr argCBarcodeZonalSettings,
				// idrs_exception *pargException
				ref idrs_exception pargException
				);

		//CIDRSBARCODEDLL_API int IsNullObject(CObjPtr argCObjPtr);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int IsNullObject(
				// CObjPtr argCObjPtr
				IntPtr argCObjPtr
				);

		//CIDRSBARCODEDLL_API CBarcodeContext * CBarcodeZonalSettings_GetContext(
		//		CBarcodeZonalSettings* argCBarcodeZonalSettings, idrs_exception *pargException
		//		);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CBarcodeZonalSettings_GetContext(
				// CBarcodeZonalSettings* argCBarcodeZonalSettings
				IntPtr argCBarcodeZonalSettings,
				// idrs_exception *pargException
				ref idrs_exception pargException
				);

		//CIDRSBARCODEDLL_API void CBarcodeZonalSettings_SetContext(
		//		CBarcodeZonalSettings* argCBarcodeZonalSettings, 
		//		CBarcodeContext * argContext, 
		//		idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CBarcodeZonalSettings_SetContext(
				// CBarcodeZonalSettings* argCBarcodeZonalSettings
				IntPtr argCBarcodeZonalSettings,
				// CBarcodeContext * argContext
				IntPtr argContext,
				// idrs_exception *pargException
				ref idrs_exception pargException);

		//CIDRSBARCODEDLL_API CIDRSObjArray<CPolygon>* CBarcodeZonalSettings_GetZones(
		//		CBarcodeZonalSettings* argCBarcodeZonalSettings, idrs_exception *pargException
		//		);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CBarcodeZonalSettings_GetZones(
				// CBarcodeZonalSettings* argCBarcodeZonalSettings
				IntPtr argCBarcodeZonalSettings,
				// idrs_exception *pargException
				ref idrs_exception pargException
				);

		//CIDRSBARCODEDLL_API void CBarcodeZonalSettings_SetZones(
		//		CBarcodeZonalSettings* argCBarcodeZonalSettings, 
		//		CIDRSObjArray<CPolygon>* argZones, 
		//		idrs_exception *pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CBarcodeZonalSettings_SetZones(
				// CBarcodeZonalSettings* argCBarcodeZonalSettings
				IntPtr argCBarcodeZonalSettings,
				// CIDRSObjArray<CPolygon>* argZones
				IntPtr argZones,
				// idrs_exception *pargException
				ref idrs_exception pargException);

		#endregion
		
		internal WGBarcodeZonalSettings(IntPtr ptr, bool isFromCreate = false)
		{
			SetDllImportResolver();
			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}

		#region Methods
		internal IntPtr Create()
		{
			idrs_exception wgException = new idrs_exception();
			// Ownership is cleared before the call, so if creation fails and throws, Destroy will
			// not try to free the pointer.
			m_isClassPointerFromCreate = false;
			m_classPointer = CBarcodeZonalSettings_Create(
			// pargException
				ref wgException);

			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
			else
			{
				// Ownership is only claimed after a successful create, which lets Destroy free
				// this pointer later.
				m_isClassPointerFromCreate = true;
				return m_classPointer;
			}
		}

		internal CBarcodeContext GetContext()
		{
			idrs_exception wgException = new idrs_exception();
			IntPtr pContext = CBarcodeZonalSettings_GetContext(
			// argCBarcodeZonalSettings
				m_classPointer, 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
			else
			{
				// The wrapper is built first because IsNullObject is checked only afterwards; when
				// it returns 1 the wrapper is disposed and callers get null.
				CBarcodeContext obj = new CBarcodeContext(pContext, true);
				if (IsNullObject(pContext) == 1)
				{
					obj.Dispose();
					return null;
				}
				else
					return obj;
			}
		}

		internal void SetContext(CBarcodeContext argContext)
		{
			idrs_exception wgException = new idrs_exception();
			CBarcodeZonalSettings_SetContext(
			// argCBarcodeZonalSettings
				m_classPointer, 
				// argContext
				argContext == null ? IntPtr.Zero : argContext.GetPointer(), 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
		}

		internal CIDRSObjArray<CPolygon> GetZones()
		{
			idrs_exception wgException = new idrs_exception();
			IntPtr pZones = CBarcodeZonalSettings_GetZones(
			// argCBarcodeZonalSettings
				m_classPointer, 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
			else
			{
				// Three cases: no cache yet builds a wrapper; a different native pointer builds a
				// new wrapper that replaces the cache; otherwise the cached wrapper is kept.
				if (m_objarrGetZones == null)
					m_objarrGetZones = new CIDRSObjArray<CPolygon>(pZones, true);
				else if (m_objarrGetZones.IsArrayPtrDifferent(pZones))
				{
					CIDRSObjArray<CPolygon> objarrGetZones = new CIDRSObjArray<CPolygon>(pZones, true);
					m_objarrGetZones = objarrGetZones;
				}
				else
				{
					// Same array as the cache: the returned pointer is released with
					// ArrayInterface_Destroy, and any error from that call also throws.
					ArrayInterface_Destroy(pZones, ref wgException);
					
					if (wgException.ErrorCode != 0)
						throw new CIDRSException(wgException);
				}
				
				return m_objarrGetZones;
			}
		}

		internal void SetZones(CIDRSObjArray<CPolygon> argZones)
		{
			idrs_exception wgException = new idrs_exception();
			CBarcodeZonalSettings_SetZones(
			// argCBarcodeZonalSettings
				m_classPointer, 
				// argZones
				argZones.GetPointer(), 
				// pargException
				ref wgException);
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);
		}

		#endregion
		
		/// <summary>
		/// Leaves the pointer unset; Create or SetPointer must run before any other method uses
		/// m_classPointer.
		/// </summary>
		internal WGBarcodeZonalSettings()
		{
			SetDllImportResolver();
		}
		
		internal void Destroy()
		{
			// Wrappers over borrowed pointers never free anything, and a second call returns at
			// once because the pointer is zeroed at the end.
			if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
				return;

			// The cached zones are disposed before the settings object that returned them is
			// destroyed.
			if (m_objarrGetZones != null)
				m_objarrGetZones.Dispose();

			idrs_exception wgException = new idrs_exception();
			CBarcodeZonalSettings_Destroy(
			// argCBarcodeZonalSettings
				m_classPointer,
				// pargException
				ref wgException);
			// If the native destroy fails the exception leaves m_classPointer set, so a later
			// Destroy would try again.
			if (wgException.ErrorCode != 0)
				throw new CIDRSException(wgException);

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
		/// Marks the wrapper as not owning ptr, so Destroy will leave it alone.
		/// </summary>
		internal void SetPointer(IntPtr ptr)
		{
			m_classPointer = ptr;
			m_isClassPointerFromCreate = false;
		}
	}
}
