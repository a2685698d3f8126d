/*
 * Wraps a native JPEG 2000 save-options object, layered on CImageSaveOptions. A base wrapper and a
 * derived wrapper are both bound to one native pointer, so inherited ImageFormat and local
 * CompressionQuality act on the same native instance. Each public call runs inside try/finally
 * with GC.KeepAlive(this), so the object stays reachable until the native call completes.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// ImageSaveOptionsJpeg2000 C# wrapper class
    /// </summary>
    public class CImageSaveOptionsJpeg2000 : CImageSaveOptions, IDisposable
    {
        #region Internal attributes
        /// <summary>
        /// This is separate from the base class's private wrapper, which base members keep using.
        /// </summary>
        private WGImageSaveOptionsJpeg2000 m_wgInstance;
        #endregion
		
        #region Destructor

        /// <summary>
        /// Attributes to detect redundant calls
        /// </summary>
        private bool m_disposedValue = false;

        /// <summary>
        /// The base is built over the same pointer with isFromCreate false. Only the derived
        /// wrapper takes the flag passed in.
        /// </summary>
        internal CImageSaveOptionsJpeg2000(IntPtr ptr, bool isFromCreate = false) : base(ptr,false)
        {
            m_wgInstance = new WGImageSaveOptionsJpeg2000(ptr, isFromCreate);
        }

        /// <summary>
        /// This constructor sets the Format property of the class to Jpeg 2000.
        /// </summary>
        public CImageSaveOptionsJpeg2000() 
        {
            try
            {
				
            m_wgInstance = new WGImageSaveOptionsJpeg2000();
            // Create returns the new native pointer. Passing it to base.SetPointer binds the
            // otherwise pointerless base wrapper from base() to that same object.
            var instancePtr = m_wgInstance.Create();
            base.SetPointer(instancePtr);
			}
            finally
            {
				GC.KeepAlive(this);
			}
        } 

        ~CImageSaveOptionsJpeg2000()
        {
            if (!(m_disposedValue))
            {
                // Setting the flag and nulling the field make a later Dispose a no-op for this
                // wrapper.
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
            // This m_disposedValue belongs to this class only. The base class tracks its own flag
            // of the same name.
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
        /// The derived wrapper is updated first and the base second, keeping both on the same
        /// native object.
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
				try
				{
					
				// The getter and setter both go straight to the native object; no value is cached
				// in managed code.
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
