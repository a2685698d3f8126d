namespace IDRSNET
{
    using System;
    using System.Runtime.InteropServices;

    internal class WGPageStyleTextElement : WrapperGlue, IDisposable
    {
        // Declaration of Interface Layer APIs Wrapped
        ///
        /// <summary>
        /// [C]: Creates a new instance of CPageStyleTextElement and returns a pointer to this object
        /// You are responsible for destroying the object when it is no longer needed.
        /// </summary>
        /// <returns>
        /// [C]: Pointer to a new instance of CPageStyleTextElement or NULL if an error occurred.
        /// </returns>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageStyleTextElement_Create(ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Destroys the instance of CPageStyleTextElement, and releases all normal and extended resources allocated for it.
        /// After successful return from this API the provided pointer parameter is no longer valid.
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_Destroy(IntPtr argCPageStyleTextElement, ref idrs_exception pargException);
        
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
        /// [C]: Returns an indication whether text is underlined
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <returns>
        /// [C]: True when the text has the underlined attribute set
        /// </returns>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageStyleTextElement_IsUnderlined(IntPtr argCPageStyleTextElement, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Returns an indication whether text has the bold attribute set
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <returns>
        /// [C]: True when the text has the bold attribute set
        /// </returns>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageStyleTextElement_IsBold(IntPtr argCPageStyleTextElement, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Returns an indication whether text has the italic attribute set
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <returns>
        /// [C]: True when the text has the italic attribute set
        /// </returns>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageStyleTextElement_IsItalic(IntPtr argCPageStyleTextElement, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Returns an indication whether text has the fixed font attribute set
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <returns>
        /// [C]: True when the text has the fixed font attribute set
        /// </returns>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageStyleTextElement_IsFixedFont(IntPtr argCPageStyleTextElement, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Returns an indication whether the text is drop capital
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <returns>
        /// [C]: True when the text has the drop capital attribute set
        /// </returns>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageStyleTextElement_IsDropCapital(IntPtr argCPageStyleTextElement, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Returns whether the text is superscript or not
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <returns>
        /// [C]: True when the text has the superscript attribute set
        /// </returns>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageStyleTextElement_IsSuperscript(IntPtr argCPageStyleTextElement, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Returns an indication whether text has the subscript attribute set
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <returns>
        /// [C]: True when the text has the subscript attribute set
        /// </returns>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageStyleTextElement_IsSubscript(IntPtr argCPageStyleTextElement, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Returns an indication whether this text element is the first element within an underlined sequence
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <returns>
        /// [C]: true if this text element is the start of an underlined sequence of text
        /// </returns>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageStyleTextElement_IsUnderlineStart(IntPtr argCPageStyleTextElement, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Returns an indication whether this text element is the last element within an underlined sequence
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <returns>
        /// [C]: true if this text element is the end of an underlined sequence of text
        /// </returns>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageStyleTextElement_IsUnderlineEnd(IntPtr argCPageStyleTextElement, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Returns the text direction associated with this text element
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <returns>
        /// [C]: Text direction for this element
        /// </returns>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern TextDirection CPageStyleTextElement_GetTextDirection(IntPtr argCPageStyleTextElement, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Returns a pointer to the font style associated with this element
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <returns>
        /// [C]: Pointer to font info
        /// </returns>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CPageStyleTextElement_GetFontStyle(IntPtr argCPageStyleTextElement, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Returns the foreground color of this text element
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <returns>
        /// [C]: Foreground color
        /// </returns>
        ///
        [DllImport("idrs", EntryPoint = "CPageStyleTextElement_GetForegroundColor_internal", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_COLOR2 CPageStyleTextElement_GetForegroundColor(IntPtr argCPageStyleTextElement, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Returns the background color of this text element
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <returns>
        /// [C]: Background color
        /// </returns>
        ///
        [DllImport("idrs", EntryPoint = "CPageStyleTextElement_GetBackgroundColor_internal", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_COLOR2 CPageStyleTextElement_GetBackgroundColor(IntPtr argCPageStyleTextElement, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Returns the baseline offset to the text base for this element
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <returns>
        /// [C]: The baseline offset value
        /// </returns>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageStyleTextElement_GetBaseline(IntPtr argCPageStyleTextElement, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Gets the number of rectangles to be cleaned up when a text annotation is removed
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <returns>
        /// [C]: Returns the number of rectangles to cleanup
        /// </returns>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int CPageStyleTextElement_GetBlobCleanupRectanglesCount(IntPtr argCPageStyleTextElement, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Gets the rectangle to be cleaned up when a text annotation is removed
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="iIndex">
        /// [C]: The index of the rectangle, valid values are from 0 to <see cref="CPageStyleTextElement.GetBlobCleanupRectanglesCount"/>-1
        /// </param>
        /// <returns>
        /// [C]: A rectangle marking an area to be cleaned up
        /// </returns>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern IDRS_RECT CPageStyleTextElement_GetBlobCleanupRectangleAt(IntPtr argCPageStyleTextElement, int iIndex, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Specifies whether text is underlined
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="bValue">
        /// [C]: True if the text has the underlined attribute set
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_SetUnderlined(IntPtr argCPageStyleTextElement, int bValue, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Specifies whether text has the bold attribute set
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="bValue">
        /// [C]: True if the text has the bold attribute set
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_SetBold(IntPtr argCPageStyleTextElement, int bValue, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Specifies whether text has the italic attribute set
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="bValue">
        /// [C]: True if the text has the italic attribute set
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_SetItalic(IntPtr argCPageStyleTextElement, int bValue, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Specifies whether text has the fixed font attribute set
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="bValue">
        /// [C]: True if the text has the fixed font attribute set
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_SetFixedFont(IntPtr argCPageStyleTextElement, int bValue, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Specifies whether the text is drop capital
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="bValue">
        /// [C]: True if the text has the drop capital attribute set
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_SetDropCapital(IntPtr argCPageStyleTextElement, int bValue, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Specifies whether the text is superscript or not
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="bValue">
        /// [C]: True if the text has the superscript attribute set
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_SetSuperscript(IntPtr argCPageStyleTextElement, int bValue, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Specifies whether the text is subscript or not
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="bValue">
        /// [C]: True if the text has the subscript attribute set
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_SetSubscript(IntPtr argCPageStyleTextElement, int bValue, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Set whether this text element is the first element within an underlined sequence
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="bValue">
        /// [C]: True if this text element is the start of an underlined sequence of text
        /// </param>
        /// <remarks>
        /// This method must be called before <see cref="CPageStyleTextElement.SetUnderlineEnd"/>
        /// </remarks>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_SetUnderlineStart(IntPtr argCPageStyleTextElement, int bValue, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Set whether this text element is the last element within an underlined sequence
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="bValue">
        /// [C]: true - this text element is the end of an underlined sequence of text
        /// </param>
        /// <remarks>
        /// This method must be called after <see cref="CPageStyleTextElement.SetUnderlineStart"/>
        /// </remarks>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_SetUnderlineEnd(IntPtr argCPageStyleTextElement, int bValue, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Sets the text direction associated with this text element
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="evTextDirection">
        /// [C]: New text direction for this element
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_SetTextDirection(IntPtr argCPageStyleTextElement, TextDirection evTextDirection, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Sets the font style associated with this element
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="argFontStyle">
        /// [C]: New Font info
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_SetFontStyle(IntPtr argCPageStyleTextElement, IntPtr argFontStyle, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Sets the foreground color of this text element
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="stColor">
        /// [C]: New Foreground color
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_SetForegroundColor(IntPtr argCPageStyleTextElement, ref IDRS_COLOR stColor, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Sets the background color of this text element
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="stColor">
        /// [C]: New background color
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_SetBackgroundColor(IntPtr argCPageStyleTextElement, ref IDRS_COLOR stColor, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Sets the baseline offset to the text base for this element
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="iBaselineValue">
        /// [C]: A positive value increases the printing area upwards; a negative number decreases it
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_SetBaseline(IntPtr argCPageStyleTextElement, int iBaselineValue, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Adds a rectangle to be cleaned up when a text annotation is removed
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="stRectangle">
        /// [C]: The rectangle, in chart space, to be cleaned up
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_AddBlobCleanupRectangle(IntPtr argCPageStyleTextElement, ref IDRS_RECT stRectangle, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Sets the rectangle to be cleaned up when a text annotation is removed
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="iIndex">
        /// [C]: The index of the rectangle, valid values are from 0 to <see cref="CPageStyleTextElement.GetBlobCleanupRectanglesCount"/>-1
        /// </param>
        /// <param name="stRectangle">
        /// [C]: The rectangle, in chart space, to be cleaned up
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_SetBlobCleanupRectangleAt(IntPtr argCPageStyleTextElement, int iIndex, ref IDRS_RECT stRectangle, ref idrs_exception pargException);
        
        ///
        /// <summary>
        /// [C]: Removes the rectangle to be cleaned up when a text annotation is removed
        /// </summary>
        /// <param name="argCPageStyleTextElement">
        /// [C]: Pointer to an instance of CPageStyleTextElement
        /// </param>
        /// <param name="iIndex">
        /// [C]: The index of the rectangle, valid values are from 0 to <see cref="CPageStyleTextElement.GetBlobCleanupRectanglesCount"/>-1
        /// </param>
        ///
        [DllImport("idrs", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CPageStyleTextElement_RemoveBlobCleanupRectangleAt(IntPtr argCPageStyleTextElement, int iIndex, ref idrs_exception pargException);
        
        // Constructor
        internal WGPageStyleTextElement(IntPtr ptr, bool isFromCreate = false)
        {
            WrapperGlue.SetDllImportResolver();  // Configures custom DLL import resolver
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        // Create - calls CPageStyleTextElement_Create
        internal System.IntPtr Create()
        {
            idrs_exception m_ex = new idrs_exception();
            m_isClassPointerFromCreate = false;
            m_classPointer = CPageStyleTextElement_Create(ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }
        // IsUnderlined - calls CPageStyleTextElement_IsUnderlined
        internal bool IsUnderlined()
        {
            idrs_exception m_ex = new idrs_exception();
            int result = CPageStyleTextElement_IsUnderlined(m_classPointer, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            return (result != 0);
        }
        // IsBold - calls CPageStyleTextElement_IsBold
        internal bool IsBold()
        {
            idrs_exception m_ex = new idrs_exception();
            int result = CPageStyleTextElement_IsBold(m_classPointer, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            return (result != 0);
        }
        // IsItalic - calls CPageStyleTextElement_IsItalic
        internal bool IsItalic()
        {
            idrs_exception m_ex = new idrs_exception();
            int result = CPageStyleTextElement_IsItalic(m_classPointer, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            return (result != 0);
        }
        // IsFixedFont - calls CPageStyleTextElement_IsFixedFont
        internal bool IsFixedFont()
        {
            idrs_exception m_ex = new idrs_exception();
            int result = CPageStyleTextElement_IsFixedFont(m_classPointer, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            return (result != 0);
        }
        // IsDropCapital - calls CPageStyleTextElement_IsDropCapital
        internal bool IsDropCapital()
        {
            idrs_exception m_ex = new idrs_exception();
            int result = CPageStyleTextElement_IsDropCapital(m_classPointer, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            return (result != 0);
        }
        // IsSuperscript - calls CPageStyleTextElement_IsSuperscript
        internal bool IsSuperscript()
        {
            idrs_exception m_ex = new idrs_exception();
            int result = CPageStyleTextElement_IsSuperscript(m_classPointer, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            return (result != 0);
        }
        // IsSubscript - calls CPageStyleTextElement_IsSubscript
        internal bool IsSubscript()
        {
            idrs_exception m_ex = new idrs_exception();
            int result = CPageStyleTextElement_IsSubscript(m_classPointer, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            return (result != 0);
        }
        // IsUnderlineStart - calls CPageStyleTextElement_IsUnderlineStart
        internal bool IsUnderlineStart()
        {
            idrs_exception m_ex = new idrs_exception();
            int result = CPageStyleTextElement_IsUnderlineStart(m_classPointer, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            return (result != 0);
        }
        // IsUnderlineEnd - calls CPageStyleTextElement_IsUnderlineEnd
        internal bool IsUnderlineEnd()
        {
            idrs_exception m_ex = new idrs_exception();
            int result = CPageStyleTextElement_IsUnderlineEnd(m_classPointer, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            return (result != 0);
        }
        // GetTextDirection - calls CPageStyleTextElement_GetTextDirection
        internal TextDirection GetTextDirection()
        {
            idrs_exception m_ex = new idrs_exception();
            TextDirection result = CPageStyleTextElement_GetTextDirection(m_classPointer, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            return result;
        }
        // GetFontStyle - calls CPageStyleTextElement_GetFontStyle
        internal CPageStyleFont GetFontStyle()
        {
            idrs_exception m_ex = new idrs_exception();
            IntPtr result = CPageStyleTextElement_GetFontStyle(m_classPointer, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            CPageStyleFont safeRetVal = new CPageStyleFont(result, true);
            if (IsNullObject(result) == 1)
            {
                safeRetVal.Dispose();
                return null;
            }
            return safeRetVal;
        }
        // GetForegroundColor - calls CPageStyleTextElement_GetForegroundColor
        internal CIDRSColor GetForegroundColor()
        {
            idrs_exception m_ex = new idrs_exception();
            IDRS_COLOR2 stColor = CPageStyleTextElement_GetForegroundColor(m_classPointer, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            return new CIDRSColor(stColor);
        }
        // GetBackgroundColor - calls CPageStyleTextElement_GetBackgroundColor
        internal CIDRSColor GetBackgroundColor()
        {
            idrs_exception m_ex = new idrs_exception();
            IDRS_COLOR2 stColor = CPageStyleTextElement_GetBackgroundColor(m_classPointer, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            return new CIDRSColor(stColor);
        }
        // GetBaseline - calls CPageStyleTextElement_GetBaseline
        internal int GetBaseline()
        {
            idrs_exception m_ex = new idrs_exception();
            int result = CPageStyleTextElement_GetBaseline(m_classPointer, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            return result;
        }
        // GetBlobCleanupRectanglesCount - calls CPageStyleTextElement_GetBlobCleanupRectanglesCount
        internal int GetBlobCleanupRectanglesCount()
        {
            idrs_exception m_ex = new idrs_exception();
            int result = CPageStyleTextElement_GetBlobCleanupRectanglesCount(m_classPointer, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            return result;
        }
        // GetBlobCleanupRectangleAt - calls CPageStyleTextElement_GetBlobCleanupRectangleAt
        internal CIDRSRect GetBlobCleanupRectangleAt(int iIndex)
        {
            idrs_exception m_ex = new idrs_exception();
            IDRS_RECT stRectangle = CPageStyleTextElement_GetBlobCleanupRectangleAt(m_classPointer, iIndex, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            return new CIDRSRect(stRectangle);
        }
        // SetUnderlined - calls CPageStyleTextElement_SetUnderlined
        internal void SetUnderlined(bool bValue)
        {
            idrs_exception m_ex = new idrs_exception();
            CPageStyleTextElement_SetUnderlined(m_classPointer, bValue ? 1 : 0, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
        }
        // SetBold - calls CPageStyleTextElement_SetBold
        internal void SetBold(bool bValue)
        {
            idrs_exception m_ex = new idrs_exception();
            CPageStyleTextElement_SetBold(m_classPointer, bValue ? 1 : 0, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
        }
        // SetItalic - calls CPageStyleTextElement_SetItalic
        internal void SetItalic(bool bValue)
        {
            idrs_exception m_ex = new idrs_exception();
            CPageStyleTextElement_SetItalic(m_classPointer, bValue ? 1 : 0, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
        }
        // SetFixedFont - calls CPageStyleTextElement_SetFixedFont
        internal void SetFixedFont(bool bValue)
        {
            idrs_exception m_ex = new idrs_exception();
            CPageStyleTextElement_SetFixedFont(m_classPointer, bValue ? 1 : 0, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
        }
        // SetDropCapital - calls CPageStyleTextElement_SetDropCapital
        internal void SetDropCapital(bool bValue)
        {
            idrs_exception m_ex = new idrs_exception();
            CPageStyleTextElement_SetDropCapital(m_classPointer, bValue ? 1 : 0, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
        }
        // SetSuperscript - calls CPageStyleTextElement_SetSuperscript
        internal void SetSuperscript(bool bValue)
        {
            idrs_exception m_ex = new idrs_exception();
            CPageStyleTextElement_SetSuperscript(m_classPointer, bValue ? 1 : 0, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
        }
        // SetSubscript - calls CPageStyleTextElement_SetSubscript
        internal void SetSubscript(bool bValue)
        {
            idrs_exception m_ex = new idrs_exception();
            CPageStyleTextElement_SetSubscript(m_classPointer, bValue ? 1 : 0, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
        }
        // SetUnderlineStart - calls CPageStyleTextElement_SetUnderlineStart
        internal void SetUnderlineStart(bool bValue)
        {
            idrs_exception m_ex = new idrs_exception();
            CPageStyleTextElement_SetUnderlineStart(m_classPointer, bValue ? 1 : 0, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
        }
        // SetUnderlineEnd - calls CPageStyleTextElement_SetUnderlineEnd
        internal void SetUnderlineEnd(bool bValue)
        {
            idrs_exception m_ex = new idrs_exception();
            CPageStyleTextElement_SetUnderlineEnd(m_classPointer, bValue ? 1 : 0, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
        }
        // SetTextDirection - calls CPageStyleTextElement_SetTextDirection
        internal void SetTextDirection(TextDirection evTextDirection)
        {
            idrs_exception m_ex = new idrs_exception();
            CPageStyleTextElement_SetTextDirection(m_classPointer, evTextDirection, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
        }
        // SetFontStyle - calls CPageStyleTextElement_SetFontStyle
        internal void SetFontStyle(CPageStyleFont argFontStyle)
        {
            idrs_exception m_ex = new idrs_exception();
            CPageStyleTextElement_SetFontStyle(m_classPointer, (argFontStyle == null) ? System.IntPtr.Zero : argFontStyle.GetPointer(), ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
        }
        // SetForegroundColor - calls CPageStyleTextElement_SetForegroundColor
        internal void SetForegroundColor(CIDRSColor stColor)
        {
            idrs_exception m_ex = new idrs_exception();
            IDRS_COLOR stLocalColor = new IDRS_COLOR(stColor);
            CPageStyleTextElement_SetForegroundColor(m_classPointer, ref stLocalColor, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            stColor.Update(stLocalColor);
        }
        // SetBackgroundColor - calls CPageStyleTextElement_SetBackgroundColor
        internal void SetBackgroundColor(CIDRSColor stColor)
        {
            idrs_exception m_ex = new idrs_exception();
            IDRS_COLOR stLocalColor = new IDRS_COLOR(stColor);
            CPageStyleTextElement_SetBackgroundColor(m_classPointer, ref stLocalColor, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            stColor.Update(stLocalColor);
        }
        // SetBaseline - calls CPageStyleTextElement_SetBaseline
        internal void SetBaseline(int iBaselineValue)
        {
            idrs_exception m_ex = new idrs_exception();
            CPageStyleTextElement_SetBaseline(m_classPointer, iBaselineValue, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
        }
        // AddBlobCleanupRectangle - calls CPageStyleTextElement_AddBlobCleanupRectangle
        internal void AddBlobCleanupRectangle(CIDRSRect stRectangle)
        {
            idrs_exception m_ex = new idrs_exception();
            IDRS_RECT stLocalRectangle = new IDRS_RECT(stRectangle);
            CPageStyleTextElement_AddBlobCleanupRectangle(m_classPointer, ref stLocalRectangle, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            stRectangle.Update(stLocalRectangle);
        }
        // SetBlobCleanupRectangleAt - calls CPageStyleTextElement_SetBlobCleanupRectangleAt
        internal void SetBlobCleanupRectangleAt(int iIndex, CIDRSRect stRectangle)
        {
            idrs_exception m_ex = new idrs_exception();
            IDRS_RECT stLocalRectangle = new IDRS_RECT(stRectangle);
            CPageStyleTextElement_SetBlobCleanupRectangleAt(m_classPointer, iIndex, ref stLocalRectangle, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
            stRectangle.Update(stLocalRectangle);
        }
        // RemoveBlobCleanupRectangleAt - calls CPageStyleTextElement_RemoveBlobCleanupRectangleAt
        internal void RemoveBlobCleanupRectangleAt(int iIndex)
        {
            idrs_exception m_ex = new idrs_exception();
            CPageStyleTextElement_RemoveBlobCleanupRectangleAt(m_classPointer, iIndex, ref m_ex);
            if (m_ex.ErrorCode != 0)
            {
                throw new CIDRSException(m_ex);
            }
        }

        // WGPageStyleTextElement - default constructor, no native object is created
        internal WGPageStyleTextElement()
        {
            WrapperGlue.SetDllImportResolver();  // Configures custom DLL import resolver
        }
        // Destroy - calls CPageStyleTextElement_Destroy if the class pointer was created by this wrapper.
        internal void Destroy()
        {
            if (!m_isClassPointerFromCreate || m_classPointer == System.IntPtr.Zero)
            {
                return;
            }
            idrs_exception m_ex = new idrs_exception();
            CPageStyleTextElement_Destroy(m_classPointer, ref m_ex);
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
