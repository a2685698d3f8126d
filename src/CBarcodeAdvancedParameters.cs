using System.Runtime.InteropServices;

namespace IDRSNET
{
    /// <summary>
    /// Sequential layout makes the field order and types the native memory layout. Reordering or
    /// retyping uiMinLength and uiMaxLength changes what native code reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct BarcodeAdvancedParameters
    {
        /// <summary>
        /// Copies the current values only. Later changes to the class do not reach this struct.
        /// </summary>
        public BarcodeAdvancedParameters(CBarcodeAdvancedParameters _class)
        {
            uiMinLength = _class.MinLength;
            uiMaxLength = _class.MaxLength;
        }

        public uint uiMinLength;
        public uint uiMaxLength;
    }
    /// <summary>
    /// <para/>This class represents a set of barcode advanced parameters.
    /// </summary>
    public class CBarcodeAdvancedParameters
    {
        #region Constructor
        /// <summary>
        ///  Constructor
        /// </summary>
        public CBarcodeAdvancedParameters()
        {

        }
        #endregion

        #region Destructor
        /// <summary>
        /// Destructs the barcode advanced parameters object.
        /// </summary>
        ~CBarcodeAdvancedParameters()
        {
        }
        #endregion

        /// <summary>
        /// Builds the public class from a marshalled struct by copying both lengths.
        /// </summary>
        internal CBarcodeAdvancedParameters(BarcodeAdvancedParameters _struct)
        {
            Update(_struct);
        }

        /// <summary>
        /// Updates the values
        /// </summary>
        /// <param name="_struct">The BarcodeAdvancedParameters struct.</param>
        internal void Update(BarcodeAdvancedParameters _struct)
        {
            MinLength = _struct.uiMinLength;
            MaxLength = _struct.uiMaxLength;
        }

        /// <summary>
        /// Does the same copy as the struct constructor. Both places must list every field.
        /// </summary>
        internal BarcodeAdvancedParameters ToStruct()
        {
            BarcodeAdvancedParameters result = new BarcodeAdvancedParameters
            {
                uiMinLength = MinLength,
                uiMaxLength = MaxLength
            };
            return result;
        }

        #region BarcodeAdvancedParametersMembers

        /// <summary>
        /// Minimum length.
        /// <para/>Information: <see cref="IDRSNET.CBarcodeAdvancedParameters.MinLength"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeAdvancedParameters.MinLength"/>
        /// </summary>
        public uint MinLength { get; set; }

        /// <summary>
        /// Maximum length.
        /// <para/>Information: <see cref="IDRSNET.CBarcodeAdvancedParameters.MaxLength"/>,
        /// <para/>Information: <see cref="IDRSNET.CBarcodeAdvancedParameters.MaxLength"/>
        /// </summary>
        public uint MaxLength { get; set; }

        #endregion
    }
}
