/*
 * Connects a managed IDespeckleCallback to a native despeckle callback object: the constructor
 * creates a WGDespeckleCallback around the RemoveBlobTest delegate, and each blob test is
 * forwarded to the user object as 1 or 0. GetPointer exposes the native handle.
 */
namespace IDRSNET
{
    using System;
	using System.Security;
	
	internal class WGDespeckleCallbackHelper
		: WrapperGlue, System.IDisposable
    {
		WGDespeckleCallback m_wgDespeckleCallback;
		IDespeckleCallback m_objUserDespeckleCallback;
		
		/// <summary>
		/// Kept in a field so the delegate handed to Create stays reachable for as long as this
		/// helper lives.
		/// </summary>
		WGDespeckleCallback.PtrRemoveBlobTestFn m_ptrRemoveBlobTestFn = null;


		internal WGDespeckleCallbackHelper(IDespeckleCallback argDespeckleCallback)
		{
			m_wgDespeckleCallback = new WGDespeckleCallback();
			m_ptrRemoveBlobTestFn = RemoveBlobTest;
			m_wgDespeckleCallback.Create(m_ptrRemoveBlobTestFn);
			// Assigned after Create, so until this line RemoveBlobTest returns 0.
			m_objUserDespeckleCallback = argDespeckleCallback;
		}
		
		~WGDespeckleCallbackHelper()
		{
			Destroy();
		}
		
		internal void Destroy()
		{
			m_wgDespeckleCallback.Destroy();
		}

		public void Dispose()
		{
			Destroy();

			GC.SuppressFinalize(this);
		}

		internal IntPtr GetPointer()
		{
			return m_wgDespeckleCallback.GetPointer();
		}
		
		internal Int32 RemoveBlobTest(UInt32 uiBlobHeight, UInt32 uiBlobWidth, UInt32 uiBlobPixelsCount)
		{
			if (m_objUserDespeckleCallback != null)
			{
				return (m_objUserDespeckleCallback.RemoveBlobTest(uiBlobHeight, uiBlobWidth, uiBlobPixelsCount) ? 1 : 0);
			}
			return 0;
		}
	}
}
