/*
 * Lets managed code answer a native font request. The constructor registers this object's
 * GetFontData method with a new WGFontDataProviderCallback. When native code calls it, GetFontData
 * converts the raw arguments and forwards them to the user's IFontDataProviderCallback. Destroy,
 * Dispose and the finalizer all delegate to the inner callback's Destroy.
 */
using System;
using System.IO;

namespace IDRSNET
{
    internal class WGFontDataProviderCallbackHelper : IDisposable
    {

        #region private members
        private WGFontDataProviderCallback m_wgFontDataProviderCallback;
        private IFontDataProviderCallback m_objUserFontDataProviderCallback;
        private WGFontDataProviderCallback.PtrGetFontDataFn m_ptrGetFontDataFn = null;

        #endregion private members

        #region public methods

        internal WGFontDataProviderCallbackHelper(IFontDataProviderCallback argFontDataProviderCallback)
        {
            m_wgFontDataProviderCallback = new WGFontDataProviderCallback();
            // Keeping the delegate in a field keeps it reachable for as long as this helper lives.
            // A delegate referenced only by native code can be collected by the garbage collector
            // while native code still calls it.
            m_ptrGetFontDataFn = new WGFontDataProviderCallback.PtrGetFontDataFn(this.GetFontData);
            m_wgFontDataProviderCallback.Create(m_ptrGetFontDataFn);
            m_objUserFontDataProviderCallback = argFontDataProviderCallback;
        }

        ~WGFontDataProviderCallbackHelper()
        {
            Destroy();
        }

        internal void Destroy()
        {
            m_wgFontDataProviderCallback.Destroy();
        }

        public void Dispose()
        {
            Destroy();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This is the native callback pointer that is handed to the library, not a pointer to this
        /// helper.
        /// </summary>
        internal IntPtr GetPointer()
        {
            return m_wgFontDataProviderCallback.GetPointer();
        }

        internal int GetFontData(System.IntPtr ptrFontPostScriptName, System.IntPtr ptrFontFamilyName, int bBold, int bItalic, System.IntPtr argOutputStream)
        {
            WGidrs_string strFontPSName = new WGidrs_string(ptrFontPostScriptName, false);
            WGidrs_string strFontFamName = new WGidrs_string(ptrFontFamilyName, false);

            // The boolean flags arrive as ints, where any nonzero value means true. The output
            // stream pointer is wrapped in WGStreamImplement so the user writes font bytes to a
            // managed Stream. A true result from the user becomes 1 and a false result becomes 0.
            return (m_objUserFontDataProviderCallback.GetFontData(strFontPSName.GetBuffer(), strFontFamName.GetBuffer(), Convert.ToBoolean(bBold), Convert.ToBoolean(bItalic), new WGStreamImplement(argOutputStream))) ? 1 : 0;
        }

        #endregion public methods
    }
}
