/*
 * Offers static geometry tests on CPolygon values, each forwarding to WGPolygonUtils and returning
 * its bool result unchanged. The tests cover whether a point lies in a polygon, whether a polygon
 * is a rectangle, and intersection with a rectangle or a second polygon. The class holds no state.
 */
using System;
using System.Runtime.CompilerServices;

namespace IDRSNET
{
    using static palDelegates;
    // global class CPolygonUtils
    public class CPolygonUtils 
    {
        public static bool ContainsPoint
        (
            CPolygon argPolygon,
            CIDRSPoint stPoint
        )
        {
            try
            {
                // The polygon and the point are both kept alive in finally, so neither can be
                // collected before this forwarded call returns.
                return WGPolygonUtils.ContainsPoint(
                        argPolygon,
                        stPoint
                    );
            }
            finally
            {
                GC.KeepAlive(argPolygon);
                GC.KeepAlive(stPoint);
            }
        }

        public static bool IsRectangle
        (
            CPolygon argPolygon
        )
        {
            try
            {
                return WGPolygonUtils.IsRectangle(
                        argPolygon
                    );
            }
            finally
            {
                GC.KeepAlive(argPolygon);
            }
        }

        public static bool IntersectsRectangle
        (
            CPolygon argPolygon,
            CIDRSRect argRectangle
        )
        {
            try
            {
                return WGPolygonUtils.IntersectsRectangle(
                        argPolygon,
                        argRectangle
                    );
            }
            finally
            {
                GC.KeepAlive(argPolygon);
                GC.KeepAlive(argRectangle);
            }
        }

        public static bool IntersectsPolygon
        (
            CPolygon argPolygon1,
            CPolygon argPolygon2
        )
        {
            try
            {
                // Both polygons are kept alive in finally, since the wrapper may still be using
                // either one until it returns.
                return WGPolygonUtils.IntersectsPolygon(
                        argPolygon1,
                        argPolygon2
                    );
            }
            finally
            {
                GC.KeepAlive(argPolygon1);
                GC.KeepAlive(argPolygon2);
            }
        }
    }
}
