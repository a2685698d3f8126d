/*
 * Page-level OCR parameters built on COcrParams, exposing table detection, empty form field
 * detection, background image computation and the OCR context as read-write properties. A
 * WGOcrPageParams wrapper does the work. The base class receives the same native pointer through
 * base.SetPointer in the constructors and through the SetPointer override afterward. Parameters
 * are created either with default settings or from an existing COcrContext, and the same guarded
 * Dispose and finalizer steps release the native object.
 */
using System;

namespace IDRSNET
{
    public class COcrPageParams : COcrParams, IDisposable
    {
        private WGOcrPageParams m_wgInstance;

        private bool m_disposedValue;


        /// <summary>
        /// The base receives false, while the wrapper receives isFromCreate and the pointer.
        /// </summary>
        internal COcrPageParams(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGOcrPageParams(ptr, isFromCreate);
        }


        /// <summary>
        /// Creates the native object with no context, then gives the returned pointer to the base
        /// only, since GetPointer reads the wrapper.
        /// </summary>
        public COcrPageParams()
        {
            try
            {

                m_wgInstance = new WGOcrPageParams();
                IntPtr pVal = m_wgInstance.Create();
                base.SetPointer(pVal);

            }
            finally
            {
                GC.KeepAlive(this);
            }
        }


        /// <summary>
        /// argContext is kept alive through Create, and this class stores no reference to it
        /// afterward.
        /// </summary>
        public COcrPageParams(COcrContext argContext)
        {
            try
            {

                m_wgInstance = new WGOcrPageParams();
                IntPtr pVal = m_wgInstance.Create(argContext);
                base.SetPointer(pVal);

            }
            finally
            {
                GC.KeepAlive(argContext);
                GC.KeepAlive(this);
            }
        }


        ~COcrPageParams()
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
        /// Keeps wrapper and base pointing at the same native object; the wrapper is written first.
        /// </summary>
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
            base.SetPointer(ptr);
        }


        /// <summary>
        /// Each property forwards a single get or set to the wrapper, with no value held in this
        /// class.
        /// </summary>
        public bool DetectEmptyFormFields
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetDetectEmptyFormFields());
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
                    m_wgInstance.SetDetectEmptyFormFields(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        public TableDetectionMode TableDetectionMode
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetTableDetectionMode());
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
                    m_wgInstance.SetTableDetectionMode(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        public bool ComputeBackgroundImage
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetComputeBackgroundImage());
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
                    m_wgInstance.SetComputeBackgroundImage(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }


        /// <summary>
        /// Reads and writes the context through the wrapper. To compare a returned context with
        /// another, use IsEqual, since COcrContext does not override Equals.
        /// </summary>
        public COcrContext Context
        {
            get
            {
                try
                {
                    return (m_wgInstance.GetContext());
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
                    m_wgInstance.SetContext(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
    }
}
