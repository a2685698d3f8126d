/*
 * Wraps a native font-data provider callback object for the "idrs" library. Create hands a managed
 * delegate to the native side and keeps the returned handle, GetFontData forwards a font request
 * through that handle, and Destroy or Dispose frees the handle. Ownership is tracked by
 * m_isClassPointerFromCreate, so only handles made by Create are destroyed here, and handles given
 * to the pointer constructor are left to their owner. Each native call reports failure through an
 * idrs_exception, and a nonzero ErrorCode becomes a CIDRSException.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
namespace IDRSNET
{
    ///  Class for wrapping the IFontDataProviderCallback class.
    internal class WGFontDataProviderCallback : WrapperGlue, IDisposable
    {
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr IFontDataProviderCallback_Create ([MarshalAs(UnmanagedType.FunctionPtr)] PtrGetFontDataFn ptrGetFontDataFn,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void IFontDataProviderCallback_Destroy (IntPtr argFontDataProviderCallback,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy (IntPtr pargArray, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 IFontDataProviderCallback_GetFontData (IntPtr argIFontDataProviderCallback,IntPtr strFontPostScriptName,IntPtr strFontFamilyName,Int32 bBold,Int32 bItalic,IntPtr argOutputStream,ref idrs_exception pargException);


        /// <summary>
        /// Signature the native side calls back with: the strings and the output stream arrive as
        /// native pointers, the flags arrive as Int32, and the Int32 result is returned to the
        /// native side.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 PtrGetFontDataFn (IntPtr strFontPostScriptName,IntPtr strFontFamilyName,Int32 bBold,Int32 bItalic,IntPtr argOutputStream);

        internal WGFontDataProviderCallback()
        {
            SetDllImportResolver();
        }

        /// <summary>
        /// isFromCreate defaults to false, so Destroy leaves a wrapped pointer alone unless the
        /// caller marks it as owned.
        /// </summary>
        internal WGFontDataProviderCallback(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();

            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }
		internal void Create (PtrGetFontDataFn ptrGetFontDataFn)
		{
			idrs_exception objException = new idrs_exception();

            // Cleared before the native call, so if creation fails and throws, Destroy does not
            // treat the old pointer as owned.
            m_isClassPointerFromCreate = false;

			m_classPointer = IFontDataProviderCallback_Create(ptrGetFontDataFn, ref objException);
             if (objException.ErrorCode != 0)
            {
                throw new CIDRSException(objException);
            }
            
			 m_isClassPointerFromCreate = true;
		}

        internal void Destroy()
        {
            // Skips borrowed or already freed handles, so calling Dispose twice reaches the native
            // destroy only once.
            if (m_isClassPointerFromCreate && m_classPointer != IntPtr.Zero)
            {
                idrs_exception objException = new idrs_exception();
                IFontDataProviderCallback_Destroy(m_classPointer, ref objException);
                if (objException.ErrorCode != 0)
                {
                    throw new CIDRSException(objException);
                }

                // Reached only when the native destroy reported no error; a throw above leaves the
                // pointer and the ownership flag unchanged.
                m_classPointer = IntPtr.Zero;
            }
        }

		public void Dispose()
		{
			Destroy();
			GC.SuppressFinalize(this);
		}

        internal bool GetFontData(string strFontPostScriptName,string strFontFamilyName,bool bBold,bool bItalic,Stream argOutputStream)
        {
            // The stream wrapper and both string wrappers are disposed in reverse order once the
            // return value has been read.
            using (WGByteStreamHelper wrapArgOutputStream = new WGByteStreamHelper(argOutputStream))
            {

                idrs_exception objException = new idrs_exception();

                // A null name still yields a native string, which the WGidrs_string constructor
                // builds empty.
                using (WGidrs_string wrapstrFontPostScriptName = new WGidrs_string(strFontPostScriptName))
                {
                    using (WGidrs_string wrapstrFontFamilyName = new WGidrs_string(strFontFamilyName))
                    {
                        // Booleans cross the boundary as 1 or 0.
                        Int32 argReturnVal = IFontDataProviderCallback_GetFontData(m_classPointer, wrapstrFontPostScriptName.GetPointer(), wrapstrFontFamilyName.GetPointer(), (bBold) ? 1 : 0, (bItalic) ? 1 : 0, wrapArgOutputStream.GetPointer(), ref objException);
                        if (objException.ErrorCode != 0)
                        {
                            throw new CIDRSException(objException);
                        }

                        // Keeps the stream wrapper reachable until the native call has finished
                        // with its pointer.
                        GC.KeepAlive(wrapArgOutputStream);

                        // Any nonzero native result, such as 1 or 2, becomes true, and only 0
                        // becomes false.
                        return (argReturnVal == 0) ? false : true;
                    }
                }
            }
        }
    }
}
