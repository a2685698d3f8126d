/*
 * Wraps a native despeckle object from the idrs library behind internal methods that pass the
 * stored handle to P/Invoke functions. Every call builds a fresh idrs_exception, passes it by
 * reference, and throws CIDRSException if the native side set a nonzero ErrorCode. The handle is
 * either created here through Create, which makes this wrapper its owner, or adopted through the
 * constructor or SetPointer, in which case Destroy leaves it alone. A callback helper is held in a
 * field so the object passed to the native side stays reachable until it is replaced or Destroy
 * runs.
 */
namespace IDRSNET
{
    using System;
    using System.Runtime.InteropServices;
	using System.Security;
	
	internal class WGDespeckle
		: WrapperGlue, System.IDisposable
    {
		/// <summary>
		/// Each import takes the despeckle handle first, except Create and IsNullObject, and uses
		/// the cdecl convention; every import except IsNullObject reports failure only through the
		/// by-ref idrs_exception, never through its return value.
		/// </summary>
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CDespeckle_Create(IntPtr argIDRS, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CDespeckle_Destroy(IntPtr argCDespeckle, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int IsNullObject(IntPtr argCObjPtr);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CDespeckle_Despeckle(IntPtr argCDespeckle, IntPtr argImage, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CDespeckle_Despeckle2(IntPtr argCDespeckle, IntPtr argImage, IntPtr argPolygon, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CDespeckle_SetSpeckleMaxSize(IntPtr argCDespeckle, UInt32 uiSpeckleMaxSize, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern UInt32 CDespeckle_GetSpeckleMaxSize(IntPtr argCDespeckle, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CDespeckle_SetDilatation(IntPtr argCDespeckle, UInt32 uiDilatation, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern UInt32 CDespeckle_GetDilatation(IntPtr argCDespeckle, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CDespeckle_SetDespeckleType(IntPtr argCDespeckle, DespeckleType evDespeckleType, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern DespeckleType CDespeckle_GetDespeckleType(IntPtr argCDespeckle, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CDespeckle_GetDespeckleCallback(IntPtr argCDespeckle, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CDespeckle_SetDespeckleCallback(IntPtr argCDespeckle, IntPtr pDespeckleCallback, ref idrs_exception pargException);
		
		/// <summary>
		/// Keeps the helper built from the managed callback referenced by this wrapper, so it is
		/// not collected while the native object may still call it.
		/// </summary>
		WGDespeckleCallbackHelper m_objDespeckleCallbackHelper;

		/// <summary>
		/// With the default isFromCreate of false the pointer is treated as borrowed, so Destroy
		/// will not free it.
		/// </summary>
		internal WGDespeckle(IntPtr ptr, bool isFromCreate = false)
		{
			SetDllImportResolver();
			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}
		
		internal IntPtr Create(CIDRS argIDRS)
		{
            idrs_exception evException;
            evException = new idrs_exception();

			// Cleared before the native call so that, if creation fails and throws, Destroy will
			// not try to free whatever pointer was returned.
			m_isClassPointerFromCreate = false;

            m_classPointer = CDespeckle_Create(((argIDRS == null) ? IntPtr.Zero : argIDRS.GetPointer()), ref evException);
            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

			// Ownership is set only after a successful create, which is what later lets Destroy
			// call CDespeckle_Destroy.
			m_isClassPointerFromCreate = true;

            return m_classPointer;
		}
		
		internal void Despeckle(CImage argImage)
		{
            idrs_exception evException;
            evException = new idrs_exception();

            // A null image is passed as IntPtr.Zero; how a zero image is handled is left to the
            // native function, whose error surfaces as CIDRSException.
            CDespeckle_Despeckle(m_classPointer, ((argImage == null) ? IntPtr.Zero : argImage.GetPointer()), ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);
		}
		
		internal void Despeckle(CImage argImage, CPolygon argPolygon)
		{
            idrs_exception evException;
            evException = new idrs_exception();

            // Same as the single-image overload but calls the native variant that also receives a
            // polygon; either argument may be null and becomes IntPtr.Zero.
            CDespeckle_Despeckle2(m_classPointer, ((argImage == null) ? IntPtr.Zero : argImage.GetPointer())
, ((argPolygon == null) ? IntPtr.Zero : argPolygon.GetPointer())
, ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);
		}
		
		internal void SetSpeckleMaxSize(UInt32 uiSpeckleMaxSize)
		{
            idrs_exception evException;
            evException = new idrs_exception();

            CDespeckle_SetSpeckleMaxSize(m_classPointer, uiSpeckleMaxSize, ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);
		}
		
		internal UInt32 GetSpeckleMaxSize()
		{
            idrs_exception evException;
            evException = new idrs_exception();

            UInt32 ret;
            ret = CDespeckle_GetSpeckleMaxSize(m_classPointer, ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

            return ret;
		}
		
		internal void SetDilatation(UInt32 uiDilatation)
		{
            idrs_exception evException;
            evException = new idrs_exception();

            CDespeckle_SetDilatation(m_classPointer, uiDilatation, ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);
		}
		
		internal UInt32 GetDilatation()
		{
            idrs_exception evException;
            evException = new idrs_exception();

            UInt32 ret;
            ret = CDespeckle_GetDilatation(m_classPointer, ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

            return ret;
		}
		
		internal void SetDespeckleType(DespeckleType evDespeckleType)
		{
            idrs_exception evException;
            evException = new idrs_exception();

            CDespeckle_SetDespeckleType(m_classPointer, evDespeckleType, ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);
		}
		
		internal DespeckleType GetDespeckleType()
		{
            idrs_exception evException;
            evException = new idrs_exception();

            DespeckleType ret;
            // The native return is marshalled straight into the DespeckleType enum, so a value
            // with no named member still comes back unchanged.
            ret = CDespeckle_GetDespeckleType(m_classPointer, ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

            return ret;
		}

		internal IDespeckleCallback GetDespeckleCallback()
		{
            idrs_exception evException;
            evException = new idrs_exception();

            IntPtr ret;
            ret = CDespeckle_GetDespeckleCallback(m_classPointer, ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);

			// A zero pointer maps to null; otherwise a new wrapper object is built around the
			// pointer on each call, so two calls give distinct managed objects.
			return ret == IntPtr.Zero ? null : new WGDespeckleCallbackImplement(ret, false);
		}

		internal void SetDespeckleCallback(IDespeckleCallback pDespeckleCallback)
		{
			// Any earlier helper is torn down before the new one is built, so at most one helper
			// is held by this wrapper at a time.
			if (m_objDespeckleCallbackHelper != null)
			{
				m_objDespeckleCallbackHelper.Destroy();
				m_objDespeckleCallbackHelper = null;
			}
			m_objDespeckleCallbackHelper = new WGDespeckleCallbackHelper(pDespeckleCallback);

            idrs_exception evException;
            evException = new idrs_exception();

            CDespeckle_SetDespeckleCallback(m_classPointer, m_objDespeckleCallbackHelper.GetPointer(), ref evException);

            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);
		}

		/// <summary>
		/// Leaves the handle unset; Create or SetPointer must be called before any other method
		/// uses m_classPointer.
		/// </summary>
		internal WGDespeckle()
		{
			SetDllImportResolver();
		}

		internal void Destroy()
		{
			// The helper is disposed whether or not this wrapper owns the native handle, so the
			// callback is released even for borrowed pointers.
			if (m_objDespeckleCallbackHelper != null)
			{
				m_objDespeckleCallbackHelper.Dispose();
				m_objDespeckleCallbackHelper = null;
			}
 
            // Borrowed pointers and already-destroyed or never-created handles return here, which
            // makes repeated Destroy or Dispose calls harmless after a successful destroy.
            if ( ! m_isClassPointerFromCreate)
                return;
            if (m_classPointer == IntPtr.Zero)
                return;

            idrs_exception evException;
            evException = new idrs_exception();

            CDespeckle_Destroy(m_classPointer, ref evException);
            // If the native destroy reports an error the exception is thrown before the handle is
            // cleared, so the pointer stays set and ownership is kept.
            if (evException.ErrorCode != 0)
                throw new CIDRSException(evException);
			m_classPointer = IntPtr.Zero;
		}

		public void Dispose()
		{
			Destroy();

			// Called only after Destroy returns normally; if Destroy throws, SuppressFinalize is
			// skipped.
			GC.SuppressFinalize(this);
		}

		internal IntPtr GetPointer()
		{
			return m_classPointer;
		}
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
			// An adopted pointer is marked as not owned, so Destroy will not free it.
			m_isClassPointerFromCreate = false;
        }
	}
}
