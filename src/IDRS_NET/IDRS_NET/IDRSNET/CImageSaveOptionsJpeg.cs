/*
 * Wraps a native JPEG save-options object for managed code, as a subclass of CImageSaveOptions.
 * The base class and this class each hold their own wrapper, and both must address the same native
 * instance. Constructors and SetPointer keep the two aligned, so ImageFormat reads through the
 * base wrapper while CompressionQuality reads through the JPEG wrapper.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// ImageSaveOptionsJpeg C# wrapper class
    /// </summary>
    public class CImageSaveOptionsJpeg : CImageSaveOptions, IDisposable
    {
        #region Internal attributes
        /// <summary>
        /// This hides the base class's private field of the same name, so base members still go
        /// through the base wrapper.
        /// </summary>
        private WGImageSaveOptionsJpeg m_wgInstance;
        #endregion
		
        #region Destructor

        /// <summary>
        /// Attributes to detect redundant calls
        /// </summary>
        private bool m_disposedValue = false;

        /// <summary>
        /// The base gets the same pointer with false, so only this class's wrapper receives the
        /// caller's isFromCreate flag.
        /// </summary>
        internal CImageSaveOptionsJpeg(IntPtr ptr, bool isFromCreate = false) : base(ptr,false)
        {
            m_wgInstance = new WGImageSaveOptionsJpeg(ptr, isFromCreate);
        }

        /// <summary>
        /// This constructor sets the Format property of the class to Jpeg.
        /// </summary>
        public CImageSaveOptionsJpeg() 
        {
            try
            {
				
            m_wgInstance = new WGImageSaveOptionsJpeg();
            // The implicit base() call left the base wrapper without a pointer. The pointer
            // returned by Create is handed to it here, so both wrappers address one native object.
            var instancePtr = m_wgInstance.Create();
            base.SetPointer(instancePtr);
			}
            finally
            {
				GC.KeepAlive(this);
			}
        } 

        /// <summary>
        /// After this body, C# runs the base class finalizer, which handles the base wrapper with
        /// its own flag.
        /// </summary>
        ~CImageSaveOptionsJpeg()
        {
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
        public override void Dispose()
        {
            if (!(m_disposedValue))
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            GC.SuppressFinalize(this);
        }
        #endregion
		
        #region Internal routines
        internal override IntPtr GetPointer()
        {
			return m_wgInstance.GetPointer();
        }

        /// <summary>
        /// Both wrappers are repointed together, so the JPEG-specific and format-neutral properties
        /// never address different native objects.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
			m_wgInstance.SetPointer(ptr);
			base.SetPointer(ptr);

        }

        #endregion

        #region Properties
        /// <summary>
        /// This method returns the compression quality, where less quality means higher compression.
        /// </summary>
        public CompressionQuality CompressionQuality
        {
            get
            {
				// KeepAlive in finally keeps this object reachable until the native call returns,
				// so its finalizer cannot destroy the native object mid-call.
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
