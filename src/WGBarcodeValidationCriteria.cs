using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGBarcodeValidationCriteria : WrapperGlue, IDisposable
    {
        /// <param name="evBarcodeType">Pass in an object of type BarcodeType</param>
        /// <param name="bEnabled">Pass in an object of type bool</param>
        /// <returns>CBarcodeValidationCriteria</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeValidationCriteria_Create(BarcodeType evBarcodeType, int bEnabled, ref idrs_exception pargException);

        /// <param name="argCBarcodeValidationCriteria">Pass in an object of type CBarcodeValidationCriteria</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeValidationCriteria_Destroy(IntPtr argCBarcodeValidationCriteria, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        /// <param name="argCBarcodeValidationCriteria">Pass in an object of type CBarcodeValidationCriteria</param>
        /// <returns>Object of type BarcodeType</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern BarcodeType CBarcodeValidationCriteria_GetBarcodeType(IntPtr argCBarcodeValidationCriteria, ref idrs_exception pargException);

        /// <param name="argCBarcodeValidationCriteria">Pass in an object of type CBarcodeValidationCriteria</param>
        /// <returns>Value of type bool</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CBarcodeValidationCriteria_GetEnabled(IntPtr argCBarcodeValidationCriteria, ref idrs_exception pargException);

        /// <param name="argCBarcodeValidationCriteria">Pass in an object of type CBarcodeValidationCriteria</param>
        /// <returns>Value of type uint</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint CBarcodeValidationCriteria_GetMinimumConfidence(IntPtr argCBarcodeValidationCriteria, ref idrs_exception pargException);

        /// <param name="argCBarcodeValidationCriteria">Pass in an object of type CBarcodeValidationCriteria</param>
        /// <param name="bEnabled">Pass in an object of type bool</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeValidationCriteria_SetEnabled(IntPtr argCBarcodeValidationCriteria, int bEnabled, ref idrs_exception pargException);

        /// <param name="argCBarcodeValidationCriteria">Pass in an object of type CBarcodeValidationCriteria</param>
        /// <param name="uiMinimumConfidence">Pass in an object of type uint</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeValidationCriteria_SetMinimumConfidence(IntPtr argCBarcodeValidationCriteria, uint uiMinimumConfidence, ref idrs_exception pargException);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ptr">Pointer to the initialized object</param>
        /// <param name="isFromCreate">true if ptr is from Create function</param>
        internal WGBarcodeValidationCriteria(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// Constructs the validation criteria object for the specified barcode type.
        /// </summary>
        /// <param name="evBarcodeType">The type of barcode for the validation checks.</param>
        /// <param name="bEnabled">True to enable automatic validation checks, otherwise false.</param>
        /// <returns>A pointer to the new CBarcodeValidationCriteria object.</returns>
        internal IntPtr Create(BarcodeType evBarcodeType, bool bEnabled)
        {
            idrs_exception _exception = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CBarcodeValidationCriteria_Create(evBarcodeType, (bEnabled)?1:0, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /// <summary>
        /// Returns the type of barcode for the validation checks.
        /// </summary>
        /// <returns>A BarcodeType value, which is the barcode type for the validation criteria.</returns>
        internal BarcodeType GetBarcodeType()
        {
            idrs_exception _exception = new idrs_exception();
            BarcodeType retVal = CBarcodeValidationCriteria_GetBarcodeType(m_classPointer, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            return retVal;
        }

        /// <summary>
        /// Determines whether this validation criteria is enabled for automatic validation checks.
        /// </summary>
        /// <returns>True if automatic validation checks are enabled; otherwise, false.</returns>
        internal bool GetEnabled()
        {
            idrs_exception _exception = new idrs_exception();
            int _retVal = CBarcodeValidationCriteria_GetEnabled(m_classPointer, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            return (_retVal == 0) ? false : true;
        }

        /// <summary>
        /// Enables or disables automatic validation checks.
        /// </summary>
        /// <param name="bEnabled">True to enable, false to disable automatic validation checks.</param>
        internal void SetEnabled(bool bEnabled)
        {
            idrs_exception _exception = new idrs_exception();
            CBarcodeValidationCriteria_SetEnabled(m_classPointer, (bEnabled)?1:0, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
        }

        /// <summary>
        /// Returns the minimum barcode character confidence for automatic validation checks.
        /// </summary>
        /// <returns>The minimum barcode character confidence for validation checks.</returns>
        internal uint GetMinimumConfidence()
        {
            idrs_exception _exception = new idrs_exception();
            uint retVal = CBarcodeValidationCriteria_GetMinimumConfidence(m_classPointer, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            return retVal;
        }

        /// <summary>
        /// Set the minimum barcode character confidence for automatic validation checks.
        /// </summary>
        /// <param name="uiMinimumConfidence">The minimum barcode character confidence for validation checks.</param>
        internal void SetMinimumConfidence(uint uiMinimumConfidence)
        {
            idrs_exception _exception = new idrs_exception();
            CBarcodeValidationCriteria_SetMinimumConfidence(m_classPointer, uiMinimumConfidence, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <remarks>
        ///     Creates an uninitialized instance of this object
        /// </remarks>
        internal WGBarcodeValidationCriteria()
        {
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) return;
            idrs_exception _exception = new idrs_exception();
            CBarcodeValidationCriteria_Destroy(m_classPointer, ref _exception);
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
