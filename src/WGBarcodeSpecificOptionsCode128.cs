using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGBarcodeSpecificOptionsCode128 : WrapperGlue, IDisposable
    {
        /// <param name="benableControlCode">Pass in an object of type bool</param>
        /// <param name="buseMapping">Pass in an object of type bool</param>
        /// <returns>CBarcodeSpecificOptionsCode128</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeSpecificOptionsCode128_Create(int benableControlCode, int buseMapping, ref idrs_exception pargException);

        /// <param name="argCBarcodeSpecificOptionsCode128">Pass in an object of type CBarcodeSpecificOptionsCode128</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeSpecificOptionsCode128_Destroy(IntPtr argCBarcodeSpecificOptionsCode128, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        /// <param name="argCBarcodeSpecificOptionsCode128">Pass in an object of type CBarcodeSpecificOptionsCode128</param>
        /// <returns>Value of type bool</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CBarcodeSpecificOptionsCode128_IsControlCodeEnabled(IntPtr argCBarcodeSpecificOptionsCode128, ref idrs_exception pargException);

        /// <param name="argCBarcodeSpecificOptionsCode128">Pass in an object of type CBarcodeSpecificOptionsCode128</param>
        /// <param name="bEnable">Pass in an object of type bool</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeSpecificOptionsCode128_SetControlCodeStatus(IntPtr argCBarcodeSpecificOptionsCode128, int bEnable, ref idrs_exception pargException);

        /// <param name="argCBarcodeSpecificOptionsCode128">Pass in an object of type CBarcodeSpecificOptionsCode128</param>
        /// <returns>Value of type bool</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CBarcodeSpecificOptionsCode128_IsMappingEnabled(IntPtr argCBarcodeSpecificOptionsCode128, ref idrs_exception pargException);

        /// <param name="argCBarcodeSpecificOptionsCode128">Pass in an object of type CBarcodeSpecificOptionsCode128</param>
        /// <param name="bUseMapping">Pass in an object of type bool</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeSpecificOptionsCode128_SetMappingStatus(IntPtr argCBarcodeSpecificOptionsCode128, int bUseMapping, ref idrs_exception pargException);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ptr">Pointer to the initialized object</param>
        /// <param name="isFromCreate">true if ptr is from Create function</param>
        internal WGBarcodeSpecificOptionsCode128(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// Constructs the Code128 barcode specific options.
        /// </summary>
        /// <param name="benableControlCode">True to enable function code and shift character interpretation; otherwise, false.</param>
        /// <param name="buseMapping">True to enable mapping for coiled characters; otherwise, false.</param>
        /// <returns>A pointer to the new CBarcodeSpecificOptionsCode128 object.</returns>
        internal IntPtr Create(bool benableControlCode, bool buseMapping)
        {
            idrs_exception _exception = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CBarcodeSpecificOptionsCode128_Create((benableControlCode)?1:0, (buseMapping)?1:0, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /// <summary>
        /// Determines whether function code and shift character interpretation is enabled.
        /// </summary>
        /// <returns>True if function code and shift character interpretation is enabled; otherwise, false.</returns>
        internal bool IsControlCodeEnabled()
        {
            idrs_exception _exception = new idrs_exception();
            int _retVal = CBarcodeSpecificOptionsCode128_IsControlCodeEnabled(m_classPointer, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            return (_retVal == 0) ? false : true;
        }

        /// <summary>
        /// Sets whether function code and shift character interpretation is enabled.
        /// </summary>
        /// <param name="bEnable">True to enable function code and shift character interpretation; otherwise, false.</param>
        internal void SetControlCodeStatus(bool bEnable)
        {
            idrs_exception _exception = new idrs_exception();
            CBarcodeSpecificOptionsCode128_SetControlCodeStatus(m_classPointer, (bEnable)?1:0, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
        }

        /// <summary>
        /// Determines whether mapping has been enabled for characters.
        /// </summary>
        /// <returns>True if mapping has been enabled; otherwise, false.</returns>
        internal bool IsMappingEnabled()
        {
            idrs_exception _exception = new idrs_exception();
            int _retVal = CBarcodeSpecificOptionsCode128_IsMappingEnabled(m_classPointer, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            return (_retVal == 0) ? false : true;
        }

        /// <summary>
        /// Sets whether mapping is used for characters.
        /// </summary>
        /// <param name="bUseMapping">True to enable mapping for coiled characters; otherwise, false.</param>
        internal void SetMappingStatus(bool bUseMapping)
        {
            idrs_exception _exception = new idrs_exception();
            CBarcodeSpecificOptionsCode128_SetMappingStatus(m_classPointer, (bUseMapping)?1:0, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <remarks>
        ///     Creates an uninitialized instance of this object
        /// </remarks>
        internal WGBarcodeSpecificOptionsCode128()
        {
            SetDllImportResolver();
        }

        /// <summary>
        /// Destroys the barcode specific options object for Code128.
        /// </summary>
        internal void Destroy()
        {
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) return;
            idrs_exception _exception = new idrs_exception();
            CBarcodeSpecificOptionsCode128_Destroy(m_classPointer, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            m_classPointer = IntPtr.Zero;
        }

        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the Pointer to the underlying type
        /// </summary>
        /// <returns>Pointer to the underlying type. This is useful when the class instance is used as an interface</returns>
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <summary>
        /// Sets the Pointer to the underlying type
        /// </summary>
        /// <returns>Pointer to the underlying type. This is useful when the class instance is used as an interface</returns>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
