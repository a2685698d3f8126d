using System;

namespace IDRSNET
{
    /// <summary>
    /// A point given by its coordinates, in pixels.
    /// </summary>
    public class CIDRSPoint
    {
        /// <summary>
        /// Constructor: the origin.
        /// </summary>
        public CIDRSPoint()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="X">Horizontal coordinate</param>
        /// <param name="Y">Vertical coordinate</param>
        public CIDRSPoint(int X, int Y)
        {
            this.X = X;
            this.Y = Y;
        }

        internal CIDRSPoint(IDRS_POINT _struct)
        {
            this.Update(_struct);
        }

        internal void Update(IDRS_POINT _struct)
        {
            this.X = _struct.iX;
            this.Y = _struct.iY;
        }

        internal IDRS_POINT ToStruct()
        {
            return new IDRS_POINT { iX = this.X, iY = this.Y };
        }

        /// <summary>
        /// Horizontal coordinate.
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// Vertical coordinate.
        /// </summary>
        public int Y { get; set; }
    }
}
