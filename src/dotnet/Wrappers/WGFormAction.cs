/*
 * Wraps a native CFormAction whose action type is fixed at creation and whose list of follow-up
 * actions can be read and replaced. Reading the list caches a CIDRSObjArray wrapper in
 * m_objarrGetNextFormActions. Repeated reads reuse that wrapper while the native array pointer
 * stays the same. That cached array is disposed by Destroy before the native action is freed, but
 * only when this instance owns the action.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
namespace IDRSNET
{
    internal class WGFormAction : WrapperGlue, IDisposable
    {
	    /// <summary>
	    /// Holds the last array returned by GetNextFormActions, so callers keep getting the same
	    /// managed object until the native side hands back a different array.
	    /// </summary>
	    internal CIDRSObjArray<CFormAction> m_objarrGetNextFormActions;

        #region PInvoke

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(System.IntPtr pargArray, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CFormAction_Create(FormActionType argFormActionType, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormAction_Destroy(System.IntPtr argCFormAction, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(System.IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern FormActionType CFormAction_GetFormActionType(System.IntPtr argCFormAction, ref idrs_exception pargException);


        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CFormAction_GetNextFormActions(System.IntPtr argCFormAction, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormAction_SetNextFormActions(System.IntPtr argCFormAction, System.IntPtr argNextFormActions, ref idrs_exception pargException);

        #endregion PInvoke

        #region PublicMethods
		
		
		internal WGFormAction(IntPtr ptr, bool isFromCreate = false)
		{
			SetDllImportResolver();
			m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
		}

        internal IntPtr Create(FormActionType argFormActionType)
        {
            idrs_exception ex = new idrs_exception();

            // Cleared before the native call so that a failed creation, which throws below, does
            // not later cause Destroy to run on an unowned pointer.
            m_isClassPointerFromCreate = false;

            m_classPointer = CFormAction_Create(argFormActionType, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal FormActionType GetFormActionType()
        {
            idrs_exception ex = new idrs_exception();

            var retVal = CFormAction_GetFormActionType(m_classPointer, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            return retVal;
        }


        internal CIDRSObjArray<CFormAction> GetNextFormActions()
        {
            idrs_exception ex = new idrs_exception();

            var retVal = CFormAction_GetNextFormActions(m_classPointer, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            // On the first read, the native array is wrapped with the flag true and cached.
            if (m_objarrGetNextFormActions == null)
            {
                m_objarrGetNextFormActions = new CIDRSObjArray<CFormAction>(retVal, true);
            }
            else if (m_objarrGetNextFormActions.IsArrayPtrDifferent(retVal))
            {
                // When the native side returns a different array pointer, a new wrapper is cached
                // in place of the old one.
                CIDRSObjArray<CFormAction> objTmpArr = new CIDRSObjArray<CFormAction>(retVal, true);
                m_objarrGetNextFormActions = objTmpArr;
            }
            else
            {
                // When the pointer matches the cached array, the cached wrapper is reused and the
                // array handle from this call is released through ArrayInterface_Destroy. Example:
                // two reads in a row that both return the same array give back the same
                // CIDRSObjArray, and the second handle is released.
                ArrayInterface_Destroy(retVal, ref ex);

                if (ex.ErrorCode != 0)
                    throw new CIDRSException(ex);
            }
            return m_objarrGetNextFormActions;
        }

        internal void SetNextFormActions(CIDRSObjArray<CFormAction> argNextFormActions)
        {
            idrs_exception ex = new idrs_exception();

            // The native side receives the array's pointer.
            CFormAction_SetNextFormActions(m_classPointer, argNextFormActions.GetPointer(), ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);
        }

		internal WGFormAction() 
        {
            SetDllImportResolver();
		}
		
		internal void Destroy()
        {
            if (!m_isClassPointerFromCreate || m_classPointer == System.IntPtr.Zero)
                return;

            // The cached array is disposed only on the owned path, and before the native action
            // itself is destroyed.
            if (m_objarrGetNextFormActions != null)
				m_objarrGetNextFormActions.Dispose();

            idrs_exception ex = new idrs_exception();

            CFormAction_Destroy(m_classPointer, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            // Zeroed after a successful destroy, so later Destroy calls return at the first check.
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
			// Adopting a pointer this way marks it as borrowed, so Destroy will not free it or
			// dispose the cached array.
			m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
		}
		#endregion IDisposable Support
	}	
}
