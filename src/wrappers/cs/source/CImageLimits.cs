/*
 * Static queries for image size and resolution bounds, each forwarded to WGImageLimits, with no
 * instance and nothing to dispose. The checks come in pairs: one overload takes a CPage and the
 * other takes the raw width, height or resolution, so values can be tested without a page. The
 * maximum and minimum properties are read from the wrapper on every access, with nothing cached
 * here.
 */
using System;

#nullable enable
namespace IDRSNET
{
	public class CImageLimits
	{
		/// <summary>
		/// Returns the limit for the given resolution, and each call queries the wrapper again.
		/// </summary>
		public static uint GetCharacterMaxHeight(uint uiResolution)
		{
			try
			{
				return WGImageLimits.GetCharacterMaxHeight(uiResolution);
			}
			finally
			{
				GC.KeepAlive(uiResolution);
			}
		}

		public static uint GetLineMaxHeight(uint uiResolution)
		{
			try
			{
				return WGImageLimits.GetLineMaxHeight(uiResolution);
			}
			finally
			{
				GC.KeepAlive(uiResolution);
			}
		}

		public static bool CheckPageLimits(CPage argPage)
		{
			try
			{
				return WGImageLimits.CheckPageLimits(argPage);
			}
			finally
			{
				GC.KeepAlive(argPage);
			}
		}

		/// <summary>
		/// Raw-size counterpart of the CPage overload above, taking width and height directly.
		/// </summary>
		public static bool CheckPageLimits(uint uiWidth, uint uiHeight)
		{
			try
			{
				return WGImageLimits.CheckPageLimits(uiWidth, uiHeight);
			}
			finally
			{
				GC.KeepAlive(uiWidth);
				GC.KeepAlive(uiHeight);
			}
		}

		public static bool CheckPageResolution(CPage argPage)
		{
			try
			{
				return WGImageLimits.CheckPageResolution(argPage);
			}
			finally
			{
				GC.KeepAlive(argPage);
			}
		}

		public static bool CheckPageResolution(uint uiResolution)
		{
			try
			{
				return WGImageLimits.CheckPageResolution(uiResolution);
			}
			finally
			{
				GC.KeepAlive(uiResolution);
			}
		}

		public static uint ImageMaxHeight
		{
			get
			{
				return WGImageLimits.GetImageMaxHeight();
			}
		}

		public static uint ImageMaxSize
		{
			get
			{
				return WGImageLimits.GetImageMaxSize();
			}
		}

		public static uint ImageMaxWidth
		{
			get
			{
				return WGImageLimits.GetImageMaxWidth();
			}
		}

		public static uint ImageMinResolution
		{
			get
			{
				return WGImageLimits.GetImageMinResolution();
			}
		}

		public static uint ImageMaxResolution
		{
			get
			{
				return WGImageLimits.GetImageMaxResolution();
			}
		}
	}
}
#nullable disable
