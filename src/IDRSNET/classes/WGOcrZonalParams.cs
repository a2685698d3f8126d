/*
 * Wraps a native zonal-parameters object whose only exposed setting is an array of zonal settings,
 * read and written through "idrs" exports that report errors in an idrs_exception, which is turned
 * into a CIDRSException. GetZonalSettings caches the wrapper around the returned array and hands
 * back the same instance while the native side keeps returning the same array pointer. Create
 * claims ownership only after success. Destroy disposes the cached array before releasing the
 * native object, and SetPointer marks a pointer as borrowed so it is never released here.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGOcrZonalParams : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Cache filled by GetZonalSettings; Destroy disposes it before the native object it came
        /// from.
        /// </summary>
        internal CIDRSObjArray<COcrZonalSettings> m_objarrGetZonalSettings;

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr COcrZonalParams_Create(ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void COcrZonalParams_Destroy(IntPtr argCOcrZonalParams,
                                                    ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr COcrZonalParams_GetZonalSettings(IntPtr argCOcrZonalParams,
                                                                ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void COcrZonalParams_SetZonalSettings(IntPtr argCOcrZonalParams,
                                                                IntPtr argZonalSettings,
                                                                ref idrs_exception pargException);

        /// <summary>
        /// Wraps an existing pointer, owned only when isFromCreate is true.
        /// </summary>
        internal WGOcrZonalParams(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create()
        {
            idrs_exception oException = new idrs_exception();
            // Cleared before the native call so that a failed creation, which throws below, is
            // never released by Destroy.
            m_isClassPointerFromCreate = false;
            m_classPointer = COcrZonalParams_Create(ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        internal CIDRSObjArray<COcrZonalSettings> GetZonalSettings()
        {
            idrs_exception oException = new idrs_exception();
            IntPtr ptrGetZonalSettings = COcrZonalParams_GetZonalSettings(m_classPointer,
                                                                ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            // First call: the returned array is wrapped. Later calls: IsArrayPtrDifferent decides
            // between two outcomes. Either the cache is replaced by a wrapper around the new
            // pointer, or the returned handle goes to ArrayInterface_Destroy and the cached
            // wrapper is returned.
            if (m_objarrGetZonalSettings == null)
            {
                m_objarrGetZonalSettings = new CIDRSObjArray<COcrZonalSettings>(ptrGetZonalSettings, true);
            }
            else
            {
                if (m_objarrGetZonalSettings.IsArrayPtrDifferent(ptrGetZonalSettings))
                {
                    CIDRSObjArray<COcrZonalSettings> objarrGetZonalSettings = new CIDRSObjArray<COcrZonalSettings>(ptrGetZonalSettings, true);
                    m_objarrGetZonalSettings = objarrGetZonalSettings;
                }
                else
                {
                    ArrayInterface_Destroy(ptrGetZonalSettings, ref oException);
                    if(oException.ErrorCode != 0)
                    {
                        throw new CIDRSException(oException);
                    }
                }
            }
            return m_objarrGetZonalSettings;
        }

        internal void SetZonalSettings(CIDRSObjArray<COcrZonalSettings> argZonalSettings)
        {
            idrs_exception oException = new idrs_exception();
            // argZonalSettings must not be null, because GetPointer is called on it without a
            // check.
            COcrZonalParams_SetZonalSettings(m_classPointer,
                                                argZonalSettings.GetPointer(),
                                                ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
        }

        internal WGOcrZonalParams()
        {         
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            // Borrowed or already released pointers are skipped, so a second Destroy does nothing.
            if(!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            {
                return;
            }
            if (m_objarrGetZonalSettings != null)
            {
                m_objarrGetZonalSettings.Dispose();
            }
            idrs_exception oException = new idrs_exception();
            COcrZonalParams_Destroy(m_classPointer, 
                                    ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            // Zeroed only after a successful native destroy; on an error the pointer stays set and
            // still owned.
            m_classPointer = IntPtr.Zero;
        }

        /// <summary>
        /// GC.SuppressFinalize is skipped if Destroy throws.
        /// </summary>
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
        /// Rebinds the wrapper as borrowed, so Destroy leaves this pointer alone; the new modifier
        /// hides the base SetPointer.
        /// </summary>
        internal new void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    };
}
