using System;
using System.Runtime.InteropServices;

namespace IDRSNET
{
    /// <summary>
    /// FontDataProviderCallback definition.
    /// </summary>
    internal class WGFontDataProviderCallbackImplement : IFontDataProviderCallback, IDisposable
    {
        #region private varibales

        private WGFontDataProviderCallback m_wgInstance;
        private bool m_disposedValue = false;
        #endregion private varibales



        #region public methods
        /// <summary>
        /// Constructor
        /// </summary>
        public WGFontDataProviderCallbackImplement(System.IntPtr ptr , bool isFromCreate = false)
        {
            m_wgInstance = new WGFontDataProviderCallback(ptr , isFromCreate);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~WGFontDataProviderCallbackImplement()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
        }

        /// <summary>
        /// Free all allocated resources
        /// </summary>
        public void Dispose()
        {
            if (m_disposedValue == false)
            {
                m_wgInstance.Destroy();
                m_wgInstance = null;
                m_disposedValue = true;
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This function is called by IDR to retrieve the font bytes.
        /// </summary>
        /// <param name="strFontPostScriptName">IDR provided PostScript name of the font. This is reported when GetDocumentInfo API is invoked. </param>
        /// <param name="strFontFamilyName">IDR provided font family name. This is reported when GetDocumentInfo API is invoked.</param>
        /// <param name="bBold">Bold flag</param>
        /// <param name="bItalic">Italic flag</param>
        /// <param name="argOutputStream">A stream object instance where the font bytes are to be written.</param>
        /// <returns>
        /// <c>true</c>, Indicated callback has a valid font bytes for the request.<br/>
        /// <c>false</c>, Indicates callback does not have the font. In this case. IDR will use the default font installed in the system.
        /// </returns>
        public virtual bool GetFontData(string strFontPostScriptName, string strFontFamilyName, bool bBold, bool bItalic, System.IO.Stream argOutputStream)
        {
            return (m_wgInstance.GetFontData(strFontPostScriptName, strFontFamilyName, bBold, bItalic, argOutputStream));
        }
        #endregion public methods
    }
}
