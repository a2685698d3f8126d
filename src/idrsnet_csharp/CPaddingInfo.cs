/*
 * Holds four integer padding values (left, top, right, bottom) in a public class and converts them
 * to and from an internal struct with the same four fields, copying each value field by field in
 * both directions.
 */
namespace IDRSNET
{
    /// <summary>
    /// Structure with padding information
    /// </summary>
    internal struct PaddingInfo  // Left / Top / Right / Bottom
    {
        
        public int iLeft; // left
        
        public int iTop; // top
        
        public int iRight; // right
        
        public int iBottom; // bottom

        /// <summary>
        /// Copies the class's current values into a new struct; for Left=2, Top=4, Right=6,
        /// Bottom=8 the struct gets iLeft=2, iTop=4, iRight=6, iBottom=8.
        /// </summary>
        public PaddingInfo(CPaddingInfo _class)
        {  
            iLeft = _class.Left;
            iTop = _class.Top;
            iRight = _class.Right;
            iBottom = _class.Bottom;
        }
    }

    /// <summary>
    /// Padding info
    /// </summary>
    public class CPaddingInfo
    {
                
        /// <summary>
        /// Constructor
        /// </summary>
        public CPaddingInfo() { }
        
        /// <summary>
        /// Destructor
        /// </summary>
        ~CPaddingInfo() { }

        #region Internal implementation
        internal CPaddingInfo(PaddingInfo _struct)
        {
            Update(_struct);
        }
        
        /// <summary>
        /// Overwrites all four properties, so a value passed through ToStruct and then back through
        /// Update comes out unchanged.
        /// </summary>
        internal void Update(PaddingInfo _struct)
        {
            Left = _struct.iLeft;
            Top = _struct.iTop;
            Right = _struct.iRight;
            Bottom = _struct.iBottom;
        }

        internal PaddingInfo ToStruct()
        {
            PaddingInfo _struct = new PaddingInfo();

            _struct.iLeft = Left;
            _struct.iTop = Top;
            _struct.iRight = Right;
            _struct.iBottom = Bottom;
            

            return _struct;
        }

        #endregion Internal implementation
        #region Public functions

        
        public int Left { get; set; }

        
        public int Top { get; set; }

        
        public int Right { get; set; }

        
        public int Bottom { get; set; }

        #endregion Public functions
    };
}
