/*
 * Wraps one native attachment in a disposable managed object. Each constructor makes a
 * WGAttachment that holds the native pointer, and the public ones also call its Create with a file
 * name, an attachment type and either a file path or a stream. Dispose or the finalizer calls
 * Destroy once. GetPointer and SetPointer pass straight through to the wrapper so glue code can
 * hand the native object to other calls.
 */
using System;

namespace IDRSNET
{
    /// <summary>
    /// <para/>This class represents one attachment.
    /// </summary>
    public class CAttachment : CIDRSObj, IDisposable
    {
        #region Constructor
        /// <summary>
        /// Adopts a native object that already exists rather than creating one; isFromCreate
        /// defaults to false and is passed to the wrapper unchanged.
        /// </summary>
        internal CAttachment(IntPtr ptr, bool isFromCreate = false)
        {
            m_wgInstance = new WGAttachment(ptr, isFromCreate);
        }

        /// <summary>
        /// Constructor: <see cref="IDRSNET.WGAttachment.Create(string, AttachmentType, string, Boolean)"/>
        /// </summary>
        public CAttachment(String strAttachFileName,
                           AttachmentType evAttachmentType,
                           String strFilePath,
                           Boolean bCopyContent = true)
        {
            try
            {
                m_wgInstance = new WGAttachment();
                m_wgInstance.Create(strAttachFileName, evAttachmentType, strFilePath, bCopyContent);
            }
            finally
            {
                // KeepAlive keeps the arguments and this object reachable until Create has
                // returned, so the finalizer cannot call Destroy while the native call is still
                // running.
                GC.KeepAlive(strAttachFileName);
                GC.KeepAlive(evAttachmentType);                GC.KeepAlive(strFilePath);                GC.KeepAlive(bCopyContent);                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Constructor: <see cref="IDRSNET.WGAttachment.Create(string, AttachmentType, System.IO.Stream, Boolean)"/>
        /// </summary>
        public CAttachment(String strAttachFileName,
                           AttachmentType evAttachmentType,
                           System.IO.Stream argStream,
                           Boolean bCopyContent = true)
        {
            try
            {
                m_wgInstance = new WGAttachment();
                m_wgInstance.Create(strAttachFileName, evAttachmentType, argStream, bCopyContent);
            }
            finally
            {
                GC.KeepAlive(strAttachFileName);
                GC.KeepAlive(evAttachmentType);                GC.KeepAlive(argStream);                GC.KeepAlive(bCopyContent);                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Calls no Create, so no native object is made here; a pointer can be supplied later
        /// through SetPointer.
        /// </summary>
        internal CAttachment() { m_wgInstance = new WGAttachment(); }
        #endregion

        #region Destructor

        ~CAttachment()
        {
            // Dispose and the finalizer share this flag, so Destroy runs at most once whichever
            // happens first; afterwards m_wgInstance is null and any member call throws
            // NullReferenceException.
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Destructs an attachment object.
        /// </summary>
        public virtual void Dispose()
        {
            if (!m_disposedValue)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Relevant for Gluing
        internal override IntPtr GetPointer()
        {
            return m_wgInstance.GetPointer();
        }

        internal override void SetPointer(IntPtr ptr)
        {
            m_wgInstance.SetPointer(ptr);
        }
        #endregion

        #region Internal Member Variables
        private WGAttachment m_wgInstance;
        private bool m_disposedValue;
        #endregion
    }
}
