/*
 * Wraps a native JPEG compression-options object that exposes a single CompressionQuality setting.
 * Unlike the save-options classes, it has no base wrapper, so one wrapper field holds the native
 * handle. Dispose or the finalizer destroys it once, and the accessors pass through to the native
 * object under GC.KeepAlive.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// JpegCompressionOptions C# wrapper class
    /// </summary>
    public class CJpegCompressionOptions : IDisposable
    {
        #region Internal attributes
        private WGJpegCompressionOptions m_wgInstance;
        #endregion
		
        #region Destructor

        /// <summary>
        /// Attributes to detect redundant calls
        /// </summary>
        private bool m_disposedValue = false;

        /// <summary>
        /// The internal constructor wraps an existing native pointer. Whether that pointer came
        /// from a create call is passed on to the wrapper through isFromCreate.
        /// </summary>
        internal CJpegCompressionOptions(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGJpegCompressionOptions(ptr, isFromCreate);
        }

        /// <summary>
        /// This method creates a new JpegCompressionOptions instance.
        /// </summary>
        public CJpegCompressionOptions() 
        {
            try
            {
				
            m_wgInstance = new WGJpegCompressionOptions();
            // The public constructor allocates a new native object through Create. Its return
            // value is not kept, because the wrapper holds the pointer.
            m_wgInstance.Create();
			}
            finally
            {
				GC.KeepAlive(this);
			}
        } 

        ~CJpegCompressionOptions()
        {
            // The flag makes destruction happen once, whichever of Dispose or the finalizer runs
            // first.
            if (!(m_disposedValue))
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Dispose pattern implementation
        /// </summary>
        public virtual void Dispose()
        {
            if (!(m_disposedValue))
            {
                m_wgInstance.Destroy();
                // Once this field is null, any later property access or GetPointer call throws
                // NullReferenceException, so the object must not be used after Dispose.
                m_wgInstance = null;
                m_disposedValue = true;
            }
            // Suppressing finalization stops the finalizer from running again after Dispose.
            GC.SuppressFinalize(this);
        }
        #endregion
		
        #region Internal routines
        internal virtual IntPtr GetPointer()
        {
			return m_wgInstance.GetPointer();
        }

        internal virtual void SetPointer(IntPtr ptr)
        {
			m_wgInstance.SetPointer(ptr);

        }

        #endregion

        #region Properties
        /// <summary>
        /// This property gets or sets the compression quality.
        /// </summary>
        public CompressionQuality CompressionQuality
        {
            get
            {
				// The finally block keeps this object alive until the native call returns, so the
				// finalizer cannot release the handle mid-call.
				try
				{
					
				return m_wgInstance.GetCompressionQuality();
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
					
				m_wgInstance.SetCompressionQuality(value);
				}
				finally
				{
					GC.KeepAlive(this);
				}
			}
        }

        #endregion

    }

}
