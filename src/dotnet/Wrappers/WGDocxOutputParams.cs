/*
 * Wraps one native CDocxOutputParams object behind a pointer and turns each getter and setter into
 * a P/Invoke call that fills an idrs_exception and rethrows it as CIDRSException when its error
 * code is nonzero. The page layout is fixed when Create is called and can be read back later. The
 * JPEG compression and page size options travel as pointers to other wrapper objects. Whether
 * Destroy frees the native object depends on how the pointer arrived: only a pointer made by a
 * successful Create, or passed in with isFromCreate true, is ever destroyed here.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
namespace IDRSNET
{
    internal class WGDocxOutputParams : WrapperGlue, IDisposable
    {
        #region PInvoke

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDocxOutputParams_Create(PageLayout evPageLayout, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDocxOutputParams_Destroy(System.IntPtr argCDocxOutputParams, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(System.IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern PageLayout CDocxOutputParams_GetPageLayout(System.IntPtr argCDocxOutputParams, ref idrs_exception pargException);


        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDocxOutputParams_GetJpegCompressionOptions(System.IntPtr argCDocxOutputParams, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDocxOutputParams_SetJpegCompressionOptions(System.IntPtr argCDocxOutputParams, System.IntPtr argJpegCompressionOptions, ref idrs_exception pargException);


        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CDocxOutputParams_GetPageSizeOptions(System.IntPtr argCDocxOutputParams, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CDocxOutputParams_SetPageSizeOptions(System.IntPtr argCDocxOutputParams, System.IntPtr argPageSizeOptions, ref idrs_exception pargException);

        #endregion PInvoke

        #region PublicMethods
		
		
		/// <summary>
		/// Adopts a pointer made elsewhere; with the default isFromCreate false the native object
		/// is treated as borrowed, and Destroy will not free it.
		/// </summary>
		internal WGDocxOutputParams(IntPtr ptr, bool isFromCreate = false)
		{
			SetDllImportResolver();
			m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
		}

        internal IntPtr Create(PageLayout evPageLayout)
        {
            idrs_exception ex = new idrs_exception();

            // The flag is cleared before the native call, so if creation fails and the throw below
            // fires, a later Destroy returns early instead of freeing whatever pointer came back.
            m_isClassPointerFromCreate = false;

            m_classPointer = CDocxOutputParams_Create(evPageLayout, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            // Ownership is claimed only after the error code has been checked.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal PageLayout GetPageLayout()
        {
            idrs_exception ex = new idrs_exception();

            var retVal = CDocxOutputParams_GetPageLayout(m_classPointer, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            return retVal;
        }


        internal CJpegCompressionOptions GetJpegCompressionOptions()
        {
            idrs_exception ex = new idrs_exception();

            var retVal = CDocxOutputParams_GetJpegCompressionOptions(m_classPointer, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            // The returned pointer is wrapped with setDestructor true before it is tested, so the
            // wrapper exists in both branches below.
            CJpegCompressionOptions retObj = new CJpegCompressionOptions(retVal, true/*setDestructor*/);

            // IsNullObject returns 1 when the native side reports an empty object; that temporary
            // wrapper is then disposed and the caller receives null instead of a wrapper around
            // nothing.
            if (1 == IsNullObject(retVal))
            {
                retObj.Dispose();
                return null;
            }

            return retObj;
        }

        internal void SetJpegCompressionOptions(CJpegCompressionOptions argJpegCompressionOptions)
        {
            idrs_exception ex = new idrs_exception();

            // A null argument is sent to the native side as IntPtr.Zero, so passing null clears
            // the JPEG options rather than throwing here.
            CDocxOutputParams_SetJpegCompressionOptions(m_classPointer, (argJpegCompressionOptions == null) ? IntPtr.Zero : argJpegCompressionOptions.GetPointer(), ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);
        }


        internal CPageSizeOptions GetPageSizeOptions()
        {
            idrs_exception ex = new idrs_exception();

            var retVal = CDocxOutputParams_GetPageSizeOptions(m_classPointer, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            CPageSizeOptions retObj = new CPageSizeOptions(retVal, true/*setDestructor*/);

            if (1 == IsNullObject(retVal))
            {
                retObj.Dispose();
                return null;
            }

            return retObj;
        }

        internal void SetPageSizeOptions(CPageSizeOptions argPageSizeOptions)
        {
            idrs_exception ex = new idrs_exception();

            // Same convention as the JPEG setter: null maps to IntPtr.Zero.
            CDocxOutputParams_SetPageSizeOptions(m_classPointer, (argPageSizeOptions == null) ? IntPtr.Zero : argPageSizeOptions.GetPointer(), ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);
        }

		/// <summary>
		/// Only installs the import resolver; the pointer is set afterwards by Create or
		/// SetPointer.
		/// </summary>
		internal WGDocxOutputParams() 
        {
            SetDllImportResolver();
		}
		
		internal void Destroy()
        {
            // Borrowed pointers and already zeroed pointers are skipped. This makes a second
            // Destroy or Dispose a no-op.
            if (!m_isClassPointerFromCreate || m_classPointer == System.IntPtr.Zero)
                return;

            idrs_exception ex = new idrs_exception();

            CDocxOutputParams_Destroy(m_classPointer, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            // Zeroed only after a successful native destroy; if the native call reports an error,
            // the pointer and ownership flag stay as they were and the exception propagates.
            m_classPointer = System.IntPtr.Zero;
		}
		#endregion PublicMethods

		#region IDisposable Support
		public void Dispose()
		{
			Destroy();
            // SuppressFinalize is reached only when Destroy did not throw.
            GC.SuppressFinalize(this);
        }

		internal IntPtr GetPointer()
		{
			return m_classPointer;
		}

		/// <summary>
		/// Replacing the pointer also drops ownership, so an object set this way is never freed by
		/// Destroy, even if the previous pointer was owned.
		/// </summary>
		internal void SetPointer(IntPtr ptr)
		{
			m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
		}
		#endregion IDisposable Support
	}	
}
