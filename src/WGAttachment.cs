/*
 * Wraps a native attachment object from the idrs library, built either from a file path or from a
 * .NET Stream, and tracks whether this wrapper owns the native pointer. Both Create overloads
 * marshal strings through WGidrs_string and read native errors from an idrs_exception filled by
 * reference. They mark the pointer as owned only after the native call succeeds. The stream
 * overload keeps a WGByteStreamHelper in a field and hands its pointer to the native side.
 * Destroy, reached directly or through Dispose, releases the helper and then releases the native
 * object only when it is owned and non-zero.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    // 
    // WGAttachment interface Create/Destroy/Member methods
    // 

    /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGAttachment_Class"]/WGAttachment/*'/>
    internal class WGAttachment : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Stream adapter whose pointer is passed to CAttachment_Create3. It is held in a field
        /// rather than a local so it stays reachable after Create returns; each stream Create
        /// replaces it and Destroy disposes it.
        /// </summary>
        private WGByteStreamHelper m_objStreamHelper;

		// 
		// Import DLL methods
		// 

		[DllImport ( "idrs", 
			EntryPoint = "CAttachment_Create", 
			CallingConvention = CallingConvention.Cdecl )]
		private static extern 
			nint CAttachment_Create (IntPtr strAttachFileName, AttachmentType evAttachmentType, IntPtr strFilePath, int bCopyContent, ref idrs_exception pargException); 

		/// <summary>
		/// Stream variant of creation: takes the pointer of a WGByteStreamHelper where
		/// CAttachment_Create takes a file path string.
		/// </summary>
		[DllImport ( "idrs", 
			EntryPoint = "CAttachment_Create3", 
			CallingConvention = CallingConvention.Cdecl )]
		private static extern 
			nint CAttachment_Create3 (IntPtr strAttachFileName, AttachmentType evAttachmentType, IntPtr argStream, int bCopyContent, ref idrs_exception pargException); 

		[DllImport ( "idrs", 
			EntryPoint = "CAttachment_Destroy", 
			CallingConvention = CallingConvention.Cdecl )]
		private static extern 
			void CAttachment_Destroy (IntPtr argCAttachment, ref idrs_exception pargException); 


		[ DllImport ( "idrs", 
			EntryPoint = "IsNullObject", 
			CallingConvention = CallingConvention.Cdecl ) ]
		static extern 
			int IsNullObject ( IntPtr argCObjPtr ) ;



		// 
		// WGAttachment Wrapper methods
		// 

		/// <include file='IDRSNetWR.xml' path='docs/members[@name="WGAttachment_Class"]/ctor/*'/>
		internal WGAttachment ( IntPtr ptr, bool isFromCreate = false )
		{
            // Wraps an existing native pointer. Ownership is taken only when isFromCreate is true,
            // so by default Destroy never releases this object.
            SetDllImportResolver ( ) ;
			m_classPointer          = ptr ;
			m_isClassPointerFromCreate        = isFromCreate ;
		}

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGAttachment_Class"]/Create/*'/>
        internal 
        IntPtr Create ( string strAttachFileName, AttachmentType evAttachmentType, string strFilePath, bool bCopyContent ) 
		{
			idrs_exception  exceptionId   = new idrs_exception ( ) ;

			// Cleared before the native call so that, if the call reports an error and throws,
			// Destroy will not try to release whatever pointer came back.
			m_isClassPointerFromCreate	  = false ;
			// Both native strings exist only inside these using blocks and are released once
			// Create returns or throws.
			using (WGidrs_string ARG_strAttachFileName = new WGidrs_string ( strAttachFileName ) )
			using (WGidrs_string ARG_strFilePath = new WGidrs_string ( strFilePath ) )
			{                
				// bCopyContent is passed as an int, 1 for true and 0 for false; a non-zero
				// ErrorCode afterwards means the native side failed.
				m_classPointer		  = CAttachment_Create (  ARG_strAttachFileName.GetPointer() , evAttachmentType, ARG_strFilePath.GetPointer() , bCopyContent ? 1 : 0, ref exceptionId ) ;
				if ( exceptionId.ErrorCode != 0 )
					throw new CIDRSException ( exceptionId ) ; 

				m_isClassPointerFromCreate = true ;
				return m_classPointer	 ;
			}
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGAttachment_Class"]/Create3/*'/>
        internal 
        IntPtr Create ( string strAttachFileName, AttachmentType evAttachmentType, Stream argStream, bool bCopyContent )
		{
			// A helper from an earlier stream Create is destroyed before the new one is built, so
			// at most one helper is held at a time.
			if ( m_objStreamHelper != null )
			{
				m_objStreamHelper.Destroy();
				m_objStreamHelper = null ;
			}

            m_objStreamHelper = new WGByteStreamHelper (argStream);

			idrs_exception  exceptionId   = new idrs_exception ( ) ;

			m_isClassPointerFromCreate	  = false ;
			using (WGidrs_string ARG_strAttachFileName = new WGidrs_string ( strAttachFileName ) )
			{
				m_classPointer		  = CAttachment_Create3 (  ARG_strAttachFileName.GetPointer() , evAttachmentType, m_objStreamHelper.GetPointer(), bCopyContent ? 1 : 0, ref exceptionId ) ;
				if ( exceptionId.ErrorCode != 0 )
					throw new CIDRSException ( exceptionId ) ; 

				m_isClassPointerFromCreate = true ;
				return m_classPointer	 ;
			}
        }

        /// <include file='IDRSNetWR.xml' path='docs/members[@name="WGAttachment_Class"]/ctor/*'/>
        internal WGAttachment ()
		{
            SetDllImportResolver ( ) ;
		}

		/// <include file='IDRSNetWR.xml' path='docs/members[@name="WGAttachment_Class"]/Destroy/*'/>
		internal void Destroy ( )
		{
			// The helper is released before the ownership check, so it is freed even when the
			// native pointer is borrowed or already zero.
			if( m_objStreamHelper != null )
			{
				m_objStreamHelper.Dispose();
				m_objStreamHelper = null;
			}

            // Borrowed pointers (constructor without isFromCreate, or SetPointer) and already
            // released ones return here, which makes a second Destroy or Dispose a no-op.
            if	(m_isClassPointerFromCreate == false ||
                 m_classPointer == IntPtr.Zero)
                return ;

            
			idrs_exception exceptionId = new idrs_exception();

            CAttachment_Destroy (m_classPointer, ref exceptionId);
            if (exceptionId.ErrorCode != 0)
                throw new CIDRSException(exceptionId);

            // Zeroing happens only after a successful release; if the native call reports an
            // error, the exception leaves the pointer set.
            m_classPointer = IntPtr.Zero;
		}

		/// <include file='IDRSNetWR.xml' path='docs/members[@name="WGAttachment_Class"]/Dispose/*'/>
		public void Dispose ()
		{
			Destroy();
			GC.SuppressFinalize(this);
		}

		/// <include file='IDRSNetWR.xml' path='docs/members[@name="WGAttachment_Class"]/GetPointer/*'/>
		internal IntPtr GetPointer ()
		{
			return m_classPointer ;
		}

		/// <include file='IDRSNetWR.xml' path='docs/members[@name="WGAttachment_Class"]/SetPointer/*'/>
        internal void SetPointer ( IntPtr ptr )
		{
			// The new pointer is treated as borrowed, so Destroy will not release it; call Destroy
			// first if a previously owned object is to be released.
			m_classPointer = ptr ;
            m_isClassPointerFromCreate = false ;
        }
    }
}
