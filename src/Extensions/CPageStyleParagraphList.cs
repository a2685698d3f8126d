/*
 * Wraps a native paragraph-list object. The list type, style, starting number, post character and
 * coordinates each forward to m_wgInstance inside try/finally with GC.KeepAlive(this).
 * Construction either attaches an existing pointer or creates a new native object, and Dispose or
 * the finalizer destroys it once under the m_disposedValue guard.
 */
using System;

namespace IDRSNET
{
    public class CPageStyleParagraphList : CIDRSObj, IDisposable
    {
        WGPageStyleParagraphList m_wgInstance;

        /// <summary>
        /// The pointer and flag pass to the wrapper untouched; no native object is created on this
        /// path.
        /// </summary>
        internal CPageStyleParagraphList(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGPageStyleParagraphList(ptr, isFromCreate);
        }

        public CPageStyleParagraphList()
        {
            try
            {
                m_wgInstance = new WGPageStyleParagraphList();
                // Create's result is not stored here; later GetPointer calls read the pointer from
                // the wrapper.
                m_wgInstance.Create();
            }
            finally
            {
                 GC.KeepAlive(this);
            }
        }

        #region IDisposable Support

        private bool m_disposedValue = false;
        ~CPageStyleParagraphList()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Idempotent through m_disposedValue: the first call destroys and nulls the wrapper, and
        /// later calls only repeat SuppressFinalize.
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
        /// Any pointer, including IntPtr.Zero, is passed to the wrapper; this method does no check.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }

        #endregion

        #region Getter and Setter functions

        public ListType ListType
        {
            get
            {
                try
                {
                    return m_wgInstance.GetListType();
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
                    m_wgInstance.SetListType(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Unsigned, so the type itself rules out negative starting numbers; any uint reaches the
        /// wrapper without a range test.
        /// </summary>
        public uint StartingNumber
        {
            get
            {
                try
                {
                    return m_wgInstance.GetStartingNumber();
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
                    m_wgInstance.SetStartingNumber(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Held as a uint rather than a char; this class does no conversion in either direction.
        /// </summary>
        public uint PostCharacter
        {
            get
            {
                try
                {
                    return m_wgInstance.GetPostCharacter();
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
                    m_wgInstance.SetPostCharacter(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// The rectangle goes both ways through the wrapper; no coordinate checks happen here.
        /// </summary>
        public CIDRSRect Coordinates
        {
            get
            {
                try
                {
                    return m_wgInstance.GetCoordinates();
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
                    m_wgInstance.SetCoordinates(value);
                }
                finally
                {
                     GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Separate from ListType; each is set through its own wrapper call, and nothing is kept
        /// locally.
        /// </summary>
        public ListStyle ListStyle
        {
            get
            {
                try
                {
                    return m_wgInstance.GetListStyle();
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
                    m_wgInstance.SetListStyle(value);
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
