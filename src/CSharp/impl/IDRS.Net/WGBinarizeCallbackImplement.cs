/*
 * Wraps a native binarize callback pointer as a managed IBinarizeCallback, forwarding RemovePixel
 * to a WGBinarizeCallback and tearing that wrapper down once, from Dispose or the finalizer,
 * whichever runs first.
 */
using System;

namespace IDRSNET
{
	internal class WGBinarizeCallbackImplement : IBinarizeCallback, IDisposable
	{
		private bool m_disposedValue = false;
		private WGBinarizeCallback m_wgInstance;
		
		public WGBinarizeCallbackImplement(IntPtr ptr, bool isFromCreate = false)
		{
			m_wgInstance = new WGBinarizeCallback(ptr, isFromCreate);
		}

		~WGBinarizeCallbackImplement()
		{
			if(!m_disposedValue)
			{
				m_wgInstance.Destroy();
				m_wgInstance = null;
				m_disposedValue = true;
			}
		}
		
		public void Dispose()
		{
			if(!m_disposedValue)
			{
				m_wgInstance.Destroy();
				m_wgInstance = null;
				m_disposedValue = true;
			}
			GC.SuppressFinalize(this);
		}
		
		#region Public methods
		/// <summary>
		/// Only valid before Dispose, since the inner wrapper is set to null on teardown.
		/// </summary>
		public virtual bool RemovePixel(byte ucRed, byte ucGreen, byte ucBlue)
		{
			return m_wgInstance.RemovePixel(ucRed, ucGreen, ucBlue);
		}
		#endregion
	}
}
