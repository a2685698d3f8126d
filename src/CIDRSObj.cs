using System;

namespace IDRSNET
{
    /// <summary>
    /// Base class of every IDRS object that wraps a native object handle.
    /// </summary>
    public abstract class CIDRSObj
    {
        #region Private members

        private IntPtr m_ptrObject = IntPtr.Zero;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        protected CIDRSObj()
        {
        }

        internal CIDRSObj(IntPtr ptr)
        {
            m_ptrObject = ptr;
        }

        /// <summary>
        /// Gets the handle of the native object.
        /// </summary>
        internal virtual IntPtr GetPointer()
        {
            return m_ptrObject;
        }

        /// <summary>
        /// Sets the handle of the native object.
        /// </summary>
        internal virtual void SetPointer(IntPtr ptr)
        {
            m_ptrObject = ptr;
        }
    }
}
