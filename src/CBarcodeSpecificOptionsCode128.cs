/*
 * Exposes Code 128 options as a CBarcodeSpecificOptions backed by a
 * WGBarcodeSpecificOptionsCode128 wrapper that shares the base class's pointer. The public
 * constructor creates the native object from the control-code and mapping flags and gives the
 * returned pointer to the base. The internal constructors either adopt a pointer or create a bare
 * wrapper that SetPointer fills later. The two statuses are read through IsControlCodeEnabled and
 * IsMappingEnabled and written through the set-only ControlCodeStatus and MappingStatus
 * properties.
 */
using System;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    public class CBarcodeSpecificOptionsCode128 : CBarcodeSpecificOptions, IDisposable
    {
        #region Private variables

        private WGBarcodeSpecificOptionsCode128 m_wgInstance;

        #endregion
        #region Private constructors

        /// <summary>
        /// The base gets the same pointer, but with isFromCreate forced to false; only the wrapper
        /// receives the caller's flag.
        /// </summary>
        internal CBarcodeSpecificOptionsCode128(IntPtr ptr, bool isFromCreate = false) : base(ptr, false)
        {
            m_wgInstance = new WGBarcodeSpecificOptionsCode128(ptr, isFromCreate);
        }

        #endregion
        #region Constructor

        public CBarcodeSpecificOptionsCode128(bool benableControlCode, bool buseMapping)
        {
            try
            {
                m_wgInstance = new WGBarcodeSpecificOptionsCode128();
                // Both flags go straight to Create. base.SetPointer then gives the base the
                // returned pointer without calling the wrapper's SetPointer.
                IntPtr wgPtr = m_wgInstance.Create(benableControlCode, buseMapping);
                base.SetPointer(wgPtr);
            }
            finally
            {
                GC.KeepAlive(benableControlCode);
                GC.KeepAlive(buseMapping);
                GC.KeepAlive(this);
            }
        }
        #endregion
        #region Private constructor

        /// <summary>
        /// The wrapper's Create is not called and the base is given no pointer here. SetPointer
        /// supplies one to both.
        /// </summary>
        internal CBarcodeSpecificOptionsCode128()
        {
            m_wgInstance = new WGBarcodeSpecificOptionsCode128();
        }
        #endregion
        #region default Destructor

        ~CBarcodeSpecificOptionsCode128()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }
        #endregion
        #region public functions

        /// <summary>
        /// Runs Destroy only on the first call and leaves base.Dispose uncalled. Afterwards
        /// m_wgInstance is null, so the status members throw NullReferenceException.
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
            base.SetPointer(ptr);
        }
        #endregion
        #region public functions

        public bool IsControlCodeEnabled()
        {
            try
            {
                return m_wgInstance.IsControlCodeEnabled();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }
        public bool IsMappingEnabled()
        {
            try
            {
                return m_wgInstance.IsMappingEnabled();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }
        /// <summary>
        /// This property is set-only; its current value is read back through IsControlCodeEnabled.
        /// </summary>
        public bool ControlCodeStatus
        {
            set
            {
                try
                {
                    m_wgInstance.SetControlCodeStatus(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// This property is set-only; its current value is read back through IsMappingEnabled.
        /// </summary>
        public bool MappingStatus
        {
            set
            {
                try
                {
                    m_wgInstance.SetMappingStatus(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }
        #endregion
        #region IDisposable Support
        private bool m_disposedValue = false;
        #endregion
    }
}
