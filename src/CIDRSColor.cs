using System;

namespace IDRSNET
{
    /// <summary>
    /// A colour given by its red, green and blue components.
    /// </summary>
    public class CIDRSColor
    {
        /// <summary>
        /// Constructor: black.
        /// </summary>
        public CIDRSColor()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ucRed">Red component</param>
        /// <param name="ucGreen">Green component</param>
        /// <param name="ucBlue">Blue component</param>
        public CIDRSColor(byte ucRed, byte ucGreen, byte ucBlue)
        {
            R = ucRed;
            G = ucGreen;
            B = ucBlue;
        }

        internal CIDRSColor(IDRS_COLOR2 _struct)
        {
            R = _struct.ucRed;
            G = _struct.ucGreen;
            B = _struct.ucBlue;
        }

        internal void Update(IDRS_COLOR _struct)
        {
            R = _struct.ucRed;
            G = _struct.ucGreen;
            B = _struct.ucBlue;
        }

        internal IDRS_COLOR ToStruct()
        {
            return new IDRS_COLOR(this);
        }

        /// <summary>
        /// Red component.
        /// </summary>
        public byte R { get; set; }

        /// <summary>
        /// Green component.
        /// </summary>
        public byte G { get; set; }

        /// <summary>
        /// Blue component.
        /// </summary>
        public byte B { get; set; }
    }
}
