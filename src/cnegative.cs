/*
 * Exposes the Negative image operation, forwarding to a WGNegative wrapper while the
 * CImageOperation base keeps a second copy of the native pointer. Instances follow the same
 * create, attach and guarded dispose steps as the other image operations. Negative applies to a
 * whole image or to a polygon of it. Static overloads call WGNegative directly with a CIDRS
 * argument, so a one-off call needs no CNegative to create or dispose.
 */
using System;

namespace IDRSNET
{
    public class CNegative : CImageOperation, IDisposable
    {
        private WGNegative m_wgInstance;

        private bool m_disposedValue;


        internal CNegative(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGNegative(ptr, isFromCreate);
        }


        public CNegative(CIDRS argIDRS)
        {
            try
            {

                m_wgInstance = new WGNegative();
                IntPtr pVal = m_wgInstance.Create(argIDRS);
                // Uses base.SetPointer, not the override, so only the base copy is set here, while
                // GetPointer reads the wrapper.
                base.SetPointer(pVal);

            }
            finally
            {
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(this);
            }
        }


        internal CNegative()
        {
            m_wgInstance = new WGNegative();
        }


        ~CNegative()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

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

        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        /// <summary>
        /// Writes the wrapper first and then the base, keeping both copies of the pointer equal.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }


        /// <summary>
        /// The instance forms rely on the native object made in the constructor, so they throw
        /// NullReferenceException once Dispose has run.
        /// </summary>
        public void Negative(CImage argImage)
        {
            try
            {
                m_wgInstance.Negative(argImage);
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(this);
            }
        }

        public void Negative(CImage argImage, CPolygon argPolygon)
        {
            try
            {
                m_wgInstance.Negative(argImage, argPolygon);
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(argPolygon);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The static form has no this to protect, so it keeps only its arguments alive until
        /// WGNegative returns.
        /// </summary>
        public static void Negative(CIDRS argIDRS, CImage argImage)
        {
            try
            {
                WGNegative.Negative(argIDRS, argImage);
            }
            finally
            {
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(argImage);
            }
        }

        public static void Negative(CIDRS argIDRS, CImage argImage, CPolygon argPolygon)
        {
            try
            {
                WGNegative.Negative(argIDRS, argImage, argPolygon);
            }
            finally
            {
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(argImage);
                GC.KeepAlive(argPolygon);
            }
        }
    }
}
