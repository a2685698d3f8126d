/*
 * Exposes one native metadata object, with its title, author, subject, keywords, creator,
 * producer, company, manager, category, comment, description and creation time, as string getters
 * and setters over exports of the idrs library. An instance holds the native pointer in
 * m_classPointer and a flag m_isClassPointerFromCreate recording whether this wrapper made that
 * object through Create. Every accessor passes the stored pointer through and turns a nonzero
 * ErrorCode in the returned idrs_exception into a CIDRSException. Create or a pointer-taking
 * constructor must supply the pointer before any accessor is used. Destroy or Dispose releases the
 * native object only when the flag is set.
 */
using System;
using System.Runtime;
using System.Runtime.InteropServices;
using IDRSNET;

namespace IDRSNET
{
    //This is a wrapper glue file to access native export functions from idrs.dll
    internal class WGMetadataInfo : WrapperGlue, IDisposable
    {

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_Create", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CMetadataInfo_Create(ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_Destroy", CallingConvention = CallingConvention.Cdecl)]
        static extern void CMetadataInfo_Destroy(IntPtr argCMetadataInfo, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "IsNullObject", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 IsNullObject(IntPtr argCObjPtr);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_SetTitle", CallingConvention = CallingConvention.Cdecl)]
        static extern void CMetadataInfo_SetTitle(IntPtr argCMetadataInfo, IntPtr strTitle, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_GetTitle", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CMetadataInfo_GetTitle(IntPtr argCMetadataInfo, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_SetAuthor", CallingConvention = CallingConvention.Cdecl)]
        static extern void CMetadataInfo_SetAuthor(IntPtr argCMetadataInfo, IntPtr strAuthor, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_GetAuthor", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CMetadataInfo_GetAuthor(IntPtr argCMetadataInfo, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_SetSubject", CallingConvention = CallingConvention.Cdecl)]
        static extern void CMetadataInfo_SetSubject(IntPtr argCMetadataInfo, IntPtr strSubject, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_GetSubject", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CMetadataInfo_GetSubject(IntPtr argCMetadataInfo, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_SetKeywords", CallingConvention = CallingConvention.Cdecl)]
        static extern void CMetadataInfo_SetKeywords(IntPtr argCMetadataInfo, IntPtr strKeywords, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_GetKeywords", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CMetadataInfo_GetKeywords(IntPtr argCMetadataInfo, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_SetCreator", CallingConvention = CallingConvention.Cdecl)]
        static extern void CMetadataInfo_SetCreator(IntPtr argCMetadataInfo, IntPtr strCreator, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_GetCreator", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CMetadataInfo_GetCreator(IntPtr argCMetadataInfo, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_SetProducer", CallingConvention = CallingConvention.Cdecl)]
        static extern void CMetadataInfo_SetProducer(IntPtr argCMetadataInfo, IntPtr strProducer, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_GetProducer", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CMetadataInfo_GetProducer(IntPtr argCMetadataInfo, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_SetCompany", CallingConvention = CallingConvention.Cdecl)]
        static extern void CMetadataInfo_SetCompany(IntPtr argCMetadataInfo, IntPtr strCompany, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_GetCompany", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CMetadataInfo_GetCompany(IntPtr argCMetadataInfo, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_SetManager", CallingConvention = CallingConvention.Cdecl)]
        static extern void CMetadataInfo_SetManager(IntPtr argCMetadataInfo, IntPtr strManager, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_GetManager", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CMetadataInfo_GetManager(IntPtr argCMetadataInfo, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_SetCategory", CallingConvention = CallingConvention.Cdecl)]
        static extern void CMetadataInfo_SetCategory(IntPtr argCMetadataInfo, IntPtr strCategory, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_GetCategory", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CMetadataInfo_GetCategory(IntPtr argCMetadataInfo, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_SetComment", CallingConvention = CallingConvention.Cdecl)]
        static extern void CMetadataInfo_SetComment(IntPtr argCMetadataInfo, IntPtr strComment, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_GetComment", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CMetadataInfo_GetComment(IntPtr argCMetadataInfo, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_SetDescription", CallingConvention = CallingConvention.Cdecl)]
        static extern void CMetadataInfo_SetDescription(IntPtr argCMetadataInfo, IntPtr strDescription, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_GetDescription", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CMetadataInfo_GetDescription(IntPtr argCMetadataInfo, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_SetCreationTime", CallingConvention = CallingConvention.Cdecl)]
        static extern void CMetadataInfo_SetCreationTime(IntPtr argCMetadataInfo, IntPtr strCreationTime, ref idrs_exception pargException);

        //import from idrs.dll
        [DllImport("idrs", EntryPoint = "CMetadataInfo_GetCreationTime", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CMetadataInfo_GetCreationTime(IntPtr argCMetadataInfo, ref idrs_exception pargException);





        //-------------------------------------------------------------------------------------------

        internal WGMetadataInfo(IntPtr ptr, bool isFromCreate = false)
        {
            // Both constructors call this before anything else, so it has run before any native
            // import of this class is reached.
            WrapperGlue.SetDllImportResolver();
            // The pointer is adopted as given; with the default isFromCreate of false, Destroy
            // will leave the object alone, so whoever made it keeps ownership.
            m_classPointer = ptr;
            m_isClassPointerFromCreate = isFromCreate;
        }

        /// <summary>
        /// Makes a fresh native metadata object, stores it as this wrapper's pointer and returns
        /// the same value so the caller can keep it too.
        /// </summary>
        internal IntPtr Create()
        {
            idrs_exception exception = new();

            // The flag is cleared before the native call so that, if creation reports an error and
            // throws, Destroy will not try to release whatever pointer value was stored.
            m_isClassPointerFromCreate = false;
            // The return value is stored before the error check, so after a failed call
            // m_classPointer holds that value while the flag stays false.
            m_classPointer = CMetadataInfo_Create(ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
            // The flag is set only once creation has succeeded, which is what lets Destroy release
            // this object later.
            m_isClassPointerFromCreate = true;
            return m_classPointer;
        }

        /// <summary>
        /// Sends a title string to the native object; the managed string is first turned into a
        /// WGidrs_string whose pointer is what the native side receives.
        /// </summary>
        internal void SetTitle(string strTitle)
        {
            idrs_exception exception = new();

            // The using block keeps the converted string alive for the whole native call and
            // disposes it afterwards, also when the error check below throws.
            using (WGidrs_string traceTitle = new WGidrs_string(strTitle))
            {
                // GetPointer is read inside the block, so the native side only ever sees a pointer
                // while its wrapper is still live.
                CMetadataInfo_SetTitle(m_classPointer, traceTitle.GetPointer(), ref exception);
                // The check sits inside the using block, so a thrown CIDRSException still leaves
                // through the block's disposal of the converted string.
                if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
            }
        }

        /// <summary>
        /// Reads the title back as a managed string; the native call returns a pointer, and
        /// GetBuffer of a WGidrs_string built over it gives the text.
        /// </summary>
        internal string GetTitle()
            {
            idrs_exception exception = new();

            // The pointer comes back as the return value while errors come back through the ref
            // exception, so both must be looked at.
            IntPtr returnIntPtr = CMetadataInfo_GetTitle(m_classPointer, ref exception);
            // The error is checked before the returned pointer is wrapped, so after a failed call
            // no WGidrs_string is ever built over that value.
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);

            // The wrapper is built with true as its second argument, unlike the setters, which
            // build it from a managed string.
            using (WGidrs_string retu = new WGidrs_string(returnIntPtr, true))
            {
                // Returning from inside the using block still disposes the wrapper, after
                // GetBuffer has produced the string that is handed back.
                return retu.GetBuffer();
            }
        }

        /// <summary>
        /// Works like SetTitle, with the author text sent to its own export.
        /// </summary>
        internal void SetAuthor(string strAuthor)
        {
            idrs_exception exception = new();

            using (WGidrs_string traceAuthor = new WGidrs_string(strAuthor))
            {
                CMetadataInfo_SetAuthor(m_classPointer, traceAuthor.GetPointer(), ref exception);
                if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
            }
        }

        /// <summary>
        /// Works like GetTitle: the error is checked before wrapping, and the wrapper is disposed
        /// after the string is read.
        /// </summary>
        internal string GetAuthor()
            {
            idrs_exception exception = new();

            IntPtr returnIntPtr = CMetadataInfo_GetAuthor(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);

            using (WGidrs_string retu = new WGidrs_string(returnIntPtr, true))
            {
                return retu.GetBuffer();
            }
        }

        /// <summary>
        /// Each setter needs a pointer already set by Create, a constructor or SetPointer; the
        /// wrapper passes m_classPointer through without checking it.
        /// </summary>
        internal void SetSubject(string strSubject)
        {
            idrs_exception exception = new();

            using (WGidrs_string traceSubject = new WGidrs_string(strSubject))
            {
                CMetadataInfo_SetSubject(m_classPointer, traceSubject.GetPointer(), ref exception);
                if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
            }
        }

        internal string GetSubject()
            {
            idrs_exception exception = new();

            IntPtr returnIntPtr = CMetadataInfo_GetSubject(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);

            using (WGidrs_string retu = new WGidrs_string(returnIntPtr, true))
            {
                return retu.GetBuffer();
            }
        }

        /// <summary>
        /// Keywords pass as one string; any splitting into separate words is left to the native
        /// side, as this method does not touch the text.
        /// </summary>
        internal void SetKeywords(string strKeywords)
        {
            idrs_exception exception = new();

            using (WGidrs_string traceKeywords = new WGidrs_string(strKeywords))
            {
                CMetadataInfo_SetKeywords(m_classPointer, traceKeywords.GetPointer(), ref exception);
                if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
            }
        }

        internal string GetKeywords()
            {
            idrs_exception exception = new();

            IntPtr returnIntPtr = CMetadataInfo_GetKeywords(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);

            using (WGidrs_string retu = new WGidrs_string(returnIntPtr, true))
            {
                return retu.GetBuffer();
            }
        }

        /// <summary>
        /// The creator field is set through the same convert, call, check and dispose steps as the
        /// other setters.
        /// </summary>
        internal void SetCreator(string strCreator)
        {
            idrs_exception exception = new();

            using (WGidrs_string traceCreator = new WGidrs_string(strCreator))
            {
                CMetadataInfo_SetCreator(m_classPointer, traceCreator.GetPointer(), ref exception);
                if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
            }
        }

        internal string GetCreator()
            {
            idrs_exception exception = new();

            IntPtr returnIntPtr = CMetadataInfo_GetCreator(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);

            using (WGidrs_string retu = new WGidrs_string(returnIntPtr, true))
            {
                return retu.GetBuffer();
            }
        }

        /// <summary>
        /// Producer is a field separate from creator, with its own pair of exports.
        /// </summary>
        internal void SetProducer(string strProducer)
        {
            idrs_exception exception = new();

            using (WGidrs_string traceProducer = new WGidrs_string(strProducer))
            {
                CMetadataInfo_SetProducer(m_classPointer, traceProducer.GetPointer(), ref exception);
                if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
            }
        }

        internal string GetProducer()
            {
            idrs_exception exception = new();

            IntPtr returnIntPtr = CMetadataInfo_GetProducer(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);

            using (WGidrs_string retu = new WGidrs_string(returnIntPtr, true))
            {
                return retu.GetBuffer();
            }
        }

        /// <summary>
        /// The same string path is used for the company field.
        /// </summary>
        internal void SetCompany(string strCompany)
        {
            idrs_exception exception = new();

            using (WGidrs_string traceCompany = new WGidrs_string(strCompany))
            {
                CMetadataInfo_SetCompany(m_classPointer, traceCompany.GetPointer(), ref exception);
                if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
            }
        }

        internal string GetCompany()
            {
            idrs_exception exception = new();

            IntPtr returnIntPtr = CMetadataInfo_GetCompany(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);

            using (WGidrs_string retu = new WGidrs_string(returnIntPtr, true))
            {
                return retu.GetBuffer();
            }
        }

        /// <summary>
        /// The same string path is used for the manager field.
        /// </summary>
        internal void SetManager(string strManager)
        {
            idrs_exception exception = new();

            using (WGidrs_string traceManager = new WGidrs_string(strManager))
            {
                CMetadataInfo_SetManager(m_classPointer, traceManager.GetPointer(), ref exception);
                if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
            }
        }

        internal string GetManager()
            {
            idrs_exception exception = new();

            IntPtr returnIntPtr = CMetadataInfo_GetManager(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);

            using (WGidrs_string retu = new WGidrs_string(returnIntPtr, true))
            {
                return retu.GetBuffer();
            }
        }

        /// <summary>
        /// The same string path is used for the category field.
        /// </summary>
        internal void SetCategory(string strCategory)
        {
            idrs_exception exception = new();

            using (WGidrs_string traceCategory = new WGidrs_string(strCategory))
            {
                CMetadataInfo_SetCategory(m_classPointer, traceCategory.GetPointer(), ref exception);
                if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
            }
        }

        internal string GetCategory()
            {
            idrs_exception exception = new();

            IntPtr returnIntPtr = CMetadataInfo_GetCategory(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);

            using (WGidrs_string retu = new WGidrs_string(returnIntPtr, true))
            {
                return retu.GetBuffer();
            }
        }

        /// <summary>
        /// The same string path is used for the comment field.
        /// </summary>
        internal void SetComment(string strComment)
        {
            idrs_exception exception = new();

            using (WGidrs_string traceComment = new WGidrs_string(strComment))
            {
                CMetadataInfo_SetComment(m_classPointer, traceComment.GetPointer(), ref exception);
                if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
            }
        }

        internal string GetComment()
            {
            idrs_exception exception = new();

            IntPtr returnIntPtr = CMetadataInfo_GetComment(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);

            using (WGidrs_string retu = new WGidrs_string(returnIntPtr, true))
            {
                return retu.GetBuffer();
            }
        }

        /// <summary>
        /// The same string path is used for the description field.
        /// </summary>
        internal void SetDescription(string strDescription)
        {
            idrs_exception exception = new();

            using (WGidrs_string traceDescription = new WGidrs_string(strDescription))
            {
                CMetadataInfo_SetDescription(m_classPointer, traceDescription.GetPointer(), ref exception);
                if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
            }
        }

        internal string GetDescription()
            {
            idrs_exception exception = new();

            IntPtr returnIntPtr = CMetadataInfo_GetDescription(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);

            using (WGidrs_string retu = new WGidrs_string(returnIntPtr, true))
            {
                return retu.GetBuffer();
            }
        }

        /// <summary>
        /// The creation time is passed as text, just as the other fields are; this method neither
        /// parses nor checks its format.
        /// </summary>
        internal void SetCreationTime(string strCreationTime)
        {
            idrs_exception exception = new();

            using (WGidrs_string traceCreationTime = new WGidrs_string(strCreationTime))
            {
                CMetadataInfo_SetCreationTime(m_classPointer, traceCreationTime.GetPointer(), ref exception);
                if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
            }
        }

        /// <summary>
        /// The creation time comes back as the same string form the native side returns, with no
        /// conversion to a date here.
        /// </summary>
        internal string GetCreationTime()
            {
            idrs_exception exception = new();

            IntPtr returnIntPtr = CMetadataInfo_GetCreationTime(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);

            using (WGidrs_string retu = new WGidrs_string(returnIntPtr, true))
            {
                return retu.GetBuffer();
            }
        }





        /// <summary>
        /// This constructor sets no pointer; Create or SetPointer has to supply one before any
        /// accessor is called.
        /// </summary>
        internal WGMetadataInfo()
        {
            WrapperGlue.SetDllImportResolver();
        }

        //Call idrs destroy on explicit delete
        internal void Destroy()
        {
            // Objects adopted through a constructor with isFromCreate false, or through
            // SetPointer, are never released here, because their owner is elsewhere.
            if (!m_isClassPointerFromCreate)  return;

            // A zeroed pointer means the object was already released or was never set, so a second
            // Destroy or Dispose does nothing.
            if (m_classPointer == IntPtr.Zero)   return;

            idrs_exception exception = new();

            // If the native destroy reports an error, the throw below comes before the pointer is
            // cleared, so the wrapper still holds it.
            CMetadataInfo_Destroy(m_classPointer, ref exception);
            if (exception.ErrorCode != 0)  throw new CIDRSException(exception);
            // The pointer is cleared only after a successful release, which is what makes later
            // Destroy calls return at the check above.
            m_classPointer = IntPtr.Zero;
        }

        /// <summary>
        /// Hands off to Destroy, so disposing an adopted, non-owned object does not release it.
        /// </summary>
        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the raw native pointer without changing ownership, so the caller must not
        /// release it while this wrapper still owns it.
        /// </summary>
        internal IntPtr GetPointer()  { return m_classPointer; }

        /// <summary>
        /// Replacing the pointer also clears the ownership flag, so Destroy will not release the
        /// new object, and an object made earlier by Create is no longer released by this wrapper.
        /// </summary>
        internal void SetPointer(IntPtr ptr) { m_classPointer = ptr;   m_isClassPointerFromCreate = false; }

    }
}
