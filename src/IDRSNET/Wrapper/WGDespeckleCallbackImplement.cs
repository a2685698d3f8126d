/*
 * Presents an existing native despeckle callback handle as an IDespeckleCallback, forwarding
 * RemoveBlobTest to a WGDespeckleCallback built around it. m_disposedValue keeps Destroy from
 * running again once Dispose or the finalizer has completed it.
 */
namespace IDRSNET
{
    using System;
	using System.Security;

	internal class WGDespeckleCallbackImplement
		: IDespeckleCallback, System.IDisposable
    {
		private WGDespeckleCallback m_wgInstance;
		private bool m_disposedValue = false;
		
		public WGDespeckleCallbackImplement(IntPtr ptr, bool isFromCreate = false)
		{
			m_wgInstance = new WGDespeckleCallback(ptr, isFromCreate);
		}
		
		~WGDespeckleCallbackImplement()
		{
			if (!m_disposedValue)
			{
				m_wgInstance.Destroy();
				m_wgInstance = null;
				
				m_disposedValue = true;
			}
		}
		
		public void Dispose()
		{
			if (!m_disposedValue)
			{
				m_wgInstance.Destroy();
				m_wgInstance = null;
				
				m_disposedValue = true;
			}
			
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Must not be called after Dispose or finalization, which set m_wgInstance to null.
		/// </summary>
		public virtual Boolean RemoveBlobTest(UInt32 uiBlobHeight, UInt32 uiBlobWidth, UInt32 uiBlobPixelsCount)
		{
			return m_wgInstance.RemoveBlobTest(uiBlobHeight, uiBlobWidth, uiBlobPixelsCount);
		}
	}
}
