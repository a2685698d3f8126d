using System;
using System.Runtime.InteropServices;
namespace IDRSNET
{
    /// <summary>
    /// Wraps a native CPolygon under the same ownership rule: Destroy frees only pointers from
    /// Create, or pointers adopted with isFromCreate true. The class also caches the point array
    /// returned by GetPoints.
    /// </summary>
    internal class WGPolygon : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Cached wrapper shared by every GetPoints caller. Destroy disposes it together with an
        /// owned polygon.
        /// </summary>
        internal CIDRSObjArray<CIDRSPoint> m_objarrGetPoints;
        /// <summary>
        /// Destroys a Array object 
        /// </summary>
        /// <param name="pargArray">The Array object</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ArrayInterface_Destroy(IntPtr pargArray, ref idrs_exception pargException);
        /// <summary>
        /// Creates a new CPolygon based on the minimum area rectangle which contains the given points
        /// </summary>
        /// <param name="stBoundingRect">An axis aligned bounding rectangle</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        /// <returns>A pointer to a new CPolygon, NULL on failure.</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPolygon_Create(ref IDRS_RECT stBoundingRect, ref idrs_exception pargException);
        /// <summary>
        /// Creates a new CPolygon from point objects
        /// </summary>
        /// <param name="xPoints">Array Of Point Structures</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        /// <returns>A pointer to a new CPolygon, NULL on failure.</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPolygon_Create2(IntPtr xPoints, ref idrs_exception pargException);
        /// <summary>
        /// this function destroys and frees a CPolygon.
        /// </summary>
        /// <param name="argCPolygon">An object whose type is derived from CPolygon.</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPolygon_Destroy(IntPtr argCPolygon, ref idrs_exception pargException);
        /// <summary>
        /// Returns true(=1), if the passed pointer is a null pointer
        /// </summary>
        /// <param name="argCObjPtr">A c object pointer</param>
        /// <returns>returns '1', if the passed pointer is a null pointer, otherwise '0'.</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int IsNullObject(IntPtr argCObjPtr);
        /// <summary>
        /// Gets the bounding rectangle of a polygon
        /// </summary>
        /// <param name="argCPolygon">An object whose type is derived from CPolygon.</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        /// <returns>The polygon bounding rectangle</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_RECT CPolygon_GetBoundingBox(IntPtr argCPolygon, ref idrs_exception pargException);
        /// <summary>
        /// Gets the points of a polygon
        /// </summary>
        /// <param name="argCPolygon">An object whose type is derived from CPolygon.</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        /// <returns>Pointer to a array of point structure</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPolygon_GetPoints(IntPtr argCPolygon, ref idrs_exception pargException);
        /// <summary>
        /// Sets the points of a polygon
        /// </summary>
        /// <param name="argCPolygon">An object whose type is derived from CPolygon.</param>
        /// <param name="xPoints">Array Of Point Structures</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPolygon_SetPoints(IntPtr argCPolygon, IntPtr xPoints, ref idrs_exception pargException);
        internal WGPolygon(IntPtr ptr, bool isFromCreate=false)
        {
            WrapperGlue.SetDllImportResolver();
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;

        }

        internal IntPtr Create(CIDRSRect stBoundingRect)
        {
            idrs_exception objException=new idrs_exception();
            m_isClassPointerFromCreate = false;
            IDRS_RECT nativeArg = new IDRS_RECT(stBoundingRect);
            m_classPointer = CPolygon_Create(ref nativeArg, ref objException );
            if( objException.ErrorCode!=(int)idrs_errorCodes.IDRS_SUCCESS)
            {
                  throw new CIDRSException(objException);
            }
            m_isClassPointerFromCreate = true;
            stBoundingRect.Update(nativeArg);
            return m_classPointer;
        }
        
        internal IntPtr Create(CIDRSObjArray<CIDRSPoint> xPoints)
        {
            idrs_exception objException=new idrs_exception();
            m_isClassPointerFromCreate = false;
            // xPoints is not null-checked, so a null array throws NullReferenceException before
            // any native call. SetPoints behaves the same way.
            m_classPointer = CPolygon_Create2(xPoints.GetPointer(), ref objException );
            if( objException.ErrorCode!=(int)idrs_errorCodes.IDRS_SUCCESS)
            {
                  throw new CIDRSException(objException);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        
        internal CIDRSRect GetBoundingBox(  )
        {
            idrs_exception objException = new idrs_exception();
            IDRS_RECT retval;
            retval = CPolygon_GetBoundingBox( m_classPointer, ref objException );
            if ( objException.ErrorCode != (int) idrs_errorCodes.IDRS_SUCCESS ) {
                throw new CIDRSException( objException );
            }
            return new CIDRSRect( retval );

        }
        
        internal CIDRSObjArray<CIDRSPoint> GetPoints(  )
        {
            idrs_exception objException = new idrs_exception();
            IntPtr retval;
            retval = CPolygon_GetPoints( m_classPointer, ref objException );
            if ( objException.ErrorCode != (int) idrs_errorCodes.IDRS_SUCCESS ) {
                throw new CIDRSException( objException );
            }
            // The first call wraps the returned native array with the ownership flag set, so the
            // cached wrapper becomes responsible for it.
            if(m_objarrGetPoints==null)
            {
               m_objarrGetPoints=new CIDRSObjArray<CIDRSPoint>(retval, true);
            }
            else if(m_objarrGetPoints.IsArrayPtrDifferent(retval))
            {
                // When IsArrayPtrDifferent reports a different pointer, the cache is replaced by a
                // wrapper around the new array.
                CIDRSObjArray<CIDRSPoint> arDStorage = new CIDRSObjArray<CIDRSPoint>(retval, true);
                m_objarrGetPoints=arDStorage;
            }
            else {
                // Otherwise the array just returned is destroyed and the existing cached wrapper
                // is handed back. Repeated calls therefore return the same object.
                ArrayInterface_Destroy( retval, ref objException );
                if ( objException.ErrorCode != (int) idrs_errorCodes.IDRS_SUCCESS )	{
                    throw new CIDRSException( objException );
                } }
            // Callers get the shared cached instance, not a fresh copy.
            return m_objarrGetPoints;

        }
        
        internal void SetPoints( CIDRSObjArray<CIDRSPoint> xPoints )
        {
            idrs_exception objException = new idrs_exception();
            CPolygon_SetPoints( m_classPointer, xPoints.GetPointer(), ref objException );
            if ( objException.ErrorCode != (int) idrs_errorCodes.IDRS_SUCCESS ) {
                throw new CIDRSException( objException );
            }
        }
        internal WGPolygon(): base() { WrapperGlue.SetDllImportResolver();}
        internal void Destroy()
        {
             if(  m_isClassPointerFromCreate==false ||  m_classPointer==IntPtr.Zero )
                    return;
            // Because of the early return above, the cached points are disposed only for an owned
            // polygon. They are disposed before the polygon itself is destroyed.
            if (m_objarrGetPoints != null)
            {
                m_objarrGetPoints.Dispose();
            }
            idrs_exception objException=new idrs_exception();
            CPolygon_Destroy(m_classPointer, ref objException );
            if( objException.ErrorCode!=(int)idrs_errorCodes.IDRS_SUCCESS)
               {
                    throw new CIDRSException(objException);
                }
            // Zeroed only after a successful destroy, which makes a later Destroy a no-op.
            m_classPointer=IntPtr.Zero;
        
            }
              //// IDisposable

        /// <summary>
        /// Implements the IDisposable interface to clean the resources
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

        internal  void SetPointer(IntPtr ptr)
        {
            m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
        }
    }
}
