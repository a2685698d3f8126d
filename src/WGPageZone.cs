/*
 * Binds the generic native page element functions used for zones and exposes padding, zone type,
 * order, bounding polygon and text direction as typed methods for CPageZone. A single handle lives
 * in m_ptr. Either Create overload makes a new native zone from a ZoneType, optionally with a
 * polygon, while the pointer constructor adopts an existing handle with ownership taken from
 * isFromCreate. CPageZone and its subclasses keep an instance of this helper even when a derived
 * helper created the handle, pushing the handle in through SetPointer. Release calls
 * pageelement_destroy only when OwnsHandle is true.
 */
using System;

namespace IDRSNET
{
    internal class WGPageZone : IDisposable
    {
        #region PInvoke
        
        /// <summary>
        /// ZoneType crosses as the IDRSNETFE enum; Create casts the public value by number.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_create_with_type(IDRSNETFE.ZoneType evZoneType);

        /// <summary>
        /// The second argument is the polygon's native handle, or IntPtr.Zero when no polygon is
        /// given.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_create_with_type_and_box(IDRSNETFE.ZoneType evZoneType, IntPtr objBoundingPolygon);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_destroy(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_get_padding(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_set_padding(IntPtr handle, IntPtr padding);

        /// <summary>
        /// Read-only here as well; nothing in this helper changes a zone's type after creation.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IDRSNETFE.ZoneType pageelement_get_zone_type(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static int pageelement_get_zone_order(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_set_zone_order(IntPtr handle, int nZoneOrder);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IntPtr pageelement_get_bounding_polygon(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_set_bounding_polygon(IntPtr handle, IntPtr boundingPolygon);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static IDRSNETFE.TextDirection pageelement_get_text_direction(IntPtr handle);

        [System.Runtime.InteropServices.DllImport("idrsnet_dotnet", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal extern static void pageelement_set_text_direction(IntPtr handle, IDRSNETFE.TextDirection evTextDirection);

        #endregion

        internal WGPageZone()
        {
        }

        /// <summary>
        /// Pointer constructors of derived wrappers reach this with false, so in that case this
        /// helper never destroys the handle.
        /// </summary>
        internal WGPageZone(IntPtr ptr, bool isFromCreate)
        {
            m_ptr = ptr;
            OwnsHandle = isFromCreate;
        }

        ~WGPageZone()
        {
            Dispose(false);
        }

        /// <summary>
        /// Returns at once when m_ptr is zero, destroys only an owned handle, then clears m_ptr, so
        /// repeated calls are harmless.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_ptr == IntPtr.Zero) return;

            if (OwnsHandle)
                pageelement_destroy(m_ptr);
            m_ptr = IntPtr.Zero;
        }

        /// <summary>
        /// Check IDisposable documentation for information about Dispose function
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            return m_ptr;
        }

        /// <summary>
        /// Adopts the handle without touching OwnsHandle or releasing the previous one; a helper
        /// from the parameterless constructor keeps OwnsHandle true.
        /// </summary>
        internal void SetPointer(IntPtr ptr)
        {
            m_ptr = ptr;
        }

        #region Methods
        /// <summary>
        /// Stores the new zone in m_ptr; any earlier handle is overwritten without release.
        /// </summary>
        internal IntPtr Create(ZoneType evZoneType)
        {
            m_ptr = pageelement_create_with_type((IDRSNETFE.ZoneType)evZoneType);
            return m_ptr;
        }
        internal IntPtr Create(ZoneType evZoneType, CPolygon objBoundingPolygon)
        {
            // The polygon is not kept alive by this call; CPageZone's constructor holds it with
            // GC.KeepAlive.
            m_ptr = pageelement_create_with_type_and_box((IDRSNETFE.ZoneType)evZoneType, objBoundingPolygon == null ? IntPtr.Zero : objBoundingPolygon.GetPointer());
            return m_ptr;
        }
        #endregion
        #region Class Methods
        /// <summary>
        /// Delegates to Dispose, which also suppresses this helper's finalizer.
        /// </summary>
        internal void Destroy()
        {
            Dispose();
        }
        #endregion
        #region Instance Methods
        internal unsafe CPaddingInfo GetPadding()
        {
            var ___ret = pageelement_get_padding(GetPointer());
            // The padding wrapper is built with ownership false, so disposing it leaves the zone's
            // padding intact.
            return new CPaddingInfo(___ret, false);
        }
        internal unsafe void SetPadding(CPaddingInfo padding)
        {
            pageelement_set_padding(GetPointer(), padding == null ? IntPtr.Zero : padding.GetPointer());
            // Keeps the padding object alive until the native setter has returned.
            GC.KeepAlive(padding);
        }
        internal unsafe ZoneType GetZoneType()
        {
            var ___ret = pageelement_get_zone_type(GetPointer());
            // Numeric cast from the native enum, with no validation.
            return (ZoneType)___ret;
        }
        internal unsafe Int32 GetZoneOrder()
        {
            var ___ret = pageelement_get_zone_order(GetPointer());
            return ___ret;
        }
        internal unsafe void SetZoneOrder(Int32 nZoneOrder)
        {
            // The signed order is forwarded as is.
            pageelement_set_zone_order(GetPointer(), nZoneOrder);
        }
        internal unsafe CPolygon GetBoundingPolygon()
        {
            var ___ret = pageelement_get_bounding_polygon(GetPointer());
            return new CPolygon(___ret, false);
        }
        internal unsafe void SetBoundingPolygon(CPolygon boundingPolygon)
        {
            pageelement_set_bounding_polygon(GetPointer(), boundingPolygon == null ? IntPtr.Zero : boundingPolygon.GetPointer());
            GC.KeepAlive(boundingPolygon);
        }
        internal unsafe TextDirection GetTextDirection()
        {
            var ___ret = pageelement_get_text_direction(GetPointer());
            // Cast by value between the IDRSNETFE and public TextDirection enums.
            return (TextDirection)___ret;
        }
        internal unsafe void SetTextDirection(TextDirection evTextDirection)
        {
            pageelement_set_text_direction(GetPointer(), (IDRSNETFE.TextDirection)evTextDirection);
        }
        #endregion
        #region Properties
        #endregion
        /// <summary>
        /// Controls whether release calls pageelement_destroy; true unless the pointer constructor
        /// said otherwise.
        /// </summary>
        private bool OwnsHandle { get; set; } = true;
        private IntPtr m_ptr;
    }
}
