/*
 * Converts an image to greyscale, either through an instance created for a CIDRS context or
 * through a static call that needs no instance. The public constructor asks the WGGreyscale
 * wrapper to create the native object and then hands the returned pointer to the CImageOperation
 * base, so both layers refer to the same object; SetPointer keeps them aligned later. Each call
 * keeps its arguments and this object alive with GC.KeepAlive so none of them is finalized
 * mid-call.
 */
using System;

namespace IDRSNET
{
    public class CGreyscale : CImageOperation, IDisposable
    {
        private WGGreyscale m_wgInstance;

        private bool m_disposedValue;


        /// <summary>
        /// Wraps an existing pointer; the base always receives false, while isFromCreate goes only
        /// to the wrapper.
        /// </summary>
        internal CGreyscale(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGGreyscale(ptr, isFromCreate);
        }


        public CGreyscale(CIDRS argIDRS)
        {
            try
            {

                m_wgInstance = new WGGreyscale();
                IntPtr pVal = m_wgInstance.Create(argIDRS);
                base.SetPointer(pVal);

            }
            finally
            {
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(this);
            }
        }


        internal CGreyscale()
        {
            m_wgInstance = new WGGreyscale();
        }


        ~CGreyscale()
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

        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }


        public void Greyscale(CImage argImage)
        {
            try
            {
                m_wgInstance.Greyscale(argImage);
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Static form: works from argIDRS directly and creates no CGreyscale object that would
        /// need disposing.
        /// </summary>
        public static void Greyscale(CIDRS argIDRS, CImage argImage)
        {
            try
            {
                WGGreyscale.Greyscale(argIDRS, argImage);
            }
            finally
            {
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(argImage);
            }
        }
    }
}
