/*
 * Holds a pointer to a native image-operation object without creating or freeing it: the pointer
 * comes from the constructor or SetPointer.
 */
using System;
using System.Runtime.InteropServices;
namespace IDRSNET
{
    internal class WGImageOperation : WrapperGlue, IDisposable
    {
		
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int IsNullObject(IntPtr argCObjPtr);
        internal WGImageOperation(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal WGImageOperation()
        {
            SetDllImportResolver();
        }

        /// <summary>
        /// Only suppresses finalization and frees nothing native, so whoever produced the pointer
        /// stays responsible for releasing it.
        /// </summary>
        public void Dispose()
        {
			GC.SuppressFinalize(this);
        }
        //Internal utility functions
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }
        internal void SetPointer(IntPtr ptr)
        {
           m_classPointer = ptr;
           m_isClassPointerFromCreate = false;
        }
    }
}
