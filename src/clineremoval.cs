/*
 * Exposes the line-removal image operation to .NET. Each call is forwarded to a WGLineRemoval held
 * in m_wgInstance, while the CImageOperation base keeps its own copy of the native pointer. The
 * public constructor creates the native object through the wrapper and gives the returned pointer
 * to the base. The internal constructors either attach to an existing pointer or wait for
 * SetPointer. The tuning values are write-only properties, and RemoveLines works on a whole image
 * or on one rectangle of it. Dispose and the finalizer share one guarded clean-up, and every call
 * ends with GC.KeepAlive so the object cannot be finalized during the native call.
 */
using System;

namespace IDRSNET
{
    public class CLineRemoval : CImageOperation, IDisposable
    {
        /// <summary>
        /// Every member below goes through this wrapper. Clean-up sets it to null, so any method or
        /// property used after Dispose or finalization throws NullReferenceException.
        /// </summary>
        private WGLineRemoval m_wgInstance;

        /// <summary>
        /// Set by the first clean-up, so Destroy runs at most once, whether Dispose, the finalizer
        /// or both run.
        /// </summary>
        private bool m_disposedValue;


        /// <summary>
        /// Attaches to an existing pointer. The base receives false while the wrapper receives
        /// isFromCreate, so only the wrapper learns whether this pointer came from a Create call.
        /// </summary>
        internal CLineRemoval(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGLineRemoval(ptr, isFromCreate);
        }


        /// <summary>
        /// Creates the native object through the wrapper, then stores the returned pointer with
        /// base.SetPointer rather than the override. Only the base copy is written here, while
        /// GetPointer keeps reading from the wrapper.
        /// </summary>
        public CLineRemoval(CIDRS argIDRS)
        {
            try
            {

                m_wgInstance = new WGLineRemoval();
                IntPtr pVal = m_wgInstance.Create(argIDRS);
                base.SetPointer(pVal);

            }
            finally
            {
                // Keeps argIDRS and this reachable until Create has returned, so neither can be
                // collected and finalized in the middle of the native call.
                GC.KeepAlive(argIDRS);
                GC.KeepAlive(this);
            }
        }


        /// <summary>
        /// No Create call is made here, so this instance has no pointer until a later SetPointer
        /// supplies one.
        /// </summary>
        internal CLineRemoval()
        {
            m_wgInstance = new WGLineRemoval();
        }


        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization. It
        /// uses the same guarded steps as Dispose.
        /// </summary>
        ~CLineRemoval()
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
            // Runs even on repeated calls, so a second Dispose does nothing except suppress
            // finalization again.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Reads from the wrapper, not the base, so it reflects the last pointer the wrapper was
        /// given.
        /// </summary>
        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal override void SetPointer(IntPtr ptr)
        {
            // Updates the wrapper first and then the base, so both hold the same pointer. Skipping
            // either call would leave GetPointer and the base class disagreeing.
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }


        /// <summary>
        /// Both directions default to true. Passing false for one of them limits the call to the
        /// other direction, and passing false for both still forwards the call.
        /// </summary>
        public void RemoveLines(CImage argImage, bool bRemoveHorizontalLines = true, bool bRemoveVerticalLines = true)
        {
            try
            {
                m_wgInstance.RemoveLines(argImage, bRemoveHorizontalLines, bRemoveVerticalLines);
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(bRemoveHorizontalLines);
                GC.KeepAlive(bRemoveVerticalLines);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Same as the overload above, except that rRectangle is also handed to the wrapper and
        /// kept reachable until the call returns.
        /// </summary>
        public void RemoveLines(CImage argImage, CIDRSRect rRectangle, bool bRemoveHorizontalLines = true, bool bRemoveVerticalLines = true)
        {
            try
            {
                m_wgInstance.RemoveLines(argImage, rRectangle, bRemoveHorizontalLines, bRemoveVerticalLines);
            }
            finally
            {
                GC.KeepAlive(argImage);
                GC.KeepAlive(rRectangle);
                GC.KeepAlive(bRemoveHorizontalLines);
                GC.KeepAlive(bRemoveVerticalLines);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Each tuning setter forwards its value straight to the wrapper, and no getter exists, so
        /// a value cannot be read back through this class. Being uint, none of them can take a
        /// negative number.
        /// </summary>
        public uint HorizontalCleanY
        {
            set
            {
                try
                {
                    m_wgInstance.SetHorizontalCleanY(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        public uint HorizontalDilate
        {
            set
            {
                try
                {
                    m_wgInstance.SetHorizontalDilate(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        public uint HorizontalMinLength
        {
            set
            {
                try
                {
                    m_wgInstance.SetHorizontalMinLength(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        public uint HorizontalCleanX
        {
            set
            {
                try
                {
                    m_wgInstance.SetHorizontalCleanX(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        public uint HorizontalMaxGap
        {
            set
            {
                try
                {
                    m_wgInstance.SetHorizontalMaxGap(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The vertical setters mirror the horizontal ones one for one and are forwarded in the
        /// same way.
        /// </summary>
        public uint VerticalCleanX
        {
            set
            {
                try
                {
                    m_wgInstance.SetVerticalCleanX(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        public uint VerticalCleanY
        {
            set
            {
                try
                {
                    m_wgInstance.SetVerticalCleanY(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        public uint VerticalDilate
        {
            set
            {
                try
                {
                    m_wgInstance.SetVerticalDilate(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Thickness limits exist for both directions. Like every other setter here, the value
        /// reaches the wrapper with no range check in this class.
        /// </summary>
        public uint HorizontalMaxThickness
        {
            set
            {
                try
                {
                    m_wgInstance.SetHorizontalMaxThickness(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        public uint VerticalMaxThickness
        {
            set
            {
                try
                {
                    m_wgInstance.SetVerticalMaxThickness(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        public uint VerticalMaxGap
        {
            set
            {
                try
                {
                    m_wgInstance.SetVerticalMaxGap(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        public uint VerticalMinLength
        {
            set
            {
                try
                {
                    m_wgInstance.SetVerticalMinLength(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
