/*
 * Wraps a native barcode object from the idrs library, holding a value, type, confidence,
 * orientation, bounding box and engine identifier. Each accessor passes m_classPointer and a fresh
 * idrs_exception to the matching native entry point, then throws CIDRSException when ErrorCode
 * comes back non-zero. Strings travel through WGidrs_string. Rectangles travel through an
 * IDRS_RECT copy of a CIDRSRect that is written back after the call. The pointer counts as owned
 * only after a Create overload succeeds or when the constructor is told so, and Destroy or Dispose
 * releases only owned pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    // 
    //  WGBarcode interface Create/Destroy/Member methods
    // 


    /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/WGBarcode/*'/>
    internal class WGBarcode : WrapperGlue, IDisposable
    {
        // 
        //  Import DLL methods
        // 

        [DllImport("idrs",
            EntryPoint = "CBarcode_Create",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            nint CBarcode_Create(ref idrs_exception pargException);

        /// <summary>
        /// Builds a barcode with all its fields in one call; the rectangle goes by reference so the
        /// native side can change it.
        /// </summary>
        [DllImport("idrs",
            EntryPoint = "CBarcode_Create2",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            nint CBarcode_Create2(IntPtr strValue, uint uiConfidence, BarcodeType evBarcodeType, uint uiOrientation, ref IDRS_RECT rcBoundingBox, BarcodeEngineIdentifier evEngineIdentifier, ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcode_Destroy",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            void CBarcode_Destroy(IntPtr argCBarcode, ref idrs_exception pargException);


        [DllImport("idrs",
            EntryPoint = "IsNullObject",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            int IsNullObject(IntPtr argCObjPtr);

        [DllImport("idrs",
            EntryPoint = "CBarcode_GetBarcodeType",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            BarcodeType CBarcode_GetBarcodeType(IntPtr argCBarcode, ref idrs_exception pargException);

        /// <summary>
        /// Returns a pointer to native string data, which GetValue wraps to produce a .NET string.
        /// </summary>
        [DllImport("idrs",
            EntryPoint = "CBarcode_GetValue",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            IntPtr CBarcode_GetValue(IntPtr argCBarcode, ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcode_GetOrientation",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            uint CBarcode_GetOrientation(IntPtr argCBarcode, ref idrs_exception pargException);

        /// <summary>
        /// Returns the rectangle by value as an IDRS_RECT struct rather than through an out
        /// parameter.
        /// </summary>
        [DllImport("idrs",
            EntryPoint = "CBarcode_GetBoundingBox",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            IDRS_RECT CBarcode_GetBoundingBox(IntPtr argCBarcode, ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcode_GetConfidence",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            uint CBarcode_GetConfidence(IntPtr argCBarcode, ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcode_GetEngineIdentifier",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            BarcodeEngineIdentifier CBarcode_GetEngineIdentifier(IntPtr argCBarcode, ref idrs_exception pargException);

        /// <summary>
        /// Unlike the other setters, the barcode type goes by reference, so the native side can
        /// write to the caller's variable.
        /// </summary>
        [DllImport("idrs", 
            EntryPoint = "CBarcode_SetBarcodeType", 
            CallingConvention = CallingConvention.Cdecl )]
        static extern
            void CBarcode_SetBarcodeType ( IntPtr argCBarcode, ref BarcodeType evBarcodeType, ref idrs_exception pargException );

        [DllImport("idrs",
            EntryPoint = "CBarcode_SetValue",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            void CBarcode_SetValue(IntPtr argCBarcode, IntPtr strValue, ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcode_SetOrientation", 
            CallingConvention = CallingConvention.Cdecl )]
        static extern
            void CBarcode_SetOrientation ( IntPtr argCBarcode, uint uiOrientation, ref idrs_exception pargException );

        [DllImport("idrs",
            EntryPoint = "CBarcode_SetBoundingBox",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            void CBarcode_SetBoundingBox(IntPtr argCBarcode, ref IDRS_RECT rcBoundingBox, ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcode_SetConfidence",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            void CBarcode_SetConfidence(IntPtr argCBarcode, uint uiConfidence, ref idrs_exception pargException);

        [DllImport("idrs",
            EntryPoint = "CBarcode_SetEngineIdentifier",
            CallingConvention = CallingConvention.Cdecl)]
        static extern
            void CBarcode_SetEngineIdentifier(IntPtr argCBarcode, BarcodeEngineIdentifier evEngineIdentifier, ref idrs_exception pargException);


        // 
        //  WGBarcode Wrapper methods
        // 

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/ctor/*'/>
        internal WGBarcode(IntPtr ptr, bool isFromCreate = false)
        {
            // Wraps an existing native barcode; unless isFromCreate is true the pointer is treated
            // as borrowed and Destroy leaves it alone.
            SetDllImportResolver ( ) ;
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

		/// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/Create/*'/>
		internal nint Create ( )
		{
			// A fresh idrs_exception per call keeps an error code from an earlier call from being
			// read as a failure of this one.
			idrs_exception exceptionId 			= new idrs_exception() ;
			// Ownership is cleared before the native call so that a failed create, which throws
			// below, leaves nothing for Destroy to release.
			m_isClassPointerFromCreate 	= false ;
			m_classPointer 				= CBarcode_Create(ref exceptionId) ;
			if ( exceptionId.ErrorCode != 0 )
				throw new CIDRSException (exceptionId) ; 

			// Only a successful create reaches here and marks the pointer as owned.
			m_isClassPointerFromCreate = true ;
			return m_classPointer ;
		}

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/Create2/*'/>
		internal nint Create ( string strValue, uint uiConfidence, BarcodeType evBarcodeType, uint uiOrientation, CIDRSRect rcBoundingBox, BarcodeEngineIdentifier evEngineIdentifier )
		{
			idrs_exception exceptionId 			= new idrs_exception() ;
			m_isClassPointerFromCreate	= false ;
			// The native copy of strValue exists only for this block and is released whether the
			// call succeeds or throws.
			using (WGidrs_string ARG_strValue = new WGidrs_string ( strValue ) )
			{
				// The CIDRSRect is copied into an IDRS_RECT that the native call receives by
				// reference.
				IDRS_RECT OWNED_rcBoundingBox = new IDRS_RECT ( rcBoundingBox ) ;
				m_classPointer = CBarcode_Create2(ARG_strValue.GetPointer(), uiConfidence, evBarcodeType, uiOrientation, ref OWNED_rcBoundingBox, evEngineIdentifier, ref exceptionId);
				if ( exceptionId.ErrorCode != 0 )
					throw new CIDRSException (exceptionId) ; 

				m_isClassPointerFromCreate = true ;
				// Copies the rectangle, possibly changed by the native side, back into the
				// caller's CIDRSRect. When the call throws, this step is skipped and the caller's
				// rectangle keeps its old values.
				rcBoundingBox.Update ( OWNED_rcBoundingBox ) ;		
				return m_classPointer ;
			}
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/GetBarcodeType/*'/>
        internal BarcodeType GetBarcodeType()
        {
            BarcodeType returnValue;
            idrs_exception exceptionId = new idrs_exception();

            // Getters read through m_classPointer as it stands, so the wrapper must hold a pointer
            // from Create, the constructor or SetPointer first.
            returnValue = CBarcode_GetBarcodeType(m_classPointer, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);

			return returnValue;
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/GetValue/*'/>
        internal string GetValue()
        {
            IntPtr				returnValue   = IntPtr.Zero;
			idrs_exception		exceptionId   = new idrs_exception() ;
          
            returnValue = CBarcode_GetValue(m_classPointer, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);

            // The returned pointer is wrapped with true as the second constructor argument, and
            // GetBuffer obtains the .NET string before the using block disposes the wrapper.
            using (WGidrs_string strValue = new WGidrs_string(returnValue, true))
                return strValue.GetBuffer();
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/GetOrientation/*'/>
        internal uint GetOrientation()
        {
            uint returnValue;
            idrs_exception exceptionId = new idrs_exception();

            // The orientation comes back as the raw uint the native side reports; no conversion is
            // applied here.
            returnValue = CBarcode_GetOrientation(m_classPointer, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);

			return returnValue;
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/GetBoundingBox/*'/>
        internal CIDRSRect GetBoundingBox()
        {
            idrs_exception exceptionId = new idrs_exception();

            // The struct returned by value is turned into a new CIDRSRect, so each call yields a
            // separate object.
            IDRS_RECT returnValue = CBarcode_GetBoundingBox(m_classPointer, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);

            return new CIDRSRect ( returnValue ) ;
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/GetConfidence/*'/>
        internal uint GetConfidence()
        {
            uint returnValue;
            idrs_exception exceptionId = new idrs_exception();

            returnValue = CBarcode_GetConfidence(m_classPointer, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);

			return returnValue;
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/GetEngineIdentifier/*'/>
        internal BarcodeEngineIdentifier GetEngineIdentifier()
        {
            BarcodeEngineIdentifier returnValue;
            idrs_exception exceptionId = new idrs_exception();

            // Same pattern as the other getters: the native value is returned only when ErrorCode
            // stays zero.
            returnValue = CBarcode_GetEngineIdentifier(m_classPointer, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);

			return returnValue;
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/SetBarcodeType/*'/>
        internal void SetBarcodeType ( ref BarcodeType evBarcodeType )
        {
            idrs_exception exceptionId = new idrs_exception();
            // evBarcodeType is passed through by reference, so after the call the caller's
            // variable holds whatever the native side left in it.
            CBarcode_SetBarcodeType ( m_classPointer, ref evBarcodeType, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
				throw new CIDRSException (exceptionId);
		}

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/SetValue/*'/>
        internal void SetValue(string strValue)
        {
            idrs_exception exceptionId = new idrs_exception();

            // The native string lives only inside the using block; the error check sits inside it,
            // yet the string is released whether or not the call throws.
            using (WGidrs_string OWNED_strValue = new WGidrs_string(strValue))
            {
                 CBarcode_SetValue(m_classPointer, OWNED_strValue.GetPointer(), ref exceptionId);
                if (exceptionId.ErrorCode != 0)
                    throw new CIDRSException(exceptionId);
            }
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/SetOrientation/*'/>
        internal void SetOrientation(uint uiOrientation)
        {
            idrs_exception exceptionId = new idrs_exception();

            CBarcode_SetOrientation(m_classPointer, uiOrientation, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/SetBoundingBox/*'/>
        internal void SetBoundingBox(CIDRSRect rcBoundingBox)
        {
            idrs_exception exceptionId = new idrs_exception();
            // Same round trip as in Create: copy in, pass by reference, then write back into
            // rcBoundingBox.
            IDRS_RECT OWNED_rcBoundingBox = new IDRS_RECT ( rcBoundingBox ) ;
            CBarcode_SetBoundingBox(m_classPointer, ref OWNED_rcBoundingBox, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);
            // Runs only when the native call succeeded, so a failed set leaves the caller's
            // CIDRSRect unchanged.
            rcBoundingBox.Update ( OWNED_rcBoundingBox ) ;
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/SetConfidence/*'/>
        internal void SetConfidence(uint uiConfidence)
        {
            idrs_exception exceptionId = new idrs_exception();

            // The uint confidence goes to the native side unchanged; no range check is made here.
            CBarcode_SetConfidence(m_classPointer, uiConfidence, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/SetEngineIdentifier/*'/>
        internal void SetEngineIdentifier(BarcodeEngineIdentifier evEngineIdentifier)
        {
            idrs_exception exceptionId = new idrs_exception();

            CBarcode_SetEngineIdentifier(m_classPointer, evEngineIdentifier, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/ctor/*'/>
        internal WGBarcode ()
		{
            // Sets no pointer; Create or SetPointer must supply one before any accessor is used.
            SetDllImportResolver ( ) ;
		}

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/Destroy/*'/>
        internal void Destroy()
        {
            // Borrowed or already released pointers return here, so repeated Destroy or Dispose
            // calls do nothing further.
            if (m_isClassPointerFromCreate == false ||
                  m_classPointer == IntPtr.Zero)
                return;


            idrs_exception exceptionId = new idrs_exception();

            CBarcode_Destroy(m_classPointer, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);

            // Cleared only after a successful release; a native error throws first and leaves the
            // pointer in place.
            m_classPointer = IntPtr.Zero;

        }

		/// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/Dispose/*'/>
		public void Dispose ()
		{
			// If Destroy throws, SuppressFinalize is not reached.
			Destroy() ;
			GC.SuppressFinalize(this);
		}

		/// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/GetPointer/*'/>
		internal IntPtr GetPointer ()
		{
			return m_classPointer ;
		}

		/// <include file='IDRSNetWR.xml' path='docs/members[@name="WGBarcode_Class"]/SetPointer/*'/>
        internal void SetPointer ( IntPtr ptr )
		{
			// The new pointer is treated as borrowed and will not be released by Destroy.
			m_classPointer = ptr ;
			m_isClassPointerFromCreate = false ;
        }
    }
}
