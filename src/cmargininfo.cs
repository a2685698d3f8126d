namespace IDRSNET
{
    /// <summary>
    /// Value-type copy of the four margins. Changing a copy never affects the CMarginInfo it came
    /// from.
    /// </summary>
    internal struct MarginInfo
    {
        public int iMarginLeft;

        public int iMarginTop;

        public int iMarginRight;

        public int iMarginBottom;

        public MarginInfo(CMarginInfo _class)
        {
            iMarginLeft = _class.MarginLeft;
            iMarginTop = _class.MarginTop;
            iMarginRight = _class.MarginRight;
            iMarginBottom = _class.MarginBottom;
        }
    }

    /// <summary>
    /// The margins are plain ints and are not range-checked here. Any value, including a negative
    /// one, is stored as given.
    /// </summary>
    public class CMarginInfo
    {
        public CMarginInfo()
        {
        }

        ~CMarginInfo()
        {
        }

        internal CMarginInfo(MarginInfo _struct)
        {
            Update(_struct);
        }

        /// <summary>
        /// Overwrites all four margins, so nothing from the previous state survives.
        /// </summary>
        internal void Update(MarginInfo _struct)
        {
            MarginLeft = _struct.iMarginLeft;

            MarginTop = _struct.iMarginTop;

            MarginRight = _struct.iMarginRight;

            MarginBottom = _struct.iMarginBottom;
        }

        internal MarginInfo ToStruct()
        {
            // Returns a snapshot. Later changes to this object do not show up in it.
            MarginInfo _struct = new MarginInfo();
            _struct.iMarginLeft = MarginLeft;
            _struct.iMarginTop = MarginTop;
            _struct.iMarginRight = MarginRight;
            _struct.iMarginBottom = MarginBottom;
            return _struct;
        }

        /// <summary>
        /// Indicates the minimum gap width to be preserved at the left of the text lines. Useful for isolating text lines as inner tables.
        /// </summary>
        public int MarginLeft { get; set; }

        /// <summary>
        /// Indicates the minimum gap height to be preserved at the top of the text lines. Useful for isolating text lines as inner tables.
        /// </summary>
        public int MarginTop { get; set; }

        /// <summary>
        /// Indicates the minimum gap width to be preserved at the right of the text lines. Useful for isolating text lines as inner tables.
        /// </summary>
        public int MarginRight { get; set; }

        /// <summary>
        /// Indicates the minimum gap height to be preserved at the bottom of the text lines. Useful for isolating text lines as inner tables.
        /// </summary>
        public int MarginBottom { get; set; }
    }
}
