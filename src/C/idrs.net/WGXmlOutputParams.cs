/*
 * Wraps a native XML output parameters object behind a pointer held in m_classPointer. Create
 * builds the native object from a schema and marks the wrapper as its owner, GetXmlSchema reads
 * the schema back, and Destroy or Dispose free the object only when this wrapper owns it. Each
 * native call passes an idrs_exception by reference, and any error code other than IDRS_OK is
 * thrown as a CIDRSException. Both constructors register the import resolver before any native
 * call can run.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace IDRSNET
{
    internal class WGXmlOutputParams : WrapperGlue, IDisposable
    {
        #region Constructor
        /// <exclude />
        /// <hide />
        internal WGXmlOutputParams(IntPtr ptr, bool isFromCreate = false)
        {
            SetDllImportResolver();
            m_classPointer = ptr;
            // A pointer passed in is not owned unless isFromCreate is true, so by default Destroy
            // leaves it alone.
            m_isClassPointerFromCreate = isFromCreate;
        }

        #endregion

        #region Dll Entry Point
        /// <exclude />
        /// <hide />
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CXmlOutputParams_Create")]
        private static extern IntPtr CXmlOutputParams_Create(XmlSchema evXmlSchema, ref idrs_exception pargException);

        /// <exclude />
        /// <hide />
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CXmlOutputParams_Destroy")]
        private static extern void CXmlOutputParams_Destroy(IntPtr argCXmlOutputParams, ref idrs_exception pargException);

        /// <exclude />
        /// <hide />
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);

        /// <exclude />
        /// <hide />
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CXmlOutputParams_GetXmlSchema")]
        private static extern XmlSchema CXmlOutputParams_GetXmlSchema(IntPtr argCXmlOutputParams, ref idrs_exception pargException);

        #endregion

        #region Public Member Functions

        /// <summary>
        /// Constructor: <see cref="IDRSNET.CXmlOutputParams.CXmlOutputParams(XmlSchema)"/>
        /// </summary>
        internal IntPtr Create(XmlSchema evXmlSchema)
        {
            idrs_exception m_Exception = new idrs_exception();
            // The flag is cleared first, so if native creation fails and throws, the wrapper does
            // not claim ownership of whatever pointer came back.
            m_isClassPointerFromCreate = false;
            m_classPointer = CXmlOutputParams_Create(evXmlSchema, ref m_Exception);
            if (m_Exception.ErrorCode != (uint)IDRS_ERROR.IDRS_OK)
            {
                throw new CIDRSException(m_Exception);
            }
            // The wrapper takes ownership only after a successful create, and Destroy checks this
            // flag.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /// <summary>
        /// GetXmlSchema <see cref="IDRSNET.CXmlOutputParams.GetXmlSchema()"/>
        /// </summary>
        internal XmlSchema GetXmlSchema()
        {
            idrs_exception m_Exception = new idrs_exception();
            // Uses whatever pointer was set by a constructor, Create or SetPointer.
            XmlSchema retval = CXmlOutputParams_GetXmlSchema(m_classPointer, ref m_Exception);
            if (m_Exception.ErrorCode != (uint)IDRS_ERROR.IDRS_OK)
            {
                throw new CIDRSException(m_Exception);
            }
            return retval;
        }
        #endregion

        #region Destructor
        /// <exclude />
        /// <hide />
        internal WGXmlOutputParams()
        {
            SetDllImportResolver();
        }

        /// <exclude />
        /// <hide />
        internal void Destroy()
        {
            // Borrowed, released or never-set pointers are skipped, so a second call to Destroy or
            // Dispose does not free the object again.
            if (m_isClassPointerFromCreate == false || m_classPointer == IntPtr.Zero)
            {
                return;
            }
            idrs_exception Exception = new idrs_exception();
            CXmlOutputParams_Destroy(m_classPointer, ref Exception);
            if (Exception.ErrorCode != (uint)IDRS_ERROR.IDRS_OK)
            {
                throw new CIDRSException(Exception);
            }
            // The pointer is zeroed only after a successful native destroy; if the native call
            // reports an error, the exception leaves the pointer in place.
            m_classPointer = IntPtr.Zero;
        }

        /// <exclude />
        /// <hide />
        public void Dispose()
        {
            Destroy();
            // Native cleanup is already done, so the GC is told that finalization is not needed
            // for this object.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Relevant for Gluing
        /// <exclude />
        /// <hide />
        internal new IntPtr GetPointer()
        {
            return m_classPointer;
        }

        /// <exclude />
        /// <hide />
        internal new void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            // Adopting a pointer from elsewhere drops ownership, so Destroy will not free it.
            m_isClassPointerFromCreate = false;
        }
        #endregion
    }
}
