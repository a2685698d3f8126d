/*
 * Wraps a native CEpubOutputParams object that carries no settings of its own here: Create makes
 * it with no arguments, and GetPointer hands it to other native calls. Ownership follows the same
 * rule as the other wrappers: only a created or explicitly owned pointer is freed by Destroy.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
namespace IDRSNET
{
    internal class WGEpubOutputParams : WrapperGlue, IDisposable
    {
        #region PInvoke

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CEpubOutputParams_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CEpubOutputParams_Destroy(System.IntPtr argCEpubOutputParams, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(System.IntPtr argCObjPtr);

        #endregion PInvoke

        #region PublicMethods
		
		
		internal WGEpubOutputParams(IntPtr ptr, bool isFromCreate = false)
		{
			SetDllImportResolver();
			m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
		}

        internal IntPtr Create()
        {
            idrs_exception ex = new idrs_exception();

            // Reset first so that a failed creation, which throws below, never leaves the object
            // marked as owned.
            m_isClassPointerFromCreate = false;

            m_classPointer = CEpubOutputParams_Create(ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

		internal WGEpubOutputParams() 
        {
            SetDllImportResolver();
		}
		
		internal void Destroy()
        {
            // Borrowed or already cleared pointers are left alone; after a successful destroy the
            // pointer is zeroed, so a second call returns here.
            if (!m_isClassPointerFromCreate || m_classPointer == System.IntPtr.Zero)
                return;

            idrs_exception ex = new idrs_exception();

            CEpubOutputParams_Destroy(m_classPointer, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            m_classPointer = System.IntPtr.Zero;
		}
		#endregion PublicMethods

		#region IDisposable Support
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
			m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
		}
		#endregion IDisposable Support
	}	
}
