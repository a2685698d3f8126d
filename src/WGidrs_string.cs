/*
 * Owns or borrows one native idrs_string handle and moves text across the managed/native boundary.
 * The string constructor builds a native copy encoded as UTF-8, GetPointer hands the handle to
 * native calls, and GetBuffer reads the text back as a managed string. Ownership is tracked by
 * m_isClassPointerFromCreate, and Destroy frees the handle only when it is owned and nonzero.
 * Dispose and the finalizer both go through Destroy and are guarded by m_disposedValue, so a
 * native destroy that succeeds is not repeated by this wrapper.
 */
using System;
using System.Runtime.InteropServices;
namespace IDRSNET
{
    ///  Class for wrapping the idrs_string class.
    internal class WGidrs_string : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Set once Destroy has completed from Dispose or the finalizer, which stops a second
        /// native destroy.
        /// </summary>
        private bool m_disposedValue;


        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr idrs_string_idrs_Create (ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr idrs_string_idrs_Create3 ([MarshalAs(UnmanagedType.LPUTF8Str)] string argBuffer,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr idrs_string_c_str (IntPtr argidrs_string,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 idrs_string_utf32_c_str (IntPtr argidrs_string,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern byte idrs_string_at (IntPtr argidrs_string,UInt32 uiIndex,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 idrs_string_utf32_at (IntPtr argidrs_string,UInt32 uiIndex,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern byte idrs_string_at2 (IntPtr argidrs_string,UInt32 uiIndex,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 idrs_string_utf32_at2 (IntPtr argidrs_string,UInt32 uiIndex,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void idrs_string_clear (IntPtr argidrs_string,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr idrs_string_assign (IntPtr argidrs_string,IntPtr argOther,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr idrs_string_assign2 (IntPtr argidrs_string, string argBuffer,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr idrs_string_assign3 (IntPtr argidrs_string,string argBuffer,UInt32 uiSize,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 idrs_string_length (IntPtr argidrs_string, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 idrs_string_utf32_length (IntPtr argidrs_string, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 idrs_string_size (IntPtr argidrs_string, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 idrs_string_utf32_size (IntPtr argidrs_string, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 idrs_string_empty (IntPtr argidrs_string,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 idrs_string_compare (IntPtr argidrs_string,IntPtr argOther,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 idrs_string_starts_with (IntPtr argidrs_string,IntPtr strPrefix,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 idrs_string_ends_with (IntPtr argidrs_string,IntPtr strSuffix,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 idrs_string_find (IntPtr argidrs_string,IntPtr strValue,Int32 iOffset,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 idrs_string_rfind (IntPtr argidrs_string,IntPtr strValue,Int32 iOffset,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr idrs_string_substr (IntPtr argidrs_string,Int32 iPosition,Int32 iCount,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr idrs_string_append (IntPtr argidrs_string,IntPtr argOther,ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr idrs_string_Destroy (IntPtr argidrs_string, ref idrs_exception pargException);

        /// <summary>
        /// Unlike the other wrappers, isFromCreate defaults to true here, so wrapping a pointer
        /// takes ownership unless false is passed. The WGIDRSSetup getters pass true so that the
        /// strings they receive are freed.
        /// </summary>
        internal WGidrs_string(IntPtr ptr, bool isFromCreate = true)
        {
            SetDllImportResolver();

            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
            m_disposedValue = false;
        }

        /// <summary>
        /// The handle is left as the base class sets it, and SetPointer can supply one later.
        /// </summary>
        internal WGidrs_string()
        {
            SetDllImportResolver();

            m_disposedValue = false;
        }

        internal WGidrs_string(string strInput)
        {
            SetDllImportResolver();

            idrs_exception objException = new idrs_exception();

            IntPtr argReturnVal = IntPtr.Zero;
            // Null input creates an empty native string instead of passing null to Create3.
            if (strInput == null)
            {
                  argReturnVal = idrs_string_idrs_Create(ref objException);
            }
            else
            {
                // The text is marshalled as UTF-8 because of the LPUTF8Str attribute; for example,
                // "é" crosses as two bytes.
                argReturnVal = idrs_string_idrs_Create3(strInput,ref objException);
            }
            if (objException.ErrorCode != 0)
            {
                throw new CIDRSException(objException);
            }

            m_classPointer = argReturnVal;
            m_disposedValue = false;
        }

        /// <summary>
        /// Returns the handle without transferring ownership, and it is only meant to be used until
        /// this wrapper is disposed.
        /// </summary>
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }
        /// <summary>
        /// Gets the native text through idrs_string_c_str and converts it with
        /// GetStringFromUtf8IntPtr. A managed string does not point into native memory, so the
        /// result can outlive the handle.
        /// </summary>
        internal string GetBuffer()
        {
            SetDllImportResolver();

            idrs_exception objException = new idrs_exception();

            IntPtr argReturnVal = idrs_string_c_str(m_classPointer, ref objException);


            if (objException.ErrorCode != 0)
            {
                throw new CIDRSException(objException);
            }


            return GetStringFromUtf8IntPtr(argReturnVal);
        }

        /// <summary>
        /// Marks the new handle as borrowed, so Destroy will not free it.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }

        internal void Destroy()
        {
            // Zero or borrowed handles are skipped.
            if (m_isClassPointerFromCreate && m_classPointer != IntPtr.Zero)
            {
                idrs_exception objException = new idrs_exception();
                idrs_string_Destroy(m_classPointer, ref objException);
                if (objException.ErrorCode != 0)
                {
                    throw new CIDRSException(objException);
                }

                // Zeroed only after a successful native destroy; if that call throws, the handle
                // is kept.
                m_classPointer = IntPtr.Zero;
            }
        }

        public virtual void Dispose()
        {
            // If Destroy throws, m_disposedValue stays false, so a later Dispose or the finalizer
            // calls Destroy again.
            if (!m_disposedValue)
            {
                    Destroy();                

                m_disposedValue = true;
            }

            // Runs even when the wrapper is already disposed, so every Dispose call suppresses the
            // finalizer.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Handles wrappers that were never disposed by freeing an owned native string when the
        /// collector finalizes them; WGIDRSSetup.Unload forces such finalizers to run.
        /// </summary>
        ~WGidrs_string()
        {
            if (!m_disposedValue)
            {
                Destroy();
                m_disposedValue = true;
            }
        }

    }
}
