using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGBarcodeSpecificOptions : WrapperGlue, IDisposable
    {
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        /// <param name="argCBarcodeSpecificOptions">Pass in an object of type CBarcodeSpecificOptions</param>
        /// <returns>Object of type BarcodeType</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern BarcodeType CBarcodeSpecificOptions_GetBarcodeType(IntPtr argCBarcodeSpecificOptions, ref idrs_exception pargException);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ptr">Pointer to the initialized object</param>
        /// <param name="isFromCreate">true if ptr is from Create function</param>
        internal WGBarcodeSpecificOptions(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// The type of barcode the specific options apply to.
        /// </summary>
        /// <returns>BarcodeType type</returns>
        internal BarcodeType GetBarcodeType()
        {
            idrs_exception _exception = new idrs_exception();
            BarcodeType retVal = CBarcodeSpecificOptions_GetBarcodeType(m_classPointer, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            return retVal;
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <remarks>
        ///     Creates an uninitialized instance of this object
        /// </remarks>
        internal WGBarcodeSpecificOptions()
        {
            SetDllImportResolver();
        }

        public void Dispose()
        {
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
