/*
 * Models a page section with a bounding box, its top-level zones, its columns and a flag for a
 * line between columns. Each property forwards to a WGPageSection wrapper inside try/finally with
 * GC.KeepAlive, so the object stays alive for the length of each call. The public constructor
 * calls Create and registers the pointer with the CPageCustomData base; the internal one adopts an
 * existing pointer. Teardown from Dispose or the finalizer calls Destroy once and sets the wrapper
 * to null.
 */
using System;

namespace IDRSNET
{
    public class CPageSection : CPageCustomData, IDisposable
    {
        private WGPageSection m_wgInstance;
        private bool m_disposedValue;

        /// <summary>
        /// The base receives the same pointer but always with isFromCreate false.
        /// </summary>
        internal CPageSection(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGPageSection(ptr, isFromCreate);
        }

        public CPageSection()
        {
            try
            {
                m_wgInstance = new WGPageSection();
                IntPtr result = m_wgInstance.Create();
                // Going straight to the base implementation updates only CPageCustomData and skips
                // this class's override.
                base.SetPointer(result);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, since Dispose suppresses finalization.
        /// </summary>
        ~CPageSection()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// After the first call the flag makes Destroy a no-op; SuppressFinalize runs every time.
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

        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            // Keeping the base in step means CPageCustomData and GetPointer here refer to the same
            // object.
            base.SetPointer(ptr);
        }

        /// <summary>
        /// Bounding box of the section
        /// </summary>
        public CIDRSRect BoundingBox
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBoundingBox();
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
                    m_wgInstance.SetBoundingBox(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Array of top level zones within this section
        /// </summary>
        public CIDRSObjArray<CPageZone> Zones
        {
            get
            {
                try
                {
                    // Zones and Columns are separate arrays fetched from the wrapper on each get;
                    // changing one does not replace the other here.
                    return m_wgInstance.GetZones();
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
                    m_wgInstance.SetZones(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Whether this section has a line between columns
        /// </summary>
        public bool HasLineBetweenColumns
        {
            get
            {
                try
                {
                    return m_wgInstance.HasLineBetweenColumns();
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
                    // The flag is stored through the wrapper only; nothing in this class checks it
                    // against the Columns array.
                    m_wgInstance.SetHasLineBetweenColumns(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        /// <summary>
        /// Array of columns of this section
        /// </summary>
        public CIDRSObjArray<CPageColumn> Columns
        {
            get
            {
                try
                {
                    return m_wgInstance.GetColumns();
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
                    m_wgInstance.SetColumns(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
