/*
 * Wraps a native CEncryptionOptions object whose encryption algorithm is chosen once in Create and
 * can then only be read back. The user and owner passwords, print and edit permissions, and
 * content copy and text access switches can each be set and read. Strings cross the boundary
 * through temporary WGidrs_string wrappers, and booleans cross as ints. Every native call reports
 * failure through an idrs_exception that is rethrown as CIDRSException. The native object is freed
 * by Destroy or Dispose only when this wrapper created it or was told it owns it.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
namespace IDRSNET
{
    internal class WGEncryptionOptions : WrapperGlue, IDisposable
    {
        #region PInvoke

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CEncryptionOptions_Create(EncryptionAlgorithm evEncryptionAlgorithm, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CEncryptionOptions_Destroy(System.IntPtr argCEncryptionOptions, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(System.IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern EncryptionAlgorithm CEncryptionOptions_GetEncryptionLevel(System.IntPtr argCEncryptionOptions, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CEncryptionOptions_SetUserPassword(System.IntPtr argCEncryptionOptions, IntPtr strUserPassword, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CEncryptionOptions_GetUserPassword(System.IntPtr argCEncryptionOptions, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CEncryptionOptions_SetOwnerPassword(System.IntPtr argCEncryptionOptions, IntPtr strOwnerPassword, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CEncryptionOptions_GetOwnerPassword(System.IntPtr argCEncryptionOptions, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CEncryptionOptions_SetPrintPermission(System.IntPtr argCEncryptionOptions, PrintPermission evPrintPermission, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern PrintPermission CEncryptionOptions_GetPrintPermission(System.IntPtr argCEncryptionOptions, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CEncryptionOptions_SetEditPermission(System.IntPtr argCEncryptionOptions, EditPermission evEditPermission, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern EditPermission CEncryptionOptions_GetEditPermission(System.IntPtr argCEncryptionOptions, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CEncryptionOptions_SetEnableContentCopy(System.IntPtr argCEncryptionOptions, int bEnableContentCopy, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CEncryptionOptions_GetEnableContentCopy(System.IntPtr argCEncryptionOptions, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CEncryptionOptions_SetEnableTextAccess(System.IntPtr argCEncryptionOptions, int bEnableTextAccess, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CEncryptionOptions_GetEnableTextAccess(System.IntPtr argCEncryptionOptions, ref idrs_exception pargException);

        #endregion PInvoke

        #region PublicMethods
		
		
		/// <summary>
		/// With isFromCreate left false, the wrapped native object is borrowed and will never be
		/// destroyed by this instance.
		/// </summary>
		internal WGEncryptionOptions(IntPtr ptr, bool isFromCreate = false)
		{
			SetDllImportResolver();
			m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
		}

        internal IntPtr Create(EncryptionAlgorithm evEncryptionAlgorithm)
        {
            idrs_exception ex = new idrs_exception();

            // Cleared before the call so that a failed Create, which throws below, leaves nothing
            // marked as owned for Destroy to free.
            m_isClassPointerFromCreate = false;

            m_classPointer = CEncryptionOptions_Create(evEncryptionAlgorithm, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            // Ownership is taken only once the native call has succeeded.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /// <summary>
        /// Returns the algorithm passed to Create; no setter exists, so the level cannot be changed
        /// after creation.
        /// </summary>
        internal EncryptionAlgorithm GetEncryptionLevel()
        {
            idrs_exception ex = new idrs_exception();

            var retVal = CEncryptionOptions_GetEncryptionLevel(m_classPointer, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            return retVal;
        }


        internal void SetUserPassword(string strUserPassword)
        {
            idrs_exception ex = new idrs_exception();

            // The managed string is converted into a temporary native string that lives only for
            // the duration of the call. The using block closes before the error code is checked,
            // so the temporary is released even when the call failed and an exception follows.
            using (WGidrs_string strUserPassword_str = new WGidrs_string(strUserPassword))
            {
                CEncryptionOptions_SetUserPassword(m_classPointer, strUserPassword_str.GetPointer(), ref ex);
            }

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);
        }

        internal string GetUserPassword()
        {
            idrs_exception ex = new idrs_exception();

            var retVal = CEncryptionOptions_GetUserPassword(m_classPointer, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            // The returned native string is wrapped and its buffer is read into a managed string
            // before the using block disposes the wrapper, so the value returned does not depend
            // on native memory.
            using (WGidrs_string retVal_str = new WGidrs_string(retVal, true))
            {
                return retVal_str.GetBuffer();
            }
        }

        internal void SetOwnerPassword(string strOwnerPassword)
        {
            idrs_exception ex = new idrs_exception();

            // Same temporary-string pattern as the user password setter.
            using (WGidrs_string strOwnerPassword_str = new WGidrs_string(strOwnerPassword))
            {
                CEncryptionOptions_SetOwnerPassword(m_classPointer, strOwnerPassword_str.GetPointer(), ref ex);
            }

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);
        }

        internal string GetOwnerPassword()
        {
            idrs_exception ex = new idrs_exception();

            var retVal = CEncryptionOptions_GetOwnerPassword(m_classPointer, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            // Read into a managed string before the wrapper is disposed, as in GetUserPassword.
            using (WGidrs_string retVal_str = new WGidrs_string(retVal, true))
            {
                return retVal_str.GetBuffer();
            }
        }

        internal void SetPrintPermission(PrintPermission evPrintPermission)
        {
            idrs_exception ex = new idrs_exception();

            CEncryptionOptions_SetPrintPermission(m_classPointer, evPrintPermission, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);
        }

        internal PrintPermission GetPrintPermission()
        {
            idrs_exception ex = new idrs_exception();

            var retVal = CEncryptionOptions_GetPrintPermission(m_classPointer, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            return retVal;
        }

        internal void SetEditPermission(EditPermission evEditPermission)
        {
            idrs_exception ex = new idrs_exception();

            CEncryptionOptions_SetEditPermission(m_classPointer, evEditPermission, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);
        }

        internal EditPermission GetEditPermission()
        {
            idrs_exception ex = new idrs_exception();

            var retVal = CEncryptionOptions_GetEditPermission(m_classPointer, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            return retVal;
        }

        internal void SetEnableContentCopy(bool bEnableContentCopy)
        {
            idrs_exception ex = new idrs_exception();

            // The bool is sent as 1 for true and 0 for false.
            CEncryptionOptions_SetEnableContentCopy(m_classPointer, bEnableContentCopy ? 1 : 0, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);
        }

        internal bool GetEnableContentCopy()
        {
            idrs_exception ex = new idrs_exception();

            var retVal = CEncryptionOptions_GetEnableContentCopy(m_classPointer, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            // Convert.ToBoolean maps any nonzero value to true, so a native result of 1 or of 2
            // both read as true and only 0 reads as false.
            return (Convert.ToBoolean(retVal));
        }

        internal void SetEnableTextAccess(bool bEnableTextAccess)
        {
            idrs_exception ex = new idrs_exception();

            // Encoded as 1 or 0, like the content copy flag.
            CEncryptionOptions_SetEnableTextAccess(m_classPointer, bEnableTextAccess ? 1 : 0, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);
        }

        internal bool GetEnableTextAccess()
        {
            idrs_exception ex = new idrs_exception();

            var retVal = CEncryptionOptions_GetEnableTextAccess(m_classPointer, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            // Nonzero means true, as in GetEnableContentCopy.
            return (Convert.ToBoolean(retVal));
        }

		/// <summary>
		/// Leaves the pointer unset; Create or SetPointer must be called before any getter or
		/// setter.
		/// </summary>
		internal WGEncryptionOptions() 
        {
            SetDllImportResolver();
		}
		
		internal void Destroy()
        {
            // Returns without a native call for borrowed pointers or a pointer already cleared, so
            // repeated Destroy or Dispose calls do nothing.
            if (!m_isClassPointerFromCreate || m_classPointer == System.IntPtr.Zero)
                return;

            idrs_exception ex = new idrs_exception();

            CEncryptionOptions_Destroy(m_classPointer, ref ex);

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            // Cleared only after a successful native destroy; on failure the exception above
            // leaves the pointer and flag untouched.
            m_classPointer = System.IntPtr.Zero;
		}
		#endregion PublicMethods

		#region IDisposable Support
		public void Dispose()
		{
			Destroy();
            // Runs only if Destroy completed without throwing.
            GC.SuppressFinalize(this);
        }

		internal IntPtr GetPointer()
		{
			return m_classPointer;
		}

		internal void SetPointer(IntPtr ptr)
		{
			// Taking a new pointer always marks it as borrowed, so Destroy will not free it even
			// if the previous pointer was owned.
			m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
		}
		#endregion IDisposable Support
	}	
}
