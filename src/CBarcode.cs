/*
 * Exposes one native barcode result as a managed object with read-write properties for value,
 * type, confidence, orientation, bounding box and engine identifier. A WGBarcode instance holds
 * the native pointer and makes every native call; this class forwards to it and keeps itself
 * reachable during each call. The object is created empty, created from given field values, or
 * wraps an existing native barcode through the internal pointer constructor, and is released once
 * by Dispose or the finalizer.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// <para/>This class represents a barcode.
    /// </summary>
    public class CBarcode : CIDRSObj, IDisposable
    {
        #region Constructor

        /// <summary>
        /// Wraps a native barcode that already exists; no Create is called, and isFromCreate, false
        /// by default, goes to the wrapper as is.
        /// </summary>
        internal CBarcode(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGBarcode(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor: <see cref="IDRSNET.CBarcode.CBarcode()"/>
        /// </summary>
        public CBarcode()
        {
            try
            {
                m_wgInstance = new WGBarcode();
                // Creates a native barcode with no field values passed; its fields can then be set
                // through the properties below.
                m_wgInstance.Create();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Constructor: <see cref="IDRSNET.WGBarcode.Create(String, uint, BarcodeType, uint, CIDRSRect, BarcodeEngineIdentifier)"/>
        /// </summary>
        public CBarcode(String strValue,
                        uint uiConfidence,
                        BarcodeType evBarcodeType,
                        uint uiOrientation,
                        CIDRSRect rcBoundingBox,
                        BarcodeEngineIdentifier evEngineIdentifier)
        {
            try
            {
                m_wgInstance = new WGBarcode();
                m_wgInstance.Create(strValue, uiConfidence, evBarcodeType, uiOrientation, rcBoundingBox, evEngineIdentifier);
            }
            finally
            {
                // Each argument and this object are kept reachable until Create returns, so the
                // finalizer cannot call Destroy while native code is still building the barcode
                // from them.
                GC.KeepAlive(strValue);                GC.KeepAlive(uiConfidence);                GC.KeepAlive(evBarcodeType);                GC.KeepAlive(uiOrientation);                GC.KeepAlive(rcBoundingBox);                GC.KeepAlive(evEngineIdentifier);                GC.KeepAlive(this);
            }
        }


        #endregion

        #region Destructor

        ~CBarcode()
        {
            // Shared guard with Dispose: Destroy runs once, then m_wgInstance is null, so every
            // property accessor throws NullReferenceException after disposal.
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        ///  Destructs a barcode object.
        /// </summary>
        public virtual void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            // Runs even on a repeated Dispose; it only removes this object from finalization,
            // Destroy having already been called.
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Relevant for Gluing
        /// <exclude />
        /// <hide />
        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        /// <exclude />
        /// <hide />
        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }
        #endregion


        #region Internal Member Variables
        private WGBarcode m_wgInstance;
        private bool m_disposedValue;
        #endregion


        #region CBarcodeMembers
        /// <summary>
        /// Confidence of the barcode.
        /// <para/>Information: <see cref="IDRSNET.WGBarcode.GetConfidence"/>,
        /// <para/>Information: <see cref="IDRSNET.WGBarcode.SetConfidence"/>
        /// </summary>
        public uint Confidence
        {
            get
            {
                // Every accessor in this class follows the same pattern: forward to m_wgInstance
                // and call KeepAlive in finally, so this object, and with it the native barcode,
                // stays alive until the native call returns even if the caller holds no other
                // reference.
                try
                {
                    return m_wgInstance.GetConfidence();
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
                    m_wgInstance.SetConfidence(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Orientation in degrees of the barcode within the document. Possible values: 0, 90, 180, 270
        /// <para/>Information: <see cref="IDRSNET.WGBarcode.GetOrientation"/>,
        /// <para/>Information: <see cref="IDRSNET.WGBarcode.SetOrientation"/>
        /// </summary>
        public uint Orientation
        {
            get
            {
                try
                {
                    return m_wgInstance.GetOrientation();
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
                    // The value is forwarded without any check here; nothing in this setter limits
                    // it to the four angles named above.
                    m_wgInstance.SetOrientation(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// BarcodeEngineIdentifier of the class. It is unique within the same computer.
        /// <para/>Information: <see cref="IDRSNET.WGBarcode.GetEngineIdentifier"/>,
        /// <para/>Information: <see cref="IDRSNET.WGBarcode.SetEngineIdentifier"/>
        /// </summary>
        public BarcodeEngineIdentifier EngineIdentifier
        {
            get
            {
                try
                {
                    return m_wgInstance.GetEngineIdentifier();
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
                    m_wgInstance.SetEngineIdentifier(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Value of the barcode.
        /// <para/>Information: <see cref="IDRSNET.WGBarcode.GetValue"/>,
        /// <para/>Information: <see cref="IDRSNET.WGBarcode.SetValue"/>
        /// </summary>
        public String Value
        {
            get
            {
                try
                {
                    // Reads the value from the native object on every access; nothing is cached in
                    // this class, so repeated reads each cross into native code.
                    return m_wgInstance.GetValue();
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
                    m_wgInstance.SetValue(value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Type of the barcode.
        /// <para/>Information: <see cref="IDRSNET.WGBarcode.GetBarcodeType"/>,
        /// <para/>Information: <see cref="IDRSNET.WGBarcode.SetBarcodeType"/>
        /// </summary>
        public BarcodeType BarcodeType
        {
            get
            {
                try
                {
                    return m_wgInstance.GetBarcodeType();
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
                    // The setter's value is passed by reference; any change the wrapper makes to
                    // it affects only this local copy, not the caller's variable.
                    m_wgInstance.SetBarcodeType(ref value);
                }
                finally
                {
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Bounding box of the barcode.
        /// <para/>Information: <see cref="IDRSNET.WGBarcode.GetBoundingBox"/>,
        /// <para/>Information: <see cref="IDRSNET.WGBarcode.SetBoundingBox"/>
        /// </summary>
        public CIDRSRect BoundingBox
        {
            get
            {
                try
                {
                    // Returns whatever rectangle the wrapper produces; assigning to a member of
                    // the returned rectangle does not by itself call SetBoundingBox.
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
                    // A new rectangle takes effect only through this setter, which passes it to
                    // the wrapper for the native side.
                    m_wgInstance.SetBoundingBox(value);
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
