/*
 * Represents one tab stop as a native object: cell width, left and right padding, leader,
 * alignment, stop value and Id are read and written through m_wgInstance. Each accessor wraps its
 * call in try/finally and ends with GC.KeepAlive(this). Instances come either from the public
 * constructor, which has the wrapper Create a new native object, or from the internal one, which
 * attaches a pointer. Dispose or the finalizer destroys the object once.
 */
using System;

namespace IDRSNET
{
    public class CPageStyleTabulation : CIDRSObj, IDisposable
    {
        WGPageStyleTabulation m_wgInstance;

        /// <summary>
        /// No Create call on this path; the wrapper receives ptr and isFromCreate as given.
        /// </summary>
        internal CPageStyleTabulation(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGPageStyleTabulation(ptr, isFromCreate);
        }

        public CPageStyleTabulation()
        {
            try
            {
                m_wgInstance = new WGPageStyleTabulation();
                m_wgInstance.Create();
            }
            finally
            {
                 // Keeps this reachable through Create, so the finalizer cannot run Destroy during
                 // construction.
                 GC.KeepAlive(this);
            }
        }

        #region IDisposable Support

        /// <summary>
        /// Set by whichever of Dispose or the finalizer runs first; the other then skips Destroy.
        /// </summary>
        private bool m_disposedValue = false;
        ~CPageStyleTabulation()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// After the first call the wrapper is null, so later property access throws
        /// NullReferenceException.
        /// </summary>
        public virtual void Dispose()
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
        /// Swaps the wrapper's pointer without destroying the previous native object in this
        /// method.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

        #endregion

        #region Getter and Setter functions

        /// <summary>
        /// Unsigned, while StopValue and the paddings are signed ints; values pass to the wrapper
        /// without conversion.
        /// </summary>
        public uint CellWidth
        {
            get
            {
                try
                {
                    return m_wgInstance.GetCellWidth();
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
                    m_wgInstance.SetCellWidth(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Signed int forwarded as is, like RightPadding.
        /// </summary>
        public int LeftPadding
        {
            get
            {
                try
                {
                    return m_wgInstance.GetLeftPadding();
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
                    m_wgInstance.SetLeftPadding(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The enum value is forwarded unchanged, and the getter returns what the wrapper reports.
        /// </summary>
        public TabulationLeader TabulationLeader
        {
            get
            {
                try
                {
                    return m_wgInstance.GetTabulationLeader();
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
                    m_wgInstance.SetTabulationLeader(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Uses the same HorizontalAlignment enum as the paragraph style.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                try
                {
                    return m_wgInstance.GetHorizontalAlignment();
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
                    m_wgInstance.SetHorizontalAlignment(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        public int RightPadding
        {
            get
            {
                try
                {
                    return m_wgInstance.GetRightPadding();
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
                    m_wgInstance.SetRightPadding(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Signed, so a negative stop value can be set; there is no range test in this class.
        /// </summary>
        public int StopValue
        {
            get
            {
                try
                {
                    return m_wgInstance.GetStopValue();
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
                    m_wgInstance.SetStopValue(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Held natively and not checked for uniqueness here; two tabulations can be given the same
        /// Id through this setter.
        /// </summary>
        public uint Id
        {
            get
            {
                try
                {
                    return m_wgInstance.GetId();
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
                    m_wgInstance.SetId(value);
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
