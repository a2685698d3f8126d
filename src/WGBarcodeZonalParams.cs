using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGBarcodeZonalParams : WrapperGlue, IDisposable
    {
        internal CIDRSObjArray<CBarcodeZonalSettings> m_objarrGetZonalSettings;

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        /// <returns>CBarcodeZonalParams</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeZonalParams_Create(ref idrs_exception pargException);

        /// <param name="argCBarcodeZonalParams">Pass in an object of type CBarcodeZonalParams</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeZonalParams_Destroy(IntPtr argCBarcodeZonalParams, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        /// <param name="argCBarcodeZonalParams">Pass in an object of type CBarcodeZonalParams</param>
        /// <returns>Object of type array of BarcodeZonalSettings</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeZonalParams_GetZonalSettings(IntPtr argCBarcodeZonalParams, ref idrs_exception pargException);

        /// <param name="argCBarcodeZonalParams">Pass in an object of type CBarcodeZonalParams</param>
        /// <param name="argxZonalSettings">Pass in an argCBarcodeZonalSettings of type array of BarcodeZonalSettings</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeZonalParams_SetZonalSettings(IntPtr argCBarcodeZonalParams, IntPtr argxZonalSettings, ref idrs_exception pargException);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ptr">Pointer to the initialized object</param>
        /// <param name="isFromCreate">true if ptr is from Create function</param>
        internal WGBarcodeZonalParams(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// Creates an object used to define barcode zones
        /// </summary>
        /// <returns>A pointer to the new CBarcodeZonalParams object.</returns>
        internal IntPtr Create()
        {
            idrs_exception _exception = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CBarcodeZonalParams_Create(ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /// <summary>
        /// Defines the regions of the document to find the barcode.
        /// </summary>
        /// <returns>CIDRSObjArray of CBarcodeZonalSettings type</returns>
        internal CIDRSObjArray<CBarcodeZonalSettings> GetZonalSettings()
        {
            idrs_exception _exception = new idrs_exception();
            IntPtr _retVal = CBarcodeZonalParams_GetZonalSettings(m_classPointer, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            if (m_objarrGetZonalSettings == null)
            {
                m_objarrGetZonalSettings = new CIDRSObjArray<CBarcodeZonalSettings>(_retVal, true);
            }
            else if (m_objarrGetZonalSettings.IsArrayPtrDifferent(_retVal))
            {
                CIDRSObjArray<CBarcodeZonalSettings> newArr = new CIDRSObjArray<CBarcodeZonalSettings>(_retVal, true);
                m_objarrGetZonalSettings = newArr;
            }
            else
            {
                ArrayInterface_Destroy(_retVal, ref _exception);
                if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            }
            return m_objarrGetZonalSettings;
        }

        /// <summary>
        /// Define the valid zones of the document to find barcodes.
        /// </summary>
        /// <param name="argxZonalSettings">Pass in an argCBarcodeZonalSettings of type CIDRSObjArray of CBarcodeZonalSettings</param>
        internal void SetZonalSettings(CIDRSObjArray<CBarcodeZonalSettings> argxZonalSettings)
        {
            idrs_exception _exception = new idrs_exception();
            CBarcodeZonalParams_SetZonalSettings(m_classPointer, argxZonalSettings.GetPointer(), ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <remarks>
        ///     Creates an uninitialized instance of this object
        /// </remarks>
        internal WGBarcodeZonalParams()
        {
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            if (!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero) return;
            if (m_objarrGetZonalSettings != null)
            {
                m_objarrGetZonalSettings.Dispose();
            }
            idrs_exception _exception = new idrs_exception();
            CBarcodeZonalParams_Destroy(m_classPointer, ref _exception);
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
