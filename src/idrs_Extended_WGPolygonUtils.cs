using System;
using System.Runtime.InteropServices;
namespace IDRSNET
{
    /// <summary>
    /// List of utility functions relevant to polygons
    /// </summary>
    internal class WGPolygonUtils : WrapperGlue
    {
        /// <summary>
        /// Determines if the given point resides inside a polygon
        /// </summary>
        /// <param name="argPolygon">A Polygon object</param>
        /// <param name="stPoint">Point Structure</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        /// <returns>'1' if the given point is contained by the Polygon, else '0'</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPolygonUtils_ContainsPoint(IntPtr argPolygon, ref IDRS_POINT stPoint, ref idrs_exception pargException);
        /// <summary>
        /// Determines if the given polygon is a rectangle or not
        /// </summary>
        /// <param name="argPolygon">A Polygon object</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        /// <returns>'1' if the given polygon is a Rectangle within the margin of 0.1 from all corners else '0'</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPolygonUtils_IsRectangle(IntPtr argPolygon, ref idrs_exception pargException);
        /// <summary>
        /// Determines if the given polygon intersects with the given rectangle or not
        /// </summary>
        /// <param name="argPolygon">A Polygon object</param>
        /// <param name="argRectangle">A Rectangle Structure</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        /// <returns>'1' If the Polygon intersects with the given Rectangle, '0' if there is no intersection</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPolygonUtils_IntersectsRectangle(IntPtr argPolygon, ref IDRS_RECT argRectangle, ref idrs_exception pargException);
        /// <summary>
        /// Determines if the given polygon intersects with the given polygon or not
        /// </summary>
        /// <param name="argPolygon1">A Polygon object One</param>
        /// <param name="argPolygon2">A Polygon object Two</param>
        /// <param name="pargException">The IDRS exception parameter. This is an optional parameter which can usually be set to NULL.</param>
        /// <returns>'1' If the Polygon intersects with the given Polygon, '0' if there is no intersection</returns>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPolygonUtils_IntersectsPolygon(IntPtr argPolygon1, IntPtr argPolygon2, ref idrs_exception pargException);
        /// <summary>
        /// These methods are static, so no instance constructor runs. Each method therefore sets
        /// the DLL import resolver itself before its native call. A null polygon is passed as
        /// IntPtr.Zero, and native errors surface as CIDRSException.
        /// </summary>
        internal static bool ContainsPoint(CPolygon argPolygon, CIDRSPoint stPoint )
        {
             WrapperGlue.SetDllImportResolver();
            idrs_exception objException = new idrs_exception();
            IDRS_POINT nativeArg = new IDRS_POINT(stPoint);
            int retval;
            retval = CPolygonUtils_ContainsPoint( (argPolygon != null) ? argPolygon.GetPointer() : IntPtr.Zero, ref nativeArg, ref objException );
            if ( objException.ErrorCode != (int) idrs_errorCodes.IDRS_SUCCESS ) {
                throw new CIDRSException( objException );
            }
            stPoint.Update( nativeArg );
            // Any nonzero native result means the point is contained.
            return ((retval) != 0) ? true : false;

        }
        
        internal static bool IsRectangle( CPolygon argPolygon )
        {
             WrapperGlue.SetDllImportResolver();
            idrs_exception objException = new idrs_exception();
            int retval;
            // A null polygon reaches native code as IntPtr.Zero. The outcome is then reported
            // through the exception structure, not by a managed check.
            retval = CPolygonUtils_IsRectangle( (argPolygon != null) ? argPolygon.GetPointer() : IntPtr.Zero, ref objException );
            if ( objException.ErrorCode != (int) idrs_errorCodes.IDRS_SUCCESS ) {
                throw new CIDRSException( objException );
            }
            return ((retval) != 0) ? true : false;

        }
        
        internal static bool IntersectsRectangle( CPolygon argPolygon, CIDRSRect argRectangle )
        {
             WrapperGlue.SetDllImportResolver();
            idrs_exception objException = new idrs_exception();
            IDRS_RECT nativeArg = new IDRS_RECT(argRectangle);
            int retval;
            retval = CPolygonUtils_IntersectsRectangle( (argPolygon != null) ? argPolygon.GetPointer() : IntPtr.Zero, ref nativeArg, ref objException );
            if ( objException.ErrorCode != (int) idrs_errorCodes.IDRS_SUCCESS ) {
                throw new CIDRSException( objException );
            }
            argRectangle.Update( nativeArg );
            return ((retval) != 0) ? true : false;

        }
        
        internal static bool IntersectsPolygon( CPolygon argPolygon1, CPolygon argPolygon2 )
        {
             WrapperGlue.SetDllImportResolver();
            idrs_exception objException = new idrs_exception();
            int retval;
            // Each polygon is mapped to IntPtr.Zero independently, so either one or both may be
            // null here.
            retval = CPolygonUtils_IntersectsPolygon( (argPolygon1 != null) ? argPolygon1.GetPointer() : IntPtr.Zero, (argPolygon2 != null) ? argPolygon2.GetPointer() : IntPtr.Zero, ref objException );
            if ( objException.ErrorCode != (int) idrs_errorCodes.IDRS_SUCCESS ) {
                throw new CIDRSException( objException );
            }
            return ((retval) != 0) ? true : false;

        }
        public WGPolygonUtils(): base() { }
         }
}
