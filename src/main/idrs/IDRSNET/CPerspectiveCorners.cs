/*
 * Carries the four corners of a document quadrilateral between managed code and native calls. The
 * public class holds them as CIDRSPoint properties, and the internal sequential struct holds them
 * as IDRS_POINT values. Update and the struct's constructor each convert in one direction, and
 * ToStruct converts back.
 */
using System.Runtime.InteropServices;

namespace IDRSNET
{
    using static palDelegates;
    /// <summary>
    /// Sequential layout fixes the field order in memory, so reordering these four fields changes
    /// what native code receives.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
    internal struct PerspectiveCorners
    {
        public IDRS_POINT stTopLeft;
        public IDRS_POINT stTopRight;
        public IDRS_POINT stBottomRight;
        public IDRS_POINT stBottomLeft;

        public PerspectiveCorners(CPerspectiveCorners _class)
        {
            // This assumes all four corners are set; a parameterless CPerspectiveCorners has null
            // corners, so the conversion would throw NullReferenceException.
            stTopLeft = _class.TopLeft.ToStruct();
            stTopRight = _class.TopRight.ToStruct();
            stBottomRight = _class.BottomRight.ToStruct();
            stBottomLeft = _class.BottomLeft.ToStruct();
        }
    }

    public class CPerspectiveCorners
    {
        #region Constructor
        public CPerspectiveCorners()
        {
        }

        ~CPerspectiveCorners()
        {
        }
        #endregion

        #region Internal

        internal CPerspectiveCorners(PerspectiveCorners _struct)
        {
            Update( _struct);
        }

        /// <summary>
        /// Replaces each corner with a new CIDRSPoint instead of changing the existing ones, so
        /// point references callers already hold are left untouched.
        /// </summary>
        internal void Update(PerspectiveCorners _struct)
        {
            TopLeft = new CIDRSPoint(_struct.stTopLeft);
            TopRight = new CIDRSPoint(_struct.stTopRight);
            BottomRight = new CIDRSPoint(_struct.stBottomRight);
            BottomLeft = new CIDRSPoint(_struct.stBottomLeft);
        }

        internal PerspectiveCorners ToStruct()
        {
            // Same conversion as the struct constructor, with the same requirement that all four
            // corners be non-null.
            PerspectiveCorners _struct = new PerspectiveCorners();
            _struct.stTopLeft = TopLeft.ToStruct();
            _struct.stTopRight = TopRight.ToStruct();
            _struct.stBottomRight = BottomRight.ToStruct();
            _struct.stBottomLeft = BottomLeft.ToStruct();
            return _struct;
        }
        #endregion
        public CIDRSPoint TopLeft { get; set; }
        public CIDRSPoint TopRight { get; set; }
        public CIDRSPoint BottomRight { get; set; }
        public CIDRSPoint BottomLeft { get; set; }
    }
}
