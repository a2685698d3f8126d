/*
 * Wraps a native load-options object whose image format is fixed at creation and can then be read
 * through ImageFormat. It is the base class of CImageLoadOptionsPdf, which is why GetPointer and
 * SetPointer are virtual and Dispose can be overridden.
 */
using System;

#nullable enable
namespace IDRSNET
{
	public class CImageLoadOptions : IDisposable
	{

		private WGImageLoadOptions m_wgInstance;
		internal CImageLoadOptions(IntPtr ptr, bool isFromCreate = false) {
			m_wgInstance = new WGImageLoadOptions(ptr, isFromCreate);
		}

		public CImageLoadOptions(ImageFormat evImageFormat)
		{
			try
			{
				m_wgInstance = new WGImageLoadOptions();
				m_wgInstance.Create(evImageFormat);
			}
			finally
			{
				GC.KeepAlive(evImageFormat);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Called by the CImageLoadOptionsPdf constructors. It leaves the wrapper without Create,
		/// so the subclass can create its own object and pass the pointer in through SetPointer.
		/// </summary>
		internal CImageLoadOptions()
		{
			m_wgInstance = new WGImageLoadOptions();
		}

		~CImageLoadOptions()
		{
			if (!m_disposedValue)
			{
				m_wgInstance.Destroy();
				m_wgInstance = null;

				m_disposedValue = true;
			}
		}

		#region IDisposable Support
		private bool m_disposedValue;
		public virtual void Dispose()
		{
			if (!m_disposedValue)
			{
				m_wgInstance.Destroy();
				m_wgInstance = null;

				m_disposedValue = true;
			}
			GC.SuppressFinalize(this);
		}
		#endregion
		
		internal virtual IntPtr GetPointer()
		{
			return m_wgInstance.GetPointer();
		}

		internal virtual void SetPointer(IntPtr ptr)
		{
			m_wgInstance.SetPointer(ptr);
		}
		
		public ImageFormat ImageFormat
		{
			get
			{
				try
				{
					return m_wgInstance.GetImageFormat();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}
	}
}
#nullable disable
