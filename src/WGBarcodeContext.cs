/*
 * Wraps a native barcode context from the idrs library. The context holds the barcode types to
 * search for, pixel height and symbol length bounds, detected encodings and a stop-on-first-result
 * switch. Scalar settings pass straight through to matching native getters and setters, and each
 * of them checks a fresh idrs_exception and throws CIDRSException on a non-zero ErrorCode. Array
 * getters cache the CIDRSObjArray they return: they build a new wrapper only when the native side
 * hands back a different array, and otherwise they release the duplicate native array. Destroy
 * disposes the two per-instance caches and then the owned native context; the static
 * recommended-types cache is shared by every caller.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    // 
    //  WGBarcodeContext interface Create/Destroy/Member methods
    // 

    /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/WGBarcodeContext/*'/>
    internal class WGBarcodeContext : WrapperGlue, IDisposable
    {
		// 
        //  The IBarcodeContext::GetBarcodeTypes Method Return type object 
		//  Keep a reference/class pointer in this class to the object allocated in the native DLL. 
		//  This keeps the returned Type Object memory allocation alive until the C# code has stopped using it and calls the auto generated Destroy()
		//  Hide the freeing of native memory allocation in the object from the user of the objects.
		// 
		internal CIDRSObjArray < BarcodeType > m_objarrGetBarcodeTypes = null ;

		/// <summary>
		/// Cache for GetDetectedEncodings, filled and replaced by the same three-way rule as
		/// m_objarrGetBarcodeTypes and disposed by Destroy.
		/// </summary>
		internal CIDRSObjArray < BarcodeEncoding > m_objarrGetDetectedEncodings = null ;

		/// <summary>
		/// Static cache filled only by the static GetRecommendedBarcodeTypes. One field is shared
		/// by every caller, and Destroy does not dispose it.
		/// </summary>
		internal static CIDRSObjArray < BarcodeType > m_objarrGetRecommendedBarcodeTypes = null ;


        // 
        //  Import DLL methods
        // 

        [DllImport("idrs",
            EntryPoint = "ArrayInterface_Destroy",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcodeContext_Create",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            nint CBarcodeContext_Create(ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcodeContext_Create2",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            nint CBarcodeContext_Create2(BarcodeType evBarcodeType, ref idrs_exception pargException);

        /// <summary>
        /// Creates a context from the native pointer of a CIDRSObjArray of barcode types.
        /// </summary>
        [DllImport("idrs",
            EntryPoint = "CBarcodeContext_Create3",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            nint CBarcodeContext_Create3(IntPtr xBarcodeTypes, ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcodeContext_Destroy",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            void CBarcodeContext_Destroy(IntPtr argCBarcodeContext, ref idrs_exception pargException);


        [DllImport("idrs",
            EntryPoint = "IsNullObject",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs",
            EntryPoint = "CBarcodeContext_SetBarcodeTypes",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            void CBarcodeContext_SetBarcodeTypes(IntPtr argCBarcodeContext, IntPtr xBarcodeTypes, ref idrs_exception pargException);

        /// <summary>
        /// Returns a native array pointer that GetBarcodeTypes either wraps into the cache or
        /// releases with ArrayInterface_Destroy.
        /// </summary>
        [DllImport("idrs", 
            EntryPoint = "CBarcodeContext_GetBarcodeTypes", 
            CallingConvention = CallingConvention.Cdecl )]
        static extern
            IntPtr CBarcodeContext_GetBarcodeTypes ( IntPtr argCBarcodeContext, ref idrs_exception pargException ) ;

        [DllImport("idrs",
            EntryPoint = "CBarcodeContext_GetMinimumPixelsHeight",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            uint CBarcodeContext_GetMinimumPixelsHeight(IntPtr argCBarcodeContext, ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcodeContext_SetMinimumPixelsHeight",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            void CBarcodeContext_SetMinimumPixelsHeight(IntPtr argCBarcodeContext, uint uiMinimumPixelsHeight, ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcodeContext_GetMaximumPixelsHeight",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            uint CBarcodeContext_GetMaximumPixelsHeight(IntPtr argCBarcodeContext, ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcodeContext_SetMaximumPixelsHeight",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            void CBarcodeContext_SetMaximumPixelsHeight(IntPtr argCBarcodeContext, uint uiMaximumPixelsHeight, ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcodeContext_GetMinimumSymbolsLength",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            uint CBarcodeContext_GetMinimumSymbolsLength(IntPtr argCBarcodeContext, ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcodeContext_SetMinimumSymbolsLength",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            void CBarcodeContext_SetMinimumSymbolsLength(IntPtr argCBarcodeContext, uint uiMinimumSymbolsLength, ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcodeContext_GetMaximumSymbolsLength",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            uint CBarcodeContext_GetMaximumSymbolsLength(IntPtr argCBarcodeContext, ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcodeContext_SetMaximumSymbolsLength",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            void CBarcodeContext_SetMaximumSymbolsLength(IntPtr argCBarcodeContext, uint uiMaximumSymbolsLength, ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcodeContext_GetDetectedEncodings",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            IntPtr CBarcodeContext_GetDetectedEncodings(IntPtr argCBarcodeContext, ref idrs_exception pargException);

        /// <summary>
        /// Takes the native pointer of a CIDRSObjArray of encodings.
        /// </summary>
        [DllImport("idrs",
            EntryPoint = "CBarcodeContext_SetDetectedEncodings",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            void CBarcodeContext_SetDetectedEncodings(IntPtr argCBarcodeContext, IntPtr argBarcodeEncodingArray, ref idrs_exception pargException);

        /// <summary>
        /// The flag crosses the boundary as an int; GetStopOnFirstResult maps any non-zero value to
        /// true.
        /// </summary>
        [DllImport("idrs",
            EntryPoint = "CBarcodeContext_GetStopOnFirstResult", 
            CallingConvention = CallingConvention.Cdecl )]
        static extern
            int CBarcodeContext_GetStopOnFirstResult ( IntPtr argCBarcodeContext, ref idrs_exception pargException ) ;

        [DllImport("idrs",
            EntryPoint = "CBarcodeContext_SetStopOnFirstResult",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            void CBarcodeContext_SetStopOnFirstResult(IntPtr argCBarcodeContext, int bStopOnFirstResult, ref idrs_exception pargException);

		/// <summary>
		/// Takes no context pointer, so it can be called from the static GetRecommendedBarcodeTypes
		/// without an instance.
		/// </summary>
		[DllImport("idrs",
			EntryPoint = "CBarcodeContext_GetRecommendedBarcodeTypes", 
			CallingConvention = CallingConvention.Cdecl )]
		static extern
			IntPtr CBarcodeContext_GetRecommendedBarcodeTypes ( ref idrs_exception pargException ) ;
		

        // 
        //  WGBarcodeContext Wrapper methods
        // 

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/ctor/*'/>
        internal WGBarcodeContext(IntPtr ptr, bool isFromCreate = false)
        {
            // Wraps an existing native context; unless isFromCreate is true it is borrowed, and
            // Destroy neither releases it nor disposes the cached arrays.
            SetDllImportResolver ( ) ;
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/Create/*'/>
        internal nint Create()
        {
            idrs_exception exceptionId = new idrs_exception();
            // Cleared before the native call so that a failed create, which throws, leaves nothing
            // owned for Destroy to release.
            m_isClassPointerFromCreate = false;
            m_classPointer = CBarcodeContext_Create(ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);

            // Reached only after a successful create; from here Destroy will release the context
            // and its cached arrays.
            m_isClassPointerFromCreate = true;
			return m_classPointer;
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/Create2/*'/>
        internal nint Create(BarcodeType evBarcodeType)
        {
            idrs_exception exceptionId = new idrs_exception();
            m_isClassPointerFromCreate = false;
            // Same ownership steps as the parameterless Create, starting the context from a single
            // barcode type.
            m_classPointer = CBarcodeContext_Create2(evBarcodeType, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);

            m_isClassPointerFromCreate = true;
			return m_classPointer;
        }


        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/Create3/*'/>
        internal nint Create(CIDRSObjArray <BarcodeType> xBarcodeTypes)
        {
            idrs_exception exceptionId = new idrs_exception();
            m_isClassPointerFromCreate = false;
            // GetPointer is called on xBarcodeTypes before the native call, so a null array throws
            // NullReferenceException and the ownership flag stays false.
            m_classPointer = CBarcodeContext_Create3(xBarcodeTypes.GetPointer(), ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);

            m_isClassPointerFromCreate = true;
			return m_classPointer;
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/SetBarcodeTypes/*'/>
        internal void SetBarcodeTypes(CIDRSObjArray <BarcodeType> xBarcodeTypes)
        {
            idrs_exception exceptionId = new idrs_exception();
            // As in Create, a null xBarcodeTypes throws NullReferenceException before the native
            // side is reached.
            CBarcodeContext_SetBarcodeTypes(m_classPointer, xBarcodeTypes.GetPointer(), ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/GetBarcodeTypes/*'/>
		internal CIDRSObjArray <BarcodeType> GetBarcodeTypes ( )
		{
			idrs_exception exceptionId 	= new idrs_exception() ;
			// Every arrayPtr obtained here ends in one of the three branches below, either kept
			// inside a cached wrapper or released.
			IntPtr arrayPtr 			= CBarcodeContext_GetBarcodeTypes ( m_classPointer, ref exceptionId ) ;
			if ( exceptionId.ErrorCode != 0 )
				throw new CIDRSException ( exceptionId ) ;
			// First call: the pointer is wrapped, with true as the second argument, and kept as
			// the cache.
			if ( m_objarrGetBarcodeTypes == null )
				m_objarrGetBarcodeTypes = new CIDRSObjArray<BarcodeType> ( arrayPtr, true ) ;
			else if ( m_objarrGetBarcodeTypes.IsArrayPtrDifferent ( arrayPtr ) )
			{
				// The native side returned a different array, so a new wrapper over it becomes the
				// cache and is returned.
				CIDRSObjArray<BarcodeType> temp = new CIDRSObjArray<BarcodeType> ( arrayPtr, true ) ;
				m_objarrGetBarcodeTypes = temp ;
			}
			else
			{
				// IsArrayPtrDifferent reported no difference, so the extra pointer from this call
				// is released and the existing wrapper is returned. For example, two calls with no
				// change in between return the same CIDRSObjArray instance, and the second call's
				// pointer is destroyed here.
				ArrayInterface_Destroy ( arrayPtr, ref exceptionId ) ;
				if ( exceptionId.ErrorCode != 0 )
					throw new CIDRSException ( exceptionId ) ;
			}
			// Callers share this object with the context; an owned context's Destroy disposes it.
			return m_objarrGetBarcodeTypes ;
		}

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/GetMinimumPixelsHeight/*'/>
        internal uint GetMinimumPixelsHeight()
        {
            uint returnValue;
            idrs_exception exceptionId = new idrs_exception();
            // The getters below return the native value unchanged once ErrorCode is confirmed
            // zero.
            returnValue = CBarcodeContext_GetMinimumPixelsHeight(m_classPointer, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);
            return returnValue;
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/SetMinimumPixelsHeight/*'/>
        internal void SetMinimumPixelsHeight(uint uiMinimumPixelsHeight)
        {
            idrs_exception exceptionId = new idrs_exception();
            // The value goes to the native side as given; no check against the maximum height is
            // made here.
            CBarcodeContext_SetMinimumPixelsHeight(m_classPointer, uiMinimumPixelsHeight, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/GetMaximumPixelsHeight/*'/>
        internal uint GetMaximumPixelsHeight()
        {
            uint returnValue;
            idrs_exception exceptionId = new idrs_exception();
            returnValue = CBarcodeContext_GetMaximumPixelsHeight(m_classPointer, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);
            return returnValue;
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/SetMaximumPixelsHeight/*'/>
        internal void SetMaximumPixelsHeight(uint uiMaximumPixelsHeight)
        {
            idrs_exception exceptionId = new idrs_exception();
            // Likewise, there is no check against the minimum height; any ordering rule between
            // the two is left to the native side.
            CBarcodeContext_SetMaximumPixelsHeight(m_classPointer, uiMaximumPixelsHeight, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/GetMinimumSymbolsLength/*'/>
        internal uint GetMinimumSymbolsLength()
        {
            uint returnValue;
            idrs_exception exceptionId = new idrs_exception();
            returnValue = CBarcodeContext_GetMinimumSymbolsLength(m_classPointer, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);
            return returnValue;
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/SetMinimumSymbolsLength/*'/>
        internal void SetMinimumSymbolsLength(uint uiMinimumSymbolsLength)
        {
            idrs_exception exceptionId = new idrs_exception();
            // The minimum symbols length is forwarded unchanged, with no comparison to the
            // maximum.
            CBarcodeContext_SetMinimumSymbolsLength(m_classPointer, uiMinimumSymbolsLength, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/GetMaximumSymbolsLength/*'/>
        internal uint GetMaximumSymbolsLength()
        {
            uint returnValue;
            idrs_exception exceptionId = new idrs_exception();
            returnValue = CBarcodeContext_GetMaximumSymbolsLength(m_classPointer, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);
            return returnValue;
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/SetMaximumSymbolsLength/*'/>
        internal void SetMaximumSymbolsLength(uint uiMaximumSymbolsLength)
        {
            idrs_exception exceptionId = new idrs_exception();
            // The maximum symbols length is forwarded unchanged, with no comparison to the
            // minimum.
            CBarcodeContext_SetMaximumSymbolsLength(m_classPointer, uiMaximumSymbolsLength, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/GetDetectedEncodings/*'/>
		internal CIDRSObjArray <BarcodeEncoding> GetDetectedEncodings ( )
		{
			idrs_exception exceptionId 	= new idrs_exception() ;
			// Same caching scheme as GetBarcodeTypes, applied to m_objarrGetDetectedEncodings.
			IntPtr arrayPtr 			= CBarcodeContext_GetDetectedEncodings ( m_classPointer, ref exceptionId ) ;
			if ( exceptionId.ErrorCode != 0 )
				throw new CIDRSException ( exceptionId ) ;
			// First call: the returned pointer is wrapped and cached.
			if ( m_objarrGetDetectedEncodings == null )
				m_objarrGetDetectedEncodings = new CIDRSObjArray<BarcodeEncoding> ( arrayPtr, true ) ;
			else if ( m_objarrGetDetectedEncodings.IsArrayPtrDifferent ( arrayPtr ) )
			{
				// A different native array replaces the cached wrapper.
				CIDRSObjArray<BarcodeEncoding> temp = new CIDRSObjArray<BarcodeEncoding> ( arrayPtr, true ) ;
				m_objarrGetDetectedEncodings = temp ;
			}
			else
			{
				// No difference reported: the duplicate pointer is released and the existing
				// wrapper returned.
				ArrayInterface_Destroy ( arrayPtr, ref exceptionId ) ;
				if ( exceptionId.ErrorCode != 0 )
					throw new CIDRSException ( exceptionId ) ;
			}
			return m_objarrGetDetectedEncodings ;
		}

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/SetDetectedEncodings/*'/>
        internal void SetDetectedEncodings(CIDRSObjArray <BarcodeEncoding> argBarcodeEncodingArray)
        {
            idrs_exception exceptionId = new idrs_exception();
            // A null argBarcodeEncodingArray throws NullReferenceException at GetPointer, before
            // the native call.
            CBarcodeContext_SetDetectedEncodings(m_classPointer, argBarcodeEncodingArray.GetPointer(), ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);
		}

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/GetStopOnFirstResult/*'/>
        internal bool GetStopOnFirstResult()
        {
            idrs_exception exceptionId = new idrs_exception();
            int returnValue = CBarcodeContext_GetStopOnFirstResult(m_classPointer, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);
            // Converts the native int to bool: 0 gives false, and 1 or any other non-zero value
            // gives true.
            return returnValue != 0 ;
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/SetStopOnFirstResult/*'/>
        internal void SetStopOnFirstResult(bool bStopOnFirstResult)
        {
            idrs_exception exceptionId = new idrs_exception();
            // true is sent as 1 and false as 0.
            CBarcodeContext_SetStopOnFirstResult(m_classPointer, bStopOnFirstResult ? 1 : 0, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);
        }

		/// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/GetRecommendedBarcodeTypes/*'/>
		static internal CIDRSObjArray <BarcodeType> GetRecommendedBarcodeTypes ( )
		{
            // This static method can run without any instance, so it calls SetDllImportResolver
            // itself, as the constructors do, before reaching the native side.
            SetDllImportResolver ( ) ;

			idrs_exception exceptionId 	= new idrs_exception() ;
			IntPtr arrayPtr 			= CBarcodeContext_GetRecommendedBarcodeTypes ( ref exceptionId ) ;
			if ( exceptionId.ErrorCode != 0 )
				throw new CIDRSException ( exceptionId ) ;
			// Same three-way caching as the instance getters, but on the static field, so every
			// caller shares one wrapper.
			if ( m_objarrGetRecommendedBarcodeTypes == null )
				m_objarrGetRecommendedBarcodeTypes = new CIDRSObjArray<BarcodeType> ( arrayPtr, true ) ;
			else if ( m_objarrGetRecommendedBarcodeTypes.IsArrayPtrDifferent ( arrayPtr ) )
			{
				// A different native array replaces the shared cached wrapper.
				CIDRSObjArray<BarcodeType> temp = new CIDRSObjArray<BarcodeType> ( arrayPtr, true ) ;
				m_objarrGetRecommendedBarcodeTypes = temp ;
			}
			else
			{
				// No difference reported: the duplicate pointer is released and the shared wrapper
				// is returned.
				ArrayInterface_Destroy ( arrayPtr, ref exceptionId ) ;
				if ( exceptionId.ErrorCode != 0 )
					throw new CIDRSException ( exceptionId ) ;
			}
			return m_objarrGetRecommendedBarcodeTypes ;
		}


        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/ctor/*'/>
        internal WGBarcodeContext ()
		{
            // Sets no pointer; a Create overload or SetPointer must supply one before use.
            SetDllImportResolver ( ) ;
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/Destroy/*'/>
        internal void Destroy()
        {
            // Borrowed or already released contexts return here, before the cached arrays are
            // touched, so repeated calls do nothing further.
            if	(m_isClassPointerFromCreate == false ||
                 m_classPointer == IntPtr.Zero)
                return ;


			// The cached arrays are disposed before the native context is released.
			if ( m_objarrGetBarcodeTypes != null ) m_objarrGetBarcodeTypes.Dispose();

			if ( m_objarrGetDetectedEncodings != null ) m_objarrGetDetectedEncodings.Dispose();

            idrs_exception exceptionId = new idrs_exception();

            // Only an owned, non-zero context reaches the native release.
            CBarcodeContext_Destroy(m_classPointer, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);

            // Cleared only after a successful release; a native error throws first and leaves the
            // pointer set.
            m_classPointer = IntPtr.Zero;
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/Dispose/*'/>
        public void Dispose()
        {
            // If Destroy throws, SuppressFinalize is not reached.
            Destroy();
            GC.SuppressFinalize(this);
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/GetPointer/*'/>
        internal IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcodeContext_Class"]/SetPointer/*'/>
        internal void SetPointer(IntPtr ptr)
        {
            // The new pointer is treated as borrowed, so Destroy will neither release it nor
            // dispose the cached arrays.
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
