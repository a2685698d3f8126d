/*
 * Forwards area extraction to a WGImageOperationUtils wrapper layered on the CImageOperation base,
 * using the same two-wrapper scheme as the other derived wrappers. The constructor hands the newly
 * created pointer to the base, and SetPointer updates both wrappers. The region is either a
 * CPolygon or a CIDRSRect, and the source is either a CImage or a CPage, which gives the four
 * ExtractArea overloads. Every overload keeps all its arguments and this object alive until the
 * call returns.
 */
using System;

#nullable enable
namespace IDRSNET
{
	public class CImageOperationUtils : CImageOperation, IDisposable
	{

		private WGImageOperationUtils m_wgInstance;
		internal CImageOperationUtils(IntPtr ptr, bool isFromCreate = false) :
			base(ptr, false) {
			m_wgInstance = new WGImageOperationUtils(ptr, isFromCreate);
		}

		public CImageOperationUtils(CIDRS argIdrs)
		{
			try
			{
				m_wgInstance = new WGImageOperationUtils();
				IntPtr wgnewPtr = m_wgInstance.Create(argIdrs);
				// Attaches the created pointer to the CImageOperation base, so inherited members
				// work on the same native object.
				base.SetPointer(wgnewPtr);
			}
			finally
			{
				GC.KeepAlive(argIdrs);
				GC.KeepAlive(this);
			}
		}

		internal CImageOperationUtils()
		{
			m_wgInstance = new WGImageOperationUtils();
		}

		~CImageOperationUtils()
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
		/// <summary>
		/// Destroys only this class's wrapper, and SuppressFinalize stops finalization for the
		/// whole object, base class included.
		/// </summary>
		public override void Dispose()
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
		
		internal override IntPtr GetPointer()
		{
			return m_wgInstance.GetPointer();
		}

		internal override void SetPointer(IntPtr ptr)
		{
			m_wgInstance.SetPointer(ptr);
			base.SetPointer(ptr);
		}
		
		public void ExtractArea(CImage argImageTarget, CPolygon argPolygon, CImage argImage)
		{
			try
			{
				m_wgInstance.ExtractArea(argImageTarget, argPolygon, argImage);
			}
			finally
			{
				GC.KeepAlive(argImageTarget);
				GC.KeepAlive(argPolygon);
				GC.KeepAlive(argImage);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The page overloads add a flag that is forwarded unchanged, and the arguments keep their
		/// order of target, region, source.
		/// </summary>
		public void ExtractArea(CImage argImageTarget, CPolygon argPolygon, CPage argPage, bool bExtractFromBlackAndWhiteImage)
		{
			try
			{
				m_wgInstance.ExtractArea(argImageTarget, argPolygon, argPage, bExtractFromBlackAndWhiteImage);
			}
			finally
			{
				GC.KeepAlive(argImageTarget);
				GC.KeepAlive(argPolygon);
				GC.KeepAlive(argPage);
				GC.KeepAlive(bExtractFromBlackAndWhiteImage);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Rectangle form of the image overload, where rc is passed on as the CIDRSRect object and
		/// not converted here.
		/// </summary>
		public void ExtractArea(CImage argImageTarget, CIDRSRect rc, CImage argImage)
		{
			try
			{
				m_wgInstance.ExtractArea(argImageTarget, rc, argImage);
			}
			finally
			{
				GC.KeepAlive(argImageTarget);
				GC.KeepAlive(rc);
				GC.KeepAlive(argImage);
				GC.KeepAlive(this);
			}
		}

		public void ExtractArea(CImage argImageTarget, CIDRSRect rc, CPage argPage, bool bExtractFromBlackAndWhiteImage)
		{
			try
			{
				m_wgInstance.ExtractArea(argImageTarget, rc, argPage, bExtractFromBlackAndWhiteImage);
			}
			finally
			{
				GC.KeepAlive(argImageTarget);
				GC.KeepAlive(rc);
				GC.KeepAlive(argPage);
				GC.KeepAlive(bExtractFromBlackAndWhiteImage);
				GC.KeepAlive(this);
			}
		}
	}
}
#nullable disable
