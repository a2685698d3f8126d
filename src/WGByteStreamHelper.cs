/*
 * Adapts a managed stream to the engine's byte stream callback object. The constructor builds the
 * native object from six delegates bound to this instance, and the engine then reads, writes,
 * seeks and queries state through them, with each call landing on the wrapped stream. Every
 * callback catches all exceptions and reports failure by value instead: 0 bytes, 0 for false, or
 * UInt64.MaxValue for a failed seek. Destroy releases the native object, either from Dispose,
 * which then suppresses the finalizer, or from the finalizer.
 */
namespace IDRSNET
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Turns a .NET stream into the engine's byte stream callback object.
    /// </summary>
    internal class WGByteStreamHelper
        : WrapperGlue, System.IDisposable
    {
        /// <summary>
        /// Native callback object whose pointer is handed to the engine; it is created in the
        /// constructor and released by Destroy.
        /// </summary>
        WGByteStream m_wgByteStream;
        /// <summary>
        /// The stream every callback works on; when it is null, the state queries report nothing
        /// open and reads and writes transfer no bytes.
        /// </summary>
        System.IO.Stream m_objUserStream;

        // The delegates are kept in fields so that they stay alive while the engine may call them.
        WGByteStream.PtrReadFn m_ptrReadFn = null;
        WGByteStream.PtrWriteFn m_ptrWriteFn = null;
        WGByteStream.PtrSeekFn m_ptrSeekFn = null;
        WGByteStream.PtrIsOpenFn m_ptrIsOpenFn = null;
        WGByteStream.PtrIsWriteOpenFn m_ptrIsWriteOpenFn = null;
        WGByteStream.PtrIsReadOpenFn m_ptrIsReadOpenFn = null;

        internal WGByteStreamHelper(System.IO.Stream argStream)
        {
            m_objUserStream = argStream;
            m_wgByteStream = new WGByteStream();
            m_ptrReadFn = Read;
            m_ptrWriteFn = Write;
            m_ptrSeekFn = Seek;
            m_ptrIsOpenFn = IsOpen;
            m_ptrIsWriteOpenFn = IsWriteOpen;
            m_ptrIsReadOpenFn = IsReadOpen;
            m_wgByteStream.Create(m_ptrReadFn, m_ptrWriteFn, m_ptrSeekFn, m_ptrIsOpenFn, m_ptrIsWriteOpenFn, m_ptrIsReadOpenFn);
        }

        /// <summary>
        /// Releases the native object when Dispose was never called; Dispose suppresses this, so
        /// this class does not run Destroy a second time.
        /// </summary>
        ~WGByteStreamHelper()
        {
            Destroy();
        }

        internal void Destroy()
        {
            m_wgByteStream.Destroy();
        }

        public void Dispose()
        {
            Destroy();

            GC.SuppressFinalize(this);
        }

        internal IntPtr GetPointer()
        {
            return m_wgByteStream.GetPointer();
        }

        /// <summary>
        /// The wrapped stream.
        /// </summary>
        internal System.IO.Stream GetStream()
        {
            return m_objUserStream;
        }

        // The callbacks never let an exception escape into native code.

        internal UInt32 Read(IntPtr pvMem, UInt32 uiToRead)
        {
            try
            {
                // A null destination, a missing stream or a stream that cannot read yields 0 bytes
                // read rather than an error.
                if (m_objUserStream == null || !m_objUserStream.CanRead || pvMem == IntPtr.Zero)
                {
                    return 0;
                }
                byte[] buffer = new byte[uiToRead];
                int iTotal = 0;
                // Loops because Stream.Read may return fewer bytes than asked: for 100 requested,
                // reads of 60 then 40 give 100, while 60 then 0 (end of stream) give 60, and only
                // those 60 bytes are copied and reported.
                while (iTotal < buffer.Length)
                {
                    int iRead = m_objUserStream.Read(buffer, iTotal, buffer.Length - iTotal);
                    if (iRead <= 0)
                    {
                        break;
                    }
                    iTotal += iRead;
                }
                Marshal.Copy(buffer, 0, pvMem, iTotal);
                return (UInt32)iTotal;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        internal UInt32 Write(IntPtr pvMem, UInt32 uiToWrite)
        {
            try
            {
                // A null pointer is refused only when bytes are expected; a zero-length write with
                // a null pointer still reaches the stream as an empty write.
                if (m_objUserStream == null || !m_objUserStream.CanWrite || (pvMem == IntPtr.Zero && uiToWrite != 0))
                {
                    return 0;
                }
                byte[] buffer = new byte[uiToWrite];
                if (uiToWrite != 0)
                {
                    Marshal.Copy(pvMem, buffer, 0, buffer.Length);
                }
                m_objUserStream.Write(buffer, 0, buffer.Length);
                // Reports the full requested count, since Stream.Write either writes everything or
                // throws, and a throw returns 0 below.
                return uiToWrite;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        internal UInt64 Seek(Int64 iOffset, SeekPosition evPos)
        {
            try
            {
                // Begin is the fallback for any SeekPosition other than Current and End.
                System.IO.SeekOrigin origin = System.IO.SeekOrigin.Begin;
                if (evPos == SeekPosition.Current)
                {
                    origin = System.IO.SeekOrigin.Current;
                }
                else if (evPos == SeekPosition.End)
                {
                    origin = System.IO.SeekOrigin.End;
                }
                // Returns the new position as Stream.Seek reports it, converted to an unsigned
                // value.
                return (UInt64)m_objUserStream.Seek(iOffset, origin);
            }
            catch (Exception)
            {
                // UInt64.MaxValue signals a failed seek, including a stream that cannot seek or a
                // null stream.
                return UInt64.MaxValue;
            }
        }

        internal Int32 IsOpen()
        {
            try
            {
                // Open means usable in at least one direction; the result is 1 or 0 rather than
                // bool because it goes back through the native callback.
                return (m_objUserStream != null && (m_objUserStream.CanRead || m_objUserStream.CanWrite)) ? 1 : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        internal Int32 IsWriteOpen()
        {
            try
            {
                return (m_objUserStream != null && m_objUserStream.CanWrite) ? 1 : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        internal Int32 IsReadOpen()
        {
            try
            {
                return (m_objUserStream != null && m_objUserStream.CanRead) ? 1 : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
