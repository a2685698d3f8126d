/*
 * Exposes a managed IBaseImagePlugin to native code as a callback-based image plugin. The
 * constructor wraps this class's SaveImage, CanLoadFile, GetPageCount, LoadImage and
 * GetCapabilities in WGBaseImagePlugin delegates and registers them through Create, and GetPointer
 * then hands out the native plugin pointer. When native code calls back, each method wraps the raw
 * pointers in CImage, WGStreamImplement and option objects, forwards to the user plugin and turns
 * a bool result into 1 or 0. Destroy releases the native object, from Dispose or from the
 * finalizer.
 */
using System;
using System.Security;
using System.IO;
namespace IDRSNET
{
	internal class WGBaseImagePluginHelper : IDisposable
	{
		private WGBaseImagePlugin m_wgBaseImagePlugin;
		private CImagePluginCapabilities m_currentCImagePluginCapabilities = null;

		/// <summary>
		/// The delegates are kept in fields so they stay reachable for as long as this helper
		/// lives, while native code may still call through them.
		/// </summary>
		private WGBaseImagePlugin.PtrSaveImageFn m_ptrSaveImageFn = null;
		private WGBaseImagePlugin.PtrCanLoadFileFn m_ptrCanLoadFileFn = null;
		private WGBaseImagePlugin.PtrGetPageCountFn m_ptrGetPageCountFn = null;
		private WGBaseImagePlugin.PtrLoadImageFn m_ptrLoadImageFn = null;
		private WGBaseImagePlugin.PtrGetCapabilitiesFn m_ptrGetCapabilitiesFn = null;
		private IBaseImagePlugin m_objUserBaseImagePlugin;

		internal WGBaseImagePluginHelper(IBaseImagePlugin argBaseImagePlugin)
		{
			m_wgBaseImagePlugin = new WGBaseImagePlugin();
			m_ptrSaveImageFn = new WGBaseImagePlugin.PtrSaveImageFn(SaveImage);
			m_ptrCanLoadFileFn = new WGBaseImagePlugin.PtrCanLoadFileFn(CanLoadFile);
			m_ptrGetPageCountFn = new WGBaseImagePlugin.PtrGetPageCountFn(GetPageCount);
			m_ptrLoadImageFn = new WGBaseImagePlugin.PtrLoadImageFn(LoadImage);
			m_ptrGetCapabilitiesFn = new WGBaseImagePlugin.PtrGetCapabilitiesFn(GetCapabilities);
			// All five delegates must exist before Create, since Create receives them as one set.
			m_wgBaseImagePlugin.Create(m_ptrSaveImageFn, m_ptrCanLoadFileFn, m_ptrGetPageCountFn, m_ptrLoadImageFn, m_ptrGetCapabilitiesFn);
			m_objUserBaseImagePlugin = argBaseImagePlugin;
		}

		~WGBaseImagePluginHelper()
		{
			Destroy();
		}

		internal void Destroy()
		{
			m_wgBaseImagePlugin.Destroy();
		}

		internal IntPtr GetPointer()
		{
			return m_wgBaseImagePlugin.GetPointer();
		}

		internal int SaveImage(IntPtr argImage, IntPtr argStream, IntPtr argSaveOptions)
		{
			// With no user plugin the callback reports failure as 0 instead of throwing back into
			// native code.
			if (m_objUserBaseImagePlugin != null)
			{
				bool bResult = m_objUserBaseImagePlugin.SaveImage(
					new CImage(argImage, false), 
					new WGStreamImplement(argStream), 
					new CImageSaveOptions(argSaveOptions, false));
				if (bResult)
					return 1;
				else
					return 0;
			}
			return 0;
		}

		internal int CanLoadFile(IntPtr argInputStream)
		{
			if (m_objUserBaseImagePlugin != null)
			{
				bool bResult = m_objUserBaseImagePlugin.CanLoadFile(new WGStreamImplement(argInputStream));
				if (bResult)
					return 1;
				else
					return 0;
			}
			return 0;
		}

		internal uint GetPageCount(IntPtr argInputStream, IntPtr argLoadOptions)
		{
			uint uiResult = m_objUserBaseImagePlugin.GetPageCount(
					new WGStreamImplement(argInputStream), 
					new CImageLoadOptions(argLoadOptions, false));
			return uiResult;
		}

		internal int LoadImage(IntPtr argImage, IntPtr argInputStream, uint uiImageIndex, IntPtr argLoadOptions)
		{
			if (m_objUserBaseImagePlugin != null)
			{
				bool bResult = m_objUserBaseImagePlugin.LoadImage(
					new CImage(argImage, false), 
					new WGStreamImplement(argInputStream),
					uiImageIndex,
					new CImageLoadOptions(argLoadOptions, false));
				if (bResult)
					return 1;
				else
					return 0;
			}
			return 0;
		}

		internal IntPtr GetCapabilities()
		{
			// The capabilities object is stored in a field so the managed wrapper behind the
			// returned pointer stays referenced until the next call replaces it.
			m_currentCImagePluginCapabilities = m_objUserBaseImagePlugin.GetCapabilities();
			if (m_currentCImagePluginCapabilities == null)
				return IntPtr.Zero;
			return m_currentCImagePluginCapabilities.GetPointer();
		}

		public void Dispose()
		{
			Destroy();
			GC.SuppressFinalize(this);
		}
	}
}
