/*
 * Lets native binarization code ask a managed IBinarizeCallback whether to remove a pixel. The
 * constructor wraps RemovePixel in a delegate and registers it with a new WGBinarizeCallback, and
 * GetPointer returns the native callback pointer to pass on. Each callback forwards the red, green
 * and blue bytes and returns 1 for true, or 0 for false or when no user callback was given.
 */
using System;
using System.Security;
namespace IDRSNET
{
	internal class WGBinarizeCallbackHelper : WrapperGlue, IDisposable
	{
		private WGBinarizeCallback m_wgBinarizeCallback;
		/// <summary>
		/// Held in a field so the delegate handed to Create stays reachable while this helper
		/// lives.
		/// </summary>
		private WGBinarizeCallback.PtrRemovePixelFn m_ptrRemovePixelFn = null;
		private IBinarizeCallback m_objUserBinarizeCallback;

		internal WGBinarizeCallbackHelper(IBinarizeCallback argBinarizeCallback)
		{
			m_wgBinarizeCallback = new WGBinarizeCallback();
			m_ptrRemovePixelFn = new WGBinarizeCallback.PtrRemovePixelFn(RemovePixel);
			m_wgBinarizeCallback.Create(m_ptrRemovePixelFn);
			m_objUserBinarizeCallback = argBinarizeCallback;
		}

		/// <summary>
		/// Destroy is called here as well, so the native callback is released even when Dispose is
		/// never called.
		/// </summary>
		~WGBinarizeCallbackHelper()
		{
			Destroy();
		}

		internal void Destroy()
		{
			m_wgBinarizeCallback.Destroy();
		}

		public void Dispose()
		{
			Destroy();
			GC.SuppressFinalize(this);
		}

		internal IntPtr GetPointer()
		{
			return m_wgBinarizeCallback.GetPointer();
		}

		internal int RemovePixel(byte ucRed, byte ucGreen, byte ucBlue)
		{
			if (m_objUserBinarizeCallback != null)
			{
				bool bResult = m_objUserBinarizeCallback.RemovePixel(ucRed, ucGreen, ucBlue);
				if (bResult)
					return 1;
				else
					return 0;
			}
			return 0;
		}
	}
}
