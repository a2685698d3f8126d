/*
 * Wraps one native OCR context object held as a raw pointer, and passes each getter and setter to
 * a matching "idrs" export. Every call follows the same pattern: a fresh idrs_exception is passed
 * by reference, and a nonzero ErrorCode afterwards becomes a CIDRSException. The instance keeps
 * the pointer plus a flag that says whether it owns that pointer. A Create overload, or the
 * constructor with isFromCreate true, sets ownership. Destroy or Dispose then releases the native
 * object together with any cached language array, while pointers taken in through SetPointer or
 * the default constructor argument are never released here.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    internal class WGOcrContext : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Cached wrapper for the language array that GetLanguages hands out; repeated calls return
        /// this same instance while the native side keeps returning the same array pointer, and
        /// Destroy disposes it.
        /// </summary>
        internal CIDRSObjArray<Language> m_objarrGetLanguages;

        /// <summary>
        /// GetLanguages uses this to release an array handle it has just received when the cache
        /// already wraps that same pointer.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr COcrContext_Create(Language lLanguage,
                                                    ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr COcrContext_Create2(IntPtr xlLanguages,
                                                    ref idrs_exception pargException);

        /// <summary>
        /// The managed array is marshalled as a block of 4-byte integers, and the native side reads
        /// its length from the second argument, uiLanguagesCount.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr COcrContext_Create3([MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I4, SizeParamIndex = 1)] Language[] xlLanguages,
                                                            UInt32 uiLanguagesCount,
                                                            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void COcrContext_Destroy(IntPtr argCOcrContext,
                                                ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr COcrContext_GetLanguages(IntPtr argCOcrContext,
                                                        ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void COcrContext_SetLanguages(IntPtr argCOcrContext,
                                                        IntPtr argLanguages,
                                                        ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void COcrContext_SetTextDetectionSensivity(IntPtr argCOcrContext,
                                                                    TextDetectionSensivity evTextDetectionSensivity,
                                                                    ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern TextDetectionSensivity COcrContext_GetTextDetectionSensivity(IntPtr argCOcrContext,
                                                                                    ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void COcrContext_SetFontInfoComputation(IntPtr argCOcrContext,
                                                        FontInfoComputation evFontInfoComputation,
                                                        ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern FontInfoComputation COcrContext_GetFontInfoComputation(IntPtr argCOcrContext,
                                                                            ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void COcrContext_SetCharacterSet(IntPtr argCOcrContext,
                                                        IntPtr strCharacterSet,
                                                        ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr COcrContext_GetCharacterSet(IntPtr argCOcrContext,
                                                        ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern void COcrContext_SetTextType(IntPtr argCOcrContext,
                                                        TextType evTextType,
                                                        ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern TextType COcrContext_GetTextType(IntPtr argCOcrContext,
                                                        ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        static extern int COcrContext_IsEqual(IntPtr argCOcrContext,
                                                IntPtr argOcrContext,
                                                ref idrs_exception pargException);

        /// <summary>
        /// Wraps an existing native pointer; with the default isFromCreate of false the pointer is
        /// treated as borrowed, and Destroy leaves it alone.
        /// </summary>
        internal WGOcrContext(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        internal IntPtr Create(Language lLanguage)
        {
            idrs_exception oException = new idrs_exception();
            // The flag is cleared before the native call so that, if creation fails and the
            // exception below is thrown, a later Destroy returns early instead of releasing
            // whatever pointer came back.
            m_isClassPointerFromCreate = false;
            m_classPointer = COcrContext_Create(lLanguage,
                                        ref oException);
            // On failure the returned pointer is still stored in m_classPointer, but ownership
            // stays cleared and the method throws instead of returning it.
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            // Ownership is claimed only after the native call has reported success.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /// <summary>
        /// xlLanguages must not be null: GetPointer is called on it without a check, so a null
        /// argument throws NullReferenceException before any native call, after ownership has
        /// already been cleared.
        /// </summary>
        internal IntPtr Create(CIDRSObjArray<Language> xlLanguages)
        {
            idrs_exception oException = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = COcrContext_Create2(xlLanguages.GetPointer(),
                                        ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /// <summary>
        /// The array length is sent as the count, so a two-language array sends a count of 2 and an
        /// empty array sends 0; a null array throws NullReferenceException on Length before the
        /// native call.
        /// </summary>
        internal IntPtr Create(Language[] xlLanguages)
        {
            idrs_exception oException = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = COcrContext_Create3(xlLanguages,
                                                        (UInt32)xlLanguages.Length,
                                                        ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /// <summary>
        /// Returns a cached wrapper when it can. The first call wraps the returned native array,
        /// and later calls compare the new pointer with the cached one through IsArrayPtrDifferent.
        /// </summary>
        internal CIDRSObjArray<Language> GetLanguages()
        {
            idrs_exception oException = new idrs_exception();
            IntPtr ptrGetLanguages = COcrContext_GetLanguages(m_classPointer,
                                                            ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            if (m_objarrGetLanguages == null)
            {
                m_objarrGetLanguages = new CIDRSObjArray<Language>(ptrGetLanguages, true);
            }
            else
            {
                // When the pointers differ, a new wrapper around the returned array becomes the
                // cache and is what callers receive from then on.
                if (m_objarrGetLanguages.IsArrayPtrDifferent(ptrGetLanguages))
                {
                    CIDRSObjArray<Language> objarrGetLanguages = new CIDRSObjArray<Language>(ptrGetLanguages, true);
                    m_objarrGetLanguages = objarrGetLanguages;
                }
                else
                {
                    // When the pointer matches the cache, the handle just returned goes to
                    // ArrayInterface_Destroy and the existing wrapper is returned, so callers keep
                    // getting one wrapper instance per native array.
                    ArrayInterface_Destroy(ptrGetLanguages, ref oException);
                    if(oException.ErrorCode != 0)
                    {
                        throw new CIDRSException(oException);
                    }
                }
            }
            return m_objarrGetLanguages;
        }

        /// <summary>
        /// argLanguages must not be null, because its pointer is read with no null check and passed
        /// straight through.
        /// </summary>
        internal void SetLanguages(CIDRSObjArray<Language> argLanguages)
        {
            idrs_exception oException = new idrs_exception();
            COcrContext_SetLanguages(m_classPointer,
                                        argLanguages.GetPointer(),
                                        ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
        }

        internal void SetTextDetectionSensivity(TextDetectionSensivity evTextDetectionSensivity)
        {
            idrs_exception oException = new idrs_exception();
            COcrContext_SetTextDetectionSensivity(m_classPointer,
                                                    evTextDetectionSensivity,
                                                    ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
        }

        internal TextDetectionSensivity GetTextDetectionSensivity()
        {
            idrs_exception oException = new idrs_exception();
            // The enum value is returned exactly as the native side produced it; when an error is
            // reported, it is discarded and the exception is thrown instead.
            TextDetectionSensivity evGetTextDetectionSensivity = COcrContext_GetTextDetectionSensivity(m_classPointer,
                                                                                                        ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            return evGetTextDetectionSensivity;
        }

        internal void SetFontInfoComputation(FontInfoComputation evFontInfoComputation)
        {
            idrs_exception oException = new idrs_exception();
            COcrContext_SetFontInfoComputation(m_classPointer,
                                                evFontInfoComputation,
                                                ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
        }

        internal FontInfoComputation GetFontInfoComputation()
        {
            idrs_exception oException = new idrs_exception();
            FontInfoComputation evGetFontInfoComputation = COcrContext_GetFontInfoComputation(m_classPointer,
                                                                                            ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            return evGetFontInfoComputation;
        }

        internal void SetCharacterSet(string strCharacterSet)
        {
            idrs_exception oException = new idrs_exception();
            // The native string wrapper lives only for this call: the using block disposes it on
            // exit, whether the call succeeded or the CIDRSException below was thrown.
            using(WGidrs_string wgidrs_strCharacterSet = new WGidrs_string(strCharacterSet))
            {
                COcrContext_SetCharacterSet(m_classPointer,
                                            wgidrs_strCharacterSet.GetPointer(),
                                            ref oException);
                if(oException.ErrorCode != 0)
                {
                    throw new CIDRSException(oException);
                }
            }
        }

        internal string GetCharacterSet()
        {
            idrs_exception oException = new idrs_exception();
            IntPtr ptrGetCharacterSet = COcrContext_GetCharacterSet(m_classPointer,
                                                                    ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            // The returned pointer is wrapped with true, and GetBuffer reads it into a managed
            // string before the using block disposes the wrapper, so the caller ends up holding
            // only the managed string.
            using(WGidrs_string wggetstrCharacterSet = new WGidrs_string(ptrGetCharacterSet, true))
            {
                return wggetstrCharacterSet.GetBuffer();
            }
        }

        internal void SetTextType(TextType evTextType)
        {
            idrs_exception oException = new idrs_exception();
            COcrContext_SetTextType(m_classPointer,
                                        evTextType,
                                        ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
        }

        internal TextType GetTextType()
        {
            idrs_exception oException = new idrs_exception();
            TextType evGetTextType = COcrContext_GetTextType(m_classPointer,
                                                            ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            return evGetTextType;
        }

        internal bool IsEqual(COcrContext argOcrContext)
        {
            idrs_exception oException = new idrs_exception();
            // A null context is sent as IntPtr.Zero rather than throwing. The native int result
            // maps to true for any nonzero value, so 0 gives false and 1 or -1 give true.
            int bRet = COcrContext_IsEqual(m_classPointer,
                                        argOcrContext != null ? argOcrContext.GetPointer() : IntPtr.Zero,
                                        ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            return (bRet != 0);
        }

        /// <summary>
        /// Sets only the import resolver; a native pointer arrives later through Create or
        /// SetPointer.
        /// </summary>
        internal WGOcrContext()
        {         
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            // Borrowed pointers and already released ones are skipped, which makes a second
            // Destroy after a successful one do nothing.
            if(!m_isClassPointerFromCreate || m_classPointer == IntPtr.Zero)
            {
                return;
            }
            // The cached language array is disposed before the context it came from is destroyed.
            if (m_objarrGetLanguages != null)
            {
                m_objarrGetLanguages.Dispose();
            }
            idrs_exception oException = new idrs_exception();
            COcrContext_Destroy(m_classPointer, 
                                ref oException);
            if(oException.ErrorCode != 0)
            {
                throw new CIDRSException(oException);
            }
            // The pointer is zeroed only after the native destroy succeeded; if that call reports
            // an error, the exception leaves the pointer set and still owned.
            m_classPointer = IntPtr.Zero;
        }

        /// <summary>
        /// If Destroy throws, GC.SuppressFinalize is not reached.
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
        /// Rebinds the wrapper to another native object and marks it as borrowed, so Destroy will
        /// not release this pointer; the new modifier hides the base SetPointer, so this version
        /// runs only through a WGOcrContext-typed reference.
        /// </summary>
        internal new void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    };
}
