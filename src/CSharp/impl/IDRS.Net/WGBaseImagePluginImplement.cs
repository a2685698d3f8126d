/*
 * Presents a native plugin pointer as a managed IBaseImagePlugin, the reverse direction of the
 * helper: each interface method forwards straight to a WGBaseImagePlugin built over that pointer.
 * Dispose and the finalizer share the same guarded teardown, so Destroy runs at most once per
 * instance and the wrapper field is cleared afterwards.
 */
using System;
using System.IO;

namespace IDRSNET
{
	internal class WGBaseImagePluginImplement : IBaseImagePlugin, IDisposable
	{
		/// <summary>
		/// Set once teardown has run, so that a later Dispose or the finalizer skips Destroy.
		/// </summary>
		private bool m_disposedValue = false;
		private WGBaseImagePlugin m_wgInstance;
		
		public WGBaseImagePluginImplement(IntPtr ptr, bool isFromCreate = false)
		{
			// isFromCreate is passed through unchanged to the inner wrapper.
			m_wgInstance = new WGBaseImagePlugin(ptr, isFromCreate);
		}

		~WGBaseImagePluginImplement()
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
		/// Must not be called after Dispose, because m_wgInstance is then null.
		/// </summary>
		public virtual bool SaveImage(CImage argImage, Stream argStream, CImageSaveOptions argSaveOptions)
		{
			return m_wgInstance.SaveImage(argImage, argStream, argSaveOptions);
		}
		
		public virtual bool CanLoadFile(Stream argInputStream)
		{
			return m_wgInstance.CanLoadFile(argInputStream);
		}
		
		public virtual uint GetPageCount(Stream argInputStream, CImageLoadOptions argLoadOptions)
		{
			return m_wgInstance.GetPageCount(argInputStream, argLoadOptions);
		}
		
		public virtual bool LoadImage(CImage argImage, Stream argInputStream, uint uiImageIndex, CImageLoadOptions argLoadOptions)
		{
			return m_wgInstance.LoadImage(argImage, argInputStream, uiImageIndex, argLoadOptions);
		}
		
		public virtual CImagePluginCapabilities GetCapabilities()
		{
			return m_wgInstance.GetCapabilities();
		}
		#endregion
	}
}
