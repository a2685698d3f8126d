/*
 * Wraps a native form-field style object behind internal getters and setters for text, border and
 * background colours, the matching has-colour flags, border style, border width and text
 * alignment. The object holds a native pointer and an ownership flag: Create, or the constructor
 * with isFromCreate true, marks the pointer as owned, while SetPointer and the default constructor
 * argument mark it as borrowed. Each accessor passes the stored pointer and a fresh error struct
 * to a native call and throws CIDRSException when ErrorCode is not IDRS_SUCCESS. Destroy, reached
 * directly or through Dispose, frees the native object only when it is owned and non-zero.
 */
using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    /// <summary>
    /// Uses the m_classPointer and m_isClassPointerFromCreate fields from WrapperGlue; every getter
    /// and setter needs m_classPointer to be set first, by a constructor, Create or SetPointer.
    /// </summary>
    internal class WGFormFieldStyle : WrapperGlue, IDisposable
    {
        /// <summary>
        /// Every import is cdecl against the "idrs" library, and each takes the error struct by
        /// reference so the wrapper can read ErrorCode after the call returns.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr CFormFieldStyle_Create(ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern void CFormFieldStyle_Destroy(IntPtr argCFormFieldStyle, ref idrs_exception pargException);
		[DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
		private static extern int IsNullObject(IntPtr argCObjPtr);
        /// <summary>
        /// The colour getters bind to entry points ending in _internal and return IDRS_COLOR2 by
        /// value, while the colour setters take an IDRS_COLOR by reference.
        /// </summary>
        [DllImport("idrs", EntryPoint="CFormFieldStyle_GetTextColor_internal", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_COLOR2 CFormFieldStyle_GetTextColor(IntPtr argCFormFieldStyle, ref idrs_exception pargException);
        /// <summary>
        /// The has-colour flags cross the boundary as int; the wrappers map zero to false and any
        /// other value to true.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CFormFieldStyle_GetHasTextColor(IntPtr argCFormFieldStyle, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint="CFormFieldStyle_GetBorderColor_internal", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_COLOR2 CFormFieldStyle_GetBorderColor(IntPtr argCFormFieldStyle, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CFormFieldStyle_GetHasBorderColor(IntPtr argCFormFieldStyle, ref idrs_exception pargException);
        [DllImport("idrs", EntryPoint="CFormFieldStyle_GetBackgroundColor_internal", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_COLOR2 CFormFieldStyle_GetBackgroundColor(IntPtr argCFormFieldStyle, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CFormFieldStyle_GetHasBackgroundColor(IntPtr argCFormFieldStyle, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern FormFieldBorderStyle CFormFieldStyle_GetBorderStyle(IntPtr argCFormFieldStyle, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CFormFieldStyle_GetBorderWidth(IntPtr argCFormFieldStyle, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern FormFieldTextAlignment CFormFieldStyle_GetTextAlignment(IntPtr argCFormFieldStyle, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormFieldStyle_SetTextColor(IntPtr argCFormFieldStyle, ref IDRS_COLOR argColor, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormFieldStyle_SetHasTextColor(IntPtr argCFormFieldStyle, int argValue, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormFieldStyle_SetBorderColor(IntPtr argCFormFieldStyle, ref IDRS_COLOR argColor, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormFieldStyle_SetHasBorderColor(IntPtr argCFormFieldStyle, int argValue, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormFieldStyle_SetBackgroundColor(IntPtr argCFormFieldStyle, ref IDRS_COLOR argColor, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormFieldStyle_SetHasBackgroundColor(IntPtr argCFormFieldStyle, int argValue, ref idrs_exception pargException);
        /// <summary>
        /// Border style and text alignment are passed by reference, so the caller's enum variable
        /// is whatever the native side leaves in it once the call returns.
        /// </summary>
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormFieldStyle_SetBorderStyle(IntPtr argCFormFieldStyle, ref FormFieldBorderStyle argBorderStyle, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormFieldStyle_SetBorderWidth(IntPtr argCFormFieldStyle, int argWidth, ref idrs_exception pargException);
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CFormFieldStyle_SetTextAlignment(IntPtr argCFormFieldStyle, ref FormFieldTextAlignment argTextAlignement, ref idrs_exception pargException);
        
        /// <summary>
        /// Adopts an existing native pointer; pass isFromCreate true only when this wrapper should
        /// free it in Destroy, otherwise the pointer is borrowed and Destroy leaves it alone.
        /// </summary>
        internal WGFormFieldStyle(IntPtr ptr, bool isFromCreate = false) 
		{
            SetDllImportResolver();
			m_classPointer = ptr;
			m_isClassPointerFromCreate = isFromCreate;
		}
		/// <summary>
		/// Allocates a new native object, stores it as the current pointer and returns it.
		/// </summary>
		internal IntPtr Create()
		{
			idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            // Ownership is cleared before the call, so if creation fails and throws, a later
            // Destroy returns early instead of freeing a pointer this wrapper never got from
            // Create.
            m_isClassPointerFromCreate = false;
			m_classPointer = CFormFieldStyle_Create(ref aee);
			if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
			{
				throw new CIDRSException(aee);
			}
			// Ownership is set only after the error check passes, which makes the new pointer
			// eligible for Destroy.
			m_isClassPointerFromCreate = true;
			return m_classPointer;
		}
		/// <summary>
		/// Wraps the IDRS_COLOR2 value returned by the native getter in a new CIDRSColor.
		/// </summary>
		internal CIDRSColor GetTextColor()
		{
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            IDRS_COLOR2 tmpRetVal = CFormFieldStyle_GetTextColor(m_classPointer, ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
            return new CIDRSColor(tmpRetVal);
        }
        /// <summary>
        /// Reads whether a text colour is set, which is kept apart from the colour value returned
        /// by GetTextColor.
        /// </summary>
        internal bool GetHasTextColor()
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            int tmpRetVal = CFormFieldStyle_GetHasTextColor(m_classPointer, ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
            // Any non-zero result counts as true; for example a native 2 gives true and 0 gives
            // false.
            return (tmpRetVal != 0);
        }
        /// <summary>
        /// Follows the same path as GetTextColor, paired with GetHasBorderColor for the flag.
        /// </summary>
        internal CIDRSColor GetBorderColor()
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            IDRS_COLOR2 tmpRetVal = CFormFieldStyle_GetBorderColor(m_classPointer, ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
            return new CIDRSColor(tmpRetVal);
        }
        internal bool GetHasBorderColor()
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            int tmpRetVal = CFormFieldStyle_GetHasBorderColor(m_classPointer, ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
            return (tmpRetVal != 0);
        }
        internal CIDRSColor GetBackgroundColor()
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            IDRS_COLOR2 tmpRetVal = CFormFieldStyle_GetBackgroundColor(m_classPointer, ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
            return new CIDRSColor(tmpRetVal);
        }
        internal bool GetHasBackgroundColor()
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            int tmpRetVal = CFormFieldStyle_GetHasBackgroundColor(m_classPointer, ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
            return (tmpRetVal != 0);
        }
        /// <summary>
        /// The enum value is returned as received, with no range check on the managed side.
        /// </summary>
        internal FormFieldBorderStyle GetBorderStyle()
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            FormFieldBorderStyle tmpRetVal = CFormFieldStyle_GetBorderStyle(m_classPointer, ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
            return tmpRetVal;
        }
        /// <summary>
        /// Returns the native width unchanged.
        /// </summary>
        internal int GetBorderWidth()
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            int tmpRetVal = CFormFieldStyle_GetBorderWidth(m_classPointer, ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
            return tmpRetVal;
        }
        internal FormFieldTextAlignment GetTextAlignment()
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            FormFieldTextAlignment tmpRetVal = CFormFieldStyle_GetTextAlignment(m_classPointer, ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
            return tmpRetVal;
        }
        /// <summary>
        /// Copies the colour into an IDRS_COLOR struct, passes it by reference, and after a
        /// successful call hands the struct back to argColor.Update.
        /// </summary>
        internal void SetTextColor(CIDRSColor argColor)
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            IDRS_COLOR tmpArgColor = new IDRS_COLOR(argColor);
            CFormFieldStyle_SetTextColor(m_classPointer, ref tmpArgColor, ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
            // Reached only on success, so a failed call throws before argColor is touched.
            argColor.Update(tmpArgColor);
        }
        /// <summary>
        /// Convert.ToInt32 turns true into 1 and false into 0 for the native flag.
        /// </summary>
        internal void SetHasTextColor(bool argValue)
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            CFormFieldStyle_SetHasTextColor(m_classPointer, Convert.ToInt32(argValue), ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
        }
        internal void SetBorderColor(CIDRSColor argColor)
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            IDRS_COLOR tmpArgColor = new IDRS_COLOR(argColor);
            CFormFieldStyle_SetBorderColor(m_classPointer, ref tmpArgColor, ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
            argColor.Update(tmpArgColor);
        }
        internal void SetHasBorderColor(bool argValue)
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            CFormFieldStyle_SetHasBorderColor(m_classPointer, Convert.ToInt32(argValue), ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
        }
        internal void SetBackgroundColor(CIDRSColor argColor)
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            IDRS_COLOR tmpArgColor = new IDRS_COLOR(argColor);
            CFormFieldStyle_SetBackgroundColor(m_classPointer, ref tmpArgColor, ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
            argColor.Update(tmpArgColor);
        }
        internal void SetHasBackgroundColor(bool argValue)
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            CFormFieldStyle_SetHasBackgroundColor(m_classPointer, Convert.ToInt32(argValue), ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
        }
        /// <summary>
        /// The caller must pass a variable, because the value goes to the native call by reference.
        /// </summary>
        internal void SetBorderStyle(ref FormFieldBorderStyle argBorderStyle)
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            CFormFieldStyle_SetBorderStyle(m_classPointer, ref argBorderStyle, ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
        }
        /// <summary>
        /// The width goes to the native call unchecked, so zero or negative values reach it
        /// unchanged.
        /// </summary>
        internal void SetBorderWidth(int argWidth)
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            CFormFieldStyle_SetBorderWidth(m_classPointer, argWidth, ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
        }
        internal void SetTextAlignment(ref FormFieldTextAlignment argTextAlignement)
        {
            idrs_exception aee = new idrs_exception();
            aee = new idrs_exception();
            CFormFieldStyle_SetTextAlignment(m_classPointer, ref argTextAlignement, ref aee);
            if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
            {
                throw new CIDRSException(aee);
            }
        }
        
        /// <summary>
        /// Sets no pointer; Create or SetPointer must supply one before any accessor is used.
        /// </summary>
        internal WGFormFieldStyle() 
		{
			SetDllImportResolver();
		}
		/// <summary>
		/// Frees the native object only when this wrapper owns it.
		/// </summary>
		internal void Destroy()
		{
			// A borrowed pointer, for example one adopted through SetPointer, or a zero pointer
			// left by an earlier Destroy, returns here without a native call.
			if(!m_isClassPointerFromCreate || m_classPointer == System.IntPtr.Zero)
			{
				//destructor will call without create owned pointer
				return;
			}
			idrs_exception aee = new idrs_exception();
			CFormFieldStyle_Destroy(m_classPointer, ref aee);
			if(aee.ErrorCode != idrs_error_code.IDRS_SUCCESS)
			{
				throw new CIDRSException(aee);
			}
			// Zeroing the pointer makes a second Destroy or Dispose return early at the guard
			// above.
			m_classPointer = System.IntPtr.Zero;
		}
		/// <summary>
		/// If Destroy throws, GC.SuppressFinalize is skipped and the pointer stays as it was.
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
		/// <summary>
		/// Adopts a pointer as borrowed, so Destroy will not free it; a pointer already owned is
		/// replaced without being freed.
		/// </summary>
		internal void SetPointer(IntPtr ptr)
		{
			m_classPointer = ptr;
            m_isClassPointerFromCreate = false;
		}
	}

}
