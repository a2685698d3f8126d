/*
 * Adds PDF-specific load settings to CImageLoadOptions and keeps two wrappers on one native
 * pointer: its own WGImageLoadOptionsPdf, used by every property here, and the base class's, used
 * by inherited members. The public constructor creates the PDF object and hands the returned
 * pointer to the base. SetPointer updates both wrappers, so they stay in step. Each property
 * forwards get and set to the PDF wrapper and keeps this object alive until the call returns.
 */
using System;

#nullable enable
namespace IDRSNET
{
	public class CImageLoadOptionsPdf : CImageLoadOptions, IDisposable
	{

		private WGImageLoadOptionsPdf m_wgInstance;
		/// <summary>
		/// The base wrapper receives the same pointer but always with false for the flag, while the
		/// PDF wrapper gets the caller's value.
		/// </summary>
		internal CImageLoadOptionsPdf(IntPtr ptr, bool isFromCreate = false) :
			base(ptr, false) {
			m_wgInstance = new WGImageLoadOptionsPdf(ptr, isFromCreate);
		}

		public CImageLoadOptionsPdf(bool bKeepAnnotations = true)
		{
			try
			{
				m_wgInstance = new WGImageLoadOptionsPdf();
				IntPtr wgnewPtr = m_wgInstance.Create(bKeepAnnotations);
				// Gives the base wrapper the pointer returned by Create, so inherited members such
				// as ImageFormat act on the same object.
				base.SetPointer(wgnewPtr);
			}
			finally
			{
				GC.KeepAlive(bKeepAnnotations);
				GC.KeepAlive(this);
			}
		}

		internal CImageLoadOptionsPdf()
		{
			m_wgInstance = new WGImageLoadOptionsPdf();
		}

		/// <summary>
		/// C# runs the base class finalizer after this body, and that one checks its own flag
		/// before destroying the base wrapper.
		/// </summary>
		~CImageLoadOptionsPdf()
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
		/// Destroys only the PDF wrapper and leaves the base wrapper as it is. SuppressFinalize
		/// also stops the base finalizer from running.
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

		/// <summary>
		/// Sets the PDF wrapper first and then the base one, so both refer to the same pointer.
		/// </summary>
		internal override void SetPointer(IntPtr ptr)
		{
			m_wgInstance.SetPointer(ptr);
			base.SetPointer(ptr);
		}
		
		public uint LoadingResolution
		{
			get
			{
				try
				{
					return m_wgInstance.GetLoadingResolution();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}

			set
			{
				try
				{
					m_wgInstance.SetLoadingResolution(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}

		public bool AllowIncompleteTextLoading
		{
			get
			{
				try
				{
					return m_wgInstance.GetAllowIncompleteTextLoading();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}

			set
			{
				try
				{
					m_wgInstance.SetAllowIncompleteTextLoading(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}

		public bool LoadPageContent
		{
			get
			{
				try
				{
					return m_wgInstance.GetLoadPageContent();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}

			set
			{
				try
				{
					m_wgInstance.SetLoadPageContent(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}

		public bool KeepAnnotations
		{
			get
			{
				try
				{
					return m_wgInstance.GetKeepAnnotations();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}

			set
			{
				try
				{
					m_wgInstance.SetKeepAnnotations(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}

		public string CustomFontsPath
		{
			get
			{
				try
				{
					return m_wgInstance.GetCustomFontsPath();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}

			set
			{
				try
				{
					m_wgInstance.SetCustomFontsPath(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}

		public bool AllowIncompleteRendering
		{
			get
			{
				try
				{
					return m_wgInstance.GetAllowIncompleteRendering();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}

			set
			{
				try
				{
					m_wgInstance.SetAllowIncompleteRendering(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}

		public string OpenPassword
		{
			get
			{
				try
				{
					return m_wgInstance.GetOpenPassword();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}

			set
			{
				try
				{
					m_wgInstance.SetOpenPassword(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
		}

		public PdfInputBlackAndWhiteDetection BlackAndWhiteDetection
		{
			get
			{
				try
				{
					return m_wgInstance.GetBlackAndWhiteDetection();
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}

			set
			{
				try
				{
					m_wgInstance.SetBlackAndWhiteDetection(value);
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
