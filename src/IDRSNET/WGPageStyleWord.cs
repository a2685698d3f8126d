namespace IDRSNET
{
    using System;
    using System.Runtime.InteropServices;

    internal class WGPageStyleWord : WrapperGlue, IDisposable
    {
        internal CIDRSObjArray<CPageStyleTabulation> m_objarrGetPageStyleTabulations;

        // Declaration of Interface Layer APIs Wrapped
        /// 
        /// <summary>
        /// [C]: Decrease the reference count for an Array object and destroy it if the count reaches 0.
        ///  It should only be called for an Array object that was created by the application because of a call to the appropriate xxx_Create() function; 
        ///  otherwise the object will be destroyed when its owner is destroyed (if the array is a class property) or when the method that allocated it returns (if the array was allocated in a method).
        ///  If the xxx_Detach() method was called earlier this method does nothing.
        /// </summary>
        /// <param name="pargArray">
        /// [C]: A pointer to an ArrayInterface object previously allocated by the calling application
        /// </param>
        /// 
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);
        ///
        /// <summary>
        /// [C]: Creates a new instance of CPageStyleWord and returns a pointer to this object
        /// You are responsible for destroying the object when it is no longer needed.
        /// </summary>
        /// <returns>
        /// [C]: Pointer to a new instance of CPageStyleWord or NULL if an error occurred.
        /// </returns>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageStyleWord_Create(ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Destroys the instance of CPageStyleWord, and releases all normal and extended resources allocated for it.
        /// After successful return from this API the provided pointer parameter is no longer valid.
        /// </summary>
        /// <param name="argCPageStyleWord">
        /// [C]: Pointer to an instance of CPageStyleWord
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleWord_Destroy(IntPtr argCPageStyleWord, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// Returns whether the passed ID is a NullObjectID or not.
        /// </summary>
        /// <param name="argCObjPtr">
        /// [C]: The object ID to check
        /// </param>
        /// <returns>
        /// [C]: 1 if the passed in ID is a NullObjectID; 0 otherwise
        /// </returns>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        
        ///
        /// <summary>
        /// [C]: Returns a pointer to the collection of CPageStyleTabulation objects contained in this word
        /// </summary>
        /// <param name="argCPageStyleWord">
        /// [C]: Pointer to an instance of CPageStyleWord
        /// </param>
        /// <returns>
        /// [C]: Collection of CPageStyleTabulation objects
        /// </returns>
        /// <remarks>
        /// The client is responsible for allocating and disposing of this pointer. A pointer is passed as an output parameter from the <see cref="CPageStyleWord.GetPageStyleTabulations"/> method.
        /// </remarks>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageStyleWord_GetPageStyleTabulations(IntPtr argCPageStyleWord, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Sets the collection of CPageStyleTabulation objects associated with this word
        /// </summary>
        /// <param name="argCPageStyleWord">
        /// [C]: Pointer to an instance of CPageStyleWord
        /// </param>
        /// <param name="xPageStyleTabulation">
        /// [C]: Collection of CPageStyleTabulation objects
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleWord_SetPageStyleTabulations(IntPtr argCPageStyleWord, IntPtr xPageStyleTabulation, ref idrs_exception pargException);
        
        // Constructor
        internal WGPageStyleWord(IntPtr ptr, bool isFromCreate = false)
        {
            WrapperGlue.SetDllImportResolver();  // Configures custom DLL import resolver
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        // Create - calls CPageStyleWord_Create
        internal System.IntPtr Create()
        {
            idrs_exception m_ex = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CPageStyleWord_Create(ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        // GetPageStyleTabulations - calls CPageStyleWord_GetPageStyleTabulations
        internal CIDRSObjArray<CPageStyleTabulation> GetPageStyleTabulations()
        {
            idrs_exception m_ex = new idrs_exception();
            IntPtr result = CPageStyleWord_GetPageStyleTabulations(m_classPointer, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            if (m_objarrGetPageStyleTabulations == null)
            {
                CIDRSObjArray<CPageStyleTabulation> objarr = new CIDRSObjArray<CPageStyleTabulation>(result, true);
                m_objarrGetPageStyleTabulations = objarr;
            }
            else if (m_objarrGetPageStyleTabulations.IsArrayPtrDifferent(result))
            {
                CIDRSObjArray<CPageStyleTabulation> objarr = new CIDRSObjArray<CPageStyleTabulation>(result, true);
                m_objarrGetPageStyleTabulations = objarr;
            }
            else
            {
                ArrayInterface_Destroy(result, ref m_ex);
                if (m_ex.ErrorCode != 0)
                {
                    throw new CIDRSException(m_ex);
                }
            }
            return m_objarrGetPageStyleTabulations;
        }
        // SetPageStyleTabulations - calls CPageStyleWord_SetPageStyleTabulations
        internal void SetPageStyleTabulations(CIDRSObjArray<CPageStyleTabulation> xPageStyleTabulation)
        {
            idrs_exception m_ex = new idrs_exception();
            CPageStyleWord_SetPageStyleTabulations(m_classPointer, xPageStyleTabulation.GetPointer(), ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
        }

        // WGPageStyleWord - default constructor, no native object is created
        internal WGPageStyleWord()
        {
            WrapperGlue.SetDllImportResolver();  // Configures custom DLL import resolver
        }
        // Destroy - calls CPageStyleWord_Destroy if the class pointer was created by this wrapper.
        internal void Destroy()
        {
            if (!m_isClassPointerFromCreate || m_classPointer == System.IntPtr.Zero)
            {
                return;
            }
            if (m_objarrGetPageStyleTabulations != null)
            {
                m_objarrGetPageStyleTabulations.Dispose();
            }
            idrs_exception m_ex = new idrs_exception();
            CPageStyleWord_Destroy(m_classPointer, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            m_classPointer = System.IntPtr.Zero;
        }

        // Dispose - calls Destroy
        public void Dispose()
        {
            Destroy();
            System.GC.SuppressFinalize(this);
        }

        // GetPointer
        internal System.IntPtr GetPointer()
        {
            return m_classPointer;
        }
        // SetPointer
        internal void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
