/*
 * Wraps a native signature-content object through P/Invoke: each method passes the stored native
 * pointer with an idrs_exception struct and throws CIDRSException when ErrorCode comes back
 * nonzero. Create, or the constructor with isFromCreate true, marks the pointer as owned, and only
 * an owned pointer is freed by Destroy or Dispose. GetZones caches its array wrapper and reuses it
 * while the native call keeps returning the same array pointer. Destroy disposes that cached
 * wrapper before it frees the native object.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGSignatureContent : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Cached result of GetZones, replaced only when the native array pointer changes and
        /// disposed by Destroy.
        /// </summary>
        internal CIDRSObjArray<CPageZone> m_objarrGetZones;
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CSignatureContent_Create(ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CSignatureContent_Destroy(IntPtr argCSignatureContent, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CSignatureContent_SetSignatureArea(IntPtr argCSignatureContent, ref IDRS_RECT rcSignatureArea, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IDRS_RECT CSignatureContent_GetSignatureArea(IntPtr argCSignatureContent, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern IntPtr CSignatureContent_GetZones(IntPtr argCSignatureContent, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention=CallingConvention.Cdecl)]
        private static extern void CSignatureContent_SetZones(IntPtr argCSignatureContent, IntPtr xZones, ref idrs_exception pargException);
        /// <summary>
        /// Wraps a pointer obtained elsewhere; Destroy frees it only when isFromCreate is true.
        /// </summary>
        internal WGSignatureContent(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create()
            {
            idrs_exception argException = new idrs_exception();
            // Ownership is cleared before the native call, so if creation fails and throws,
            // Destroy will not try to free the returned pointer.
            m_isClassPointerFromCreate = false;
            m_classPointer = CSignatureContent_Create(ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        internal void SetSignatureArea(CIDRSRect rcSignatureArea)
        {
            idrs_exception argException = new idrs_exception();
            // The managed rectangle is copied into a native struct that is passed by reference.
            IDRS_RECT rcSignatureAreaWG = new IDRS_RECT(rcSignatureArea);
            CSignatureContent_SetSignatureArea(m_classPointer, ref rcSignatureAreaWG, ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            // Copies the struct back into the caller's rectangle, so the caller sees any values
            // the native call wrote into it.
            rcSignatureArea.Update(rcSignatureAreaWG);
        }

        internal CIDRSRect GetSignatureArea()
        {
            idrs_exception argException = new idrs_exception();
            IDRS_RECT returnValueWG = CSignatureContent_GetSignatureArea(m_classPointer, ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            return new CIDRSRect(returnValueWG);
        }

        internal CIDRSObjArray<CPageZone> GetZones()
        {
            idrs_exception argException = new idrs_exception();
            IntPtr returnValueWG = CSignatureContent_GetZones(m_classPointer, ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            // On the first call the returned pointer is wrapped and cached.
            if (m_objarrGetZones == null)
            {
                m_objarrGetZones = new CIDRSObjArray<CPageZone>(returnValueWG, true);
            }
            else if (m_objarrGetZones.IsArrayPtrDifferent(returnValueWG))
            {
                var newObjArray = new CIDRSObjArray<CPageZone>(returnValueWG, true);
                m_objarrGetZones = newObjArray;
            }
            else
            {
                // The pointer matches the cached wrapper, so the duplicate array interface from
                // this call is destroyed and the cached wrapper is returned. Two calls with
                // unchanged zones therefore give back the same object.
                ArrayInterface_Destroy(returnValueWG, ref argException);
                if (argException.ErrorCode != 0)
                {
                    throw new CIDRSException(argException);
                }
            }
            return m_objarrGetZones;
        }

        internal void SetZones(CIDRSObjArray<CPageZone> xZones)
        {
            idrs_exception argException = new idrs_exception();
            // xZones must not be null, because GetPointer is called on it without a check.
            CSignatureContent_SetZones(m_classPointer, xZones.GetPointer(), ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
        }
        /// <summary>
        /// Sets no pointer, so Create or SetPointer must supply one before any native method is
        /// used.
        /// </summary>
        internal WGSignatureContent()
        {
            SetDllImportResolver();
        }
        internal void Destroy()
        {
            // Borrowed pointers and pointers already destroyed return early, which makes repeated
            // calls do nothing.
            if (m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
            {
                return;
            }
            // The cached zones array is released while the owning native object still exists.
            if(m_objarrGetZones != null)
            {
                m_objarrGetZones.Dispose();
            }
            idrs_exception argException = new idrs_exception();
            CSignatureContent_Destroy(m_classPointer, ref argException);
            if (argException.ErrorCode != 0)
            {
                throw new CIDRSException(argException);
            }
            // The pointer is zeroed only after a successful destroy, so after a failure the next
            // Destroy calls the native destroy again.
            m_classPointer = IntPtr.Zero;
        }
        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }
        /// <summary>
        /// Adopts the pointer as borrowed, so Destroy will never free it.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
} // namespace IDRSNET
