/*
 * Wraps a native PDF text-zone object held as a raw pointer. The pointer comes from the
 * constructor, from one of the Create overloads or from SetPointer. The ownership flag then
 * decides whether Destroy releases it. Every native call reports failure through an idrs_exception
 * that is checked and rethrown as CIDRSException. GetParagraphsGroups keeps its result in a cached
 * array wrapper, which Destroy disposes before freeing the native zone.
 */
using System;
using System.Runtime.InteropServices; // DllImport

#pragma warning disable CS8632 // nullable warning
#pragma warning disable CS1591 // no comments warning

namespace IDRSNET
{
    /// <summary>
    ///   <para>Defines a PDF text zone that contains characters and lines.</para>
    /// </summary>
    /// <include file='Pdfenh_CPageZoneText.xml' path='Class[@name="CPageZoneText"]/TypeTags/*' />
    internal class WGPageZoneText : WrapperGlue, IDisposable
    {
        //GetObject Declarations
        internal CIDRSObjArray<CPageParagraphsGroup> m_objarrGetParagraphsGroups;

        /// <summary>
        /// Called only from GetParagraphsGroups, to release an array handle when the cached wrapper
        /// already refers to that same array.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(nint pargArray, ref idrs_exception pargException);

        //Class Import Create Declaration
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern nint CPageZoneText_Create(ref idrs_exception pargException);
        //Overloads
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern nint CPageZoneText_Create2(nint argPageZone, ref idrs_exception pargException);

        //Class Import Destroy Declaration
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageZoneText_Destroy(nint argCPageZoneText, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(nint argCObjPtr);

        //Set/Get Method Declarations

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern nint CPageZoneText_GetParagraphsGroups(nint argCPageZoneText, ref idrs_exception pargException);

        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageZoneText_SetParagraphsGroups(nint argCPageZoneText, nint argParagraphsGroups, ref idrs_exception pargException);

        //CLASS CONSTRUCTOR
        internal WGPageZoneText(nint ptr, bool isFromCreate = false)
        {
            // Wraps an existing native pointer. Because isFromCreate defaults to false, Destroy
            // will not free such a pointer unless the caller passes true.
            SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        
        //Create Class
        internal nint Create()
        {
            idrs_exception exception = new idrs_exception();
            // The flag is cleared before the native call and set only after the error check
            // passes, so a failed create leaves a wrapper that Destroy will not try to free.
            m_isClassPointerFromCreate = false;
            m_classPointer = CPageZoneText_Create(ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        //Overloads
        internal nint Create(CPageZone argPageZone)
        {
            idrs_exception exception = new idrs_exception();
            m_isClassPointerFromCreate = false;
            // A null page zone is passed as a zero pointer instead of throwing on the managed
            // side.
            m_classPointer = CPageZoneText_Create2((argPageZone == null) ? IntPtr.Zero : argPageZone.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }


        //Getting class properties

        /// <summary>
        ///   <para>Returns paragraph groups data (counted in m_iGroupsCount field), or null if no groups are available on the zone.</para>
        /// </summary>
        /// <include file='Pdfenh_CPageZoneText.xml' path='Class[@name="CPageZoneText"]/GetParagraphsGroups/TypeTags/*' />
        internal CIDRSObjArray<CPageParagraphsGroup> GetParagraphsGroups()
        {
            idrs_exception exception = new idrs_exception();
            nint returnValue = CPageZoneText_GetParagraphsGroups(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
            // On the first call, a new array wrapper is built around the returned pointer with the
            // second argument set to true, and it is cached.
            if (m_objarrGetParagraphsGroups == null)
            {
                m_objarrGetParagraphsGroups = new CIDRSObjArray<CPageParagraphsGroup>(returnValue, true);
            }
            else
            {
                // If the native side returned a different array pointer than the cached wrapper
                // holds, a fresh wrapper replaces the cached one.
                if (m_objarrGetParagraphsGroups.IsArrayPtrDifferent(returnValue))
                {
                    CIDRSObjArray<CPageParagraphsGroup> tempObjArr = new CIDRSObjArray<CPageParagraphsGroup>(returnValue, true);
                    m_objarrGetParagraphsGroups = tempObjArr;
                }
                else
                {
                    // The same array came back, so the duplicate handle is released and the
                    // existing cached wrapper is kept. Repeated calls therefore return the same
                    // managed object.
                    ArrayInterface_Destroy(returnValue, ref exception);
                    if (exception.ErrorCode != 0)
                    {
                        throw new CIDRSException(exception);
                    }
                }
            }
            // The returned object is the shared cache that Destroy later disposes, so callers
            // receive a reference rather than their own copy.
            return m_objarrGetParagraphsGroups;
        }
        
        /// <summary>
        ///   <para>Specifies paragraph groups data (counted in m_iGroupsCount field), or null to specify that no groups are available on the zone. If groups are specified, then all four coordinates of m_oWritingArea field are made read-only, and the outer writing area is re-calculated after SetParagraphsGroups call.</para>
        /// </summary>
        /// <include file='Pdfenh_CPageZoneText.xml' path='Class[@name="CPageZoneText"]/SetParagraphsGroups/TypeTags/*' />
        internal void SetParagraphsGroups(CIDRSObjArray<CPageParagraphsGroup> argParagraphsGroups)
        {
            idrs_exception exception = new idrs_exception();
            // Passing null sends a zero pointer, which is the form the native call receives for
            // "no groups".
            CPageZoneText_SetParagraphsGroups(m_classPointer, (argParagraphsGroups == null) ? IntPtr.Zero : argParagraphsGroups.GetPointer(), ref exception);
            if (exception.ErrorCode != 0)
            {
                throw new CIDRSException(exception);
            }
        }
        
        

        /// <summary>
        /// Leaves the pointer and the ownership flag at their defaults, so Destroy does nothing
        /// until Create or SetPointer supplies a pointer.
        /// </summary>
        internal WGPageZoneText()
        {
            SetDllImportResolver();
        }

        internal void Destroy()
        {
            // Only owned, non-zero pointers are freed. The pointer is zeroed afterwards, so a
            // second Destroy or Dispose call does nothing; if the native destroy fails, the
            // pointer stays set.
            if (m_isClassPointerFromCreate && m_classPointer != IntPtr.Zero)
            {
                if (m_objarrGetParagraphsGroups != null)
                {
                    // The cached paragraph-group array is disposed first, while the zone it came
                    // from still exists.
                    m_objarrGetParagraphsGroups.Dispose();
                }
                idrs_exception exception = new idrs_exception();
                CPageZoneText_Destroy(m_classPointer, ref exception);
                if (exception.ErrorCode != 0)
                {
                    throw new CIDRSException(exception);
                }
                m_classPointer = IntPtr.Zero;
            }
        }

        public void Dispose()
        {
            Destroy();
            // Destroy has already released the native resources, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        internal nint GetPointer()
        {
            return m_classPointer;
        }

        internal void SetPointer(nint ptr)
        {
            m_classPointer = ptr;
            // Any pointer set this way is treated as not owned, so Destroy will leave it alone.
            m_isClassPointerFromCreate = false;
        }
    }
}
