using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    /// <summary>
    /// The exception thrown when a call to the IDRS engine fails.
    /// </summary>
    public class CIDRSException : Exception
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public CIDRSException()
        {
            ErrorCode = IDRS_ERROR.IDRS_ERROR_FAILURE;
            SourceFile = string.Empty;
        }

        /// <summary>
        /// Builds the exception from the error container filled by the engine, and releases its buffer.
        /// </summary>
        /// <param name="argException">The error container</param>
        internal CIDRSException(idrs_exception argException)
        {
            ErrorCode = (IDRS_ERROR)argException.ErrorCode;
            SourceFile = string.Empty;
            if (argException.SourceFile != IntPtr.Zero)
            {
                SourceFile = Marshal.PtrToStringUTF8(argException.SourceFile) ?? string.Empty;
                WGIDRSException.ClearBuffer(argException.SourceFile);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The error code.
        /// </summary>
        public IDRS_ERROR ErrorCode { get; set; }

        /// <summary>
        /// Where the error arose.
        /// </summary>
        public string SourceFile { get; set; }

        /// <inheritdoc />
        public override string Message
        {
            get
            {
                return string.Format("IDRS error {0} ({1}) in {2}", ErrorCode, (uint)ErrorCode, string.IsNullOrEmpty(SourceFile) ? "<unknown>" : SourceFile);
            }
        }

        #endregion
    }
}
