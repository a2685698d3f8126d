/*
 * Wraps a native CFileLogger created for a given file path. Messages can be passed to it together
 * with a severity level. Both the path and the message text are converted to temporary native
 * strings for the length of one call. Errors come back through idrs_exception and are rethrown.
 * The native logger is destroyed only when this instance created it or was told it owns it.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
namespace IDRSNET
{
    internal class WGFileLogger : WrapperGlue, IDisposable
    {
        #region PInvoke

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr CFileLogger_Create(IntPtr strFilePath, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFileLogger_Destroy(System.IntPtr argCFileLogger, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(System.IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFileLogger_OnReceivedMessage(System.IntPtr argCFileLogger, SeverityLevel evMessageSeverityLevel, IntPtr strMessage, ref idrs_exception pargException);

        #endregion PInvoke

        #region PublicMethods
		
		
		internal WGFileLogger(IntPtr ptr, bool isFromCreate = false)
		{
			SetDllImportResolver();
			m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
		}

        internal IntPtr Create(string strFilePath)
        {
            idrs_exception ex = new idrs_exception();

            m_isClassPointerFromCreate = false;

            // The path string exists in native form only inside this block. Any copy the native
            // logger needs must be made during the Create call, because the temporary is disposed
            // right after it.
            using (WGidrs_string strFilePath_str = new WGidrs_string(strFilePath))
            {
                m_classPointer = CFileLogger_Create(strFilePath_str.GetPointer(), ref ex);
            }

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);

            // Set only after the error check, so a failed creation leaves the flag false.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal void OnReceivedMessage(SeverityLevel evMessageSeverityLevel, string strMessage)
        {
            idrs_exception ex = new idrs_exception();

            // Forwards one message with its severity. The native string is released before the
            // error check, so a failing call does not leave it behind.
            using (WGidrs_string strMessage_str = new WGidrs_string(strMessage))
            {
                CFileLogger_OnReceivedMessage(m_classPointer, evMessageSeverityLevel, strMessage_str.GetPointer(), ref ex);
            }

            if (ex.ErrorCode != 0)
                throw new CIDRSException(ex);
        }

		internal WGFileLogger() 
        {
            SetDllImportResolver();
		}
		
		internal void Destroy()
        {
            // Skips pointers this instance does not own and pointers already cleared after an
            // earlier destroy.
            if (!m_isClassPointerFromCreate || m_classPointer == System.IntPtr.Zero)
                return;

            idrs_exception ex = new idrs_exception();

            CFileLogger_Destroy(m_classPointer, ref ex);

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
