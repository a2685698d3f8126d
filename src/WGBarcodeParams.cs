using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGBarcodeParams : WrapperGlue, IDisposable
    {
        internal CIDRSObjArray<CBarcodeEngineConfig> m_objarrGetEngineConfigs;

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        /// <param name="argCBarcodeParams">Pass in an object of type CBarcodeParams</param>
        /// <returns>Object of type RecognitionType</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern RecognitionType CBarcodeParams_GetType(IntPtr argCBarcodeParams, ref idrs_exception pargException);

        /// <param name="argCBarcodeParams">Pass in an object of type CBarcodeParams</param>
        /// <returns>Object of type ThreadingMode</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern ThreadingMode CBarcodeParams_GetThreadingMode(IntPtr argCBarcodeParams, ref idrs_exception pargException);

        /// <param name="argCBarcodeParams">Pass in an object of type CBarcodeParams</param>
        /// <param name="evThreadingMode">Pass in an object of type ThreadingMode</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeParams_SetThreadingMode(IntPtr argCBarcodeParams, ThreadingMode evThreadingMode, ref idrs_exception pargException);

        /// <param name="argCBarcodeParams">Pass in an object of type CBarcodeParams</param>
        /// <returns>Object of type Workdepth</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Workdepth CBarcodeParams_GetWorkdepth(IntPtr argCBarcodeParams, ref idrs_exception pargException);

        /// <param name="argCBarcodeParams">Pass in an object of type CBarcodeParams</param>
        /// <param name="evWorkdepth">Pass in an object of type Workdepth</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeParams_SetWorkdepth(IntPtr argCBarcodeParams, Workdepth evWorkdepth, ref idrs_exception pargException);

        /// <param name="argCBarcodeParams">Pass in an object of type CBarcodeParams</param>
        /// <returns>Value of type bool</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CBarcodeParams_GetRaiseEngineErrors(IntPtr argCBarcodeParams, ref idrs_exception pargException);

        /// <param name="argCBarcodeParams">Pass in an object of type CBarcodeParams</param>
        /// <param name="bRaiseEngineErrors">Pass in an object of type bool</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeParams_SetRaiseEngineErrors(IntPtr argCBarcodeParams, int bRaiseEngineErrors, ref idrs_exception pargException);

        /// <param name="argCBarcodeParams">Pass in an object of type CBarcodeParams</param>
        /// <returns>Object of type array of BarcodeEngineConfig</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CBarcodeParams_GetEngineConfigs(IntPtr argCBarcodeParams, ref idrs_exception pargException);

        /// <param name="argCBarcodeParams">Pass in an object of type CBarcodeParams</param>
        /// <param name="argxEngineConfigs">Pass in an argCBarcodeEngineConfig of type array of BarcodeEngineConfig</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CBarcodeParams_SetEngineConfigs(IntPtr argCBarcodeParams, IntPtr argxEngineConfigs, ref idrs_exception pargException);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ptr">Pointer to the initialized object</param>
        /// <param name="isFromCreate">true if ptr is from Create function</param>
        internal WGBarcodeParams(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// Gets type
        /// </summary>
        /// <returns>Object of type RecognitionType</returns>
        internal RecognitionType GetType()
        {
            idrs_exception _exception = new idrs_exception();
            RecognitionType retVal = CBarcodeParams_GetType(m_classPointer, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            return retVal;
        }

        /// <summary>
        /// Gets threading mode
        /// </summary>
        /// <returns>Object of type ThreadingMode</returns>
        internal ThreadingMode GetThreadingMode()
        {
            idrs_exception _exception = new idrs_exception();
            ThreadingMode retVal = CBarcodeParams_GetThreadingMode(m_classPointer, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            return retVal;
        }

        /// <summary>
        /// Sets threading mode
        /// </summary>
        /// <param name="evThreadingMode">Pass in an object of type ThreadingMode</param>
        internal void SetThreadingMode(ThreadingMode evThreadingMode)
        {
            idrs_exception _exception = new idrs_exception();
            CBarcodeParams_SetThreadingMode(m_classPointer, evThreadingMode, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
        }

        /// <summary>
        /// Gets barcode engine work depth.
        /// </summary>
        /// <returns>Workdepth type</returns>
        internal Workdepth GetWorkdepth()
        {
            idrs_exception _exception = new idrs_exception();
            Workdepth retVal = CBarcodeParams_GetWorkdepth(m_classPointer, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            return retVal;
        }

        /// <summary>
        /// Sets barcode engine work depth.
        /// </summary>
        /// <param name="evWorkdepth">Barcode engine work depth</param>
        internal void SetWorkdepth(Workdepth evWorkdepth)
        {
            idrs_exception _exception = new idrs_exception();
            CBarcodeParams_SetWorkdepth(m_classPointer, evWorkdepth, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
        }

        /// <summary>
        /// Gets whether to raise barcode engine errors.
        /// </summary>
        /// <returns>True if barcode engine errors will raise an exception, otherwise false.</returns>
        internal bool GetRaiseEngineErrors()
        {
            idrs_exception _exception = new idrs_exception();
            int _retVal = CBarcodeParams_GetRaiseEngineErrors(m_classPointer, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            return (_retVal == 0) ? false : true;
        }

        /// <summary>
        /// Sets whether to raise barcode engine errors.
        /// </summary>
        /// <param name="bRaiseEngineErrors">True to have barcode engine errors raise an exception, otherwise use exception status.</param>
        internal void SetRaiseEngineErrors(bool bRaiseEngineErrors)
        {
            idrs_exception _exception = new idrs_exception();
            CBarcodeParams_SetRaiseEngineErrors(m_classPointer, (bRaiseEngineErrors)?1:0, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
        }

        /// <summary>
        /// Gets settings for barcode engines.
        /// </summary>
        /// <returns>CIDRSObjArray<CBarcodeEngineConfig> type</returns>
        internal CIDRSObjArray<CBarcodeEngineConfig> GetEngineConfigs()
        {
            idrs_exception _exception = new idrs_exception();
            IntPtr _retVal = CBarcodeParams_GetEngineConfigs(m_classPointer, ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            if (m_objarrGetEngineConfigs == null)
            {
                m_objarrGetEngineConfigs = new CIDRSObjArray<CBarcodeEngineConfig>(_retVal, true);
            }
            else if (m_objarrGetEngineConfigs.IsArrayPtrDifferent(_retVal))
            {
                CIDRSObjArray<CBarcodeEngineConfig> newArr = new CIDRSObjArray<CBarcodeEngineConfig>(_retVal, true);
                m_objarrGetEngineConfigs = newArr;
            }
            else
            {
                ArrayInterface_Destroy(_retVal, ref _exception);
                if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
            }
            return m_objarrGetEngineConfigs;
        }

        /// <summary>
        /// Sets settings for barcode engines.
        /// </summary>
        /// <param name="argxEngineConfigs">Pass in an argCBarcodeEngineConfig of type CIDRSObjArray of CBarcodeEngineConfig</param>
        internal void SetEngineConfigs(CIDRSObjArray<CBarcodeEngineConfig> argxEngineConfigs)
        {
            idrs_exception _exception = new idrs_exception();
            CBarcodeParams_SetEngineConfigs(m_classPointer, argxEngineConfigs.GetPointer(), ref _exception);
            if(_exception.ErrorCode != 0) throw new CIDRSException(_exception);
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <remarks>
        ///     Creates an uninitialized instance of this object
        /// </remarks>
        internal WGBarcodeParams()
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
