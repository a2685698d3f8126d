/*
 * Wraps a native form JavaScript action object, exposing its script text as a managed string
 * through GetScript and SetScript. Pointer ownership works as in the other wrapper classes: Create
 * or isFromCreate marks the pointer as owned, and Destroy or Dispose frees it only then. Each
 * native call reports failure through an error struct that becomes a CIDRSException.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGFormJavaScriptAction : WrapperGlue, IDisposable
    {
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CFormJavaScriptAction_Create(ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CFormJavaScriptAction_Destroy(IntPtr argCFormJavaScriptAction, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CFormJavaScriptAction_GetScript(IntPtr argCFormJavaScriptAction, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormJavaScriptAction_SetScript(IntPtr argCFormJavaScriptAction, IntPtr strScript, ref idrs_exception pargException);
        
        internal WGFormJavaScriptAction(IntPtr ptr, bool isFromCreate = false) 
		{
            SetDllImportResolver();
			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}
		/// <summary>
		/// Ownership is cleared before the native call and set only once it succeeds, so a failed
		/// creation is never freed by Destroy.
		/// </summary>
		internal IntPtr Create()
		{
			idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            m_isClassPointerFromCreate = false;
			m_classPointer = CFormJavaScriptAction_Create(ref aee);
			if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
			{
				throw new CIDRSException(aee);
			}
			m_isClassPointerFromCreate = true;
			return m_classPointer;
		}
		/// <summary>
		/// Wraps the returned native string pointer in a WGidrs_string built with true, reads its
		/// buffer, and disposes the wrapper when the using block ends.
		/// </summary>
		internal string GetScript()
		{
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            IntPtr tmpRetVal = CFormJavaScriptAction_GetScript(m_classPointer, ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
            // The error check runs first, so a failing call throws before the returned pointer is
            // wrapped.
            using(WGidrs_string argRetVal = new WGidrs_string(tmpRetVal, true))
            {
                return argRetVal.GetBuffer();
            }
        }
        /// <summary>
        /// The using block keeps the native string wrapper alive until the native call has
        /// returned, and disposes it even when the call throws.
        /// </summary>
        internal void SetScript(string strScript)
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            using(WGidrs_string argStrScript = new WGidrs_string(strScript))
            {
                CFormJavaScriptAction_SetScript(m_classPointer, argStrScript.GetPointer(), ref aee);
                if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
                {
                    throw new CIDRSException(aee);
                }
            }
        }
        
        internal WGFormJavaScriptAction() 
		{
			SetDllImportResolver();
		}
		/// <summary>
		/// Returns without a native call for a borrowed or zero pointer, and zeroes the pointer
		/// after a successful free so repeated calls do nothing.
		/// </summary>
		internal void Destroy()
		{
			if(!m_isClassPointerFromCreate || m_classPointer == System.IntPtr.Zero)
			{
				//destructor will call without create owned pointer
				return;
			}
			idrs_exception aee = new idrs_exception();
			CFormJavaScriptAction_Destroy(m_classPointer, ref aee);
			if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
			{
				throw new CIDRSException(aee);
			}
			m_classPointer = System.IntPtr.Zero;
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
		/// Marks the new pointer as borrowed, so Destroy leaves it alone.
		/// </summary>
		internal void SetPointer(IntPtr ptr)
		{
			m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
		}
	}

}
